/*
 * Reports fixed facts about the 2008 host: version "2008", no CUI support, and a null
 * configuration handler type.
 */
using System;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class AutoCadVersionInfo : IAutoCadVersionInfo
    {
        public string Version
        {
            get { return "2008"; }
        }

        public bool SupportCui
        {
            get { return false; }
        }

        public Type ConfigurationHandlerType
        {
            get { return null; }
        }
    }
}
