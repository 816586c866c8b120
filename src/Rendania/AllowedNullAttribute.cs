using System;

namespace Rendania
{
    /// Marks a serialized reference that may stay empty, so the data checks don't report it as missing.
    [AttributeUsage(AttributeTargets.Field)]
    public class AllowedNullAttribute : Attribute
    {
    }
}
