/*
 * Drives the tabs of the main form for a Modbus-connected controller. Choosing a node in the
 * device tree calls SelectDevice, which sets activeChildRegulator, the Modbus ids and the port
 * settings that the status, configuration, register and label tabs then read from. Those tabs
 * refresh the regulator's in-memory register set and copy values into controls, while combo and
 * grid edits go back through ValueChanged. Firmware can be downloaded by hand, to every matching
 * device, or automatically by the poll timer, and files are fetched over FTP into dataPath. The
 * shared fields, such as activeChildRegulator, MBid, updating and deviceConnected, link these
 * handlers together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using WSMBS;
using System.Reflection;
using Ionic.Zip;

namespace DalteVio
{
    public partial class Form1 : Form
    {
        #region Status tab

        /// <summary>
        /// Refreshes every register of the active child regulator and copies the values into the
        /// status tab. If there is no active device, or the refresh fails, it clears
        /// checkBoxStatusTabUpdate so that periodic status updates stop. In slave mode it returns
        /// without clearing the box when the slave link is down.
        /// </summary>
        private void UpdateStatusTab()
        {
            // Only update the states if the device has modbus registers (are active modbus device)
            if (!IsUrcActive())
            {
                checkBoxStatusTabUpdate.Checked = false;
                return;
            }
            if (checkBoxSlaveMode.Checked && !modbusControl1.SlaveConnected())
                return;

            // Updates the modbus registers between the active device and the "in memory" registers in the dll.
            if (activeChildRegulator.modbRegisters.RefreshAll() != Result.SUCCESS)
            {
                checkBoxStatusTabUpdate.Checked = false;
                return;
            }

            // Update the active alarm list
            UpdateActiveAlarms();

            // Update the textboxes
            UpdateTabControllers(tabStatus);

            // Update the Comm indicator
            short commIndicator = activeChildRegulator.modbRegisters.GetVal("GIL_E_COMMISSIONINGMODE_S16");
            // The software revision decides how the commissioning register is read. Below revision
            // 116 it holds a single enumerated value; from 116 on it is split into two bytes.
            short SwRev = activeChildRegulator.modbRegisters.GetVal("GIL_N_SW_REV_S16");
            if (SwRev < 116)
            {
                // Old encoding: each value 0 to 6 maps to one text. Any other value leaves commInd
                // showing its previous text.
                switch (commIndicator)
                {
                    case 0:
                        commInd.Text = "Off";
                        break;
                    case 1:
                        commInd.Text = "Min airflow Holiday";
                        break;
                    case 2:
                        commInd.Text = "Min airflow Unoccupancy";
                        break;
                    case 3:
                        commInd.Text = "Min airflow Occupancy";
                        break;
                    case 4:
                        commInd.Text = "Max airflow";
                        break;
                    case 5:
                        commInd.Text = "Cooling valve open";
                        break;
                    case 6:
                        commInd.Text = "Heating valve open";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                int HighByte;
                int LowByte;
                string HighString;

                // New encoding: the low byte selects the airflow mode and the high byte selects
                // the valve. For example, 0x0102 gives low 2 and high 1, so the text is "Min
                // airflow Occupancy + Cooling valve open".
                LowByte = commIndicator & 0xFF;
                HighByte = (commIndicator & 0xFF00) >> 8;

                if (commIndicator == 0)
                {
                    commInd.Text = "Off";
                }
                else
                {
                    HighString = "";
                    if (LowByte == 1)
                    {
                        HighString = "Min airflow Unoccupancy";
                    }
                    else if (LowByte == 2)
                    {
                        HighString = "Min airflow Occupancy";
                    }
                    else if (LowByte == 3)
                    {
                        HighString = "Max airflow";
                    }
                    else if (LowByte == 4)
                    {
                        HighString = "Min airflow Holiday";
                    }
                    if (HighByte > 0)
                    {
                        // The " + " separator is added only when an airflow text already exists,
                        // so a value of 0x0200 shows just "Heating valve open".
                        if (HighString != "")
                        {
                            HighString += " + ";
                        }

                        if (HighByte == 1)
                        {
                            HighString += "Cooling valve open";
                        }
                        else if (HighByte == 2)
                        {
                            HighString += "Heating valve open";
                        }
                    }
                    // A nonzero value whose bytes match none of the known codes leaves HighString
                    // empty, so the indicator goes blank.
                    commInd.Text = HighString;
                }
            }

            // Update the Condensation indicator
            short condensationStatus = activeChildRegulator.modbRegisters.GetVal("GIL_B_CONDENSATION_S16");
            // Only the value 1 counts as condensation; any other value, including an unexpected
            // one, shows "No".
            if (condensationStatus == 1)
                condInd.Text = "Yes";
            else
                condInd.Text = "No";

            // Update the device state
            UpdateDeviceState(activeChildRegulator.modbRegisters.GetVal("GIL_E_DEVICE_STATE_S16"));

            // Update the occupancy mode
            labelOcc.Text = activeChildRegulator.modbRegisters.GetValString("GIL_B_OCCUPANCY");
        }

        /// <summary>
        /// Rebuilds listBoxAlarm from the registers GIL_B_ALARM_0 through GIL_B_ALARM_63 as they
        /// are held in memory. It performs no refresh of its own, so it relies on the caller having
        /// refreshed first, as UpdateStatusTab does. Each nonzero alarm is shown as its index, a
        /// tab, and the register description.
        /// </summary>
        private void UpdateActiveAlarms()
        {
            // Clear the list
            listBoxAlarm.Items.Clear();

            // Loop over the alarm list and add active alarms to the list
            string tempAlarmName;
            for (int i = 0; i < 64; i++)
            {
                tempAlarmName = "GIL_B_ALARM_" + i.ToString();
                if (activeChildRegulator.modbRegisters.GetVal(tempAlarmName) != 0)
                {
                    listBoxAlarm.Items.Add(i.ToString() + "\t" + activeChildRegulator.modbRegisters.GetDescription(tempAlarmName));
                }
            }

            // If no active alarm, add a text saying "No active alarms".
            if (listBoxAlarm.Items.Count == 0)
            {
                listBoxAlarm.Items.Add("No active alarm(s)");
            }

        }

        #endregion

        #region Device connection code

        /// <summary>
        /// Makes the device given by the tree ids the active one and opens the port with its
        /// settings. A parentId of 255 means the device has no parent, and childId is then its own
        /// Modbus id. Otherwise the parent is addressed with MBid and the child is reached through
        /// ModbusForward = childId.
        /// </summary>
        private void SelectDevice(byte parentId, byte childId)
        {
            // Outside slave mode the port is closed and the code waits 1500 ms. The port is then
            // reopened below with the new device's settings, because SetComParameters is only
            // applied while the port is closed.
            if (modbusControl1.PortIsOpen() && checkBoxSlaveMode.Checked == false)
            {
                modbusControl1.Close();
                System.Threading.Thread.Sleep(1500);
            }

            if (parentId != 255)
            {
                // MB2index looks up the position of a Modbus id in a regulator list. The child is
                // searched for in the parent's Children list, not in the top-level list.
                activeParentRegulator = result_Regulator[MB2index(result_Regulator, parentId)];
                List<Regulator> childRegulatorList = result_Regulator[MB2index(result_Regulator, parentId)].Children;
                activeChildRegulator = childRegulatorList[MB2index(childRegulatorList, childId)];
                MBid = parentId;
                MBidparent = parentId;
                modbusControl1.ModbusForward = childId;
                if (!modbusControl1.PortIsOpen())
                    SetComParameters(activeParentRegulator);
            }
            else
            {
                activeParentRegulator = null;
                activeChildRegulator = result_Regulator[MB2index(result_Regulator, childId)];
                MBid = childId;
                // A direct device uses forwarding id 0, which is the same value UpdateFirmware
                // treats as "no forwarding".
                modbusControl1.ModbusForward = 0;
                if (!modbusControl1.PortIsOpen())
                    SetComParameters(activeChildRegulator);
            }

            if (!modbusControl1.PortIsOpen())
                modbusControl1.Open();

            string regCompName = activeChildRegulator.RegulatorName;
            string slaveID = "";
            // Builds the status-bar text. In slave mode, child 0 is shown as "<name> Master" and
            // any other child as "<name> Slave number N". Otherwise the text reads "<name> with
            // Modbus ID N".
            if (checkBoxSlaveMode.Checked == true)
            {
                if (childId == 0)
                {
                    regCompName += " Master";
                }
                else
                {
                    regCompName += " Slave";
                    slaveID = " number " + Convert.ToString(childId);
                }
            }
            else
            {
                slaveID = " with Modbus ID " + Convert.ToString(childId);
            }
            string statusText = "Selected controller: " + regCompName + slaveID;
            toolStripStatusLabel1.Text = statusText;
            labelModbId2.Text = Convert.ToString(MBid);
        }

        // Sets the port parameters from the regulator
        private void SetComParameters(Regulator actualRegulator)
        {
            // Only writes the four port properties, so it must run before the port is opened to
            // take effect on the link.
            modbusControl1.PortName = actualRegulator.Comport;
            modbusControl1.BaudRate = actualRegulator.Baudrate;
            modbusControl1.Parity = actualRegulator.Parity;
            modbusControl1.StopBits = actualRegulator.Stopbits;
        }
        #endregion
        #region Modbus Registers tab

        //Sets the modbus id numbers when choosing device in treeview
        private void treeDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // 255 is the "no parent" marker that SelectDevice checks for, and it is kept when the
            // selected node is a root node.
            byte parentId = 255;
            byte childId = 0;
            string[] splitString;
            TreeNode selectedNode = treeDevices.SelectedNode;

            //Get id of selected device
            string choosedId = selectedNode.ToString();
            // The id is taken from the second space-separated word of the node's ToString text.
            // Convert.ToByte throws if that word is not a number from 0 to 255.
            splitString = choosedId.Split(' ');
            childId = Convert.ToByte(splitString[1]);

            //Get id of parent
            if (selectedNode.Parent != null)
            {
                string parentIdString = selectedNode.Parent.ToString();
                splitString = parentIdString.Split(' ');
                parentId = Convert.ToByte(splitString[1]);
            }

            SelectDevice(parentId, childId);

            // Clear the registers datagrid
            dataGridView1.Rows.Clear();

            // If the correct tab is active - update it
            if (tabControl1.SelectedTab == tabStatus)
            {
                UpdateStatusTab();
            }
            else if (tabControl1.SelectedTab == tabService)
            {
                UpdateServiceTabValues(true);
            }
            else if (tabControl1.SelectedTab == tabTypeRoomConfig)
            {
                UpdateConfigTab();
            }
            else if (tabControl1.SelectedTab == tabUpdate)
            {
                ShowUpdateAll();
            }
        }

        /// <summary>
        /// Reads all registers from the device, then fills the grid with only the register kinds
        /// whose check boxes are ticked: coils, inputs, input registers and holding registers. If
        /// the read fails, the grid stays empty and a warning is shown.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (!IsUrcActive())
            {
                return;
            }
            // Updates the registers between the "active in memory" registers and the soon displayed registers
            dataGridView1.Rows.Clear();
            if (activeChildRegulator.modbRegisters.RefreshAll() == Result.SUCCESS)
            {
                activeChildRegulator.modbRegisters.FillDataGrid(dataGridView1, checkBoxCoils.Checked, checkBoxInputs.Checked, checkBoxIRegisters.Checked, checkBoxHRegisters.Checked);
            }
            else
            {
                MessageBox.Show("Could not read registers", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Label tab

        /// <summary>
        /// Builds the label lines in printStrings, then prints two copies through printDocument1
        /// using the printer settings from printDialog1. pd_PrintPage draws the lines in the order
        /// they are added here. Any exception, such as a printer error or a missing active device,
        /// is shown in a message box.
        /// </summary>
        private void PrintLabel()
        {
            try
            {
                printStrings.Clear();
                printStrings.Add(activeChildRegulator.modbRegisters.GetIdentificationString(false));
                printStrings.Add("Id number:" + "\t" + activeChildRegulator.modbRegisters.GetValString("GIL_N_IDENTIFICATION_S16"));
                // GetControllerType returns an empty string when no device is active, so the label
                // then shows nothing after the tab.
                printStrings.Add("URC1:\t" + GetControllerType());
                printStrings.Add("Modbus ID:" + "\t" + activeChildRegulator.ModbusId.ToString());
                printStrings.Add("Part.no:" + "\t" + partNumber);
                printFont = new Font("Arial", 10);
                printDocument1.PrinterSettings = printDialog1.PrinterSettings;
                for (int i = 0; i < 2; i++)// Print two copies
                {
                    printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pd_PrintPage);
                    printDocument1.Print();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps the controller-type register: 0 gives Master, 1 Slave, 2 Router, and any other
        /// value gives "Error". With no active device it returns an empty string without reading
        /// anything.
        /// </summary>
        private string GetControllerType()
        {
            string ctrlType = "";
            if (IsUrcActive())
            {
                switch (activeChildRegulator.modbRegisters.GetVal("GIL_E_CONTROLLER_TYPE_S16"))
                {
                    case 0:
                        ctrlType = "Master";
                        break;
                    case 1:
                        ctrlType = "Slave";
                        break;
                    case 2:
                        ctrlType = "Router";
                        break;
                    default:
                        ctrlType = "Error";
                        break;
                }
            }
            return ctrlType;
        }

        /// <summary>
        /// Draws every string in printStrings on one page at a 7-unit left and top margin, with
        /// each line one font height below the previous one. For example, with a 16-unit line
        /// height the third line is drawn at y = 7 + 2 * 16 = 39. The single tab stop at 90 lines
        /// up the values after "Id number:" and the other labels.
        /// </summary>
        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            int count = 0;
            float leftMargin = 7;
            float topMargin = 7;

            StringFormat stringformat = new StringFormat();
            float[] tabsArray = { 90.0f };
            stringformat.SetTabStops(0, tabsArray);

            foreach (String st in printStrings)
            {
                linesPerPage = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(st, printFont, Brushes.Black,
                    leftMargin, linesPerPage, stringformat);
                count++;
            }
        }

        private void buttonPrintLabel_Click(object sender, EventArgs e)
        {
            PrintLabel();
            buttonPrintLabel.Text = "Print label again";
        }
        #endregion

        #region Type & Room tab

        /// <summary>
        /// Reloads the Type &amp; Room tab from the device on demand.
        /// </summary>
        private void buttonReadConfig_Click(object sender, EventArgs e)
        {
            UpdateConfigTab();
        }

        /// <summary>
        /// Reads the holding registers and shows them on the Type &amp; Room tab: three
        /// digital-output combos, three analog-output combos, the name label and the bound
        /// controls. The updating flag is set first and cleared on both exit paths, so it never
        /// stays set after a return.
        /// </summary>
        private void UpdateConfigTab()
        {
            // Do not write updated registers while updating
            updating = true;
            if (!IsUrcActive())
            {
                updating = false;
                return;
            }

            Result retVal = activeChildRegulator.modbRegisters.RefreshHoldingRegisters();
            // A failed read is reported, but the controls are still filled from the values already
            // held in memory.
            if (retVal != Result.SUCCESS)
            {
                MessageBox.Show("Error reading values, please read again.\n" + retVal.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateListCombo("GIL_E_DIG_OUT_1_APP_S16", comboBoxDO1,ListDoutCombo);
            UpdateListCombo("GIL_E_DIG_OUT_2_APP_S16", comboBoxDO2,ListDoutCombo);
            UpdateListCombo("GIL_E_DIG_OUT_3_APP_S16", comboBoxDO3, ListDoutCombo);
            UpdateListCombo("GIL_E_ANA_OUT_1_APP_S16", comboBoxAO1, ListAoutCombo);
            UpdateListCombo("GIL_E_ANA_OUT_2_APP_S16", comboBoxAO2, ListAoutCombo);
            UpdateListCombo("GIL_E_ANA_OUT_3_APP_S16", comboBoxAO3, ListAoutCombo);
            
            labelMark.Text = activeChildRegulator.modbRegisters.GetValString("GIL_ASCII_NAME");
            UpdateTabControllers(tabTypeRoomConfig);
            updating = false;
        }

        // Finds the corresponding index in the combobox and changes the selectedIndex.
        // parameters:
        // id, the id of the register in the GIL
        // cBox, the combobox that should be updated
        // list, list of the ID of each item in the combobox 
        private void UpdateListCombo(string id, ComboBox cBox, List<ComboMember> list)
        {
            short register = activeChildRegulator.modbRegisters.GetVal(id);
            int i = 0;
            bool found = false;
            foreach (ComboMember cm in list)
            {
                if (cm.number == register)
                {
                    cBox.SelectedIndex = i;
                    found = true;
                    break;
                }
                else
                {
                    i++;
                }
            }
            if (!found)
            {
                // An extra item beyond the list is a previous "Unknown value" entry, so it is
                // removed before the new one is added. This keeps the combo at most one item
                // longer than the list.
                if (cBox.Items.Count > list.Count)
                {
                    cBox.Items.RemoveAt(cBox.Items.Count - 1);
                }
                // For example, a register value of 42 with no matching member adds and selects
                // "Unknown value: 42". GetComboListVal later reads this text back to recover the
                // number.
                cBox.Items.Add("Unknown value: " + register);
                cBox.SelectedIndex = cBox.Items.Count - 1;
            }
        }

        /* 
         * Updates the combobox using the register value, which then corresponds to the SelectedIndex value
         */
        private void UpdateCombo(string id, ComboBox cBox)
        {

            // The register value is used directly as the item index. A value below -1 or at or
            // beyond the item count makes the SelectedIndex setter throw an
            // ArgumentOutOfRangeException.
            cBox.SelectedIndex = activeChildRegulator.modbRegisters.GetVal(id);
        }

        #endregion

        #region Update tab 
            
        private void button5_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Chooses which devices get the selected firmware. With update-all ticked, every matching
        /// device is updated; with manual settings, the ids come from the numeric fields; a device
        /// without a parent, or an HMI slave link, is addressed directly; any other device is
        /// reached through its parent's id with forwarding. After a successful download the
        /// regulator's software version is read from the firmware name, and its register list is
        /// rebuilt from the matching CSV file.
        /// </summary>
        private void updateSoftwarebutton_Click(object sender, EventArgs e)
        {
            // The update is refused only when the port selector text has no "COM" and no port is
            // already open.
            if (!selectComport.Text.Contains("COM") && !modbusControl1.PortIsOpen())
            {
                MessageBox.Show("Please select com port on 'Connection Settings' tab", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            listBoxUpdateLog.Items.Clear();
            if (checkBoxUpdateAll.Checked)
            {
                UpdateAll();
            }
            else if (checkBoxManualUpdateSetting.Checked == true)
            {
                UpdateFirmware(0, 0);
            }
            else if (activeChildRegulator == null)
            {
                MessageBox.Show("Choose device in tree or use manual settings", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (activeChildRegulator.Parent == null || modbusControl1.HmiSlave)
            {
                if (UpdateFirmware(activeChildRegulator.ModbusId, 0))
                {
                    activeChildRegulator.SwVersion = FindSw(comboBoxFirmware.Text);
                    activeChildRegulator.CreateModbusList(GetCsvFile(activeChildRegulator.RegulatorName, activeChildRegulator.SwVersion), modbusControl1);
                }
            }
            else
            {
                if (UpdateFirmware(activeChildRegulator.Parent.ModbusId, activeChildRegulator.ModbusId))
                {
                    activeChildRegulator.SwVersion = FindSw(comboBoxFirmware.Text);
                    activeChildRegulator.CreateModbusList(GetCsvFile(activeChildRegulator.RegulatorName, activeChildRegulator.SwVersion), modbusControl1);
                }
            }
        }

        /// <summary>
        /// Derives a version number from a firmware name by splitting it on '_' and '.'. The
        /// second-to-last part becomes hundreds and the first run of digits in the last part is
        /// added. For example, "X_2.05" splits into "X", "2" and "05", giving 2 * 100 + 5 = 205.
        /// Too few parts, or a part with no digits, makes the conversion throw.
        /// </summary>
        private int FindSw(string fw)
        {
            string[] parts;
            char[] delim = { '_', '.' };
            int sw = 0;

            parts = fw.Split(delim);
            sw = Convert.ToInt32(parts[parts.Count() - 2]);
            sw = sw * 100;

            string numberString = Regex.Match(parts[parts.Count() - 1], @"\d+").Value;
            sw = sw + Convert.ToInt32(numberString);

            return sw;
        }

        /// <summary>
        /// Walks every top-level regulator and, for zones, each of its children, downloading the
        /// firmware to every device whose name appears in the selected firmware text. Children are
        /// addressed through their zone's id with forwarding.
        /// </summary>
        private void UpdateAll()
        {
            int count = 0;
            foreach (Regulator r in result_Regulator)
            {
                if (comboBoxFirmware.Text.Contains(r.RegulatorName))
                {
                    if (UpdateFirmware(r.ModbusId, 0))
                    {
                        r.SwVersion = FindSw(comboBoxFirmware.Text);
                        r.CreateModbusList(GetCsvFile(r.RegulatorName, r.SwVersion), modbusControl1);
                    }
                    // count increases for every attempt, whether or not the download succeeded.
                    count++;
                }
                if (r.isZone)
                {
                    foreach (Regulator rc in r.Children)
                    {
                        if (comboBoxFirmware.Text.Contains(rc.RegulatorName))
                        {
                            if (UpdateFirmware(r.ModbusId, rc.ModbusId))
                            {
                                rc.SwVersion = FindSw(comboBoxFirmware.Text);
                                rc.CreateModbusList(GetCsvFile(rc.RegulatorName, rc.SwVersion), modbusControl1);
                            }
                            count++;
                        }
                    }
                }
            }
            if (count == 0)
            {
                labelUpdateResult.Text = "No devices to update";
            }
            else if (labelUpdateResult.Text.Equals("Success"))
            {
                labelUpdateResult.Text = "Successfully updated " + count.ToString() + " devices";
            }
        }

        /// <summary>
        /// Downloads the selected .sfp file from dataPath and returns whether DownloadFirmware
        /// succeeded. Manual settings override both ids. A forwardingId of 0 addresses modbusId
        /// directly; a nonzero value is reached through modbusId. The method returns false without
        /// a message when the firmware file is missing, and returns early when no device is active
        /// and this is not an update-all run.
        /// </summary>
        private bool UpdateFirmware(byte modbId, byte forwId)
        {
            byte forwardingId = forwId;
            byte modbusId = modbId;
            bool retVal = false;
            if (checkBoxManualUpdateSetting.Checked)
            {
                modbusId = Convert.ToByte(numericUpDownModbusIdUpdateManualSetting.Value);
                if (checkBoxUpdateModbForw.Checked)
                {
                    forwardingId = Convert.ToByte(numericUpDownUpdateForwId.Value);
                }
            }
            else
            {
                if (comboBoxFirmware.Text.Contains("URC1 Sensor module"))
                {
                    if (!checkBoxSlaveMode.Checked)
                    {
                        // Sensor module n gets id n + 129. It is reached by forwarding in normal
                        // mode and addressed directly in slave mode. AutoUpdateSMFirmware
                        // subtracts 129 to show the same n.
                        forwardingId = Convert.ToByte(numericUpDownSensorNr.Value + 129);
                    }
                    else
                    {
                        modbusId = Convert.ToByte(numericUpDownSensorNr.Value + 129);
                    }
                }
                else if (!(checkBoxUpdateAll.Checked) && !IsUrcActive())
                {
                    return retVal;
                }
            }

            if (comboBoxFirmware.Text != "")
            {
                string firmwarePath = dataPath + "\\" + comboBoxFirmware.Text + ".sfp";
                if (File.Exists(firmwarePath))
                {
                    if (forwardingId > 0)
                    {
                        labelUpdateResult.Text = "Updating device with id: " + forwardingId.ToString() + " using forwarding thorugh id: " + modbusId.ToString();
                    }
                    else
                    {
                        labelUpdateResult.Text = "Updating device with id: " + modbusId.ToString();
                    }
                    listBoxUpdateLog.Items.Add(labelUpdateResult.Text);
                    // DoEvents lets the label and log repaint before the download blocks the UI
                    // thread.
                    Application.DoEvents();
                    progressBar2.Value = 0;
                    progressBar2.Visible = true;
                    modbusControl1.OpenFirmwarePacket(firmwarePath);
                    if (checkBoxSlaveMode.Checked)
                    {
                        // Slave mode needs the device prepared before the download. A Controller
                        // package sent to id 0 resets the device and then uses id 247; any other
                        // id first stops master communication with the argument 50, and a sensor
                        // module package uses 20.
                        if (firmwarePath.Contains("URC1 Controller"))
                        {
                            if (modbId == 0)
                            {
                                modbusControl1.ResetDevice();
                                modbusId = 247;
                            }
                            else
                            {
                                modbusControl1.StopDeviceMasterComm(50);
                            }
                        }
                        else if (firmwarePath.Contains("URC1 Sensor module"))
                        {
                            modbusControl1.StopDeviceMasterComm(20);
                        }
                    }
                    updateSoftwarebutton.Enabled = false;
                    retVal = modbusControl1.DownloadFirmware(modbusId, forwardingId);
                    labelUpdateResult.Text = modbusControl1.GetLastErrorString();
                    listBoxUpdateLog.Items.Add(labelUpdateResult.Text);
                    listBoxUpdateLog.Items.Add("");
                    Application.DoEvents();
                    progressBar2.Visible = false;
                    // In slave mode the update button stays disabled after a download.
                    if (!checkBoxSlaveMode.Checked)
                    {
                        updateSoftwarebutton.Enabled = true;
                    }
                }
            }
            else
            {
                labelUpdateResult.Text = "Select firmware";
            }
            return retVal;
        }
        #endregion

        #region Ftp update

        private void buttonLoadFromFtp_Click(object sender, EventArgs e)
        {
            LoadFilesFromFtp();
        }

        /// <summary>
        /// Downloads the file lists of the FTP folders "Firmware" and "SWICCT" into dataPath and
        /// logs progress in listBox1. The log starts with two header lines. The second folder is
        /// only tried when the first listing succeeded, and its own result is ignored apart from
        /// files being null on failure. UpdateLatestFiles runs and the button is re-enabled whether
        /// or not the FTP steps succeeded.
        /// </summary>
        private void LoadFilesFromFtp()
        {
            buttonLoadFromFtp.Enabled = false;
            listBox1.Items.Clear();
            listBox1.Items.Add("FTP download started at: " + GetDateTimeString());
            listBox1.Items.Add("");
            Application.DoEvents();
            string folder = "Firmware";
            string[] files;
            bool success = GetFileListFtp(folder, out files);

            if (success)
            {
                if (files != null)
                {
                    DownloadFiles(files, folder);
                }

                folder = "SWICCT";
                GetFileListFtp(folder, out files);

                if (files != null)
                {
                    DownloadFiles(files, folder);
                }

                // Subtracting the two header lines shows whether any download line was added.
                // Error lines from a failed second listing also count.
                if (listBox1.Items.Count-2 == 0)
                {
                    listBox1.Items.Add("No new files were found");
                }
                listBox1.Items.Add("");
                listBox1.Items.Add("FTP ended at: " + GetDateTimeString());
            }

            UpdateLatestFiles();
            buttonLoadFromFtp.Enabled = true;

        }

        // get FTP list
        private bool GetFileListFtp(string folder, out string[] files)
        {
            // Lists the names in ftpHost/folder/ with passive mode, no proxy and no keep-alive. It
            // returns true with the names in files, or false with files null after logging the
            // exception message. An empty listing returns true but leaves files null.
            StringBuilder result = new StringBuilder();
            WebResponse response = null;
            StreamReader reader = null;
            files = null;
            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(ftpHost + folder + "/"));
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(ftpUser, ftpPassword);
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
                reqFTP.Proxy = null;
                reqFTP.KeepAlive = false;
                reqFTP.UsePassive = true;

                response = reqFTP.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string line = reader.ReadLine();
                if (line != null)
                {
                    while (line != null)
                    {
                        // The lines are joined with '\n', the final separator is removed, and the
                        // result is split again. For two lines "a" and "b", this gives "a\nb" and
                        // then the array {"a", "b"}.
                        result.Append(line);
                        result.Append("\n");
                        line = reader.ReadLine();
                    }
                    // to remove the trailing '\n'
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                    files = result.ToString().Split('\n');
                }
                reader.Close();
                response.Close();
            }
            catch (Exception ex)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
                listBox1.Items.Add(ex.Message);
                files = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Downloads each listed name into dataPath, logging "Downloading" for a new file and
        /// "Updating" when the file already exists. DownloadFile reports its own errors, so the
        /// loop continues after a failure.
        /// </summary>
        private void DownloadFiles(string[] files, string folder)
        {
            foreach (string file in files)
            {
                if (!File.Exists(dataPath + "\\" + file))
                {
                    listBox1.Items.Add("Downloading file: " + file);
                }
                else
                {
                    listBox1.Items.Add("Updating file: " + file);
                }
                Application.DoEvents();
                DownloadFile(file, folder);
            }
        }

        // download file
        private void DownloadFile(string file, string folder)
        {
            try
            {
                string path = ftpHost + folder + "/" + file;
                Uri uri = new Uri(path);
                // Any URL that does not use the ftp scheme is skipped without a message.
                if (uri.Scheme != Uri.UriSchemeFtp)
                {
                    return;
                }

                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(path));
                reqFTP.Credentials = new NetworkCredential(ftpUser, ftpPassword);
                reqFTP.KeepAlive = false;
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                reqFTP.UseBinary = true;
                reqFTP.Proxy = null;
                reqFTP.UsePassive = true;

                string localPath = dataPath + "\\" + file;
                // A name that resolves outside dataPath is skipped without a message. For example,
                // "..\x.sfp" would resolve to the parent folder.
                if (!IsInsideDataPath(localPath))
                {
                    return;
                }

                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                // FileMode.Create replaces an existing local file, which is how "Updating file"
                // refreshes it. The data is copied 2048 bytes at a time until Read returns 0.
                FileStream fs = new FileStream(localPath, FileMode.Create);
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                int readCount;
                readCount = ftpStream.Read(buffer, 0, bufferSize);

                while (readCount > 0)
                {
                    fs.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }
                
                fs.Close();
                response.Close();
            }
            catch (WebException er)
            {
                // Network errors and any other exception are each shown in a box and logged under
                // the file name, so one failed file does not stop the others.
                MessageBox.Show(er.Message, "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                listBox1.Items.Add("Error while downloading file: " + file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Download Error");
                listBox1.Items.Add("Error while downloading file: " + file);
            }
        }

        // Checks that a local path resolves to a location within the data folder
        private bool IsInsideDataPath(string localPath)
        {
            string basePath = Path.GetFullPath(dataPath + "\\");
            string fullPath = Path.GetFullPath(localPath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Toolbar
        /// <summary>
        /// Fetches new files from FTP, then refills the firmware combo so the downloaded packages
        /// can be chosen.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            LoadFilesFromFtp();
            FillFirmwareCombo();
        }

        private void SaveRegulatorToFile()
        {
            if (activeChildRegulator != null)
            {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    activeChildRegulator.SaveToFile(saveFileDialog1.FileName);
                }
            }
        }

        #endregion

        #region Registers toolbar

        private void buttonSaveAsTypeRoom_Click(object sender, EventArgs e)
        {
            SaveRegistersToTypeRoomFile();
            FillPrmCombo();
        }

        /// <summary>
        /// Writes an edited grid value back to the device. Cell 6 holds the register identifier
        /// that is passed to ValueChanged, and cell 1 holds the new value. When the value is
        /// rejected as not writable, too high or too low, cell 1 is set back to dgRowVal.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Holds the HEX + ASCII value
                string input = (string)dataGridView1.Rows[e.RowIndex].Cells[6].Value;


                try
                {
                    int changedValue = Convert.ToInt32(dataGridView1.Rows[e.RowIndex].Cells[1].Value);

                    errorCode retVal = ValueChanged(input, changedValue, sender);
                    if (retVal == errorCode.NOT_WRITE_REGISTER || retVal == errorCode.VALUE_TO_HIGH || retVal == errorCode.VALUE_TO_LOW)
                    {
                        dataGridView1.Rows[e.RowIndex].Cells[1].Value = dgRowVal;
                    }
                }
                catch
                {
                    // Could not convert input to a valid value, reset the cell to the original value
                    dataGridView1.Rows[e.RowIndex].Cells[1].Value = dgRowVal;
                    MessageBox.Show("Not an integer value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
                //Format of cell value incorrect.
            }
           
        }

        /// <summary>
        /// Polls the production device, using deviceConnected as a counter. While connected it
        /// counts up to connectedCheckTimes, and when it equals that value it runs the one-time
        /// setup once, then moves past it so the setup is not repeated. While disconnected it
        /// counts down and, at 1 or below, resets to 0 and prepares for the next device. The timer
        /// is stopped during the body, so the next tick is timed from the end of this work.
        /// </summary>
        private void timerPollDevice_Tick(object sender, EventArgs e)
        {
            // Shows the port settings in the form "9600,8,E,One", with 8 data bits fixed in the
            // text and the StopBits enum name.
            labelActualBaudrate.Text = "Actual communication settings: " + modbusControl1.BaudRate.ToString() + ",8," + getParityLetter(modbusControl1.Parity) + "," + modbusControl1.StopBits;
            labelActualBaudrate.Visible = true;
            int sleeptime = 2000;

            timerPollDevice.Stop();
            if (activeChildRegulator.IsConnected())
            {
                if (deviceConnected < connectedCheckTimes)
                {
                    deviceConnected++;
                }
                else if (deviceConnected == connectedCheckTimes)
                {
                    // One-time setup: the device's firmware is upgraded if its revision is below
                    // latestSwRev, or unconditionally if the input registers cannot be read. The
                    // parameter file is then loaded and written, each of the sensor module ids 129
                    // to 138 is checked, and the config tab is refreshed.
                    timerPollDevice.Interval = connectedCheckInterval;
                    labelDeviceNotConnected.Visible = false;
                    deviceConnected++;
                    if (activeChildRegulator.modbRegisters.RefreshInputRegisters() == Result.SUCCESS)
                    {
                        if (activeChildRegulator.modbRegisters.GetVal("GIL_N_SW_REV_S16") < latestSwRev)
                        {
                            AutoUpdateFirmware();
                        }
                    }
                    else
                    {
                        AutoUpdateFirmware();
                        // After an update forced by a failed read, the code waits 5000 ms instead
                        // of 2000 ms before the sensor modules are checked.
                        sleeptime = 5000;
                    }
                    if (parameterFile != null)
                    {
                        //Load parameters
                        activeChildRegulator.LoadFromTextFile(dataPath + "\\" + parameterFile, false);
                        activeChildRegulator.modbRegisters.WriteChangedRegisters();
                    }
                    System.Threading.Thread.Sleep(sleeptime);
                    short[] swRevision = new short[2];
                    // Each sensor module is reached by forwarding through the controller. Only
                    // modules that answer and report a revision below latestSMSwRev are updated.
                    for (byte i = 129; i < 139; i++)
                    {
                        modbusControl1.ModbusForward = i;
                        Result res = modbusControl1.ReadInputRegisters(activeChildRegulator.ModbusId, 2, 1, swRevision);
                        if (res == Result.SUCCESS)
                        {
                            if (swRevision[0] < latestSMSwRev)
                            {
                                AutoUpdateSMFirmware(i);
                            }
                        }
                    }
                    // Forwarding is reset to 0 so that later requests go straight to the
                    // controller again.
                    modbusControl1.ModbusForward = 0;
                    System.Threading.Thread.Sleep(2000);
                    UpdateConfigTab();
                }

            }
            else
            {
                if (deviceConnected > 1)
                {
                    deviceConnected--;
                }
                else
                {
                    deviceConnected = 0;
                    PrepareProductionDevice();
                    labelDeviceNotConnected.Visible = true;
                    timerPollDevice.Interval = 1000;
                }
            }
            timerPollDevice.Start();
        }

        /*
         * Returns a string depending on the parity setting.
         * parity The parity setting
         */
        private string getParityLetter(Parity parity)
        {
            string str = "";
            switch (parity)
            {
                case Parity.Even:
                    str = "E";
                    break;
                case Parity.Odd:
                    str = "O";
                    break;
                default:
                    str = "N";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Downloads latestUrcFirmwareFile to the active controller while an UpdateProgress window
        /// shows the progress. It pumps messages until the window's TopMost turns false, so this
        /// call blocks the tick until the window is done. Afterwards the window is disposed.
        /// </summary>
        private void AutoUpdateFirmware()
        {
            UpdateProgress autoUpdate = new UpdateProgress(modbusControl1);
            autoUpdate.Show();

            modbusControl1.OpenFirmwarePacket(latestUrcFirmwareFile);
            if (modbusControl1.DownloadFirmware(activeChildRegulator.ModbusId, boostDownload))
            {
                // The revision is shown in hundredths, so 116 is shown as "1.16".
                decimal DisplaySW = (Convert.ToDecimal(latestSwRev)) / 100;
                autoUpdate.Finish("Firmware version " + DisplaySW.ToString("0.00") + " sucessfully downloaded into Controller");
            }
            else
            {
                autoUpdate.Finish("Firmware download failed with error code: " + modbusControl1.GetLastErrorString());
            }
            while (autoUpdate.TopMost)
            {
                Application.DoEvents();
            }
            autoUpdate.Dispose();
        }

        /// <summary>
        /// Same flow as AutoUpdateFirmware, but it sends latestUrcSMFirmwareFile through the
        /// controller with id as the forwarding id. id - 129 gives the sensor module number shown
        /// to the user.
        /// </summary>
        private void AutoUpdateSMFirmware(byte id)
        {
            UpdateProgress autoUpdate = new UpdateProgress(modbusControl1);
            autoUpdate.Show();

            modbusControl1.OpenFirmwarePacket(latestUrcSMFirmwareFile);
            if (modbusControl1.DownloadFirmware(activeChildRegulator.ModbusId, id))
            {
                decimal DisplaySW = (Convert.ToDecimal(latestSMSwRev)) / 100;
                autoUpdate.Finish("Firmware version " + DisplaySW.ToString("0.00") + " sucessfully downloaded into Sensor Module " + Convert.ToString(id - 129));
            }
            else
            {
                autoUpdate.Finish("Firmware download failed with error code: " + modbusControl1.GetLastErrorString());
            }
            while (autoUpdate.TopMost)
            {
                Application.DoEvents();
            }
            autoUpdate.Dispose();
        }

        private void button7_Click(object sender, EventArgs e)
        {
            LoadRegistersFromFile();
        }
        #endregion
        #region Type & Room toolbar

        /// <summary>
        /// Saves the active regulator's registers to a .prm file chosen by the user, starting in
        /// dataPath. It does nothing when no device is selected.
        /// </summary>
        private void SaveRegistersToTypeRoomFile()
        {
            if (activeChildRegulator != null)
            {
                saveFileDialog1.InitialDirectory = dataPath;
                saveFileDialog1.DefaultExt = "prm";
                saveFileDialog1.Filter = "Parameter file|*.prm";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    activeChildRegulator.SaveToTextFile(saveFileDialog1.FileName, false);
                }
            }
        }
        /// <summary>
        /// Loads a .prm file into the active regulator, then writes the changed registers to the
        /// device.
        /// </summary>
        private void LoadRegistersFromFile()
        {
            if (activeChildRegulator != null)
            {
                openFileDialog1.DefaultExt = "prm";
                openFileDialog1.Filter = "Parameter file|*.prm";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    activeChildRegulator.LoadFromTextFile(openFileDialog1.FileName, false);
                }
                // This write runs even when the dialog is cancelled, so any changes already
                // pending are sent in that case too.
                activeChildRegulator.modbRegisters.WriteChangedRegisters();//Load written in GUI, not flash
            }
        }

        /// <summary>
        /// Sends any pending register changes to the active device.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            if (IsUrcActive())
            {
                activeChildRegulator.modbRegisters.WriteChangedRegisters();
            }
        }
        #endregion

        #region Operations
        /*
         * Moves the last used parameter file to the specified output directory.
         * Creates a new folder with the date as name if the folder does not allready exists
         * lastUsedTypeRoomFile The file to be moved, must be present in the datapath
         */
        private void moveUsedFile(string lastUsedTypeRoomFile)
        {
            if (moveTypeRoomPath != "")
            {
                System.IO.Directory.CreateDirectory(moveTypeRoomPath);
                string strSourceFile = System.IO.Path.Combine(dataPath, lastUsedTypeRoomFile);
                string currentMonth = System.DateTime.Now.ToString("yyyy-MM");
                string currentDay = System.DateTime.Now.ToString("dd");
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(moveTypeRoomPath, currentMonth, currentDay));
                string strDestFile = System.IO.Path.Combine(moveTypeRoomPath, currentMonth, currentDay, lastUsedTypeRoomFile);
                System.IO.File.Move(strSourceFile, strDestFile);
                FillPrmCombo();
            }
        }

        /*
        * Returns the number in the given ComboMember list where ComboMember is stored.
        * cBox The combobox that triggered the change
        * list The ComboMember list that should be compared to or node values.
        * 
        * ComboMember contains a string already present in the combobox and it contains the node number for this string
        */
        private short GetComboListVal(ComboBox cBox, List<ComboMember> list)
        {
            // Returns the code for the selected item. Indexes inside the list map to that member's
            // number. The trailing "Unknown value: N" entry is parsed from two characters after
            // the colon: for "Unknown value: 42" the colon is at 13, so parsing starts at 15 and
            // gives 42. Any parse failure returns 0.
            try
            {
                if (cBox.SelectedIndex < list.Count)
                {
                    return list[cBox.SelectedIndex].number;
                }
                else
                {
                    int start = cBox.Text.IndexOf(":") + 2;
                    string number = cBox.Text.Substring(start);
                    return Convert.ToInt16(number);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Sends the chosen digital output 1 code through ValueChanged, which receives the combo as
        /// the sender. Changes made while UpdateConfigTab fills the combos also arrive here.
        /// </summary>
        private void comboBoxDO1_SelectedIndexChanged(object sender, EventArgs e)
        {
            short temp = GetComboListVal(sender as ComboBox, ListDoutCombo);
            ValueChanged("GIL_E_DIG_OUT_1_APP_S16", temp, sender);
        }
        #endregion

    }
}
