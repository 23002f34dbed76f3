/*
 * Swaps the user control shown in the main form. Under a static lock, it moves onto the form's UI
 * thread with Invoke. If there is no current control, or it has a different type, the old one is
 * removed and a new one is resolved from the service locator. The new control is placed 78 pixels
 * down and sized to the form width and the rest of the client height. The optional action then
 * runs on the UI thread against the current control, whether it was just created or reused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress
{
    public class ViewManager : IViewManager
    {
        /// <summary>
        /// Because the lock is public and static, Show calls from every ViewManager instance run
        /// one at a time.
        /// </summary>
        public static readonly object ViewLock = new object();

        public void Show<TUserControl>(Action<TUserControl> action = null)
            where TUserControl : UserControl
        {
            lock (ViewLock)
            {
                var mainForm = RapidPadServiceLocator.Instance.Resolve<frmMain>();
                mainForm.Invoke(
                    new MethodInvoker(
                        () =>
                        {
                            // When the same type is requested again, the existing instance stays
                            // and only the action runs.
                            if (mainForm._currentUserControl == null ||
                                mainForm._currentUserControl.GetType() != typeof (TUserControl))
                            {
                                if (mainForm._currentUserControl != null)
                                {
                                    mainForm.Controls.Remove(mainForm._currentUserControl);
                                    mainForm._currentUserControl = null;
                                }

                                mainForm._currentUserControl =
                                    RapidPadServiceLocator.Instance.Resolve<TUserControl>();

                                mainForm.Controls.Add(mainForm._currentUserControl);
                                mainForm._currentUserControl.Visible = true;
                                mainForm._currentUserControl.Location = new Point(0, 78);

                                mainForm._currentUserControl.Size = new Size(mainForm.Width,
                                    mainForm.ClientRectangle.Height -
                                    78);

                                mainForm._currentUserControl.BringToFront();
                                mainForm._currentUserControl.Parent = mainForm;
                            }

                            if (action != null)
                                action((TUserControl) mainForm._currentUserControl);
                        })
                    );
            }
        }
    }
}
