/*
 * A contract with no members, usable only as a marker type.
 */
namespace Ixletro.Client.Core.Contracts
{
    public interface IFileHelper
    {
    }
}
