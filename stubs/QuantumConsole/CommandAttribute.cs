// Stand-in for Quantum Console's QFSW.QC.CommandAttribute: marks a static member as a console command.
using System;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
        public readonly string Alias;
        public readonly string Description;
        public readonly bool Valid = true;

        public CommandAttribute(string aliasOverride, string description)
        {
            Alias = aliasOverride ?? "";
            Description = description ?? "";
            Valid = !Alias.Contains(' ');
        }
    }
}
