/*
 * Drives a device's firmware update over Modbus with the user-defined function code 101, whose
 * first data byte selects a sub-function. DownloadFirmware fixes the order of steps. It checks the
 * hardware code, parses the hex file and puts the device into boot mode. It then reopens the port
 * with a 1000 ms response timeout, streams the image through SendFirmware, and compares the
 * device's CRC-32 with the file's before requesting a reboot. SendFirmware brackets the data
 * blocks with UpdateStart and UpdateEnd, optionally at 115200 baud, and raises ProgressUpdated
 * before each block. The read helpers take big-endian fields from fixed reply offsets.
 */
using System.Linq;
using WSMBS;
using System.Threading;

namespace modbusControl
{
    class CZenrilixBoot
    {
        const byte MODBUS_FUNC_BOOT = 101;
        /// <summary>
        /// 245 data bytes plus the 6-byte header give 251, which still fits the byte-sized frame
        /// length.
        /// </summary>
        const byte UPDATE_DATA_MAX_LEN = 245;
        const byte UPDATE_DATA_HEADER_LEN = 6;
        const int NO_OF_SERIAL_NR_REGISTERS = 8;

        CModbus Modbus;
        ModbusControl modbMstr;
        public delegate void ProgressUpdatedHandler(int percentCompleted);
        public event ProgressUpdatedHandler ProgressUpdated;
        int progress;

        internal CZenrilixBoot(CModbus modb, ModbusControl mstr)
        {
            Modbus = modb;
            modbMstr = mstr;
        }
        /// <summary>
        /// Sends only the sub-function byte; the 3-byte reply goes into a local buffer and is
        /// discarded, so only the Result reaches the caller.
        /// </summary>
        public Result WriteZenrilixCommand(byte unitId, ZenrilixSubFunction subfunction, int retry)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            byte[] data = new byte[1];
            byte[] rxData = new byte[3];

            data[0] = (byte)subfunction;
            result = Modbus.WriteModbusFrame(unitId, MODBUS_FUNC_BOOT, data, 1, rxData, 3, retry);
            return result;
        }

        /// <summary>
        /// The rate goes out as four bytes, most significant first (115200 = 0x0001C200 gives 00 01
        /// C2 00). No reply is awaited and no retry is made. After 100 ms the port is reopened at
        /// the new rate, whatever result the write returned.
        /// </summary>
        public Result SetBaudrate(byte unitId, int baud)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            byte[] data = new byte[5];
            byte[] rxData = new byte[0];

            data[0] = (byte)ZenrilixSubFunction.SetBaudrate;
            data[1] = (byte)((baud >> 24) & 0xFF);
            data[2] = (byte)((baud >> 16) & 0xFF);
            data[3] = (byte)((baud >>  8) & 0xFF);
            data[4] = (byte)((baud >>  0) & 0xFF);
            result = Modbus.WriteModbusFrame(unitId, MODBUS_FUNC_BOOT, data, 5, rxData, 0, 0);
            Thread.Sleep(100);
            modbMstr.Close();
            modbMstr.BaudRate = baud;
            modbMstr.Open();
            return result;
        }

        /// <summary>
        /// RxData must hold at least RxBytes bytes; they are copied back even when the write fails.
        /// </summary>
        public Result WriteZenrilixCommand(byte unitId, ZenrilixSubFunction subfunction, byte[] RxData, byte RxBytes, int retry)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            byte[] data = new byte[1];

            data[0] = (byte)subfunction;
                byte[] rxData = new byte[RxBytes];
                result = Modbus.WriteModbusFrame(unitId, MODBUS_FUNC_BOOT, data, 1, rxData, RxBytes, retry);
                for (int i = 0; i < RxBytes; i++)
                {
                    RxData[i] = rxData[i];
                }

            return result;
        }

        /// <summary>
        /// Write data to flash.
        /// </summary>
        public Result WriteUpdateData(byte unitId, uint address, byte quantity, byte[] data)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            // Only 1 to 245 data bytes are accepted; any other count returns QUANTITY without
            // sending.
            if ((quantity < 1) || (quantity > UPDATE_DATA_MAX_LEN))
            {
                return Result.QUANTITY;
            }
            byte vectorDataLength = (byte)(UPDATE_DATA_HEADER_LEN + quantity);
            byte[] vectorData = new byte[vectorDataLength];
            byte[] RxVectorData = new byte[3];

            vectorData[0] = (byte)(ZenrilixSubFunction.UpdateData);
            // Byte 1 counts the address and data bytes: a 128-byte block gives 132 in a 134-byte
            // frame. The address follows from its high word's high byte down to its low word's low
            // byte, so 0x08001000 is sent as 08 00 10 00.
            vectorData[1] = (byte)(quantity + 4);
            vectorData[2] = ByteAccess.HiByte(ByteAccess.HiWord(address));
            vectorData[3] = ByteAccess.LoByte(ByteAccess.HiWord(address));
            vectorData[4] = ByteAccess.HiByte(ByteAccess.LoWord(address));
            vectorData[5] = ByteAccess.LoByte(ByteAccess.LoWord(address));

            for (int i = 0; i < quantity; i++)
            {
                vectorData[(UPDATE_DATA_HEADER_LEN + i)] = data[i];
            }

            result = Modbus.WriteModbusFrame(unitId, MODBUS_FUNC_BOOT, vectorData, vectorDataLength, RxVectorData, 3, 0);
            return result;
        }

        /// <summary>
        /// Read firmware CRC.
        /// Usable both in boot mode and normal mode.
        /// </summary>
        public Result ReadFirmwareCrc(byte unitId, out uint crc32)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            crc32 = 0;
            // Unit ids 1 to 247 are the Modbus unicast slave addresses; any other id returns
            // MODBUSID without sending.
            if ((unitId < 1) || (unitId > 247))
            {
                return Result.MODBUSID;
            }
            byte[] rxData = new byte[7];

            // The 7-byte reply carries the CRC in bytes 3 to 6, most significant byte first.
            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqCrc32, rxData, 7, 0);
            if (result == Result.SUCCESS)
                crc32 = (uint)(((rxData[6] & 0xFF)) |
                               ((rxData[5] & 0xFF) << 8) |
                               ((rxData[4] & 0xFF) << 16) |
                               ((rxData[3] & 0xFF) << 24));

            return result;
        }

        /// <summary>
        /// Read Hw code.
        /// Usable both in boot mode and normal mode.
        /// </summary>
        public Result ReadHwCode(byte unitId, out ushort hwCode, int retry)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            hwCode = 0;
            if ((unitId < 1) || (unitId > 247))
            {
                return Result.MODBUSID;
            }
            byte[] rxData = new byte[5];

            // The hardware code is built from reply bytes 3 and 4 by ByteAccess.MakeWord.
            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqHwCode, rxData, 5, retry);
            if (result == Result.SUCCESS)
                hwCode = ByteAccess.MakeWord(rxData[3], rxData[4]);

            return result;
        }

        /// <summary>
        /// Read serial number.
        /// Usable both in boot mode and normal mode.
        /// </summary>
        public Result ReadSerialNr(byte unitId, ushort[] sn, int retry)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            if ((unitId < 1) || (unitId > 247))
            {
                return Result.MODBUSID;
            }
            // 8 registers of 2 bytes plus 3 leading bytes make a 19-byte reply.
            byte[] rxData = new byte[(2 * NO_OF_SERIAL_NR_REGISTERS + 3)];

            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqHwCode, rxData, (byte)(2 * NO_OF_SERIAL_NR_REGISTERS + 3), retry);

            if (result == Result.SUCCESS)
            {
                for (int i = 0; i < NO_OF_SERIAL_NR_REGISTERS; i++)
                {
                    // Register i comes from bytes 2i+3 (high) and 2i+4 (low), so sn[0] uses bytes
                    // 3 and 4 and sn[7] uses bytes 17 and 18; sn needs at least 8 entries.
                    sn[i] = (ushort)(((rxData[2 * i + 4]) & 0xFF) |
                                    ((rxData[2 * i + 3] & 0xFF) << 8));
                }
            }
            return result;
        }

        /// <summary>
        /// Initiate flashing of firmware.
        /// </summary>
        public Result DownloadFirmware(byte unitId, ushort hwCode, string fileName, FirmwareFileTypes FileType, bool boost)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            ushort hwCodeRead;

            // Five retries. A failed read, or a code different from hwCode, stops before the file
            // is read or the device changes mode.
            result = ReadHwCode(unitId, out hwCodeRead, 5);
            if (result != Result.SUCCESS)
            {
                return result;
            }
            else
            {
                if (hwCode != hwCodeRead)
                {
                    return Result.HWCODE;
                }
            }

            // The file is parsed before boot mode is requested, so a missing or corrupt file
            // leaves the device in normal mode.
            CFirmwareFile firmwareFile = new CFirmwareFile();
            result = firmwareFile.OpenFile(FileType, fileName);
            if (result != Result.SUCCESS)
            {
                return result;
            }

            if (SetDeviceInBootMode(unitId) != Result.SUCCESS)
            {
                return Result.BOOTMODE;
            }
            // The port is closed and reopened around the change to a 1000 ms response timeout,
            // with 100 ms pauses.
            modbMstr.Close();
            Thread.Sleep(100);
            modbMstr.ResponseTimeout = 1000;
            Thread.Sleep(100);
            modbMstr.Open();

            result = SendFirmware(unitId, firmwareFile, boost);
            if (result != Result.SUCCESS)
                return result;

            uint crc32;
            result = ReadFirmwareCrc(unitId, out crc32);
            if (result != Result.SUCCESS)
                return result;

            // The device's CRC must equal the CRC of the file's mirror, which includes the 0xFF
            // fill between records.
            if (crc32 != firmwareFile.GetCrc())
                return Result.FIRMWARECRC;

            // Reboot new firmware!
            WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqReboot, 0);
            // The reboot command's result is not checked; the SUCCESS from the CRC read is
            // returned.
            return result;
        }

        /// <summary>
        /// Send firmware.
        /// </summary>
        private Result SendFirmware(byte unitId, CFirmwareFile firmwareFile, bool boost)
        {
            Result result = Result.RESPONSE_TIMEOUT;

            // Saved before any boost so it can be restored after UpdateEnd succeeds.
            int baudRate = modbMstr.BaudRate;
            if (boost)
                SetBaudrate(unitId, 115200);

            // Start flash if not allready in start mode
            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.UpdateStart, 0);
            if (result != Result.SUCCESS)
                return result;

            // Flash data
            uint address;
            byte quantity;
            // The largest block GetNextData returns.
            byte[] data = new byte[CFirmwareFile.FILE_QUANTITY];
            progress = 0;
            // The loop ends on EOF; any other result from GetNextData is returned.
            while ((result = firmwareFile.GetNextData(out address, out quantity, data)) == Result.SUCCESS)
            {
                // Progress is read after GetNextData has advanced, so the event's figure already
                // includes the block about to be written.
                progress = firmwareFile.GetProgress();
                if (ProgressUpdated != null)
                    ProgressUpdated(progress);
                result = WriteUpdateData(unitId, address, quantity, data);
                if (result != Result.SUCCESS)
                    return result;
            }
            // Only EOF counts as a finished stream; FILEOPEN or any other code is returned as it
            // is.
            if (result != Result.EOF)
                return result;

            // End flash
            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.UpdateEnd, 0);
            if (result != Result.SUCCESS)
                return result;

            if (boost)
                SetBaudrate(unitId, baudRate);

            return result;
        }
        /// <summary>
        /// Change state from normal to boot mode if needed
        /// </summary>
        private Result SetDeviceInBootMode(byte unitId)
        {
            Result result = Result.RESPONSE_TIMEOUT;

            // A second attempt, also with 5 retries, is made if the first fails; the 200 ms pause
            // follows either way.
            result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqUpdate, 5);
            if (result != Result.SUCCESS)
            {
                result = WriteZenrilixCommand(unitId, ZenrilixSubFunction.ReqUpdate, 5);
            }
            Thread.Sleep(200);

            return result;
        }
    }
}
