using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Forms
{
    partial class frmLicense
    {
        private IContainer components = null;
        private RichTextBox licenseText;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.licenseText = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // licenseText
            // 
            this.licenseText.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseText.BackColor = System.Drawing.SystemColors.Window;
            this.licenseText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.licenseText.Location = new System.Drawing.Point(12, 12);
            this.licenseText.Name = "licenseText";
            this.licenseText.ReadOnly = true;
            this.licenseText.Size = new System.Drawing.Size(377, 388);
            this.licenseText.TabIndex = 7;
            this.licenseText.Text = "";
            // 
            // frmLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 412);
            this.Controls.Add(this.licenseText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicense";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RapidPad Use Policy...";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
