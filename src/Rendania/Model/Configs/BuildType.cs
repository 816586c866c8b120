/*
 * Serializable build kinds; Development is the default zero value.
 */
using System;

namespace Rendania.Model.Configs
{
    [Serializable]
    public enum BuildType
    {
        Development,
        InternalDevelopment,
        Release,
        LocalDebug,
        RemoteDebug,
    }
}
