/*
 * Describes one device on a Modbus serial line: its bus ID, its component and application IDs, its
 * software version, its port settings and a register set held in CmodbusRegisters. Devices form a
 * tree through AddChild, which hands the shared ModbusControl and form down to each child and
 * links the child back through Parent. The component and application IDs decide the zone or room
 * type, the display name and how the software version is printed. The register set must exist,
 * through CreateModbusList or LoadFromFile, before either save method or LoadFromTextFile can
 * succeed. Otherwise the null access is caught and they return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace DalteVio
{
    class Regulator
    {
        /// <summary>
        /// Written as the first Int32 of every binary save; ReadFromFile rejects a file whose first
        /// value differs.
        /// </summary>
        const int FILE_VERSION = 1;
        protected byte m_modbusID;
        protected int m_componentID;
        protected int m_applicationID;
        protected int m_swVersion;
        protected string m_comport;
        protected int m_baudrate;
        protected WSMBS.Parity m_parity;
        protected int m_stopbits;
        protected int m_internalChildren;
        /// <summary>
        /// Filled only by AddChild, which also sets each child's parent to this regulator.
        /// </summary>
        private List<Regulator> m_children;
        /// <summary>
        /// Stays null until the RegulatorName getter matches a known ID pair or a binary file is
        /// loaded; WriteToFile stores null as an empty string.
        /// </summary>
        protected String name;
        #region dataContainers
        /// <summary>
        /// Null until CreateModbusList or ReadFromFile assigns it; AddChild never creates one for a
        /// child.
        /// </summary>
        internal CmodbusRegisters modbRegisters;
        #endregion

        private Regulator parent;
        private modbusControl.ModbusControl modbCtrl;
        private Form1 callingForm;
        /// <summary>
        /// This constructor leaves all IDs at zero and m_type at 0, which is no member of
        /// DeviceType. Type then reads "type not defined" and isZone and isRoom are false until
        /// LoadFromFile recomputes the type; callingForm also stays null.
        /// </summary>
        public Regulator(modbusControl.ModbusControl modbCtrl)
        {

            m_children = new List<Regulator>();
            parent = null;
            this.modbCtrl = modbCtrl;
        }

        public Regulator(byte modbusID, int componentID, int applicationID, int swVersion,
        string comport, int baudrate, WSMBS.Parity parity, int stopbits, int internalChildren,
        modbusControl.ModbusControl modbusCtrl, Form1 _callingForm)
        {

            m_modbusID = modbusID;
            m_componentID = componentID;
            m_applicationID = applicationID;
            m_swVersion = swVersion;
            m_comport = comport;
            m_baudrate = baudrate;
            m_parity = parity;
            m_stopbits = stopbits;
            m_internalChildren = internalChildren;
            // Type is fixed here from component and application ID, and again when a file is
            // loaded; later changes to those properties do not update it.
            m_type = GetDeviceType();
            m_children = new List<Regulator>();
            modbCtrl = modbusCtrl;
            parent = null;
            callingForm = _callingForm;
        }

        protected enum DeviceType
        {
            ZONE = 1,
            ROOM = 2,
            /// <summary>
            /// Returned by GetDeviceType for any ID pair that matches no rule.
            /// </summary>
            NA = 99
        }

        /// <summary>
        /// Never saved to file; it is rebuilt from the IDs whenever they are set through the full
        /// constructor or read back by ReadFromFile.
        /// </summary>
        protected DeviceType m_type;

        /// <summary>
        /// A component ID of 2 counts as zone only with application 8 or 13; IDs 3 and 6 are
        /// room for any application.
        /// </summary>
        private DeviceType GetDeviceType()
        {
            DeviceType type;
            // Checked top to bottom. For example, component 2 with application 8 gives ZONE, while
            // component 2 with application 1 falls through to NA.
            if (m_componentID == 2 && m_applicationID == 8) type = DeviceType.ZONE; // D1D2
            else if (m_componentID == 2 && m_applicationID == 13) type = DeviceType.ZONE; // Router (D1D2)
            else if (m_componentID == 3) type = DeviceType.ROOM; // Wega 1
            else if (m_componentID == 6) type = DeviceType.ROOM; // Adapt
            else if (m_componentID == 19 && m_applicationID == 15) type = DeviceType.ROOM; // URC1
            else type = DeviceType.NA;
            return type;
        }

        public byte ModbusId
        {
            get { return m_modbusID; }
            set { m_modbusID = value; }
        }

        public int ComponentID
        {
            get { return m_componentID; }
            set { m_componentID = value; }
        }

        public int ApplicationID
        {
            get { return m_applicationID; }
            set { m_applicationID = value; }
        }
        
        public int SwVersion
        {
            get { return m_swVersion; }
            set { m_swVersion = value; }
        }

        public string Comport
        {
            get { return m_comport; }
            set { m_comport = value; }
        }

        public int Baudrate
        {
            get { return m_baudrate; }
            set { m_baudrate = value; }
        }

        public WSMBS.Parity Parity
        {
            get { return m_parity; }
            set { m_parity = value; }
        }

        public int Stopbits
        {
            get { return m_stopbits; }
            set { m_stopbits = value; }
        }

        public int InternalChildren
        {
            get { return m_internalChildren; }
            set { m_internalChildren = value; }
        }

        public string Type
        {
            get
            {
                String str = "";
                // NA and the unset value 0 both reach the default branch.
                switch (m_type)
                {
                    case DeviceType.ZONE: str = "zone"; break;
                    case DeviceType.ROOM: str = "room"; break;
                    default: str = "type not defined"; break;
                }
                return str;
            }
        }

        // Returns the List of all children of this regulator (empty list if this regulator has no children):
        public List<Regulator> Children
        {
            get { return m_children; }
        }

        // Adds one regulator (including all relevant info) to this regulator as its child:
        public Regulator AddChild(byte modbusId, int componentID, int applicationID, int swVersion, string comport,
            int baudrate, WSMBS.Parity parity, int stopbits, int internalChildren)
        {
            // The child gets this regulator's ModbusControl and form but no register set of its
            // own.
            Regulator r = new Regulator(modbusId, componentID, applicationID, swVersion, comport, baudrate, parity,
                stopbits, internalChildren, modbCtrl, callingForm);
            m_children.Add(r);
            // Set after the child is added, so both links exist before the child is returned.
            r.parent = this;
            return r;
        }

        // Returns the values of this regulator as string:
        public override string ToString()
        {
            return "Modbus ID: " + m_modbusID + " Component ID: " + m_componentID + " Application ID: " + m_applicationID +
                " SW version: " + m_swVersion + " COMport: " + m_comport + " Baudrate: " + m_baudrate + " Parity: " + m_parity +
                " Stopbits: " + m_stopbits + " InternalChildren: " + m_internalChildren;
        }

        public string RegulatorName
        {
            get
            {
                // The checks are independent ifs with no else, and the pairs do not overlap. When
                // nothing matches, the previous value of name is returned unchanged: null if it
                // was never set, or the name read from file. The getter stores its match in name,
                // so the next SaveToFile writes that value.
                if (m_componentID == 2 && m_applicationID == 8)
                {
                    name = "D1D2";
                }
                if (m_componentID == 2 && m_applicationID == 13)
                {
                    name = "Router";
                }
                if (m_componentID == 3 && m_applicationID == 1)
                {
                    name = "W3";
                }
                if (m_componentID == 3 && m_applicationID == 2)
                {
                    name = "W1";
                }
                if (m_componentID == 3 && m_applicationID == 3)
                {
                    name = "W";
                }
                if (m_componentID == 3 && m_applicationID == 4)
                {
                    name = "A1";
                }
                if (m_componentID == 3 && m_applicationID == 5)
                {
                    name = "A2";
                }
                if (m_componentID == 3 && m_applicationID == 6)
                {
                    name = "A3";
                }
                if (m_componentID == 3 && m_applicationID == 7)
                {
                    name = "A4";
                }
                if (m_componentID == 3 && m_applicationID == 8)
                {
                    name = "D1D2";
                }
                if (m_componentID == 3 && m_applicationID == 9)
                {
                    name = "ROT";
                }
                if (m_componentID == 3 && m_applicationID == 10)
                {
                    name = "W4";
                }
                // Any application ID matches here, unlike component 3, which needs applications 1
                // to 10.
                if (m_componentID == 6)
                {
                    name = "Adapt";
                }
                if (m_componentID == 19 && m_applicationID == 15)
                {
                    name = "URC1";
                }
                return name;
            }
        }

        public bool isZone
        {
            get
            {
                return m_type == DeviceType.ZONE;
            }
        }

        public bool isRoom
        {
            get
            {
                return m_type == DeviceType.ROOM;
            }
        }

        public Regulator Parent
        {
            get
            {
                return parent;
            }
        }
        
        #region saveload
        public bool SaveToFile(string fileName)
        {
            bool success = true;
            try
            {
                // FileMode.Create replaces an existing file, so it is emptied before any data is
                // written; a failure later leaves it partly written.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    this.WriteToFile(bw);
                    // Closing the writer flushes buffered data and also closes the stream; the
                    // using block then disposes the already closed stream.
                    bw.Close();
                }
            }
            catch { success = false; }
            return success;
        }

        public bool LoadFromFile(string fileName)
        {
            bool success = false;
            try
            {
                // A missing file leaves success false; ReadFromFile catches its own errors and
                // reports them through its return value.
                if (File.Exists(fileName))
                {
                    FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    BinaryReader br = new BinaryReader(fs);
                    success = this.ReadFromFile(br);
                    br.Close();
                }
            }
            catch { success = false; }

            return success;
        }

        private void WriteToFile(BinaryWriter bw)
        {
            bw.Write(FILE_VERSION); // Write the fileversion
            // The modbus ID takes one byte and every other number four. The write order must match
            // ReadFromFile exactly, or every later field is read from the wrong offset.
            bw.Write(this.m_modbusID);
            bw.Write(this.m_componentID);
            bw.Write(this.m_applicationID);
            bw.Write(this.m_swVersion);
            // BinaryWriter throws on a null string, so a null comport makes the save fail; a name
            // that was never set is written empty.
            bw.Write(this.m_comport);
            bw.Write(this.m_baudrate);
            // Parity is stored as its integer value and cast back to WSMBS.Parity on load.
            bw.Write(Convert.ToInt32(this.m_parity));
            bw.Write(this.m_stopbits);
            bw.Write(this.m_internalChildren);
            bw.Write(this.name ?? "");
            // The register data follows directly in the same stream, so
            // CmodbusRegisters.ReadFromFile must read it in the same order; a null modbRegisters
            // throws here and SaveToFile returns false.
            this.modbRegisters.WriteToFile(bw);
        }

        private bool ReadFromFile(BinaryReader br)
        {
            try
            {
                // Any value other than FILE_VERSION is rejected.
                int fileVersion = br.ReadInt32();
                if (fileVersion == FILE_VERSION)
                {
                    // Fields are overwritten one at a time, so a stream that ends midway leaves
                    // the earlier fields changed while the method returns false.
                    this.m_modbusID = br.ReadByte();
                    this.m_componentID = br.ReadInt32();
                    this.m_applicationID = br.ReadInt32();
                    this.m_swVersion = br.ReadInt32();
                    this.m_comport = br.ReadString();
                    this.m_baudrate = br.ReadInt32();
                    this.m_parity = (WSMBS.Parity)br.ReadInt32();
                    this.m_stopbits = br.ReadInt32();
                    this.m_internalChildren = br.ReadInt32();
                    this.name = br.ReadString();
                    // Needed because the IDs just changed; the type itself is not in the file.
                    m_type = GetDeviceType();
                    // An existing register set is reused and filled from the stream; otherwise a
                    // new one is bound to this regulator and its form.
                    if (modbRegisters == null) modbRegisters = new CmodbusRegisters(modbCtrl, this, callingForm);
                    modbRegisters.ReadFromFile(br);
                }
                else { return false; }
                return true;
            }
            catch { return false; }
        }
        #endregion
        internal void CreateModbusList(string csvFile, modbusControl.ModbusControl modbusCtrl)
        {
            // Replaces any existing register set and uses the ModbusControl passed in, which may
            // differ from the one stored in modbCtrl.
            modbRegisters = new CmodbusRegisters(csvFile, modbusCtrl, this, callingForm);
        }

        internal bool IsConnected()
        {
            UInt16 response;
            // The device counts as connected only when a hardware-code read at its modbus ID
            // returns SUCCESS; the code value itself is discarded.
            return modbCtrl.ReadHwCode(this.ModbusId, out response) == WSMBS.Result.SUCCESS;
        }

        internal bool SaveToTextFile(String fileName, bool append)
        {
            bool success = false;
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName, append))
                {
                    // The first line pairs this key with the trimmed identification string, and
                    // the register lines follow. With append true, they are added after any
                    // existing content.
                    string identString = "GIL_ASCII_NAME=";
                    identString += modbRegisters.GetIdentificationString(true).Trim();
                    sw.WriteLine(identString);

                    success = modbRegisters.WriteToTextFile(sw);
                }
            }
            catch { success = false; }
            return success;
        }

        internal bool LoadFromTextFile(string fileName, bool customConfig)
        {
            // Starts true, so a missing file returns true without reading anything, unlike
            // LoadFromFile, which returns false.
            bool success = true;
            try
            {
                if (File.Exists(fileName))
                {
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        success = modbRegisters.ReadFromTextFile(sr,customConfig);
                    }
                }
            }
            catch { success = false; }

            return success;
        }

        public string SwVersionStr
        {
            get
            {
                string str = "";

                switch (m_componentID)
                {
                    case 2: // D1D2
                    case 3: // Wega
                        // The high byte is the major version and the low byte the minor one. For
                        // example, 0x0210 gives 2*100+16 = 216, and 216/100 prints as 2.16 using
                        // the current culture's decimal separator.
                        str = Convert.ToString((Convert.ToDouble(((m_swVersion & 0xFF00) >> 8) * 100 + (m_swVersion & 0x00FF))) / 100);
                        break;
                    case 4: // DF
                    case 5: // Sentio
                        // The version is stored in hundredths, so 215 prints as 2.15.
                        str = Convert.ToString(Convert.ToDouble(m_swVersion) / 100);
                        break;
                    case 6: // Adapt
                        // Printed as the raw integer with no scaling.
                        str = Convert.ToString(m_swVersion);
                        break;
                    default:
                        // Unlisted components use the same hundredths scaling as cases 4 and 5.
                        str = Convert.ToString(Convert.ToDouble(m_swVersion) / 100);
                        break;
                }
                return str;
            }
        }
    }
}
