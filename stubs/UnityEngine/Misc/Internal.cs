// Stand-in for Unity's UnityEngine.Internal (documentation attributes; the game's files only import the namespace).
using System;

namespace UnityEngine.Internal
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExcludeFromDocsAttribute : Attribute { }
}
