namespace PGS325Client
{
    partial class FrmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox picture;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Button btnLicense;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvControllers;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnLogin;
        private System.Windows.Forms.ToolStripLabel tslblLogin;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbtnOpenFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tslblFromTime;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel tslblToTime;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripLabel tslbUpCount;
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        private System.Windows.Forms.ToolStripLabel tslbUpSize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel tslbDownCount;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel tslbDownSize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tspctBeat;
        private System.Windows.Forms.ToolStripButton tsbtnServerStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpControllers;
        private System.Windows.Forms.TabPage tpScreens;
        private System.Windows.Forms.TabPage tpLicense;
        private System.Windows.Forms.TabPage tpAbout;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private ScreenBot.CtrlAbout ctrlAbout1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private CtrlLicense ctrlLicense;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.ToolStripButton tsbtnRefresh;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsbtnSettings;
        private System.Windows.Forms.ToolStripButton toolStripLogFolder;
        private System.Windows.Forms.ToolStripButton tsbtnReportStudio;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private SlideListView slvScreens;
        private System.Windows.Forms.ToolStripButton tsbtnCopy;
        private System.Windows.Forms.TabPage tbMap;
        private System.Windows.Forms.Panel imgPanel;
        private System.Windows.Forms.PictureBox pbImg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private PGS325CL.Slider sliderZoom;
        private System.Windows.Forms.ToolStripButton tsbtnReportSimulate;
        private System.Windows.Forms.ToolStripButton tsbtnPostoMotorSimulate;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnLogin = new System.Windows.Forms.ToolStripButton();
            this.tslblLogin = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.tslblFromTime = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tslblToTime = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.tslbUpCount = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.tslbUpSize = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.tslbDownCount = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.tslbDownSize = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tspctBeat = new System.Windows.Forms.ToolStripButton();
            this.tsbtnServerStatus = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLogFolder = new System.Windows.Forms.ToolStripButton();
            this.tsbtnOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReportStudio = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReportSimulate = new System.Windows.Forms.ToolStripButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpControllers = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvControllers = new System.Windows.Forms.ListView();
            this.picture = new System.Windows.Forms.PictureBox();
            this.tpScreens = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.slvScreens = new PGS325Client.SlideListView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tbMap = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.imgPanel = new System.Windows.Forms.Panel();
            this.pbImg = new System.Windows.Forms.PictureBox();
            this.sliderZoom = new PGS325CL.Slider();
            this.tpLicense = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.ctrlLicense = new CtrlLicense();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.btnVerify = new System.Windows.Forms.Button();
            this.btnLicense = new System.Windows.Forms.Button();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tpAbout = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.ctrlAbout1 = new ScreenBot.CtrlAbout();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnPostoMotorSimulate = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpControllers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            this.tpScreens.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.SuspendLayout();
            this.tbMap.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.imgPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImg)).BeginInit();
            this.tpLicense.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tpAbout.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 33);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1756, 956);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnLogin,
            this.tslblLogin,
            this.toolStripSeparator1,
            this.toolStripButton4,
            this.tslblFromTime,
            this.toolStripLabel2,
            this.tslblToTime,
            this.toolStripSeparator2,
            this.toolStripButton3,
            this.tslbUpCount,
            this.toolStripLabel6,
            this.tslbUpSize,
            this.toolStripSeparator4,
            this.toolStripButton2,
            this.tslbDownCount,
            this.toolStripLabel3,
            this.tslbDownSize,
            this.toolStripSeparator5,
            this.tspctBeat,
            this.tsbtnServerStatus,
            this.tsbtnRefresh,
            this.toolStripSeparator3,
            this.toolStripLogFolder,
            this.tsbtnOpenFolder,
            this.tsbtnCopy,
            this.toolStripSeparator6,
            this.tsbtnSettings,
            this.tsbtnReportStudio,
            this.tsbtnReportSimulate,
            this.tsbtnPostoMotorSimulate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 912);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1756, 44);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbtnLogin
            // 
            this.tsbtnLogin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnLogin.Image = global::PGS325Client.Properties.Resources.user;
            this.tsbtnLogin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnLogin.Name = "tsbtnLogin";
            this.tsbtnLogin.Size = new System.Drawing.Size(34, 39);
            this.tsbtnLogin.Text = "User profile";
            this.tsbtnLogin.Click += new System.EventHandler(this.tsbtnLogin_Click);
            this.tsbtnLogin.DoubleClick += new System.EventHandler(this.tsbtnLogin_DoubleClick);
            // 
            // tslblLogin
            // 
            this.tslblLogin.Name = "tslblLogin";
            this.tslblLogin.Size = new System.Drawing.Size(96, 39);
            this.tslblLogin.Text = "User name";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(34, 39);
            this.toolStripButton4.Text = "toolStripButton2";
            this.toolStripButton4.ToolTipText = "Connection to Agent Timespan";
            // 
            // tslblFromTime
            // 
            this.tslblFromTime.Name = "tslblFromTime";
            this.tslblFromTime.Size = new System.Drawing.Size(56, 39);
            this.tslblFromTime.Text = "00:00";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(29, 39);
            this.toolStripLabel2.Text = " - ";
            // 
            // tslblToTime
            // 
            this.tslblToTime.Name = "tslblToTime";
            this.tslblToTime.Size = new System.Drawing.Size(56, 39);
            this.tslblToTime.Text = "00:00";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::PGS325Client.Properties.Resources.upload;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(34, 39);
            this.toolStripButton3.Text = "toolStripButton2";
            this.toolStripButton3.ToolTipText = "Uploaded Data Size";
            // 
            // tslbUpCount
            // 
            this.tslbUpCount.Name = "tslbUpCount";
            this.tslbUpCount.Size = new System.Drawing.Size(32, 39);
            this.tslbUpCount.Text = "00";
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(29, 39);
            this.toolStripLabel6.Text = " - ";
            // 
            // tslbUpSize
            // 
            this.tslbUpSize.Name = "tslbUpSize";
            this.tslbUpSize.Size = new System.Drawing.Size(32, 39);
            this.tslbUpSize.Text = "00";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::PGS325Client.Properties.Resources.download;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(34, 39);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.ToolTipText = "Downloaded Data Size";
            // 
            // tslbDownCount
            // 
            this.tslbDownCount.Name = "tslbDownCount";
            this.tslbDownCount.Size = new System.Drawing.Size(32, 39);
            this.tslbDownCount.Text = "00";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(29, 39);
            this.toolStripLabel3.Text = " - ";
            // 
            // tslbDownSize
            // 
            this.tslbDownSize.Name = "tslbDownSize";
            this.tslbDownSize.Size = new System.Drawing.Size(32, 39);
            this.tslbDownSize.Text = "00";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 44);
            // 
            // tspctBeat
            // 
            this.tspctBeat.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tspctBeat.Image = global::PGS325Client.Properties.Resources.heart;
            this.tspctBeat.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspctBeat.Name = "tspctBeat";
            this.tspctBeat.Size = new System.Drawing.Size(34, 39);
            this.tspctBeat.ToolTipText = "Heart Beats";
            this.tspctBeat.Click += new System.EventHandler(this.tspctBeat_Click);
            // 
            // tsbtnServerStatus
            // 
            this.tsbtnServerStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnServerStatus.Image = global::PGS325Client.Properties.Resources.server_search;
            this.tsbtnServerStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnServerStatus.Name = "tsbtnServerStatus";
            this.tsbtnServerStatus.Size = new System.Drawing.Size(34, 39);
            this.tsbtnServerStatus.ToolTipText = "Server Status";
            // 
            // tsbtnRefresh
            // 
            this.tsbtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnRefresh.Image")));
            this.tsbtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnRefresh.Name = "tsbtnRefresh";
            this.tsbtnRefresh.Size = new System.Drawing.Size(34, 39);
            this.tsbtnRefresh.ToolTipText = "Refresh Map";
            this.tsbtnRefresh.Click += new System.EventHandler(this.tsbtnRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripLogFolder
            // 
            this.toolStripLogFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLogFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLogFolder.Image")));
            this.toolStripLogFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLogFolder.Name = "toolStripLogFolder";
            this.toolStripLogFolder.Size = new System.Drawing.Size(34, 39);
            this.toolStripLogFolder.ToolTipText = "Open Log Folder";
            this.toolStripLogFolder.Click += new System.EventHandler(this.toolStripLogFolder_Click);
            // 
            // tsbtnOpenFolder
            // 
            this.tsbtnOpenFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnOpenFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnOpenFolder.Image")));
            this.tsbtnOpenFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnOpenFolder.Name = "tsbtnOpenFolder";
            this.tsbtnOpenFolder.Size = new System.Drawing.Size(34, 39);
            this.tsbtnOpenFolder.Text = "Open Settings Folder";
            this.tsbtnOpenFolder.ToolTipText = "Open Settings Folder";
            this.tsbtnOpenFolder.Click += new System.EventHandler(this.tsbtnOpenFolder_Click);
            // 
            // tsbtnCopy
            // 
            this.tsbtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnCopy.Image")));
            this.tsbtnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnCopy.Name = "tsbtnCopy";
            this.tsbtnCopy.Size = new System.Drawing.Size(34, 39);
            this.tsbtnCopy.Text = "toolStripButton1";
            this.tsbtnCopy.ToolTipText = "Copy All IPs";
            this.tsbtnCopy.Click += new System.EventHandler(this.tsbtnCopy_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 44);
            // 
            // tsbtnSettings
            // 
            this.tsbtnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnSettings.Image")));
            this.tsbtnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSettings.Name = "tsbtnSettings";
            this.tsbtnSettings.Size = new System.Drawing.Size(34, 39);
            this.tsbtnSettings.Text = "الإعدادات";
            this.tsbtnSettings.ToolTipText = "Settings";
            this.tsbtnSettings.Click += new System.EventHandler(this.tsbtnSettings_Click);
            // 
            // tsbtnReportStudio
            // 
            this.tsbtnReportStudio.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnReportStudio.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnReportStudio.Image")));
            this.tsbtnReportStudio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnReportStudio.Name = "tsbtnReportStudio";
            this.tsbtnReportStudio.Size = new System.Drawing.Size(34, 39);
            this.tsbtnReportStudio.Text = "Report Studio";
            this.tsbtnReportStudio.Click += new System.EventHandler(this.tsbtnReportStudio_Click);
            // 
            // tsbtnReportSimulate
            // 
            this.tsbtnReportSimulate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnReportSimulate.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnReportSimulate.Image")));
            this.tsbtnReportSimulate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnReportSimulate.Name = "tsbtnReportSimulate";
            this.tsbtnReportSimulate.Size = new System.Drawing.Size(34, 39);
            this.tsbtnReportSimulate.Text = "Report Simulator";
            this.tsbtnReportSimulate.Click += new System.EventHandler(this.tsbtnReportSimulate_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpControllers);
            this.tabControl1.Controls.Add(this.tpScreens);
            this.tabControl1.Controls.Add(this.tbMap);
            this.tabControl1.Controls.Add(this.tpLicense);
            this.tabControl1.Controls.Add(this.tpAbout);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(4, 4);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1748, 904);
            this.tabControl1.TabIndex = 4;
            // 
            // tpControllers
            // 
            this.tpControllers.Controls.Add(this.splitContainer1);
            this.tpControllers.Location = new System.Drawing.Point(4, 28);
            this.tpControllers.Margin = new System.Windows.Forms.Padding(4);
            this.tpControllers.Name = "tpControllers";
            this.tpControllers.Padding = new System.Windows.Forms.Padding(4);
            this.tpControllers.Size = new System.Drawing.Size(1740, 872);
            this.tpControllers.TabIndex = 0;
            this.tpControllers.Text = "Controllers";
            this.tpControllers.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(4, 4);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvControllers);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.picture);
            this.splitContainer1.Size = new System.Drawing.Size(1732, 864);
            this.splitContainer1.SplitterDistance = 319;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 1;
            // 
            // lvControllers
            // 
            this.lvControllers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvControllers.HideSelection = false;
            this.lvControllers.Location = new System.Drawing.Point(0, 0);
            this.lvControllers.Margin = new System.Windows.Forms.Padding(4);
            this.lvControllers.Name = "lvControllers";
            this.lvControllers.Size = new System.Drawing.Size(319, 864);
            this.lvControllers.TabIndex = 0;
            this.lvControllers.UseCompatibleStateImageBehavior = false;
            this.lvControllers.SelectedIndexChanged += new System.EventHandler(this.lvControllers_SelectedIndexChanged);
            // 
            // picture
            // 
            this.picture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picture.Location = new System.Drawing.Point(0, 0);
            this.picture.Margin = new System.Windows.Forms.Padding(4);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(1407, 864);
            this.picture.TabIndex = 0;
            this.picture.TabStop = false;
            this.picture.SizeChanged += new System.EventHandler(this.picture_SizeChanged);
            // 
            // tpScreens
            // 
            this.tpScreens.Controls.Add(this.panel1);
            this.tpScreens.Controls.Add(this.splitContainer2);
            this.tpScreens.Location = new System.Drawing.Point(4, 28);
            this.tpScreens.Margin = new System.Windows.Forms.Padding(4);
            this.tpScreens.Name = "tpScreens";
            this.tpScreens.Padding = new System.Windows.Forms.Padding(4);
            this.tpScreens.Size = new System.Drawing.Size(1740, 869);
            this.tpScreens.TabIndex = 1;
            this.tpScreens.Text = "Screens";
            this.tpScreens.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.slvScreens);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1732, 861);
            this.panel1.TabIndex = 1;
            // 
            // slvScreens
            // 
            this.slvScreens.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slvScreens.HideSelection = false;
            this.slvScreens.Location = new System.Drawing.Point(0, 0);
            this.slvScreens.MultiSelect = false;
            this.slvScreens.Name = "slvScreens";
            this.slvScreens.OwnerDraw = true;
            this.slvScreens.RenderImage = null;
            this.slvScreens.RenderSlideName = null;
            this.slvScreens.Size = new System.Drawing.Size(1732, 861);
            this.slvScreens.TabIndex = 0;
            this.slvScreens.UseCompatibleStateImageBehavior = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Location = new System.Drawing.Point(1495, 37);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AutoScroll = true;
            this.splitContainer2.Size = new System.Drawing.Size(169, 112);
            this.splitContainer2.SplitterDistance = 56;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.Visible = false;
            // 
            // tbMap
            // 
            this.tbMap.Controls.Add(this.tableLayoutPanel2);
            this.tbMap.Location = new System.Drawing.Point(4, 28);
            this.tbMap.Name = "tbMap";
            this.tbMap.Size = new System.Drawing.Size(1740, 869);
            this.tbMap.TabIndex = 4;
            this.tbMap.Text = "Map";
            this.tbMap.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.imgPanel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.sliderZoom, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1740, 869);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // imgPanel
            // 
            this.imgPanel.AutoScroll = true;
            this.imgPanel.AutoSize = true;
            this.imgPanel.Controls.Add(this.pbImg);
            this.imgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgPanel.Location = new System.Drawing.Point(3, 67);
            this.imgPanel.Name = "imgPanel";
            this.imgPanel.Size = new System.Drawing.Size(1734, 799);
            this.imgPanel.TabIndex = 0;
            // 
            // pbImg
            // 
            this.pbImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbImg.Location = new System.Drawing.Point(4, 3);
            this.pbImg.Name = "pbImg";
            this.pbImg.Size = new System.Drawing.Size(112, 53);
            this.pbImg.TabIndex = 0;
            this.pbImg.TabStop = false;
            // 
            // sliderZoom
            // 
            this.sliderZoom.BackColor = System.Drawing.Color.Transparent;
            this.sliderZoom.Location = new System.Drawing.Point(3, 3);
            this.sliderZoom.Name = "sliderZoom";
            this.sliderZoom.Size = new System.Drawing.Size(461, 58);
            this.sliderZoom.TabIndex = 1;
            this.sliderZoom.TabStop = false;
            this.sliderZoom.Text = "slider1";
            // 
            // tpLicense
            // 
            this.tpLicense.Controls.Add(this.tableLayoutPanel4);
            this.tpLicense.Location = new System.Drawing.Point(4, 28);
            this.tpLicense.Margin = new System.Windows.Forms.Padding(4);
            this.tpLicense.Name = "tpLicense";
            this.tpLicense.Padding = new System.Windows.Forms.Padding(4);
            this.tpLicense.Size = new System.Drawing.Size(1740, 869);
            this.tpLicense.TabIndex = 2;
            this.tpLicense.Text = "License";
            this.tpLicense.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel4.Controls.Add(this.ctrlLicense, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel6, 2, 1);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(4, 4);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(1732, 861);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // ctrlLicense
            // 
            this.ctrlLicense.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlLicense.Location = new System.Drawing.Point(265, 70);
            this.ctrlLicense.Margin = new System.Windows.Forms.Padding(6);
            this.ctrlLicense.Name = "ctrlLicense";
            this.ctrlLicense.Size = new System.Drawing.Size(1200, 719);
            this.ctrlLicense.TabIndex = 0;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 192F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.btnVerify, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.btnLicense, 1, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(4, 68);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 187F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 187F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(251, 723);
            this.tableLayoutPanel5.TabIndex = 8;
            // 
            // btnVerify
            // 
            this.btnVerify.BackgroundImage = global::PGS325Client.Properties.Resources.notverified;
            this.btnVerify.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnVerify.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnVerify.Location = new System.Drawing.Point(33, 365);
            this.btnVerify.Margin = new System.Windows.Forms.Padding(4);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(184, 179);
            this.btnVerify.TabIndex = 5;
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // btnLicense
            // 
            this.btnLicense.BackgroundImage = global::PGS325Client.Properties.Resources.duke_key;
            this.btnLicense.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnLicense.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnLicense.Location = new System.Drawing.Point(33, 178);
            this.btnLicense.Margin = new System.Windows.Forms.Padding(4);
            this.btnLicense.Name = "btnLicense";
            this.btnLicense.Size = new System.Drawing.Size(184, 179);
            this.btnLicense.TabIndex = 7;
            this.btnLicense.UseVisualStyleBackColor = true;
            this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 192F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(1475, 68);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 3;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 187F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(253, 723);
            this.tableLayoutPanel6.TabIndex = 9;
            // 
            // tpAbout
            // 
            this.tpAbout.Controls.Add(this.tableLayoutPanel3);
            this.tpAbout.Location = new System.Drawing.Point(4, 28);
            this.tpAbout.Margin = new System.Windows.Forms.Padding(4);
            this.tpAbout.Name = "tpAbout";
            this.tpAbout.Size = new System.Drawing.Size(1740, 869);
            this.tpAbout.TabIndex = 3;
            this.tpAbout.Text = "About";
            this.tpAbout.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel3.Controls.Add(this.ctrlAbout1, 1, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1740, 869);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // ctrlAbout1
            // 
            this.ctrlAbout1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlAbout1.Location = new System.Drawing.Point(267, 71);
            this.ctrlAbout1.Margin = new System.Windows.Forms.Padding(6);
            this.ctrlAbout1.Name = "ctrlAbout1";
            this.ctrlAbout1.Size = new System.Drawing.Size(1206, 726);
            this.ctrlAbout1.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1756, 33);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(54, 29);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // tsbtnPostoMotorSimulate
            // 
            this.tsbtnPostoMotorSimulate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnPostoMotorSimulate.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnPostoMotorSimulate.Image")));
            this.tsbtnPostoMotorSimulate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnPostoMotorSimulate.Name = "tsbtnPostoMotorSimulate";
            this.tsbtnPostoMotorSimulate.Size = new System.Drawing.Size(34, 39);
            this.tsbtnPostoMotorSimulate.Text = "PostoMotor Simulator";
            this.tsbtnPostoMotorSimulate.Click += new System.EventHandler(this.tsbtnPostoMotorSimulate_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1756, 989);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FrmMain";
            this.Text = "SolneVia - Parking Guidance System";
            this.Activated += new System.EventHandler(this.FrmMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpControllers.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            this.tpScreens.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tbMap.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.imgPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImg)).EndInit();
            this.tpLicense.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tpAbout.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
