// Stands in for AutoCAD's Autodesk.AutoCAD.Runtime: what the boot loaders implement and mark.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// An add-in's start and end: the host calls Initialize after loading it and Terminate at its
    /// own end.
    /// </summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>
    /// Marks a method the host runs when its name is typed at the command line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
