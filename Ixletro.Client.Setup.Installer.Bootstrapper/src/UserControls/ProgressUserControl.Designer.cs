namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    partial class ProgressUserControl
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
            this.installText = new System.Windows.Forms.Label();
            this.installProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // installText
            // 
            this.installText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.installText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installText.ForeColor = System.Drawing.Color.DimGray;
            this.installText.Location = new System.Drawing.Point(13, 150);
            this.installText.Name = "installText";
            this.installText.Size = new System.Drawing.Size(402, 40);
            this.installText.TabIndex = 0;
            // 
            // installProgress
            // 
            this.installProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.installProgress.Location = new System.Drawing.Point(16, 200);
            this.installProgress.Name = "installProgress";
            this.installProgress.Size = new System.Drawing.Size(399, 23);
            this.installProgress.TabIndex = 1;
            // 
            // ProgressUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.installProgress);
            this.Controls.Add(this.installText);
            this.Name = "ProgressUserControl";
            this.Size = new System.Drawing.Size(434, 430);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.Label installText;
        internal System.Windows.Forms.ProgressBar installProgress;
    }
}
