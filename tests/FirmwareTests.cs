using System;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using modbusControl;
using WSMBS;
using Xunit;

namespace Tests
{
    public class FirmwareTests : IDisposable
    {
        readonly PtyPair pty = new PtyPair();
        readonly FarEnd far;
        readonly ModbusControl control;
        readonly string packet = Path.GetTempFileName();

        public FirmwareTests()
        {
            far = new FarEnd(pty.Far);
            control = new ModbusControl { PortName = pty.Near, ResponseTimeout = 300 };
            Assert.Equal(Result.SUCCESS, control.Open());
        }

        public void Dispose()
        {
            control.Close();
            far.Dispose();
            pty.Dispose();
            File.Delete(packet);
        }

        /// <summary>
        /// An Intel hex data record.
        /// </summary>
        static string HexLine(ushort address, byte[] data)
        {
            byte[] record = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray();
            byte checksum = (byte)(0x100 - record.Sum(b => b));
            return ":" + string.Concat(record.Concat(new[] { checksum }).Select(b => b.ToString("X2")));
        }

        void WritePacket(string hwCode, params string[] hexLines)
        {
            File.Delete(packet);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("firmware.hex", string.Join("\r\n", hexLines.Concat(new[] { ":00000001FF" })), Encoding.ASCII);
                zip.AddEntry("hwcode.txt", hwCode, Encoding.ASCII);
                zip.Save(packet);
            }
        }

        static byte[] Bytes(int count, int seed)
        {
            return Enumerable.Range(seed, count).Select(i => (byte)(i * 7)).ToArray();
        }

        [Fact]
        public void DownloadFirmware_WritesTheImageIntoTheDevice()
        {
            // 256 bytes: two full blocks and nothing left for a third.
            byte[] image = Bytes(256, 0);
            WritePacket("0x0191", Enumerable.Range(0, 16).Select(i => HexLine((ushort)(0x1000 + i * 16), image.Skip(i * 16).Take(16).ToArray())).ToArray());
            int progress = 0;
            control.ProgressUpdated += percent => progress = percent;
            control.OpenFirmwarePacket(packet);

            using (BootDevice device = new BootDevice(far, 1, 0x0191))
            {
                bool ok = control.DownloadFirmware(1, (byte)0);
                Assert.Equal("Success", control.GetLastErrorString());
                Assert.True(ok);
                Assert.Equal(image, device.Image.Values);
                Assert.Equal(0x1000u, device.Image.Keys.First());
                Assert.Equal(100, progress);
                Assert.True(device.Rebooted);
            }
        }

        [Fact]
        public void DownloadFirmware_SendsAShortLastBlockAndFillsGapsWith0xFF()
        {
            WritePacket("0x0100", HexLine(0x0000, Bytes(16, 1)), HexLine(0x0090, Bytes(16, 2)));
            control.OpenFirmwarePacket(packet);

            using (BootDevice device = new BootDevice(far, 7, 0x0100))
            {
                Assert.True(control.DownloadFirmware(7, (byte)0));
                Assert.Equal(new[] { 0u, 0x80u }, device.Blocks.Select(b => b.Key));
                Assert.Equal(new[] { 128, 32 }, device.Blocks.Select(b => b.Value));
                Assert.All(Enumerable.Range(0x10, 0x80), a => Assert.Equal(0xFF, device.Image[(uint)a]));
                Assert.Equal(Bytes(16, 2), Enumerable.Range(0x90, 16).Select(a => device.Image[(uint)a]));
            }
        }

        [Fact]
        public void DownloadFirmware_FailsWithTheResultOfTheFault()
        {
            using (BootDevice device = new BootDevice(far, 1, 0x0191))
            {
                WritePacket("0x0192", HexLine(0, Bytes(16, 0)));
                control.OpenFirmwarePacket(packet);
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("HWCODE", control.GetLastErrorString());
                Assert.Empty(device.Blocks);

                string badChecksum = HexLine(0x10, Bytes(16, 0));
                WritePacket("0x0191", HexLine(0, Bytes(16, 0)), badChecksum.Substring(0, badChecksum.Length - 2) + "00");
                control.OpenFirmwarePacket(packet);
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("FILECRC", control.GetLastErrorString());
                Assert.Empty(device.Blocks);

                WritePacket("0x0191", HexLine(0, Bytes(16, 0)));
                control.OpenFirmwarePacket(packet);
                device.BadFlash = true;
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("FIRMWARECRC", control.GetLastErrorString());
                Assert.False(device.Rebooted);
            }
        }
    }
}
