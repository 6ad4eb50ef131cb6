namespace PGS325Client.ReportStudo
{
    partial class CtrlDisplayBox
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txbScreenCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbBoxId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbWidth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txbHeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbPurpose;
        private System.Windows.Forms.ComboBox cbDirection;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.PictureBox pbScreen;
        private System.Windows.Forms.TextBox txbFontSize;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txbFontName;
        private System.Windows.Forms.Label label8;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlDisplayBox));
            this.txbScreenCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbPurpose = new System.Windows.Forms.ComboBox();
            this.cbDirection = new System.Windows.Forms.ComboBox();
            this.txbBoxId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txbWidth = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txbHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnView = new System.Windows.Forms.Button();
            this.pbScreen = new System.Windows.Forms.PictureBox();
            this.txbFontSize = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txbFontName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbScreen)).BeginInit();
            this.SuspendLayout();
            // 
            // txbScreenCode
            // 
            this.txbScreenCode.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbScreenCode.Location = new System.Drawing.Point(87, 41);
            this.txbScreenCode.Name = "txbScreenCode";
            this.txbScreenCode.Size = new System.Drawing.Size(212, 27);
            this.txbScreenCode.TabIndex = 3;
            this.txbScreenCode.TextChanged += new System.EventHandler(this.txbScreenCode_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label1.Location = new System.Drawing.Point(25, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Screen";
            // 
            // cbPurpose
            // 
            this.cbPurpose.FormattingEnabled = true;
            this.cbPurpose.Items.AddRange(new object[] {
            "Exit",
            "To Mall",
            "VIP Parking",
            "Family Parking",
            "Charging",
            "Staff Only",
            "Overflow"});
            this.cbPurpose.Location = new System.Drawing.Point(87, 101);
            this.cbPurpose.Name = "cbPurpose";
            this.cbPurpose.Size = new System.Drawing.Size(212, 27);
            this.cbPurpose.TabIndex = 0;
            this.cbPurpose.TextChanged += new System.EventHandler(this.cbPurpose_TextChanged);
            // 
            // cbDirection
            // 
            this.cbDirection.FormattingEnabled = true;
            this.cbDirection.Items.AddRange(new object[] {
            "Straight",
            "Right",
            "Left"});
            this.cbDirection.Location = new System.Drawing.Point(86, 162);
            this.cbDirection.Name = "cbDirection";
            this.cbDirection.Size = new System.Drawing.Size(212, 27);
            this.cbDirection.TabIndex = 1;
            this.cbDirection.TextChanged += new System.EventHandler(this.cbDirection_TextChanged);
            // 
            // txbBoxId
            // 
            this.txbBoxId.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbBoxId.Location = new System.Drawing.Point(87, 11);
            this.txbBoxId.Name = "txbBoxId";
            this.txbBoxId.ReadOnly = true;
            this.txbBoxId.Size = new System.Drawing.Size(212, 27);
            this.txbBoxId.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label2.Location = new System.Drawing.Point(55, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 19);
            this.label2.TabIndex = 6;
            this.label2.Text = "ID";
            // 
            // txbWidth
            // 
            this.txbWidth.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbWidth.Location = new System.Drawing.Point(87, 71);
            this.txbWidth.Name = "txbWidth";
            this.txbWidth.Size = new System.Drawing.Size(55, 27);
            this.txbWidth.TabIndex = 9;
            this.txbWidth.TextChanged += new System.EventHandler(this.txbWidth_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label3.Location = new System.Drawing.Point(31, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 19);
            this.label3.TabIndex = 8;
            this.label3.Text = "Width";
            // 
            // txbHeight
            // 
            this.txbHeight.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbHeight.Location = new System.Drawing.Point(243, 71);
            this.txbHeight.Name = "txbHeight";
            this.txbHeight.Size = new System.Drawing.Size(55, 27);
            this.txbHeight.TabIndex = 11;
            this.txbHeight.TextChanged += new System.EventHandler(this.txbHeight_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label4.Location = new System.Drawing.Point(182, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 19);
            this.label4.TabIndex = 10;
            this.label4.Text = "Height";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label5.Location = new System.Drawing.Point(15, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 19);
            this.label5.TabIndex = 12;
            this.label5.Text = "Purpose";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label6.Location = new System.Drawing.Point(9, 164);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 19);
            this.label6.TabIndex = 13;
            this.label6.Text = "Direction";
            // 
            // btnView
            // 
            this.btnView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnView.BackgroundImage")));
            this.btnView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnView.Location = new System.Drawing.Point(0, 198);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(40, 34);
            this.btnView.TabIndex = 14;
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // pbScreen
            // 
            this.pbScreen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbScreen.BackgroundImage")));
            this.pbScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbScreen.Location = new System.Drawing.Point(42, 198);
            this.pbScreen.Name = "pbScreen";
            this.pbScreen.Size = new System.Drawing.Size(256, 256);
            this.pbScreen.TabIndex = 0;
            this.pbScreen.TabStop = false;
            // 
            // txbFontSize
            // 
            this.txbFontSize.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbFontSize.Location = new System.Drawing.Point(238, 131);
            this.txbFontSize.Name = "txbFontSize";
            this.txbFontSize.Size = new System.Drawing.Size(60, 27);
            this.txbFontSize.TabIndex = 18;
            this.txbFontSize.TextChanged += new System.EventHandler(this.txbFontSize_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label7.Location = new System.Drawing.Point(195, 135);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 19);
            this.label7.TabIndex = 17;
            this.label7.Text = "Size";
            // 
            // txbFontName
            // 
            this.txbFontName.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txbFontName.Location = new System.Drawing.Point(86, 131);
            this.txbFontName.Name = "txbFontName";
            this.txbFontName.Size = new System.Drawing.Size(98, 27);
            this.txbFontName.TabIndex = 16;
            this.txbFontName.TextChanged += new System.EventHandler(this.txbFontName_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label8.Location = new System.Drawing.Point(41, 135);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 19);
            this.label8.TabIndex = 15;
            this.label8.Text = "Font";
            // 
            // CtrlDisplayBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbPurpose);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbDirection);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.txbFontSize);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txbFontName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txbHeight);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txbWidth);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txbBoxId);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txbScreenCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbScreen);
            this.Name = "CtrlDisplayBox";
            this.Size = new System.Drawing.Size(308, 464);
            ((System.ComponentModel.ISupportInitialize)(this.pbScreen)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
