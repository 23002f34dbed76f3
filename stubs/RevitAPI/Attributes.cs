// Stand-in for Revit's API: the attributes that tell the host how to run an external command.
namespace Autodesk.Revit.Attributes
{
    using System;

    public enum TransactionMode
    {
        Manual
    }

    public enum RegenerationOption
    {
        Manual
    }

    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }

    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }
}
