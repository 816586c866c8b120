// Stand-in for Odin Inspector and Serializer (Sirenix): the editor is not part of a player, and Odin's own
// serialization is not rebuilt; SerializedScriptableObject is a ScriptableObject, [OdinSerialize] marks fields.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute { }
}

namespace Sirenix.Utilities
{
    // Odin's string helpers: the game calls none of them (its IsNotNone is its own); the namespace for its imports.
    public static class StringUtilities { }
}
