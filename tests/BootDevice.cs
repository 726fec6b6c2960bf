/*
 * Answers boot-loader requests for one unit on the far end of a pty pair, on its own background
 * thread, so a test can drive a firmware download through the near end and then inspect what
 * arrived. Run reads each request's unit, function and subfunction, and Answer reads the rest of
 * that request and replies. Data blocks fill Image and Blocks, and the CRC-32 reply is computed
 * from Image. Dispose stops the loop and waits for the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Plays one device's boot loader (function 101) on the far end of a pty pair and keeps the
    /// image it is sent.
    /// </summary>
    sealed class BootDevice : IDisposable
    {
        readonly FarEnd far;
        readonly byte unit;
        readonly ushort hwCode;
        readonly Thread thread;
        /// <summary>
        /// Cleared by Dispose; volatile because Run reads it on its own thread.
        /// </summary>
        volatile bool running = true;

        /// <summary>
        /// Received bytes by address, kept sorted so the CRC walks them in address order.
        /// </summary>
        public readonly SortedDictionary<uint, byte> Image = new SortedDictionary<uint, byte>();
        /// <summary>
        /// One entry per data block: its start address and the count of data bytes after the four
        /// address bytes.
        /// </summary>
        public readonly List<KeyValuePair<uint, int>> Blocks = new List<KeyValuePair<uint, int>>();
        /// <summary>
        /// Set by subfunction 7 and never cleared, so it stays true for the rest of the instance.
        /// </summary>
        public bool Rebooted;
        /// <summary>
        /// Stores the first byte of every block inverted, as a flash that fails to write.
        /// </summary>
        public bool BadFlash;

        public BootDevice(FarEnd far, byte unit, ushort hwCode)
        {
            this.far = far;
            this.unit = unit;
            this.hwCode = hwCode;
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        void Run()
        {
            while (running)
            {
                try
                {
                    byte[] head = far.Read(3);
                    // For another unit or function only these three bytes are consumed before the
                    // next read; a read that times out lands in the catch, so the loop rechecks
                    // running.
                    if (head[0] != unit || head[1] != 101)
                        continue;
                    Answer(head[2]);
                }
                catch (TimeoutException)
                {
                }
            }
        }

        void Answer(byte sub)
        {
            // Each case reads the rest of its request before replying; for subfunctions 1, 2 and 7
            // that rest is just the two CRC bytes.
            switch (sub)
            {
                case 1:
                    far.Read(2);
                    far.Send(unit, 101, sub, (byte)(hwCode >> 8), (byte)hwCode);
                    break;
                case 2:
                    far.Read(2);
                    uint crc = Crc32();
                    far.Send(unit, 101, sub, (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc);
                    break;
                case 5:
                    // A data block carries a length byte, four big-endian address bytes, length
                    // minus four data bytes and the CRC; length 132, for example, records a
                    // 128-byte block.
                    int length = far.Read(1)[0];
                    byte[] data = far.Read(length + 2);
                    uint address = (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
                    Blocks.Add(new KeyValuePair<uint, int>(address, length - 4));
                    // Data byte i goes to address + i - 4; with BadFlash the block's first byte is
                    // stored inverted, so the CRC reply no longer matches the image that was sent.
                    for (int i = 4; i < length; i++)
                        Image[address + (uint)i - 4] = (byte)(BadFlash && i == 4 ? ~data[i] : data[i]);
                    far.Send(unit, 101, sub);
                    break;
                case 8:
                    // Subfunction 8 gets no reply; only its six remaining bytes are read.
                    far.Read(6);
                    break;
                default:
                    far.Read(2);
                    // Any other subfunction is echoed; 7 marks the reboot, and the OR keeps an
                    // earlier reboot recorded.
                    Rebooted |= sub == 7;
                    far.Send(unit, 101, sub);
                    break;
            }
        }

        /// <summary>
        /// CRC-32 of the image from its lowest to its highest address, gaps 0xFF.
        /// </summary>
        uint Crc32()
        {
            uint crc = 0xFFFFFFFF;
            // Walks every address from the lowest to the highest, taking 0xFF where no block
            // wrote.
            for (uint a = Image.Keys.First(); a <= Image.Keys.Last(); a++)
            {
                crc ^= Image.ContainsKey(a) ? Image[a] : (byte)0xFF;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) == 1 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return crc ^ 0xFFFFFFFF;
        }

        public void Dispose()
        {
            // Join returns once Run finishes its current read and sees the flag cleared.
            running = false;
            thread.Join();
        }
    }
}
