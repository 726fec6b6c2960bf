/*
 * Moves values between the form's controls and the register set of the selected regulator, and
 * handles login, room-type presets and the service tab. A room-type preset comes from a matching
 * .prm file in the data folder if one exists; otherwise a built-in method sets the registers.
 * After either path, the changed registers are written. Login fixes the user level, which decides
 * which tab pages are added; the production level also builds one regulator from the newest URC1
 * CSV and firmware files, found by the version numbers in their names. Refreshing a tab walks its
 * controls and reads each control's Tag as a register name. The blockChangeEvent and updating
 * flags stop the change handlers from writing refreshed values back. An edited value goes through
 * SetVal, and an accepted value is sent at once with WriteChangedRegisters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using WSMBS;
using System.Threading;
namespace DalteVio
{
    public partial class Form1 : Form
    {
        #region Actions on value update

        /////##################### Type room setting methods ############################/////
        /// <summary>
        /// Consans M5 PASSIV
        /// </summary>
        private void Type_room_5()
        {

            // Nothing happens unless IsUrcActive returns true. SetVal only changes the values held
            // in the register set; buttonSetTypeRoom_Click sends them with WriteChangedRegisters
            // after this method returns.
            if (IsUrcActive())
            {

                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 Funk C
                //DO2 Funk RH
                //DO3 Funk H
                //Occ mode Not occ
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                // In every preset from Type_room_5 to Type_room_11, all three analog outputs,
                // GIL_E_OCC_MODE_S16 and GIL_E_ROOM_TEMP_SENS_USE_S16 are set to 0; the presets
                // differ only in the digital outputs and in GIL_E_IN1USE_S16.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 1);
                // Digital outputs here are 1, 15 and 14.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 15);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                // GIL_E_IN1USE_S16 stays 0 in this preset.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);

            }
        }
        /// <summary>
        /// Consans M5 PASSIVT med sensor
        /// </summary>
        private void Type_room_6()
        {


            // Same guard as Type_room_5: without an active device the register set is left
            // untouched.
            if (IsUrcActive())
            {
  
                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 RH
                //DO2 Ejanv√§nd
                //DO3 Ejanv√§nd
                //Occ mode Not occ
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 3);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 0);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                // Presets 6, 7 and 8 are the ones that set GIL_E_IN1USE_S16 to 2.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 2);
            }
        }
        /// <summary>
        /// Consans M5 PASSIVT med sensor CH
        /// </summary>
        private void Type_room_7()
        {


            // Only writes when IsUrcActive is true; values are staged until WriteChangedRegisters
            // runs in the click handler.
            if (IsUrcActive())
            {

                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 RH
                //DO2 Ejanv√§nd
                //DO3 Funk H
                //Occ mode Not occ
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 3);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
                // The only difference from Type_room_6 is the third digital output, 14 instead of
                // 0.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 2);
            }
        }

        /// <summary>
        /// Consans M5 PASSIVT med sensor C
        /// </summary>
        private void Type_room_8()
        {


            // Guarded by IsUrcActive like the other presets.
            if (IsUrcActive())
            {
   
                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 RH
                //DO2 Funk C
                //DO3 Funk H
                //Occ mode Notocc
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 3);
                // The only difference from Type_room_7 is the second digital output, 15 instead of
                // 0.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 15);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 2);
            }

        }

        /// <summary>
        /// Consans M6 AKTIVT med sensor
        /// </summary>
        private void Type_room_9()
        {

            // Guarded by IsUrcActive like the other presets.
            if (IsUrcActive())
            {
  
                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 Funk RH
                //DO2 Ejanv√§nd
                //DO3 Ejanv√§nd
                //Occ mode Notocc
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 4);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 0);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
            }

        }


        /// <summary>
        /// Consans M6 PASSIVT med sensor
        /// </summary>
        private void Type_room_10()
        {

            // Guarded by IsUrcActive like the other presets.
            if (IsUrcActive())
            {

                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 Funk RH
                //DO2 Ejanv√§nd
                //DO3 Funk H
                //Occ mode Notocc
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 4);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 0);
                // The only difference from Type_room_9 is the third digital output, 14.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);


            }

        }


        /// <summary>
        /// Consans M6 PASSIVT med sensor
        /// </summary>
        private void Type_room_11()
        {

            // Guarded by IsUrcActive like the other presets.
            if (IsUrcActive())
            {

                //AO1 Ejanv√§nd
                //AO2 Ejanv√§nd
                //AO3 Ejanv√§nd
                //DO1 Funk RH
                //DO2 Funk C
                //DO3 Funk H
                //Occ mode Notocc
                // Analoga Utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_1_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_2_APP_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ANA_OUT_3_APP_S16", 0);
                // Digitala utg√•ngar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_1_APP_S16", 4);
                // The only difference from Type_room_10 is the second digital output, 15, which
                // gives the same digital-output set as Type_room_5 but with the first output at 4.
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_2_APP_S16", 15);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_DIG_OUT_3_APP_S16", 14);
                // ’ńrinst√§llningar
                activeChildRegulator.modbRegisters.SetVal("GIL_E_OCC_MODE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_ROOM_TEMP_SENS_USE_S16", 0);
                activeChildRegulator.modbRegisters.SetVal("GIL_E_IN1USE_S16", 0);
            }

        }

        ///<summary>
        ///set typeOfRoom
        ///</summary>
        private void buttonSetTypeRoom_Click(object sender, EventArgs e)
        {
            // With no active device, neither a file nor a preset is applied and nothing is
            // written.
            if (!IsUrcActive())
                return;

            // The file name comes from the selector value; for example, a value of 7 gives
            // dataPath plus "\Type_room_7.prm".
            string fileName = dataPath + "\\" + "Type_room_" + UpDownType_room_select.Value.ToString() + ".prm";
            if (File.Exists(fileName))
            {
                // A file with the matching name takes precedence over the built-in preset methods,
                // so the built-in values apply only to room types with no .prm file.
                activeChildRegulator.LoadFromTextFile(fileName, false);
            }
            else
            {
                // A value outside 1 to 11 matches no case, so no register is set, but
                // WriteChangedRegisters below still runs.
                switch (Convert.ToInt16(UpDownType_room_select.Value))
                {
                    case 1:
                        Type_room_1();
                        break;
                    case 2:
                        Type_room_2();
                        break;
                    case 3:
                        Type_room_3();
                        break;
                    case 4:
                        Type_room_4();
                        break;
                    case 5:
                        Type_room_5();
                        break;
                    case 6:
                        Type_room_6();
                        break;
                    case 7:
                        Type_room_7();
                        break;
                    case 8:
                        Type_room_8();
                        break;
                    case 9:
                        Type_room_9();
                        break;
                    case 10:
                        Type_room_10();
                        break;
                    case 11:
                        Type_room_11();
                        break;
                }
            }
            // Sends whatever registers the previous step left marked as changed, whether the file
            // load or a preset method set them.
            activeChildRegulator.modbRegisters.WriteChangedRegisters();

            

        }

        #endregion

        #region Actions

        /// <summary>
        /// Compares the typed user name and password against four fixed pairs. Each pair is checked
        /// with its own if, but the user names differ, so at most one can match. With no match the
        /// form stays as it is and shows no message.
        /// </summary>
        private void loginButton_Click(object sender, EventArgs e)
        {

            // Copies the typed credentials into the form's userName and passWord fields before
            // comparing them.
            userName = textBoxUser.Text;
            passWord = textBoxPassw.Text;

            String administrator = "admin";//Admin
            String administratortestpw = "<ADMIN_PASSWORD>";

            String service = "service";
            String servicepw = "<SERVICE_PASSWORD>";

            String reader = "reader";
            String readerpw = "<READER_PASSWORD>";

            String pr = "production";
            String prpw = "<PRODUCTION_PASSWORD>";

            // Each successful match calls SetUserOptions, which adds the tabs for that level and
            // disables the login controls.
            if (string.Equals(userName, administrator) && string.Equals(passWord, administratortestpw))
            SetUserOptions(user.ADMIN);
            if (string.Equals(userName, service) && string.Equals(passWord, servicepw))
                SetUserOptions(user.SERVICE);
            if (string.Equals(userName, reader) && string.Equals(passWord, readerpw))
                SetUserOptions(user.READER);
            if (string.Equals(userName, pr) && string.Equals(passWord, prpw))
                SetUserOptions(user.PRODUCTION);

        }   // end logbutton

        /// <summary>
        /// Stores the level in activeUser first, because later handlers such as the label
        /// double-clicks check it. It then adds the tab pages for that level and sizes and shows
        /// the main window.
        /// </summary>
        private void SetUserOptions(user user)
        {
            activeUser = user;
            switch (user)
            {
                // The admin level gets every tab listed here, including tabParameterAccess.
                case user.ADMIN:
                    tabControl1.TabPages.Add(tabConnectionSettings);
                    tabControl1.TabPages.Add(tabStatus);
                    tabControl1.TabPages.Add(tabTypeRoomConfig);
                    tabControl1.TabPages.Add(tabService);
                    tabControl1.TabPages.Add(tabUpdate);
                    tabControl1.TabPages.Add(tabParameterAccess);
                    tabControl1.TabPages.Add(tabAbout);
                    break;
                case user.SERVICE:
                    tabControl1.TabPages.Add(tabConnectionSettings);
                    tabControl1.TabPages.Add(tabStatus);
                    tabControl1.TabPages.Add(tabTypeRoomConfig);
                    // The service level sees the same tabs as admin, but on the room-type
                    // configuration tab the custom configuration group, printer settings button
                    // and save-as button are hidden.
                    groupBoxCustomConf.Visible = false;
                    buttonPrinterSettings.Visible = false;
                    buttonSaveAsTypeRoom.Visible = false;
                    tabControl1.TabPages.Add(tabService);
                    tabControl1.TabPages.Add(tabUpdate);
                    tabControl1.TabPages.Add(tabParameterAccess);
                    tabControl1.TabPages.Add(tabAbout);
                    break;
                // The reader level gets only connection settings, status and about.
                case user.READER:
                    tabControl1.TabPages.Add(tabConnectionSettings);
                    tabControl1.TabPages.Add(tabStatus);
                    tabControl1.TabPages.Add(tabAbout);
                    break;
                // The production level gets only the room-type configuration tab. It also builds a
                // device right away and polls it every 1000 ms, and the not-connected label stays
                // visible until the poll logic changes it.
                case user.PRODUCTION:
                    tabControl1.TabPages.Add(tabTypeRoomConfig);
                    FillPrmCombo();
                    PrepareProductionDevice();
                    timerPollDevice.Interval = 1000;
                    timerPollDevice.Enabled = true;
                    labelDeviceNotConnected.Visible = true;
                    break;
            }


            // A primary screen of exactly 1024 x 600 gets a borderless, maximized window; any
            // other size gets a 1024 x 620 bordered window with AutoSize on.
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            if (screen.Height == 600 && Screen.PrimaryScreen.Bounds.Width == 1024)
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                Width = 1024;
                Height = 600;
                WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
            else
            {
                AutoSize = true;
                this.Width = 1024;
                this.Height = 620;
            }

            CenterToScreen();
            tabControl1.Top = 0;
            tabControl1.Left = 0;
            tabControl1.Visible = true;
            treeDevices.Visible = true;
            statusStrip1.Visible = true;
            // Disabling the login fields and button keeps this method from running a second time
            // through the button and adding the tab pages again.
            textBoxUser.Enabled = false;
            textBoxPassw.Enabled = false;
            buttonLogin.Enabled = false;
        }

        /// <summary>
        /// The order matters: UpdateLatestFiles sets latestUrcCsvFile, which MakeUrcRegulator reads
        /// to build the register set.
        /// </summary>
        private void PrepareProductionDevice()
        {
            UpdateLatestFiles();
            // Uses device id 1, 38400 baud, even parity and one stop bit.
            MakeUrcRegulator(1, 38400, Parity.Even, 1);
        }

        /// <summary>
        /// Replaces the whole result_Regulator list with one new regulator, which then becomes
        /// activeChildRegulator. Its register set is built from latestUrcCsvFile, so
        /// UpdateLatestFiles must run first.
        /// </summary>
        private void MakeUrcRegulator(byte id, int baudrate, Parity parity, int stopbits)
        {
            result_Regulator.Clear();
            activeChildRegulator = new Regulator(id, 19, 15, 9999, modbusControl1.PortName, baudrate, parity, stopbits, 0, modbusControl1,this);
            // The register set is created after the Regulator and then attached to it, because its
            // constructor takes the regulator.
            activeChildRegulator.modbRegisters = new CmodbusRegisters(latestUrcCsvFile, modbusControl1,activeChildRegulator,this);

            result_Regulator.Add(activeChildRegulator);

            // Rebuilds the device tree from the new list and selects the new device by its id.
            UpdateTree();
            SelectDevice(255, id);
        }

        /// <summary>
        /// Picks the newest register CSV, controller firmware and sensor-module firmware from
        /// dataPath. The CSV version is discarded, while the two firmware versions are kept in
        /// latestSwRev and latestSMSwRev. If no file matches a pattern, its file field becomes ""
        /// and its version 0.
        /// </summary>
        private void UpdateLatestFiles()
        {
            short latestVersion;
            string[] dataFiles = Directory.GetFiles(dataPath, "URC1_*.csv");
            latestUrcCsvFile = SearchLatest(dataFiles, out latestVersion);

            dataFiles = Directory.GetFiles(dataPath, "URC1 Controller_*.sfp");
            latestUrcFirmwareFile = SearchLatest(dataFiles, out latestSwRev);

            dataFiles = Directory.GetFiles(dataPath, "URC1 Sensor module_*.sfp");
            latestUrcSMFirmwareFile = SearchLatest(dataFiles, out latestSMSwRev);
        }

        /// <summary>
        /// Works out a version from the last three pieces of each path split on '_' and '.': the
        /// third-from-last piece times 100, plus the second-from-last piece. For "URC1_1_15.csv"
        /// that gives 1*100 + 15 = 115. It returns the file with the highest version and passes
        /// that version out.
        /// </summary>
        private string SearchLatest(string[] files, out short latestVersion)
        {
            string[] splitFilename;
            char[] splitChar = { '_', '.' };
            int majorRev;
            int minorRev;
            string latestFile = "";
            // Starting at 0 with a strict greater-than test means a file whose version works out
            // to 0 or less is never chosen, and of two files with equal versions the first one
            // listed wins.
            latestVersion = 0;

            foreach(string filename in files)
            {
                try                
                {
                    // The full path is split, not just the file name, but only the last three
                    // pieces are read, so separators in folder names do no harm.
                    splitFilename = filename.Split(splitChar);
                    try
                    {
                        // If this piece is not a number, the major part counts as 0. For example,
                        // "URC1 Controller_115.sfp" splits into "...URC1 Controller", "115" and
                        // "sfp", so its version is 0 + 115 = 115.
                        majorRev = Convert.ToInt32(splitFilename[splitFilename.Count() - 3])*100;
                    }
                    catch
                    {
                        majorRev = 0;
                    }
                    // A second-from-last piece that is not a number throws here, and the outer
                    // catch skips that file entirely.
                    minorRev = Convert.ToInt32(splitFilename[splitFilename.Count() - 2]) + majorRev;

                    if (minorRev > latestVersion)
                    {
                        latestFile = filename;
                        latestVersion = (short)minorRev;
                    }
                }
                catch{}
            }

            return latestFile;
        }
        #endregion

        #region Service Actions

        /// <summary>
        /// Passes true so the register set is read from the device before the service tab is
        /// filled.
        /// </summary>
        private void readCurrval_Click(object sender, EventArgs e)
        {

            UpdateServiceTabValues(true);
        }

        /// <summary>
        /// Fills the service tab from the register set, reading from the device first when read is
        /// true. It does nothing without an active device.
        /// </summary>
        private void UpdateServiceTabValues(bool read)
        {
            if (IsUrcActive())
            {
                // In slave mode with no slave connected, the method returns before touching the
                // flags or the controls.
                if (checkBoxSlaveMode.Checked && !modbusControl1.SlaveConnected())
                    return;

                // While updating is true, the int overload of ValueChanged returns SUCCESS without
                // calling SetVal. Radio buttons and check boxes changed by this refresh therefore
                // do not write their values back.
                updating = true;
                if (read)
                {
                    // With read false, the controls show the values already held in the register
                    // set, without a new device read.
                    activeChildRegulator.modbRegisters.RefreshAll();
                }

                UpdateTabControllers(tabService);

                // The commissioning mode and device state are decoded into radio buttons and
                // labels by their own methods, not through control Tags.
                UpdateCommState(activeChildRegulator.modbRegisters.GetVal("GIL_E_COMMISSIONINGMODE_S16"));
                UpdateDeviceState(activeChildRegulator.modbRegisters.GetVal("GIL_E_DEVICE_STATE_S16"));

                // The three force radio buttons carry their register names in their Tags; when all
                // three registers read 0, the noForce option is checked.
                if (activeChildRegulator.modbRegisters.GetVal((string)forceEmerg.Tag) == 0
                    && activeChildRegulator.modbRegisters.GetVal((string)forceHoliday.Tag) == 0
                    && activeChildRegulator.modbRegisters.GetVal((string)forceSNC.Tag) == 0)
                        noForce.Checked = true;

                updating = false;
            }
        }

        /// <summary>
        /// An index outside the combo's item range makes the SelectedIndex setter throw; the
        /// warning is shown and the previous selection stays.
        /// </summary>
        private void UpdateAirCoolSequence(short val)
        {
            try
            {
                comboBoxAirCoolSeq.SelectedIndex = val;
            }
            catch
            {
                MessageBox.Show("GIL_E_AIRCOOLING_SEQUENCE value out of bounds", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same pattern as UpdateAirCoolSequence, for the slave air function combo.
        /// </summary>
        private void UpdateSlaveAirFunction(short val)
        {
            try
            {
                comboBoxSlaveAirFunction.SelectedIndex = val;
            }
            catch
            {
                MessageBox.Show("GIL_E_AIR_SLAVEFUNC_S16 value out of bounds", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        #endregion

        #region Generic Controller actions

        /// <summary>
        /// Sets blockChangeEvent for the whole walk, so the change handlers return early while
        /// controls are filled from registers.
        /// </summary>
        private void UpdateTabControllers(TabPage tab)
        {
            blockChangeEvent = true;
            foreach (Control c in tab.Controls)
            {
                UpdateControl(c);
            }
            blockChangeEvent = false;
        }

        /// <summary>
        /// Only GroupBox children are walked recursively; a control inside any other kind of
        /// container on the tab is not visited.
        /// </summary>
        private void UpdateControl(Control ctrl)
        {
            if (ctrl is GroupBox)
            {
                foreach (Control c in ctrl.Controls)
                {
                    UpdateControl(c);
                }
            }

            // A control with a null or empty Tag is skipped; otherwise its Tag must name a
            // register.
            if (ctrl is TextBox && (string)ctrl.Tag != "" && ctrl.Tag != null)
            {
                // If the register is not valid, SetEnabled disables the control and its old text
                // stays.
                if (SetEnabled(ctrl))
                {
                    ctrl.Text = activeChildRegulator.modbRegisters.GetValString((string)ctrl.Tag);
                }
            }
            else if (ctrl is Label && (string)ctrl.Tag != "" && ctrl.Tag != null)
            {
                if (SetEnabled(ctrl))
                {
                    ctrl.Text = activeChildRegulator.modbRegisters.GetValString((string)ctrl.Tag);
                }
            }
            else if (ctrl is RadioButton && ctrl.Tag != null && (string)ctrl.Tag != "")
            {
                // Any nonzero register value checks the control; 0 unchecks it.
                if (SetEnabled(ctrl))
                {
                    (ctrl as RadioButton).Checked = Convert.ToBoolean(activeChildRegulator.modbRegisters.GetVal((string)ctrl.Tag));
                }
            }
            else if (ctrl is CheckBox && ctrl.Tag != null && (string)ctrl.Tag != "")
            {
                if (SetEnabled(ctrl))
                {
                    (ctrl as CheckBox).Checked = Convert.ToBoolean(activeChildRegulator.modbRegisters.GetVal((string)ctrl.Tag));
                }
            }
            else if (ctrl is ComboBox && ctrl.Tag != null && (string)ctrl.Tag != "")
            {
                // The register value is used directly as the item index, so a value of 2 selects
                // the third item. comboBoxIndexChanged writes SelectedIndex back the same way.
                if (SetEnabled(ctrl))
                {
                    try
                    {
                        (ctrl as ComboBox).SelectedIndex = activeChildRegulator.modbRegisters.GetVal((string)ctrl.Tag);
                    }
                    catch(Exception ex)
                    {
                        // An out-of-range index shows the exception message, and the control keeps
                        // its previous selection.
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Enables the control only when its Tag names a valid register, and returns the resulting
        /// Enabled state so the caller can skip filling a disabled control.
        /// </summary>
        private bool SetEnabled(Control ctrl)
        {
            ctrl.Enabled = activeChildRegulator.modbRegisters.Valid((string)ctrl.Tag);
            return ctrl.Enabled;
        }

        /// <summary>
        /// State codes 0 to 11 set controllerState's text. Any other code leaves that text
        /// unchanged, and the unchanged text is still copied to labelDeviceState.
        /// </summary>
        private void UpdateDeviceState(short state)
        {
            switch (state)
            {
                case 0:
                    controllerState.Text = ("Init");
                    break;
                case 1:
                    controllerState.Text = ("Startup");
                    break;
                case 2:
                    controllerState.Text = ("Occupied");
                    break;
                case 3:
                    controllerState.Text = ("UnOccupied");
                    break;
                case 4:
                    controllerState.Text = ("Holiday");
                    break;
                case 5:
                    controllerState.Text = ("Valve excersise");
                    break;
                case 6:
                    controllerState.Text = ("Summer night cool");
                    break;
                case 7:
                    controllerState.Text = ("Commissioning");
                    break;
                case 8:
                    controllerState.Text = ("Slave");
                    break;
                case 9:
                    controllerState.Text = ("Emergency");
                    break;
                case 10:
                    controllerState.Text = ("Error");
                    break;
                case 11:
                    controllerState.Text = ("Window open");
                    break;
            }

            labelDeviceState.Text = controllerState.Text;
        }
        #endregion
        #region Service Actions

        /// <summary>
        /// Sets the commissioning radio buttons from the GIL_E_COMMISSIONINGMODE_S16 value. Two
        /// encodings exist, chosen by the device's SwVersion, and CommissioningModeChange builds
        /// values in the same two encodings.
        /// </summary>
        private void UpdateCommState(short commState)
        {
            // Below version 115 a single code from 0 to 6 selects one air option and one water
            // option together; codes 5 and 6 open a valve and force air off.
            if (activeChildRegulator.SwVersion < 115) //old structure
            {
                switch (commState)
                {
                    case 0:
                        commAirOff.Checked = true;
                        commWatOff.Checked = true;
                        break;
                    case 1:
                        commHoliFlow.Checked = true;
                        commWatOff.Checked = true;
                        break;
                    case 2:
                        commNoOccFlow.Checked = true;
                        commWatOff.Checked = true;
                        break;
                    case 3:
                        commOccFlow.Checked = true;
                        commWatOff.Checked = true;
                        break;
                    case 4:
                        commMaxFlow.Checked = true;
                        commWatOff.Checked = true;
                        break;
                    case 5:
                        openCoolVale.Checked = true;
                        commAirOff.Checked = true;
                        break;
                    case 6:
                        openHeatValve.Checked = true;
                        commAirOff.Checked = true;
                        break;
                }
                // Return here so the old code is not decoded again by the byte-based rules below.
                return;
            }

            // In version 115 and later the low byte holds the air option; for example, 0x0203
            // gives air code 3, which selects commMaxFlow.
            int commAirState = (commState & 0xff);
            switch (commAirState)
            {
                case 0:
                    commAirOff.Checked = true;
                    break;
                case 1:
                    commNoOccFlow.Checked = true;
                    break;
                case 2:
                    commOccFlow.Checked = true;
                    break;
                case 3:
                    commMaxFlow.Checked = true;
                    break;
                case 4:
                    commHoliFlow.Checked = true;
                    break;
            }

            // The high byte holds the water option; for 0x0203 it is 2, which selects
            // openHeatValve. Unknown codes in either byte leave those radio buttons unchanged.
            switch ((commState & 0xff00) >> 8)
            {
                case 0:
                    commWatOff.Checked = true;
                    break;
                case 1:
                    openCoolVale.Checked = true;
                    break;
                case 2:
                    openHeatValve.Checked = true;
                    break;
            }
        }    
        /// <summary>
        /// Refreshes the status tab on demand.
        /// </summary>
        private void readStatus_Click(object sender, EventArgs e)
        {
            UpdateStatusTab();
        }

        #endregion




        /// <summary>
        /// Any tab switch stops the update timer and clears both auto-update check boxes before
        /// refreshing the newly selected tab.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            timerUpdateTab.Stop();
            checkBoxManualUpdateSetting.Checked = false;
            checkBoxStatusTabUpdate.Checked = false;
            if (tabControl1.SelectedTab == tabTypeRoomConfig)
            {
                FillPrmCombo();
            }
            else if(tabControl1.SelectedTab == tabStatus)
            {
                UpdateStatusTab();
            }
            else if (tabControl1.SelectedTab == tabUpdate)
            {
                FillFirmwareCombo();
            }
            else if (tabControl1.SelectedTab == tabService)
            {
                // The service tab is read from the device each time it is opened.
                UpdateServiceTabValues(true);
            }
        }

        /// <summary>
        /// Lists the .prm files in dataPath by name without their extension. Clearing the list
        /// first means a folder error leaves the combo empty.
        /// </summary>
        void FillPrmCombo()
        {
            comboBoxPrmFiles.Items.Clear();
            try
            {
                string[] fileNames = Directory.GetFiles(dataPath, "*.prm");
                string fileNameStr;

                foreach (string fileName in fileNames)
                {

                    fileNameStr = Path.GetFileName(fileName);
                    // Drops the last four characters, ".prm", so "Type_room_7.prm" is shown as
                    // "Type_room_7".
                    fileNameStr = fileNameStr.Substring(0, fileNameStr.Length - 4);

                    comboBoxPrmFiles.Items.Add(fileNameStr);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        #region Event actions

        /// <summary>
        /// Sends any values the register set holds as changed; with no device selected it does
        /// nothing.
        /// </summary>
        private void writeServsett_Click(object sender, EventArgs e)
        {
            if(activeChildRegulator != null)
                activeChildRegulator.modbRegisters.WriteChangedRegisters();      
        }

        /// <summary>
        /// Text-entry handler. The sender's Tag names the register and its Text must parse as an
        /// Int32 before anything is set.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            // Skips changes made by UpdateTabControllers while it fills controls.
            if (blockChangeEvent)
                return;

            string id = (sender as Control).Tag.ToString();
            string value = (sender as Control).Text;

            // An empty or partial entry, such as a lone minus sign, is not a value yet.
            int val;
            if (!Int32.TryParse(value, out val))
                return;
            // The null check comes after parsing, so text that does not parse returns before the
            // device is checked.
            if (activeChildRegulator == null)
                return;

            errorCode err = activeChildRegulator.modbRegisters.SetVal(id, val);

            ValueChangeAction(id, err, sender);

        }

        /// <summary>
        /// Overload for callers that pass a register name and text directly. Only an empty string
        /// is skipped; any other text must parse with Int16.Parse, which throws otherwise.
        /// </summary>
        private void ValueChanged(string id, string valueStr, object sender)
        {
            if (valueStr == "")
                return;
            if (activeChildRegulator == null)
                return;

            errorCode err = activeChildRegulator.modbRegisters.SetVal(id, Int16.Parse(valueStr));

            ValueChangeAction(id, err, sender);
        }

        /// <summary>
        /// Overload used by combo boxes, radio buttons and commissioning changes. It checks
        /// updating but not blockChangeEvent, so the callers make that check themselves.
        /// </summary>
        private errorCode ValueChanged(string id, int value, object sender)
        {
            // During UpdateServiceTabValues this reports success without setting or writing
            // anything.
            if (updating)
                return errorCode.SUCCESS;
            if (activeChildRegulator == null)
                return errorCode.NO_DEVICE_SELECTED;

            errorCode err = activeChildRegulator.modbRegisters.SetVal(id, value);

            ValueChangeAction(id, err, sender);
            return err;
        }
            
        
        /// <summary>
        /// Turns the SetVal result into a warning, or into an immediate write on success, so each
        /// accepted edit reaches the device right away. Any other error code gives neither a
        /// message nor a write.
        /// </summary>
        private void ValueChangeAction(string id, errorCode err, object sender)
        {
            string message = "";
            switch (err)
            {
                case errorCode.NOT_FOUND:
                    message = "Parameter not found";
                    break;
                case errorCode.VALUE_TO_LOW:
                case errorCode.VALUE_TO_HIGH:
                    // The allowed range text comes from the register set, for both too-low and
                    // too-high values.
                    message = "Value out of range. Allowed values are " + activeChildRegulator.modbRegisters.GetAllowedRange(id);
                    break;
                case errorCode.NOT_WRITE_REGISTER:
                    message = "Parameter not writable";
                    break;
                case errorCode.SUCCESS:
                    activeChildRegulator.modbRegisters.WriteChangedRegisters();
                    break;
            }

            // After a warning, focus goes back to the control that sent the rejected value so the
            // user can correct it.
            if (message != "")
            {
                MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                (sender as Control).Focus();
            }

            // The configuration tab is refreshed after every edit attempt, accepted or not, while
            // that tab is shown.
            if (tabControl1.SelectedTab == tabTypeRoomConfig)
                UpdateConfigTab();
        }

        private void comboBoxIndexChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // The selected index is sent as the register value, mirroring how UpdateControl sets
            // SelectedIndex from the register.
            ValueChanged((string)(sender as ComboBox).Tag, (sender as ComboBox).SelectedIndex, sender);
        }

        /// <summary>
        /// A type of 0 changes the air option and a type of 1 the water option. For version 115 and
        /// later, value is the code placed in that byte; below 115, oldval is the complete single
        /// code sent instead.
        /// </summary>
        private void CommissioningModeChange(int type, int value, int oldval, object sender)
        {
            if (blockChangeEvent)
                return;

            if (activeChildRegulator != null)
            {
                // The current register value is read so the byte that is not being changed keeps
                // its setting.
                short origValue = activeChildRegulator.modbRegisters.GetVal("GIL_E_COMMISSIONINGMODE_S16");
                short newValue = 0;


                if (activeChildRegulator.SwVersion < 115) //old structure
                {
                    // In the old encoding one code cannot hold both an air option and a water
                    // option. Choosing one therefore resets the other group to off, with events
                    // blocked so that reset does not call back in here.
                    blockChangeEvent = true;
                    if (type == 0)
                    {
                        commWatOff.Checked = true;
                    }
                    else if (type == 1)
                    {
                        commAirOff.Checked = true;
                    }
                    blockChangeEvent = false;
                    newValue = (short)(oldval);
                }
                else
                {
                    if (type == 0)
                    {
                        // Replaces the low byte: with 0x0102 stored and value 3, this gives 0x0100
                        // | 3 = 0x0103.
                        newValue = (short)((origValue & 0xff00) | value);
                    }
                    else if (type == 1)
                    {
                        // Replaces the high byte: with 0x0103 stored and value 2, this gives
                        // 0x0003 | 0x0200 = 0x0203.
                        newValue = (short)((origValue & 0x00ff) | (value << 8));
                    }
                    else
                        throw new NotSupportedException();
                }
                // Goes through the int overload, so an accepted value is written immediately.
                ValueChanged("GIL_E_COMMISSIONINGMODE_S16", newValue, sender);
            }
        }

        private void commOff_CheckedChanged(object sender, EventArgs e)
        {

            if (blockChangeEvent)
                return;

            // Air off: air code 0, or old code 0.
            CommissioningModeChange(0, 0, 0, sender);
        }

        private void commHoliFlow_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Holiday flow: air code 4, or old code 1, matching UpdateCommState's decoding.
            CommissioningModeChange(0, 4, 1, sender);
        }

        private void commNoOccFlow_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Unoccupied flow: air code 1, or old code 2.
            CommissioningModeChange(0, 1, 2, sender);
        }

        private void commOccFlow_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Occupied flow: air code 2, or old code 3.
            CommissioningModeChange(0, 2, 3, sender);
        }

        private void commMaxFlow_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Maximum flow: air code 3, or old code 4.
            CommissioningModeChange(0, 3, 4, sender);
        }

        private void openCoolVale_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Cool valve: water code 1 in the high byte, or old code 5.
            CommissioningModeChange(1, 1, 5, sender);
        }

        private void openHeatValve_CheckedChanged(object sender, EventArgs e)
        {
            if (blockChangeEvent)
                return;

            // Heat valve: water code 2 in the high byte, or old code 6.
            CommissioningModeChange(1, 2, 6, sender);
        }

        /// <summary>
        /// Sends 1 when the radio button is checked and 0 when it is unchecked, then shows the
        /// device state read back from the device.
        /// </summary>
        private void forceEmerg_CheckedChanged(object sender, EventArgs e)
        {
            // These force handlers do not check blockChangeEvent; the int overload still returns
            // early while updating is true.
            ValueChanged("GIL_B_EMERGENCY", Convert.ToInt16((sender as RadioButton).Checked), sender);
            UpdateState();
        }

        private void forceHoliday_CheckedChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_B_HOLIDAY", Convert.ToInt16((sender as RadioButton).Checked), sender);
            UpdateState();
        }

        private void forceSNC_CheckedChanged(object sender, EventArgs e)
        {
            ValueChanged("GIL_B_SUMMER_NIGHT_COOL", Convert.ToInt16((sender as RadioButton).Checked), sender);
            UpdateState();
        }

        /// <summary>
        /// Pauses the UI thread for 100 ms, then reads the state register straight from the device
        /// with ReadVal, not the held value, and shows it.
        /// </summary>
        private void UpdateState()
        {
            if (activeChildRegulator != null)
            {
                System.Threading.Thread.Sleep(100);
                UpdateDeviceState(activeChildRegulator.modbRegisters.ReadVal("GIL_E_DEVICE_STATE_S16"));
            }
        }

        #endregion
        /// <summary>
        /// The percentage must lie within progressBar2's Minimum and Maximum, or the Value setter
        /// throws. DoEvents processes pending window messages so the bar repaints while the UI
        /// thread is busy.
        /// </summary>
        private void modbusControl1_ProgressUpdated(int percentCompleted)
        {
            progressBar2.Value = percentCompleted;
            Application.DoEvents();
        }


        private void LoadMBfilebutton_Click(object sender, EventArgs e)
        {
       
        }

 

      
        ///<summary>
        /// Get Modbus register address
        ///</summary>
        private ushort getMBreg(string p)
        {
            // Looks up the register's Modbus address by name in the active device's register set,
            // so a device must be selected.
            return activeChildRegulator.modbRegisters.GetAddress(p);
        }

        /// <summary>
        /// Only a Shift double-click by the admin level does anything. It adds tabTypeRoom, which
        /// no login level adds, together with the other tabs, and removes tabParameterAccess.
        /// </summary>
        private void label53_DoubleClick_1(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys == Keys.Shift) && (activeUser == user.ADMIN))
            {
                tabControl1.TabPages.Add(tabConnectionSettings);
                tabControl1.TabPages.Add(tabStatus);
                tabControl1.TabPages.Add(tabTypeRoom);
                tabControl1.TabPages.Add(tabTypeRoomConfig);
                tabControl1.TabPages.Add(tabService);
                tabControl1.TabPages.Add(tabUpdate);
                tabControl1.TabPages.Add(tabAbout);
                tabControl1.TabPages.Remove(tabParameterAccess);
            }
        }

        /// <summary>
        /// Behaves the same as label53_DoubleClick_1: the Shift modifier and the admin level are
        /// both required.
        /// </summary>
        private void label52_DoubleClick(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys == Keys.Shift) && (activeUser == user.ADMIN))
            {
                tabControl1.TabPages.Add(tabConnectionSettings);
                tabControl1.TabPages.Add(tabStatus);
                tabControl1.TabPages.Add(tabTypeRoom);
                tabControl1.TabPages.Add(tabTypeRoomConfig);
                tabControl1.TabPages.Add(tabService);
                tabControl1.TabPages.Add(tabUpdate);
                tabControl1.TabPages.Add(tabAbout);
                tabControl1.TabPages.Remove(tabParameterAccess);
            }
        }
    }
}
