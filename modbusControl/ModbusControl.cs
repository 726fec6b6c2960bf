using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ionic.Zip;
using WSMBS;

namespace modbusControl
{
    /// <summary>
    /// The Modbus component the program drops on its form: WSMBSControl plus the firmware update
    /// of a device over function 101. With HmiSlave set it is the panel of a URC1 controller: it
    /// answers as slave unit 100, and each read or write is a request that the controller, bus
    /// master, fetches with its next poll and carries out.
    /// </summary>
    public class ModbusControl : WSMBSControl
    {
        public delegate void ProgressUpdatedHandler(int percentCompleted);
        /// <summary>
        /// Percent of the firmware image sent during DownloadFirmware.
        /// </summary>
        public event ProgressUpdatedHandler ProgressUpdated;

        const string PACKET_FIRMWARE = "firmware.hex";
        const string PACKET_HWCODE = "hwcode.txt";
        const byte HMI_SLAVE_ID = 100;
        const byte MODBUS_FUNC_HMI_POLL = 102;
        const byte MODBUS_FUNC_HMI_DEVICES = 103;
        // Poll [100][102] and the device list [100][103][0][n][ids], CRC included.
        const int HMI_POLL_LENGTH = 4;
        const int HMI_DEVICES_HEADER_LENGTH = 6;
        const int HMI_CONNECTED_MS = 2000;

        CZenrilixBoot boot;
        string firmwareFile;
        ushort firmwareHwCode;
        Result lastResult = Result.INIT;

        Queue<CHmiRequestAction> hmiRequests = new Queue<CHmiRequestAction>();
        CHmiRequestAction hmiDevicesRequest;
        DateTime lastPoll = DateTime.MinValue;

        public ModbusControl()
        {
            SlaveId = HMI_SLAVE_ID;
            boot = new CZenrilixBoot(Modbus, this);
            boot.ProgressUpdated += new CZenrilixBoot.ProgressUpdatedHandler(boot_ProgressUpdated);
        }

        #region Firmware update

        public Result ReadHwCode(byte id, out ushort hwCode)
        {
            return boot.ReadHwCode(id, out hwCode, 0);
        }

        /// <summary>
        /// Reads a firmware packet: a zip holding the Intel hex image firmware.hex and the hardware
        /// code it is made for in hwcode.txt, such as 0x0191. A packet that cannot be read leaves
        /// no image, and the next download fails with FILEOPEN.
        /// </summary>
        public void OpenFirmwarePacket(string path)
        {
            if (firmwareFile != null)
                File.Delete(firmwareFile);
            firmwareFile = null;
            firmwareHwCode = 0;
            try
            {
                using (ZipFile packet = ZipFile.Read(path))
                {
                    using (StreamReader hwCode = new StreamReader(packet[PACKET_HWCODE].OpenReader()))
                    {
                        firmwareHwCode = Convert.ToUInt16(hwCode.ReadToEnd().Trim(), 16);
                    }
                    string hexFile = Path.GetTempFileName();
                    using (FileStream hex = File.Create(hexFile))
                    {
                        packet[PACKET_FIRMWARE].Extract(hex);
                    }
                    firmwareFile = hexFile;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the image of the opened packet into modbusId, or with forwardId above 0 into
        /// that device behind modbusId.
        /// </summary>
        public bool DownloadFirmware(byte modbusId, byte forwardId)
        {
            byte forward = ModbusForward;
            ModbusForward = forwardId;
            bool success = DownloadFirmware(modbusId, false);
            ModbusForward = forward;
            return success;
        }

        /// <summary>
        /// Writes the image of the opened packet into modbusId; boost sends the image at 115200
        /// baud. In HMI slave mode the link is master for the download and returns to slave mode
        /// afterwards; the controller was stopped or restarted into its boot loader before.
        /// </summary>
        public bool DownloadFirmware(byte modbusId, bool boost)
        {
            bool hmiSlave = HmiSlave;
            if (hmiSlave)
            {
                Close();
                Mode = Mode.Master;
                Open();
            }
            lastResult = boot.DownloadFirmware(modbusId, firmwareHwCode, firmwareFile, FirmwareFileTypes.IntelHex, boost);
            if (hmiSlave)
            {
                Close();
                Mode = Mode.Slave;
                Open();
            }
            return lastResult == Result.SUCCESS;
        }

        /// <summary>
        /// "Success" after a download that worked, else the name of the Result it failed with.
        /// </summary>
        public string GetLastErrorString()
        {
            return (lastResult == Result.SUCCESS) ? "Success" : lastResult.ToString();
        }

        void boot_ProgressUpdated(int percentCompleted)
        {
            if (ProgressUpdated != null)
                ProgressUpdated(percentCompleted);
        }

        #endregion

        #region HMI slave mode

        /// <summary>
        /// Reads and writes go through the controller that polls this panel.
        /// </summary>
        public bool HmiSlave { get; set; }

        /// <summary>
        /// True while the controller polls, the last poll less than 2 s ago.
        /// </summary>
        public bool SlaveConnected()
        {
            return (DateTime.Now - lastPoll).TotalMilliseconds < HMI_CONNECTED_MS;
        }

        /// <summary>
        /// Ids of the devices on the controller's bus.
        /// </summary>
        public Result GetDevicesOnBus(byte[] ids, out int count)
        {
            CHmiRequestAction action = new CHmiRequestAction(this, HmiFunctionCode.GetDevices, ids);
            hmiDevicesRequest = action;
            RunHmiRequest(action);
            return action.GetResult(ids, out count);
        }

        /// <summary>
        /// Restarts the controller, which answers as boot loader at unit 247 for a while.
        /// </summary>
        public void ResetDevice()
        {
            RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.Restart));
        }

        /// <summary>
        /// The controller sends nothing on its bus for that many seconds.
        /// </summary>
        public void StopDeviceMasterComm(ushort seconds)
        {
            RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.StopCommunication, seconds));
        }

        public override Result ReadCoils(byte id, ushort address, ushort quantity, bool[] coils)
        {
            if (!HmiSlave)
                return base.ReadCoils(id, address, quantity, coils);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.GetCoilsStatus, id, address, quantity, coils)).GetResult(coils);
        }

        public override Result ReadDiscreteInputs(byte id, ushort address, ushort quantity, bool[] inputs)
        {
            if (!HmiSlave)
                return base.ReadDiscreteInputs(id, address, quantity, inputs);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.GetInputsStatus, id, address, quantity, inputs)).GetResult(inputs);
        }

        public override Result ReadHoldingRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            if (!HmiSlave)
                return base.ReadHoldingRegisters(id, address, quantity, registers);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.GetHoldingRegisters, id, address, quantity, registers)).GetResult(registers);
        }

        public override Result ReadInputRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            if (!HmiSlave)
                return base.ReadInputRegisters(id, address, quantity, registers);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.GetInputRegisters, id, address, quantity, registers)).GetResult(registers);
        }

        public override Result WriteSingleCoil(byte id, ushort address, bool value)
        {
            if (!HmiSlave)
                return base.WriteSingleCoil(id, address, value);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.SetCoilsStatus, id, address, 1, new bool[] { value })).GetResult();
        }

        public override Result WriteMultipleCoils(byte id, ushort address, ushort quantity, bool[] coils)
        {
            if (!HmiSlave)
                return base.WriteMultipleCoils(id, address, quantity, coils);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.SetCoilsStatus, id, address, quantity, coils)).GetResult();
        }

        public override Result WriteMultipleRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            if (!HmiSlave)
                return base.WriteMultipleRegisters(id, address, quantity, registers);
            return RunHmiRequest(new CHmiRequestAction(this, HmiFunctionCode.SetHoldingRegisters, id, address, quantity, registers)).GetResult();
        }

        /// <summary>
        /// Queues the request for the next poll and waits until it is answered or timed out.
        /// </summary>
        private CHmiRequestAction RunHmiRequest(CHmiRequestAction action)
        {
            lock (hmiRequests)
            {
                hmiRequests.Enqueue(action);
            }
            while (!action.Ready)
            {
                Thread.Sleep(1);
            }
            return action;
        }

        protected override int UnknownMessageLength(byte[] protocol, int index)
        {
            switch (protocol[1])
            {
                case MODBUS_FUNC_HMI_POLL:
                    return HMI_POLL_LENGTH;
                case MODBUS_FUNC_HMI_DEVICES:
                    return HMI_DEVICES_HEADER_LENGTH + protocol[3];
                default:
                    return base.UnknownMessageLength(protocol, index);
            }
        }

        /// <summary>
        /// A poll is answered with the oldest waiting request, or with none; the device list
        /// finishes the GetDevices request.
        /// </summary>
        protected override void OnUnknownMessage(byte[] data, int dataLen)
        {
            if (data[1] == MODBUS_FUNC_HMI_POLL)
            {
                lastPoll = DateTime.Now;
                byte[] request = new byte[6];
                int length = 0;
                CHmiRequestAction action = null;
                lock (hmiRequests)
                {
                    // A request that timed out before it was polled is dropped.
                    while (hmiRequests.Count > 0 && (action == null || action.Ready))
                        action = hmiRequests.Dequeue();
                }
                if (action != null && !action.Ready)
                    action.PrepareAction(request, out length);
                SendMessage(MODBUS_FUNC_HMI_POLL, request, length);
            }
            else if (data[1] == MODBUS_FUNC_HMI_DEVICES && hmiDevicesRequest != null)
            {
                hmiDevicesRequest.GetDevices(data, dataLen);
                hmiDevicesRequest.Ready = true;
                hmiDevicesRequest = null;
            }
        }

        #endregion
    }
}
