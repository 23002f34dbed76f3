/*
 * Describes the running AutoCAD: its version string, CUI support and configuration handler type.
 */
using System;

namespace Ixletro.Client.AutoCAD.Core.Contracts.Configuration
{
    public interface IAutoCadVersionInfo
    {
        string Version { get; }
        bool SupportCui { get; }
        Type ConfigurationHandlerType { get; }
    }
}
