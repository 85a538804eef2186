/*
 * The program's own namespaces that its source names only in `using` lines (formMain.cs,
 * formBuddies.cs, frmDiveLogEntry.PrintSectionsAndPanels.cs) and that no file of this copy
 * declares. Declaring them here, in the same compilation, is enough for those `using` lines to
 * compile; no member of them is used, so they hold no class.
 */
namespace Selmerix.DiveAssistant.Database
{
}

namespace Selmerix.DiveAssistant.Resources
{
}

namespace Selmerix.Utilities
{
}

namespace Selmerix.DiveComputer
{
}
