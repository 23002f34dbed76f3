/*
 * Enum of command targets, where AutoCAD is 0 and therefore the default value.
 */
namespace Ixletro.Core.Domain {
    public enum CommandType {
        AutoCAD = 0,
        Revit,
    }
}
