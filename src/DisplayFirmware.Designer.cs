namespace SMSRTUConfig
{
    partial class DisplayFirmware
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayFirmware));
            this.label8 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdUpgrade = new System.Windows.Forms.Button();
            this.rtxtFile = new System.Windows.Forms.RichTextBox();
            this.rtxtResult = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(223)))), ((int)(((byte)(245)))));
            this.label8.Location = new System.Drawing.Point(25, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(136, 16);
            this.label8.TabIndex = 10;
            this.label8.Text = "Firmware Upgrade";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(223)))), ((int)(((byte)(245)))));
            this.label1.Location = new System.Drawing.Point(25, 61);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(386, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "Ensure the device is connected via USB and powered. ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(223)))), ((int)(((byte)(245)))));
            this.label2.Location = new System.Drawing.Point(25, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(474, 16);
            this.label2.TabIndex = 12;
            this.label2.Text = "Warning: DO NOT DISCONNECT the device whilst it is programming";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(223)))), ((int)(((byte)(245)))));
            this.label3.Location = new System.Drawing.Point(25, 139);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(415, 16);
            this.label3.TabIndex = 13;
            this.label3.Text = "Step 1:  Locate the desired firmware version from your disk.";
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdBrowse.Image = ((System.Drawing.Image)(resources.GetObject("cmdBrowse.Image")));
            this.cmdBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdBrowse.Location = new System.Drawing.Point(363, 181);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(77, 32);
            this.cmdBrowse.TabIndex = 14;
            this.cmdBrowse.Text = "Browse";
            this.cmdBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdBrowse.UseVisualStyleBackColor = false;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(223)))), ((int)(((byte)(245)))));
            this.label4.Location = new System.Drawing.Point(25, 251);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(417, 16);
            this.label4.TabIndex = 15;
            this.label4.Text = "Step 2:  Click Update to start the firmware upgrade process.";
            // 
            // cmdUpgrade
            // 
            this.cmdUpgrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdUpgrade.Enabled = false;
            this.cmdUpgrade.Image = ((System.Drawing.Image)(resources.GetObject("cmdUpgrade.Image")));
            this.cmdUpgrade.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdUpgrade.Location = new System.Drawing.Point(363, 306);
            this.cmdUpgrade.Name = "cmdUpgrade";
            this.cmdUpgrade.Size = new System.Drawing.Size(77, 32);
            this.cmdUpgrade.TabIndex = 16;
            this.cmdUpgrade.Text = "Upgrade";
            this.cmdUpgrade.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdUpgrade.UseVisualStyleBackColor = false;
            this.cmdUpgrade.Click += new System.EventHandler(this.cmdUpgrade_Click);
            // 
            // rtxtFile
            // 
            this.rtxtFile.Location = new System.Drawing.Point(28, 158);
            this.rtxtFile.Name = "rtxtFile";
            this.rtxtFile.ReadOnly = true;
            this.rtxtFile.Size = new System.Drawing.Size(329, 77);
            this.rtxtFile.TabIndex = 17;
            this.rtxtFile.Text = "";
            // 
            // rtxtResult
            // 
            this.rtxtResult.Location = new System.Drawing.Point(28, 270);
            this.rtxtResult.Name = "rtxtResult";
            this.rtxtResult.ReadOnly = true;
            this.rtxtResult.Size = new System.Drawing.Size(329, 108);
            this.rtxtResult.TabIndex = 18;
            this.rtxtResult.Text = "";
            // 
            // DisplayFirmware
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(214)))));
            this.Controls.Add(this.rtxtResult);
            this.Controls.Add(this.rtxtFile);
            this.Controls.Add(this.cmdUpgrade);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label8);
            this.Name = "DisplayFirmware";
            this.Size = new System.Drawing.Size(517, 397);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button cmdUpgrade;
        private System.Windows.Forms.RichTextBox rtxtFile;
        private System.Windows.Forms.RichTextBox rtxtResult;
    }
}
