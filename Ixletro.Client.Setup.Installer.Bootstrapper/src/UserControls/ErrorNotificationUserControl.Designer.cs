namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    partial class ErrorNotificationUserControl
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
            this.btnExit = new System.Windows.Forms.Button();
            this.lblUhOh = new System.Windows.Forms.Label();
            this.btnSendDiagnostic = new System.Windows.Forms.Button();
            this.sendProgress = new System.Windows.Forms.ProgressBar();
            this.lblHelpUs = new System.Windows.Forms.Label();
            this.lblSendStatus = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.ForeColor = System.Drawing.Color.DimGray;
            this.btnExit.Location = new System.Drawing.Point(16, 381);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(120, 32);
            this.btnExit.TabIndex = 7;
            this.btnExit.Text = "Exit...";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // lblUhOh
            // 
            this.lblUhOh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUhOh.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUhOh.ForeColor = System.Drawing.Color.DimGray;
            this.lblUhOh.Location = new System.Drawing.Point(13, 69);
            this.lblUhOh.Name = "lblUhOh";
            this.lblUhOh.Size = new System.Drawing.Size(402, 54);
            this.lblUhOh.TabIndex = 8;
            this.lblUhOh.Text = ": ( Uh oh. . . Something happened while trying to setup RapidPad and we can\'t go an" +
    "y further.";
            // 
            // btnSendDiagnostic
            // 
            this.btnSendDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendDiagnostic.BackColor = System.Drawing.Color.LightSkyBlue;
            this.btnSendDiagnostic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSendDiagnostic.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnSendDiagnostic.Location = new System.Drawing.Point(248, 381);
            this.btnSendDiagnostic.Name = "btnSendDiagnostic";
            this.btnSendDiagnostic.Size = new System.Drawing.Size(167, 32);
            this.btnSendDiagnostic.TabIndex = 7;
            this.btnSendDiagnostic.Text = "Send diagnostics. . .";
            this.btnSendDiagnostic.UseVisualStyleBackColor = false;
            this.btnSendDiagnostic.Visible = false;
            this.btnSendDiagnostic.Click += new System.EventHandler(this.btnSendDiagnostic_Click);
            // 
            // sendProgress
            // 
            this.sendProgress.Location = new System.Drawing.Point(16, 293);
            this.sendProgress.Name = "sendProgress";
            this.sendProgress.Size = new System.Drawing.Size(399, 23);
            this.sendProgress.TabIndex = 9;
            // 
            // lblHelpUs
            // 
            this.lblHelpUs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHelpUs.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelpUs.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblHelpUs.Location = new System.Drawing.Point(13, 162);
            this.lblHelpUs.Name = "lblHelpUs";
            this.lblHelpUs.Size = new System.Drawing.Size(402, 54);
            this.lblHelpUs.TabIndex = 8;
            this.lblHelpUs.Text = "Help us make RapidPad better. Click \'Send diagnostics\' to send pertinent logs to" +
    " help us fix the problem.";
            // 
            // lblSendStatus
            // 
            this.lblSendStatus.AutoSize = true;
            this.lblSendStatus.Location = new System.Drawing.Point(16, 274);
            this.lblSendStatus.Name = "lblSendStatus";
            this.lblSendStatus.Size = new System.Drawing.Size(53, 13);
            this.lblSendStatus.TabIndex = 10;
            this.lblSendStatus.Text = "working...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackgroundImage = global::Ixletro.Client.Setup.Installer.Bootstrapper.Properties.Resources.GridPaper;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(434, 430);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // ErrorNotificationUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblSendStatus);
            this.Controls.Add(this.sendProgress);
            this.Controls.Add(this.lblHelpUs);
            this.Controls.Add(this.lblUhOh);
            this.Controls.Add(this.btnSendDiagnostic);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ErrorNotificationUserControl";
            this.Size = new System.Drawing.Size(434, 430);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblUhOh;
        private System.Windows.Forms.Button btnSendDiagnostic;
        private System.Windows.Forms.ProgressBar sendProgress;
        private System.Windows.Forms.Label lblHelpUs;
        private System.Windows.Forms.Label lblSendStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
