/*
 * Drives firmware downloads through ModbusControl on the near end of a pty pair against a
 * BootDevice on the far end, writing a packet file of Intel HEX lines for each case. xUnit builds
 * a fresh instance per test, so each test gets its own pty, open control and temporary packet
 * file, all released in Dispose. The tests check the bytes and blocks that reach the device, the
 * progress and reboot, and the error string each kind of failure leaves.
 */
using System;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Temporary path that each WritePacket overwrites and Dispose deletes.
        /// </summary>
        readonly string packet = Path.GetTempFileName();

        public FirmwareTests()
        {
            far = new FarEnd(pty.Far);
            control = new ModbusControl { PortName = pty.Near, ResponseTimeout = 300 };
            Assert.Equal(Result.SUCCESS, control.Open());
        }

        public void Dispose()
        {
            // Released in reverse order of creation: the control, then the far end, then the pty
            // under both.
            control.Close();
            far.Dispose();
            pty.Dispose();
            File.Delete(packet);
        }

        void WritePacket(string hwCode, params string[] hexLines)
        {
            Packet.Write(packet, hwCode, hexLines);
        }

        [Fact]
        public void DownloadFirmware_WritesTheImageIntoTheDevice()
        {
            // 256 bytes: two full blocks and nothing left for a third.
            byte[] image = Packet.Bytes(256, 0);
            // Sixteen lines of 16 bytes at 0x1000, 0x1010 up to 0x10F0 make one contiguous image
            // with no gaps.
            WritePacket("0x0191", Enumerable.Range(0, 16).Select(i => Packet.HexLine((ushort)(0x1000 + i * 16), image.Skip(i * 16).Take(16).ToArray())).ToArray());
            int progress = 0;
            // Keeps only the last percent reported, so 100 shows the download ran to its end.
            control.ProgressUpdated += percent => progress = percent;
            control.OpenFirmwarePacket(packet);

            using (BootDevice device = new BootDevice(far, 1, 0x0191))
            {
                bool ok = control.DownloadFirmware(1, (byte)0);
                Assert.Equal("Success", control.GetLastErrorString());
                Assert.True(ok);
                // Image.Values come in address order, so this compares the whole image byte for
                // byte.
                Assert.Equal(image, device.Image.Values);
                Assert.Equal(0x1000u, device.Image.Keys.First());
                Assert.Equal(100, progress);
                Assert.True(device.Rebooted);
            }
        }

        [Fact]
        public void DownloadFirmware_SendsAShortLastBlockAndFillsGapsWith0xFF()
        {
            // Two 16-byte lines at 0x00 and 0x90 span 0x00 to 0x9F, 160 bytes: a 128-byte block at
            // 0 and a 32-byte block at 0x80, with 0x10 to 0x8F never written in the file.
            WritePacket("0x0100", Packet.HexLine(0x0000, Packet.Bytes(16, 1)), Packet.HexLine(0x0090, Packet.Bytes(16, 2)));
            control.OpenFirmwarePacket(packet);

            using (BootDevice device = new BootDevice(far, 7, 0x0100))
            {
                Assert.True(control.DownloadFirmware(7, (byte)0));
                Assert.Equal(new[] { 0u, 0x80u }, device.Blocks.Select(b => b.Key));
                Assert.Equal(new[] { 128, 32 }, device.Blocks.Select(b => b.Value));
                Assert.All(Enumerable.Range(0x10, 0x80), a => Assert.Equal(0xFF, device.Image[(uint)a]));
                Assert.Equal(Packet.Bytes(16, 2), Enumerable.Range(0x90, 16).Select(a => device.Image[(uint)a]));
            }
        }

        [Fact]
        public void DownloadFirmware_FailsWithTheResultOfTheFault()
        {
            // One device serves all three cases; the first two fail before any block is sent, so
            // Blocks is still empty after each, while the third sends the image.
            using (BootDevice device = new BootDevice(far, 1, 0x0191))
            {
                // The packet's hardware code differs from the 0x0191 the device reports.
                WritePacket("0x0192", Packet.HexLine(0, Packet.Bytes(16, 0)));
                control.OpenFirmwarePacket(packet);
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("HWCODE", control.GetLastErrorString());
                Assert.Empty(device.Blocks);

                string badChecksum = Packet.HexLine(0x10, Packet.Bytes(16, 0));
                // The second line's last two hex digits, its record checksum, are replaced with
                // 00.
                WritePacket("0x0191", Packet.HexLine(0, Packet.Bytes(16, 0)), badChecksum.Substring(0, badChecksum.Length - 2) + "00");
                control.OpenFirmwarePacket(packet);
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("FILECRC", control.GetLastErrorString());
                Assert.Empty(device.Blocks);

                WritePacket("0x0191", Packet.HexLine(0, Packet.Bytes(16, 0)));
                control.OpenFirmwarePacket(packet);
                // From here each block's first byte is stored inverted, so the device's image CRC
                // differs after the download, and the control ends without the reboot request.
                device.BadFlash = true;
                Assert.False(control.DownloadFirmware(1, (byte)0));
                Assert.Equal("FIRMWARECRC", control.GetLastErrorString());
                Assert.False(device.Rebooted);
            }
        }
    }
}
