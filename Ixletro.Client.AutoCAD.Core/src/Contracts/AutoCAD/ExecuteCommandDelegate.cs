/*
 * Delegate type that takes command text and returns an int.
 */
namespace Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD
{
    public delegate int ExecuteCommandDelegate(string commandText);
}
