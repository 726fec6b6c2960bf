namespace DalteVio
{
    partial class Form1
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.modbusControl1 = new modbusControl.ModbusControl();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.timerAutoHide = new System.Windows.Forms.Timer(this.components);
            this.timerConnected = new System.Windows.Forms.Timer(this.components);
            this.timerPollDevice = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateTab = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.treeDevices = new System.Windows.Forms.TreeView();
            this.labelConnected = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.textBoxPassw = new System.Windows.Forms.TextBox();
            this.buttonLogin = new System.Windows.Forms.Button();
            this.labelWait = new System.Windows.Forms.Label();
            this.tabConnectionSettings = new System.Windows.Forms.TabPage();
            this.tabStatus = new System.Windows.Forms.TabPage();
            this.tabTypeRoom = new System.Windows.Forms.TabPage();
            this.tabTypeRoomConfig = new System.Windows.Forms.TabPage();
            this.tabService = new System.Windows.Forms.TabPage();
            this.tabUpdate = new System.Windows.Forms.TabPage();
            this.tabParameterAccess = new System.Windows.Forms.TabPage();
            this.tabAbout = new System.Windows.Forms.TabPage();
            this.selectComport = new System.Windows.Forms.ComboBox();
            this.selectBaudrate = new System.Windows.Forms.ComboBox();
            this.selectParity = new System.Windows.Forms.ComboBox();
            this.selectstopbits = new System.Windows.Forms.ComboBox();
            this.selectMBid = new System.Windows.Forms.DomainUpDown();
            this.checkBoxSlaveMode = new System.Windows.Forms.CheckBox();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.SearchButton = new System.Windows.Forms.Button();
            this.stopSearch = new System.Windows.Forms.Button();
            this.saveResultbutton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.buttonLoadFromFtp = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.readStatus = new System.Windows.Forms.Button();
            this.checkBoxStatusTabUpdate = new System.Windows.Forms.CheckBox();
            this.textBoxStatusTemp = new System.Windows.Forms.TextBox();
            this.labelStatusTemp = new System.Windows.Forms.Label();
            this.labelSIdeg = new System.Windows.Forms.Label();
            this.textBoxStatusTempSetpoint = new System.Windows.Forms.TextBox();
            this.labelStatusTempSetpoint = new System.Windows.Forms.Label();
            this.labelSMdeg03 = new System.Windows.Forms.Label();
            this.textBoxStatusPressure = new System.Windows.Forms.TextBox();
            this.labelStatusPressure = new System.Windows.Forms.Label();
            this.labelSIpressure = new System.Windows.Forms.Label();
            this.textBoxStatusAirflow = new System.Windows.Forms.TextBox();
            this.labelStatusAirflow = new System.Windows.Forms.Label();
            this.labelSIflow = new System.Windows.Forms.Label();
            this.textBoxStatusAirflowSetpoint = new System.Windows.Forms.TextBox();
            this.labelStatusAirflowSetpoint = new System.Windows.Forms.Label();
            this.labelSMflow04 = new System.Windows.Forms.Label();
            this.textBoxHeatDemand = new System.Windows.Forms.TextBox();
            this.labelHeatDemand = new System.Windows.Forms.Label();
            this.textBoxCoolingDemand = new System.Windows.Forms.TextBox();
            this.labelCoolingDemand = new System.Windows.Forms.Label();
            this.textBoxAirQDemand = new System.Windows.Forms.TextBox();
            this.labelAirQDemand = new System.Windows.Forms.Label();
            this.textBoxDamperPos = new System.Windows.Forms.TextBox();
            this.labelDamperPos = new System.Windows.Forms.Label();
            this.labelDeviceState = new System.Windows.Forms.Label();
            this.labelOcc = new System.Windows.Forms.Label();
            this.commInd = new System.Windows.Forms.Label();
            this.condInd = new System.Windows.Forms.Label();
            this.listBoxAlarm = new System.Windows.Forms.ListBox();
            this.buttonReadConfig = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.buttonSaveAsTypeRoom = new System.Windows.Forms.Button();
            this.labelMark = new System.Windows.Forms.Label();
            this.comboBoxDO1 = new System.Windows.Forms.ComboBox();
            this.comboBoxAO1 = new System.Windows.Forms.ComboBox();
            this.comboBoxDO2 = new System.Windows.Forms.ComboBox();
            this.comboBoxAO2 = new System.Windows.Forms.ComboBox();
            this.comboBoxDO3 = new System.Windows.Forms.ComboBox();
            this.comboBoxAO3 = new System.Windows.Forms.ComboBox();
            this.comboBoxIN1 = new System.Windows.Forms.ComboBox();
            this.comboBoxIN3 = new System.Windows.Forms.ComboBox();
            this.comboBoxIN4 = new System.Windows.Forms.ComboBox();
            this.comboBoxOccMode = new System.Windows.Forms.ComboBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBoxVocUse = new System.Windows.Forms.CheckBox();
            this.UpDownType_room_select = new System.Windows.Forms.NumericUpDown();
            this.buttonSetTypeRoom = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBoxCustomConf = new System.Windows.Forms.GroupBox();
            this.panelCustomConf = new System.Windows.Forms.Panel();
            this.comboBoxPrmFiles = new System.Windows.Forms.ComboBox();
            this.textBoxIdentification = new System.Windows.Forms.TextBox();
            this.textBoxIdentificationNumber = new System.Windows.Forms.TextBox();
            this.textBoxModbId = new System.Windows.Forms.TextBox();
            this.comboBoxControllerType = new System.Windows.Forms.ComboBox();
            this.textBoxSlaveId = new System.Windows.Forms.TextBox();
            this.textBoxKfactorClosed = new System.Windows.Forms.TextBox();
            this.textBoxKfactorOpen = new System.Windows.Forms.TextBox();
            this.textBoxAirflowMinUnOcc = new System.Windows.Forms.TextBox();
            this.textBoxAirflowMinOcc = new System.Windows.Forms.TextBox();
            this.textBoxAirflowMax = new System.Windows.Forms.TextBox();
            this.comboBoxCO2 = new System.Windows.Forms.ComboBox();
            this.comboBoxExtTempUse = new System.Windows.Forms.ComboBox();
            this.checkBoxVOC = new System.Windows.Forms.CheckBox();
            this.checkBoxRadiatorheat = new System.Windows.Forms.CheckBox();
            this.buttonWriteCustomerConfig = new System.Windows.Forms.Button();
            this.buttonCheckSlaveBus = new System.Windows.Forms.Button();
            this.buttonPrintLabel = new System.Windows.Forms.Button();
            this.buttonPrinterSettings = new System.Windows.Forms.Button();
            this.labelDeviceNotConnected = new System.Windows.Forms.Label();
            this.labelActualBaudrate = new System.Windows.Forms.Label();
            this.readCurrval = new System.Windows.Forms.Button();
            this.writeServsett = new System.Windows.Forms.Button();
            this.controllerState = new System.Windows.Forms.Label();
            this.groupBoxAir = new System.Windows.Forms.GroupBox();
            this.commAirOff = new System.Windows.Forms.RadioButton();
            this.commNoOccFlow = new System.Windows.Forms.RadioButton();
            this.commOccFlow = new System.Windows.Forms.RadioButton();
            this.commMaxFlow = new System.Windows.Forms.RadioButton();
            this.commHoliFlow = new System.Windows.Forms.RadioButton();
            this.groupBoxWater = new System.Windows.Forms.GroupBox();
            this.commWatOff = new System.Windows.Forms.RadioButton();
            this.openCoolVale = new System.Windows.Forms.RadioButton();
            this.openHeatValve = new System.Windows.Forms.RadioButton();
            this.groupBoxForce = new System.Windows.Forms.GroupBox();
            this.noForce = new System.Windows.Forms.RadioButton();
            this.forceEmerg = new System.Windows.Forms.RadioButton();
            this.forceHoliday = new System.Windows.Forms.RadioButton();
            this.forceSNC = new System.Windows.Forms.RadioButton();
            this.checkBoxValveSTOP = new System.Windows.Forms.CheckBox();
            this.checkBoxZeroCal = new System.Windows.Forms.CheckBox();
            this.textBoxTempSpOcc = new System.Windows.Forms.TextBox();
            this.labelSMdeg01 = new System.Windows.Forms.Label();
            this.textBoxTempSpUnocc = new System.Windows.Forms.TextBox();
            this.labelSMdeg02 = new System.Windows.Forms.Label();
            this.textBoxPressureSp = new System.Windows.Forms.TextBox();
            this.labelSMpressure01 = new System.Windows.Forms.Label();
            this.textBoxFlowMinUnocc = new System.Windows.Forms.TextBox();
            this.labelSMflow01 = new System.Windows.Forms.Label();
            this.textBoxFlowMinOcc = new System.Windows.Forms.TextBox();
            this.labelSMflow02 = new System.Windows.Forms.Label();
            this.textBoxFlowMax = new System.Windows.Forms.TextBox();
            this.labelSMflow03 = new System.Windows.Forms.Label();
            this.comboBoxAirCoolSeq = new System.Windows.Forms.ComboBox();
            this.comboBoxSlaveAirFunction = new System.Windows.Forms.ComboBox();
            this.comboBoxIn3CO3 = new System.Windows.Forms.ComboBox();
            this.label144 = new System.Windows.Forms.Label();
            this.COperVolt = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.comboBoxFirmware = new System.Windows.Forms.ComboBox();
            this.updateSoftwarebutton = new System.Windows.Forms.Button();
            this.buttonImportFromFile = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.checkBoxUpdateAll = new System.Windows.Forms.CheckBox();
            this.buttonUpdateSlaves = new System.Windows.Forms.Button();
            this.labelSensorNr = new System.Windows.Forms.Label();
            this.numericUpDownSensorNr = new System.Windows.Forms.NumericUpDown();
            this.checkBoxManualUpdateSetting = new System.Windows.Forms.CheckBox();
            this.groupBoxManualUpdateSettings = new System.Windows.Forms.GroupBox();
            this.numericUpDownModbusIdUpdateManualSetting = new System.Windows.Forms.NumericUpDown();
            this.checkBoxUpdateModbForw = new System.Windows.Forms.CheckBox();
            this.numericUpDownUpdateForwId = new System.Windows.Forms.NumericUpDown();
            this.labelComPort = new System.Windows.Forms.Label();
            this.labelBaudrate = new System.Windows.Forms.Label();
            this.labelParity = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.labelUpdateResult = new System.Windows.Forms.Label();
            this.listBoxUpdateLog = new System.Windows.Forms.ListBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBoxCoils = new System.Windows.Forms.CheckBox();
            this.checkBoxInputs = new System.Windows.Forms.CheckBox();
            this.checkBoxIRegisters = new System.Windows.Forms.CheckBox();
            this.checkBoxHRegisters = new System.Windows.Forms.CheckBox();
            this.buttonWriteToFile = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.LoadMBfilebutton = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.label52 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.labelSMdeg05 = new System.Windows.Forms.Label();
            this.labelSMdeg06 = new System.Windows.Forms.Label();
            this.labelSMdeg07 = new System.Windows.Forms.Label();
            this.labelSMdeg08 = new System.Windows.Forms.Label();
            this.labelSMdeg09 = new System.Windows.Forms.Label();
            this.labelSMdeg10 = new System.Windows.Forms.Label();
            this.labelSMflow06 = new System.Windows.Forms.Label();
            this.labelSMflow07 = new System.Windows.Forms.Label();
            this.labelSMdeg04 = new System.Windows.Forms.Label();
            this.labelSMflow05 = new System.Windows.Forms.Label();
            this.labelModbId2 = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStripTree.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabConnectionSettings.SuspendLayout();
            this.tabStatus.SuspendLayout();
            this.tabTypeRoom.SuspendLayout();
            this.tabTypeRoomConfig.SuspendLayout();
            this.tabService.SuspendLayout();
            this.tabUpdate.SuspendLayout();
            this.tabParameterAccess.SuspendLayout();
            this.tabAbout.SuspendLayout();
            this.groupBoxCustomConf.SuspendLayout();
            this.panelCustomConf.SuspendLayout();
            this.groupBoxAir.SuspendLayout();
            this.groupBoxWater.SuspendLayout();
            this.groupBoxForce.SuspendLayout();
            this.groupBoxManualUpdateSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownType_room_select)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSensorNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownModbusIdUpdateManualSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdateForwId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // modbusControl1
            // 
            this.modbusControl1.ProgressUpdated += new modbusControl.ModbusControl.ProgressUpdatedHandler(this.modbusControl1_ProgressUpdated);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTree_Opening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Change Modbus id";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // timerAutoHide
            // 
            this.timerAutoHide.Interval = 3000;
            this.timerAutoHide.Tick += new System.EventHandler(this.timerAutoHide_Tick);
            // 
            // timerConnected
            // 
            this.timerConnected.Interval = 500;
            this.timerConnected.Tick += new System.EventHandler(this.timerConnected_Tick);
            // 
            // timerPollDevice
            // 
            this.timerPollDevice.Interval = 1000;
            this.timerPollDevice.Tick += new System.EventHandler(this.timerPollDevice_Tick);
            // 
            // timerUpdateTab
            // 
            this.timerUpdateTab.Interval = 2000;
            this.timerUpdateTab.Tick += new System.EventHandler(this.timerUpdateTab_Tick);
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Visible = false;
            this.tabControl1.Size = new System.Drawing.Size(800, 560);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // treeDevices
            // 
            this.treeDevices.Location = new System.Drawing.Point(805, 0);
            this.treeDevices.Name = "treeDevices";
            this.treeDevices.ContextMenuStrip = this.contextMenuStripTree;
            this.treeDevices.HideSelection = false;
            this.treeDevices.Visible = false;
            this.treeDevices.Size = new System.Drawing.Size(200, 510);
            this.treeDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDevices_AfterSelect);
            this.treeDevices.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeDevices_NodeMouseClick);
            // 
            // labelConnected
            // 
            this.labelConnected.Location = new System.Drawing.Point(805, 490);
            this.labelConnected.Name = "labelConnected";
            this.labelConnected.BackColor = System.Drawing.Color.Red;
            this.labelConnected.Visible = false;
            this.labelConnected.Size = new System.Drawing.Size(200, 20);
            this.labelConnected.Text = "Controller polls";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new System.Drawing.Point(805, 515);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(95, 20);
            // 
            // textBoxPassw
            // 
            this.textBoxPassw.Location = new System.Drawing.Point(905, 515);
            this.textBoxPassw.Name = "textBoxPassw";
            this.textBoxPassw.PasswordChar = '*';
            this.textBoxPassw.Size = new System.Drawing.Size(95, 20);
            this.textBoxPassw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.inputPass_KeyPress);
            // 
            // buttonLogin
            // 
            this.buttonLogin.Location = new System.Drawing.Point(905, 540);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(95, 23);
            this.buttonLogin.Text = "Log in";
            this.buttonLogin.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // labelWait
            // 
            this.labelWait.Location = new System.Drawing.Point(350, 250);
            this.labelWait.Name = "labelWait";
            this.labelWait.BackColor = System.Drawing.Color.LightYellow;
            this.labelWait.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWait.Visible = false;
            this.labelWait.Size = new System.Drawing.Size(300, 40);
            // 
            // tabConnectionSettings
            // 
            this.tabConnectionSettings.Controls.Add(this.selectComport);
            this.tabConnectionSettings.Controls.Add(this.selectBaudrate);
            this.tabConnectionSettings.Controls.Add(this.selectParity);
            this.tabConnectionSettings.Controls.Add(this.selectstopbits);
            this.tabConnectionSettings.Controls.Add(this.selectMBid);
            this.tabConnectionSettings.Controls.Add(this.checkBoxSlaveMode);
            this.tabConnectionSettings.Controls.Add(this.comboBoxUnits);
            this.tabConnectionSettings.Controls.Add(this.SearchButton);
            this.tabConnectionSettings.Controls.Add(this.stopSearch);
            this.tabConnectionSettings.Controls.Add(this.saveResultbutton);
            this.tabConnectionSettings.Controls.Add(this.clearButton);
            this.tabConnectionSettings.Controls.Add(this.buttonLoadFromFtp);
            this.tabConnectionSettings.Controls.Add(this.textBox2);
            this.tabConnectionSettings.Controls.Add(this.progressBar1);
            this.tabConnectionSettings.Controls.Add(this.listBox1);
            this.tabConnectionSettings.Controls.Add(this.labelModbId2);
            this.tabConnectionSettings.Location = new System.Drawing.Point(4, 22);
            this.tabConnectionSettings.Name = "tabConnectionSettings";
            this.tabConnectionSettings.Size = new System.Drawing.Size(792, 534);
            this.tabConnectionSettings.Text = "Connection settings";
            // 
            // tabStatus
            // 
            this.tabStatus.Controls.Add(this.readStatus);
            this.tabStatus.Controls.Add(this.checkBoxStatusTabUpdate);
            this.tabStatus.Controls.Add(this.textBoxStatusTemp);
            this.tabStatus.Controls.Add(this.labelStatusTemp);
            this.tabStatus.Controls.Add(this.labelSIdeg);
            this.tabStatus.Controls.Add(this.textBoxStatusTempSetpoint);
            this.tabStatus.Controls.Add(this.labelStatusTempSetpoint);
            this.tabStatus.Controls.Add(this.labelSMdeg03);
            this.tabStatus.Controls.Add(this.textBoxStatusPressure);
            this.tabStatus.Controls.Add(this.labelStatusPressure);
            this.tabStatus.Controls.Add(this.labelSIpressure);
            this.tabStatus.Controls.Add(this.textBoxStatusAirflow);
            this.tabStatus.Controls.Add(this.labelStatusAirflow);
            this.tabStatus.Controls.Add(this.labelSIflow);
            this.tabStatus.Controls.Add(this.textBoxStatusAirflowSetpoint);
            this.tabStatus.Controls.Add(this.labelStatusAirflowSetpoint);
            this.tabStatus.Controls.Add(this.labelSMflow04);
            this.tabStatus.Controls.Add(this.textBoxHeatDemand);
            this.tabStatus.Controls.Add(this.labelHeatDemand);
            this.tabStatus.Controls.Add(this.textBoxCoolingDemand);
            this.tabStatus.Controls.Add(this.labelCoolingDemand);
            this.tabStatus.Controls.Add(this.textBoxAirQDemand);
            this.tabStatus.Controls.Add(this.labelAirQDemand);
            this.tabStatus.Controls.Add(this.textBoxDamperPos);
            this.tabStatus.Controls.Add(this.labelDamperPos);
            this.tabStatus.Controls.Add(this.labelDeviceState);
            this.tabStatus.Controls.Add(this.labelOcc);
            this.tabStatus.Controls.Add(this.commInd);
            this.tabStatus.Controls.Add(this.condInd);
            this.tabStatus.Controls.Add(this.listBoxAlarm);
            this.tabStatus.Controls.Add(this.labelSMdeg04);
            this.tabStatus.Controls.Add(this.labelSMflow05);
            this.tabStatus.Location = new System.Drawing.Point(4, 22);
            this.tabStatus.Name = "tabStatus";
            this.tabStatus.Size = new System.Drawing.Size(792, 534);
            this.tabStatus.Text = "Status";
            // 
            // tabTypeRoom
            // 
            this.tabTypeRoom.Location = new System.Drawing.Point(4, 22);
            this.tabTypeRoom.Name = "tabTypeRoom";
            this.tabTypeRoom.Size = new System.Drawing.Size(792, 534);
            this.tabTypeRoom.Text = "Type of room";
            // 
            // tabTypeRoomConfig
            // 
            this.tabTypeRoomConfig.Controls.Add(this.buttonReadConfig);
            this.tabTypeRoomConfig.Controls.Add(this.button6);
            this.tabTypeRoomConfig.Controls.Add(this.button7);
            this.tabTypeRoomConfig.Controls.Add(this.buttonSaveAsTypeRoom);
            this.tabTypeRoomConfig.Controls.Add(this.labelMark);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxDO1);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxAO1);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxDO2);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxAO2);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxDO3);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxAO3);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxIN1);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxIN3);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxIN4);
            this.tabTypeRoomConfig.Controls.Add(this.comboBoxOccMode);
            this.tabTypeRoomConfig.Controls.Add(this.comboBox3);
            this.tabTypeRoomConfig.Controls.Add(this.checkBox1);
            this.tabTypeRoomConfig.Controls.Add(this.checkBoxVocUse);
            this.tabTypeRoomConfig.Controls.Add(this.UpDownType_room_select);
            this.tabTypeRoomConfig.Controls.Add(this.buttonSetTypeRoom);
            this.tabTypeRoomConfig.Controls.Add(this.pictureBox1);
            this.tabTypeRoomConfig.Controls.Add(this.groupBoxCustomConf);
            this.tabTypeRoomConfig.Location = new System.Drawing.Point(4, 22);
            this.tabTypeRoomConfig.Name = "tabTypeRoomConfig";
            this.tabTypeRoomConfig.Size = new System.Drawing.Size(792, 534);
            this.tabTypeRoomConfig.Text = "Type and room configuration";
            // 
            // tabService
            // 
            this.tabService.Controls.Add(this.readCurrval);
            this.tabService.Controls.Add(this.writeServsett);
            this.tabService.Controls.Add(this.controllerState);
            this.tabService.Controls.Add(this.groupBoxAir);
            this.tabService.Controls.Add(this.groupBoxWater);
            this.tabService.Controls.Add(this.groupBoxForce);
            this.tabService.Controls.Add(this.checkBoxValveSTOP);
            this.tabService.Controls.Add(this.checkBoxZeroCal);
            this.tabService.Controls.Add(this.textBoxTempSpOcc);
            this.tabService.Controls.Add(this.labelSMdeg01);
            this.tabService.Controls.Add(this.textBoxTempSpUnocc);
            this.tabService.Controls.Add(this.labelSMdeg02);
            this.tabService.Controls.Add(this.textBoxPressureSp);
            this.tabService.Controls.Add(this.labelSMpressure01);
            this.tabService.Controls.Add(this.textBoxFlowMinUnocc);
            this.tabService.Controls.Add(this.labelSMflow01);
            this.tabService.Controls.Add(this.textBoxFlowMinOcc);
            this.tabService.Controls.Add(this.labelSMflow02);
            this.tabService.Controls.Add(this.textBoxFlowMax);
            this.tabService.Controls.Add(this.labelSMflow03);
            this.tabService.Controls.Add(this.comboBoxAirCoolSeq);
            this.tabService.Controls.Add(this.comboBoxSlaveAirFunction);
            this.tabService.Controls.Add(this.comboBoxIn3CO3);
            this.tabService.Controls.Add(this.label144);
            this.tabService.Controls.Add(this.COperVolt);
            this.tabService.Controls.Add(this.label58);
            this.tabService.Controls.Add(this.labelSMdeg05);
            this.tabService.Controls.Add(this.labelSMdeg06);
            this.tabService.Controls.Add(this.labelSMdeg07);
            this.tabService.Controls.Add(this.labelSMdeg08);
            this.tabService.Controls.Add(this.labelSMdeg09);
            this.tabService.Controls.Add(this.labelSMdeg10);
            this.tabService.Controls.Add(this.labelSMflow06);
            this.tabService.Controls.Add(this.labelSMflow07);
            this.tabService.Location = new System.Drawing.Point(4, 22);
            this.tabService.Name = "tabService";
            this.tabService.Size = new System.Drawing.Size(792, 534);
            this.tabService.Text = "Service";
            // 
            // tabUpdate
            // 
            this.tabUpdate.Controls.Add(this.comboBoxFirmware);
            this.tabUpdate.Controls.Add(this.updateSoftwarebutton);
            this.tabUpdate.Controls.Add(this.buttonImportFromFile);
            this.tabUpdate.Controls.Add(this.button1);
            this.tabUpdate.Controls.Add(this.button5);
            this.tabUpdate.Controls.Add(this.checkBoxUpdateAll);
            this.tabUpdate.Controls.Add(this.buttonUpdateSlaves);
            this.tabUpdate.Controls.Add(this.labelSensorNr);
            this.tabUpdate.Controls.Add(this.numericUpDownSensorNr);
            this.tabUpdate.Controls.Add(this.checkBoxManualUpdateSetting);
            this.tabUpdate.Controls.Add(this.groupBoxManualUpdateSettings);
            this.tabUpdate.Controls.Add(this.progressBar2);
            this.tabUpdate.Controls.Add(this.labelUpdateResult);
            this.tabUpdate.Controls.Add(this.listBoxUpdateLog);
            this.tabUpdate.Controls.Add(this.buttonTest);
            this.tabUpdate.Location = new System.Drawing.Point(4, 22);
            this.tabUpdate.Name = "tabUpdate";
            this.tabUpdate.Size = new System.Drawing.Size(792, 534);
            this.tabUpdate.Text = "Firmware update";
            // 
            // tabParameterAccess
            // 
            this.tabParameterAccess.Controls.Add(this.button2);
            this.tabParameterAccess.Controls.Add(this.checkBoxCoils);
            this.tabParameterAccess.Controls.Add(this.checkBoxInputs);
            this.tabParameterAccess.Controls.Add(this.checkBoxIRegisters);
            this.tabParameterAccess.Controls.Add(this.checkBoxHRegisters);
            this.tabParameterAccess.Controls.Add(this.buttonWriteToFile);
            this.tabParameterAccess.Controls.Add(this.button9);
            this.tabParameterAccess.Controls.Add(this.LoadMBfilebutton);
            this.tabParameterAccess.Controls.Add(this.dataGridView1);
            this.tabParameterAccess.Location = new System.Drawing.Point(4, 22);
            this.tabParameterAccess.Name = "tabParameterAccess";
            this.tabParameterAccess.Size = new System.Drawing.Size(792, 534);
            this.tabParameterAccess.Text = "Parameter access";
            // 
            // tabAbout
            // 
            this.tabAbout.Controls.Add(this.pictureBoxLogo);
            this.tabAbout.Controls.Add(this.label52);
            this.tabAbout.Controls.Add(this.label53);
            this.tabAbout.Location = new System.Drawing.Point(4, 22);
            this.tabAbout.Name = "tabAbout";
            this.tabAbout.Size = new System.Drawing.Size(792, 534);
            this.tabAbout.Text = "About";
            // 
            // selectComport
            // 
            this.selectComport.Location = new System.Drawing.Point(10, 10);
            this.selectComport.Name = "selectComport";
            this.selectComport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectComport.Size = new System.Drawing.Size(120, 21);
            this.selectComport.DropDown += new System.EventHandler(this.selectComport_DropDown);
            this.selectComport.SelectedIndexChanged += new System.EventHandler(this.selectComport_SelectedIndexChanged);
            // 
            // selectBaudrate
            // 
            this.selectBaudrate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400"});
            this.selectBaudrate.Location = new System.Drawing.Point(140, 10);
            this.selectBaudrate.Name = "selectBaudrate";
            this.selectBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectBaudrate.Size = new System.Drawing.Size(80, 21);
            this.selectBaudrate.SelectedIndexChanged += new System.EventHandler(this.SelectBaudrate_SelectedIndexChanged);
            // 
            // selectParity
            // 
            this.selectParity.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even"});
            this.selectParity.Location = new System.Drawing.Point(230, 10);
            this.selectParity.Name = "selectParity";
            this.selectParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectParity.Size = new System.Drawing.Size(80, 21);
            this.selectParity.SelectedIndexChanged += new System.EventHandler(this.selectparity_SelectedIndexChanged);
            // 
            // selectstopbits
            // 
            this.selectstopbits.Items.AddRange(new object[] {
            "1",
            "2"});
            this.selectstopbits.Location = new System.Drawing.Point(320, 10);
            this.selectstopbits.Name = "selectstopbits";
            this.selectstopbits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectstopbits.Size = new System.Drawing.Size(50, 21);
            this.selectstopbits.SelectedIndexChanged += new System.EventHandler(this.selectstopbits_SelectedIndexChanged);
            // 
            // selectMBid
            // 
            this.selectMBid.Location = new System.Drawing.Point(380, 10);
            this.selectMBid.Name = "selectMBid";
            this.selectMBid.Size = new System.Drawing.Size(60, 20);
            this.selectMBid.SelectedItemChanged += new System.EventHandler(this.selectMBid_SelectedItemChanged);
            // 
            // checkBoxSlaveMode
            // 
            this.checkBoxSlaveMode.Location = new System.Drawing.Point(460, 10);
            this.checkBoxSlaveMode.Name = "checkBoxSlaveMode";
            this.checkBoxSlaveMode.Size = new System.Drawing.Size(100, 21);
            this.checkBoxSlaveMode.Text = "Slave mode";
            this.checkBoxSlaveMode.CheckedChanged += new System.EventHandler(this.checkBoxSlaveMode_CheckedChanged);
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.Items.AddRange(new object[] {
            "Metric",
            "Imperial"});
            this.comboBoxUnits.Location = new System.Drawing.Point(570, 10);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.Size = new System.Drawing.Size(100, 21);
            this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
            // 
            // SearchButton
            // 
            this.SearchButton.Location = new System.Drawing.Point(10, 40);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(90, 23);
            this.SearchButton.Text = "Search";
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // stopSearch
            // 
            this.stopSearch.Location = new System.Drawing.Point(110, 40);
            this.stopSearch.Name = "stopSearch";
            this.stopSearch.Size = new System.Drawing.Size(90, 23);
            this.stopSearch.Text = "Stop";
            this.stopSearch.Click += new System.EventHandler(this.stopSearch_Click);
            // 
            // saveResultbutton
            // 
            this.saveResultbutton.Location = new System.Drawing.Point(210, 40);
            this.saveResultbutton.Name = "saveResultbutton";
            this.saveResultbutton.Size = new System.Drawing.Size(90, 23);
            this.saveResultbutton.Text = "Save log";
            this.saveResultbutton.Click += new System.EventHandler(this.saveResultbutton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(310, 40);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(90, 23);
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // buttonLoadFromFtp
            // 
            this.buttonLoadFromFtp.Location = new System.Drawing.Point(410, 40);
            this.buttonLoadFromFtp.Name = "buttonLoadFromFtp";
            this.buttonLoadFromFtp.Size = new System.Drawing.Size(110, 23);
            this.buttonLoadFromFtp.Text = "Load from FTP";
            this.buttonLoadFromFtp.Click += new System.EventHandler(this.buttonLoadFromFtp_Click);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(530, 41);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(60, 20);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(10, 70);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Maximum = 248;
            this.progressBar1.Visible = false;
            this.progressBar1.Size = new System.Drawing.Size(770, 15);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(10, 90);
            this.listBox1.Name = "listBox1";
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Size = new System.Drawing.Size(770, 430);
            // 
            // readStatus
            // 
            this.readStatus.Location = new System.Drawing.Point(10, 10);
            this.readStatus.Name = "readStatus";
            this.readStatus.Size = new System.Drawing.Size(100, 23);
            this.readStatus.Text = "Read status";
            this.readStatus.Click += new System.EventHandler(this.readStatus_Click);
            // 
            // checkBoxStatusTabUpdate
            // 
            this.checkBoxStatusTabUpdate.Location = new System.Drawing.Point(120, 10);
            this.checkBoxStatusTabUpdate.Name = "checkBoxStatusTabUpdate";
            this.checkBoxStatusTabUpdate.Size = new System.Drawing.Size(100, 23);
            this.checkBoxStatusTabUpdate.Text = "Update";
            this.checkBoxStatusTabUpdate.CheckedChanged += new System.EventHandler(this.checkBoxStatusTabUpdate_CheckedChanged);
            // 
            // textBoxStatusTemp
            // 
            this.textBoxStatusTemp.Location = new System.Drawing.Point(10, 45);
            this.textBoxStatusTemp.Name = "textBoxStatusTemp";
            this.textBoxStatusTemp.ReadOnly = true;
            this.textBoxStatusTemp.Size = new System.Drawing.Size(70, 20);
            this.textBoxStatusTemp.Tag = "GIL_N_ROOM_TEMP_S16";
            this.textBoxStatusTemp.TextChanged += new System.EventHandler(this.textBoxStatusTemp_TextChanged);
            // 
            // labelStatusTemp
            // 
            this.labelStatusTemp.Location = new System.Drawing.Point(90, 48);
            this.labelStatusTemp.Name = "labelStatusTemp";
            this.labelStatusTemp.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSIdeg
            // 
            this.labelSIdeg.Location = new System.Drawing.Point(180, 48);
            this.labelSIdeg.Name = "labelSIdeg";
            this.labelSIdeg.Size = new System.Drawing.Size(70, 15);
            // 
            // textBoxStatusTempSetpoint
            // 
            this.textBoxStatusTempSetpoint.Location = new System.Drawing.Point(10, 71);
            this.textBoxStatusTempSetpoint.Name = "textBoxStatusTempSetpoint";
            this.textBoxStatusTempSetpoint.ReadOnly = true;
            this.textBoxStatusTempSetpoint.Size = new System.Drawing.Size(70, 20);
            this.textBoxStatusTempSetpoint.Tag = "GIL_N_TEMP_SP_ACT_S16";
            this.textBoxStatusTempSetpoint.TextChanged += new System.EventHandler(this.textBoxStatusTempSetpoint_TextChanged);
            // 
            // labelStatusTempSetpoint
            // 
            this.labelStatusTempSetpoint.Location = new System.Drawing.Point(90, 74);
            this.labelStatusTempSetpoint.Name = "labelStatusTempSetpoint";
            this.labelStatusTempSetpoint.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg03
            // 
            this.labelSMdeg03.Location = new System.Drawing.Point(180, 74);
            this.labelSMdeg03.Name = "labelSMdeg03";
            this.labelSMdeg03.Size = new System.Drawing.Size(70, 15);
            // 
            // textBoxStatusPressure
            // 
            this.textBoxStatusPressure.Location = new System.Drawing.Point(10, 97);
            this.textBoxStatusPressure.Name = "textBoxStatusPressure";
            this.textBoxStatusPressure.ReadOnly = true;
            this.textBoxStatusPressure.Size = new System.Drawing.Size(70, 20);
            this.textBoxStatusPressure.Tag = "GIL_N_PRESSURE_S16";
            this.textBoxStatusPressure.TextChanged += new System.EventHandler(this.textBoxStatusPressure_TextChanged);
            // 
            // labelStatusPressure
            // 
            this.labelStatusPressure.Location = new System.Drawing.Point(90, 100);
            this.labelStatusPressure.Name = "labelStatusPressure";
            this.labelStatusPressure.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSIpressure
            // 
            this.labelSIpressure.Location = new System.Drawing.Point(180, 100);
            this.labelSIpressure.Name = "labelSIpressure";
            this.labelSIpressure.Size = new System.Drawing.Size(70, 15);
            // 
            // textBoxStatusAirflow
            // 
            this.textBoxStatusAirflow.Location = new System.Drawing.Point(10, 123);
            this.textBoxStatusAirflow.Name = "textBoxStatusAirflow";
            this.textBoxStatusAirflow.ReadOnly = true;
            this.textBoxStatusAirflow.Size = new System.Drawing.Size(70, 20);
            this.textBoxStatusAirflow.Tag = "GIL_N_AIRFLOW_S16";
            this.textBoxStatusAirflow.TextChanged += new System.EventHandler(this.textBoxStatusAirflow_TextChanged);
            // 
            // labelStatusAirflow
            // 
            this.labelStatusAirflow.Location = new System.Drawing.Point(90, 126);
            this.labelStatusAirflow.Name = "labelStatusAirflow";
            this.labelStatusAirflow.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSIflow
            // 
            this.labelSIflow.Location = new System.Drawing.Point(180, 126);
            this.labelSIflow.Name = "labelSIflow";
            this.labelSIflow.Size = new System.Drawing.Size(70, 15);
            // 
            // textBoxStatusAirflowSetpoint
            // 
            this.textBoxStatusAirflowSetpoint.Location = new System.Drawing.Point(10, 149);
            this.textBoxStatusAirflowSetpoint.Name = "textBoxStatusAirflowSetpoint";
            this.textBoxStatusAirflowSetpoint.ReadOnly = true;
            this.textBoxStatusAirflowSetpoint.Size = new System.Drawing.Size(70, 20);
            this.textBoxStatusAirflowSetpoint.Tag = "GIL_N_AIRFLOW_SP_S16";
            this.textBoxStatusAirflowSetpoint.TextChanged += new System.EventHandler(this.textBoxStatusAirflowSetpoint_TextChanged);
            // 
            // labelStatusAirflowSetpoint
            // 
            this.labelStatusAirflowSetpoint.Location = new System.Drawing.Point(90, 152);
            this.labelStatusAirflowSetpoint.Name = "labelStatusAirflowSetpoint";
            this.labelStatusAirflowSetpoint.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMflow04
            // 
            this.labelSMflow04.Location = new System.Drawing.Point(180, 152);
            this.labelSMflow04.Name = "labelSMflow04";
            this.labelSMflow04.Size = new System.Drawing.Size(70, 15);
            // 
            // textBoxHeatDemand
            // 
            this.textBoxHeatDemand.Location = new System.Drawing.Point(10, 175);
            this.textBoxHeatDemand.Name = "textBoxHeatDemand";
            this.textBoxHeatDemand.ReadOnly = true;
            this.textBoxHeatDemand.Size = new System.Drawing.Size(70, 20);
            this.textBoxHeatDemand.Tag = "GIL_N_HEAT_DEMAND_S16";
            this.textBoxHeatDemand.TextChanged += new System.EventHandler(this.textBoxHeatDemand_TextChanged);
            // 
            // labelHeatDemand
            // 
            this.labelHeatDemand.Location = new System.Drawing.Point(90, 178);
            this.labelHeatDemand.Name = "labelHeatDemand";
            this.labelHeatDemand.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxCoolingDemand
            // 
            this.textBoxCoolingDemand.Location = new System.Drawing.Point(10, 201);
            this.textBoxCoolingDemand.Name = "textBoxCoolingDemand";
            this.textBoxCoolingDemand.ReadOnly = true;
            this.textBoxCoolingDemand.Size = new System.Drawing.Size(70, 20);
            this.textBoxCoolingDemand.Tag = "GIL_N_COOL_DEMAND_S16";
            this.textBoxCoolingDemand.TextChanged += new System.EventHandler(this.textBoxCoolingDemand_TextChanged);
            // 
            // labelCoolingDemand
            // 
            this.labelCoolingDemand.Location = new System.Drawing.Point(90, 204);
            this.labelCoolingDemand.Name = "labelCoolingDemand";
            this.labelCoolingDemand.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxAirQDemand
            // 
            this.textBoxAirQDemand.Location = new System.Drawing.Point(10, 227);
            this.textBoxAirQDemand.Name = "textBoxAirQDemand";
            this.textBoxAirQDemand.ReadOnly = true;
            this.textBoxAirQDemand.Size = new System.Drawing.Size(70, 20);
            this.textBoxAirQDemand.Tag = "GIL_N_AIRQ_DEMAND_S16";
            this.textBoxAirQDemand.TextChanged += new System.EventHandler(this.textBoxAirQDemand_TextChanged);
            // 
            // labelAirQDemand
            // 
            this.labelAirQDemand.Location = new System.Drawing.Point(90, 230);
            this.labelAirQDemand.Name = "labelAirQDemand";
            this.labelAirQDemand.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxDamperPos
            // 
            this.textBoxDamperPos.Location = new System.Drawing.Point(10, 253);
            this.textBoxDamperPos.Name = "textBoxDamperPos";
            this.textBoxDamperPos.ReadOnly = true;
            this.textBoxDamperPos.Size = new System.Drawing.Size(70, 20);
            this.textBoxDamperPos.Tag = "GIL_N_DAMPER_POS_S16";
            this.textBoxDamperPos.TextChanged += new System.EventHandler(this.textBoxDamperPos_TextChanged);
            // 
            // labelDamperPos
            // 
            this.labelDamperPos.Location = new System.Drawing.Point(90, 256);
            this.labelDamperPos.Name = "labelDamperPos";
            this.labelDamperPos.Size = new System.Drawing.Size(80, 15);
            // 
            // labelDeviceState
            // 
            this.labelDeviceState.Location = new System.Drawing.Point(300, 45);
            this.labelDeviceState.Name = "labelDeviceState";
            this.labelDeviceState.Size = new System.Drawing.Size(200, 15);
            // 
            // labelOcc
            // 
            this.labelOcc.Location = new System.Drawing.Point(300, 71);
            this.labelOcc.Name = "labelOcc";
            this.labelOcc.Size = new System.Drawing.Size(200, 15);
            // 
            // commInd
            // 
            this.commInd.Location = new System.Drawing.Point(300, 97);
            this.commInd.Name = "commInd";
            this.commInd.Size = new System.Drawing.Size(300, 15);
            // 
            // condInd
            // 
            this.condInd.Location = new System.Drawing.Point(300, 123);
            this.condInd.Name = "condInd";
            this.condInd.Size = new System.Drawing.Size(200, 15);
            // 
            // listBoxAlarm
            // 
            this.listBoxAlarm.Location = new System.Drawing.Point(300, 150);
            this.listBoxAlarm.Name = "listBoxAlarm";
            this.listBoxAlarm.Size = new System.Drawing.Size(480, 370);
            // 
            // buttonReadConfig
            // 
            this.buttonReadConfig.Location = new System.Drawing.Point(10, 10);
            this.buttonReadConfig.Name = "buttonReadConfig";
            this.buttonReadConfig.Size = new System.Drawing.Size(100, 23);
            this.buttonReadConfig.Text = "Read config";
            this.buttonReadConfig.Click += new System.EventHandler(this.buttonReadConfig_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(120, 10);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(100, 23);
            this.button6.Text = "Write";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(230, 10);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(100, 23);
            this.button7.Text = "Load from file";
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // buttonSaveAsTypeRoom
            // 
            this.buttonSaveAsTypeRoom.Location = new System.Drawing.Point(340, 10);
            this.buttonSaveAsTypeRoom.Name = "buttonSaveAsTypeRoom";
            this.buttonSaveAsTypeRoom.Size = new System.Drawing.Size(120, 23);
            this.buttonSaveAsTypeRoom.Text = "Save as type room";
            this.buttonSaveAsTypeRoom.Click += new System.EventHandler(this.buttonSaveAsTypeRoom_Click);
            // 
            // labelMark
            // 
            this.labelMark.Location = new System.Drawing.Point(470, 15);
            this.labelMark.Name = "labelMark";
            this.labelMark.Size = new System.Drawing.Size(300, 15);
            // 
            // comboBoxDO1
            // 
            this.comboBoxDO1.Location = new System.Drawing.Point(10, 40);
            this.comboBoxDO1.Name = "comboBoxDO1";
            this.comboBoxDO1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDO1.Size = new System.Drawing.Size(150, 21);
            this.comboBoxDO1.SelectedIndexChanged += new System.EventHandler(this.comboBoxDO1_SelectedIndexChanged);
            // 
            // comboBoxAO1
            // 
            this.comboBoxAO1.Location = new System.Drawing.Point(170, 40);
            this.comboBoxAO1.Name = "comboBoxAO1";
            this.comboBoxAO1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAO1.Size = new System.Drawing.Size(150, 21);
            this.comboBoxAO1.SelectedIndexChanged += new System.EventHandler(this.comboBoxAO1_SelectedIndexChanged);
            // 
            // comboBoxDO2
            // 
            this.comboBoxDO2.Location = new System.Drawing.Point(10, 67);
            this.comboBoxDO2.Name = "comboBoxDO2";
            this.comboBoxDO2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDO2.Size = new System.Drawing.Size(150, 21);
            this.comboBoxDO2.SelectedIndexChanged += new System.EventHandler(this.comboBoxDO2_SelectedIndexChanged);
            // 
            // comboBoxAO2
            // 
            this.comboBoxAO2.Location = new System.Drawing.Point(170, 67);
            this.comboBoxAO2.Name = "comboBoxAO2";
            this.comboBoxAO2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAO2.Size = new System.Drawing.Size(150, 21);
            this.comboBoxAO2.SelectedIndexChanged += new System.EventHandler(this.comboBoxAO2_SelectedIndexChanged);
            // 
            // comboBoxDO3
            // 
            this.comboBoxDO3.Location = new System.Drawing.Point(10, 94);
            this.comboBoxDO3.Name = "comboBoxDO3";
            this.comboBoxDO3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDO3.Size = new System.Drawing.Size(150, 21);
            this.comboBoxDO3.SelectedIndexChanged += new System.EventHandler(this.comboBoxDO3_SelectedIndexChanged);
            // 
            // comboBoxAO3
            // 
            this.comboBoxAO3.Location = new System.Drawing.Point(170, 94);
            this.comboBoxAO3.Name = "comboBoxAO3";
            this.comboBoxAO3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAO3.Size = new System.Drawing.Size(150, 21);
            this.comboBoxAO3.SelectedIndexChanged += new System.EventHandler(this.comboBoxAO3_SelectedIndexChanged);
            // 
            // comboBoxIN1
            // 
            this.comboBoxIN1.Items.AddRange(new object[] {
            "Not used",
            "External temperature sensor",
            "Room temperature sensor"});
            this.comboBoxIN1.Location = new System.Drawing.Point(10, 121);
            this.comboBoxIN1.Name = "comboBoxIN1";
            this.comboBoxIN1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIN1.Size = new System.Drawing.Size(150, 21);
            this.comboBoxIN1.Tag = "GIL_E_IN1USE_S16";
            this.comboBoxIN1.SelectedIndexChanged += new System.EventHandler(this.comboBoxIN1_SelectedIndexChanged);
            // 
            // comboBoxIN3
            // 
            this.comboBoxIN3.Items.AddRange(new object[] {
            "Not used",
            "CO2 sensor 0-10 V",
            "CO2 sensor 2-10 V"});
            this.comboBoxIN3.Location = new System.Drawing.Point(170, 121);
            this.comboBoxIN3.Name = "comboBoxIN3";
            this.comboBoxIN3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIN3.Size = new System.Drawing.Size(150, 21);
            this.comboBoxIN3.Tag = "GIL_E_IN3USE_S16";
            this.comboBoxIN3.SelectedIndexChanged += new System.EventHandler(this.comboBoxIN3_SelectedIndexChanged);
            // 
            // comboBoxIN4
            // 
            this.comboBoxIN4.Items.AddRange(new object[] {
            "Not used",
            "Window contact",
            "Presence detector"});
            this.comboBoxIN4.Location = new System.Drawing.Point(10, 148);
            this.comboBoxIN4.Name = "comboBoxIN4";
            this.comboBoxIN4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIN4.Size = new System.Drawing.Size(150, 21);
            this.comboBoxIN4.Tag = "GIL_E_IN4USE_S16";
            this.comboBoxIN4.SelectedIndexChanged += new System.EventHandler(this.comboBoxIN4_SelectedIndexChanged);
            // 
            // comboBoxOccMode
            // 
            this.comboBoxOccMode.Items.AddRange(new object[] {
            "Not occupied",
            "Occupied",
            "Presence detector"});
            this.comboBoxOccMode.Location = new System.Drawing.Point(170, 148);
            this.comboBoxOccMode.Name = "comboBoxOccMode";
            this.comboBoxOccMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOccMode.Size = new System.Drawing.Size(150, 21);
            this.comboBoxOccMode.Tag = "GIL_E_OCC_MODE_S16";
            this.comboBoxOccMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxOccMode_SelectedIndexChanged);
            // 
            // comboBox3
            // 
            this.comboBox3.Items.AddRange(new object[] {
            "Built-in sensor",
            "External sensor",
            "Sensor module"});
            this.comboBox3.Location = new System.Drawing.Point(10, 175);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.Size = new System.Drawing.Size(150, 21);
            this.comboBox3.Tag = "GIL_E_ROOM_TEMP_SENS_USE_S16";
            this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.comboBox3_SelectedIndexChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(170, 175);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(150, 21);
            this.checkBox1.Tag = "GIL_E_HEATTYPE_S16";
            this.checkBox1.Text = "Radiator heating";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBoxVocUse
            // 
            this.checkBoxVocUse.Location = new System.Drawing.Point(170, 200);
            this.checkBoxVocUse.Name = "checkBoxVocUse";
            this.checkBoxVocUse.Size = new System.Drawing.Size(150, 21);
            this.checkBoxVocUse.Tag = "GIL_E_VOCUSE_S16";
            this.checkBoxVocUse.Text = "VOC sensor";
            this.checkBoxVocUse.CheckedChanged += new System.EventHandler(this.checkBoxValueChanged);
            // 
            // UpDownType_room_select
            // 
            this.UpDownType_room_select.Location = new System.Drawing.Point(340, 40);
            this.UpDownType_room_select.Name = "UpDownType_room_select";
            this.UpDownType_room_select.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.UpDownType_room_select.Maximum = new decimal(new int[] { 11, 0, 0, 0 });
            this.UpDownType_room_select.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.UpDownType_room_select.Size = new System.Drawing.Size(50, 20);
            this.UpDownType_room_select.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // buttonSetTypeRoom
            // 
            this.buttonSetTypeRoom.Location = new System.Drawing.Point(400, 38);
            this.buttonSetTypeRoom.Name = "buttonSetTypeRoom";
            this.buttonSetTypeRoom.Size = new System.Drawing.Size(120, 23);
            this.buttonSetTypeRoom.Text = "Set type of room";
            this.buttonSetTypeRoom.Click += new System.EventHandler(this.buttonSetTypeRoom_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(340, 68);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.Size = new System.Drawing.Size(180, 130);
            // 
            // groupBoxCustomConf
            // 
            this.groupBoxCustomConf.Controls.Add(this.panelCustomConf);
            this.groupBoxCustomConf.Location = new System.Drawing.Point(10, 225);
            this.groupBoxCustomConf.Name = "groupBoxCustomConf";
            this.groupBoxCustomConf.Size = new System.Drawing.Size(770, 300);
            this.groupBoxCustomConf.Text = "Customer configuration";
            // 
            // panelCustomConf
            // 
            this.panelCustomConf.Controls.Add(this.comboBoxPrmFiles);
            this.panelCustomConf.Controls.Add(this.textBoxIdentification);
            this.panelCustomConf.Controls.Add(this.textBoxIdentificationNumber);
            this.panelCustomConf.Controls.Add(this.textBoxModbId);
            this.panelCustomConf.Controls.Add(this.comboBoxControllerType);
            this.panelCustomConf.Controls.Add(this.textBoxSlaveId);
            this.panelCustomConf.Controls.Add(this.textBoxKfactorClosed);
            this.panelCustomConf.Controls.Add(this.textBoxKfactorOpen);
            this.panelCustomConf.Controls.Add(this.textBoxAirflowMinUnOcc);
            this.panelCustomConf.Controls.Add(this.textBoxAirflowMinOcc);
            this.panelCustomConf.Controls.Add(this.textBoxAirflowMax);
            this.panelCustomConf.Controls.Add(this.comboBoxCO2);
            this.panelCustomConf.Controls.Add(this.comboBoxExtTempUse);
            this.panelCustomConf.Controls.Add(this.checkBoxVOC);
            this.panelCustomConf.Controls.Add(this.checkBoxRadiatorheat);
            this.panelCustomConf.Controls.Add(this.buttonWriteCustomerConfig);
            this.panelCustomConf.Controls.Add(this.buttonCheckSlaveBus);
            this.panelCustomConf.Controls.Add(this.buttonPrintLabel);
            this.panelCustomConf.Controls.Add(this.buttonPrinterSettings);
            this.panelCustomConf.Controls.Add(this.labelDeviceNotConnected);
            this.panelCustomConf.Controls.Add(this.labelActualBaudrate);
            this.panelCustomConf.Location = new System.Drawing.Point(5, 18);
            this.panelCustomConf.Name = "panelCustomConf";
            this.panelCustomConf.Size = new System.Drawing.Size(760, 277);
            // 
            // comboBoxPrmFiles
            // 
            this.comboBoxPrmFiles.Location = new System.Drawing.Point(5, 5);
            this.comboBoxPrmFiles.Name = "comboBoxPrmFiles";
            this.comboBoxPrmFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrmFiles.Size = new System.Drawing.Size(200, 21);
            this.comboBoxPrmFiles.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrmFiles_SelectedIndexChanged);
            // 
            // textBoxIdentification
            // 
            this.textBoxIdentification.Location = new System.Drawing.Point(215, 5);
            this.textBoxIdentification.Name = "textBoxIdentification";
            this.textBoxIdentification.Size = new System.Drawing.Size(200, 20);
            // 
            // textBoxIdentificationNumber
            // 
            this.textBoxIdentificationNumber.Location = new System.Drawing.Point(425, 5);
            this.textBoxIdentificationNumber.Name = "textBoxIdentificationNumber";
            this.textBoxIdentificationNumber.Size = new System.Drawing.Size(80, 20);
            this.textBoxIdentificationNumber.Tag = "GIL_N_IDENTIFICATION_S16";
            this.textBoxIdentificationNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressInteger);
            this.textBoxIdentificationNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            // 
            // textBoxModbId
            // 
            this.textBoxModbId.Location = new System.Drawing.Point(515, 5);
            this.textBoxModbId.Name = "textBoxModbId";
            this.textBoxModbId.Size = new System.Drawing.Size(50, 20);
            this.textBoxModbId.Tag = "GIL_N_BMS_MODBUS_ID_S16";
            this.textBoxModbId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressInteger);
            this.textBoxModbId.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            // 
            // comboBoxControllerType
            // 
            this.comboBoxControllerType.Items.AddRange(new object[] {
            "Master",
            "Slave",
            "Router"});
            this.comboBoxControllerType.Location = new System.Drawing.Point(5, 32);
            this.comboBoxControllerType.Name = "comboBoxControllerType";
            this.comboBoxControllerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControllerType.Size = new System.Drawing.Size(100, 21);
            this.comboBoxControllerType.SelectedIndexChanged += new System.EventHandler(this.comboBoxControllerType_SelectedIndexChanged);
            // 
            // textBoxSlaveId
            // 
            this.textBoxSlaveId.Location = new System.Drawing.Point(115, 32);
            this.textBoxSlaveId.Name = "textBoxSlaveId";
            this.textBoxSlaveId.Size = new System.Drawing.Size(50, 20);
            this.textBoxSlaveId.Tag = "GIL_N_SLAVE_ID_S16";
            this.textBoxSlaveId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressInteger);
            this.textBoxSlaveId.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            // 
            // textBoxKfactorClosed
            // 
            this.textBoxKfactorClosed.Location = new System.Drawing.Point(175, 32);
            this.textBoxKfactorClosed.Name = "textBoxKfactorClosed";
            this.textBoxKfactorClosed.Size = new System.Drawing.Size(60, 20);
            this.textBoxKfactorClosed.Tag = "GIL_K_FLOW_CLOSED_S16";
            this.textBoxKfactorClosed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressDecimal);
            this.textBoxKfactorClosed.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMaxDec);
            // 
            // textBoxKfactorOpen
            // 
            this.textBoxKfactorOpen.Location = new System.Drawing.Point(245, 32);
            this.textBoxKfactorOpen.Name = "textBoxKfactorOpen";
            this.textBoxKfactorOpen.Size = new System.Drawing.Size(60, 20);
            this.textBoxKfactorOpen.Tag = "GIL_K_FLOW_OPEN_S16";
            this.textBoxKfactorOpen.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressDecimal);
            this.textBoxKfactorOpen.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMaxDec);
            // 
            // textBoxAirflowMinUnOcc
            // 
            this.textBoxAirflowMinUnOcc.Location = new System.Drawing.Point(315, 32);
            this.textBoxAirflowMinUnOcc.Name = "textBoxAirflowMinUnOcc";
            this.textBoxAirflowMinUnOcc.Size = new System.Drawing.Size(60, 20);
            this.textBoxAirflowMinUnOcc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressDecimal);
            // 
            // textBoxAirflowMinOcc
            // 
            this.textBoxAirflowMinOcc.Location = new System.Drawing.Point(385, 32);
            this.textBoxAirflowMinOcc.Name = "textBoxAirflowMinOcc";
            this.textBoxAirflowMinOcc.Size = new System.Drawing.Size(60, 20);
            this.textBoxAirflowMinOcc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressDecimal);
            // 
            // textBoxAirflowMax
            // 
            this.textBoxAirflowMax.Location = new System.Drawing.Point(455, 32);
            this.textBoxAirflowMax.Name = "textBoxAirflowMax";
            this.textBoxAirflowMax.Size = new System.Drawing.Size(60, 20);
            this.textBoxAirflowMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressDecimal);
            // 
            // comboBoxCO2
            // 
            this.comboBoxCO2.Items.AddRange(new object[] {
            "Not used",
            "CO2 sensor 0-10 V",
            "CO2 sensor 2-10 V"});
            this.comboBoxCO2.Location = new System.Drawing.Point(5, 59);
            this.comboBoxCO2.Name = "comboBoxCO2";
            this.comboBoxCO2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCO2.Size = new System.Drawing.Size(150, 21);
            // 
            // comboBoxExtTempUse
            // 
            this.comboBoxExtTempUse.Items.AddRange(new object[] {
            "Not used",
            "External temperature sensor",
            "Room temperature sensor"});
            this.comboBoxExtTempUse.Location = new System.Drawing.Point(165, 59);
            this.comboBoxExtTempUse.Name = "comboBoxExtTempUse";
            this.comboBoxExtTempUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExtTempUse.Size = new System.Drawing.Size(150, 21);
            // 
            // checkBoxVOC
            // 
            this.checkBoxVOC.Location = new System.Drawing.Point(325, 59);
            this.checkBoxVOC.Name = "checkBoxVOC";
            this.checkBoxVOC.Size = new System.Drawing.Size(100, 21);
            this.checkBoxVOC.Text = "VOC sensor";
            // 
            // checkBoxRadiatorheat
            // 
            this.checkBoxRadiatorheat.Location = new System.Drawing.Point(435, 59);
            this.checkBoxRadiatorheat.Name = "checkBoxRadiatorheat";
            this.checkBoxRadiatorheat.Size = new System.Drawing.Size(120, 21);
            this.checkBoxRadiatorheat.Text = "Radiator heating";
            // 
            // buttonWriteCustomerConfig
            // 
            this.buttonWriteCustomerConfig.Location = new System.Drawing.Point(5, 90);
            this.buttonWriteCustomerConfig.Name = "buttonWriteCustomerConfig";
            this.buttonWriteCustomerConfig.Size = new System.Drawing.Size(200, 23);
            this.buttonWriteCustomerConfig.Text = "Write customer configuration";
            this.buttonWriteCustomerConfig.Click += new System.EventHandler(this.buttonWriteCustomerConfig_Click);
            // 
            // buttonCheckSlaveBus
            // 
            this.buttonCheckSlaveBus.Location = new System.Drawing.Point(215, 90);
            this.buttonCheckSlaveBus.Name = "buttonCheckSlaveBus";
            this.buttonCheckSlaveBus.Size = new System.Drawing.Size(120, 23);
            this.buttonCheckSlaveBus.Text = "Check slave bus";
            this.buttonCheckSlaveBus.Click += new System.EventHandler(this.buttonCheckSlaveBus_Click);
            // 
            // buttonPrintLabel
            // 
            this.buttonPrintLabel.Location = new System.Drawing.Point(345, 90);
            this.buttonPrintLabel.Name = "buttonPrintLabel";
            this.buttonPrintLabel.Enabled = false;
            this.buttonPrintLabel.Size = new System.Drawing.Size(120, 23);
            this.buttonPrintLabel.Text = "Print label";
            this.buttonPrintLabel.Click += new System.EventHandler(this.buttonPrintLabel_Click);
            // 
            // buttonPrinterSettings
            // 
            this.buttonPrinterSettings.Location = new System.Drawing.Point(475, 90);
            this.buttonPrinterSettings.Name = "buttonPrinterSettings";
            this.buttonPrinterSettings.Size = new System.Drawing.Size(120, 23);
            this.buttonPrinterSettings.Text = "Printer settings";
            this.buttonPrinterSettings.Click += new System.EventHandler(this.buttonPrinterSettings_Click);
            // 
            // labelDeviceNotConnected
            // 
            this.labelDeviceNotConnected.Location = new System.Drawing.Point(5, 125);
            this.labelDeviceNotConnected.Name = "labelDeviceNotConnected";
            this.labelDeviceNotConnected.ForeColor = System.Drawing.Color.Red;
            this.labelDeviceNotConnected.Visible = false;
            this.labelDeviceNotConnected.Size = new System.Drawing.Size(300, 15);
            this.labelDeviceNotConnected.Text = "Device not connected";
            // 
            // labelActualBaudrate
            // 
            this.labelActualBaudrate.Location = new System.Drawing.Point(5, 145);
            this.labelActualBaudrate.Name = "labelActualBaudrate";
            this.labelActualBaudrate.Visible = false;
            this.labelActualBaudrate.Size = new System.Drawing.Size(400, 15);
            // 
            // readCurrval
            // 
            this.readCurrval.Location = new System.Drawing.Point(10, 10);
            this.readCurrval.Name = "readCurrval";
            this.readCurrval.Size = new System.Drawing.Size(100, 23);
            this.readCurrval.Text = "Read values";
            this.readCurrval.Click += new System.EventHandler(this.readCurrval_Click);
            // 
            // writeServsett
            // 
            this.writeServsett.Location = new System.Drawing.Point(120, 10);
            this.writeServsett.Name = "writeServsett";
            this.writeServsett.Size = new System.Drawing.Size(100, 23);
            this.writeServsett.Text = "Write";
            this.writeServsett.Click += new System.EventHandler(this.writeServsett_Click);
            // 
            // controllerState
            // 
            this.controllerState.Location = new System.Drawing.Point(230, 15);
            this.controllerState.Name = "controllerState";
            this.controllerState.Size = new System.Drawing.Size(200, 15);
            // 
            // groupBoxAir
            // 
            this.groupBoxAir.Controls.Add(this.commAirOff);
            this.groupBoxAir.Controls.Add(this.commNoOccFlow);
            this.groupBoxAir.Controls.Add(this.commOccFlow);
            this.groupBoxAir.Controls.Add(this.commMaxFlow);
            this.groupBoxAir.Controls.Add(this.commHoliFlow);
            this.groupBoxAir.Location = new System.Drawing.Point(10, 40);
            this.groupBoxAir.Name = "groupBoxAir";
            this.groupBoxAir.Size = new System.Drawing.Size(180, 150);
            this.groupBoxAir.Text = "Commissioning, air";
            // 
            // commAirOff
            // 
            this.commAirOff.Location = new System.Drawing.Point(10, 20);
            this.commAirOff.Name = "commAirOff";
            this.commAirOff.Size = new System.Drawing.Size(165, 20);
            this.commAirOff.Text = "Off";
            this.commAirOff.CheckedChanged += new System.EventHandler(this.commOff_CheckedChanged);
            // 
            // commNoOccFlow
            // 
            this.commNoOccFlow.Location = new System.Drawing.Point(10, 44);
            this.commNoOccFlow.Name = "commNoOccFlow";
            this.commNoOccFlow.Size = new System.Drawing.Size(165, 20);
            this.commNoOccFlow.Text = "Min airflow unoccupied";
            this.commNoOccFlow.CheckedChanged += new System.EventHandler(this.commNoOccFlow_CheckedChanged);
            // 
            // commOccFlow
            // 
            this.commOccFlow.Location = new System.Drawing.Point(10, 68);
            this.commOccFlow.Name = "commOccFlow";
            this.commOccFlow.Size = new System.Drawing.Size(165, 20);
            this.commOccFlow.Text = "Min airflow occupied";
            this.commOccFlow.CheckedChanged += new System.EventHandler(this.commOccFlow_CheckedChanged);
            // 
            // commMaxFlow
            // 
            this.commMaxFlow.Location = new System.Drawing.Point(10, 92);
            this.commMaxFlow.Name = "commMaxFlow";
            this.commMaxFlow.Size = new System.Drawing.Size(165, 20);
            this.commMaxFlow.Text = "Max airflow";
            this.commMaxFlow.CheckedChanged += new System.EventHandler(this.commMaxFlow_CheckedChanged);
            // 
            // commHoliFlow
            // 
            this.commHoliFlow.Location = new System.Drawing.Point(10, 116);
            this.commHoliFlow.Name = "commHoliFlow";
            this.commHoliFlow.Size = new System.Drawing.Size(165, 20);
            this.commHoliFlow.Text = "Min airflow holiday";
            this.commHoliFlow.CheckedChanged += new System.EventHandler(this.commHoliFlow_CheckedChanged);
            // 
            // groupBoxWater
            // 
            this.groupBoxWater.Controls.Add(this.commWatOff);
            this.groupBoxWater.Controls.Add(this.openCoolVale);
            this.groupBoxWater.Controls.Add(this.openHeatValve);
            this.groupBoxWater.Location = new System.Drawing.Point(200, 40);
            this.groupBoxWater.Name = "groupBoxWater";
            this.groupBoxWater.Size = new System.Drawing.Size(180, 100);
            this.groupBoxWater.Text = "Commissioning, water";
            // 
            // commWatOff
            // 
            this.commWatOff.Location = new System.Drawing.Point(10, 20);
            this.commWatOff.Name = "commWatOff";
            this.commWatOff.Size = new System.Drawing.Size(165, 20);
            this.commWatOff.Text = "Off";
            this.commWatOff.CheckedChanged += new System.EventHandler(this.commWatOff_CheckedChanged);
            // 
            // openCoolVale
            // 
            this.openCoolVale.Location = new System.Drawing.Point(10, 44);
            this.openCoolVale.Name = "openCoolVale";
            this.openCoolVale.Size = new System.Drawing.Size(165, 20);
            this.openCoolVale.Text = "Cooling valve open";
            this.openCoolVale.CheckedChanged += new System.EventHandler(this.openCoolVale_CheckedChanged);
            // 
            // openHeatValve
            // 
            this.openHeatValve.Location = new System.Drawing.Point(10, 68);
            this.openHeatValve.Name = "openHeatValve";
            this.openHeatValve.Size = new System.Drawing.Size(165, 20);
            this.openHeatValve.Text = "Heating valve open";
            this.openHeatValve.CheckedChanged += new System.EventHandler(this.openHeatValve_CheckedChanged);
            // 
            // groupBoxForce
            // 
            this.groupBoxForce.Controls.Add(this.noForce);
            this.groupBoxForce.Controls.Add(this.forceEmerg);
            this.groupBoxForce.Controls.Add(this.forceHoliday);
            this.groupBoxForce.Controls.Add(this.forceSNC);
            this.groupBoxForce.Location = new System.Drawing.Point(390, 40);
            this.groupBoxForce.Name = "groupBoxForce";
            this.groupBoxForce.Size = new System.Drawing.Size(180, 125);
            this.groupBoxForce.Text = "Forced mode";
            // 
            // noForce
            // 
            this.noForce.Location = new System.Drawing.Point(10, 20);
            this.noForce.Name = "noForce";
            this.noForce.Size = new System.Drawing.Size(165, 20);
            this.noForce.Text = "None";
            // 
            // forceEmerg
            // 
            this.forceEmerg.Location = new System.Drawing.Point(10, 44);
            this.forceEmerg.Name = "forceEmerg";
            this.forceEmerg.Size = new System.Drawing.Size(165, 20);
            this.forceEmerg.Tag = "GIL_B_EMERGENCY";
            this.forceEmerg.Text = "Emergency";
            this.forceEmerg.CheckedChanged += new System.EventHandler(this.forceEmerg_CheckedChanged);
            // 
            // forceHoliday
            // 
            this.forceHoliday.Location = new System.Drawing.Point(10, 68);
            this.forceHoliday.Name = "forceHoliday";
            this.forceHoliday.Size = new System.Drawing.Size(165, 20);
            this.forceHoliday.Tag = "GIL_B_HOLIDAY";
            this.forceHoliday.Text = "Holiday";
            this.forceHoliday.CheckedChanged += new System.EventHandler(this.forceHoliday_CheckedChanged);
            // 
            // forceSNC
            // 
            this.forceSNC.Location = new System.Drawing.Point(10, 92);
            this.forceSNC.Name = "forceSNC";
            this.forceSNC.Size = new System.Drawing.Size(165, 20);
            this.forceSNC.Tag = "GIL_B_SUMMER_NIGHT_COOL";
            this.forceSNC.Text = "Summer night cooling";
            this.forceSNC.CheckedChanged += new System.EventHandler(this.forceSNC_CheckedChanged);
            // 
            // checkBoxValveSTOP
            // 
            this.checkBoxValveSTOP.Location = new System.Drawing.Point(580, 45);
            this.checkBoxValveSTOP.Name = "checkBoxValveSTOP";
            this.checkBoxValveSTOP.Size = new System.Drawing.Size(180, 21);
            this.checkBoxValveSTOP.Tag = "GIL_B_VALVE_STOP";
            this.checkBoxValveSTOP.Text = "Valve stop";
            this.checkBoxValveSTOP.CheckedChanged += new System.EventHandler(this.checkBoxValveSTOP_CheckedChanged);
            // 
            // checkBoxZeroCal
            // 
            this.checkBoxZeroCal.Location = new System.Drawing.Point(580, 70);
            this.checkBoxZeroCal.Name = "checkBoxZeroCal";
            this.checkBoxZeroCal.Size = new System.Drawing.Size(180, 21);
            this.checkBoxZeroCal.Tag = "GIL_B_ZERO_CAL_DEMAND";
            this.checkBoxZeroCal.Text = "Zero calibration";
            this.checkBoxZeroCal.CheckedChanged += new System.EventHandler(this.checkBoxZeroCal_CheckedChanged);
            // 
            // textBoxTempSpOcc
            // 
            this.textBoxTempSpOcc.Location = new System.Drawing.Point(10, 200);
            this.textBoxTempSpOcc.Name = "textBoxTempSpOcc";
            this.textBoxTempSpOcc.Size = new System.Drawing.Size(70, 20);
            this.textBoxTempSpOcc.Tag = "GIL_N_TEMP_SP_OCC_S16";
            this.textBoxTempSpOcc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxTempSpOcc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxTempSpOcc.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMdeg01
            // 
            this.labelSMdeg01.Location = new System.Drawing.Point(90, 203);
            this.labelSMdeg01.Name = "labelSMdeg01";
            this.labelSMdeg01.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxTempSpUnocc
            // 
            this.textBoxTempSpUnocc.Location = new System.Drawing.Point(10, 226);
            this.textBoxTempSpUnocc.Name = "textBoxTempSpUnocc";
            this.textBoxTempSpUnocc.Size = new System.Drawing.Size(70, 20);
            this.textBoxTempSpUnocc.Tag = "GIL_N_TEMP_SP_UNOCC_S16";
            this.textBoxTempSpUnocc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxTempSpUnocc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxTempSpUnocc.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMdeg02
            // 
            this.labelSMdeg02.Location = new System.Drawing.Point(90, 229);
            this.labelSMdeg02.Name = "labelSMdeg02";
            this.labelSMdeg02.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxPressureSp
            // 
            this.textBoxPressureSp.Location = new System.Drawing.Point(10, 252);
            this.textBoxPressureSp.Name = "textBoxPressureSp";
            this.textBoxPressureSp.Size = new System.Drawing.Size(70, 20);
            this.textBoxPressureSp.Tag = "GIL_N_PRESSURE_SP_S16";
            this.textBoxPressureSp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxPressureSp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxPressureSp.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMpressure01
            // 
            this.labelSMpressure01.Location = new System.Drawing.Point(90, 255);
            this.labelSMpressure01.Name = "labelSMpressure01";
            this.labelSMpressure01.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxFlowMinUnocc
            // 
            this.textBoxFlowMinUnocc.Location = new System.Drawing.Point(10, 278);
            this.textBoxFlowMinUnocc.Name = "textBoxFlowMinUnocc";
            this.textBoxFlowMinUnocc.Size = new System.Drawing.Size(70, 20);
            this.textBoxFlowMinUnocc.Tag = "GIL_LPS_MIN_UNOCC_S16";
            this.textBoxFlowMinUnocc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxFlowMinUnocc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxFlowMinUnocc.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMflow01
            // 
            this.labelSMflow01.Location = new System.Drawing.Point(90, 281);
            this.labelSMflow01.Name = "labelSMflow01";
            this.labelSMflow01.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxFlowMinOcc
            // 
            this.textBoxFlowMinOcc.Location = new System.Drawing.Point(10, 304);
            this.textBoxFlowMinOcc.Name = "textBoxFlowMinOcc";
            this.textBoxFlowMinOcc.Size = new System.Drawing.Size(70, 20);
            this.textBoxFlowMinOcc.Tag = "GIL_LPS_MIN_OCC_S16";
            this.textBoxFlowMinOcc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxFlowMinOcc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxFlowMinOcc.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMflow02
            // 
            this.labelSMflow02.Location = new System.Drawing.Point(90, 307);
            this.labelSMflow02.Name = "labelSMflow02";
            this.labelSMflow02.Size = new System.Drawing.Size(80, 15);
            // 
            // textBoxFlowMax
            // 
            this.textBoxFlowMax.Location = new System.Drawing.Point(10, 330);
            this.textBoxFlowMax.Name = "textBoxFlowMax";
            this.textBoxFlowMax.Size = new System.Drawing.Size(70, 20);
            this.textBoxFlowMax.Tag = "GIL_LPS_MAX_S16";
            this.textBoxFlowMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueKeyPress);
            this.textBoxFlowMax.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_checkMinMax);
            this.textBoxFlowMax.Leave += new System.EventHandler(this.ValueChanged);
            // 
            // labelSMflow03
            // 
            this.labelSMflow03.Location = new System.Drawing.Point(90, 333);
            this.labelSMflow03.Name = "labelSMflow03";
            this.labelSMflow03.Size = new System.Drawing.Size(80, 15);
            // 
            // comboBoxAirCoolSeq
            // 
            this.comboBoxAirCoolSeq.Items.AddRange(new object[] {
            "Air first",
            "Water first",
            "Air only"});
            this.comboBoxAirCoolSeq.Location = new System.Drawing.Point(200, 200);
            this.comboBoxAirCoolSeq.Name = "comboBoxAirCoolSeq";
            this.comboBoxAirCoolSeq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAirCoolSeq.Size = new System.Drawing.Size(150, 21);
            this.comboBoxAirCoolSeq.Tag = "GIL_E_AIRCOOLING_SEQUENCE";
            this.comboBoxAirCoolSeq.SelectedIndexChanged += new System.EventHandler(this.comboBoxIndexChanged);
            // 
            // comboBoxSlaveAirFunction
            // 
            this.comboBoxSlaveAirFunction.Items.AddRange(new object[] {
            "Follow master",
            "Own control",
            "Off"});
            this.comboBoxSlaveAirFunction.Location = new System.Drawing.Point(200, 227);
            this.comboBoxSlaveAirFunction.Name = "comboBoxSlaveAirFunction";
            this.comboBoxSlaveAirFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlaveAirFunction.Size = new System.Drawing.Size(150, 21);
            this.comboBoxSlaveAirFunction.Tag = "GIL_E_AIR_SLAVEFUNC_S16";
            this.comboBoxSlaveAirFunction.SelectedIndexChanged += new System.EventHandler(this.comboBoxIndexChanged);
            // 
            // comboBoxIn3CO3
            // 
            this.comboBoxIn3CO3.Items.AddRange(new object[] {
            "Not used",
            "CO2 sensor 0-10 V",
            "CO2 sensor 2-10 V"});
            this.comboBoxIn3CO3.Location = new System.Drawing.Point(200, 254);
            this.comboBoxIn3CO3.Name = "comboBoxIn3CO3";
            this.comboBoxIn3CO3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIn3CO3.Size = new System.Drawing.Size(150, 21);
            this.comboBoxIn3CO3.Tag = "GIL_E_IN3USE_S16";
            this.comboBoxIn3CO3.SelectedIndexChanged += new System.EventHandler(this.comboBoxIn3CO3_SelectedIndexChanged);
            // 
            // label144
            // 
            this.label144.Location = new System.Drawing.Point(200, 284);
            this.label144.Name = "label144";
            this.label144.Visible = false;
            this.label144.Size = new System.Drawing.Size(130, 15);
            this.label144.Text = "CO2 sensor voltage";
            // 
            // COperVolt
            // 
            this.COperVolt.Location = new System.Drawing.Point(335, 284);
            this.COperVolt.Name = "COperVolt";
            this.COperVolt.Visible = false;
            this.COperVolt.Size = new System.Drawing.Size(50, 15);
            this.COperVolt.Tag = "GIL_N_CO2_VOLT_S16";
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(390, 284);
            this.label58.Name = "label58";
            this.label58.Visible = false;
            this.label58.Size = new System.Drawing.Size(40, 15);
            this.label58.Text = "mV";
            // 
            // comboBoxFirmware
            // 
            this.comboBoxFirmware.Location = new System.Drawing.Point(10, 10);
            this.comboBoxFirmware.Name = "comboBoxFirmware";
            this.comboBoxFirmware.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFirmware.Size = new System.Drawing.Size(250, 21);
            this.comboBoxFirmware.SelectedIndexChanged += new System.EventHandler(this.comboBoxFirmware_SelectedIndexChanged);
            // 
            // updateSoftwarebutton
            // 
            this.updateSoftwarebutton.Location = new System.Drawing.Point(270, 9);
            this.updateSoftwarebutton.Name = "updateSoftwarebutton";
            this.updateSoftwarebutton.Size = new System.Drawing.Size(90, 23);
            this.updateSoftwarebutton.Text = "Update";
            this.updateSoftwarebutton.Click += new System.EventHandler(this.updateSoftwarebutton_Click);
            // 
            // buttonImportFromFile
            // 
            this.buttonImportFromFile.Location = new System.Drawing.Point(370, 9);
            this.buttonImportFromFile.Name = "buttonImportFromFile";
            this.buttonImportFromFile.Size = new System.Drawing.Size(90, 23);
            this.buttonImportFromFile.Text = "Import";
            this.buttonImportFromFile.Click += new System.EventHandler(this.buttonImportFromFile_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(470, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(110, 23);
            this.button1.Text = "Load from FTP";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(590, 9);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(90, 23);
            this.button5.Text = "Exit";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // checkBoxUpdateAll
            // 
            this.checkBoxUpdateAll.Location = new System.Drawing.Point(10, 40);
            this.checkBoxUpdateAll.Name = "checkBoxUpdateAll";
            this.checkBoxUpdateAll.Visible = false;
            this.checkBoxUpdateAll.Size = new System.Drawing.Size(100, 21);
            this.checkBoxUpdateAll.Text = "Update all";
            this.checkBoxUpdateAll.CheckedChanged += new System.EventHandler(this.checkBoxUpdateAll_CheckedChanged);
            // 
            // buttonUpdateSlaves
            // 
            this.buttonUpdateSlaves.Location = new System.Drawing.Point(120, 39);
            this.buttonUpdateSlaves.Name = "buttonUpdateSlaves";
            this.buttonUpdateSlaves.Visible = false;
            this.buttonUpdateSlaves.Size = new System.Drawing.Size(110, 23);
            this.buttonUpdateSlaves.Text = "Update slaves";
            this.buttonUpdateSlaves.Click += new System.EventHandler(this.buttonUpdateSlaves_Click);
            // 
            // labelSensorNr
            // 
            this.labelSensorNr.Location = new System.Drawing.Point(240, 44);
            this.labelSensorNr.Name = "labelSensorNr";
            this.labelSensorNr.Visible = false;
            this.labelSensorNr.Size = new System.Drawing.Size(90, 15);
            this.labelSensorNr.Text = "Sensor number";
            // 
            // numericUpDownSensorNr
            // 
            this.numericUpDownSensorNr.Location = new System.Drawing.Point(335, 40);
            this.numericUpDownSensorNr.Name = "numericUpDownSensorNr";
            this.numericUpDownSensorNr.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this.numericUpDownSensorNr.Visible = false;
            this.numericUpDownSensorNr.Size = new System.Drawing.Size(50, 20);
            // 
            // checkBoxManualUpdateSetting
            // 
            this.checkBoxManualUpdateSetting.Location = new System.Drawing.Point(10, 68);
            this.checkBoxManualUpdateSetting.Name = "checkBoxManualUpdateSetting";
            this.checkBoxManualUpdateSetting.Size = new System.Drawing.Size(150, 21);
            this.checkBoxManualUpdateSetting.Text = "Manual settings";
            this.checkBoxManualUpdateSetting.CheckedChanged += new System.EventHandler(this.checkBoxManualUpdateSetting_CheckedChanged);
            // 
            // groupBoxManualUpdateSettings
            // 
            this.groupBoxManualUpdateSettings.Controls.Add(this.numericUpDownModbusIdUpdateManualSetting);
            this.groupBoxManualUpdateSettings.Controls.Add(this.checkBoxUpdateModbForw);
            this.groupBoxManualUpdateSettings.Controls.Add(this.numericUpDownUpdateForwId);
            this.groupBoxManualUpdateSettings.Controls.Add(this.labelComPort);
            this.groupBoxManualUpdateSettings.Controls.Add(this.labelBaudrate);
            this.groupBoxManualUpdateSettings.Controls.Add(this.labelParity);
            this.groupBoxManualUpdateSettings.Location = new System.Drawing.Point(10, 92);
            this.groupBoxManualUpdateSettings.Name = "groupBoxManualUpdateSettings";
            this.groupBoxManualUpdateSettings.Visible = false;
            this.groupBoxManualUpdateSettings.Size = new System.Drawing.Size(400, 80);
            this.groupBoxManualUpdateSettings.Text = "Manual settings";
            // 
            // numericUpDownModbusIdUpdateManualSetting
            // 
            this.numericUpDownModbusIdUpdateManualSetting.Location = new System.Drawing.Point(10, 20);
            this.numericUpDownModbusIdUpdateManualSetting.Name = "numericUpDownModbusIdUpdateManualSetting";
            this.numericUpDownModbusIdUpdateManualSetting.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownModbusIdUpdateManualSetting.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numericUpDownModbusIdUpdateManualSetting.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownModbusIdUpdateManualSetting.Size = new System.Drawing.Size(60, 20);
            // 
            // checkBoxUpdateModbForw
            // 
            this.checkBoxUpdateModbForw.Location = new System.Drawing.Point(80, 20);
            this.checkBoxUpdateModbForw.Name = "checkBoxUpdateModbForw";
            this.checkBoxUpdateModbForw.Size = new System.Drawing.Size(80, 21);
            this.checkBoxUpdateModbForw.Text = "Forward";
            this.checkBoxUpdateModbForw.CheckedChanged += new System.EventHandler(this.checkBoxUpdateModbForw_CheckedChanged);
            // 
            // numericUpDownUpdateForwId
            // 
            this.numericUpDownUpdateForwId.Location = new System.Drawing.Point(165, 20);
            this.numericUpDownUpdateForwId.Name = "numericUpDownUpdateForwId";
            this.numericUpDownUpdateForwId.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numericUpDownUpdateForwId.Size = new System.Drawing.Size(60, 20);
            // 
            // labelComPort
            // 
            this.labelComPort.Location = new System.Drawing.Point(10, 50);
            this.labelComPort.Name = "labelComPort";
            this.labelComPort.Size = new System.Drawing.Size(120, 15);
            // 
            // labelBaudrate
            // 
            this.labelBaudrate.Location = new System.Drawing.Point(140, 50);
            this.labelBaudrate.Name = "labelBaudrate";
            this.labelBaudrate.Size = new System.Drawing.Size(80, 15);
            // 
            // labelParity
            // 
            this.labelParity.Location = new System.Drawing.Point(230, 50);
            this.labelParity.Name = "labelParity";
            this.labelParity.Size = new System.Drawing.Size(80, 15);
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(10, 180);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Visible = false;
            this.progressBar2.Size = new System.Drawing.Size(400, 15);
            // 
            // labelUpdateResult
            // 
            this.labelUpdateResult.Location = new System.Drawing.Point(10, 200);
            this.labelUpdateResult.Name = "labelUpdateResult";
            this.labelUpdateResult.Size = new System.Drawing.Size(500, 15);
            // 
            // listBoxUpdateLog
            // 
            this.listBoxUpdateLog.Location = new System.Drawing.Point(10, 220);
            this.listBoxUpdateLog.Name = "listBoxUpdateLog";
            this.listBoxUpdateLog.Visible = false;
            this.listBoxUpdateLog.Size = new System.Drawing.Size(500, 300);
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(700, 9);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Visible = false;
            this.buttonTest.Size = new System.Drawing.Size(80, 23);
            this.buttonTest.Text = "Test";
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(10, 10);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(100, 23);
            this.button2.Text = "Read all";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // checkBoxCoils
            // 
            this.checkBoxCoils.Location = new System.Drawing.Point(120, 10);
            this.checkBoxCoils.Name = "checkBoxCoils";
            this.checkBoxCoils.Checked = true;
            this.checkBoxCoils.Size = new System.Drawing.Size(115, 23);
            this.checkBoxCoils.Text = "Coils";
            // 
            // checkBoxInputs
            // 
            this.checkBoxInputs.Location = new System.Drawing.Point(240, 10);
            this.checkBoxInputs.Name = "checkBoxInputs";
            this.checkBoxInputs.Checked = true;
            this.checkBoxInputs.Size = new System.Drawing.Size(115, 23);
            this.checkBoxInputs.Text = "Inputs";
            // 
            // checkBoxIRegisters
            // 
            this.checkBoxIRegisters.Location = new System.Drawing.Point(360, 10);
            this.checkBoxIRegisters.Name = "checkBoxIRegisters";
            this.checkBoxIRegisters.Checked = true;
            this.checkBoxIRegisters.Size = new System.Drawing.Size(115, 23);
            this.checkBoxIRegisters.Text = "Input registers";
            // 
            // checkBoxHRegisters
            // 
            this.checkBoxHRegisters.Location = new System.Drawing.Point(480, 10);
            this.checkBoxHRegisters.Name = "checkBoxHRegisters";
            this.checkBoxHRegisters.Checked = true;
            this.checkBoxHRegisters.Size = new System.Drawing.Size(115, 23);
            this.checkBoxHRegisters.Text = "Holding registers";
            // 
            // buttonWriteToFile
            // 
            this.buttonWriteToFile.Location = new System.Drawing.Point(600, 10);
            this.buttonWriteToFile.Name = "buttonWriteToFile";
            this.buttonWriteToFile.Size = new System.Drawing.Size(90, 23);
            this.buttonWriteToFile.Text = "Write to file";
            this.buttonWriteToFile.Click += new System.EventHandler(this.buttonWriteToFile_Click);
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(695, 10);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(90, 23);
            this.button9.Text = "Serial number";
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // LoadMBfilebutton
            // 
            this.LoadMBfilebutton.Location = new System.Drawing.Point(600, 10);
            this.LoadMBfilebutton.Name = "LoadMBfilebutton";
            this.LoadMBfilebutton.Visible = false;
            this.LoadMBfilebutton.Size = new System.Drawing.Size(90, 23);
            this.LoadMBfilebutton.Text = "Load";
            this.LoadMBfilebutton.Click += new System.EventHandler(this.LoadMBfilebutton_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Address", ReadOnly = true },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Value", ReadOnly = false },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Description", ReadOnly = true },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Init", ReadOnly = true },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Min", ReadOnly = true },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Max", ReadOnly = true },
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Id", ReadOnly = true }});
            this.dataGridView1.Location = new System.Drawing.Point(10, 40);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Size = new System.Drawing.Size(770, 485);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter);
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Location = new System.Drawing.Point(10, 10);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Image = global::DalteVio.Properties.Resources.Zenrilix_web;
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.Size = new System.Drawing.Size(200, 80);
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(10, 100);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(400, 15);
            this.label52.Text = "URC1 service tool";
            this.label52.DoubleClick += new System.EventHandler(this.label52_DoubleClick);
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(10, 120);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(400, 15);
            this.label53.Text = "Version 1.25";
            this.label53.DoubleClick += new System.EventHandler(this.label53_DoubleClick_1);
            // 
            // labelSMdeg05
            // 
            this.labelSMdeg05.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg05.Name = "labelSMdeg05";
            this.labelSMdeg05.Visible = false;
            this.labelSMdeg05.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg06
            // 
            this.labelSMdeg06.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg06.Name = "labelSMdeg06";
            this.labelSMdeg06.Visible = false;
            this.labelSMdeg06.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg07
            // 
            this.labelSMdeg07.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg07.Name = "labelSMdeg07";
            this.labelSMdeg07.Visible = false;
            this.labelSMdeg07.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg08
            // 
            this.labelSMdeg08.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg08.Name = "labelSMdeg08";
            this.labelSMdeg08.Visible = false;
            this.labelSMdeg08.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg09
            // 
            this.labelSMdeg09.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg09.Name = "labelSMdeg09";
            this.labelSMdeg09.Visible = false;
            this.labelSMdeg09.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg10
            // 
            this.labelSMdeg10.Location = new System.Drawing.Point(600, 300);
            this.labelSMdeg10.Name = "labelSMdeg10";
            this.labelSMdeg10.Visible = false;
            this.labelSMdeg10.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMflow06
            // 
            this.labelSMflow06.Location = new System.Drawing.Point(600, 300);
            this.labelSMflow06.Name = "labelSMflow06";
            this.labelSMflow06.Visible = false;
            this.labelSMflow06.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMflow07
            // 
            this.labelSMflow07.Location = new System.Drawing.Point(600, 300);
            this.labelSMflow07.Name = "labelSMflow07";
            this.labelSMflow07.Visible = false;
            this.labelSMflow07.Size = new System.Drawing.Size(80, 15);
            // 
            // labelSMdeg04
            // 
            this.labelSMdeg04.Location = new System.Drawing.Point(250, 48);
            this.labelSMdeg04.Name = "labelSMdeg04";
            this.labelSMdeg04.Size = new System.Drawing.Size(45, 15);
            // 
            // labelSMflow05
            // 
            this.labelSMflow05.Location = new System.Drawing.Point(250, 126);
            this.labelSMflow05.Name = "labelSMflow05";
            this.labelSMflow05.Size = new System.Drawing.Size(45, 15);
            // 
            // labelModbId2
            // 
            this.labelModbId2.Location = new System.Drawing.Point(600, 44);
            this.labelModbId2.Name = "labelModbId2";
            this.labelModbId2.Size = new System.Drawing.Size(60, 15);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1010, 590);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.treeDevices);
            this.Controls.Add(this.labelConnected);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.textBoxPassw);
            this.Controls.Add(this.buttonLogin);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.statusStrip1);
            this.Name = "Form1";
            this.Text = "URC1 service tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.UpDownType_room_select)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSensorNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownModbusIdUpdateManualSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdateForwId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabConnectionSettings.ResumeLayout(false);
            this.tabStatus.ResumeLayout(false);
            this.tabTypeRoom.ResumeLayout(false);
            this.tabTypeRoomConfig.ResumeLayout(false);
            this.tabService.ResumeLayout(false);
            this.tabUpdate.ResumeLayout(false);
            this.tabParameterAccess.ResumeLayout(false);
            this.tabAbout.ResumeLayout(false);
            this.groupBoxCustomConf.ResumeLayout(false);
            this.panelCustomConf.ResumeLayout(false);
            this.groupBoxAir.ResumeLayout(false);
            this.groupBoxWater.ResumeLayout(false);
            this.groupBoxForce.ResumeLayout(false);
            this.groupBoxManualUpdateSettings.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.contextMenuStripTree.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private modbusControl.ModbusControl modbusControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Timer timerAutoHide;
        private System.Windows.Forms.Timer timerConnected;
        private System.Windows.Forms.Timer timerPollDevice;
        private System.Windows.Forms.Timer timerUpdateTab;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TreeView treeDevices;
        private System.Windows.Forms.Label labelConnected;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.TextBox textBoxPassw;
        private System.Windows.Forms.Button buttonLogin;
        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.TabPage tabConnectionSettings;
        private System.Windows.Forms.TabPage tabStatus;
        private System.Windows.Forms.TabPage tabTypeRoom;
        private System.Windows.Forms.TabPage tabTypeRoomConfig;
        private System.Windows.Forms.TabPage tabService;
        private System.Windows.Forms.TabPage tabUpdate;
        private System.Windows.Forms.TabPage tabParameterAccess;
        private System.Windows.Forms.TabPage tabAbout;
        private System.Windows.Forms.ComboBox selectComport;
        private System.Windows.Forms.ComboBox selectBaudrate;
        private System.Windows.Forms.ComboBox selectParity;
        private System.Windows.Forms.ComboBox selectstopbits;
        private System.Windows.Forms.DomainUpDown selectMBid;
        private System.Windows.Forms.CheckBox checkBoxSlaveMode;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.Button SearchButton;
        private System.Windows.Forms.Button stopSearch;
        private System.Windows.Forms.Button saveResultbutton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button buttonLoadFromFtp;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button readStatus;
        private System.Windows.Forms.CheckBox checkBoxStatusTabUpdate;
        private System.Windows.Forms.TextBox textBoxStatusTemp;
        private System.Windows.Forms.Label labelStatusTemp;
        private System.Windows.Forms.Label labelSIdeg;
        private System.Windows.Forms.TextBox textBoxStatusTempSetpoint;
        private System.Windows.Forms.Label labelStatusTempSetpoint;
        private System.Windows.Forms.Label labelSMdeg03;
        private System.Windows.Forms.TextBox textBoxStatusPressure;
        private System.Windows.Forms.Label labelStatusPressure;
        private System.Windows.Forms.Label labelSIpressure;
        private System.Windows.Forms.TextBox textBoxStatusAirflow;
        private System.Windows.Forms.Label labelStatusAirflow;
        private System.Windows.Forms.Label labelSIflow;
        private System.Windows.Forms.TextBox textBoxStatusAirflowSetpoint;
        private System.Windows.Forms.Label labelStatusAirflowSetpoint;
        private System.Windows.Forms.Label labelSMflow04;
        private System.Windows.Forms.TextBox textBoxHeatDemand;
        private System.Windows.Forms.Label labelHeatDemand;
        private System.Windows.Forms.TextBox textBoxCoolingDemand;
        private System.Windows.Forms.Label labelCoolingDemand;
        private System.Windows.Forms.TextBox textBoxAirQDemand;
        private System.Windows.Forms.Label labelAirQDemand;
        private System.Windows.Forms.TextBox textBoxDamperPos;
        private System.Windows.Forms.Label labelDamperPos;
        private System.Windows.Forms.Label labelDeviceState;
        private System.Windows.Forms.Label labelOcc;
        private System.Windows.Forms.Label commInd;
        private System.Windows.Forms.Label condInd;
        private System.Windows.Forms.ListBox listBoxAlarm;
        private System.Windows.Forms.Button buttonReadConfig;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button buttonSaveAsTypeRoom;
        private System.Windows.Forms.Label labelMark;
        private System.Windows.Forms.ComboBox comboBoxDO1;
        private System.Windows.Forms.ComboBox comboBoxAO1;
        private System.Windows.Forms.ComboBox comboBoxDO2;
        private System.Windows.Forms.ComboBox comboBoxAO2;
        private System.Windows.Forms.ComboBox comboBoxDO3;
        private System.Windows.Forms.ComboBox comboBoxAO3;
        private System.Windows.Forms.ComboBox comboBoxIN1;
        private System.Windows.Forms.ComboBox comboBoxIN3;
        private System.Windows.Forms.ComboBox comboBoxIN4;
        private System.Windows.Forms.ComboBox comboBoxOccMode;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBoxVocUse;
        private System.Windows.Forms.NumericUpDown UpDownType_room_select;
        private System.Windows.Forms.Button buttonSetTypeRoom;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBoxCustomConf;
        private System.Windows.Forms.Panel panelCustomConf;
        private System.Windows.Forms.ComboBox comboBoxPrmFiles;
        private System.Windows.Forms.TextBox textBoxIdentification;
        private System.Windows.Forms.TextBox textBoxIdentificationNumber;
        private System.Windows.Forms.TextBox textBoxModbId;
        private System.Windows.Forms.ComboBox comboBoxControllerType;
        private System.Windows.Forms.TextBox textBoxSlaveId;
        private System.Windows.Forms.TextBox textBoxKfactorClosed;
        private System.Windows.Forms.TextBox textBoxKfactorOpen;
        private System.Windows.Forms.TextBox textBoxAirflowMinUnOcc;
        private System.Windows.Forms.TextBox textBoxAirflowMinOcc;
        private System.Windows.Forms.TextBox textBoxAirflowMax;
        private System.Windows.Forms.ComboBox comboBoxCO2;
        private System.Windows.Forms.ComboBox comboBoxExtTempUse;
        private System.Windows.Forms.CheckBox checkBoxVOC;
        private System.Windows.Forms.CheckBox checkBoxRadiatorheat;
        private System.Windows.Forms.Button buttonWriteCustomerConfig;
        private System.Windows.Forms.Button buttonCheckSlaveBus;
        private System.Windows.Forms.Button buttonPrintLabel;
        private System.Windows.Forms.Button buttonPrinterSettings;
        private System.Windows.Forms.Label labelDeviceNotConnected;
        private System.Windows.Forms.Label labelActualBaudrate;
        private System.Windows.Forms.Button readCurrval;
        private System.Windows.Forms.Button writeServsett;
        private System.Windows.Forms.Label controllerState;
        private System.Windows.Forms.GroupBox groupBoxAir;
        private System.Windows.Forms.RadioButton commAirOff;
        private System.Windows.Forms.RadioButton commNoOccFlow;
        private System.Windows.Forms.RadioButton commOccFlow;
        private System.Windows.Forms.RadioButton commMaxFlow;
        private System.Windows.Forms.RadioButton commHoliFlow;
        private System.Windows.Forms.GroupBox groupBoxWater;
        private System.Windows.Forms.RadioButton commWatOff;
        private System.Windows.Forms.RadioButton openCoolVale;
        private System.Windows.Forms.RadioButton openHeatValve;
        private System.Windows.Forms.GroupBox groupBoxForce;
        private System.Windows.Forms.RadioButton noForce;
        private System.Windows.Forms.RadioButton forceEmerg;
        private System.Windows.Forms.RadioButton forceHoliday;
        private System.Windows.Forms.RadioButton forceSNC;
        private System.Windows.Forms.CheckBox checkBoxValveSTOP;
        private System.Windows.Forms.CheckBox checkBoxZeroCal;
        private System.Windows.Forms.TextBox textBoxTempSpOcc;
        private System.Windows.Forms.Label labelSMdeg01;
        private System.Windows.Forms.TextBox textBoxTempSpUnocc;
        private System.Windows.Forms.Label labelSMdeg02;
        private System.Windows.Forms.TextBox textBoxPressureSp;
        private System.Windows.Forms.Label labelSMpressure01;
        private System.Windows.Forms.TextBox textBoxFlowMinUnocc;
        private System.Windows.Forms.Label labelSMflow01;
        private System.Windows.Forms.TextBox textBoxFlowMinOcc;
        private System.Windows.Forms.Label labelSMflow02;
        private System.Windows.Forms.TextBox textBoxFlowMax;
        private System.Windows.Forms.Label labelSMflow03;
        private System.Windows.Forms.ComboBox comboBoxAirCoolSeq;
        private System.Windows.Forms.ComboBox comboBoxSlaveAirFunction;
        private System.Windows.Forms.ComboBox comboBoxIn3CO3;
        private System.Windows.Forms.Label label144;
        private System.Windows.Forms.Label COperVolt;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.ComboBox comboBoxFirmware;
        private System.Windows.Forms.Button updateSoftwarebutton;
        private System.Windows.Forms.Button buttonImportFromFile;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.CheckBox checkBoxUpdateAll;
        private System.Windows.Forms.Button buttonUpdateSlaves;
        private System.Windows.Forms.Label labelSensorNr;
        private System.Windows.Forms.NumericUpDown numericUpDownSensorNr;
        private System.Windows.Forms.CheckBox checkBoxManualUpdateSetting;
        private System.Windows.Forms.GroupBox groupBoxManualUpdateSettings;
        private System.Windows.Forms.NumericUpDown numericUpDownModbusIdUpdateManualSetting;
        private System.Windows.Forms.CheckBox checkBoxUpdateModbForw;
        private System.Windows.Forms.NumericUpDown numericUpDownUpdateForwId;
        private System.Windows.Forms.Label labelComPort;
        private System.Windows.Forms.Label labelBaudrate;
        private System.Windows.Forms.Label labelParity;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label labelUpdateResult;
        private System.Windows.Forms.ListBox listBoxUpdateLog;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkBoxCoils;
        private System.Windows.Forms.CheckBox checkBoxInputs;
        private System.Windows.Forms.CheckBox checkBoxIRegisters;
        private System.Windows.Forms.CheckBox checkBoxHRegisters;
        private System.Windows.Forms.Button buttonWriteToFile;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button LoadMBfilebutton;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label labelSMdeg05;
        private System.Windows.Forms.Label labelSMdeg06;
        private System.Windows.Forms.Label labelSMdeg07;
        private System.Windows.Forms.Label labelSMdeg08;
        private System.Windows.Forms.Label labelSMdeg09;
        private System.Windows.Forms.Label labelSMdeg10;
        private System.Windows.Forms.Label labelSMflow06;
        private System.Windows.Forms.Label labelSMflow07;
        private System.Windows.Forms.Label labelSMdeg04;
        private System.Windows.Forms.Label labelSMflow05;
        private System.Windows.Forms.Label labelModbId2;
    }
}
