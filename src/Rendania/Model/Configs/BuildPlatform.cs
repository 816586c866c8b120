/*
 * Serializable build platforms; Clean is the default zero value.
 */
using System;

namespace Rendania.Model.Configs
{
    [Serializable]
    public enum BuildPlatform
    {
        Clean,
        Steam,
        GOG,
        Epic,
    }
}
