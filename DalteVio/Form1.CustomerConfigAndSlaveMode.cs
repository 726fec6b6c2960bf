/*
 * Handles the configuration side of a form that talks over Modbus to a URC controller and its
 * slave units. Most control handlers turn a selection, check state or keystroke into a named
 * register value and pass it to ValueChanged. The customer-configuration button checks the form,
 * loads a .prm profile, writes the scaled register values in stages, then writes a save value and
 * logs the result. Slave mode reconfigures modbusControl1, lets timerConnected watch for a
 * connection and then scans the bus for slave units. The handlers share activeChildRegulator,
 * modbusControl1 and the timers, and the Status tab boxes convert raw register text for display
 * according to GlobalVar.units.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DalteVio;
using Ionic.Zip;
using WSMBS;

namespace DalteVio
{
    public partial class Form1 : Form
    {
        private void comboBoxDO2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo entry is mapped through ListDoutCombo, so the register gets the list's
            // value for that entry rather than the raw index; the sending control goes to
            // ValueChanged along with it.
            short selectedVal = GetComboListVal(sender as ComboBox, ListDoutCombo);
            ValueChanged("GIL_E_DIG_OUT_2_APP_S16", selectedVal, sender);
        }

        private void comboBoxDO3_SelectedIndexChanged(object sender, EventArgs e)
        {
            short selectedVal = GetComboListVal(sender as ComboBox, ListDoutCombo);
            ValueChanged("GIL_E_DIG_OUT_3_APP_S16", selectedVal, sender);
        }

        private void comboBoxAO1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Analog outputs use ListAoutCombo instead of the digital-output list; otherwise the
            // flow matches the DO handlers.
            short selectedVal = GetComboListVal(sender as ComboBox, ListAoutCombo);
            ValueChanged("GIL_E_ANA_OUT_1_APP_S16", selectedVal, sender);
        }

        private void comboBoxAO2_SelectedIndexChanged(object sender, EventArgs e)
        {
            short selectedVal = GetComboListVal(sender as ComboBox, ListAoutCombo);
            ValueChanged("GIL_E_ANA_OUT_2_APP_S16", selectedVal, sender);
        }

        private void comboBoxAO3_SelectedIndexChanged(object sender, EventArgs e)
        {
            short selectedVal = GetComboListVal(sender as ComboBox, ListAoutCombo);
            ValueChanged("GIL_E_ANA_OUT_3_APP_S16", selectedVal, sender);
        }



        /// <summary>
        /// Key filter for value boxes: Enter commits the value through the two-argument
        /// ValueChanged overload and stops there, digits and backspace (0x8) pass, and every other
        /// character is suppressed except as noted below.
        /// </summary>
        private void ValueKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ValueChanged(sender, null);
                return;
            }

            if (char.IsDigit(e.KeyChar) == false)
            {
                if (e.KeyChar != 0x8)
                {
                    e.Handled = true;
                }
            }

            // A minus is rejected by the digit test first and then let through again only when the
            // caret is at position 0, so "-12" can be typed but "1-2" cannot.
            if (e.KeyChar == '-' && (sender as TextBox).SelectionStart == 0)
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Both timers are stopped before the port is closed, so neither can tick against a closed
        /// port while the form shuts down.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (modbusControl1.PortIsOpen())
            {
                timerPollDevice.Stop();
                timerUpdateTab.Stop();
                modbusControl1.Close();
            }
        }

        private void timerUpdateTab_Tick(object sender, EventArgs e)
        {
            // Update information in "Status" tab
            try
            {
                // Status is only refreshed while its tab is showing; any exception from the
                // refresh is swallowed, so a failed read neither stops the timer nor raises a
                // dialog on every tick.
                if(tabControl1.SelectedTab == tabStatus)
                    UpdateStatusTab();

            }
            catch { }

        }


        private void checkBoxManualUpdateSetting_CheckedChanged(object sender, EventArgs e)
        {
            // The labels show the port settings currently held by modbusControl1, and the port is
            // opened if it is closed, presumably so the manual update that follows can use it.
            groupBoxManualUpdateSettings.Visible = (sender as CheckBox).Checked;

            labelComPort.Text = modbusControl1.PortName;
            labelParity.Text = modbusControl1.Parity.ToString();
            labelBaudrate.Text = modbusControl1.BaudRate.ToString();

            if (modbusControl1.PortIsOpen() == false)
                modbusControl1.Open();

            // These three refreshes run after the group visibility changes because
            // ShowSensorModuleSelection and ShowUpdateAll both read
            // checkBoxManualUpdateSetting.Checked.
            FillFirmwareCombo();
            ShowSensorModuleSelection();
            ShowUpdateAll();
        }

        private void buttonWriteCustomerConfig_Click(object sender, EventArgs e)
        {

            // Returns without any message when IsUrcActive reports false.
            if (IsUrcActive() == false)
                return;

            string slaveBusInfo = "";
            // Work continues only on Yes or Abort; slaveBusInfo from this check is written into
            // the product log after a successful save.
            DialogResult dialogResultOK = checkConnected(true, out slaveBusInfo);

            if ((dialogResultOK != DialogResult.Yes) && (dialogResultOK != DialogResult.Abort))
            {
                MessageBox.Show("Check settings and try again");
                return;
            }

            // The wait message is not auto-hidden; HideWaitMessage at the end runs on both the
            // normal and the caught-exception path.
            ShowWaitMessage("Please wait...", false);

            try
            {
                // Every check below runs even after one fails, so all empty fields turn red at
                // once; the flag is only ever set, never cleared.
                bool valueError = false;

                // Loop through all controls checking for input errors
                CheckTextboxEmpty(textBoxIdentificationNumber, ref valueError);
                CheckTextboxEmpty(textBoxKfactorClosed, ref valueError);
                CheckTextboxEmpty(textBoxKfactorOpen, ref valueError);

                CheckTextboxEmpty(textBoxModbId, ref valueError);
                CheckTextboxEmpty(textBoxAirflowMinUnOcc, ref valueError);
                CheckTextboxEmpty(textBoxAirflowMinOcc, ref valueError);
                CheckTextboxEmpty(textBoxAirflowMax, ref valueError);

                CheckComboboxEmpty(comboBoxCO2, ref valueError);
                CheckComboboxEmpty(comboBoxExtTempUse, ref valueError);

                // The profile combo is checked by its text, not its index, because that text
                // becomes the .prm file name below.
                if (comboBoxPrmFiles.Text == "")
                {
                    comboBoxPrmFiles.BackColor = Color.Red;
                    valueError = true;
                }
                else
                {
                    comboBoxPrmFiles.BackColor = SystemColors.Window;
                }

                if (comboBoxControllerType.SelectedIndex == -1)
                {
                    comboBoxControllerType.BackColor = Color.Red;
                    valueError = true;
                }
                else
                {
                    comboBoxControllerType.BackColor = SystemColors.Window;
                    // Index 1 requires a slave id. For any other index the id is defaulted to "1"
                    // when empty, so the later Convert.ToInt16 always has text to parse.
                    if (comboBoxControllerType.SelectedIndex == 1)
                    {
                        if (textBoxSlaveId.Text == "")
                        {
                            textBoxSlaveId.BackColor = Color.Red;
                            valueError = true;
                        }
                        else
                        {
                            textBoxSlaveId.BackColor = SystemColors.Window;
                        }
                    }
                    else
                    {
                        // Master default to 1
                        if (textBoxSlaveId.Text == "")
                        {
                            textBoxSlaveId.Text = "1";
                        }
                    }
                }

                if (valueError)
                {
                    MessageBox.Show("Please fill in missing values", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                { // OK

                    // The profile is loaded into the register set first, so the form values set
                    // afterwards take precedence for the same registers.
                    activeChildRegulator.LoadFromTextFile(dataPath + "\\" + comboBoxPrmFiles.Text + ".prm", true); // Standard IAQ profile

                    activeChildRegulator.modbRegisters.SetIdentification(textBoxIdentification.Text);
                    activeChildRegulator.modbRegisters.SetVal("GIL_N_IDENTIFICATION_S16", Convert.ToInt16(textBoxIdentificationNumber.Text));

                    // No need to check for decimal
                    activeChildRegulator.modbRegisters.SetVal("GIL_K_FLOW_CLOSED_S16", Convert.ToInt16(Convert.ToDecimal(textBoxKfactorClosed.Text) * 100));
                    // K factors are stored in hundredths: "12,34" becomes 1234. Convert.ToDecimal
                    // follows the current culture, and anything above 327.67 overflows Int16 and
                    // throws, which lands in the catch below.
                    activeChildRegulator.modbRegisters.SetVal("GIL_K_FLOW_OPEN_S16", Convert.ToInt16(Convert.ToDecimal(textBoxKfactorOpen.Text) * 100));

                    activeChildRegulator.modbRegisters.SetVal("GIL_N_SLAVE_ID_S16", Convert.ToInt16(textBoxSlaveId.Text));
                    // Airflow values are stored in tenths: 45.5 becomes 455, so the largest value
                    // that fits is 3276.7.
                    activeChildRegulator.modbRegisters.SetVal("GIL_LPS_MIN_UNOCC_S16", Convert.ToInt16(Convert.ToDecimal(textBoxAirflowMinUnOcc.Text) * 10));
                    activeChildRegulator.modbRegisters.SetVal("GIL_LPS_MIN_OCC_S16", Convert.ToInt16(Convert.ToDecimal(textBoxAirflowMinOcc.Text) * 10));
                    activeChildRegulator.modbRegisters.SetVal("GIL_LPS_MAX_S16", Convert.ToInt16(Convert.ToDecimal(textBoxAirflowMax.Text) * 10));

                    activeChildRegulator.modbRegisters.SetVal("GIL_N_BMS_MODBUS_ID_S16", Convert.ToInt16(textBoxModbId.Text));

                    // Combo indexes are written as raw register values, and checkbox states become
                    // 0 or 1.
                    activeChildRegulator.modbRegisters.SetVal("GIL_E_IN3USE_S16", comboBoxCO2.SelectedIndex);
                    activeChildRegulator.modbRegisters.SetVal("GIL_E_VOCUSE_S16", Convert.ToInt16(checkBoxVOC.Checked));
                    activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", comboBoxExtTempUse.SelectedIndex);
                    activeChildRegulator.modbRegisters.SetVal("GIL_E_HEATTYPE_S16", Convert.ToInt16(checkBoxRadiatorheat.Checked));

                    // The first write sends every changed register except controller type.
                    Result writeOK = activeChildRegulator.modbRegisters.WriteChangedRegisters();
                    if (writeOK == Result.SUCCESS)
                    {
                        // Controller type is set and written in a second pass, and only after the
                        // first write succeeded.
                        activeChildRegulator.modbRegisters.SetVal("GIL_E_CONTROLLER_TYPE_S16", comboBoxControllerType.SelectedIndex);
                        writeOK = activeChildRegulator.modbRegisters.WriteChangedRegisters();
                        if (writeOK == Result.SUCCESS)
                        {
                            // if baudarate/parity/stopbits changed, PC is lost.... need to set it up
                            updateControllerCommunicatonSettings(activeChildRegulator);

                            // The new BMS id is stored on the regulator only after both writes
                            // succeeded, so the tree built next shows the id just written.
                            activeChildRegulator.ModbusId = Convert.ToByte(textBoxModbId.Text);

                            // Make a new entry in tree
                            UpdateTree();
                            // DoEvents lets the tree repaint before the 4 second sleep below
                            // blocks the UI thread.
                            Application.DoEvents();

                            // Update "Configuration" tab
                            // First need to wait until all init. values are updated in unit....
                            System.Threading.Thread.Sleep(4000);
                            UpdateConfigTab();


                            // The save value is written on its own; afterwards the register is set
                            // back to 0 in the local set only, with no write following here.
                            activeChildRegulator.modbRegisters.SetVal("GIL_N_SAVE_SETTINGS_S16", 2222);
                            writeOK = activeChildRegulator.modbRegisters.WriteChangedRegisters();
                            if (writeOK == Result.SUCCESS)
                            {
                                activeChildRegulator.modbRegisters.SetVal("GIL_N_SAVE_SETTINGS_S16", 0);

                                // The log, label printing and moving of the used profile file
                                // happen only after all three writes succeeded.
                                SaveProductLogFile(slaveBusInfo);
                                buttonPrintLabel.Text = "Print label";
                                buttonPrintLabel.Enabled = true;
                                moveUsedFile(lastUsedTypeRoomFile);
                            }
                        }
                    }

                    // writeOK holds the latest result, so this one message covers a failure at any
                    // of the three write stages.
                    if (writeOK != Result.SUCCESS)
                        MessageBox.Show("Write to register failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception message)
            {
                // Parse errors, Int16 overflow and file errors from the steps above all end here.
                MessageBox.Show("Something went wrong\n" + message.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            HideWaitMessage();
        }
        /// <summary>
        /// Reads parity, stop bits and baud rate from the registers and compares them with the open
        /// port. If any of them differs, the regulator takes the new values, SetComParameters
        /// applies them, and the port is closed, given 1.5 s and reopened. Example: a baud register
        /// of 1 against a port at 38400 gives 19200 and a reconnect.
        /// </summary>
        private void updateControllerCommunicatonSettings(Regulator actualReg)
        {
            Parity parity;
            parity = getParityFromVal(actualReg.modbRegisters.GetVal("GIL_E_BMS_PARITY_S16"));
            Int16 stopBits = activeChildRegulator.modbRegisters.GetVal("GIL_N_BMS_STOPBITS_S16");

            int baudrate = getBaudrateFromVal(actualReg.modbRegisters.GetVal("GIL_E_BMS_BAUDRATE_S16"));

            // if baudarate/parity/stopbits changed, PC is lost.... need to set it up
            if ((modbusControl1.Parity != parity) || (modbusControl1.StopBits != stopBits) || (modbusControl1.BaudRate != baudrate))
            {
                // Update current settings as well....
                actualReg.Parity = parity;
                actualReg.Stopbits = stopBits;
                actualReg.Baudrate = baudrate;

                SetComParameters(actualReg);

                modbusControl1.Close();
                System.Threading.Thread.Sleep(1500);
                modbusControl1.Open();
            }
        }

        /// <summary>
        /// 0 gives 9600 and 1 gives 19200; every other value, negatives included, falls to 38400.
        /// </summary>
        private int getBaudrateFromVal(Int16 baudVal)
        {
            int baudrate;
            switch (baudVal)
            {
                case 0:
                    baudrate = 9600;
                    break;
                case 1:
                    baudrate = 19200;
                    break;
                default:
                    baudrate = 38400;
                    break;
            }
            return baudrate;
        }
        /// <summary>
        /// 0 gives Even and 1 gives Odd; every other value gives None.
        /// </summary>
        private Parity getParityFromVal(Int16 parityVal)
        {
            Parity parity;

            switch (parityVal)
            {
                case 0:
                    parity = Parity.Even;
                    break;
                case 1:
                    parity = Parity.Odd;
                    break;
                default:
                    parity = Parity.None;
                    break;
            }
            return parity;
        }


        /// <summary>
        /// Marks an unselected combo red and sets the flag. A valid combo is reset to the window
        /// color but the flag is left alone, so an earlier true survives.
        /// </summary>
        private void CheckComboboxEmpty(ComboBox cBox, ref bool valErr)
        {
            if (cBox.SelectedIndex == -1)
            {
                cBox.BackColor = Color.Red;
                valErr = true;
            }
            else
            {
                cBox.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Same rule as CheckComboboxEmpty, with empty text as the failure; whitespace counts as
        /// filled.
        /// </summary>
        private void CheckTextboxEmpty(TextBox tBox, ref bool valErr)
        {
            if (tBox.Text == "")
            {
                tBox.BackColor = Color.Red;
                valErr = true;
            }
            else
            {
                tBox.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// The file name is the date plus serial, so a second write of the same unit on the same
        /// day overwrites the earlier log.
        /// </summary>
        private void SaveProductLogFile(string slaveBusInfo)
        {
            // The serial is read once and used for both the file name and the header.
            string serialStr = activeChildRegulator.modbRegisters.GetSerialString(true);
            string tempFileDate;
            string tmpFilePath;

            tempFileDate = DateTime.Now.ToString("yyyy-MM-dd");

            // The name is the year-month-day date, an underscore, the serial and ".log".
            tmpFilePath = tempFileDate + "_" + serialStr + ".log";

            // This StreamWriter constructor truncates an existing file instead of appending to it.
            StreamWriter wFile = new StreamWriter(logPath + "/" + tmpFilePath);
            wFile.WriteLine("================================================================================");
            wFile.WriteLine("Date:    " + DateTime.Now.ToString());
            wFile.WriteLine("Mark:    " + activeChildRegulator.modbRegisters.GetIdentificationString(true).Trim());
            wFile.WriteLine("Mark No: " + textBoxIdentificationNumber.Text);
            wFile.WriteLine("Serial:  " + serialStr);
            wFile.WriteLine("================================================================================");
            wFile.WriteLine(slaveBusInfo);
            wFile.WriteLine("================================================================================");
            // The full register dump follows the header block and the slave-bus text.
            activeChildRegulator.modbRegisters.WriteToTextFile(wFile);

            wFile.Close();
        }

        /// <summary>
        /// Same filter as ValueKeyPress without the Enter handling, so Enter is suppressed here as
        /// a non-digit.
        /// </summary>
        private void KeyPressInteger(object sender, KeyPressEventArgs e)
        {


            if (char.IsDigit(e.KeyChar) == false)
            {
                if (e.KeyChar != 0x8)
                {
                    e.Handled = true;
                }
            }

            if (e.KeyChar == '-' && (sender as TextBox).SelectionStart == 0)
            {
                e.Handled = false;
            }

        }
        /// <summary>
        /// Comma is the only decimal mark accepted; a period is suppressed, and the number of
        /// commas is not limited.
        /// </summary>
        private void KeyPressDecimal(object sender, KeyPressEventArgs e)
        {
            // Must allow comma....
            if (char.IsDigit(e.KeyChar) == false)
            {
                if (e.KeyChar != 0x8 && e.KeyChar != ',')
                {
                    e.Handled = true;
                }
            }

            if (e.KeyChar == '-' && (sender as TextBox).SelectionStart == 0)
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Index 0 disables the slave id box and index 1 enables it; any other index leaves it as
        /// it was.
        /// </summary>
        private void comboBoxControllerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Master
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                textBoxSlaveId.Enabled = false;
            }
            else if ((sender as ComboBox).SelectedIndex == 1)
            {
                textBoxSlaveId.Enabled = true;
            }

        }

        private void comboBoxIN1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index goes straight to the register, unlike the DO/AO combos, which map it
            // through a list.
            ValueChanged("GIL_E_IN1USE_S16", (sender as ComboBox).SelectedIndex, sender);
        }
        private void comboBoxIN3_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_E_IN3USE_S16", (sender as ComboBox).SelectedIndex, sender);
        }
        private void comboBoxIN4_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_E_IN4USE_S16", (sender as ComboBox).SelectedIndex, sender);
        }
        private void comboBoxOccMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_E_OCC_MODE_S16", (sender as ComboBox).SelectedIndex, sender);
        }

        /// <summary>
        /// Each control's Tag holds the register name for the range check. Text that does not
        /// parse, such as an empty box or a lone "-", throws and is swallowed, so half-typed input
        /// shows no popup.
        /// </summary>
        private void KeyUp_checkMinMax(object sender, KeyEventArgs e)
        {
            // Ignore "Return" because we want to search..
            if (e.KeyCode == Keys.Return)
                return;

            if (IsUrcActive() == false)
                return;

            try
            {
                if (activeChildRegulator.modbRegisters.IsInRange((string)(sender as Control).Tag, Convert.ToInt32((sender as Control).Text)) == false)
                {
                    string messageInfo;

                    messageInfo = "Value out of range. Allowed values are " + activeChildRegulator.modbRegisters.GetAllowedRange((string)(sender as Control).Tag);

                    MessageBox.Show(messageInfo, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch { }

        }
        /// <summary>
        /// Decimal variant: the text is scaled by 100 before the check, so "1,5" is checked as 150,
        /// and the same factor 100 is passed to GetAllowedRange for the message.
        /// </summary>
        private void KeyUp_checkMinMaxDec(object sender, KeyEventArgs e)
        {
            // Ignore "Return" because we want to search..
            if (e.KeyCode == Keys.Return)
                return;

            if (IsUrcActive() == false)
                return;

            try
            {
                if (activeChildRegulator.modbRegisters.IsInRange((string)(sender as Control).Tag, Convert.ToInt32(Convert.ToDecimal((sender as Control).Text) * 100)) == false)
                {
                    string messageInfo;

                    messageInfo = "Value out of range. Allowed values are " + activeChildRegulator.modbRegisters.GetAllowedRange((string)(sender as Control).Tag, 100);

                    MessageBox.Show(messageInfo, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch { }

        }
        private void button9_Click(object sender, EventArgs e)
        {
            // Shows the serial string from the active regulator's register set.
            MessageBox.Show(activeChildRegulator.modbRegisters.GetSerialString(true));
        }


        /// <summary>
        /// Reads column 1 of the entered row; an empty cell gives null in dgRowVal.
        /// </summary>
        private void dataGridView1_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Safe filename to a global variable

            dgRowVal = (String)dataGridView1.Rows[e.RowIndex].Cells[1].Value;



        }
        private void inputPass_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter in the password box runs the login handler with a null sender.
                loginButton_Click(null, e);
            }

        }

        private void buttonPrinterSettings_Click(object sender, EventArgs e)
        {
            printDialog1.ShowDialog();
        }
        private void checkBoxUpdateModbForw_CheckedChanged(object sender, EventArgs e)
        {
            // The firmware list is rebuilt whenever this checkbox changes.
            FillFirmwareCombo();
        }

        private void comboBoxFirmware_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both visibility rules depend on the firmware text, so both are re-evaluated.
            ShowSensorModuleSelection();
            ShowUpdateAll();
        }
        /// <summary>
        /// Update-all is visible only outside slave mode, with "URC1 Controller" firmware, and with
        /// manual settings off; the box is unchecked on every call. The slaves button needs
        /// update-all visible and controller type 0, and because &amp;&amp; short-circuits, ReadVal
        /// runs only when visible is true.
        /// </summary>
        private void ShowUpdateAll()
        {
            bool visible = false;
            if (checkBoxSlaveMode.Checked)
            {
                visible = false;
            }
            else if (comboBoxFirmware.Text.Contains("URC1 Controller") && (checkBoxManualUpdateSetting.Checked == false))
            {
                visible = true;
            }
            checkBoxUpdateAll.Checked = false;
            checkBoxUpdateAll.Visible = visible;

            if (visible && activeChildRegulator.modbRegisters.ReadVal("GIL_E_CONTROLLER_TYPE_S16") == 0) // If type is Master, show updateSlaves button 
            {
                buttonUpdateSlaves.Visible = true;
            }
            else
            {
                buttonUpdateSlaves.Visible = false;
            }
        }
        /// <summary>
        /// The sensor number picker is shown only for "URC1 Sensor module" firmware with manual
        /// settings off.
        /// </summary>
        private void ShowSensorModuleSelection()
        {
            bool visible = false;
            if (comboBoxFirmware.Text.Contains("URC1 Sensor module") && (checkBoxManualUpdateSetting.Checked == false))
            {
                visible = true;
            }
            labelSensorNr.Visible = visible;
            numericUpDownSensorNr.Visible = visible;
        }

        /// <summary>
        /// Turning slave mode on needs a COM port. The port is closed, given 1.5 s, switched to
        /// slave mode at fixed settings (38400, no parity, 1 stop bit, 300 ms timeout) and
        /// reopened, and timerConnected then watches for a connection. Turning it off returns to
        /// master mode with a 100 ms timeout and restores the controls.
        /// </summary>
        private void checkBoxSlaveMode_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSlaveMode.Checked)
            {
                // With no port selected the handler warns and unchecks the box, which runs this
                // handler again through the off branch.
                if ((selectComport.SelectedIndex) > -1)
                {
                    if (modbusControl1.PortIsOpen())
                    {
                        modbusControl1.Close();
                        System.Threading.Thread.Sleep(1500);
                    }

                    modbusControl1.Mode = Mode.Slave;
                    modbusControl1.HmiSlave = true;
                    // The UI combos and the control are set to the same values so the display
                    // matches the port.
                    this.selectBaudrate.Text = "38400";
                    modbusControl1.BaudRate = 38400;
                    this.selectParity.Text = "None";
                    modbusControl1.Parity = Parity.None;
                    modbusControl1.StopBits = 1;
                    modbusControl1.ResponseTimeout = 300;

                    UpdateLatestFiles();

                    // The regulator is rebuilt with the same fixed settings just given to the
                    // port.
                    MakeUrcRegulator(0, 38400, modbusControl1.Parity, 1);


                    labelConnected.BackColor = System.Drawing.Color.Red;
                    // The tree shrinks by the status label's height plus 5 to make room for it;
                    // the off branch restores 510.
                    treeDevices.Height = 510 - (labelConnected.Height) - 5;


                    selectComport.Enabled = false;

                    modbusControl1.Open();

                    // A 0.5 s pause after opening the port comes before the connection timer
                    // starts.
                    System.Threading.Thread.Sleep(500);

                    timerConnected.Enabled = true;
                    labelConnected.Visible = true;
                }
                else
                {
                    MessageBox.Show("Select comport", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    checkBoxSlaveMode.Checked = false;
                }
            }
            else
            {
                labelConnected.Visible = false;
                timerConnected.Enabled = false;
                modbusControl1.Close();
                modbusControl1.HmiSlave = false;
                modbusControl1.Mode = Mode.Master;
                modbusControl1.ResponseTimeout = 100;

                checkBoxSlaveMode.BackColor = System.Drawing.SystemColors.Window;
                treeDevices.Height = 510;

                selectComport.Enabled = true;

            }

            // These lines run for both branches, so the search and manual serial controls follow
            // the slave mode state; the software update button is enabled either way.
            selectBaudrate.Enabled = (checkBoxSlaveMode.Checked == false);
            selectParity.Enabled = (checkBoxSlaveMode.Checked == false);

            SearchButton.Enabled = (checkBoxSlaveMode.Checked == false);
            stopSearch.Enabled = (checkBoxSlaveMode.Checked == false);
            checkBoxStatusTabUpdate.Visible = (checkBoxSlaveMode.Checked == false);
            updateSoftwarebutton.Enabled = true;

            buttonCheckSlaveBus.Visible = (checkBoxSlaveMode.Checked == false);
        }

        /// <summary>
        /// A green label works as a once-per-connection flag: the setup below runs only on the
        /// change from red to green. A disconnect turns the label red again, so the next connection
        /// repeats it.
        /// </summary>
        private void timerConnected_Tick(object sender, EventArgs e)
        {
            if (modbusControl1.SlaveConnected())
            {
                if (labelConnected.BackColor != System.Drawing.Color.Green)
                {
                    labelConnected.BackColor = System.Drawing.Color.Green;
                    Int16 swVersion = activeChildRegulator.modbRegisters.ReadVal("GIL_N_SW_REV_S16");
                    string actualUrcFile = GetCsvFile(activeChildRegulator.RegulatorName, swVersion);
                    // The register set is rebuilt only when the software revision maps to a
                    // different CSV file than latestUrcCsvFile.
                    if (actualUrcFile.Equals(latestUrcCsvFile) == false)
                    {
                        activeChildRegulator.modbRegisters = new CmodbusRegisters(actualUrcFile, modbusControl1, activeChildRegulator, this);
                    }

                    // Immdiatly start to search for slaves....
                    SearchForSlaves();
                    updateSoftwarebutton.Enabled = true;
                }
            }
            else
            {
                if (labelConnected.BackColor != System.Drawing.Color.Red)
                    labelConnected.BackColor = System.Drawing.Color.Red;
            }
        }
        /// <summary>
        /// Rebuilds the root regulator and then lists the devices on the bus, with up to 5 tries.
        /// Each address from 1 to 9 is read, with up to 5 tries per read, and is added as a slave
        /// child only if its registers match the three expected values below.
        /// </summary>
        private void SearchForSlaves()
        {
            ShowWaitMessage("Searching for slaves...", false);

            // Set modbusIFspecific
            MakeUrcRegulator(0, 38400, modbusControl1.Parity, 1);

            short[] holdingRegs = new short[20];
            short[] inputRegs = new short[20];
            listBox1.Items.Clear();

            Regulator newRegulator;
            Result res;

            // Try find slaves
            byte[] listOfDevices = new byte[50];
            int nrDevicesFound;
            Int32 tryCounter = 0;
            do
            {
                res = modbusControl1.GetDevicesOnBus(listOfDevices, out nrDevicesFound);
                tryCounter++;
            } while ((res != Result.SUCCESS) && (tryCounter < 5));

            // Loop through detected devices.....
            for (byte i = 0; i < nrDevicesFound; i++)
            {
                if ((listOfDevices[i] >= 1) && (listOfDevices[i] <= 9)) //1-9 used by CO2 Modules 
                {
                    // The first elements are zeroed before reading so that a failed read cannot
                    // leave the previous device's values and pass the check.
                    inputRegs[0] = 0;
                    holdingRegs[0] = 0;

                    tryCounter = 0;
                    do
                    {
                        // Reads 8 holding registers starting at address 17, so holdingRegs[7] is
                        // the last one read.
                        res = modbusControl1.ReadHoldingRegisters(listOfDevices[i], 17, 8, holdingRegs);
                        tryCounter++;
                    } while ((res != Result.SUCCESS) && (tryCounter < 5));

                    tryCounter = 0;
                    do
                    {
                        res = modbusControl1.ReadInputRegisters(listOfDevices[i], 0, 5, inputRegs);
                        tryCounter++;
                    } while ((res != Result.SUCCESS) && (tryCounter < 5));

                    // A device is accepted only when input register 0 is 19, the first holding
                    // register is 15 and the eighth is 1.
                    if ((inputRegs[0] == 19) && (holdingRegs[0] == 15) && (holdingRegs[7] == 1)) 
                    {
                        // The child is created with the fixed slave-mode settings (38400, 1 stop
                        // bit) and the port's current parity; its register list comes from the CSV
                        // chosen by its name and software version.
                        newRegulator = result_Regulator[0].AddChild(listOfDevices[i], inputRegs[0], holdingRegs[0], inputRegs[2], modbusControl1.PortName, 38400, modbusControl1.Parity, 1, 0);
                        newRegulator.CreateModbusList(GetCsvFile(newRegulator.RegulatorName, newRegulator.SwVersion), modbusControl1);

                        listBox1.Items.Add("URC1 slave " + listOfDevices[i].ToString() + " found.");


                        // Make a new entry in tree
                        UpdateTree();
                        Application.DoEvents();
                    }

                }
            }

            HideWaitMessage();
        }

        private void checkBoxStatusTabUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // The Status tab refresh runs only while this box is checked.
            if ((sender as CheckBox).Checked)
                timerUpdateTab.Start();
            else
                timerUpdateTab.Stop();
        }

        private void textBoxStatusTemp_TextChanged(object sender, EventArgs e)
        {
            decimal tmpVal;

            // With units 0 the raw value is in hundredths, otherwise in tenths. Math.Round rounds
            // half to even, so 2125 with units 0 gives 21.25 and shows 21.2.
            if (GlobalVar.units == 0)
            {
                tmpVal = Convert.ToDecimal(textBoxStatusTemp.Text) / 100;
                labelStatusTemp.Text = Convert.ToString(Math.Round(tmpVal, 1));
            }
            else
            {
                tmpVal = Convert.ToDecimal(textBoxStatusTemp.Text) / 10;
                labelStatusTemp.Text = Convert.ToString(Math.Round(tmpVal, 1));
            }
        }

        private void checkBoxUpdateAll_CheckedChanged(object sender, EventArgs e)
        {
            listBoxUpdateLog.Items.Clear();
            // The log is cleared on every toggle, so turning update-all on always starts with an
            // empty list.
            listBoxUpdateLog.Visible = checkBoxUpdateAll.Checked;
        }


        private void textBoxStatusPressure_TextChanged(object sender, EventArgs e)
        {
            decimal tmpVal;

            // With units 0 the value is divided by 10 and shown with one decimal; otherwise it is
            // divided by 1000 with two, so 1234 shows 1.23.
            if (GlobalVar.units == 0)
            {
                tmpVal = Convert.ToDecimal(textBoxStatusPressure.Text) / 10;
                labelStatusPressure.Text = Convert.ToString(Math.Round(tmpVal, 1));
            }
            else
            {
                tmpVal = Convert.ToDecimal(textBoxStatusPressure.Text) / 1000;
                labelStatusPressure.Text = Convert.ToString(Math.Round(tmpVal, 2));
            }
        }

        private void textBoxStatusAirflow_TextChanged(object sender, EventArgs e)
        {
            // Only units 0 scales the airflow (455 shows 45.5); otherwise the raw text is copied
            // as it is.
            if (GlobalVar.units == 0)
            {
                decimal tmpVal = Convert.ToDecimal(textBoxStatusAirflow.Text) / 10;
                labelStatusAirflow.Text = Convert.ToString(Math.Round(tmpVal, 1));
            }
            else
            {
                labelStatusAirflow.Text = textBoxStatusAirflow.Text;
            }
        }

        private void comboBoxPrmFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The file name is remembered with its extension because moveUsedFile uses it after a
            // successful write.
            lastUsedTypeRoomFile = comboBoxPrmFiles.Text + ".prm";
            UpdateCustomerSettingsFromFile(Path.Combine(dataPath, lastUsedTypeRoomFile));
        }

        private void UpdateCustomerSettingsFromFile(string file)
        {
            // The form fields are filled line by line from the file; a missing file shows an error
            // and leaves the fields unchanged.
            if (File.Exists(file))
            {
                StreamReader textFile = new System.IO.StreamReader(file);

                string currLine;
                while ((currLine = textFile.ReadLine()) != null)
                {
                    CustomerSettingsFileRow(currLine);
                }
                textFile.Close();
            }
            else
            {
                MessageBox.Show("Error reading file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CustomerSettingsFileRow(String line)
        {
            // The key is the text before the first '=' and the value is the second piece, so
            // anything after a second '=' is dropped. Unknown keys and blank lines match no case
            // and are ignored.
            String[] listWords = line.Split(new Char[] { '=' });
            switch (listWords[0])
            {
                case "GIL_ASCII_NAME":
                    textBoxIdentification.Text = listWords[1];
                    break;

                case "GIL_N_IDENTIFICATION_S16":
                    textBoxIdentificationNumber.Text = listWords[1];
                    break;

                case "GIL_E_CONTROLLER_TYPE_S16":
                    try
                    {
                        // A bad or out-of-range index throws and is swallowed, which leaves the
                        // current selection in place.
                        comboBoxControllerType.SelectedIndex = Convert.ToInt32(listWords[1]);
                    }
                    catch { }
                    break;

                case "GIL_N_SLAVE_ID_S16":
                    textBoxSlaveId.Text = listWords[1];
                    break;

                case "GIL_E_IN3USE_S16":
                    try
                    {
                        comboBoxCO2.SelectedIndex = Convert.ToInt32(listWords[1]);
                    }
                    catch { }
                    break;

                case "GIL_E_VOCUSE_S16":
                    // Only the exact text "1" checks the box; any other value unchecks it.
                    if (listWords[1].Equals("1"))
                        checkBoxVOC.Checked = true;
                    else
                        checkBoxVOC.Checked = false;
                    break;

                case "GIL_E_IN1USE_S16":
                    try
                    {
                        comboBoxExtTempUse.SelectedIndex = Convert.ToInt32(listWords[1]);
                    }
                    catch { }
                    break;

                case "GIL_K_FLOW_CLOSED_S16":
                    // This is the reverse of the write scaling: 1234 becomes "12.34", with the
                    // decimal mark taken from the current culture.
                    textBoxKfactorClosed.Text = Convert.ToString(Convert.ToDecimal(listWords[1]) / 100);
                    break;

                case "GIL_K_FLOW_OPEN_S16":
                    textBoxKfactorOpen.Text = Convert.ToString(Convert.ToDecimal(listWords[1]) / 100);
                    break;

                case "GIL_LPS_MIN_UNOCC_S16":
                    // Tenths back to the display value: 455 becomes "45.5".
                    textBoxAirflowMinUnOcc.Text = Convert.ToString(Convert.ToDecimal(listWords[1]) / 10);
                    break;

                case "GIL_LPS_MIN_OCC_S16":
                    textBoxAirflowMinOcc.Text = Convert.ToString(Convert.ToDecimal(listWords[1]) / 10);
                    break;

                case "GIL_LPS_MAX_S16":
                    textBoxAirflowMax.Text = Convert.ToString(Convert.ToDecimal(listWords[1]) / 10);
                    break;

                case "GIL_E_HEATTYPE_S16":
                    if (listWords[1].Equals("1"))
                        checkBoxRadiatorheat.Checked = true;
                    else
                        checkBoxRadiatorheat.Checked = false;
                    break;

                case "GIL_N_BMS_MODBUS_ID_S16":
                    textBoxModbId.Text = listWords[1];
                    break;


            }
        }

        //! Demand Control packet and zero calibration.

        private void checkBoxValveSTOP_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state is sent as 0 or 1.
            ValueChanged("GIL_B_VALVE_STOP", Convert.ToInt32((sender as CheckBox).Checked), sender);
        }
        private void checkBoxZeroCal_CheckedChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_B_ZERO_CAL_DEMAND", Convert.ToInt32((sender as CheckBox).Checked), sender);
        }


        /// <summary>
        /// The auto-hide timer is stopped first so that an earlier auto-hide cannot close this
        /// message; it is started again only when autohide is set.
        /// </summary>
        public void ShowWaitMessage(string txt, bool autohide)
        {
            timerAutoHide.Stop();

            if (autohide)
            {
                timerAutoHide.Start();
            }

            progressBar1.Visible = false;

            labelWait.Text = txt;
            // The label's top is half the form height minus the label height, so it sits just
            // above the center; horizontally it is centered.
            labelWait.Top = (this.Height / 2) - labelWait.Height;
            labelWait.Left = (this.Width / 2) - (labelWait.Width / 2);
            labelWait.Visible = true;
            // DoEvents paints the label before the caller starts blocking work on the UI thread.
            Application.DoEvents();
        }

        public void HideWaitMessage()
        {
            labelWait.Visible = false;
        }

        private void timerAutoHide_Tick(object sender, EventArgs e)
        {
            // This is a one-shot hide: the timer stops itself after the first tick.
            labelWait.Visible = false;
            timerAutoHide.Stop();
        }

        private void buttonWriteToFile_Click(object sender, EventArgs e)
        {
            SaveRegistersToFile();
        }

    }
}
