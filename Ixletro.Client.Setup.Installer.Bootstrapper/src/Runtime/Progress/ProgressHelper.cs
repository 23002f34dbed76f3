/*
 * Drives the progress view. Each overload shows ProgressUserControl and adjusts it in the callback
 * passed to Show, setting a marquee, a fill level or the status text.
 */
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.UserControls;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress
{
    public class ProgressHelper : IProgressHelper
    {
        public void UpdateProgress()
        {
            RapidPadServiceLocator.Instance.Resolve<IViewManager>().Show<ProgressUserControl>(control =>
            {
                control.installProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            });
        }

        public void UpdateProgress(double status)
        {
            RapidPadServiceLocator.Instance.Resolve<IViewManager>().Show<ProgressUserControl>((control) =>
            {
                control.installProgress.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
                // status is scaled by 100, so 0.425 gives 42 because the cast truncates.
                control.installProgress.Value = (int)(status * 100);
            });
        }

        public void UpdateProgress(string statusText)
        {
            RapidPadServiceLocator.Instance.Resolve<IViewManager>().Show<ProgressUserControl>((control) =>
            {
                // Changes only the text; the bar keeps whatever style the last call set.
                control.installText.Text = statusText;
            });
        }
    }

   
}
