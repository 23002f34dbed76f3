/*
 * BaseWebLinkHelper.GetUrl maps each value to a path; unmapped values throw there.
 */
namespace Ixletro.Client.Core.Contracts.Services
{
    public enum WebLinkTypes
    {
        Help,
        Support,
        AutoCad
    }
}
