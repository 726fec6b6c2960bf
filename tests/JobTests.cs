using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each job of the program run as a user runs it, against the device stand-in.
    /// </summary>
    [Collection("Forms")]
    public class JobTests
    {
        const string ADMIN_PASSWORD = "<ADMIN_PASSWORD>";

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
            app.When(() => app.Log.Any(line => line.StartsWith("Controller with MBid: " + id + " has been found.")), () => app.Click("stopSearch"));
            app.Click("SearchButton");
        }

        [Fact]
        public void Search_FindsTheControllersAndTheChildOfTheZoneController()
        {
            using (TestApp app = StartAdmin())
            {
                SearchUntil(app, 3);

                Assert.Contains("Controller with MBid: 1 has been found. Controller is identified as URC1 and has SW: 1,25", app.Log);
                Assert.Contains("Controller with MBid: 10 has been found. Controller is identified as D1D2 and has SW: 2,65", app.Log);
                Assert.Contains("Zone product with Modbus ID: 10 have the following underlying controllers", app.Log);
                Assert.Equal("Search complete", app.Log[app.Log.Length - 2]);
                TreeNodeCollection tree = app.Get<TreeView>("treeDevices").Nodes;
                Assert.Equal(new[] { "1 URC1", "10 D1D2" }, tree.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("3 URC1", tree[1].Nodes.Cast<TreeNode>().Single().Text);

                string logFile = Path.Combine(app.WorkDir, "search.txt");
                app.AnswerFileDialog("saveFileDialog1", logFile);
                app.Click("saveResultbutton");
                Assert.Equal(app.Log, File.ReadAllLines(logFile));

                app.Click("clearButton");
                Assert.Empty(app.Log);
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
                Assert.Equal("1", app.Get<Label>("labelModbId2").Text);

                app.Select("3 URC1");
                Assert.Equal("Selected controller: URC1 with Modbus ID 3", status.Text);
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
            using (TestApp app = StartAdmin("GIL_B_ALARM_3=1", "GIL_B_CONDENSATION_S16=1"))
            {
                SearchUntil(app, 1);
                app.Select("1 URC1");
                app.Tab("tabStatus");
                app.Click("readStatus");

                Assert.Equal("21,5", app.Get<Label>("labelStatusTemp").Text);
                Assert.Equal("45,5", app.Get<Label>("labelStatusAirflow").Text);
                Assert.Equal("25", app.Get<Label>("labelCoolingDemand").Text);
                Assert.Equal(new object[] { "3\tDamper motor fault" }, app.Get<ListBox>("listBoxAlarm").Items.Cast<object>());
                Assert.Equal("Off", app.Get<Label>("commInd").Text);
                Assert.Equal("Yes", app.Get<Label>("condInd").Text);
                Assert.Equal("Occupied", app.Get<Label>("labelDeviceState").Text);
                Assert.Equal("1", app.Get<Label>("labelOcc").Text);

                ListBox alarms = app.Get<ListBox>("listBoxAlarm");
                app.Get<CheckBox>("checkBoxStatusTabUpdate").Checked = true;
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

                app.Get<RadioButton>("commMaxFlow").Checked = true;
                app.Get<RadioButton>("openCoolVale").Checked = true;
                app.Get<RadioButton>("forceHoliday").Checked = true;
                app.Get<CheckBox>("checkBoxValveSTOP").Checked = true;

                Assert.Equal(0x0103, app.ReadDevice("GIL_E_COMMISSIONINGMODE_S16"));
                Assert.Equal(1, app.ReadDevice("GIL_B_HOLIDAY"));
                Assert.Equal(1, app.ReadDevice("GIL_B_VALVE_STOP"));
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

                output1.SelectedIndex = 1;
                app.Get<ComboBox>("comboBoxIN1").SelectedIndex = 2;
                Assert.Equal(1, app.ReadDevice("GIL_E_DIG_OUT_1_APP_S16"));
                Assert.Equal(2, app.ReadDevice("GIL_E_IN1USE_S16"));

                NumericUpDown roomType = app.Get<NumericUpDown>("UpDownType_room_select");
                PictureBox picture = app.Get<PictureBox>("pictureBox1");
                roomType.Value = 2;
                Assert.NotNull(picture.Image);
                app.Click("buttonSetTypeRoom");
                Assert.Equal(14, app.ReadDevice("GIL_E_DIG_OUT_3_APP_S16"));
                Assert.Equal(0, app.ReadDevice("GIL_E_IN1USE_S16"));

                string typeRoom3 = app.Data("Type_room_3.prm");
                app.AnswerFileDialog("saveFileDialog1", typeRoom3);
                app.Click("buttonSaveAsTypeRoom");
                Assert.Contains("GIL_E_DIG_OUT_3_APP_S16=14", File.ReadAllLines(typeRoom3));
                Assert.Contains("Type_room_3", app.Get<ComboBox>("comboBoxPrmFiles").Items.Cast<string>());

                // With its file present, room type 3 is written from the file, not from the preset.
                File.WriteAllText(typeRoom3, File.ReadAllText(typeRoom3).Replace("GIL_E_DIG_OUT_2_APP_S16=0", "GIL_E_DIG_OUT_2_APP_S16=4"));
                System.Drawing.Image previous = picture.Image;
                roomType.Value = 3;
                Assert.NotSame(previous, picture.Image);
                app.Click("buttonSetTypeRoom");
                Assert.Equal(4, app.ReadDevice("GIL_E_DIG_OUT_2_APP_S16"));

                string parameters = Path.Combine(app.WorkDir, "occupancy.prm");
                File.WriteAllText(parameters, "GIL_E_OCC_MODE_S16=2\n");
                app.AnswerFileDialog("openFileDialog1", parameters);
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
                app.Get<CheckBox>("checkBoxCoils").Checked = false;
                app.Get<CheckBox>("checkBoxInputs").Checked = false;
                app.Click("button2");

                DataGridView grid = app.Get<DataGridView>("dataGridView1");
                DataGridViewRow[] rows = grid.Rows.Cast<DataGridViewRow>().ToArray();
                Assert.All(rows, r => Assert.Matches("^[34]x", (string)r.Cells[0].Value));
                Assert.Equal("125", (string)rows.Single(r => (string)r.Cells[6].Value == "GIL_N_SW_REV_S16").Cells[1].Value);

                DataGridViewRow setpoint = rows.Single(r => (string)r.Cells[6].Value == "GIL_N_TEMP_SP_OCC_S16");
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
                Assert.Equal("Value out of range. Allowed values are 1500 - 3000", app.Messages.Last());
                Assert.Equal("2200", setpoint.Cells[1].Value);
                Assert.Equal(2200, app.ReadDevice("GIL_N_TEMP_SP_OCC_S16"));

                string serial = "0019-07EA-0000-0000-0000-0191-5678-1234";
                string logFile = Path.Combine(app.WorkDir, "parameters.txt");
                app.AnswerFileDialog("saveFileDialog2", logFile);
                app.Click("buttonWriteToFile");
                string[] log = File.ReadAllLines(logFile);
                Assert.Contains("PARAMETER SETTINGS", log);
                Assert.Contains("Serial number: " + serial, log);
                Assert.Contains("GIL_N_TEMP_SP_OCC_S16=2200", log);

                app.Click("button9");
                Assert.Equal(serial, app.Messages.Last());
            }
        }
    }
}
