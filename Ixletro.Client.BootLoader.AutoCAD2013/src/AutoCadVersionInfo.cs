/*
 * Supplies the AutoCAD 2013 values the shared boot code reads: the version string "2013", which
 * ConfigurationHandler puts into the CUIX file name, true for CUI support, and
 * ConfigurationHandler as the handler type.
 */
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class AutoCadVersionInfo : IAutoCadVersionInfo
    {
        #region Properties

        public string Version
        {
            get
            {
                return "2013";
            }
        }

        public bool SupportCui
        {
            get
            {
                return true;
            }
        }

        public System.Type ConfigurationHandlerType
        {
            get
            {
                return typeof(ConfigurationHandler);
            }
        }

        #endregion Properties
    }
}
