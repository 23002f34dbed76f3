/*
 * Reports installer progress in three forms: a plain refresh, a numeric status, or status text.
 */
using Ixletro.Client.Setup.Bootstrapper;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Contracts
{
    public interface IProgressHelper
    {
        void UpdateProgress();
        void UpdateProgress(double status);
        void UpdateProgress(string statusText);
    }
}
