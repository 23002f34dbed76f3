/*
 * Error screen that offers to send a diagnostics package. If DiagnosticsHelper allows sending, the
 * send starts at once; otherwise the user gets a button for it. Sending runs on a background
 * thread while DiagnosticPackageHandler reports status text, and every UI change from that thread
 * is marshalled back with Invoke. After either success or failure, the exit button returns along
 * with a result message.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Ixletro.Client.Core;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    public partial class ErrorNotificationUserControl : UserControl
    {
        private readonly DiagnosticsHelper _diagnosticsHelper;
        private readonly DiagnosticPackageHandler _diagnosticPackageHandler;
        private readonly ILogger _logger;
        private Thread _thread;

        public ErrorNotificationUserControl(DiagnosticsHelper diagnosticsHelper, DiagnosticPackageHandler diagnosticPackageHandler, ILogger logger)
        {
            _diagnosticsHelper = diagnosticsHelper;
            _diagnosticPackageHandler = diagnosticPackageHandler;
            _logger = logger;
            // Subscribing before any send can start lets early status messages reach
            // lblSendStatus; the handler is called from the sending thread.
            _diagnosticPackageHandler.StatusChanged += DiagnosticPackageHandlerOnStatusChanged;
            InitializeComponent();

            FixControlTransparency(lblHelpUs);
            FixControlTransparency(lblUhOh);
            FixControlTransparency(lblSendStatus);

            // UpdateForm may start sending at once when diagnostics are allowed; the send thread
            // invokes on this control, whose window the transparency fix above has created.
            UpdateForm();
        }

        /// <summary>
        /// This function tricks the labels with transparent background to 
        /// think they are parented by a picture box. Until this function is applied,
        /// windows labels do not handle transparency very well. 
        /// </summary>
        /// <param name="control"></param>
        private void FixControlTransparency(Control control)
        {
            // Converts the label's position from this control's client coordinates to screen
            // coordinates and then to the picture box's, so it stays at the same spot on screen
            // after reparenting.
            System.Drawing.Point containerPoint = this.PointToScreen(control.Location);
            containerPoint = pictureBox1.PointToClient(containerPoint);
            control.Parent = pictureBox1;
            control.Location  = containerPoint;
            control.BackColor = System.Drawing.Color.Transparent;
        }

        private void DiagnosticPackageHandlerOnStatusChanged(string msg)
        {
            // Invoke blocks the sending thread until the label has been updated on the UI thread.
            this.Invoke(new MethodInvoker(() =>
            {
                lblSendStatus.Text = msg;
            }));
        }

        public void UpdateForm()
        {
            if (_diagnosticsHelper.DoesAllowSendingDiagnostics())
            {
                _logger.Info("Inside ErrorNotification user control. User allows sending diagnostics.");
                SendDiagnostics();
            }
            else
            {
                // Without permission, the progress controls are hidden and the manual send button
                // is offered instead.
                lblHelpUs.Visible = true;
                lblSendStatus.Visible = false;
                sendProgress.Visible = false;
                btnSendDiagnostic.Visible = true;
            }
        }

        private void btnSendDiagnostic_Click(object sender, EventArgs e)
        {
            _logger.Info("User clicked 'send diagnostics...'");
            SendDiagnostics();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 300, including any background threads.
            Environment.Exit(300);
        }

        private void SendDiagnostics()
        {
            // The exit and send buttons are hidden while sending. The exit button reappears when
            // the send finishes either way, but the send button stays hidden.
            lblHelpUs.Visible = false;
            lblSendStatus.Visible = true;
            sendProgress.Visible = true;
            btnExit.Visible = false;
            btnSendDiagnostic.Visible = false;

            _thread = new Thread(SendDiagnosticsInternal);
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void SendDiagnosticsInternal()
        {
            try
            {
                // Send blocks this background thread until it finishes; only then is the success
                // state applied through Invoke.
                _diagnosticPackageHandler.Send();
                this.Invoke(new MethodInvoker(() =>
                {
                    lblHelpUs.Visible = true;
                    lblSendStatus.Visible = false;
                    sendProgress.Visible = false;
                    btnExit.Visible = true;
                 
                    _logger.Info("Diagnostics report successfully sent.");
                    lblHelpUs.Text = "Diagnostics report has been sent successfully. Thank You.";
                    lblHelpUs.ForeColor = System.Drawing.Color.Green;
                }));
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured while trying to send diagnostic information", ex);
                // As on success, the progress gives way to the message and the exit button.
                this.Invoke(new MethodInvoker(() =>
                {
                    lblHelpUs.Visible = true;
                    lblSendStatus.Visible = false;
                    sendProgress.Visible = false;
                    btnExit.Visible = true;
                    lblHelpUs.Text = "Diagnostics report could not be sent. Please contact RapidPad support at support@vendor.example.";
                    lblHelpUs.ForeColor = System.Drawing.Color.OrangeRed;
                }));
            }
        }
    }
}
