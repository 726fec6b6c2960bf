using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;

namespace Tests
{
    /// <summary>
    /// Firmware packets (.sfp): a zip with the Intel hex image firmware.hex and hwcode.txt.
    /// </summary>
    static class Packet
    {
        /// <summary>
        /// An Intel hex data record.
        /// </summary>
        public static string HexLine(ushort address, byte[] data)
        {
            byte[] record = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray();
            byte checksum = (byte)(0x100 - record.Sum(b => b));
            return ":" + string.Concat(record.Concat(new[] { checksum }).Select(b => b.ToString("X2")));
        }

        public static void Write(string path, string hwCode, params string[] hexLines)
        {
            File.Delete(path);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("firmware.hex", string.Join("\r\n", hexLines.Concat(new[] { ":00000001FF" })), Encoding.ASCII);
                zip.AddEntry("hwcode.txt", hwCode, Encoding.ASCII);
                zip.Save(path);
            }
        }

        public static byte[] Bytes(int count, int seed)
        {
            return Enumerable.Range(seed, count).Select(i => (byte)(i * 7)).ToArray();
        }

        /// <summary>
        /// A packet of 300 bytes in 16-byte records.
        /// </summary>
        public static void Write(string path, string hwCode)
        {
            Write(path, hwCode, Enumerable.Range(0, 19).Select(i => HexLine((ushort)(i * 16), Bytes(16, i))).ToArray());
        }
    }
}
