/*
 * Serializable resolve effect categories; Other is the default zero.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public enum ResolveEffectType
    {
        Other,
        Need,
        Race,
        Global,
    }
}
