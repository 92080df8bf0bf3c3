namespace SMSRTUConfig.ControlProgram
{
    public partial class frmEditCondition : System.Windows.Forms.Form
    {

        # region " Windows Form Designer generated code "

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cbSelection;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRestart;
        private System.Windows.Forms.CheckBox chkWhen;
        private System.Windows.Forms.CheckBox chkAt;
        private System.Windows.Forms.CheckBox chkLow;
        private System.Windows.Forms.CheckBox chkHigh;
        private System.Windows.Forms.TextBox txtAnalogRange1;
        private System.Windows.Forms.TextBox txtAnalogRange2;
        private System.Windows.Forms.Label lblAnalogRange;
        private System.Windows.Forms.Label lblAnalogRange2;
        private System.Windows.Forms.TextBox txtPCRange;

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.cbSelection = new System.Windows.Forms.ComboBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRestart = new System.Windows.Forms.Button();
            this.chkWhen = new System.Windows.Forms.CheckBox();
            this.chkAt = new System.Windows.Forms.CheckBox();
            this.chkLow = new System.Windows.Forms.CheckBox();
            this.chkHigh = new System.Windows.Forms.CheckBox();
            this.txtAnalogRange1 = new System.Windows.Forms.TextBox();
            this.txtAnalogRange2 = new System.Windows.Forms.TextBox();
            this.lblAnalogRange = new System.Windows.Forms.Label();
            this.lblAnalogRange2 = new System.Windows.Forms.Label();
            this.txtPCRange = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(299, 114);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // cbSelection
            // 
            this.cbSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelection.FormattingEnabled = true;
            this.cbSelection.Location = new System.Drawing.Point(86, 43);
            this.cbSelection.Name = "cbSelection";
            this.cbSelection.Size = new System.Drawing.Size(131, 21);
            this.cbSelection.TabIndex = 2;
            this.cbSelection.SelectedIndexChanged += new System.EventHandler(this.cbSelection_SelectedIndexChanged);
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.Location = new System.Drawing.Point(12, 99);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(52, 16);
            this.lblResult.TabIndex = 4;
            this.lblResult.Text = "Result";
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(12, 9);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(86, 16);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Instructions";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(203, 114);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnRestart
            // 
            this.btnRestart.Location = new System.Drawing.Point(107, 114);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(75, 23);
            this.btnRestart.TabIndex = 10;
            this.btnRestart.Text = "Clear";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // chkWhen
            // 
            this.chkWhen.AutoSize = true;
            this.chkWhen.Location = new System.Drawing.Point(12, 45);
            this.chkWhen.Name = "chkWhen";
            this.chkWhen.Size = new System.Drawing.Size(55, 17);
            this.chkWhen.TabIndex = 1;
            this.chkWhen.Text = "When";
            this.chkWhen.UseVisualStyleBackColor = true;
            this.chkWhen.CheckedChanged += new System.EventHandler(this.chkbox_CheckedChanged);
            // 
            // chkAt
            // 
            this.chkAt.AutoSize = true;
            this.chkAt.Location = new System.Drawing.Point(12, 68);
            this.chkAt.Name = "chkAt";
            this.chkAt.Size = new System.Drawing.Size(36, 17);
            this.chkAt.TabIndex = 3;
            this.chkAt.Text = "At";
            this.chkAt.UseVisualStyleBackColor = true;
            this.chkAt.CheckedChanged += new System.EventHandler(this.chkbox_CheckedChanged);
            // 
            // chkLow
            // 
            this.chkLow.AutoSize = true;
            this.chkLow.Location = new System.Drawing.Point(319, 66);
            this.chkLow.Name = "chkLow";
            this.chkLow.Size = new System.Drawing.Size(38, 17);
            this.chkLow.TabIndex = 9;
            this.chkLow.Text = "off";
            this.chkLow.UseVisualStyleBackColor = true;
            this.chkLow.CheckedChanged += new System.EventHandler(this.chkbox_CheckedChanged);
            // 
            // chkHigh
            // 
            this.chkHigh.AutoSize = true;
            this.chkHigh.Location = new System.Drawing.Point(319, 43);
            this.chkHigh.Name = "chkHigh";
            this.chkHigh.Size = new System.Drawing.Size(38, 17);
            this.chkHigh.TabIndex = 8;
            this.chkHigh.Text = "on";
            this.chkHigh.UseVisualStyleBackColor = true;
            this.chkHigh.CheckedChanged += new System.EventHandler(this.chkbox_CheckedChanged);
            // 
            // txtAnalogRange1
            // 
            this.txtAnalogRange1.Location = new System.Drawing.Point(97, 88);
            this.txtAnalogRange1.MaxLength = 5;
            this.txtAnalogRange1.Name = "txtAnalogRange1";
            this.txtAnalogRange1.Size = new System.Drawing.Size(41, 20);
            this.txtAnalogRange1.TabIndex = 5;
            this.txtAnalogRange1.TextChanged += new System.EventHandler(this.txtAnalogRange_TextChanged);
            this.txtAnalogRange1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalogRange_KeyPress);
            // 
            // txtAnalogRange2
            // 
            this.txtAnalogRange2.Location = new System.Drawing.Point(184, 88);
            this.txtAnalogRange2.MaxLength = 5;
            this.txtAnalogRange2.Name = "txtAnalogRange2";
            this.txtAnalogRange2.Size = new System.Drawing.Size(41, 20);
            this.txtAnalogRange2.TabIndex = 7;
            this.txtAnalogRange2.TextChanged += new System.EventHandler(this.txtAnalogRange_TextChanged);
            this.txtAnalogRange2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalogRange_KeyPress);
            // 
            // lblAnalogRange
            // 
            this.lblAnalogRange.AutoSize = true;
            this.lblAnalogRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnalogRange.Location = new System.Drawing.Point(144, 88);
            this.lblAnalogRange.Name = "lblAnalogRange";
            this.lblAnalogRange.Size = new System.Drawing.Size(34, 16);
            this.lblAnalogRange.TabIndex = 6;
            this.lblAnalogRange.Text = "and";
            // 
            // lblAnalogRange2
            // 
            this.lblAnalogRange2.AutoSize = true;
            this.lblAnalogRange2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnalogRange2.Location = new System.Drawing.Point(231, 88);
            this.lblAnalogRange2.Name = "lblAnalogRange2";
            this.lblAnalogRange2.Size = new System.Drawing.Size(34, 16);
            this.lblAnalogRange2.TabIndex = 13;
            this.lblAnalogRange2.Text = "and";
            // 
            // txtPCRange
            // 
            this.txtPCRange.Location = new System.Drawing.Point(383, 84);
            this.txtPCRange.MaxLength = 9;
            this.txtPCRange.Name = "txtPCRange";
            this.txtPCRange.Size = new System.Drawing.Size(72, 20);
            this.txtPCRange.TabIndex = 14;
            this.txtPCRange.TextChanged += new System.EventHandler(this.txtPCRange_TextChanged);
            this.txtPCRange.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalogRange_KeyPress);
            // 
            // frmEditCondition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(480, 144);
            this.Controls.Add(this.txtPCRange);
            this.Controls.Add(this.lblAnalogRange2);
            this.Controls.Add(this.lblAnalogRange);
            this.Controls.Add(this.txtAnalogRange2);
            this.Controls.Add(this.txtAnalogRange1);
            this.Controls.Add(this.chkLow);
            this.Controls.Add(this.chkHigh);
            this.Controls.Add(this.chkAt);
            this.Controls.Add(this.chkWhen);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbSelection);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmEditCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmEdit";
            this.Shown += new System.EventHandler(this.frmEditCondition_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
