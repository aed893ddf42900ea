namespace DorvoLor.Lib
{
    partial class MainForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support. The fields, components and Dispose are declared in
        /// MainForm.cs and MainForm.SettingsAndDialogs.cs. The grid's CellValueChanged, CurrentCellDirtyStateChanged
        /// and CellPainting, comboBoxSettings.SelectedIndexChanged and buttonMute.VisibleChanged
        /// are attached in code, so they are not attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ColPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColVol = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.ColAlert = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.contextMenuStripGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageConfig = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxSettings = new System.Windows.Forms.ComboBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxBidSound = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBoxAskSound = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxAlertSound = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxNoteInterval = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoCenter = new System.Windows.Forms.CheckBox();
            this.upDownAutoCenterTicks = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.upDownDurationMain = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.upDownDurationAlert = new System.Windows.Forms.NumericUpDown();
            this.checkBoxBidAskPitch = new System.Windows.Forms.CheckBox();
            this.checkBoxAggregateVol = new System.Windows.Forms.CheckBox();
            this.textBoxAggregateVol = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.trackBarGlobalVol = new System.Windows.Forms.TrackBar();
            this.buttonMute = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxStereo = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxLeftSpeaker = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBoxRightSpeaker = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBoxMono = new System.Windows.Forms.CheckBox();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.groupBoxVolumeControl = new System.Windows.Forms.GroupBox();
            this.comboBoxVolumeMode = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.upDownTimeWindow = new System.Windows.Forms.NumericUpDown();
            this.checkBoxDeltaVol = new System.Windows.Forms.CheckBox();
            this.checkBoxTradeSounds = new System.Windows.Forms.CheckBox();
            this.checkBoxVolumeAlerts = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxVolumeMin = new System.Windows.Forms.TextBox();
            this.trackBarVolumeMin = new System.Windows.Forms.TrackBar();
            this.buttonMinPlay = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxVolumeMid = new System.Windows.Forms.TextBox();
            this.trackBarVolumeMid = new System.Windows.Forms.TrackBar();
            this.buttonMidPlay = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxVolumeMax = new System.Windows.Forms.TextBox();
            this.trackBarVolumeMax = new System.Windows.Forms.TrackBar();
            this.buttonMaxPlay = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCenter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.TradeSoundsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AlertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VolumeControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VolumeAlertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SquawkModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PriceEntryOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownMisc = new System.Windows.Forms.ToolStripDropDownButton();
            this.wizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.AlwaysOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerDorvoLorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRegister = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.timerEqualizer = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateView = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateProfile = new System.Windows.Forms.Timer(this.components);
            this.timerSquawk = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.openFileDialogSettings = new System.Windows.Forms.OpenFileDialog();
            this.applicationSettingsListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.applicationSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.applicationSettingsListBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.userOptionsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewProgressColumn1 = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.dataGridViewProgressColumn2 = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.dataGridViewProgressColumn3 = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.dataGridViewProgressColumn4 = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.dataGridViewProgressColumn5 = new DorvoLor.Lib.DataGridViewProgressColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStripGrid.SuspendLayout();
            this.tabPageConfig.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownAutoCenterTicks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDurationMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDurationAlert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGlobalVol)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBoxVolumeControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownTimeWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMax)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsListBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsListBindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userOptionsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControlMain);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(344, 654);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(344, 701);
            this.toolStripContainer1.TabIndex = 0;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(344, 22);
            this.statusStrip1.Stretch = true;
            this.statusStrip1.TabIndex = 0;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(90, 17);
            this.toolStripStatusLabel1.Text = "Pr:  Sz:  Vol:";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(239, 17);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPage3);
            this.tabControlMain.Controls.Add(this.tabPageConfig);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(344, 654);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlMain_Selecting);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dataGridView1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(336, 628);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Ladder";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColPrice,
            this.ColVol,
            this.ColAlert});
            this.dataGridView1.ContextMenuStrip = this.contextMenuStripGrid;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(336, 628);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DataGridView1CellFormatting);
            this.dataGridView1.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.DataGridView1ColumnDisplayIndexChanged);
            this.dataGridView1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.DataGridView1ColumnWidthChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView1_DataError);
            this.dataGridView1.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.DataGridView1RowHeightChanged);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.DataGridView1SelectionChanged);
            // 
            // ColPrice
            // 
            this.ColPrice.DataPropertyName = "Price";
            this.ColPrice.HeaderText = "Price";
            this.ColPrice.Name = "ColPrice";
            this.ColPrice.ReadOnly = true;
            this.ColPrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPrice.Width = 80;
            // 
            // ColVol
            // 
            this.ColVol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColVol.DataPropertyName = "Equalizer";
            this.ColVol.HeaderText = "Volume";
            this.ColVol.Name = "ColVol";
            this.ColVol.ReadOnly = true;
            // 
            // ColAlert
            // 
            this.ColAlert.DataPropertyName = "Alert";
            this.ColAlert.HeaderText = "";
            this.ColAlert.Name = "ColAlert";
            this.ColAlert.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColAlert.Width = 30;
            // 
            // contextMenuStripGrid
            // 
            this.contextMenuStripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearProfileToolStripMenuItem});
            this.contextMenuStripGrid.Name = "contextMenuStripGrid";
            this.contextMenuStripGrid.Size = new System.Drawing.Size(140, 26);
            // 
            // clearProfileToolStripMenuItem
            // 
            this.clearProfileToolStripMenuItem.Name = "clearProfileToolStripMenuItem";
            this.clearProfileToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.clearProfileToolStripMenuItem.Text = "Clear Profile";
            this.clearProfileToolStripMenuItem.Click += new System.EventHandler(this.ClearProfileToolStripMenuItemClick);
            // 
            // tabPageConfig
            // 
            this.tabPageConfig.AutoScroll = true;
            this.tabPageConfig.Controls.Add(this.groupBox2);
            this.tabPageConfig.Controls.Add(this.groupBox1);
            this.tabPageConfig.Controls.Add(this.groupBox3);
            this.tabPageConfig.Controls.Add(this.groupBox4);
            this.tabPageConfig.Controls.Add(this.groupBoxVolumeControl);
            this.tabPageConfig.Location = new System.Drawing.Point(4, 22);
            this.tabPageConfig.Name = "tabPageConfig";
            this.tabPageConfig.Size = new System.Drawing.Size(336, 628);
            this.tabPageConfig.TabIndex = 1;
            this.tabPageConfig.Text = "Config";
            this.tabPageConfig.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxSettings);
            this.groupBox2.Controls.Add(this.buttonSave);
            this.groupBox2.Controls.Add(this.buttonSaveAs);
            this.groupBox2.Controls.Add(this.buttonDelete);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(312, 76);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings";
            // 
            // comboBoxSettings
            // 
            this.comboBoxSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSettings.Location = new System.Drawing.Point(6, 19);
            this.comboBoxSettings.Name = "comboBoxSettings";
            this.comboBoxSettings.Size = new System.Drawing.Size(300, 21);
            this.comboBoxSettings.TabIndex = 0;
            this.comboBoxSettings.SelectedValueChanged += new System.EventHandler(this.ComboBoxSettingsSelectedValueChanged);
            this.comboBoxSettings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ComboBoxSettingsMouseClick);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(6, 46);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(72, 23);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.ButtonSaveClick);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Location = new System.Drawing.Point(82, 46);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(72, 23);
            this.buttonSaveAs.TabIndex = 2;
            this.buttonSaveAs.Text = "Save As";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new System.EventHandler(this.ButtonSaveAsClick);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(158, 46);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(72, 23);
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDeleteClick);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(234, 46);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(72, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "Open...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.ButtonOpenClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.comboBoxBidSound);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.comboBoxAskSound);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboBoxAlertSound);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.comboBoxNoteInterval);
            this.groupBox1.Controls.Add(this.checkBoxAutoCenter);
            this.groupBox1.Controls.Add(this.upDownAutoCenterTicks);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.upDownDurationMain);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.upDownDurationAlert);
            this.groupBox1.Controls.Add(this.checkBoxBidAskPitch);
            this.groupBox1.Controls.Add(this.checkBoxAggregateVol);
            this.groupBox1.Controls.Add(this.textBoxAggregateVol);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.trackBarGlobalVol);
            this.groupBox1.Controls.Add(this.buttonMute);
            this.groupBox1.Location = new System.Drawing.Point(3, 82);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 212);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sounds";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bid Sound";
            // 
            // comboBoxBidSound
            // 
            this.comboBoxBidSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBidSound.Location = new System.Drawing.Point(84, 16);
            this.comboBoxBidSound.Name = "comboBoxBidSound";
            this.comboBoxBidSound.Size = new System.Drawing.Size(222, 21);
            this.comboBoxBidSound.TabIndex = 1;
            this.comboBoxBidSound.SelectedIndexChanged += new System.EventHandler(this.ComboBoxBidSoundSelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 45);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(57, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "Ask Sound";
            // 
            // comboBoxAskSound
            // 
            this.comboBoxAskSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAskSound.Location = new System.Drawing.Point(84, 42);
            this.comboBoxAskSound.Name = "comboBoxAskSound";
            this.comboBoxAskSound.Size = new System.Drawing.Size(222, 21);
            this.comboBoxAskSound.TabIndex = 3;
            this.comboBoxAskSound.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAskSoundSelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Alert Sound";
            // 
            // comboBoxAlertSound
            // 
            this.comboBoxAlertSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlertSound.Location = new System.Drawing.Point(84, 68);
            this.comboBoxAlertSound.Name = "comboBoxAlertSound";
            this.comboBoxAlertSound.Size = new System.Drawing.Size(222, 21);
            this.comboBoxAlertSound.TabIndex = 5;
            this.comboBoxAlertSound.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAlertSoundSelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Interval";
            // 
            // comboBoxNoteInterval
            // 
            this.comboBoxNoteInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNoteInterval.Location = new System.Drawing.Point(84, 94);
            this.comboBoxNoteInterval.Name = "comboBoxNoteInterval";
            this.comboBoxNoteInterval.Size = new System.Drawing.Size(92, 21);
            this.comboBoxNoteInterval.TabIndex = 7;
            this.comboBoxNoteInterval.SelectedIndexChanged += new System.EventHandler(this.ComboBoxNoteIntervalSelectedIndexChanged);
            // 
            // checkBoxAutoCenter
            // 
            this.checkBoxAutoCenter.AutoSize = true;
            this.checkBoxAutoCenter.Location = new System.Drawing.Point(182, 96);
            this.checkBoxAutoCenter.Name = "checkBoxAutoCenter";
            this.checkBoxAutoCenter.Size = new System.Drawing.Size(82, 17);
            this.checkBoxAutoCenter.TabIndex = 8;
            this.checkBoxAutoCenter.Text = "Auto Center";
            this.checkBoxAutoCenter.UseVisualStyleBackColor = true;
            this.checkBoxAutoCenter.CheckedChanged += new System.EventHandler(this.CheckBoxAutoCenterCheckStateChanged);
            // 
            // upDownAutoCenterTicks
            // 
            this.upDownAutoCenterTicks.Location = new System.Drawing.Point(260, 94);
            this.upDownAutoCenterTicks.Maximum = new decimal(new int[] {
            63,
            0,
            0,
            0});
            this.upDownAutoCenterTicks.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownAutoCenterTicks.Name = "upDownAutoCenterTicks";
            this.upDownAutoCenterTicks.Size = new System.Drawing.Size(46, 20);
            this.upDownAutoCenterTicks.TabIndex = 9;
            this.upDownAutoCenterTicks.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.upDownAutoCenterTicks.ValueChanged += new System.EventHandler(this.UpDownAutoCenterTicksValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Duration";
            // 
            // upDownDurationMain
            // 
            this.upDownDurationMain.Location = new System.Drawing.Point(84, 121);
            this.upDownDurationMain.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upDownDurationMain.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownDurationMain.Name = "upDownDurationMain";
            this.upDownDurationMain.Size = new System.Drawing.Size(56, 20);
            this.upDownDurationMain.TabIndex = 11;
            this.upDownDurationMain.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.upDownDurationMain.ValueChanged += new System.EventHandler(this.UpDownDurationMainValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(160, 123);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(73, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Alert Duration";
            // 
            // upDownDurationAlert
            // 
            this.upDownDurationAlert.Location = new System.Drawing.Point(250, 121);
            this.upDownDurationAlert.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upDownDurationAlert.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownDurationAlert.Name = "upDownDurationAlert";
            this.upDownDurationAlert.Size = new System.Drawing.Size(56, 20);
            this.upDownDurationAlert.TabIndex = 13;
            this.upDownDurationAlert.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.upDownDurationAlert.ValueChanged += new System.EventHandler(this.UpDownDurationAlertValueChanged);
            // 
            // checkBoxBidAskPitch
            // 
            this.checkBoxBidAskPitch.AutoSize = true;
            this.checkBoxBidAskPitch.Location = new System.Drawing.Point(9, 149);
            this.checkBoxBidAskPitch.Name = "checkBoxBidAskPitch";
            this.checkBoxBidAskPitch.Size = new System.Drawing.Size(90, 17);
            this.checkBoxBidAskPitch.TabIndex = 14;
            this.checkBoxBidAskPitch.Text = "Bid/Ask Pitch";
            this.checkBoxBidAskPitch.UseVisualStyleBackColor = true;
            this.checkBoxBidAskPitch.CheckedChanged += new System.EventHandler(this.CheckBoxBidAskPitchCheckStateChanged);
            // 
            // checkBoxAggregateVol
            // 
            this.checkBoxAggregateVol.AutoSize = true;
            this.checkBoxAggregateVol.Location = new System.Drawing.Point(120, 149);
            this.checkBoxAggregateVol.Name = "checkBoxAggregateVol";
            this.checkBoxAggregateVol.Size = new System.Drawing.Size(75, 17);
            this.checkBoxAggregateVol.TabIndex = 15;
            this.checkBoxAggregateVol.Text = "Aggregate";
            this.checkBoxAggregateVol.UseVisualStyleBackColor = true;
            this.checkBoxAggregateVol.CheckedChanged += new System.EventHandler(this.CheckBoxAggregateVolCheckStateChanged);
            // 
            // textBoxAggregateVol
            // 
            this.textBoxAggregateVol.Enabled = false;
            this.textBoxAggregateVol.Location = new System.Drawing.Point(200, 147);
            this.textBoxAggregateVol.Name = "textBoxAggregateVol";
            this.textBoxAggregateVol.Size = new System.Drawing.Size(56, 20);
            this.textBoxAggregateVol.TabIndex = 16;
            this.textBoxAggregateVol.Text = "50";
            this.textBoxAggregateVol.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBoxKeyPress);
            this.textBoxAggregateVol.Validated += new System.EventHandler(this.TextBoxAggregateVolValidated);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(260, 150);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(34, 13);
            this.label13.TabIndex = 17;
            this.label13.Text = "Lots";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 182);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Volume";
            // 
            // trackBarGlobalVol
            // 
            this.trackBarGlobalVol.AutoSize = false;
            this.trackBarGlobalVol.Location = new System.Drawing.Point(78, 174);
            this.trackBarGlobalVol.Maximum = 127;
            this.trackBarGlobalVol.Minimum = 1;
            this.trackBarGlobalVol.Name = "trackBarGlobalVol";
            this.trackBarGlobalVol.Size = new System.Drawing.Size(166, 30);
            this.trackBarGlobalVol.TabIndex = 19;
            this.trackBarGlobalVol.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarGlobalVol.Value = 127;
            this.trackBarGlobalVol.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBarGlobalVolValueChanged);
            // 
            // buttonMute
            // 
            this.buttonMute.Image = global::DorvoLor.Lib.Properties.Resources.SoundOn;
            this.buttonMute.Location = new System.Drawing.Point(250, 172);
            this.buttonMute.Name = "buttonMute";
            this.buttonMute.Size = new System.Drawing.Size(56, 32);
            this.buttonMute.TabIndex = 20;
            this.buttonMute.Text = "Mute";
            this.buttonMute.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonMute.UseVisualStyleBackColor = true;
            this.buttonMute.Click += new System.EventHandler(this.ButtonMuteClick);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxStereo);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.comboBoxLeftSpeaker);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.comboBoxRightSpeaker);
            this.groupBox3.Location = new System.Drawing.Point(3, 297);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(178, 92);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Stereo";
            // 
            // checkBoxStereo
            // 
            this.checkBoxStereo.AutoSize = true;
            this.checkBoxStereo.Checked = true;
            this.checkBoxStereo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStereo.Location = new System.Drawing.Point(9, 17);
            this.checkBoxStereo.Name = "checkBoxStereo";
            this.checkBoxStereo.Size = new System.Drawing.Size(57, 17);
            this.checkBoxStereo.TabIndex = 0;
            this.checkBoxStereo.Text = "Stereo";
            this.checkBoxStereo.UseVisualStyleBackColor = true;
            this.checkBoxStereo.CheckedChanged += new System.EventHandler(this.CheckBoxStereoCheckStateChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 41);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "Left";
            // 
            // comboBoxLeftSpeaker
            // 
            this.comboBoxLeftSpeaker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLeftSpeaker.Location = new System.Drawing.Point(50, 38);
            this.comboBoxLeftSpeaker.Name = "comboBoxLeftSpeaker";
            this.comboBoxLeftSpeaker.Size = new System.Drawing.Size(120, 21);
            this.comboBoxLeftSpeaker.TabIndex = 2;
            this.comboBoxLeftSpeaker.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLeftSpeakerSelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 67);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(32, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Right";
            // 
            // comboBoxRightSpeaker
            // 
            this.comboBoxRightSpeaker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRightSpeaker.Location = new System.Drawing.Point(50, 64);
            this.comboBoxRightSpeaker.Name = "comboBoxRightSpeaker";
            this.comboBoxRightSpeaker.Size = new System.Drawing.Size(120, 21);
            this.comboBoxRightSpeaker.TabIndex = 4;
            this.comboBoxRightSpeaker.SelectedIndexChanged += new System.EventHandler(this.ComboBoxRightSpeakerSelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBoxMono);
            this.groupBox4.Controls.Add(this.radioButtonLeft);
            this.groupBox4.Controls.Add(this.radioButtonRight);
            this.groupBox4.Location = new System.Drawing.Point(185, 297);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(130, 92);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Mono";
            // 
            // checkBoxMono
            // 
            this.checkBoxMono.AutoSize = true;
            this.checkBoxMono.Location = new System.Drawing.Point(9, 17);
            this.checkBoxMono.Name = "checkBoxMono";
            this.checkBoxMono.Size = new System.Drawing.Size(53, 17);
            this.checkBoxMono.TabIndex = 0;
            this.checkBoxMono.Text = "Mono";
            this.checkBoxMono.UseVisualStyleBackColor = true;
            this.checkBoxMono.CheckedChanged += new System.EventHandler(this.CheckBoxMonoCheckStateChanged);
            // 
            // radioButtonLeft
            // 
            this.radioButtonLeft.AutoSize = true;
            this.radioButtonLeft.Enabled = false;
            this.radioButtonLeft.Location = new System.Drawing.Point(9, 40);
            this.radioButtonLeft.Name = "radioButtonLeft";
            this.radioButtonLeft.Size = new System.Drawing.Size(43, 17);
            this.radioButtonLeft.TabIndex = 1;
            this.radioButtonLeft.TabStop = true;
            this.radioButtonLeft.Text = "Left";
            this.radioButtonLeft.UseVisualStyleBackColor = true;
            this.radioButtonLeft.CheckedChanged += new System.EventHandler(this.RadioButtonLeftCheckedChanged);
            // 
            // radioButtonRight
            // 
            this.radioButtonRight.AutoSize = true;
            this.radioButtonRight.Enabled = false;
            this.radioButtonRight.Location = new System.Drawing.Point(9, 64);
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.Size = new System.Drawing.Size(50, 17);
            this.radioButtonRight.TabIndex = 2;
            this.radioButtonRight.Text = "Right";
            this.radioButtonRight.UseVisualStyleBackColor = true;
            this.radioButtonRight.CheckedChanged += new System.EventHandler(this.RadioButtonRightCheckedChanged);
            // 
            // groupBoxVolumeControl
            // 
            this.groupBoxVolumeControl.Controls.Add(this.comboBoxVolumeMode);
            this.groupBoxVolumeControl.Controls.Add(this.label7);
            this.groupBoxVolumeControl.Controls.Add(this.upDownTimeWindow);
            this.groupBoxVolumeControl.Controls.Add(this.checkBoxDeltaVol);
            this.groupBoxVolumeControl.Controls.Add(this.checkBoxTradeSounds);
            this.groupBoxVolumeControl.Controls.Add(this.checkBoxVolumeAlerts);
            this.groupBoxVolumeControl.Controls.Add(this.label8);
            this.groupBoxVolumeControl.Controls.Add(this.textBoxVolumeMin);
            this.groupBoxVolumeControl.Controls.Add(this.trackBarVolumeMin);
            this.groupBoxVolumeControl.Controls.Add(this.buttonMinPlay);
            this.groupBoxVolumeControl.Controls.Add(this.label9);
            this.groupBoxVolumeControl.Controls.Add(this.textBoxVolumeMid);
            this.groupBoxVolumeControl.Controls.Add(this.trackBarVolumeMid);
            this.groupBoxVolumeControl.Controls.Add(this.buttonMidPlay);
            this.groupBoxVolumeControl.Controls.Add(this.label10);
            this.groupBoxVolumeControl.Controls.Add(this.textBoxVolumeMax);
            this.groupBoxVolumeControl.Controls.Add(this.trackBarVolumeMax);
            this.groupBoxVolumeControl.Controls.Add(this.buttonMaxPlay);
            this.groupBoxVolumeControl.Location = new System.Drawing.Point(3, 392);
            this.groupBoxVolumeControl.Name = "groupBoxVolumeControl";
            this.groupBoxVolumeControl.Size = new System.Drawing.Size(312, 176);
            this.groupBoxVolumeControl.TabIndex = 4;
            this.groupBoxVolumeControl.TabStop = false;
            this.groupBoxVolumeControl.Text = "Volume Control";
            // 
            // comboBoxVolumeMode
            // 
            this.comboBoxVolumeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVolumeMode.Location = new System.Drawing.Point(6, 17);
            this.comboBoxVolumeMode.Name = "comboBoxVolumeMode";
            this.comboBoxVolumeMode.Size = new System.Drawing.Size(140, 21);
            this.comboBoxVolumeMode.TabIndex = 0;
            this.comboBoxVolumeMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxVolumeModeSelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(150, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Time (s)";
            // 
            // upDownTimeWindow
            // 
            this.upDownTimeWindow.Location = new System.Drawing.Point(198, 18);
            this.upDownTimeWindow.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.upDownTimeWindow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownTimeWindow.Name = "upDownTimeWindow";
            this.upDownTimeWindow.Size = new System.Drawing.Size(46, 20);
            this.upDownTimeWindow.TabIndex = 2;
            this.upDownTimeWindow.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.upDownTimeWindow.ValueChanged += new System.EventHandler(this.UpDownTimeWindowValueChanged);
            // 
            // checkBoxDeltaVol
            // 
            this.checkBoxDeltaVol.AutoSize = true;
            this.checkBoxDeltaVol.Location = new System.Drawing.Point(252, 19);
            this.checkBoxDeltaVol.Name = "checkBoxDeltaVol";
            this.checkBoxDeltaVol.Size = new System.Drawing.Size(51, 17);
            this.checkBoxDeltaVol.TabIndex = 3;
            this.checkBoxDeltaVol.Text = "Delta";
            this.checkBoxDeltaVol.UseVisualStyleBackColor = true;
            this.checkBoxDeltaVol.CheckedChanged += new System.EventHandler(this.checkBoxDeltaVol_CheckedChanged);
            // 
            // checkBoxTradeSounds
            // 
            this.checkBoxTradeSounds.AutoSize = true;
            this.checkBoxTradeSounds.Location = new System.Drawing.Point(9, 44);
            this.checkBoxTradeSounds.Name = "checkBoxTradeSounds";
            this.checkBoxTradeSounds.Size = new System.Drawing.Size(91, 17);
            this.checkBoxTradeSounds.TabIndex = 4;
            this.checkBoxTradeSounds.Text = "Trade Sounds";
            this.checkBoxTradeSounds.UseVisualStyleBackColor = true;
            this.checkBoxTradeSounds.CheckStateChanged += new System.EventHandler(this.CheckBoxTradeSoundsCheckStateChanged);
            // 
            // checkBoxVolumeAlerts
            // 
            this.checkBoxVolumeAlerts.AutoSize = true;
            this.checkBoxVolumeAlerts.Location = new System.Drawing.Point(120, 44);
            this.checkBoxVolumeAlerts.Name = "checkBoxVolumeAlerts";
            this.checkBoxVolumeAlerts.Size = new System.Drawing.Size(90, 17);
            this.checkBoxVolumeAlerts.TabIndex = 5;
            this.checkBoxVolumeAlerts.Text = "Volume Alerts";
            this.checkBoxVolumeAlerts.UseVisualStyleBackColor = true;
            this.checkBoxVolumeAlerts.CheckStateChanged += new System.EventHandler(this.CheckBoxVolumeAlertsCheckStateChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(24, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "Min";
            // 
            // textBoxVolumeMin
            // 
            this.textBoxVolumeMin.Location = new System.Drawing.Point(36, 73);
            this.textBoxVolumeMin.Name = "textBoxVolumeMin";
            this.textBoxVolumeMin.Size = new System.Drawing.Size(70, 20);
            this.textBoxVolumeMin.TabIndex = 7;
            this.textBoxVolumeMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBoxKeyPress);
            this.textBoxVolumeMin.Validated += new System.EventHandler(this.TextBoxVolumeMinValidated);
            // 
            // trackBarVolumeMin
            // 
            this.trackBarVolumeMin.AutoSize = false;
            this.trackBarVolumeMin.Location = new System.Drawing.Point(110, 68);
            this.trackBarVolumeMin.Maximum = 127;
            this.trackBarVolumeMin.Name = "trackBarVolumeMin";
            this.trackBarVolumeMin.Size = new System.Drawing.Size(140, 30);
            this.trackBarVolumeMin.TabIndex = 8;
            this.trackBarVolumeMin.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarVolumeMin.Value = 40;
            this.trackBarVolumeMin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBarVolumeMinValueChanged);
            // 
            // buttonMinPlay
            // 
            this.buttonMinPlay.Enabled = false;
            this.buttonMinPlay.Location = new System.Drawing.Point(254, 71);
            this.buttonMinPlay.Name = "buttonMinPlay";
            this.buttonMinPlay.Size = new System.Drawing.Size(52, 23);
            this.buttonMinPlay.TabIndex = 9;
            this.buttonMinPlay.Text = "Play";
            this.buttonMinPlay.UseVisualStyleBackColor = true;
            this.buttonMinPlay.Click += new System.EventHandler(this.ButtonMinPlayClick);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 110);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "Mid";
            // 
            // textBoxVolumeMid
            // 
            this.textBoxVolumeMid.Location = new System.Drawing.Point(36, 107);
            this.textBoxVolumeMid.Name = "textBoxVolumeMid";
            this.textBoxVolumeMid.Size = new System.Drawing.Size(70, 20);
            this.textBoxVolumeMid.TabIndex = 11;
            this.textBoxVolumeMid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBoxKeyPress);
            this.textBoxVolumeMid.Validated += new System.EventHandler(this.TextBoxVolumeMidValidated);
            // 
            // trackBarVolumeMid
            // 
            this.trackBarVolumeMid.AutoSize = false;
            this.trackBarVolumeMid.Location = new System.Drawing.Point(110, 102);
            this.trackBarVolumeMid.Maximum = 127;
            this.trackBarVolumeMid.Name = "trackBarVolumeMid";
            this.trackBarVolumeMid.Size = new System.Drawing.Size(140, 30);
            this.trackBarVolumeMid.TabIndex = 12;
            this.trackBarVolumeMid.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarVolumeMid.Value = 70;
            this.trackBarVolumeMid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBarVolumeMidValueChanged);
            // 
            // buttonMidPlay
            // 
            this.buttonMidPlay.Enabled = false;
            this.buttonMidPlay.Location = new System.Drawing.Point(254, 105);
            this.buttonMidPlay.Name = "buttonMidPlay";
            this.buttonMidPlay.Size = new System.Drawing.Size(52, 23);
            this.buttonMidPlay.TabIndex = 13;
            this.buttonMidPlay.Text = "Play";
            this.buttonMidPlay.UseVisualStyleBackColor = true;
            this.buttonMidPlay.Click += new System.EventHandler(this.ButtonMidPlayClick);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 144);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(27, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Max";
            // 
            // textBoxVolumeMax
            // 
            this.textBoxVolumeMax.Location = new System.Drawing.Point(36, 141);
            this.textBoxVolumeMax.Name = "textBoxVolumeMax";
            this.textBoxVolumeMax.Size = new System.Drawing.Size(70, 20);
            this.textBoxVolumeMax.TabIndex = 15;
            this.textBoxVolumeMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBoxKeyPress);
            this.textBoxVolumeMax.Validated += new System.EventHandler(this.TextBoxVolumeMaxValidated);
            // 
            // trackBarVolumeMax
            // 
            this.trackBarVolumeMax.AutoSize = false;
            this.trackBarVolumeMax.Location = new System.Drawing.Point(110, 136);
            this.trackBarVolumeMax.Maximum = 127;
            this.trackBarVolumeMax.Name = "trackBarVolumeMax";
            this.trackBarVolumeMax.Size = new System.Drawing.Size(140, 30);
            this.trackBarVolumeMax.TabIndex = 16;
            this.trackBarVolumeMax.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarVolumeMax.Value = 127;
            this.trackBarVolumeMax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBarVolumeMaxValueChanged);
            // 
            // buttonMaxPlay
            // 
            this.buttonMaxPlay.Enabled = false;
            this.buttonMaxPlay.Location = new System.Drawing.Point(254, 139);
            this.buttonMaxPlay.Name = "buttonMaxPlay";
            this.buttonMaxPlay.Size = new System.Drawing.Size(52, 23);
            this.buttonMaxPlay.TabIndex = 17;
            this.buttonMaxPlay.Text = "Play";
            this.buttonMaxPlay.UseVisualStyleBackColor = true;
            this.buttonMaxPlay.Click += new System.EventHandler(this.ButtonMaxPlayClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator3,
            this.toolStripButtonCenter,
            this.toolStripSeparator2,
            this.toolStripDropDownButton1,
            this.toolStripDropDownMisc,
            this.toolStripButtonRegister,
            this.toolStripButton2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(344, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::DorvoLor.Lib.Properties.Resources.SoundOn;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(51, 22);
            this.toolStripButton1.Text = "Mute";
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButtonMuteClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonCenter
            // 
            this.toolStripButtonCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonCenter.Name = "toolStripButtonCenter";
            this.toolStripButtonCenter.Size = new System.Drawing.Size(42, 22);
            this.toolStripButtonCenter.Text = "Center";
            this.toolStripButtonCenter.Click += new System.EventHandler(this.ToolStripButtonCenterClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TradeSoundsToolStripMenuItem,
            this.AlertsToolStripMenuItem,
            this.VolumeControlToolStripMenuItem,
            this.VolumeAlertsToolStripMenuItem,
            this.SquawkModeToolStripMenuItem,
            this.PriceEntryOnlyToolStripMenuItem});
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(51, 22);
            this.toolStripDropDownButton1.Text = "Sound";
            // 
            // TradeSoundsToolStripMenuItem
            // 
            this.TradeSoundsToolStripMenuItem.CheckOnClick = true;
            this.TradeSoundsToolStripMenuItem.Name = "TradeSoundsToolStripMenuItem";
            this.TradeSoundsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.TradeSoundsToolStripMenuItem.Text = "Trade Sounds";
            this.TradeSoundsToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.TradeSoundsToolStripMenuItemCheckStateChanged);
            // 
            // AlertsToolStripMenuItem
            // 
            this.AlertsToolStripMenuItem.CheckOnClick = true;
            this.AlertsToolStripMenuItem.Name = "AlertsToolStripMenuItem";
            this.AlertsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.AlertsToolStripMenuItem.Text = "Alerts";
            this.AlertsToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.AlertsToolStripMenuItemCheckStateChanged);
            // 
            // VolumeControlToolStripMenuItem
            // 
            this.VolumeControlToolStripMenuItem.CheckOnClick = true;
            this.VolumeControlToolStripMenuItem.Name = "VolumeControlToolStripMenuItem";
            this.VolumeControlToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.VolumeControlToolStripMenuItem.Text = "Volume Control";
            this.VolumeControlToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.VolumeControlToolStripMenuItemCheckStateChanged);
            // 
            // VolumeAlertsToolStripMenuItem
            // 
            this.VolumeAlertsToolStripMenuItem.CheckOnClick = true;
            this.VolumeAlertsToolStripMenuItem.Name = "VolumeAlertsToolStripMenuItem";
            this.VolumeAlertsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.VolumeAlertsToolStripMenuItem.Text = "Volume Alerts";
            this.VolumeAlertsToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.VolumeAlertsToolStripMenuItemCheckStateChanged);
            // 
            // SquawkModeToolStripMenuItem
            // 
            this.SquawkModeToolStripMenuItem.CheckOnClick = true;
            this.SquawkModeToolStripMenuItem.Name = "SquawkModeToolStripMenuItem";
            this.SquawkModeToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.SquawkModeToolStripMenuItem.Text = "Squawk";
            this.SquawkModeToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.SquawkModeToolStripMenuItemCheckStateChanged);
            // 
            // PriceEntryOnlyToolStripMenuItem
            // 
            this.PriceEntryOnlyToolStripMenuItem.CheckOnClick = true;
            this.PriceEntryOnlyToolStripMenuItem.Name = "PriceEntryOnlyToolStripMenuItem";
            this.PriceEntryOnlyToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.PriceEntryOnlyToolStripMenuItem.Text = "New Price Only";
            this.PriceEntryOnlyToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.PriceEntryOnlyToolStripMenuItemCheckStateChanged);
            // 
            // toolStripDropDownMisc
            // 
            this.toolStripDropDownMisc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownMisc.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wizardToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.AlwaysOnTopToolStripMenuItem,
            this.toolStripSeparator1,
            this.licenseToolStripMenuItem,
            this.registerDorvoLorToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.toolStripDropDownMisc.Name = "toolStripDropDownMisc";
            this.toolStripDropDownMisc.Size = new System.Drawing.Size(42, 22);
            this.toolStripDropDownMisc.Text = "Misc";
            // 
            // wizardToolStripMenuItem
            // 
            this.wizardToolStripMenuItem.Name = "wizardToolStripMenuItem";
            this.wizardToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.wizardToolStripMenuItem.Text = "Wizard";
            this.wizardToolStripMenuItem.Click += new System.EventHandler(this.wizardToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItemOptionsClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItem1.Text = "Hotkeys";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.ToolStripMenuItemHotkeysClick);
            // 
            // AlwaysOnTopToolStripMenuItem
            // 
            this.AlwaysOnTopToolStripMenuItem.CheckOnClick = true;
            this.AlwaysOnTopToolStripMenuItem.Name = "AlwaysOnTopToolStripMenuItem";
            this.AlwaysOnTopToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.AlwaysOnTopToolStripMenuItem.Text = "Always on Top";
            this.AlwaysOnTopToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.AlwaysOnTopToolStripMenuItemCheckStateChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(167, 6);
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            this.licenseToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.licenseToolStripMenuItem.Text = "License";
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.LicenseToolStripMenuItemClick);
            // 
            // registerDorvoLorToolStripMenuItem
            // 
            this.registerDorvoLorToolStripMenuItem.Name = "registerDorvoLorToolStripMenuItem";
            this.registerDorvoLorToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.registerDorvoLorToolStripMenuItem.Text = "Register DorvoLor";
            this.registerDorvoLorToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonRegisterClick);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItemClick);
            // 
            // toolStripButtonRegister
            // 
            this.toolStripButtonRegister.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonRegister.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRegister.Name = "toolStripButtonRegister";
            this.toolStripButtonRegister.Size = new System.Drawing.Size(53, 22);
            this.toolStripButtonRegister.Text = "Register";
            this.toolStripButtonRegister.Click += new System.EventHandler(this.ToolStripButtonRegisterClick);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "?";
            this.toolStripButton2.ToolTipText = "Help";
            this.toolStripButton2.Click += new System.EventHandler(this.ToolStripButtonHelpClick);
            // 
            // timerEqualizer
            // 
            this.timerEqualizer.Interval = 40;
            this.timerEqualizer.Tick += new System.EventHandler(this.TimerEqualizerTick);
            // 
            // timerUpdateView
            // 
            this.timerUpdateView.Interval = 100;
            this.timerUpdateView.Tick += new System.EventHandler(this.TimerUpdateViewTick);
            // 
            // timerUpdateProfile
            // 
            this.timerUpdateProfile.Enabled = true;
            this.timerUpdateProfile.Interval = 500;
            this.timerUpdateProfile.Tick += new System.EventHandler(this.TimerUpdateVolumeProfile);
            // 
            // timerSquawk
            // 
            this.timerSquawk.Enabled = true;
            this.timerSquawk.Interval = 200;
            this.timerSquawk.Tick += new System.EventHandler(this.TimerSquawkTickCallback);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker1ProgressChanged);
            // 
            // openFileDialogSettings
            // 
            this.openFileDialogSettings.Filter = "Settings (*.xml)|*.xml";
            this.openFileDialogSettings.Title = "Open Settings";
            // 
            // dataGridViewProgressColumn1
            // 
            this.dataGridViewProgressColumn1.HeaderText = "Volume";
            this.dataGridViewProgressColumn1.Name = "dataGridViewProgressColumn1";
            // 
            // dataGridViewProgressColumn2
            // 
            this.dataGridViewProgressColumn2.HeaderText = "Volume";
            this.dataGridViewProgressColumn2.Name = "dataGridViewProgressColumn2";
            // 
            // dataGridViewProgressColumn3
            // 
            this.dataGridViewProgressColumn3.HeaderText = "Volume";
            this.dataGridViewProgressColumn3.Name = "dataGridViewProgressColumn3";
            // 
            // dataGridViewProgressColumn4
            // 
            this.dataGridViewProgressColumn4.HeaderText = "Volume";
            this.dataGridViewProgressColumn4.Name = "dataGridViewProgressColumn4";
            // 
            // dataGridViewProgressColumn5
            // 
            this.dataGridViewProgressColumn5.HeaderText = "Volume";
            this.dataGridViewProgressColumn5.Name = "dataGridViewProgressColumn5";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.HeaderText = "Volume";
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 701);
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "MainForm";
            this.Text = "DorvoLor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResizeEnd += new System.EventHandler(this.MainFormResizeEnd);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStripGrid.ResumeLayout(false);
            this.tabPageConfig.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownAutoCenterTicks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDurationMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownDurationAlert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGlobalVol)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBoxVolumeControl.ResumeLayout(false);
            this.groupBoxVolumeControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownTimeWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolumeMax)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsListBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationSettingsListBindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userOptionsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
