/*
 * Handles a group of main-form events: saving the active controller's parameters to a text log,
 * unit selection and scaled display labels, changing a controller's Modbus id, tree context-menu
 * rules, firmware file import and a scan of the devices behind a controller. Most handlers act on
 * activeChildRegulator, the controller currently selected. Edits to tagged controls go through
 * ValueChanged, with the control's Tag as the register key. The scan in checkConnected holds the
 * controller with SendModbMStop(true), points modbusControl1.ModbusForward at each candidate
 * address in turn and reads input registers through the controller. It then clears the forward
 * address and releases the controller with SendModbMStop(false).
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Security.Cryptography;
using WSMBS;
using System.Windows.Forms;
using System.Threading;


using Ionic.Zip;

namespace DalteVio
{
    public partial class Form1 : Form
    {        
        /// <summary>
        /// Asks for a file and appends a header block followed by the controller's register dump.
        /// Nothing happens when no controller is active or the dialog is cancelled.
        /// </summary>
        private void SaveRegistersToFile()
        {
            if (activeChildRegulator != null)
            {
                saveFileDialog2.DefaultExt = "txt";
                saveFileDialog2.Filter = "Parameter log file|*.txt";
                this.saveFileDialog2.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog2.RestoreDirectory = false;
                System.Windows.Forms.DialogResult dr = saveFileDialog2.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    // The second argument opens the file in append mode, so choosing an existing
                    // log adds a new block after its old content.
                    StreamWriter myWrite = new StreamWriter(saveFileDialog2.FileName, true);

                    myWrite.WriteLine("*****************************************************************");
                    myWrite.WriteLine("PARAMETER SETTINGS");
                    myWrite.WriteLine("Date: " + System.DateTime.Now.ToString());
                    myWrite.WriteLine("Serial number: " + this.activeChildRegulator.modbRegisters.GetSerialString(true));
                    myWrite.WriteLine("*****************************************************************");
                    
                    // The header writer is closed before SaveToTextFile is called, which releases
                    // the file for that call since it writes to the same path, also in append
                    // mode.
                    myWrite.Close();

                    this.activeChildRegulator.SaveToTextFile(saveFileDialog2.FileName,true);
                }
            }
        }

        private void textBoxHeatDemand_TextChanged(object sender, EventArgs e)
        {
            // The raw value is in hundredths and is shown rounded to one decimal, e.g. "2355"
            // becomes 23.55 and then 23.6. Empty or non-numeric text makes Convert.ToDecimal
            // throw. The next three handlers follow the same pattern.
            decimal val = (Convert.ToDecimal((sender as TextBox).Text) / 100);
            labelHeatDemand.Text = Convert.ToString(Math.Round(val, 1));
        }

        private void textBoxCoolingDemand_TextChanged(object sender, EventArgs e)
        {
            decimal val = (Convert.ToDecimal((sender as TextBox).Text) / 100);
            labelCoolingDemand.Text = Convert.ToString(Math.Round(val, 1));
        }

        private void textBoxAirQDemand_TextChanged(object sender, EventArgs e)
        {
            decimal val = (Convert.ToDecimal((sender as TextBox).Text) / 100);
            labelAirQDemand.Text = Convert.ToString(Math.Round(val, 1));
        }

        private void textBoxDamperPos_TextChanged(object sender, EventArgs e)
        {
            decimal val = (Convert.ToDecimal((sender as TextBox).Text) / 100);
            labelDamperPos.Text = Convert.ToString(Math.Round(val, 1));
        }

        private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is used directly as the units code: 0 selects SI and 1 selects IP in
            // SetUnitLabels.
            GlobalVar.units = (sender as ComboBox).SelectedIndex ;

            // The choice is saved first and the labels are refreshed afterwards. Both read
            // GlobalVar.units.
            WriteUnitsToIni();

            SetUnitLabels();

            

        }

        /// <summary>
        /// Sets the unit captions next to the setpoint, flow, pressure and sensor fields from
        /// GlobalVar.units. The scale factors in the captions match the divisors used by the status
        /// setpoint handlers further down.
        /// </summary>
        private void SetUnitLabels()
        {
            string tempLabel = "";
            string setpointLabel = "";
            string flowLabel = "";
            string sensorFlow = "";
            string pressureLabel = "";
            string sensorPressure = "";


            // A units value other than 0 or 1 matches no case, so every caption is set to an empty
            // string.
            switch (GlobalVar.units)
            {
                case 0: //SI
                    tempLabel = "°C";
                    setpointLabel = "°C * 100";
                    flowLabel = "l/s * 10";
                    sensorFlow = "l/s";
                    pressureLabel = "dPa";
                    sensorPressure = "Pa";
                    break;
                case 1: //IP
                    tempLabel = "°F";
                    setpointLabel = "°F * 10";
                    flowLabel = "CFM";
                    sensorFlow = "CFM";
                    pressureLabel = "wg * 100";
                    sensorPressure = "in wg";
                    break;
            }

            labelSIdeg.Text = tempLabel;

            labelSMdeg01.Text = setpointLabel;
            labelSMdeg02.Text = setpointLabel;
            labelSMdeg03.Text = setpointLabel;
            labelSMdeg04.Text = setpointLabel;
            labelSMdeg05.Text = setpointLabel;
            labelSMdeg06.Text = setpointLabel;
            labelSMdeg07.Text = setpointLabel;
            labelSMdeg08.Text = setpointLabel;
            labelSMdeg09.Text = setpointLabel;
            labelSMdeg10.Text = setpointLabel;

            labelSMflow01.Text = flowLabel;
            labelSMflow02.Text = flowLabel;
            labelSMflow03.Text = flowLabel;
            labelSMflow04.Text = flowLabel;
            labelSMflow05.Text = flowLabel;
            labelSMflow06.Text = flowLabel;
            labelSMflow07.Text = flowLabel;

            labelSMpressure01.Text = pressureLabel;
            
            labelSIpressure.Text = sensorPressure;
            labelSIflow.Text = sensorFlow;

            
        }


        private void buttonTest_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Offers every Modbus id from 1 to MaxMBid - 1 that no regulator in result_Regulator
        /// already uses, then writes the chosen id to the active controller.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FormChangeModbusId fn = new FormChangeModbusId();
            bool result = false;

            // For each candidate id the inner loop checks every known regulator. An id is added to
            // the dialog's list only if no regulator matched it.
            for(int i = 1; i < MaxMBid; i++)
            {
                result = false;
                foreach (Regulator r in result_Regulator)
                {
                    if(r.ModbusId == i)
                    {
                        result = true;
                    }
                }
                if(result == false)
                {
                    fn.AddIdInCombobox(i);
                }
            }

            System.Windows.Forms.DialogResult dr = fn.ShowDialog();

            if (dr == DialogResult.OK)
            {
                // The dialog returns its choice through GlobalVar.indialogresult. The value is
                // staged in the register set and then sent by WriteChangedRegisters.
                this.activeChildRegulator.modbRegisters.SetVal("GIL_N_BMS_MODBUS_ID_S16", (short)GlobalVar.indialogresult);
                WSMBS.Result res = this.activeChildRegulator.modbRegisters.WriteChangedRegisters();
                if (res == WSMBS.Result.SUCCESS)
                {
                    // The local ModbusId is updated only after a successful write, so later
                    // requests use the new address. On failure the old id stays and the result
                    // code is shown.
                    this.activeChildRegulator.ModbusId = (byte)GlobalVar.indialogresult;
                    UpdateTree();
                    // Counts down from 10 to 1 in one-second steps. DoEvents keeps the wait
                    // message repainting while the UI thread sleeps.
                    for (int i = 10; i > 0; i--)
                    {
                        ShowWaitMessage("Wait for modbus id to change: " + i.ToString() + " seconds left", false);

                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }
                    
                    HideWaitMessage();
                }
                else
                {
                    MessageBox.Show(res.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Suppresses the device tree context menu for READER users. It is also suppressed whenever
        /// a parent regulator is active.
        /// </summary>
        private void contextMenuStripTree_Opening(object sender, CancelEventArgs e)
        {
            if (this.activeUser == user.READER)
            {
                e.Cancel = true;
                return;
            }

            if (this.activeParentRegulator != null)
            {
                e.Cancel = true;
            }
        }

        private void treeDevices_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the node under any mouse click, including a right click, so the context menu
            // and later actions apply to the node that was clicked.
            treeDevices.SelectedNode = e.Node;
        }

        private void checkBoxValueChanged(object sender, EventArgs e)
        {
            
            // blockChangeEvent is checked so that changes made by code to the check box are not
            // sent to ValueChanged. Only user edits are forwarded, as 0 or 1.
            if (blockChangeEvent) return;

            ValueChanged((string)(sender as CheckBox).Tag, Convert.ToInt32((sender as CheckBox).Checked), sender);
        }

        private void commWatOff_CheckedChanged(object sender, EventArgs e)
        {
            CommissioningModeChange(1, 0, 0, sender);
        }
        private void comboBoxIn3CO3_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool visible = false;

            ValueChanged((string)(sender as ComboBox).Tag, (sender as ComboBox).SelectedIndex, sender);
            // An index above 0 shows the two labels and COperVolt. Index 0, or -1 with nothing
            // selected, hides them.
            if ((sender as ComboBox).SelectedIndex > 0)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }

            label144.Visible = visible;
            label58.Visible = visible;
            COperVolt.Visible = visible;
        }

        private WSMBS.Result SendModbMStop(bool val)
        {
            // Writes val to coil 998 on the active controller. checkConnected sets it to true
            // before scanning the sub-bus and to false afterwards.
            return this.modbusControl1.WriteSingleCoil(activeChildRegulator.ModbusId, 998, val);
        }

        /// <summary>
        /// Same as the two-argument overload, but the list of connected devices is discarded.
        /// </summary>
        private System.Windows.Forms.DialogResult checkConnected(bool production)
        {
            string slaveBus = null;
            return checkConnected(production, out slaveBus);
        }

        /// <summary>
        /// Scans the devices behind the active controller and reports them in a message box. It
        /// returns the box's result, or Abort when no controller is active or its software is too
        /// old. slaveBus receives a short list used when production is true: sensor module,
        /// pressure sensors and VOC sensor. When production is false the scan also covers slave
        /// controllers and shows only an OK box.
        /// </summary>
        private System.Windows.Forms.DialogResult checkConnected(bool production, out string slaveBus)
        {
            slaveBus = "Connected devices:";
            if (activeChildRegulator == null) return DialogResult.Abort;
            DialogResult res = DialogResult.Abort;
            // A SwVersion of 124 matches the "1.24" text shown when it is lower. Below that, res
            // stays Abort and only non-production callers get a message.
            if (activeChildRegulator.SwVersion >= 124)
            {
                

                string msg = "";

                bool found = false;
                // A controller type of 0 takes the scanning path. Any other value takes the branch
                // that reports the controller as SLAVE, with no bus traffic.
                if (activeChildRegulator.modbRegisters.GetVal("GIL_E_CONTROLLER_TYPE_S16") == 0)
                {
                    // If holding the controller fails, no scan is made. The forward reset and
                    // release below still run.
                    if (SendModbMStop(true) == WSMBS.Result.SUCCESS)
                    {
                        ShowWaitMessage("Scanning bus...",false);   
                        Thread.Sleep(1000);

                        short[] data = new short[10];
                        Result r;

                        //scan for sensor module

                        for (byte slaveId = 129; slaveId < 139; slaveId++)
                        {
                            Thread.Sleep(100);
                            modbusControl1.ModbusForward = slaveId;
                            // Each address from 129 to 138 is read through the controller. A first
                            // register of 21 counts as a sensor module.
                            r = this.modbusControl1.ReadInputRegisters(activeChildRegulator.ModbusId, 0, 3, data);
                            if (r == Result.SUCCESS)
                            {
                                if (data[0] == 21)
                                {
                                    // The reported id is the offset from 129, so address 131 is
                                    // shown as id 2. data[2] is the version in hundredths, e.g.
                                    // 124 shows as 1.24.
                                    msg += "Sensor module with SW version " + Convert.ToString(Convert.ToDecimal(data[2]) / 100) + " and id set to  " + Convert.ToString(slaveId-129) +" found.\r\n";
                                    slaveBus += "\r\n - Sensor module with SW version " + Convert.ToString(Convert.ToDecimal(data[2]) / 100) + ", id set to  " + Convert.ToString(slaveId - 129) +" .";
                                    found = true;
                                }
                            }
                        }
                        if (!found) msg += "No sensor module found\r\n";

                        //scan for pressure sensors
                        //0x59 V_P
                        //0x56 V_TP  
                        //0x50 V_T8999P
                        //0x51 V_L
                        //0x57 V_T8999
                        //0x52 V_TP2
                        //0x58 V_T8999P2
                        //0x55 V_HP
                        //0x53 V_CO2
                        //0x54 V_TPC
                        //0x5A
                        //0x5B
                        //0x5C
                        //0x5D
                        //0x5E
                        //0x5F

                        byte[] pressureSensorIds = { 89, 86, 80, 81, 87, 82, 88, 85, 83, 84, 90, 91, 92, 93, 94, 95 };
                        found = false;
                        
                        // Each address in pressureSensorIds is tried in order. Any successful read
                        // counts as a sensor; unlike the other scans, no type code is checked.
                        for (byte i = 0; i < 16; i++)
                        {
                            Thread.Sleep(100);
                            modbusControl1.ModbusForward = pressureSensorIds[i];
                            r = this.modbusControl1.ReadInputRegisters(activeChildRegulator.ModbusId, 0, 1, data);

                            if (r == Result.SUCCESS)
                            {
                                // The id shown is the array position in hex, not the forward
                                // address. For example i = 10 (address 90) is shown as "a".
                                msg += "Pressure sensor with SW version " + Convert.ToString(Convert.ToDecimal(data[0]) / 100) + " and id set to " + Convert.ToString(i, 16) + " found.\r\n";
                                slaveBus += "\r\n - Pressure sensor with id set to " + Convert.ToString(i, 16) + ".";
                                found = true;
                            }
                        }
                        if (!found) msg += "No pressure sensor found.\r\n";

                        //scan for voc sensor
                        found = false;
                        Thread.Sleep(100);
                        // A single fixed address is read for the VOC sensor. It counts only when
                        // the first register is 22.
                        modbusControl1.ModbusForward = 110;
                        r = this.modbusControl1.ReadInputRegisters(activeChildRegulator.ModbusId, 0, 4, data);
                        if (r == Result.SUCCESS)
                        {
                            if (data[0] == 22)
                            {
                                msg += "VOC sensor with SW version " + Convert.ToString(Convert.ToDecimal(data[2]) / 100) + " found.\r\n";
                                slaveBus += "\r\n - VOC sensor.";
                                found = true;
                            }
                        }
                        if (!found) msg += "No VOC sensor found.\r\n";

                        if (!production)
                        {
                            found = false;
                            // Slave controllers are looked for only outside production, at
                            // addresses 1 to 9, with type code 19. The id shown is the address
                            // itself. These results go into msg but not into slaveBus.
                            for (byte slaveId = 1; slaveId < 10; slaveId++)
                            {
                                Thread.Sleep(100);
                                modbusControl1.ModbusForward = slaveId;
                                r = this.modbusControl1.ReadInputRegisters(activeChildRegulator.ModbusId, 0, 3, data);
                                if (r == Result.SUCCESS)
                                {
                                    if (data[0] == 19)
                                    {
                                        msg += "Slave controller with SW version " + Convert.ToString(Convert.ToDecimal(data[2]) / 100) + " and id set to  " + Convert.ToString(slaveId) + " found.\r\n";
                                        found = true;
                                    }
                                }
                            }
                            if (!found) msg += "No slave controllers found\r\n";
                        }
                        
                    }
                    // The forward address is a property of modbusControl1 that all later requests
                    // share. It is cleared here whether or not the scan ran.
                    modbusControl1.ModbusForward = 0;
                    Thread.Sleep(200);

                    // Runs with the forward address already reset to 0, so the release goes to the
                    // controller itself and not to a sub-bus device. It repeats every 200 ms, at
                    // most 5 times, until the write succeeds. It also runs when the first
                    // SendModbMStop call failed, in which case msg stays empty.
                    int tries = 1;
                    while ((SendModbMStop(false) != WSMBS.Result.SUCCESS) && (tries++ < 5))
                    {
                        Thread.Sleep(200);
                    }

                    HideWaitMessage();
                    Application.DoEvents();
                    // In production the user confirms the list with Yes/No, and that answer is
                    // returned. Otherwise an OK box is shown.
                    if (production) res = MessageBox.Show(msg, "Is this correct?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    else res = MessageBox.Show(msg, "Devices on slave bus", MessageBoxButtons.OK);
                }
                else
                {
                    if (production)
                    {
                        // In production a slave-configured controller skips the test, and the user
                        // decides whether to continue.
                        msg = "Controller configured as SLAVE\r\nBus test is skipped\r\nContinue anyway?\r\n";
                        res = MessageBox.Show(msg, "Devices on slave bus", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else
                    {
                        msg = "Controller configured as SLAVE\r\nOnly applicable on MASTER";
                        res = MessageBox.Show(msg, "Devices on slave bus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                if (!production) MessageBox.Show("Supported from software version 1.24");
            }
            
            return res;
        }

        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent) return;

            ValueChanged((string)(sender as ComboBox).Tag, (sender as ComboBox).SelectedIndex, sender);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
             ValueChanged((string)(sender as CheckBox).Tag, Convert.ToInt32((sender as CheckBox).Checked), sender);
        }

        /// <summary>
        /// Runs the full scan, including slave controllers, and ignores the result.
        /// </summary>
        private void buttonCheckSlaveBus_Click(object sender, EventArgs e)
        {
            checkConnected(false);
        }

        private void buttonUpdateSlaves_Click(object sender, EventArgs e)
        {
            listBoxUpdateLog.Items.Clear();
            listBoxUpdateLog.Visible = true;
            // Calls UpdateFirmware for sub-bus addresses 1 to 9 in turn, the same range the slave
            // controller scan uses. Progress goes to the cleared and now visible log list.
            for (byte slaveId = 1; slaveId < 10; slaveId++)
            {
                UpdateFirmware(activeChildRegulator.ModbusId, slaveId);
            }
        }
        
        private void textBoxStatusTempSetpoint_TextChanged(object sender, EventArgs e)
        {
            decimal val;
            // Units code 0 means the setpoint is in hundredths of °C, e.g. 2150 shows [21.5]. Any
            // other code divides by 10, as for IP °F, e.g. 715 shows [71.5].
            if (GlobalVar.units == 0)
            {
                val = (Convert.ToDecimal(textBoxStatusTempSetpoint.Text) / 100);
            }
            else
            {
                val = (Convert.ToDecimal(textBoxStatusTempSetpoint.Text) / 10);
            }

            labelStatusTempSetpoint.Text = "[" + Convert.ToString(Math.Round(val, 1)) + "]";
        }

        private void textBoxStatusAirflowSetpoint_TextChanged(object sender, EventArgs e)
        {
            // With SI units the airflow is in tenths of l/s, e.g. 125 shows [12.5]. Otherwise the
            // text is shown as it is, in CFM.
            if (GlobalVar.units == 0)
            {
                decimal val = (Convert.ToDecimal(textBoxStatusAirflowSetpoint.Text) / 10);
                labelStatusAirflowSetpoint.Text = "[" + Convert.ToString(Math.Round(val, 1)) + "]";
            }
            else
            {
                labelStatusAirflowSetpoint.Text = "[" + textBoxStatusAirflowSetpoint.Text + "]";
            }
            
        }

        /// <summary>
        /// Copies the selected firmware files into dataPath. Zip archives are extracted there
        /// instead, and existing files are overwritten in both cases. A file that fails shows its
        /// own error box, and the loop moves on to the next file.
        /// </summary>
        private void buttonImportFromFile_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.FileName = "";
            this.openFileDialog1.Filter = "Firmware files|*.csv; *.sfp; *.zip";
            System.Windows.Forms.DialogResult dr = openFileDialog1.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                String msg = "Files imported:";
                foreach (String pathAndfilename in openFileDialog1.FileNames)
                {
                    String fileName = Path.GetFileName(pathAndfilename);
                    
                    if (Path.GetExtension(fileName).ToLower() == ".zip")
                    {
                        ZipFile zip = new ZipFile(pathAndfilename);

                        try
                        {
                            // Extraction puts the archive's entries under dataPath and silently
                            // replaces files with the same names.
                            zip.ExtractAll(dataPath, ExtractExistingFileAction.OverwriteSilently);
                            msg = msg + "\n" + fileName;
                        }
                        catch
                        {
                            MessageBox.Show("Failed to import file " + fileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);   
                        }
                        // The archive is disposed after both success and failure, since the catch
                        // does not leave the loop body.
                        zip.Dispose();
                    }
                    else
                    {
                        try
                        {
                           
                            // "C:\fw\a.sfp" is copied to dataPath\a.sfp. Existing files of the same
                            // name are overwritten.
                            System.IO.File.Copy(pathAndfilename, Path.Combine(dataPath, fileName), true);
                            msg = msg + "\n" + fileName;
                        }
                        catch
                        {
                            MessageBox.Show("Failed to import file " + fileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);   
                        }
                    }
                }
                // "Files imported:" is 15 characters, and each imported file adds a newline and at
                // least one character. A length above 16 therefore means at least one file was
                // imported; if every file failed, no summary is shown.
                if(msg.Length > 16) MessageBox.Show(msg,"Info",MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Disposes the designer's component container when called from Dispose() rather than a
        /// finalizer, then lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
