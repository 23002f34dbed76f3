namespace Ixletro.Client.BootLoader.Revit.Annotations
{
    using System;

    /// <summary>
    /// Marks a parameter that must not be null; a hint for code analysis, with no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
