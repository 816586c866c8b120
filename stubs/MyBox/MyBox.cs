// Stand-in for MyBox (Unity editor and runtime helpers): the game's 15 files that import MyBox use none of its
// members, so only the namespace is here, with the attribute MyBox is best known for.
using System;
using UnityEngine;

namespace MyBox
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ConditionalFieldAttribute : PropertyAttribute { }
}
