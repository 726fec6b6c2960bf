/*
 * Finds Modbus controllers on serial ports, shows them in a tree and writes room-type presets to a
 * selected URC1 regulator. The constructor reads a key=value settings file beside the executable
 * through ParseIniLine, which fills the port, path, unit and connection-check fields before the
 * output combo boxes are filled. SearchButton_Click goes through every chosen parity, stop-bit,
 * baud-rate and port combination and probes addresses 1 to 247 on each. Recognised replies become
 * Regulator objects in result_Regulator, and then each zone regulator is probed for the
 * controllers behind it. UpdateTree redraws treeDevices from result_Regulator after each change,
 * and the Type_room methods act on activeChildRegulator only after IsUrcActive accepts it. The
 * search keeps the window responsive with Application.DoEvents, and stopSearch_Click ends it by
 * setting m_stop, which every loop level checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms; using WSMBS;
using DalteVio.Properties;



namespace DalteVio
{
    public partial class Form1 : Form
    {
        #region Fields and start

        /// <summary>
        /// Addresses 1 up to MaxMBid - 1 are searched.
        /// </summary>
        const int MaxMBid = 248;
        /// <summary>
        /// Name of the settings file; IniFile resolves it against the executable's folder, and both
        /// the constructor and WriteUnitsToIni read it through that method.
        /// </summary>
        const string INI_FILE = "DalteVio.ini";

        /// <summary>
        /// Top-level regulators found by the last search, in the order they answered; UpdateTree
        /// draws one root node per entry in this order, and their children come from each
        /// Regulator's Children list.
        /// </summary>
        private List<Regulator> result_Regulator = new List<Regulator>();
        /// <summary>
        /// Regulator the Type_room methods write to; IsUrcActive refuses when it is null, and
        /// ClearDevices resets it together with activeParentRegulator.
        /// </summary>
        private Regulator activeChildRegulator;
        private Regulator activeParentRegulator;
        /// <summary>
        /// The search stores the address of each family 2, 3, 19 or 6 reply here at position
        /// foundController; MaxMBid sets its length.
        /// </summary>
        private byte[] MBidSearch = new byte[MaxMBid];
        /// <summary>
        /// Address chosen in selectMBid, parsed from the item text, so it lies in 1..247 once an
        /// item is picked.
        /// </summary>
        private byte MBid;
        private byte MBidparent;
        /// <summary>
        /// Set by stopSearch_Click and polled by the search after each Application.DoEvents;
        /// SearchButton_Click resets it to false at its start.
        /// </summary>
        private bool m_stop;
        /// <summary>
        /// Parity as text for the search log and for PrintFoundDevice; the parity loop of the
        /// search sets it together with modbusControl1.Parity.
        /// </summary>
        private string parity = "";
        /// <summary>
        /// Filled by GetDateTimeString and reused by saveResultbutton_Click to name the log file,
        /// so these hold the moment the last search started.
        /// </summary>
        private string Timestamp_date = "";
        private string Timestamp_time = "";

        /// <summary>
        /// Starts as NONE and changes only when a LOGIN line in the settings file matches one of
        /// the names SetActiveUser knows.
        /// </summary>
        private user activeUser = user.NONE;
        private string userName;
        private string passWord;

        private bool blockChangeEvent;
        private bool updating;
        private string dgRowVal;

        private string dataPath = "";
        private string logPath = "";
        private string parameterFile;
        private string partNumber = "";
        private string moveTypeRoomPath = "";
        private string lastUsedTypeRoomFile = "";
        private string ftpHost = "";
        private string ftpUser = "";
        private string ftpPassword = "";
        private bool boostDownload;

        private string latestUrcCsvFile = "";
        private string latestUrcFirmwareFile = "";
        private string latestUrcSMFirmwareFile = "";
        private short latestSwRev;
        private short latestSMSwRev;
        /// <summary>
        /// Milliseconds between connection checks; a CONNECTED_CHECK_INTERVAL_MS line overrides
        /// this default and is clamped to 500..10000.
        /// </summary>
        private int connectedCheckInterval = 2000;
        /// <summary>
        /// Number of connection checks; a CONNECTED_CHECK_TIMES line overrides this default and is
        /// clamped to 1..20.
        /// </summary>
        private int connectedCheckTimes = 3;
        private int deviceConnected;

        private List<string> printStrings = new List<string>();
        private Font printFont;

        /// <summary>
        /// Functions of the digital and analog outputs, by the value the output register holds.
        /// </summary>
        private List<ComboMember> ListDoutCombo = new List<ComboMember>
        {
            new ComboMember("Not used", 0),
            new ComboMember("Cooling valve", 1),
            new ComboMember("Electrical heating", 2),
            new ComboMember("Function RH, M5", 3),
            new ComboMember("Function RH, M6", 4),
            new ComboMember("Heating valve", 14),
            new ComboMember("Function C", 15)
        };
        /// <summary>
        /// Analog output choices; with a single entry the three AO combo boxes offer only "Not
        /// used", which matches the value 0 the Type_room methods write to every analog output.
        /// </summary>
        private List<ComboMember> ListAoutCombo = new List<ComboMember>
        {
            new ComboMember("Not used", 0)
        };

        /// <summary>
        /// Controls are built first, then the settings are applied, then the combo boxes are
        /// filled, so the units box can show the value read from the file.
        /// </summary>
        public Form1()
        {
            // Must run before the settings are parsed, because the PORT line writes
            // modbusControl1.PortName and that control exists only after InitializeComponent.
            InitializeComponent();

            // ReadAllLines throws when the settings file is missing, so the form cannot be built
            // without it; lines are applied in file order, so a key given twice keeps its last
            // value.
            foreach (string iniLine in File.ReadAllLines(IniFile()))
            {
                ParseIniLine(iniLine);
            }
            // Items go in as text only, so an entry's position in the box is what links it to its
            // ComboMember; the three digital boxes share ListDoutCombo and the three analog boxes
            // share ListAoutCombo.
            FillComboOutput(comboBoxDO1, ListDoutCombo);
            FillComboOutput(comboBoxDO2, ListDoutCombo);
            FillComboOutput(comboBoxDO3, ListDoutCombo);
            FillComboOutput(comboBoxAO1, ListAoutCombo);
            FillComboOutput(comboBoxAO2, ListAoutCombo);
            FillComboOutput(comboBoxAO3, ListAoutCombo);
            // Same exclusive bound the search uses, so the list offers "1" up to "247".
            for (int id = 1; id < MaxMBid; id++)
            {
                selectMBid.Items.Add(id.ToString());
            }
            // Runs after the settings are read so the box shows the UNITS value; a value outside
            // the box's item range makes WinForms throw ArgumentOutOfRangeException.
            comboBoxUnits.SelectedIndex = GlobalVar.units;
        }

        /// <summary>
        /// The settings file beside the executable.
        /// </summary>
        private static string IniFile()
        {
            // BaseDirectory is the folder of the executable, so the file is found whatever the
            // current working directory is.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, INI_FILE);
        }

        /// <summary>
        /// Writes the UNITS line of the settings file, adding it when missing.
        /// </summary>
        private void WriteUnitsToIni()
        {
            List<string> iniLines = new List<string>(File.ReadAllLines(IniFile()));
            // The key is compared in upper case just as ParseIniLine does, so "units=1" is also
            // replaced; only the first matching line changes.
            int index = iniLines.FindIndex(line => line.Split('=')[0].ToUpper() == "UNITS");
            string unitsLine = "UNITS=" + GlobalVar.units;
            if (index < 0)
            {
                iniLines.Add(unitsLine);
            }
            else
            {
                iniLines[index] = unitsLine;
            }
            // The whole file is rewritten, with every other line kept as it was and in the same
            // order.
            File.WriteAllLines(IniFile(), iniLines);
        }

        #endregion

        /// <summary>
        /// when INI files are read parse each line and handle read line
        /// </summary>
        /// <param name="iniLine">a line from INI file</param>
        private void ParseIniLine(string iniLine)
        {
            // Splitting on '=' means a value that itself holds '=' keeps only the part before the
            // second '='; a line with no '=' gives a single element.
            string[] lineSplit = iniLine.Split('=');
            // Keys match in any letter case, values are kept as written. Unknown keys and blank
            // lines fall to default and are ignored, but a known key with no '=' makes
            // lineSplit[1] throw IndexOutOfRangeException.
            switch (lineSplit[0].ToUpper())
            {
                case "LOGIN":
                    SetActiveUser(lineSplit[1]);
                    break;
                case "PORT":
                    modbusControl1.PortName = lineSplit[1];
                    break;
                case "PARAMETERFILE":
                    parameterFile = lineSplit[1];
                    break;
                case "BOOST":
                    // Only "yes" in any letter case turns boost on; any other value, empty
                    // included, turns it off.
                    if (string.Equals(lineSplit[1].ToUpper(), "YES"))
                    {
                        boostDownload = true;
                    }
                    else
                    {
                        boostDownload = false;
                    }
                    break;
                case "PARTNUMBER":
                    partNumber = lineSplit[1];
                    break;
                case "DATA":
                    dataPath = lineSplit[1];
                    break;
                case "LOG":
                    logPath = lineSplit[1];
                    break;
                case "UNITS":
                    // A UNITS value that is not a whole number falls back to 0 instead of stopping
                    // startup.
                    try
                    {
                        GlobalVar.units = Convert.ToInt32(lineSplit[1]);
                    }
                    catch
                    {
                        GlobalVar.units = 0;// metric units
                    }
                    break;
                case "FTPHOST":
                    ftpHost = lineSplit[1];
                    break;
                case "FTPUSER":
                    ftpUser = lineSplit[1];
                    break;
                case "FTPPASSWORD":
                    ftpPassword = lineSplit[1];
                    break;
                case "MOVE_TYPE_ROOM":
                    this.moveTypeRoomPath = lineSplit[1];
                    break;
                case "CONNECTED_CHECK_INTERVAL_MS":
                    // Unlike UNITS, a value that is not a number throws FormatException out of the
                    // constructor here. Numbers are clamped: 200 becomes 500, 60000 becomes 10000,
                    // and 3000 stays as it is.
                    this.connectedCheckInterval = Convert.ToInt32(lineSplit[1]);
                    if (this.connectedCheckInterval < 500)
                    {
                        this.connectedCheckInterval = 500;
                    }
                    else if (this.connectedCheckInterval > 10000)
                    {
                        this.connectedCheckInterval = 10000;
                    }
                    break;
                case "CONNECTED_CHECK_TIMES":
                    // Clamped the same way: 0 becomes 1, 50 becomes 20; a value that is not a
                    // number throws.
                    this.connectedCheckTimes = Convert.ToInt32(lineSplit[1]);
                    if (this.connectedCheckTimes < 1)
                    {
                        this.connectedCheckTimes = 1;
                    }
                    else if (this.connectedCheckTimes > 20)
                    {
                        this.connectedCheckTimes = 20;
                    }
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Matches are exact and case-sensitive, so "Admin" or "ADMIN" match nothing; an unmatched
        /// name leaves activeUser at its previous value.
        /// </summary>
        private void SetActiveUser(string userStr)
        {
            if (string.Equals(userStr, "production"))
            {
                activeUser = user.PRODUCTION;
            }
            else if (string.Equals(userStr, "admin"))
            {
                activeUser = user.ADMIN;
            }
            else if (string.Equals(userStr, "reader"))
            {
                activeUser = user.READER;
            }else if (string.Equals(userStr, "service")){
                activeUser = user.SERVICE;
            }
        }




        /// <summary>
        /// Fills the firmware combo box
        /// </summary>
        private void FillFirmwareCombo()
        {
            comboBoxFirmware.Items.Clear();
            // GetFiles throws when dataPath is empty or does not exist. Contains(".sfp") tests the
            // whole path with case, so a file ending ".SFP" is not listed, and a path that has
            // ".sfp" in a folder name would be.
            foreach (string s in Directory.GetFiles(dataPath))
            {
                if (s.Contains(".sfp") == true)
                {
                    // The shown name runs from after the last directory separator to before the last
                    // dot, so "C:\data\fw_12.sfp" shows as "fw_12".
                    int start = s.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                    int length = s.LastIndexOf('.') - start;
                    string fileName = s.Substring(start, length);
                    comboBoxFirmware.Items.Add(fileName);
                }
            }
        }

        /// <summary>
        /// Fill the combo box based on output setting list
        /// </summary>
        private void FillComboOutput(ComboBox cBox, List<ComboMember> list)
        {
            // Clearing first lets the box be filled again without duplicate entries.
            cBox.Items.Clear();
            foreach (ComboMember comboM in list)
            {
                cBox.Items.Add(comboM.text);
            }
        }

        /// <summary>
        /// Fills the comport combo box with the available comports
        /// </summary>
        private void selectComport_DropDown(object sender, EventArgs e)
        {
            // Rebuilt each time the list opens, so ports plugged in after start appear; Sorted
            // orders them as text.
            selectComport.Items.Clear();
            selectComport.Items.AddRange(modbusControl1.GetPortNames());
            selectComport.Sorted = true;
        }




        private void selectComport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the name is stored; the search opens the port itself.
            modbusControl1.PortName = selectComport.Text;
        }

        private void SelectBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 0 gives 9600 and 1 gives 19200; any other index, including -1 after the
            // selection is cleared, gives 38400.
            switch (selectBaudrate.SelectedIndex)
            {
                case 0:
                    modbusControl1.BaudRate = 9600;
                    break;
                case 1:
                    modbusControl1.BaudRate = 19200;
                    break;
                default:
                    modbusControl1.BaudRate = 38400; 
                    break;
            }
        }

        private void selectparity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is None, 1 Odd, 2 Even, the same codes the search uses in parityList; -1 or
            // any other index falls back to None.
            switch (selectParity.SelectedIndex)
            {
                case 0:
                    modbusControl1.Parity = Parity.None;
                    break;
                case 1:
                    modbusControl1.Parity = Parity.Odd;
                    break;
                case 2:
                    modbusControl1.Parity = Parity.Even;
                    break;
                default:
                    modbusControl1.Parity = Parity.None;
                    break;
            }
        }

        private void selectstopbits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 gives one stop bit and 1 gives two; anything else falls back to one.
            switch (selectstopbits.SelectedIndex)
            {
                case 0:
                    modbusControl1.StopBits = 1;
                    break;
                case 1:
                    modbusControl1.StopBits = 2;
                    break;
                default:
                    modbusControl1.StopBits = 1; 
                    break;

            }
        }



        private void selectMBid_SelectedItemChanged(object sender, EventArgs e)
        {
            // The items are the strings "1" to "247", so Convert.ToByte parses them without
            // overflow.
            this.MBid = Convert.ToByte(selectMBid.SelectedItem);
        }




        /// <summary>
        /// Writes two log lines: identity and software, then the port settings the controller
        /// answered on.
        /// </summary>
        private void PrintFoundDevice(byte mid, String app, String sw, String comport, Int32 baudrate, String parity, int stopbits)
        {
            listBox1.Items.Add("Controller with MBid: " + mid +
                   " has been found. Controller is identified as " + app +
                   " and has SW: " + sw);
            listBox1.Items.Add("Controller responds on comport: " + comport + " with badurate: " + baudrate + " with parity: " + parity + " and with stopbits: " + stopbits);
        }



        /// <summary>
        /// Scans the chosen or all serial settings for controllers, fills result_Regulator and the
        /// tree, logs each find in listBox1, and probes behind each zone regulator for its
        /// children.
        /// </summary>
        private void SearchButton_Click(object sender, EventArgs e)
        {
            // Each read fills only element 0 of these buffers.
            short[] readArray = new short[10];
            short[] readArray2 = new short[10];
            short[] readArray3 = new short[10];
            short[] readArray4 = new short[10];
            // pID holds the program number of a child in the child pass, and of an Adapt controller.
            short[] childFamily = new short[18];
            short[] childApplication = new short[18];
            short[] pID = new short[18];
            // Counts regulators added to result_Regulator in this search; since the list is
            // cleared below and both grow together, result_Regulator[foundController] right after
            // an Add is the regulator just added.
            short foundController = 0;
            Boolean zoneController = false;
            Boolean addRegulator = false;
            List<string> comportList = new List<string>();
            List<Int32> baudList = new List<Int32>();
            List<Int32> stopbitsList = new List<Int32>();
            List<Int32> parityList = new List<Int32>();
            List<Int32> MBidFoundList = new List<Int32>();

            listBox1.Items.Clear();
            textBox2.Text = "0";
            progressBar1.Visible = true;
            progressBar1.Value = 0;
            result_Regulator.Clear();
            // Settings controls and buttons are disabled during the scan; they come back at the
            // end or at once through stopSearch_Click.
            selectComport.Enabled = false;
            selectBaudrate.Enabled = false;
            selectParity.Enabled = false;
            selectstopbits.Enabled = false;
            selectMBid.Enabled = false;
            SearchButton.Enabled = false;
            saveResultbutton.Enabled = false;
            clearButton.Enabled = false;
            // Reset so that a stop from a previous search does not end this one at once.
            m_stop = false;


            listBox1.Items.Add("Scan started: " + GetDateTimeString());
            listBox1.Items.Add("");


            #region Comport to scan
            // With no port chosen every port is scanned in reverse text order; text sorting puts
            // "COM10" between "COM1" and "COM2", so three such ports are tried as COM2, COM10,
            // COM1.
            if (selectComport.SelectedIndex == -1)
            {
                comportList.AddRange(modbusControl1.GetPortNames());
                comportList.Sort();
                comportList.Reverse();
            }
            else
            {
                comportList.Add(selectComport.Text);
            }
            #endregion

            #region Baudrate to scan
            // With no rate chosen the list becomes 38400, 19200, 9600 after Reverse.
            if (selectBaudrate.SelectedIndex == -1)
            {
                baudList.Add(9600);
                baudList.Add(19200);
                baudList.Add(38400);
                baudList.Reverse();
            }
            else
            {
                // The chosen item's text is parsed, so the rate items must be plain numbers.
                baudList.Add(Convert.ToInt32(selectBaudrate.Text));
            }
            #endregion

            #region Stop bits to scan
            // With nothing chosen one stop bit is tried before two.
            if (selectstopbits.SelectedIndex == -1)
            {
                stopbitsList.Add(1);
                stopbitsList.Add(2);
            }
            else
            {
                stopbitsList.Add(Convert.ToInt32(selectstopbits.Text));
            }
            #endregion

            #region Parity to scan
            // The codes follow selectParity's item order, so the chosen SelectedIndex can be added
            // directly.
            if (selectParity.SelectedIndex == -1)
            {
                parityList.Add(0);
                parityList.Add(1);
                parityList.Add(2);
            }
            else
            {
                parityList.Add(selectParity.SelectedIndex);
            }
            #endregion
            

            #region Parity
            // Loops nest parity, then stop bits, then baud rate, then port, so with nothing chosen
            // each port is opened 3 × 2 × 3 = 18 times.
            foreach (int parityType in parityList)
            {
                // Each code sets both the control's parity and the text used in the log lines.
                if (parityType == 0)
                {
                    modbusControl1.Parity = Parity.None; parity = "None";
                }

                if (parityType == 1)
                {
                    modbusControl1.Parity = Parity.Odd; parity = "Odd";
                }

                if (parityType == 2)
                {
                    modbusControl1.Parity = Parity.Even; parity = "Even";
                }
            #endregion



                #region Stopbits
                foreach (int stopbits in stopbitsList)
                {
                    modbusControl1.StopBits = stopbits;

                    #region Baudrate
                    foreach (int baudrate in baudList)
                    {
                        modbusControl1.BaudRate = baudrate;

                        #region Comport
                        foreach (string comport in comportList)
                        {
                            // The port is closed and the thread waits one second before reopening
                            // it with the new settings; the window does not respond during that
                            // pause.
                            modbusControl1.Close();
                            System.Threading.Thread.Sleep(1000);

                            listBox1.Items.Add("COM port = " + comport);
                            listBox1.Items.Add("Baudrate = " + baudrate);
                            listBox1.Items.Add("Parity = " + parity);
                            listBox1.Items.Add("Stopbits = " + stopbits);
                            listBox1.Items.Add("");
                            progressBar1.Value = 0;


                            modbusControl1.PortName = comport;
                            // Each address gets two reads, so a silent bus takes about 247 × 2 ×
                            // 100 ms, close to 50 seconds, per combination.
                            modbusControl1.ResponseTimeout = 100;
                            Result r = modbusControl1.Open();
                            // When the open fails the port is skipped for this combination and the
                            // loop moves to the next port.
                            if (r != WSMBS.Result.SUCCESS)
                            {
                                if (r == WSMBS.Result.NOT_AVAILABLE)
                                {
                                    listBox1.Items.Add(comport + " is not avalible (used by other program)");
                                }
                                else
                                {
                                    listBox1.Items.Add("Open " + comport + " failed. Error message: " + r.ToString());
                                }
                                listBox1.Items.Add("");
                            }
                            else
                            {

                                // Reset for each port, so the child pass runs only when a zone
                                // controller answered on the port and settings now open.
                                zoneController = false;


                                // A byte counter is enough because the loop stops at 247.
                                for (byte mid = 1; mid < MaxMBid; mid++)
                                {
                                    // Zeroing element 0 first means a read that gets no reply
                                    // leaves 0, which falls to the default case, so a silent
                                    // address is not taken for the previous one.
                                    readArray[0] = 0;
                                    readArray2[0] = 0;

                                    #region Read HT3X && Old regulators
                                    // Holding register 0 is read as a family code and input
                                    // register 17 as an application code; the switch below chooses
                                    // on the family.
                                    modbusControl1.ReadHoldingRegisters(mid, 0, 1, readArray);
                                    modbusControl1.ReadInputRegisters(mid, 17, 1, readArray2);
                                    #endregion


                                    progressBar1.Value = progressBar1.Value + 1;
                                    textBox2.Text = Convert.ToString(mid);
                                    switch (readArray[0])
                                    {
                                        #region case 2 = Hutsbas if app = 8 or 13 it is zoneController
                                        // Family 2 is added only when the application is 8 or 13;
                                        // other applications only write the address to
                                        // MBidSearch[foundController], which the next find
                                        // overwrites because foundController is not advanced.
                                        case 2: //Hutsbas
                                            modbusControl1.ReadInputRegisters(mid, 149, 1, readArray3);
                                            modbusControl1.ReadInputRegisters(mid, 3015, 1, readArray4);//Because of bug in Adapt image the SW version is not in 3012

                                            MBidSearch[foundController] = mid;
                                            addRegulator = false;
                                            switch (readArray2[0])
                                            {
                                                case 8: //Zone
                                                    zoneController = true;
                                                    addRegulator = true;
                                                    break;
                                                case 13: //Zone TS
                                                    zoneController = true;
                                                    addRegulator = true;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            // A zone controller is added, the tree redrawn and its
                                            // address kept in MBidFoundList; zoneController stays
                                            // true so the child pass runs after this port's
                                            // address scan.
                                            if (addRegulator == true)
                                            {
                                                readArray3[0] = 0x241;//Program number for MBS101 and upgraded T5S101
                                                Regulator tempregulator = new Regulator(MBidSearch[foundController], readArray[0], readArray2[0], readArray3[0], comport, baudrate, modbusControl1.Parity, stopbits, readArray4[0], modbusControl1, this);
                                                result_Regulator.Add(tempregulator);
                                                UpdateTree();

                                                PrintFoundDevice(result_Regulator[foundController].ModbusId, result_Regulator[foundController].RegulatorName, result_Regulator[foundController].SwVersionStr, comport, baudrate, parity, stopbits);
                                                listBox1.Items.Add("Controller have " + result_Regulator[foundController].InternalChildren + " controller(s) in it's internal device list");
                                                listBox1.Items.Add(" ");
                                                MBidFoundList.Add(MBidSearch[foundController]);//Save all found MBid in a list for later checking of underlying controllers
                                                foundController++;
                                                addRegulator = false;
                                            }
                                            break;
                                        #endregion
                                        #region case 3 = Hutsbas without internal children
                                        // Family 3 is always added; input register 149 is read as
                                        // its program number, and 0 is passed where family 2
                                        // passes the value from readArray4.
                                        case 3://Hutsbas
                                            modbusControl1.ReadInputRegisters(mid, 149, 1, readArray3);
                                            MBidSearch[foundController] = mid;
                                            addRegulator = true;
                                            if (addRegulator == true)
                                            {
                                                Regulator tempregulator = new Regulator(MBidSearch[foundController], readArray[0], readArray2[0], readArray3[0], comport, baudrate, modbusControl1.Parity, stopbits, 0, modbusControl1, this);
                                                result_Regulator.Add(tempregulator);
                                                UpdateTree();

                                                PrintFoundDevice(result_Regulator[foundController].ModbusId, result_Regulator[foundController].RegulatorName, result_Regulator[foundController].SwVersionStr, comport, baudrate, parity, stopbits);
                                                listBox1.Items.Add(" ");
                                                foundController++;
                                                addRegulator = false;
                                            }
                                            break;
                                        #endregion
                                        #region case 19 = new CAV, now also ... but no internal children
                                        // Family 19 is added only when the application code is 15,
                                        // with input register 2 read into readArray3.
                                        case 19: //New CAV Adapt
                                            modbusControl1.ReadInputRegisters(mid, 2, 1, readArray3);
                                            MBidSearch[foundController] = mid;
                                            if (readArray2[0] == 15)
                                            {
                                                addRegulator = true;
                                            }
                                            if (addRegulator == true)
                                            {
                                                Regulator tempregulator = new Regulator(MBidSearch[foundController], readArray[0], readArray2[0], readArray3[0], comport, baudrate, modbusControl1.Parity, stopbits, 0, modbusControl1, this);
                                                result_Regulator.Add(tempregulator);
                                                // Unlike families 2 and 3, a register list is built
                                                // from the CSV file GetCsvFile picks; that path is
                                                // empty unless the regulator name is "URC1".
                                                tempregulator.CreateModbusList(GetCsvFile(tempregulator.RegulatorName, tempregulator.SwVersion), modbusControl1);
                                                UpdateTree();

                                                PrintFoundDevice(result_Regulator[foundController].ModbusId, result_Regulator[foundController].RegulatorName, result_Regulator[foundController].SwVersionStr, comport, baudrate, parity, stopbits);
                                                listBox1.Items.Add(" ");
                                                foundController++;
                                                addRegulator = false;
                                            }
                                            break;
                                        #endregion
                                        #region case 6 = Adapt Regulator
                                        // Family 6 is only logged: it is not added to
                                        // result_Regulator, foundController does not move, and
                                        // input register 17 is read again into pID and printed as
                                        // its software.
                                        case 6:
                                            MBidSearch[foundController] = mid;
                                            if (modbusControl1.ReadInputRegisters(MBidSearch[foundController], 17, 1, pID) == WSMBS.Result.SUCCESS)
                                            {
                                                PrintFoundDevice(MBidSearch[foundController], "Adapt", Convert.ToString(pID[0]), comport, baudrate, parity, stopbits);
                                                listBox1.Items.Add(" ");
                                            }
                                            break;
                                        #endregion
                                        #region case 4 and 5 -> do nothing
                                        // Families 4 and 5 are ignored, as unknown codes are.
                                        case 4:
                                            break;
                                        case 5:
                                            break;
                                        #endregion
                                        default:
                                            break;
                                    }
                                    // DoEvents after each address lets the window redraw the
                                    // progress and handle a Stop click; m_stop then breaks this
                                    // loop and each outer loop checks it in turn.
                                    System.Windows.Forms.Application.DoEvents();
                                    if (m_stop == true)
                                    {
                                        break;
                                    }
                                } //End for MBID++

                                #region /* Check underlying controllers of zone parent with loop Modbus ID on both child and parent regulators */
                                // The non-short-circuit & gives the same result as && here, since
                                // both sides are plain booleans.
                                if (zoneController == true & m_stop == false)
                                {
                                    // Every zone regulator found on the currently open port and
                                    // settings is probed.
                                    foreach (Regulator TempReg in result_Regulator)
                                    {
                                        // Only zone regulators found with exactly the settings now
                                        // open are probed; regulators found on earlier ports or
                                        // settings stay in the list but are skipped.
                                        if ((TempReg.Type == "zone") && (TempReg.Comport == comport) && (TempReg.Baudrate == baudrate) && (TempReg.Parity == modbusControl1.Parity) && (TempReg.Stopbits == stopbits))
                                        {
                                            progressBar1.Value = 0;
                                            // The port is reopened with a 200 ms timeout, twice
                                            // the direct scan's, for the requests sent through the
                                            // zone regulator.
                                            modbusControl1.Close();
                                            modbusControl1.ResponseTimeout = 200;
                                            modbusControl1.Open();
                                            listBox1.Items.Add("Zone product with Modbus ID: " + TempReg.ModbusId + " have the following underlying controllers");
                                            listBox1.Items.Add(" ");
                                            for (byte mid = 1; mid < MaxMBid; mid++)
                                            {
                                                progressBar1.Value = progressBar1.Value + 1;
                                                textBox2.Text = TempReg.ModbusId + ":" + mid;
                                                // Every request goes to the zone regulator's
                                                // ModbusId while ModbusForward carries the child
                                                // address mid, so the same parent address is read up
                                                // to 247 times with a different forward target.
                                                modbusControl1.ModbusForward = mid;
                                                Result res = modbusControl1.ReadHoldingRegisters(TempReg.ModbusId, 0, 1, childFamily);
                                                // The family switch is entered only when both the
                                                // family and the application reads succeed; a failed
                                                // read skips that address.
                                                if (res == Result.SUCCESS)
                                                {
                                                    res = modbusControl1.ReadInputRegisters(TempReg.ModbusId, 17, 1, childApplication);
                                                    if (res == Result.SUCCESS)
                                                    {
                                                        // The program-number register read into pID depends
                                                        // on the family: 149 for 2 and 3, 17 for 6, 2 for
                                                        // 19; other families set res to NOT_AVAILABLE so
                                                        // nothing is added.
                                                        switch (childFamily[0])
                                                        {
                                                            #region case 2 and 3 = Hutsbas if app = 8 (or 13) it is zoneController
                                                            case 2:
                                                            case 3:
                                                                res = modbusControl1.ReadInputRegisters(TempReg.ModbusId, 149, 1, pID);
                                                                break;
                                                            #endregion
                                                            #region case 6 = Adapt Regulator
                                                            case 6:
                                                                res = modbusControl1.ReadInputRegisters(TempReg.ModbusId, 17, 1, pID);
                                                                break;
                                                            #endregion
                                                            #region case 19 = new CAV, now also ... but no internal children
                                                            case 19:
                                                                res = modbusControl1.ReadInputRegisters(TempReg.ModbusId, 2, 1, pID);
                                                                break;
                                                            #endregion
                                                            #region case 4 ,5 and default -> not handled
                                                            case 4:
                                                            case 5:
                                                            default:
                                                                res = WSMBS.Result.NOT_AVAILABLE;
                                                                break;
                                                                #endregion
                                                        }
                                                        #region Get res value and add child to parent
                                                        if (res == WSMBS.Result.SUCCESS)
                                                        {
                                                            //Finc ModuBus ID of parent controller
                                                            int index = 0;
                                                            // Finds the position of the zone regulator being
                                                            // probed.
                                                            for (byte TempRegIndex = 0; TempRegIndex < result_Regulator.Count; TempRegIndex++)
                                                            {
                                                                if (result_Regulator[TempRegIndex] == TempReg)
                                                                {
                                                                    index = TempRegIndex;
                                                                    break;
                                                                }
                                                            }
                                                            // The child is attached to the zone regulator
                                                            // through AddChild with the forward address mid, its
                                                            // register list is built from the CSV file
                                                            // GetCsvFile picks, and UpdateTree shows it under
                                                            // its parent.
                                                            Regulator temp = result_Regulator[index].AddChild(mid, childFamily[0], childApplication[0], pID[0], comport, baudrate, modbusControl1.Parity, stopbits, 0);
                                                            temp.CreateModbusList(GetCsvFile(temp.RegulatorName, temp.SwVersion), modbusControl1);
                                                            UpdateTree();
                                                            #region Print found controller
                                                            // A family 2 child has no branch of its own, so it
                                                            // is logged as undefined even though it was added
                                                            // above.
                                                            if (childFamily[0] == 19)
                                                            {
                                                                addRegulator = true;
                                                                listBox1.Items.Add("Controller with MBid: " + mid + " has been found.");
                                                                listBox1.Items.Add("And is identifyed as an Adapt Parasol with software version: " + temp.SwVersionStr);
                                                                listBox1.Items.Add(" ");
                                                            }
                                                            else if (childFamily[0] == 3)
                                                            {
                                                                listBox1.Items.Add("Controller with MBid: " + mid + " has been found.");
                                                                listBox1.Items.Add("The controller is identifyed as an Conductor " + temp.RegulatorName + " with software version: " + temp.SwVersionStr);
                                                                listBox1.Items.Add(" ");
                                                            }
                                                            else if (childFamily[0] == 6)
                                                            {
                                                                listBox1.Items.Add("Controller with MBid: " + mid + " has been found.");
                                                                listBox1.Items.Add("The controller is identifyed as an Adapt controller with software version: " + temp.SwVersionStr);
                                                            }
                                                            else
                                                            {
                                                                listBox1.Items.Add("Undefined controller with MBid: " + mid + " has been found.");
                                                            }
                                                            #endregion
                                                        }
                                                        #endregion
                                                    }
                                                }
                                                System.Windows.Forms.Application.DoEvents();
                                                if (m_stop == true)
                                                {
                                                    break;
                                                }
                                            } //End for MBID++ on checking underlying controllers
                                            // Forwarding is cleared after each zone regulator so
                                            // that later requests go straight to their address.
                                            modbusControl1.ModbusForward = 0;
                                            if (m_stop == true)
                                            {
                                                break;
                                            }
                                        }// End if TempReg.Type == "Zone"
                                        if (m_stop == true)
                                        {
                                            break;
                                        }
                                    }//End foreach Regulator in result list
                                    // These stop checks carry the break outward one loop at a time
                                    // until the parity loop ends.
                                    if (m_stop == true)
                                    {
                                        break;
                                    }
                                }//End if zoneProduct = true -> search for Adapt Parasols
                                if (m_stop == true)
                                {
                                    break;
                                }
                                #endregion


                            }
                        }
                        #endregion
                        if (m_stop == true)
                        {
                            break;
                        }
                    } //End for baudrate++
                    #endregion
                    if (m_stop == true)
                    {
                        break;
                    }
                } // End for stopbits++
                #endregion
                if (m_stop == true)
                {
                    break;
                }
            } // End for parity++
            // Forwarding is reset and the port closed whether the search ran to the end or was
            // stopped.
            modbusControl1.ModbusForward = 0;
            modbusControl1.Close();

            listBox1.Items.Add("Search complete");
            listBox1.Items.Add("");
            selectComport.Enabled = true;
            selectBaudrate.Enabled = true;
            selectParity.Enabled = true;
            selectstopbits.Enabled = true;
            selectMBid.Enabled = true;
            SearchButton.Enabled = true;
            saveResultbutton.Enabled = true;
            clearButton.Enabled = true;
            progressBar1.Visible = false;
            
            // A final redraw leaves the tree matching result_Regulator after a stop as well.
            UpdateTree();
        }
        /// <summary>
        /// Get date and time for present time, to use for log file
        /// </summary>
        private string GetDateTimeString()
        {
            // Parts are not zero padded, so a minute of 5 shows as "5", not "05"; both parts stay
            // in the fields for saveResultbutton_Click.
            Timestamp_date = System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day;
            Timestamp_time = System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second;
            return Timestamp_date + " " + Timestamp_time;
        }

        /// <summary>
        /// Get the csv file matching regulator name and software version
        /// </summary>
        private string GetCsvFile(string name, int sw)
        {
            // based on the name find regulator type
            if (name == "URC1")
            {
                // retreive files in data folder and find csv file based on sw version
                string[] files = Directory.GetFiles(dataPath, "URC1_*.csv");
                // FindCsv picks among the "URC1_*.csv" files by revision number.
                return FindCsv(files, sw);
            }
            // Any other name gives an empty path.
            return "";
        }

        /// <summary>
        /// Returns the file whose revision is the highest one not above rev, or the lowest revision
        /// when all are above it; an empty list gives an empty path.
        /// </summary>
        private string FindCsv(string[] files, int rev)
        {
            string[] cmpArray;
            char[] cmpChar = { '_', '.' };
            Int16 tempInt = 0;
            List<int> tempList = new List<int>();
            string result = "";

            //put all firmware revisions in a list
            // file names e.g URC1_0238.csv
            foreach (string s in files)
            {
                // Splitting on both '_' and '.' leaves the revision as the second-last part:
                // "URC1_0238.csv" gives "0238", parsed as 238. A name whose second-last part is
                // not a number makes ToInt16 throw.
                cmpArray = s.Split(cmpChar);
                tempInt = Convert.ToInt16(cmpArray[cmpArray.Count() - 2]);
                tempList.Add(tempInt);
            }
            // No register list in the folder gives an empty path.
            if (tempList.Count == 0)
                return result;
            // sort file name
            tempList.Sort();
            // as a start use lowest name
            int usedRev = tempList[0];
            // reverse name list
            tempList.Reverse();
            // search for highest file name that is equal or smaller than parameter rev
            foreach (int i in tempList)
            {
                // The reversed list is in descending order, so the first entry not above rev is
                // the highest such one. With revisions 230, 238 and 245: rev 240 picks 238, rev
                // 220 keeps the lowest, 230, and rev 300 picks 245.
                if (i <= rev)
                {
                    usedRev = i;
                    break;
                }
            }
            // match file with file name choosen
            foreach (string s in files)
            {
                // Files are checked again for the chosen revision; when two names parse to the
                // same number, such as 0238 and 238, the last one in GetFiles order wins.
                cmpArray = s.Split(cmpChar);
                tempInt = Convert.ToInt16(cmpArray[cmpArray.Count() - 2]);
                if (tempInt == usedRev)
                {
                    result = s;
                }
            }

            return result;
        }
        /// <summary>
        /// DoEvents shows each message at once during long work on the UI thread.
        /// </summary>
        private void PrintStatus(string p)
        {
            listBox1.Items.Add(p);
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Emptying the list and the selection also makes IsUrcActive refuse until a device is
        /// chosen again.
        /// </summary>
        private void ClearDevices()
        {
            result_Regulator.Clear();
            UpdateTree();
            activeChildRegulator = null;
            activeParentRegulator = null;
        }
        private void UpdateTree()
        {
            // Root nodes are rebuilt in list order, so Nodes[index] matches
            // result_Regulator[index], and each regulator's children go one level under it as
            // "ModbusId Name".
            treeDevices.Nodes.Clear();
            treeDevices.BeginUpdate();
            int index = 0;
            foreach (Regulator reg in result_Regulator)
            {

                treeDevices.Nodes.Add(reg.ModbusId.ToString() + " " + reg.RegulatorName);

                if (reg.Children.Count > 0)
                {
                    int childindex = 0;
                    foreach (Regulator childReg in reg.Children)
                    {
                        treeDevices.Nodes[index].Nodes.Add(childReg.ModbusId.ToString() + " " + childReg.RegulatorName);
                        childindex++;
                    }

                }
                index++;
            }
            // BeginUpdate and EndUpdate hold back redrawing until all nodes are added and
            // expanded.
            treeDevices.ExpandAll();
            treeDevices.EndUpdate();
        }


        /// <summary>
        /// Presets the port settings without opening the port.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            modbusControl1.PortName = "COM6";
            modbusControl1.BaudRate = 38400;
            modbusControl1.StopBits = 1;
            modbusControl1.Parity = WSMBS.Parity.None;
            modbusControl1.ResponseTimeout = 100;


        }

        /// <summary>
        /// The controls come back at once, while the search only stops at its next m_stop check
        /// after DoEvents.
        /// </summary>
        private void stopSearch_Click(object sender, EventArgs e)
        {
            selectComport.Enabled = true;
            selectBaudrate.Enabled = true;
            selectParity.Enabled = true;
            selectstopbits.Enabled = true;
            selectMBid.Enabled = true;
            SearchButton.Enabled = true;
            saveResultbutton.Enabled = true;
            clearButton.Enabled = true;
            m_stop = true;
        }

        private void saveResultbutton_Click(object sender, EventArgs e)
        {
            // The name uses the last search's timestamp, with ':' replaced because Windows file
            // names cannot hold it; before any search both fields are empty, so only the prefix is
            // left.
            saveFileDialog1.FileName = "GALRITOR_log" + Timestamp_date + Timestamp_time.Replace(':', '-');
            saveFileDialog1.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // StreamWriter with a path overwrites an existing file; each listBox1 item becomes
                // one line.
                StreamWriter appendWriter = new StreamWriter(saveFileDialog1.FileName);
                foreach (Object item in listBox1.Items)
                {
                    appendWriter.WriteLine(item.ToString());
                }
                appendWriter.Close();
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
        }

        /// <summary>
        /// Returns the position of the first regulator with the given Modbus ID; no match or an
        /// empty list gives 0, the same as a match at position 0.
        /// </summary>
        private int MB2index(List<Regulator> templist, int MBID)
        {
            int index = 0;
            for (byte TempRegIndex = 0; TempRegIndex < templist.Count; TempRegIndex++)
            {
                if (templist[TempRegIndex].ModbusId == MBID)
                {
                    index = TempRegIndex;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// display type of room
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Values 1 to 11 pick the pictures TP1 to TP11; any other value leaves the current
            // picture in place.
            switch (System.Convert.ToInt16(UpDownType_room_select.Value))
            {
                case 1:
                    this.pictureBox1.Image = Resources.TP1;
                    break;
                case 2:
                    this.pictureBox1.Image = Resources.TP2;
                    break;
                case 3:
                    this.pictureBox1.Image = Resources.TP3;
                    break;
                case 4:
                    this.pictureBox1.Image = Resources.TP4;
                    break;
                case 5:
                    this.pictureBox1.Image = Resources.TP5;
                    break;
                case 6:
                    this.pictureBox1.Image = Resources.TP6;
                    break;
                case 7:
                    this.pictureBox1.Image = Resources.TP7;
                    break;
                case 8:
                    this.pictureBox1.Image = Resources.TP8;
                    break;
                case 9:
                    this.pictureBox1.Image = Resources.TP9;
                    break;
                case 10:
                    this.pictureBox1.Image = Resources.TP10;
                    break;
                case 11:
                    this.pictureBox1.Image = Resources.TP11;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows an information box and returns false when no device is selected or the selection
        /// is not a URC1; the Type_room methods write nothing in that case.
        /// </summary>
        private bool IsUrcActive()
        {
            if (this.activeChildRegulator == null)
            {
                MessageBox.Show("Please choose device in tree", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (this.activeChildRegulator.RegulatorName != "URC1")
            {
                MessageBox.Show("Only URC1 regulator is supported", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Type of room coil cooling with water
        /// </summary>
        private void Type_room_1()
        {
            if (IsUrcActive() == false)
            {
                return;
            }
            // Values follow ListDoutCombo's codes: every analog output set to 0, Not used; DO1 set
            // to 1, Cooling valve; DO2 and DO3 set to 0. Occupancy mode, room sensor use and input
            // 1 use are all set to 0.
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 1);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
        }
        /// <summary>
        /// Type of room coil heating with water
        /// </summary>
        private void Type_room_2()
        {
            if (IsUrcActive() == false)
            {
                return;
            }
            // Differs from type 1 only in DO3, set to 14, Heating valve; DO1 stays at 1, Cooling
            // valve.
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 1);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
        }
        /// <summary>
        /// Type of room coil cooling with water and electrical heating
        /// </summary>
        private void Type_room_3()
        {
            if (IsUrcActive() == false)
            {
                return;
            }
            // Differs from type 1 only in DO2, set to 2, Electrical heating.
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 1);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 2);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
        }
        /// <summary>
        /// Type of room coil heating and electrical heating
        /// </summary>
        private void Type_room_4()
        {
            if (IsUrcActive() == false)
            {
                return;
            }
            // Combines types 2 and 3: DO1 1, Cooling valve; DO2 2, Electrical heating; DO3 14,
            // Heating valve.
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 1);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 2);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
            this.activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
        }
    }
}
