using System;
using System.IO;
using Ionic.Zip;
using WSMBS;

namespace modbusControl
{
    /// <summary>
    /// The Modbus component the program drops on its form: WSMBSControl plus the firmware update
    /// of a device over function 101.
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

        CZenrilixBoot boot;
        string firmwareFile;
        ushort firmwareHwCode;
        Result lastResult = Result.INIT;

        public ModbusControl()
        {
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
        /// baud.
        /// </summary>
        public bool DownloadFirmware(byte modbusId, bool boost)
        {
            lastResult = boot.DownloadFirmware(modbusId, firmwareHwCode, firmwareFile, FirmwareFileTypes.IntelHex, boost);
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
    }
}
