/*
 * Holds the Modbus register map for one controller, loaded from a semicolon-separated text file or
 * from a binary save, and keeps a cached value for each item. Items are sorted by type and
 * address, then grouped into runs of consecutive addresses per type, so the refresh methods can
 * read many values per request and copy each value back into its item by address. Every public
 * refresh, single read and write calls StartComm first, which picks the Modbus id and forward
 * target from the regulator and its parent. The name and serial readers do not call StartComm and
 * reuse whatever target the last call chose. Writes send only items reporting a change and hold
 * the serial-setting registers to the end, while the text save and load exchange id=value lines
 * that only touch the cached items.
 */
using System;
using System.Collections.Generic;
using modbusControl;
using WSMBS;
using System.Windows.Forms;
using System.IO;


namespace DalteVio
{
    /// <summary>
    /// Owns the item list and the per-type read runs for one regulator. The Modbus control,
    /// regulator and form come from the caller and are only referenced here.
    /// </summary>
    class CmodbusRegisters
    {
        /// <summary>
        /// Number of attempts for each run in the bulk refreshes. Single reads, name and serial
        /// reads and writes are tried once.
        /// </summary>
        const int retries = 5;
        /// <summary>
        /// Every register known for the regulator, ordered by type then address after ReadFile.
        /// Lookups scan it in order, so with a duplicate id or a duplicate type and address the
        /// first item wins.
        /// </summary>
        List<CmodbusItem> modbusItems;
        /// <summary>
        /// Shared Modbus link. StartComm changes its ModbusForward setting, and that setting stays
        /// in effect for every later request until the next StartComm.
        /// </summary>
        modbusControl.ModbusControl mbCtrl;
        Regulator regulator;
        /// <summary>
        /// Slave id used in every request. Only StartComm sets it, so it is 0 until StartComm has
        /// run once.
        /// </summary>
        byte modbusId;

        /// <summary>
        /// Runs of consecutive addresses for each register type, built by MakeReadLists from
        /// modbusItems. They stay null until that runs, so the refresh methods need a loaded
        /// register map.
        /// </summary>
        List<readinterval> readCoilList;
        List<readinterval> readInputList;
        List<readinterval> readIRegList;
        List<readinterval> readHRegList;
        DateTime portClosed;
        /// <summary>
        /// Log opened at the start of each public refresh and closed at its end. The Action methods
        /// write to it, so they must only run inside that window.
        /// </summary>
        CDebugLog debug;
        /// <summary>
        /// Used by StartComm to show a wait message when the link is an HMI slave.
        /// </summary>
        Form1 callingForm;

        /// <summary>
        /// An empty file name skips the load. The item list then stays empty and the read lists
        /// stay null until ReadFromFile supplies items.
        /// </summary>
        public CmodbusRegisters(string fileName, ModbusControl modbusControl, Regulator regulator, Form1 _callingForm)
        {
            portClosed = DateTime.Now;
            modbusItems = new List<CmodbusItem>();
            mbCtrl = modbusControl;
            this.regulator = regulator;
            if (fileName != "")
            {
                // ReadFile has to finish before MakeReadLists, because the runs are built from the
                // items it adds.
                ReadFile(fileName);
                MakeReadLists();
            }
            callingForm = _callingForm;
        }
        /// <summary>
        /// Creates an empty map with no read lists. Items come later from ReadFromFile, which
        /// builds the lists when the map is empty.
        /// </summary>
        public CmodbusRegisters(ModbusControl modbCtrl, Regulator regulator, Form1 _callingForm)
        {
            modbusItems = new List<CmodbusItem>();
            mbCtrl = modbCtrl;
            this.regulator = regulator;
            callingForm = _callingForm;
        }
        /// <summary>
        /// Rebuilds the runs for all four types from the current items. Existing lists are cleared
        /// rather than replaced, so any earlier runs are discarded.
        /// </summary>
        void MakeReadLists()
        {
            if (readCoilList == null)
                readCoilList = new List<readinterval>();
            else readCoilList.Clear();
            if (readInputList == null)
                readInputList = new List<readinterval>();
            else readInputList.Clear();
            if (readIRegList == null)
                readIRegList = new List<readinterval>();
            else readIRegList.Clear();
            if (readHRegList == null)
                readHRegList = new List<readinterval>();
            else readHRegList.Clear();
            MakeReadList(readCoilList, modbusRegisterType.COIL);
            MakeReadList(readInputList, modbusRegisterType.INPUT_STATUS);
            MakeReadList(readIRegList, modbusRegisterType.INPUT_REGISTER);
            MakeReadList(readHRegList, modbusRegisterType.HOLDING_REGISTER);
        }
        /// <summary>
        /// Groups the addresses of one type into runs of consecutive addresses, each at most
        /// maxRead long, and appends them to list in ascending order. Example with registers 0 to
        /// 11: the runs are (start 0, quantity 10) and (start 10, quantity 2). The first run was
        /// closed by the size limit, not by a gap.
        /// </summary>
        void MakeReadList(List<readinterval> list, modbusRegisterType type)
        {
            // Registers are read at most 10 per request and bit types at most 100, which bounds
            // how many values each request returns.
            int maxRead = 10;
            if ((type == modbusRegisterType.COIL) || (type == modbusRegisterType.INPUT_STATUS))
                maxRead = 100;
            List<ushort> addressList = new List<ushort>();
            foreach (CmodbusItem mbItem in modbusItems)
            {
                if (mbItem.MB_Type == type)
                    addressList.Add(mbItem.Address);
            }
            ushort quantity = 0;
            // 9999 means no previous address, so the first address always opens a new run; con is
            // still null then, so nothing is added.
            ushort lastAddress = 9999;
            readinterval con = null;
            // Sorting makes consecutive addresses adjacent, which the run test below depends on,
            // so the order of the item list does not matter here.
            addressList.Sort();
            foreach (ushort address in addressList)
            {
                // A run is closed when the next address is not consecutive or when it already holds
                // maxRead addresses. Example: addresses 3,4,5,9 give runs (start 3, quantity 3) and
                // (start 9, quantity 1).
                if ((address != lastAddress + 1) || (quantity == maxRead))
                {
                    if (con != null)
                    {
                        con.quantity = quantity;
                        list.Add(con);
                    }
                    con = new readinterval();
                    con.start = address;
                    // Reset here and incremented below, so a new run counts its first address as
                    // 1.
                    quantity = 0;
                }
                lastAddress = address;
                quantity++;
            }
            // The run still open after the last address.
            if (con != null)
            {
                con.quantity = quantity;
                list.Add(con);
            }
        }

        /// <summary>
        /// Refreshes coils, discrete inputs, input registers and holding registers in that order.
        /// It stops at the first type whose result is not SUCCESS, so later types keep their old
        /// cached values. A type with no runs returns INIT, which also ends the chain.
        /// </summary>
        public Result RefreshAll()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                // The log has to exist before the Action methods run, because each of them writes
                // every attempt to it.
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshAll id " + modbusId.ToString());
                result = RefreshCoilsAction();
                if (result == Result.SUCCESS)
                {
                    result = RefreshInputStatusAction();
                    if (result == Result.SUCCESS)
                    {
                        result = RefreshInputRegistersAction();
                        if (result == Result.SUCCESS)
                            result = RefreshHoldingRegistersAction();
                    }
                }
                debug.Close();
            }
            return result;
        }
        /// <summary>
        /// Refreshes only the writable types, coils and then holding registers. Unlike RefreshAll,
        /// a coil failure does not stop the holding register read.
        /// </summary>
        public Result RefreshWritable()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshWritable id " + modbusId.ToString());
                // Both types are always read; if both fail the holding register result is
                // reported.
                Result res1 = RefreshCoilsAction();
                Result res2 = RefreshHoldingRegistersAction();
                if (res1 != Result.SUCCESS)
                {
                    result = res1;
                }
                if (res2 != Result.SUCCESS)
                {
                    result = res2;
                }
                debug.Close();
            }
            return result;
        }
        /// <summary>
        /// Each single-type refresh below follows the same pattern: select the target, open the
        /// log, read every run of one type and return the result of the last read.
        /// </summary>
        public Result RefreshInputStatus()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshInputStatus id " + modbusId.ToString());
                result = RefreshInputStatusAction();
                debug.Close();
            }
            return result;
        }
        public Result RefreshInputRegisters()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshInputRegisters id " + modbusId.ToString());
                result = RefreshInputRegistersAction();
                debug.Close();
            }
            return result;
        }
        public Result RefreshHoldingRegisters()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshHoldingRegisters id " + modbusId.ToString());
                result = RefreshHoldingRegistersAction();
                debug.Close();
            }
            return result;
        }
        public Result RefreshCoils()
        {
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                debug = new CDebugLog("CModbusRegisters.log");
                debug.WriteString("RefreshCoils id " + modbusId.ToString());
                result = RefreshCoilsAction();
                debug.Close();
            }
            return result;
        }
        /// <summary>
        /// Reads each coil run into one buffer and copies its first quantity values into the items,
        /// where buffer index j maps to address start + j. With no runs the loop never executes and
        /// INIT is returned.
        /// </summary>
        Result RefreshCoilsAction()
        {
            Result result = Result.INIT;
            // Bit reads use a buffer of 2000, which covers the largest run built here (100).
            bool[] coils = new bool[2000];
            int i, j;
            foreach (readinterval con in readCoilList)
            {
                i = 0;
                do
                {
                    // Each run is tried up to retries times. A run whose tries all failed ends
                    // the refresh with its result, and its values are not copied into items.
                    result = mbCtrl.ReadCoils(modbusId, con.start, con.quantity, coils); i++;
                    debug.WriteString("ReadCoils: " + result.ToString() + " retry: " + i.ToString());
                } while ((result != Result.SUCCESS) && (i < retries));
                if (result != Result.SUCCESS)
                    break;
                // Values are copied only after a successful read, so the buffer holds this run's
                // data starting at index 0. Example: run (start 20, quantity 3) updates the coils
                // at 20, 21 and 22 from coils[0] to coils[2].
                for (j = 0; j < con.quantity; j++)
                    UpdateVal((ushort)(con.start + j), modbusRegisterType.COIL, coils[j]);
            }
            return result;
        }
        /// <summary>
        /// Same retry and copy pattern for discrete inputs. Every failed attempt also logs the
        /// run's start and quantity.
        /// </summary>
        Result RefreshInputStatusAction()
        {
            Result result = Result.INIT;
            bool[] inStats = new bool[2000];
            int i, j;
            foreach (readinterval con in readInputList)
            {
                i = 0;
                do
                {
                    result = mbCtrl.ReadDiscreteInputs(modbusId, con.start, con.quantity, inStats); i++;
                    debug.WriteString("ReadDiscreteInputs: " + result.ToString() + " retry: " + i.ToString());
                    if (result != Result.SUCCESS)
                    {
                        debug.WriteString(" - start: " + con.start.ToString() + " quant: " + con.quantity.ToString());
                    }
                } while ((result != Result.SUCCESS) && (i < retries));
                if (result != Result.SUCCESS)
                    break;
                for (j = 0; j < con.quantity; j++)
                    UpdateVal((ushort)(con.start + j), modbusRegisterType.INPUT_STATUS, inStats[j]);
            }
            return result;
        }
        /// <summary>
        /// Same retry and copy pattern for input registers, copying signed 16-bit values into the
        /// items.
        /// </summary>
        Result RefreshInputRegistersAction()
        {
            Result result = Result.INIT;
            // Register buffers hold 125 values, above the largest register run of 10.
            short[] ireg = new short[125];
            int i, j;
            foreach (readinterval con in readIRegList)
            {
                i = 0;
                do
                {
                    result = mbCtrl.ReadInputRegisters(modbusId, con.start, con.quantity, ireg); i++;
                    debug.WriteString("ReadInputRegisters: " + result.ToString() + " retry: " + i.ToString());
                } while ((result != Result.SUCCESS) && (i < retries));
                if (result != Result.SUCCESS)
                    break;
                for (j = 0; j < con.quantity; j++)
                    UpdateVal((ushort)(con.start + j), modbusRegisterType.INPUT_REGISTER, ireg[j]);
            }
            return result;
        }
        /// <summary>
        /// Same retry and copy pattern for holding registers. RefreshAll calls it last, and
        /// RefreshWritable calls it even after a coil failure.
        /// </summary>
        Result RefreshHoldingRegistersAction()
        {
            Result result = Result.INIT;
            short[] hreg = new short[125];
            int i, j;
            foreach (readinterval con in readHRegList)
            {
                i = 0;
                do
                {
                    result = mbCtrl.ReadHoldingRegisters(modbusId, con.start, con.quantity, hreg); i++;
                    debug.WriteString("ReadHoldingRegisters: " + result.ToString() + " retry: " + i.ToString());
                } while ((result != Result.SUCCESS) && (i < retries));
                if (result != Result.SUCCESS)
                    break;
                for (j = 0; j < con.quantity; j++)
                    UpdateVal((ushort)(con.start + j), modbusRegisterType.HOLDING_REGISTER, hreg[j]);
            }
            return result;
        }

        /// <summary>
        /// Parses the register map, one item per line. It reads init, min and max from columns 0 to
        /// 2, the one-based register number from column 3, the type code from column 4, the
        /// conversion code from column 7, the description from column 8 and the id from column 9.
        /// Lines without a semicolon are ignored.
        /// </summary>
        void ReadFile(string fileName)
        {
            ushort regAdr;
            string description, id;
            modbusRegisterType mbType;
            short min = 0, init = 0, max = Int16.MaxValue;
            conversion conv = conversion.CONV_NONE;
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string lineRead;
                while ((lineRead = sr.ReadLine()) != null)
                {
                    if (lineRead.Contains(";"))
                    {
                        string[] col = lineRead.Split(';');
                        // Only lines with a tenth column filled and a known register type become
                        // items; a line with fewer than ten fields throws and is skipped by the
                        // outer catch, ending the whole read.
                        if ((col[9] != "") && (GetMbType(col[4]) != modbusRegisterType.NONE))
                        {
                            // A conversion error drops only this line and is written to the
                            // console, and reading continues. Convert.ToInt16 also throws for a
                            // number outside -32768 to 32767, so such a line is dropped as well.
                            try
                            {
                                init = Convert.ToInt16(col[0]);
                                min = Convert.ToInt16(col[1]);
                                max = Convert.ToInt16(col[2]);
                                // The file lists one-based register numbers; items store
                                // zero-based protocol addresses, and the grid adds one back when
                                // showing them.
                                regAdr = (ushort)(Convert.ToUInt16(col[3]) - 1);
                                mbType = GetMbType(col[4]);
                                conv = GetConversionType(col[7]);
                                description = col[8];
                                id = col[9];
                                modbusItems.Add(new CmodbusItem(init, min, max, regAdr, mbType, description, id, conv));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("CmodbusRegisters::ReadFile string: " + lineRead + "\ngenerated error: " + ex.ToString());
                            }
                        }
                    }
                }
                sr.Close();
                // Items are kept ordered by type and then address, which the grid order and the
                // binary save order rely on.
                modbusItems.Sort(compareModbusItems);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }
        /// <summary>
        /// Maps the column 7 codes to conversions. Unknown or empty codes give CONV_NONE.
        /// </summary>
        conversion GetConversionType(string convType)
        {
            conversion retVal = conversion.CONV_NONE;
            switch (convType)
            {
                case "OBJ_IMP_CFM":
                    retVal = conversion.CONV_CFM;
                    break;
                case "OBJ_IMP_WG":
                    retVal = conversion.CONV_WG;
                    break;
                case "OBJ_IMP_DEGF":
                    retVal = conversion.CONV_DEGF;
                    break;
                default:
                    retVal = conversion.CONV_NONE;
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Static so it can be passed directly to List.Sort as a comparison. The type comparison
        /// uses the enum's underlying values, so types sort in declaration value order.
        /// </summary>
        public static int compareModbusItems(CmodbusItem mbItem1, CmodbusItem mbItem2)
        {
            // Orders by register type first, then by address.
            int retVal = mbItem1.MB_Type.CompareTo(mbItem2.MB_Type);
            if (retVal != 0)
                return retVal;
            else
                return mbItem1.Address.CompareTo(mbItem2.Address);
        }

        /// <summary>
        /// Makes no Modbus request. The value reaches the controller only when
        /// WriteChangedRegisters later finds the item reporting IsChanged. An unknown id gives
        /// NOT_FOUND; otherwise the item's own code is returned.
        /// </summary>
        public errorCode SetVal(string id, int value)
        {
            CmodbusItem mbItem = FindRegister(id);
            if (mbItem == null)
                return errorCode.NOT_FOUND;
            return mbItem.SetValue(value);
        }
        /// <summary>
        /// Returns the cached value without contacting the controller.
        /// </summary>
        public short GetVal(string id)
        {
            CmodbusItem mbItem = FindRegister(id);
            // A missing id gives 0, indistinguishable from a register that holds 0.
            if (mbItem == null)
                return 0;
            return mbItem.GetValue();
        }
        /// <summary>
        /// Reads one value from the controller through ReadItemVal, which also updates the cached
        /// item. An unknown id gives 0 without any request.
        /// </summary>
        public short ReadVal(string id)
        {
            CmodbusItem mbItem = FindRegister(id);
            if (mbItem == null)
                return 0;
            return ReadItemVal(mbItem);
        }
        /// <summary>
        /// The combined name id is not a single register. It is built from the sixteen name
        /// registers, which are read from the controller first. Other ids read one value and return
        /// it as text, or an empty string when the id is unknown.
        /// </summary>
        public string ReadValString(string id)
        {
            if (id == "GIL_ASCII_NAME")
                return GetIdentificationString(true);
            CmodbusItem mbItem = FindRegister(id);
            if (mbItem == null)
                return "";
            return ReadItemVal(mbItem).ToString();
        }
        /// <summary>
        /// Makes a single read with one attempt and no retry. Convert.ToInt16 on a bool gives 1 for
        /// true and 0 for false. The two-element buffers hold the one value at index 0.
        /// </summary>
        short ReadItemVal(CmodbusItem item)
        {
            // Returns 0 if the read fails, leaving the item unchanged.
            short retVal = 0;
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                switch (item.MB_Type)
                {
                    case modbusRegisterType.COIL:
                        bool[] coil = new bool[2];
                        if (mbCtrl.ReadCoils(modbusId, item.Address, 1, coil) == Result.SUCCESS)
                        {
                            retVal = Convert.ToInt16(coil[0]);
                            item.UpdateValue(coil[0]);
                        }
                        break;
                    case modbusRegisterType.INPUT_STATUS:
                        bool[] disc = new bool[2];
                        if (mbCtrl.ReadDiscreteInputs(modbusId, item.Address, 1, disc) == Result.SUCCESS)
                        {
                            retVal = Convert.ToInt16(disc[0]);
                            item.UpdateValue(disc[0]);
                        }
                        break;
                    case modbusRegisterType.INPUT_REGISTER:
                        short[] ireg = new short[2];
                        if (mbCtrl.ReadInputRegisters(modbusId, item.Address, 1, ireg) == Result.SUCCESS)
                        {
                            retVal = ireg[0];
                            item.UpdateValue(ireg[0]);
                        }
                        break;
                    case modbusRegisterType.HOLDING_REGISTER:
                        short[] hreg = new short[2];
                        if (mbCtrl.ReadHoldingRegisters(modbusId, item.Address, 1, hreg) == Result.SUCCESS)
                        {
                            retVal = hreg[0];
                            item.UpdateValue(hreg[0]);
                        }
                        break;
                    // Items of any other type are never read and give 0.
                    default:
                        retVal = 0;

                        break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Cached counterpart of ReadValString: it makes no request, and the name comes from the
        /// cached name registers. Unknown ids give the text of NOT_FOUND rather than an empty
        /// string.
        /// </summary>
        public string GetValString(string id)
        {
            if (id == "GIL_ASCII_NAME")
                return GetIdentificationString(false);
            CmodbusItem mbItem = FindRegister(id);
            if (mbItem == null)
                return errorCode.NOT_FOUND.ToString();
            return mbItem.GetValue().ToString();
        }

        /// <summary>
        /// Sends every item reporting a change in list order, and then the deferred serial-setting
        /// registers in the order they were met. It returns the result of the last write attempted,
        /// or SUCCESS when nothing was changed.
        /// </summary>
        public Result WriteChangedRegisters()
        {
            
            List<CmodbusItem> waittowrite = new List<CmodbusItem>();
            // These three registers change the controller's serial settings, so they are written
            // after every other changed value; writing them earlier could break the link for the
            // writes that follow.
            string[] waitid = { "GIL_E_BMS_BAUDRATE_S16", "GIL_E_BMS_PARITY_S16", "GIL_N_BMS_STOPBITS_S16" };
            List<string> waitList = new List<string>(waitid);
            Result result = StartComm();
            if (result == Result.SUCCESS)
            {
                foreach (CmodbusItem mbItem in modbusItems)
                {
                    if (mbItem.IsChanged())
                    {
                        if (waitList.Contains(mbItem.Id))
                        {
                            waittowrite.Add(mbItem);
                            continue;
                        }
                        // The first failed write stops the loop and is returned; items not yet
                        // written keep their changed flag for a later attempt.
                        result = WriteItemOnModbus(mbItem);
                        if (result != Result.SUCCESS)
                            break;
                    }
                }
                foreach (CmodbusItem mbItem in waittowrite)
                {
                    // The deferred registers are written only when every other write succeeded.
                    if (result != Result.SUCCESS)
                        break;
                    result = WriteItemOnModbus(mbItem);
                    if (result != Result.SUCCESS)
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Selects the Modbus target for the requests that follow and, on HMI slave links, shows
        /// the wait message. It has to run before any request so that modbusId and ModbusForward
        /// match this regulator.
        /// </summary>
        internal Result StartComm()
        {
            if (mbCtrl.HmiSlave)
            {
                callingForm.ShowWaitMessage("Please wait, updating values...", true);
            }
            // A controller with no parent, or any controller when the link is an HMI slave, is
            // addressed directly. Otherwise requests go to the parent's id with the controller's
            // own id as the forward target.
            if ((regulator.Parent == null) || mbCtrl.HmiSlave)
            {
                // A forward value of 0 is what direct addressing uses here, so a target left over
                // from an earlier forwarded regulator is cleared.
                mbCtrl.ModbusForward = 0;
                modbusId = regulator.ModbusId;
            }
            else
            {
                modbusId = regulator.Parent.ModbusId;
                mbCtrl.ModbusForward = regulator.ModbusId;
            }
            // This always reports success; it only selects the target and never opens or tests the
            // port.
            return Result.SUCCESS;
        }
        /// <summary>
        /// Writes one item with a single-element multiple-write request. The changed flag is
        /// cleared only on success, so a failed item is sent again by the next
        /// WriteChangedRegisters.
        /// </summary>
        Result WriteItemOnModbus(CmodbusItem item)
        {
            // Only coils and holding registers are writable; other types report NOT_AVAILABLE and
            // keep their changed flag.
            Result result = Result.NOT_AVAILABLE;
            switch (item.MB_Type)
            {
                case modbusRegisterType.COIL:
                    bool[] coils = new bool[2];
                    // Convert.ToBoolean turns any nonzero value into true, so a cached coil value
                    // of 5 is written as on.
                    coils[0] = Convert.ToBoolean(item.GetValue());
                    result = mbCtrl.WriteMultipleCoils(modbusId, item.Address, 1, coils);
                    break;
                case modbusRegisterType.HOLDING_REGISTER:
                    short[] hreg = new short[2];
                    // Holding registers send GetValueNonConverted rather than GetValue, which is
                    // the same value WriteToTextFile saves.
                    hreg[0] = item.GetValueNonConverted();
                    result = mbCtrl.WriteMultipleRegisters(modbusId, item.Address, 1, hreg);
                    break;
            }
            if (result == Result.SUCCESS)
                item.ResetChanged();
            return result;
        }
        /// <summary>
        /// A missing id gives 0, which is also a valid address.
        /// </summary>
        public ushort GetAddress(string id)
        {
            // FindRegister returns null for an unknown id, so reading Address throws, and the
            // catch turns that into 0.
            try
            {
                CmodbusItem mbItem = FindRegister(id);
                return mbItem.Address;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Linear search by id through each item's IsYou. It returns the first match or null.
        /// </summary>
        CmodbusItem FindRegister(string id)
        {
            foreach (CmodbusItem mbItem in modbusItems)
            {
                if (mbItem.IsYou(id))
                {
                    return mbItem;
                }
            }
            return null;
        }
        /// <summary>
        /// Linear search by address and type, used to route values read in bulk to their items.
        /// </summary>
        CmodbusItem FindRegister(ushort register, modbusRegisterType mbType)
        {
            foreach (CmodbusItem mbItem in modbusItems)
            {
                if (mbItem.IsYou(register, mbType))
                {
                    return mbItem;
                }
            }
            return null;
        }
        /// <summary>
        /// Maps the type codes from column 4. Anything else gives NONE, which ReadFile uses to skip
        /// the line.
        /// </summary>
        modbusRegisterType GetMbType(string str)
        {
            switch (str)
            {
                case "MB_CS":
                    return modbusRegisterType.COIL;
                case "MB_IS":
                    return modbusRegisterType.INPUT_STATUS;
                case "MB_IR":
                    return modbusRegisterType.INPUT_REGISTER;
                case "MB_HR":
                    return modbusRegisterType.HOLDING_REGISTER;
                default:
                    return modbusRegisterType.NONE;
            }
        }
        /// <summary>
        /// Stores a register value into the item at this address and type. A value read for an
        /// address with no item is dropped.
        /// </summary>
        void UpdateVal(ushort register, modbusRegisterType mbType, short value)
        {
            CmodbusItem mbItem = FindRegister(register, mbType);
            if (mbItem != null)
            {
                mbItem.UpdateValue(value);
            }
        }
        /// <summary>
        /// Bit overload for coils and discrete inputs, with the same rule for addresses that have
        /// no item.
        /// </summary>
        void UpdateVal(ushort register, modbusRegisterType mbType, bool value)
        {
            CmodbusItem mbItem = FindRegister(register, mbType);
            if (mbItem != null)
            {
                mbItem.UpdateValue(value);
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch, with one row per item of a selected type in item order.
        /// The columns are address, cached value, description, init, min, max and id.
        /// </summary>
        internal void FillDataGrid(DataGridView dataGrid, bool coils, bool inputs, bool ireg, bool hreg)
        {
            dataGrid.Rows.Clear();
            string[] row = new string[7];

            foreach (CmodbusItem mbItem in modbusItems)
            {
                if (ShowType(mbItem.MB_Type, coils, inputs, ireg, hreg))
                {
                    // The address cell shows the type number, an x and the one-based address
                    // padded to four digits, e.g. type 4 at address 9 gives "4x0010".
                    row[0] = (Convert.ToInt32(mbItem.MB_Type)).ToString() + "x" + (mbItem.Address + 1).ToString().PadLeft(4, '0');
                    row[1] = mbItem.GetValue().ToString();
                    row[2] = mbItem.Description;
                    row[3] = mbItem.Init.ToString();
                    row[4] = mbItem.Min.ToString();
                    row[5] = mbItem.Max.ToString();
                    row[6] = mbItem.Id;
                    dataGrid.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Maps a type to its matching filter flag. NONE and any other value are never shown.
        /// </summary>
        bool ShowType(modbusRegisterType modbusRegisterType, bool coils, bool inputs, bool ireg, bool hreg)
        {
            switch (modbusRegisterType)
            {
                case modbusRegisterType.COIL:
                    return coils;
                case modbusRegisterType.INPUT_STATUS:
                    return inputs;
                case modbusRegisterType.INPUT_REGISTER:
                    return ireg;
                case modbusRegisterType.HOLDING_REGISTER:
                    return hreg;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes the item count and then each item in list order. ReadFromFile expects exactly
        /// this layout.
        /// </summary>
        internal void WriteToFile(BinaryWriter bw)
        {
            bw.Write(modbusItems.Count);
            foreach(CmodbusItem mbItem in modbusItems)
            {
                mbItem.WriteToFile(bw);
            }
        }

        /// <summary>
        /// Reads the layout written by WriteToFile. A read error is written to the console, and any
        /// items added or copied before it are kept.
        /// </summary>
        internal void ReadFromFile(BinaryReader br)
        {
            try
            {
                int count = br.ReadInt32();
                CmodbusItem mbItem;
                CmodbusItem mbSaved;
                // With no register map loaded the file defines the items; otherwise saved values
                // are copied onto the existing items found by id.
                if (modbusItems.Count == 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // A new instance is made for each record because every one of them is kept
                        // in the list.
                        mbItem = new CmodbusItem();
                        mbItem.ReadFromFile(br);
                        modbusItems.Add(mbItem);
                    }
                    MakeReadLists();
                }
                else
                {
                    // One scratch item is reused for every record, and only its data is copied
                    // onto the matching item.
                    mbItem = new CmodbusItem();
                    for (int i = 0; i < count; i++)
                    {
                        mbItem.ReadFromFile(br);
                        mbSaved = FindRegister(mbItem.Id);
                        // An id in the file that is not in the loaded map is skipped.
                        if (mbSaved != null)
                            mbSaved.Copy(mbItem);
                    }
                    // One further record is read after the counted ones so the reader ends past
                    // it; the data is discarded.
                    mbItem.ReadFromFile(br);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Returns an empty string for an unknown id.
        /// </summary>
        internal string GetDescription(string id)
        {
            CmodbusItem mbItem = FindRegister(id);
            if (mbItem == null)
                return "";
            return mbItem.Description;
        }
        /// <summary>
        /// Writes one line per coil and holding register: the id, an equals sign and the raw value.
        /// It returns false if any write throws, possibly after some lines were already written.
        /// </summary>
        internal bool WriteToTextFile(StreamWriter sw)
        {
            string str;
            bool retVal = true;
            try
            {
                foreach (CmodbusItem mbItem in modbusItems)
                {
                    if (mbItem.MB_Type == modbusRegisterType.COIL || mbItem.MB_Type == modbusRegisterType.HOLDING_REGISTER)
                    {
                        // Only writable types are saved, as raw unconverted values, so that
                        // loading them restores the same register contents.
                        str = mbItem.Id + "=" + mbItem.GetValueNonConverted().ToString();
                        sw.WriteLine(str);
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Applies id=value lines to the cached items through SetVal and skips ids that ValidParam
        /// rejects. Nothing is sent to the controller here, so WriteChangedRegisters has to follow.
        /// Returns false only if reading the stream fails.
        /// </summary>
        internal bool ReadFromTextFile(StreamReader sr, bool customConfig)
        {
            bool retVal = true;
            string[] str;
            string lineRead;
            int tempUnits = GlobalVar.units;
            // Units are set to 0 while values are applied, and restored afterwards, so the text
            // file values are taken as stored raw values.
            GlobalVar.units = 0;
            try
            {
                while ((lineRead = sr.ReadLine()) != null)
                {
                    // Splitting on '=' gives the id at index 0 and the value at index 1. Any
                    // further '=' signs only add fields that are ignored.
                    str = lineRead.Split('=');
                    if (ValidParam(str[0], customConfig))
                    {
                        try
                        {
                            // A line without '=' or with a non-numeric value is skipped on its own
                            // without stopping the read.
                            SetVal(str[0], Convert.ToInt32(str[1]));
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            // Both catches end before this line, so units are restored whether or not reading
            // succeeded.
            GlobalVar.units = tempUnits;
            return retVal;
        }

        /// <summary>
        /// Custom configurations never overwrite controller identity, addressing, sensor setup or
        /// the name registers; standard ones only keep the controller type and BMS Modbus id.
        /// </summary>
        bool ValidParam(string item, bool customConfig)
        {
            bool retVal = false;
            if (customConfig)
            {
                switch (item)
                {
                    case "GIL_K_FLOW_CLOSED_S16":
                    case "GIL_K_FLOW_OPEN_S16":
                    case "GIL_N_SLAVE_ID_S16":
                    case "GIL_LPS_MIN_OCC_S16":
                    case "GIL_N_BMS_MODBUS_ID_S16":
                    case "GIL_E_IN3USE_S16":
                    case "GIL_E_VOCUSE_S16":
                    case "GIL_E_IN1USE_S16":
                    case "GIL_E_HEATTYPE_S16":
                    case "GIL_E_CONTROLLER_TYPE_S16":
                    case "GIL_ASCII_NAME_1_S16":
                    case "GIL_ASCII_NAME_2_S16":
                    case "GIL_ASCII_NAME_3_S16":
                    case "GIL_ASCII_NAME_4_S16":
                    case "GIL_ASCII_NAME_5_S16":
                    case "GIL_ASCII_NAME_6_S16":
                    case "GIL_ASCII_NAME_7_S16":
                    case "GIL_ASCII_NAME_8_S16":
                    case "GIL_ASCII_NAME_9_S16":
                    case "GIL_ASCII_NAME_10_S16":
                    case "GIL_ASCII_NAME_11_S16":
                    case "GIL_ASCII_NAME_12_S16":
                    case "GIL_ASCII_NAME_13_S16":
                    case "GIL_ASCII_NAME_14_S16":
                    case "GIL_ASCII_NAME_15_S16":
                    case "GIL_ASCII_NAME_16_S16":
                        retVal = false;
                        break;
                    // Any id not listed is accepted, including ids absent from the map, for which
                    // SetVal then returns NOT_FOUND.
                    default:
                        retVal = true;
                        break;
                }
            }
            else
            {
                switch (item)
                {
                    case "GIL_E_CONTROLLER_TYPE_S16":
                    case "GIL_N_BMS_MODBUS_ID_S16":
                        retVal = false;
                        break;
                    default:
                        retVal = true;
                        break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Range text built from the stored min and max, e.g. min 0 and max 100 give "0 - 100". The
        /// id must be in the map.
        /// </summary>
        internal string GetAllowedRange(string id)
        {
            CmodbusItem mbItem = FindRegister(id);
            return mbItem.Min.ToString() + " - " + mbItem.Max.ToString();
        }
        /// <summary>
        /// Decimal division keeps fractional limits exact: min 50, max 305 and scale 10 give 5 and
        /// 30.5. The id must be in the map.
        /// </summary>
        internal string GetAllowedRange(string id, int scale)
        {
            CmodbusItem mbItem = FindRegister(id);
            decimal min = mbItem.Min;
            decimal max = mbItem.Max;
            decimal sc = scale;
            // Limits are divided by scale to show them in display units; a scale of 0 throws.
            return (min / sc).ToString() + " - " + (max / sc).ToString();
        }

        /// <summary>
        /// Builds the 32-character name from the sixteen name registers. With read true it first
        /// reads them from the controller in one request, using the target from the last StartComm,
        /// and updates the cached items. A failed read leaves the cache unchanged, and the name is
        /// still built from it.
        /// </summary>
        internal string GetIdentificationString(bool read)
        {
            CmodbusItem mbItem = FindRegister("GIL_ASCII_NAME_1_S16");
            short[] idHreg;
            if (read)
            {
                idHreg = new short[16];
                // The 16 name registers are read in one request and assumed to lie at consecutive
                // addresses starting at the first name register.
                if (mbCtrl.ReadHoldingRegisters(modbusId, mbItem.Address, 16, idHreg) == Result.SUCCESS)
                {
                    // Each word read is routed by address rather than by id, so items must exist
                    // at all sixteen consecutive addresses.
                    for (int i = 0; i < 16; i++)
                    {
                        CmodbusItem mbHReg = FindRegister((ushort)(mbItem.Address + i), mbItem.MB_Type);
                        mbHReg.UpdateValue(idHreg[i]);
                    }
                }
            }
            string retVal = "";
            for (int i = 1; i <= 16; i++)
            {
                mbItem = FindRegister("GIL_ASCII_NAME_" + i.ToString() + "_S16");
                // Each register holds two characters, low byte first. Example: value 0x4241 gives
                // "AB".
                retVal = retVal + Convert.ToChar(mbItem.GetValue() & 0xFF);
                // Shifting a negative value keeps its sign bits, and the mask removes them, so a
                // register holding -1 gives two characters of code 255.
                retVal = retVal + Convert.ToChar((mbItem.GetValue() >> 8) & 0xFF);
            }
            return retVal;
        }
        /// <summary>
        /// Splits a name into 16 two-character values and stores them in the cached name registers.
        /// It makes no request, so WriteChangedRegisters must run to send them.
        /// </summary>
        internal void SetIdentification(string idStr)
        {
            // The name is padded with spaces to 32 characters, two per register; characters past
            // 32 are dropped.
            idStr = idStr.PadRight(32);
            CmodbusItem mbItem;
            short val;
            for (int i = 0; i < 16; i++)
            {
                mbItem = FindRegister("GIL_ASCII_NAME_" + (i + 1).ToString() + "_S16");
                // Worked example: "AB" gives 0x42 * 256 + 0x41 = 0x4241, the value the reader
                // turns back into "AB".
                val = Convert.ToInt16(idStr[i * 2 + 1]);
                // Odd-index character goes into the high byte and even-index into the low byte,
                // matching the read order above.
                val = (short)(val * 256 + Convert.ToInt16(idStr[i * 2]));
                mbItem.SetValue(val);
            }
        }

        /// <summary>
        /// Builds the serial number text from eight input registers. With read true it reads them
        /// in one request first, routing each word by address as the name reader does and using the
        /// target from the last StartComm.
        /// </summary>
        internal string GetSerialString(bool read)
        {
            CmodbusItem mbItem = FindRegister("GIL_N_SNR_1");
            short[] idIreg;
            if (read)
            {
                idIreg = new short[10];
                // Serial words come in reverse order: word 8 is printed first, joined by dashes,
                // each as four hex digits.
                if (mbCtrl.ReadInputRegisters(modbusId, mbItem.Address, 8, idIreg) == Result.SUCCESS)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        CmodbusItem mbIReg = FindRegister((ushort)(mbItem.Address + i), mbItem.MB_Type);
                        mbIReg.UpdateValue(idIreg[i]);
                    }
                }
            }
            string retVal = "";
            for (int i = 1; i <= 8; i++)
            {
                mbItem = FindRegister("GIL_N_SNR_" + i.ToString());
                if (retVal != "")
                {
                    // Each new word is put in front of the text so far. Example: after word 1 the
                    // text is "0001", and after word 2 it is "00AB-0001".
                    retVal = "-" + retVal;
                }
                // X4 gives four uppercase hex digits. A negative short shows its 16-bit pattern,
                // so -1 gives FFFF.
                retVal = mbItem.GetValue().ToString("X4") + retVal;
            }
            return retVal;
        }

        /// <summary>
        /// The range check is left to the item. The id must be in the map.
        /// </summary>
        internal bool IsInRange(string id, int val)
        {
            CmodbusItem mbItem = FindRegister(id);
            return mbItem.IsInRange(val);
        }

        /// <summary>
        /// True when the id is in the map, so callers can check before using the methods that need
        /// an existing id.
        /// </summary>
        internal bool Valid(string id)
        {
            if (FindRegister(id) == null)
                return false;
            else
                return true;
        }
    }
}
