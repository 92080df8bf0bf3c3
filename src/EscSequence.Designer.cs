namespace SMSRTUConfig
{
    partial class EscSequence
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cmbRTUPoint4 = new System.Windows.Forms.ComboBox();
            this.cmbRTUAction4 = new System.Windows.Forms.ComboBox();
            this.cmbRTUPoint3 = new System.Windows.Forms.ComboBox();
            this.cmbRTUAction3 = new System.Windows.Forms.ComboBox();
            this.cmbRTUPoint2 = new System.Windows.Forms.ComboBox();
            this.cmbRTUAction2 = new System.Windows.Forms.ComboBox();
            this.lblRemoteRTU = new System.Windows.Forms.Label();
            this.cmbRTUPoint1 = new System.Windows.Forms.ComboBox();
            this.cmbRTUAction1 = new System.Windows.Forms.ComboBox();
            this.lblBlue4 = new System.Windows.Forms.Label();
            this.cmbUser4 = new System.Windows.Forms.ComboBox();
            this.cmbWhen4 = new System.Windows.Forms.ComboBox();
            this.cmbUser3 = new System.Windows.Forms.ComboBox();
            this.cmbWhen3 = new System.Windows.Forms.ComboBox();
            this.cmbUser2 = new System.Windows.Forms.ComboBox();
            this.cmbUser1 = new System.Windows.Forms.ComboBox();
            this.cmbWhen1 = new System.Windows.Forms.ComboBox();
            this.cmbWhen2 = new System.Windows.Forms.ComboBox();
            this.lblBlue3 = new System.Windows.Forms.Label();
            this.lblBlue2 = new System.Windows.Forms.Label();
            this.lblBlue1 = new System.Windows.Forms.Label();
            this.lblGold3 = new System.Windows.Forms.Label();
            this.lblGold2 = new System.Windows.Forms.Label();
            this.lblGold1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbRTUPoint4
            // 
            this.cmbRTUPoint4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUPoint4.Items.AddRange(new object[] {
            "Digital Output 1",
            "Digital Output 2",
            "Digital Output 3",
            "Digital Output 4",
            "Digital Output 5",
            "Digital Output 6",
            "Digital Output 7",
            "Digital Output 8"});
            this.cmbRTUPoint4.Location = new System.Drawing.Point(454, 104);
            this.cmbRTUPoint4.Name = "cmbRTUPoint4";
            this.cmbRTUPoint4.Size = new System.Drawing.Size(141, 21);
            this.cmbRTUPoint4.TabIndex = 239;
            this.cmbRTUPoint4.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUAction4
            // 
            this.cmbRTUAction4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUAction4.Items.AddRange(new object[] {
            "Do nothing",
            "Switch on",
            "Switch off",
            "Toggle",
            "Pulse"});
            this.cmbRTUAction4.Location = new System.Drawing.Point(352, 104);
            this.cmbRTUAction4.Name = "cmbRTUAction4";
            this.cmbRTUAction4.Size = new System.Drawing.Size(96, 21);
            this.cmbRTUAction4.TabIndex = 238;
            this.cmbRTUAction4.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUPoint3
            // 
            this.cmbRTUPoint3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUPoint3.Items.AddRange(new object[] {
            "Digital Output 1",
            "Digital Output 2",
            "Digital Output 3",
            "Digital Output 4",
            "Digital Output 5",
            "Digital Output 6",
            "Digital Output 7",
            "Digital Output 8"});
            this.cmbRTUPoint3.Location = new System.Drawing.Point(454, 78);
            this.cmbRTUPoint3.Name = "cmbRTUPoint3";
            this.cmbRTUPoint3.Size = new System.Drawing.Size(141, 21);
            this.cmbRTUPoint3.TabIndex = 237;
            this.cmbRTUPoint3.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUAction3
            // 
            this.cmbRTUAction3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUAction3.Items.AddRange(new object[] {
            "Do nothing",
            "Switch on",
            "Switch off",
            "Toggle",
            "Pulse"});
            this.cmbRTUAction3.Location = new System.Drawing.Point(352, 78);
            this.cmbRTUAction3.Name = "cmbRTUAction3";
            this.cmbRTUAction3.Size = new System.Drawing.Size(96, 21);
            this.cmbRTUAction3.TabIndex = 236;
            this.cmbRTUAction3.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUPoint2
            // 
            this.cmbRTUPoint2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUPoint2.Items.AddRange(new object[] {
            "Digital Output 1",
            "Digital Output 2",
            "Digital Output 3",
            "Digital Output 4",
            "Digital Output 5",
            "Digital Output 6",
            "Digital Output 7",
            "Digital Output 8"});
            this.cmbRTUPoint2.Location = new System.Drawing.Point(454, 52);
            this.cmbRTUPoint2.Name = "cmbRTUPoint2";
            this.cmbRTUPoint2.Size = new System.Drawing.Size(141, 21);
            this.cmbRTUPoint2.TabIndex = 235;
            this.cmbRTUPoint2.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUAction2
            // 
            this.cmbRTUAction2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUAction2.Items.AddRange(new object[] {
            "Do nothing",
            "Switch on",
            "Switch off",
            "Toggle",
            "Pulse"});
            this.cmbRTUAction2.Location = new System.Drawing.Point(352, 52);
            this.cmbRTUAction2.Name = "cmbRTUAction2";
            this.cmbRTUAction2.Size = new System.Drawing.Size(96, 21);
            this.cmbRTUAction2.TabIndex = 234;
            this.cmbRTUAction2.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // lblRemoteRTU
            // 
            this.lblRemoteRTU.AutoSize = true;
            this.lblRemoteRTU.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRemoteRTU.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRemoteRTU.Location = new System.Drawing.Point(349, 1);
            this.lblRemoteRTU.Name = "lblRemoteRTU";
            this.lblRemoteRTU.Size = new System.Drawing.Size(104, 16);
            this.lblRemoteRTU.TabIndex = 233;
            this.lblRemoteRTU.Text = "Device Action";
            // 
            // cmbRTUPoint1
            // 
            this.cmbRTUPoint1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUPoint1.Items.AddRange(new object[] {
            "Digital Output 1",
            "Digital Output 2",
            "Digital Output 3",
            "Digital Output 4",
            "Digital Output 5",
            "Digital Output 6",
            "Digital Output 7",
            "Digital Output 8"});
            this.cmbRTUPoint1.Location = new System.Drawing.Point(454, 26);
            this.cmbRTUPoint1.Name = "cmbRTUPoint1";
            this.cmbRTUPoint1.Size = new System.Drawing.Size(141, 21);
            this.cmbRTUPoint1.TabIndex = 232;
            this.cmbRTUPoint1.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbRTUAction1
            // 
            this.cmbRTUAction1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRTUAction1.Items.AddRange(new object[] {
            "Do nothing",
            "Switch on",
            "Switch off",
            "Toggle",
            "Pulse"});
            this.cmbRTUAction1.Location = new System.Drawing.Point(352, 26);
            this.cmbRTUAction1.Name = "cmbRTUAction1";
            this.cmbRTUAction1.Size = new System.Drawing.Size(96, 21);
            this.cmbRTUAction1.TabIndex = 231;
            this.cmbRTUAction1.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // lblBlue4
            // 
            this.lblBlue4.AutoSize = true;
            this.lblBlue4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlue4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlue4.Location = new System.Drawing.Point(3, 104);
            this.lblBlue4.Name = "lblBlue4";
            this.lblBlue4.Size = new System.Drawing.Size(51, 16);
            this.lblBlue4.TabIndex = 230;
            this.lblBlue4.Text = "Fourth";
            // 
            // cmbUser4
            // 
            this.cmbUser4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUser4.Items.AddRange(new object[] {
            "C. Montgomery Burns",
            "Waylon Smithers",
            "Homer Simpson"});
            this.cmbUser4.Location = new System.Drawing.Point(202, 104);
            this.cmbUser4.Name = "cmbUser4";
            this.cmbUser4.Size = new System.Drawing.Size(144, 21);
            this.cmbUser4.TabIndex = 229;
            this.cmbUser4.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // cmbWhen4
            // 
            this.cmbWhen4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWhen4.Items.AddRange(new object[] {
            "Never",
            "Immediately",
            "Iin 10 seconds",
            "In 20 seconds",
            "In 30 seconds",
            "In 1 minute",
            "In 5 minutes",
            "In 10 minutes",
            "In 30 minutes"});
            this.cmbWhen4.Location = new System.Drawing.Point(98, 104);
            this.cmbWhen4.Name = "cmbWhen4";
            this.cmbWhen4.Size = new System.Drawing.Size(96, 21);
            this.cmbWhen4.TabIndex = 228;
            this.cmbWhen4.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbUser3
            // 
            this.cmbUser3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUser3.Items.AddRange(new object[] {
            "C. Montgomery Burns",
            "Waylon Smithers",
            "Homer Simpson"});
            this.cmbUser3.Location = new System.Drawing.Point(202, 78);
            this.cmbUser3.Name = "cmbUser3";
            this.cmbUser3.Size = new System.Drawing.Size(144, 21);
            this.cmbUser3.TabIndex = 227;
            this.cmbUser3.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // cmbWhen3
            // 
            this.cmbWhen3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWhen3.Items.AddRange(new object[] {
            "Never",
            "Immediately",
            "Iin 10 seconds",
            "In 20 seconds",
            "In 30 seconds",
            "In 1 minute",
            "In 5 minutes",
            "In 10 minutes",
            "In 30 minutes"});
            this.cmbWhen3.Location = new System.Drawing.Point(98, 78);
            this.cmbWhen3.Name = "cmbWhen3";
            this.cmbWhen3.Size = new System.Drawing.Size(96, 21);
            this.cmbWhen3.TabIndex = 226;
            this.cmbWhen3.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbUser2
            // 
            this.cmbUser2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUser2.Items.AddRange(new object[] {
            "C. Montgomery Burns",
            "Waylon Smithers",
            "Homer Simpson"});
            this.cmbUser2.Location = new System.Drawing.Point(202, 52);
            this.cmbUser2.Name = "cmbUser2";
            this.cmbUser2.Size = new System.Drawing.Size(144, 21);
            this.cmbUser2.TabIndex = 225;
            this.cmbUser2.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // cmbUser1
            // 
            this.cmbUser1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUser1.Items.AddRange(new object[] {
            "C. Montgomery Burns",
            "Waylon Smithers",
            "Homer Simpson"});
            this.cmbUser1.Location = new System.Drawing.Point(202, 26);
            this.cmbUser1.Name = "cmbUser1";
            this.cmbUser1.Size = new System.Drawing.Size(144, 21);
            this.cmbUser1.TabIndex = 223;
            this.cmbUser1.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // cmbWhen1
            // 
            this.cmbWhen1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWhen1.Items.AddRange(new object[] {
            "Immediately",
            "Iin 10 seconds",
            "In 20 seconds",
            "In 30 seconds",
            "In 1 minute",
            "In 5 minutes",
            "In 10 minutes",
            "In 30 minutes"});
            this.cmbWhen1.Location = new System.Drawing.Point(98, 26);
            this.cmbWhen1.Name = "cmbWhen1";
            this.cmbWhen1.Size = new System.Drawing.Size(96, 21);
            this.cmbWhen1.TabIndex = 222;
            this.cmbWhen1.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // cmbWhen2
            // 
            this.cmbWhen2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWhen2.Items.AddRange(new object[] {
            "Never",
            "Immediately",
            "Iin 10 seconds",
            "In 20 seconds",
            "In 30 seconds",
            "In 1 minute",
            "In 5 minutes",
            "In 10 minutes",
            "In 30 minutes"});
            this.cmbWhen2.Location = new System.Drawing.Point(98, 52);
            this.cmbWhen2.Name = "cmbWhen2";
            this.cmbWhen2.Size = new System.Drawing.Size(96, 21);
            this.cmbWhen2.TabIndex = 224;
            this.cmbWhen2.SelectedIndexChanged += new System.EventHandler(this.cmbGeneric_SelectedIndexChanged);
            // 
            // lblBlue3
            // 
            this.lblBlue3.AutoSize = true;
            this.lblBlue3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlue3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlue3.Location = new System.Drawing.Point(3, 78);
            this.lblBlue3.Name = "lblBlue3";
            this.lblBlue3.Size = new System.Drawing.Size(44, 16);
            this.lblBlue3.TabIndex = 221;
            this.lblBlue3.Text = "Third";
            // 
            // lblBlue2
            // 
            this.lblBlue2.AutoSize = true;
            this.lblBlue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlue2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlue2.Location = new System.Drawing.Point(3, 52);
            this.lblBlue2.Name = "lblBlue2";
            this.lblBlue2.Size = new System.Drawing.Size(61, 16);
            this.lblBlue2.TabIndex = 220;
            this.lblBlue2.Text = "Second";
            // 
            // lblBlue1
            // 
            this.lblBlue1.AutoSize = true;
            this.lblBlue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlue1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlue1.Location = new System.Drawing.Point(3, 26);
            this.lblBlue1.Name = "lblBlue1";
            this.lblBlue1.Size = new System.Drawing.Size(38, 16);
            this.lblBlue1.TabIndex = 219;
            this.lblBlue1.Text = "First";
            // 
            // lblGold3
            // 
            this.lblGold3.AutoSize = true;
            this.lblGold3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGold3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGold3.Location = new System.Drawing.Point(199, 1);
            this.lblGold3.Name = "lblGold3";
            this.lblGold3.Size = new System.Drawing.Size(103, 16);
            this.lblGold3.TabIndex = 218;
            this.lblGold3.Text = "User / Device";
            // 
            // lblGold2
            // 
            this.lblGold2.AutoSize = true;
            this.lblGold2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGold2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGold2.Location = new System.Drawing.Point(95, 1);
            this.lblGold2.Name = "lblGold2";
            this.lblGold2.Size = new System.Drawing.Size(47, 16);
            this.lblGold2.TabIndex = 217;
            this.lblGold2.Text = "When";
            // 
            // lblGold1
            // 
            this.lblGold1.AutoSize = true;
            this.lblGold1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGold1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGold1.Location = new System.Drawing.Point(3, 0);
            this.lblGold1.Name = "lblGold1";
            this.lblGold1.Size = new System.Drawing.Size(78, 16);
            this.lblGold1.TabIndex = 216;
            this.lblGold1.Text = "Sequence";
            // 
            // EscSequence
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbRTUPoint4);
            this.Controls.Add(this.cmbRTUAction4);
            this.Controls.Add(this.cmbRTUPoint3);
            this.Controls.Add(this.cmbRTUAction3);
            this.Controls.Add(this.cmbRTUPoint2);
            this.Controls.Add(this.cmbRTUAction2);
            this.Controls.Add(this.lblRemoteRTU);
            this.Controls.Add(this.cmbRTUPoint1);
            this.Controls.Add(this.cmbRTUAction1);
            this.Controls.Add(this.lblBlue4);
            this.Controls.Add(this.cmbUser4);
            this.Controls.Add(this.cmbWhen4);
            this.Controls.Add(this.cmbUser3);
            this.Controls.Add(this.cmbWhen3);
            this.Controls.Add(this.cmbUser2);
            this.Controls.Add(this.cmbUser1);
            this.Controls.Add(this.cmbWhen1);
            this.Controls.Add(this.cmbWhen2);
            this.Controls.Add(this.lblBlue3);
            this.Controls.Add(this.lblBlue2);
            this.Controls.Add(this.lblBlue1);
            this.Controls.Add(this.lblGold3);
            this.Controls.Add(this.lblGold2);
            this.Controls.Add(this.lblGold1);
            this.Name = "EscSequence";
            this.Size = new System.Drawing.Size(604, 133);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbRTUPoint4;
        private System.Windows.Forms.ComboBox cmbRTUAction4;
        private System.Windows.Forms.ComboBox cmbRTUPoint3;
        private System.Windows.Forms.ComboBox cmbRTUAction3;
        private System.Windows.Forms.ComboBox cmbRTUPoint2;
        private System.Windows.Forms.ComboBox cmbRTUAction2;
        private System.Windows.Forms.Label lblRemoteRTU;
        private System.Windows.Forms.ComboBox cmbRTUPoint1;
        private System.Windows.Forms.ComboBox cmbRTUAction1;
        private System.Windows.Forms.Label lblBlue4;
        private System.Windows.Forms.ComboBox cmbUser4;
        private System.Windows.Forms.ComboBox cmbWhen4;
        private System.Windows.Forms.ComboBox cmbUser3;
        private System.Windows.Forms.ComboBox cmbWhen3;
        private System.Windows.Forms.ComboBox cmbUser2;
        private System.Windows.Forms.ComboBox cmbUser1;
        private System.Windows.Forms.ComboBox cmbWhen1;
        private System.Windows.Forms.ComboBox cmbWhen2;
        private System.Windows.Forms.Label lblBlue3;
        private System.Windows.Forms.Label lblBlue2;
        private System.Windows.Forms.Label lblBlue1;
        private System.Windows.Forms.Label lblGold3;
        private System.Windows.Forms.Label lblGold2;
        private System.Windows.Forms.Label lblGold1;
    }
}
