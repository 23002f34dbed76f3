namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    partial class InstallUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblIntro = new System.Windows.Forms.Label();
            this.lblSupportedApps = new System.Windows.Forms.Label();
            this.btnInstall = new System.Windows.Forms.Button();
            this.lnkUsePolicy = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIntro.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIntro.ForeColor = System.Drawing.Color.DimGray;
            this.lblIntro.Location = new System.Drawing.Point(13, 69);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(402, 40);
            this.lblIntro.TabIndex = 0;
            this.lblIntro.Text = "RapidPad will be set up for these apps:";
            // 
            // lblSupportedApps
            // 
            this.lblSupportedApps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSupportedApps.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSupportedApps.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSupportedApps.Location = new System.Drawing.Point(13, 120);
            this.lblSupportedApps.Name = "lblSupportedApps";
            this.lblSupportedApps.Size = new System.Drawing.Size(402, 120);
            this.lblSupportedApps.TabIndex = 1;
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstall.BackColor = System.Drawing.Color.LightSkyBlue;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstall.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnInstall.Location = new System.Drawing.Point(248, 381);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(167, 32);
            this.btnInstall.TabIndex = 2;
            this.btnInstall.Text = "Install";
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // lnkUsePolicy
            // 
            this.lnkUsePolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkUsePolicy.AutoSize = true;
            this.lnkUsePolicy.Location = new System.Drawing.Point(13, 391);
            this.lnkUsePolicy.Name = "lnkUsePolicy";
            this.lnkUsePolicy.Size = new System.Drawing.Size(124, 13);
            this.lnkUsePolicy.TabIndex = 3;
            this.lnkUsePolicy.TabStop = true;
            this.lnkUsePolicy.Text = "RapidPad Use Policy...";
            this.lnkUsePolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUsePolicy_LinkClicked);
            // 
            // InstallUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lnkUsePolicy);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.lblSupportedApps);
            this.Controls.Add(this.lblIntro);
            this.Name = "InstallUserControl";
            this.Size = new System.Drawing.Size(434, 430);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblIntro;
        private System.Windows.Forms.Label lblSupportedApps;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.LinkLabel lnkUsePolicy;
    }
}
