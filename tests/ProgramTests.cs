/*
 * Runs the program's windows through TestApp as a user would, against a Modbus device, and checks
 * the controls, the log, the dialogs' messages, the written files and the device registers. Most
 * tests start through StartAdmin, which logs in as admin and fixes one serial line setting. Most
 * tests then use SearchUntil to fill the device tree, select a node, open a tab and act on it.
 * Packet writes the firmware packets the update tests need into the data folder before the program
 * lists them. The Production test changes the thread culture for one click and restores it in a
 * finally block, so later tests see the usual date format.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's tasks run as a user runs them, against the device stand-in.
    /// </summary>
    [Collection("Forms")]
    public class ProgramTests
    {
        const string ADMIN_PASSWORD = "<ADMIN_PASSWORD>";

        /// <summary>
        /// Arguments are passed through to the device, such as "older", "hmi" or register presets
        /// like "GIL_B_ALARM_3=1", so one test can change what the device answers. Baud rate,
        /// parity and stop bits are each set to a single entry, so a search runs over one line
        /// setting unless a test clears one of them.
        /// </summary>
        static TestApp StartAdmin(params string[] standInArgs)
        {
            TestApp app = new TestApp(true, standInArgs);
            app.LogIn("admin", ADMIN_PASSWORD);
            app.ChoosePort();
            app.Get<ComboBox>("selectBaudrate").SelectedIndex = 2;
            app.Get<ComboBox>("selectParity").SelectedIndex = 0;
            app.Get<ComboBox>("selectstopbits").SelectedIndex = 0;
            return app;
        }

        /// <summary>
        /// Searches until the device with this id is found, then stops.
        /// </summary>
        static void SearchUntil(TestApp app, int id)
        {
            // The trigger is set before Search is clicked, so it is already watching the log while
            // the search runs. It clicks stopSearch once the line for this id appears, so the
            // search ends there and does not go through every address.
            app.When(() => app.Log.Any(line => line.StartsWith("Controller with MBid: " + id + " has been found.")), () => app.Click("stopSearch"));
            app.Click("SearchButton");
        }

        [Fact]
        public void Search_FindsTheControllersAndTheChildOfTheZoneController()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 3);

                // The "SW" text is the software revision with a comma decimal separator.
                // Controller 1 reports 1,25, which matches the GIL_N_SW_REV_S16 value of 125 that
                // the parameter tab reads.
                Assert.Contains("Controller with MBid: 1 has been found. Controller is identified as URC1 and has SW: 1,25", app.Log);
                Assert.Contains("Controller with MBid: 10 has been found. Controller is identified as D1D2 and has SW: 2,65", app.Log);
                Assert.Contains("Zone product with Modbus ID: 10 have the following underlying controllers", app.Log);
                // The second-to-last line is checked, not the last one, because one more line
                // follows "Search complete".
                Assert.Equal("Search complete", app.Log[app.Log.Length - 2]);
                TreeNodeCollection tree = app.Get<TreeView>("treeDevices").Nodes;
                // Only controllers 1 and 10 are at the top level. Unit 3 was found during the pass
                // behind zone controller 10, so it is a child of node 10 (tree[1]) and not a node
                // of its own.
                Assert.Equal(new[] { "1 URC1", "10 D1D2" }, tree.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("3 URC1", tree[1].Nodes.Cast<TreeNode>().Single().Text);

                string logFile = Path.Combine(app.WorkDir, "search.txt");
                app.AnswerFileDialog("saveFileDialog1", logFile);
                app.Click("saveResultbutton");
                // The saved file has to match the log line for line, so every log line is written
                // in order.
                Assert.Equal(app.Log, File.ReadAllLines(logFile));

                app.Click("clearButton");
                Assert.Empty(app.Log);
            }
        }

        [Fact]
        public void Search_OverTwoLineSettings_FindsTheControllerWithBoth()
        {
            using (TestApp app = StartAdmin())
            {
                // An index of -1 leaves stop bits unselected, so the search runs over more than
                // one line setting. Controller 1 is then found once for each setting, and the
                // search is stopped at the second find.
                app.Get<ComboBox>("selectstopbits").SelectedIndex = -1;
                app.When(() => app.Log.Count(line => line.StartsWith("Controller with MBid: 1 has been found.")) == 2, () => app.Click("stopSearch"));
                app.Click("SearchButton");

                // The child pass behind zone controller 10 ran between the two.
                Assert.Equal(2, app.Log.Count(line => line.StartsWith("Controller with MBid: 1 has been found.")));
                Assert.Contains("Zone product with Modbus ID: 10 have the following underlying controllers", app.Log);
                // The "Stopbits = 2" line comes after the zone line, so the second line setting
                // started only after the child pass behind controller 10 was done.
                Assert.True(Array.IndexOf(app.Log, "Stopbits = 2") > Array.IndexOf(app.Log, "Zone product with Modbus ID: 10 have the following underlying controllers"));
            }
        }

        [Fact]
        public void Search_AddsAWegaController_AndReportsAnAdaptController()
        {
            using (TestApp app = StartAdmin("older"))
            {
                SearchUntil(app, 6);

                Assert.Contains("Controller with MBid: 5 has been found. Controller is identified as W1 and has SW: 2,05", app.Log);
                Assert.Contains("Controller with MBid: 6 has been found. Controller is identified as Adapt and has SW: 305", app.Log);
                // The "older" device answers with a W1 at 5 and an Adapt at 6. Both are logged,
                // but only W1 gets a tree node. The Adapt controller is reported and not added.
                Assert.Equal(new[] { "1 URC1", "5 W1" }, app.Get<TreeView>("treeDevices").Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void SelectDevice_ShowsItAndReachesTheChildThroughForwarding()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 3);
                ToolStripStatusLabel status = app.Get<ToolStripStatusLabel>("toolStripStatusLabel1");

                app.Select("1 URC1");
                Assert.Equal("Selected controller: URC1 with Modbus ID 1", status.Text);
                // labelModbId2 shows the Modbus id that requests are sent to. For a top-level
                // controller this is its own id.
                Assert.Equal("1", app.Get<Label>("labelModbId2").Text);

                app.Select("3 URC1");
                Assert.Equal("Selected controller: URC1 with Modbus ID 3", status.Text);
                // For unit 3 the label shows 10, the controller that forwards its requests. The
                // status values that follow are read through that forwarding.
                Assert.Equal("10", app.Get<Label>("labelModbId2").Text);
                // Unit 3 is only reachable behind zone controller 10.
                app.Tab("tabStatus");
                Assert.Equal("Occupied", app.Get<Label>("labelDeviceState").Text);
                Assert.Equal("21,5", app.Get<Label>("labelStatusTemp").Text);
            }
        }

        [Fact]
        public void StatusTab_ShowsValuesAlarmsAndStates_AndUpdatesRepeatedly()
        {
            // The device starts with alarm 3 and the condensation flag set, so the alarm list and
            // condInd have something to show.
            using (TestApp app = StartAdmin("GIL_B_ALARM_3=1", "GIL_B_CONDENSATION_S16=1"))
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabStatus");
                app.Click("readStatus");

                Assert.Equal("21,5", app.Get<Label>("labelStatusTemp").Text);
                Assert.Equal("45,5", app.Get<Label>("labelStatusAirflow").Text);
                Assert.Equal("25", app.Get<Label>("labelCoolingDemand").Text);
                // Each alarm entry is the alarm number and its text, separated by a tab. Only
                // alarm 3 is set, so there is exactly one entry.
                Assert.Equal(new object[] { "3\tDamper motor fault" }, app.Get<ListBox>("listBoxAlarm").Items.Cast<object>());
                Assert.Equal("Off", app.Get<Label>("commInd").Text);
                Assert.Equal("Yes", app.Get<Label>("condInd").Text);
                Assert.Equal("Occupied", app.Get<Label>("labelDeviceState").Text);
                Assert.Equal("1", app.Get<Label>("labelOcc").Text);

                ListBox alarms = app.Get<ListBox>("listBoxAlarm");
                app.Get<CheckBox>("checkBoxStatusTabUpdate").Checked = true;
                // The list is emptied by hand before each wait. A refill can then only come from
                // the periodic update, so two passes show that the update repeats and does not run
                // just once.
                for (int tick = 0; tick < 2; tick++)
                {
                    alarms.Items.Clear();
                    app.WaitFor(() => alarms.Items.Count == 1);
                }
            }
        }

        [Fact]
        public void ServiceTab_ReadsValues_AndWritesCommissioningForcedModeAndValveStop()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabService");

                Assert.Equal("2100", app.Get<TextBox>("textBoxTempSpOcc").Text);
                Assert.Equal("Occupied", app.Get<Label>("controllerState").Text);
                Assert.True(app.Get<RadioButton>("commAirOff").Checked);
                Assert.True(app.Get<RadioButton>("noForce").Checked);

                // Each checked radio button or check box writes to the device right away, without
                // a separate save. That is why the registers can be read back straight after.
                app.Get<RadioButton>("commMaxFlow").Checked = true;
                app.Get<RadioButton>("openCoolVale").Checked = true;
                app.Get<RadioButton>("forceHoliday").Checked = true;
                app.Get<CheckBox>("checkBoxValveSTOP").Checked = true;

                Assert.Equal(0x0103, app.ReadDevice("GIL_E_COMMISSIONINGMODE_S16"));
                Assert.Equal(1, app.ReadDevice("GIL_B_HOLIDAY"));
                Assert.Equal(1, app.ReadDevice("GIL_B_VALVE_STOP"));

                // A lone minus sign is not a value yet.
                TextBox setpoint = app.Get<TextBox>("textBoxTempSpOcc");
                setpoint.Text = "-";
                // The focus cannot really leave the box here, so OnLeave is called through
                // reflection to run the same handler. With only "-" typed, nothing is written and
                // the setpoint stays at 2100.
                typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(setpoint, new object[] { EventArgs.Empty });
                Assert.Equal(2100, app.ReadDevice("GIL_N_TEMP_SP_OCC_S16"));

                // A controller that stops answering keeps the values read before, and the slave
                // bus check returns.
                app.StopBus();
                app.Tab("tabStatus");
                app.Tab("tabService");
                Assert.True(app.Get<RadioButton>("forceHoliday").Checked);

                app.Click("buttonCheckSlaveBus");
                // With the bus stopped, the slave bus check still finishes, and its message is an
                // empty string.
                Assert.Equal("", app.Messages.Last());
            }
        }

        [Fact]
        public void ConfigurationTab_WritesOutputsInputsAndRoomTypes()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabTypeRoomConfig");
                app.Click("buttonReadConfig");
                ComboBox output1 = app.Get<ComboBox>("comboBoxDO1");
                Assert.Equal("Not used", output1.Text);

                // Changing the selection writes the register at once. Index 1 becomes value 1 in
                // the output register, and index 2 becomes value 2 in the input register.
                output1.SelectedIndex = 1;
                app.Get<ComboBox>("comboBoxIN1").SelectedIndex = 2;
                Assert.Equal(1, app.ReadDevice("GIL_E_DIG_OUT_1_APP_S16"));
                Assert.Equal(2, app.ReadDevice("GIL_E_IN1USE_S16"));

                NumericUpDown roomType = app.Get<NumericUpDown>("UpDownType_room_select");
                PictureBox picture = app.Get<PictureBox>("pictureBox1");
                // Choosing a room type shows its picture straight away. The registers are written
                // only when buttonSetTypeRoom is clicked, and for type 2 that gives output 3 = 14
                // and input 1 = 0.
                roomType.Value = 2;
                Assert.NotNull(picture.Image);
                app.Click("buttonSetTypeRoom");
                Assert.Equal(14, app.ReadDevice("GIL_E_DIG_OUT_3_APP_S16"));
                Assert.Equal(0, app.ReadDevice("GIL_E_IN1USE_S16"));

                string typeRoom3 = app.Data("Type_room_3.prm");
                // The file is saved into the data folder. After that it appears in
                // comboBoxPrmFiles by its name without the .prm extension.
                app.AnswerFileDialog("saveFileDialog1", typeRoom3);
                app.Click("buttonSaveAsTypeRoom");
                Assert.Contains("GIL_E_DIG_OUT_3_APP_S16=14", File.ReadAllLines(typeRoom3));
                Assert.Contains("Type_room_3", app.Get<ComboBox>("comboBoxPrmFiles").Items.Cast<string>());

                // With its file present, room type 3 is written from the file, not from the preset.
                File.WriteAllText(typeRoom3, File.ReadAllText(typeRoom3).Replace("GIL_E_DIG_OUT_2_APP_S16=0", "GIL_E_DIG_OUT_2_APP_S16=4"));
                System.Drawing.Image previous = picture.Image;
                roomType.Value = 3;
                // The picture object changes when the room type changes from 2 to 3.
                Assert.NotSame(previous, picture.Image);
                app.Click("buttonSetTypeRoom");
                Assert.Equal(4, app.ReadDevice("GIL_E_DIG_OUT_2_APP_S16"));

                string parameters = Path.Combine(app.WorkDir, "occupancy.prm");
                File.WriteAllText(parameters, "GIL_E_OCC_MODE_S16=2\n");
                app.AnswerFileDialog("openFileDialog1", parameters);
                // button7 loads a parameter file chosen in the open dialog. It writes each
                // NAME=value line to the device, so the file here sets GIL_E_OCC_MODE_S16 to 2.
                app.Click("button7");
                Assert.Equal(2, app.ReadDevice("GIL_E_OCC_MODE_S16"));
            }
        }

        [Fact]
        public void ParameterTab_ReadsFiltersAndWritesRegisters_AndRefusesValuesOutOfRange()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabParameterAccess");
                // Turning off coils and inputs leaves only register rows. Their addresses start
                // with 3x or 4x, the usual Modbus notation for input and holding registers.
                app.Get<CheckBox>("checkBoxCoils").Checked = false;
                app.Get<CheckBox>("checkBoxInputs").Checked = false;
                app.Click("button2");

                DataGridView grid = app.Get<DataGridView>("dataGridView1");
                DataGridViewRow[] rows = grid.Rows.Cast<DataGridViewRow>().ToArray();
                Assert.All(rows, r => Assert.Matches("^[34]x", (string)r.Cells[0].Value));
                // Cells[6] holds the register name and Cells[1] holds its value as text.
                Assert.Equal("125", (string)rows.Single(r => (string)r.Cells[6].Value == "GIL_N_SW_REV_S16").Cells[1].Value);

                DataGridViewRow setpoint = rows.Single(r => (string)r.Cells[6].Value == "GIL_N_TEMP_SP_OCC_S16");
                // The current cell is moved away and then back to the setpoint value. The value is
                // set, and OnCellEndEdit is called through reflection, which is how the grid sees
                // an edit that the user has finished.
                Action<string> edit = value =>
                {
                    grid.CurrentCell = rows[0].Cells[1];
                    grid.CurrentCell = setpoint.Cells[1];
                    setpoint.Cells[1].Value = value;
                    typeof(DataGridView).GetMethod("OnCellEndEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, setpoint.Index) });
                };
                edit("2200");
                Assert.Equal(2200, app.ReadDevice("GIL_N_TEMP_SP_OCC_S16"));
                edit("9999");
                // 9999 is above the allowed 1500-3000 range. The edit is refused with this
                // message, the cell goes back to 2200, and the register keeps 2200.
                Assert.Equal("Value out of range. Allowed values are 1500 - 3000", app.Messages.Last());
                Assert.Equal("2200", setpoint.Cells[1].Value);
                Assert.Equal(2200, app.ReadDevice("GIL_N_TEMP_SP_OCC_S16"));

                string serial = "0019-07EA-0000-0000-0000-0191-5678-1234";
                string logFile = Path.Combine(app.WorkDir, "parameters.txt");
                app.AnswerFileDialog("saveFileDialog2", logFile);
                app.Click("buttonWriteToFile");
                string[] log = File.ReadAllLines(logFile);
                // The saved file has a header, the controller's serial number, and one NAME=value
                // line for each register, including the new setpoint.
                Assert.Contains("PARAMETER SETTINGS", log);
                Assert.Contains("Serial number: " + serial, log);
                Assert.Contains("GIL_N_TEMP_SP_OCC_S16=2200", log);

                app.Click("button9");
                Assert.Equal(serial, app.Messages.Last());
            }
        }

        [Fact]
        public void FirmwareUpdate_WritesPacketsIntoDevicesDirectlyAndThroughForwarding_AndImportsFiles()
        {
            using (TestApp app = StartAdmin())
            {
                // The hardware code written into each packet goes into its hwcode.txt. The packet
                // list shows the file names without .sfp.
                Packet.Write(app.Data("URC1 Controller_1_26.sfp"), "0x0191");
                Packet.Write(app.Data("URC1 Sensor module_1_04.sfp"), "0x0192");
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabUpdate");
                ComboBox packets = app.Get<ComboBox>("comboBoxFirmware");
                Assert.Equal(new[] { "URC1 Controller_1_26", "URC1 Sensor module_1_04" }, packets.Items.Cast<string>().OrderBy(p => p));
                Label result = app.Get<Label>("labelUpdateResult");
                ListBox updateLog = app.Get<ListBox>("listBoxUpdateLog");

                // No slave controllers are behind unit 1.
                packets.SelectedItem = "URC1 Controller_1_26";
                // Unit 1 has no slave controllers, so updating slaves tries id 9 through
                // forwarding at 1 and ends in RESPONSE_TIMEOUT.
                Assert.True(app.Get<Button>("buttonUpdateSlaves").Visible);
                app.Click("buttonUpdateSlaves");
                Assert.Contains("Updating device with id: 9 using forwarding thorugh id: 1", updateLog.Items.Cast<string>());
                Assert.Equal("RESPONSE_TIMEOUT", result.Text);

                app.Click("updateSoftwarebutton");
                Assert.Equal("Success", result.Text);
                // The direct update of unit 1 succeeds, and the progress bar ends at 100.
                Assert.Equal(100, app.Get<ProgressBar>("progressBar2").Value);

                packets.SelectedItem = "URC1 Sensor module_1_04";
                // Picking a sensor module packet shows the sensor number field. The update then
                // goes to id 129, forwarded through unit 1.
                Assert.True(app.Get<NumericUpDown>("numericUpDownSensorNr").Visible);
                app.Click("updateSoftwarebutton");
                Assert.Equal(new[] { "Updating device with id: 129 using forwarding thorugh id: 1", "Success", "" }, updateLog.Items.Cast<string>());

                packets.SelectedItem = "URC1 Controller_1_26";
                app.Get<CheckBox>("checkBoxUpdateAll").Checked = true;
                app.Click("updateSoftwarebutton");
                // With update all checked, every matching controller is updated and counted. Only
                // unit 1 is in the tree, so the count is 1.
                Assert.Equal("Successfully updated 1 devices", result.Text);

                // Manual settings: URC1 3 behind zone controller 10.
                app.Get<CheckBox>("checkBoxManualUpdateSetting").Checked = true;
                // In manual settings the Modbus id is the controller that forwards, here 10, and
                // the forward id is the target, here 3. This gives "id: 3 using forwarding thorugh
                // id: 10".
                app.Get<NumericUpDown>("numericUpDownModbusIdUpdateManualSetting").Value = 10;
                app.Get<CheckBox>("checkBoxUpdateModbForw").Checked = true;
                app.Get<NumericUpDown>("numericUpDownUpdateForwId").Value = 3;
                packets.SelectedItem = "URC1 Controller_1_26";
                app.Click("updateSoftwarebutton");
                Assert.Equal(new[] { "Updating device with id: 3 using forwarding thorugh id: 10", "Success", "" }, updateLog.Items.Cast<string>());

                string csv = Path.Combine(app.WorkDir, "URC1_0126.csv");
                string sfp = Path.Combine(app.WorkDir, "URC1 Controller_1_27.sfp");
                string zip = Path.Combine(app.WorkDir, "files.zip");
                File.Copy(app.Data("URC1_0125.csv"), csv);
                Packet.Write(sfp, "0x0191");
                using (Ionic.Zip.ZipFile files = new Ionic.Zip.ZipFile())
                {
                    // The entry inside the zip gets a different name (_1_28), so the import has to
                    // unpack the zip and not just copy the .sfp next to it.
                    files.AddFile(sfp, "").FileName = "URC1 Controller_1_28.sfp";
                    files.Save(zip);
                }
                app.AnswerFileDialog("openFileDialog1", csv, sfp, zip);
                app.Click("buttonImportFromFile");
                // The message lists the names of the picked files, including files.zip. It does
                // not list the entries inside the zip, yet the zip's entry ends up in the data
                // folder too.
                Assert.Equal("Files imported:\nURC1_0126.csv\nURC1 Controller_1_27.sfp\nfiles.zip", app.Messages.Last());
                Assert.True(File.Exists(app.Data("URC1_0126.csv")));
                Assert.True(File.Exists(app.Data("URC1 Controller_1_27.sfp")));
                Assert.True(File.Exists(app.Data("URC1 Controller_1_28.sfp")));
            }
        }

        [Fact]
        public void LoadFromFtp_DownloadsTheFirmwareAndSwicctFoldersIntoTheDataFolder()
        {
            // This TestApp is built without arguments and is not logged in. It logs in only once
            // the FTP server is running.
            using (TestApp app = new TestApp())
            {
                string root = Path.Combine(app.WorkDir, "ftp");
                Directory.CreateDirectory(Path.Combine(root, "Firmware"));
                Directory.CreateDirectory(Path.Combine(root, "SWICCT"));
                Packet.Write(Path.Combine(root, "Firmware", "URC1 Controller_1_30.sfp"), "0x0191");
                File.Copy(app.Data("URC1_0125.csv"), Path.Combine(root, "SWICCT", "URC1_0130.csv"));
                // The FTP server the INI's FTPHOST names, ftp://localhost:2121/.
                using (System.Diagnostics.Process server = System.Diagnostics.Process.Start(
                    new System.Diagnostics.ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -p 2121 -d \"" + root + "\"") { UseShellExecute = false, RedirectStandardError = true }))
                {
                    // Waits for the server's first line on standard error before going on, so the
                    // download is not started before the server has written anything.
                    server.StandardError.ReadLine();
                    app.LogIn("admin", ADMIN_PASSWORD);
                    app.Click("buttonLoadFromFtp");
                    // The server is killed once the click returns. The assertions that follow only
                    // look at the log and the downloaded files.
                    server.Kill();
                }

                Assert.Contains("Downloading file: URC1 Controller_1_30.sfp", app.Log);
                Assert.Contains("Downloading file: URC1_0130.csv", app.Log);
                // The downloaded packet has to match the served one byte for byte. The CSV is
                // checked line by line against the local source it was copied from.
                Assert.Equal(File.ReadAllBytes(Path.Combine(root, "Firmware", "URC1 Controller_1_30.sfp")), File.ReadAllBytes(app.Data("URC1 Controller_1_30.sfp")));
                Assert.Equal(File.ReadAllLines(app.Data("URC1_0125.csv")), File.ReadAllLines(app.Data("URC1_0130.csv")));
            }
        }

        [Fact]
        public void Production_UpdatesConfiguresChecksLogsAndPrintsTheController()
        {
            // The INI gives the port and the parameter file (Type_room_1.prm) that production
            // loads into the controller after updating it.
            string[] ini = { "PORT=" + TestApp.Port, "PARAMETERFILE=Type_room_1.prm" };
            using (TestApp app = new TestApp(ini, true))
            {
                Packet.Write(app.Data("URC1 Controller_1_26.sfp"), "0x0191");
                Packet.Write(app.Data("URC1 Sensor module_1_04.sfp"), "0x0192");
                File.WriteAllText(app.Data("Type_room_1.prm"), "GIL_N_TEMP_SP_OCC_S16=2300\n");
                app.LogIn("production", "<PRODUCTION_PASSWORD>");
                // A production login leaves only the room type configuration tab.
                Assert.Equal("tabTypeRoomConfig", app.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>().Single().Name);

                // The poll finds the controller, updates it and its sensor module, loads PARAMETERFILE.
                app.WaitFor(() => app.Get<ComboBox>("comboBoxDO1").SelectedIndex >= 0, 60000);
                Assert.Equal(new[] { "Firmware version 1,26 sucessfully downloaded into Controller", "Firmware version 1,04 sucessfully downloaded into Sensor Module 0" }, app.Messages);
                Assert.False(app.Get<Label>("labelDeviceNotConnected").Visible);
                Assert.Equal(2300, app.ReadDevice("GIL_N_TEMP_SP_OCC_S16"));

                app.Get<ComboBox>("comboBoxPrmFiles").SelectedItem = "Type_room_1";
                app.Click("buttonWriteCustomerConfig");
                // The first click is made before any fields are filled. It is refused with this
                // message, and the empty identification number is marked red.
                Assert.Equal("Please fill in missing values", app.Messages.Last());
                Assert.Equal(System.Drawing.Color.Red, app.Get<TextBox>("textBoxIdentificationNumber").BackColor);

                app.Get<TextBox>("textBoxIdentification").Text = "Room 101";
                app.Get<TextBox>("textBoxIdentificationNumber").Text = "4711";
                app.Get<TextBox>("textBoxKfactorClosed").Text = "2,5";
                app.Get<TextBox>("textBoxKfactorOpen").Text = "3,75";
                app.Get<TextBox>("textBoxModbId").Text = "1";
                app.Get<TextBox>("textBoxAirflowMinUnOcc").Text = "5";
                app.Get<TextBox>("textBoxAirflowMinOcc").Text = "10";
                app.Get<TextBox>("textBoxAirflowMax").Text = "30,5";
                app.Get<ComboBox>("comboBoxCO2").SelectedIndex = 1;
                app.Get<ComboBox>("comboBoxExtTempUse").SelectedIndex = 0;
                app.Get<CheckBox>("checkBoxVOC").Checked = true;
                app.Get<ComboBox>("comboBoxControllerType").SelectedIndex = 0;
                // The product log is named by date also where the short date holds slashes.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // A copy of the current culture is used with "/" as the date separator, so the
                // product log name has to be built in a way that works with slashes in the short
                // date. The original culture is put back in finally, even if the click throws.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture.Name) { DateTimeFormat = { DateSeparator = "/", ShortDatePattern = "dd/MM/yyyy" } };
                try
                {
                    app.Click("buttonWriteCustomerConfig");
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                Assert.StartsWith("Sensor module with SW version 1,03 and id set to  0 found.", app.Messages.Last());
                Assert.Equal(4711, app.ReadDevice("GIL_N_IDENTIFICATION_S16"));
                // The decimal fields use a comma and are stored multiplied by 100: "2,5" becomes
                // 250, "3,75" becomes 375 and "30,5" becomes 305.
                Assert.Equal(250, app.ReadDevice("GIL_K_FLOW_CLOSED_S16"));
                Assert.Equal(375, app.ReadDevice("GIL_K_FLOW_OPEN_S16"));
                Assert.Equal(305, app.ReadDevice("GIL_LPS_MAX_S16"));
                Assert.Equal(1, app.ReadDevice("GIL_E_IN3USE_S16"));
                Assert.Equal(1, app.ReadDevice("GIL_E_VOCUSE_S16"));
                // The mark text is packed two characters to a register, with the first in the low
                // byte. "Ro" gives 'R' + 'o'*256 = 82 + 111*256 = 28498.
                Assert.Equal('R' + 'o' * 256, app.ReadDevice("GIL_ASCII_NAME_1_S16"));
                Assert.Equal(2222, app.ReadDevice("GIL_N_SAVE_SETTINGS_S16"));
                string serial = "0019-07EA-0000-0000-0000-0191-5678-1234";
                // The product log is written to the work folder. Its name is the date in
                // yyyy-MM-dd form, an underscore and the serial number, whatever culture was
                // active during the click.
                string[] productLog = File.ReadAllLines(Path.Combine(app.WorkDir, DateTime.Now.ToString("yyyy-MM-dd") + "_" + serial + ".log"));
                Assert.Contains("Mark:    Room 101", productLog);
                Assert.Contains("Mark No: 4711", productLog);
                Assert.Contains(" - Sensor module with SW version 1,03, id set to  0 .", productLog);
                Assert.Contains("GIL_N_IDENTIFICATION_S16=4711", productLog);

                app.Click("buttonCheckSlaveBus");
                // The bus report has one CRLF-separated line for each slave found. Empty entries
                // are dropped before the comparison.
                string[] bus = app.Messages.Last().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "Sensor module with SW version 1,03 and id set to  0 found.", "Pressure sensor with SW version 1,1 and id set to 0 found.",
                    "VOC sensor with SW version 1,01 found.", "No slave controllers found" }, bus);

                string labels = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
                // Files already in $HOME/PDF are counted first, so the wait below only counts the
                // files this print adds.
                int printed = Directory.Exists(labels) ? Directory.GetFiles(labels).Length : 0;
                Assert.True(app.Get<Button>("buttonPrintLabel").Enabled);
                app.Click("buttonPrintLabel");
                Assert.Equal("Print label again", app.Get<Button>("buttonPrintLabel").Text);
                // One click of the print button adds two files to the folder. The wait allows up
                // to 20 s for them.
                app.WaitFor(() => Directory.Exists(labels) && Directory.GetFiles(labels).Length == printed + 2, 20000);
            }
        }

        [Fact]
        public void SlaveMode_ReachesTheSlaveThroughTheController_AndUpdatesBoth()
        {
            using (TestApp app = StartAdmin("hmi"))
            {
                Packet.Write(app.Data("URC1 Controller_1_26.sfp"), "0x0191");
                TreeView tree = app.Get<TreeView>("treeDevices");
                app.Get<CheckBox>("checkBoxSlaveMode").Checked = true;
                // With the "hmi" device, slave mode builds a tree with one controller, 0, that has
                // one slave, 2. Reaching that takes up to 20 s.
                app.WaitFor(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count == 1, 20000);
                Assert.Equal(System.Drawing.Color.Green, app.Get<Label>("labelConnected").BackColor);
                Assert.Equal("0 URC1", tree.Nodes[0].Text);
                Assert.Equal("2 URC1", tree.Nodes[0].Nodes[0].Text);

                app.Select("2 URC1");
                Assert.Equal("Selected controller: URC1 Slave number 2", app.Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
                app.Tab("tabService");
                Assert.Equal("2100", app.Get<TextBox>("textBoxTempSpOcc").Text);
                app.Get<RadioButton>("forceHoliday").Checked = true;
                // Writes to slave 2 are sent through controller 0, and the register shows the
                // change.
                Assert.Equal(1, app.ReadDevice("GIL_B_HOLIDAY"));

                app.Tab("tabUpdate");
                ComboBox packets = app.Get<ComboBox>("comboBoxFirmware");
                Label result = app.Get<Label>("labelUpdateResult");
                app.Select("0 URC1");
                packets.SelectedItem = "URC1 Controller_1_26";
                app.Click("updateSoftwarebutton");
                Assert.Equal(new[] { "Updating device with id: 0", "Success", "" }, app.Get<ListBox>("listBoxUpdateLog").Items.Cast<string>());

                // Updating controller 0 drops the connection. The tree and the green label have to
                // come back before the slave can be reached for its own update.
                app.WaitFor(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count == 1 && app.Get<Label>("labelConnected").BackColor == System.Drawing.Color.Green, 20000);
                app.Select("2 URC1");
                packets.SelectedItem = "URC1 Controller_1_26";
                app.Click("updateSoftwarebutton");
                Assert.Equal(new[] { "Updating device with id: 2", "Success", "" }, app.Get<ListBox>("listBoxUpdateLog").Items.Cast<string>());
            }
        }

        [Fact]
        public void ChangeModbusId_WritesTheNewIdAndTheTreeShowsIt()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                System.ComponentModel.CancelEventArgs opening = new System.ComponentModel.CancelEventArgs();
                typeof(ContextMenuStrip).GetMethod("OnOpening", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.Get<ContextMenuStrip>("contextMenuStripTree"), new object[] { opening });
                // With a controller selected, the tree's context menu is allowed to open.
                Assert.False(opening.Cancel);

                // This number is given as the answer when the program asks for the new id.
                app.ModbusIdAnswer = 12;
                app.Click("toolStripMenuItem1");

                Assert.Equal("12 URC1", app.Get<TreeView>("treeDevices").Nodes[0].Text);
                short[] id = new short[1];
                modbusControl.ModbusControl bus = app.Get<modbusControl.ModbusControl>("modbusControl1");
                // Holding register 18 at address 12 now reads 12. Address 1 times out, so the id
                // really moved and was not just renamed in the tree.
                Assert.Equal(WSMBS.Result.SUCCESS, bus.ReadHoldingRegisters(12, 18, 1, id));
                Assert.Equal(12, id[0]);
                Assert.Equal(WSMBS.Result.RESPONSE_TIMEOUT, bus.ReadHoldingRegisters(1, 18, 1, id));
            }
        }

        [Fact]
        public void ImperialUnits_ConvertValuesAndLimits_AndAreWrittenToTheIni()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Get<ComboBox>("comboBoxUnits").SelectedIndex = 1;
                // Switching units writes UNITS=1 to the INI at once, so the choice is kept for
                // later runs.
                Assert.Contains("UNITS=1", File.ReadAllLines(TestApp.Ini));
                Assert.Equal(new[] { "\u00b0F", "CFM", "in wg" }, new[] { "labelSIdeg", "labelSIflow", "labelSIpressure" }.Select(l => app.Get<Label>(l).Text));

                app.Tab("tabStatus");
                // 21,5 °C shows as 21.5*9/5+32 = 70,7 °F. The 45,5 airflow shows as 96 CFM,
                // rounded from about 96.4.
                Assert.Equal("70,7", app.Get<Label>("labelStatusTemp").Text);
                Assert.Equal("96", app.Get<Label>("labelStatusAirflow").Text);
                Assert.Equal("0,05", app.Get<Label>("labelStatusPressure").Text);

                app.Tab("tabService");
                TextBox setpoint = app.Get<TextBox>("textBoxTempSpOcc");
                // The setpoint of 2100 (21,00 °C) shows as 69,8 °F, which is stored in tenths as
                // 698.
                Assert.Equal("698", setpoint.Text);
                setpoint.Text = "900";
                // OnKeyUp is called through reflection so the check runs as it would while typing.
                // 900 lies above the converted range of 590-860 (15-30 °C as 59,0-86,0 °F), so the
                // message appears.
                typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(setpoint, new object[] { new KeyEventArgs(Keys.D0) });
                Assert.Equal("Value out of range. Allowed values are 590 - 860", app.Messages.Last());
            }
        }
    }
}
