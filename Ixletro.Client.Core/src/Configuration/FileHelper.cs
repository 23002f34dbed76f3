/*
 * Implements IFileHelper, which declares no members, adding no behaviour.
 */
namespace Ixletro.Client.Core.Configuration
{
    using Contracts;

    public class FileHelper : IFileHelper
    {
    }
}
