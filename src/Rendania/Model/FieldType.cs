/*
 * Serializable field ground types spaced by ten; None is 10, so zero names no member.
 */
using System;

namespace Rendania.Model
{
    
    [Serializable]
    public enum FieldType
    {
        None = 10,
        Sand = 20,
        Water = 30,
        Grass = 40,
        Ruins = 50,
    }
}
