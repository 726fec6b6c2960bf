using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using WSMBS;

namespace Tests
{
    /// <summary>
    /// A pty pair made by socat: the program under test opens Near, the test plays Far.
    /// </summary>
    sealed class PtyPair : IDisposable
    {
        public readonly string Near;
        public readonly string Far;
        readonly Process socat;

        public PtyPair()
        {
            string name = Path.Combine(Path.GetTempPath(), "pty" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Near = name + "a";
            Far = name + "b";
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Near + " pty,raw,echo=0,link=" + Far) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(Near) && File.Exists(Far)); i++)
                Thread.Sleep(20);
        }

        public void Dispose()
        {
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// The far end of a pty pair, read and written byte by byte by the test.
    /// </summary>
    sealed class FarEnd : IDisposable
    {
        readonly SerialPort port;

        public FarEnd(string path)
        {
            port = new SerialPort(path, 38400) { ReadTimeout = 2000 };
            port.Open();
        }

        public byte[] Read(int count)
        {
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
                data[i] = (byte)port.ReadByte();
            return data;
        }

        /// <summary>
        /// Sends the bytes with their CRC appended.
        /// </summary>
        public void Send(params byte[] frame)
        {
            port.Write(WithCrc(frame), 0, frame.Length + 2);
        }

        public void SendRaw(params byte[] frame)
        {
            port.Write(frame, 0, frame.Length);
        }

        public static byte[] WithCrc(params byte[] frame)
        {
            byte[] crc = CCRC16.CRC16(frame, frame.Length);
            byte[] result = new byte[frame.Length + 2];
            frame.CopyTo(result, 0);
            result[frame.Length] = crc[0];
            result[frame.Length + 1] = crc[1];
            return result;
        }

        public void Dispose()
        {
            port.Close();
        }
    }
}
