// Stand-in for Quantum Console's QFSW.QC.Utilities and QFSW.QC.Actions namespaces (imported, not called, by the game).

// The game's DistinctBy comes from System.Linq here; one small type each keeps the namespaces.
namespace QFSW.QC.Utilities
{
    public static class ColorExtensions { }
}

namespace QFSW.QC.Actions
{
    public class Value { }
}
