/*
 * Stand-ins for the StormSource.Gps namespace (a GPS library) and the Origami.Win32 namespace (a
 * Win32 helper library). The program names them only in `using` lines (frmDiveLogEntry.cs,
 * frmDiveLogEntry.LoadSave.cs, formBuddies.cs; SyncBuddies.cs) and uses no member of them. A
 * namespace without a type does not exist outside its own assembly, so each holds one internal
 * class that only keeps the namespace alive; nothing public goes here.
 */
namespace StormSource.Gps
{
	internal class NamespaceAnchor
	{
	}
}

namespace Origami.Win32
{
	internal class NamespaceAnchor
	{
	}
}
