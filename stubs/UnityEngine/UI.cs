// Part of the engine stand-in: the UnityEngine.UI namespace exists (a script imports it) and holds nothing used.

namespace UnityEngine.UI
{
    internal static class Placeholder { }
}
