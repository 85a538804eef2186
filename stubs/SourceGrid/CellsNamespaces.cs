/*
 * Stand-ins for the SourceGrid.Cells.Views, .Models, .Editors and .Controllers namespaces of the
 * SourceGrid library. The program names them only in `using` lines
 * (frmDiveLogEntry.PrintSectionsAndPanels.cs) and uses no member of them. A namespace without a
 * type does not exist outside its own assembly, so each holds one internal class that only keeps
 * the namespace alive; nothing public goes here.
 */
namespace SourceGrid.Cells.Views
{
	internal class NamespaceAnchor
	{
	}
}

namespace SourceGrid.Cells.Models
{
	internal class NamespaceAnchor
	{
	}
}

namespace SourceGrid.Cells.Editors
{
	internal class NamespaceAnchor
	{
	}
}

namespace SourceGrid.Cells.Controllers
{
	internal class NamespaceAnchor
	{
	}
}
