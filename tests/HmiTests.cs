/*
 * Tests ModbusControl as an HMI panel in slave mode, with a background thread on the far end of a
 * pty pair playing the bus master that polls panel 100. Each poll asks the panel for a request;
 * the thread answers a device-list request with fixed ids, carries out register gets and sets
 * against the units table, and keeps the panel's acknowledgement in ack. Test methods call the
 * panel on the near end and check results against units, which both threads touch, so values the
 * thread stores are awaited with SpinWait.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using modbusControl;
using WSMBS;
using Xunit;

namespace Tests
{
    public class HmiTests : IDisposable
    {
        readonly PtyPair pty = new PtyPair();
        readonly FarEnd far;
        readonly ModbusControl panel;
        readonly Thread controller;
        /// <summary>
        /// Cleared to stop the polls while the thread keeps looping.
        /// </summary>
        volatile bool polling = true;
        volatile bool running = true;
        /// <summary>
        /// The panel's reply to the controller's last write of read values.
        /// </summary>
        volatile byte[] ack;
        /// <summary>
        /// Holding registers of the controller (unit 0) and of its slave 2; other units do not answer.
        /// </summary>
        readonly Dictionary<byte, short[]> units = new Dictionary<byte, short[]> { { 0, new short[32] }, { 2, new short[32] } };

        public HmiTests()
        {
            far = new FarEnd(pty.Far);
            // In HMI slave mode the panel's calls are carried out through the controller's polls,
            // as Poll below plays them.
            panel = new ModbusControl { PortName = pty.Near, Mode = Mode.Slave, HmiSlave = true };
            Assert.Equal(Result.SUCCESS, panel.Open());
            controller = new Thread(Poll) { IsBackground = true };
            controller.Start();
        }

        public void Dispose()
        {
            // Poll checks running once per round, so Join waits for the round in progress to end.
            running = false;
            controller.Join();
            panel.Close();
            far.Dispose();
            pty.Dispose();
        }

        static ushort Word(byte[] data, int index)
        {
            return (ushort)(data[index] << 8 | data[index + 1]);
        }

        /// <summary>
        /// The controller as bus master: polls panel 100 and carries out what it asks for.
        /// </summary>
        void Poll()
        {
            while (running)
            {
                Thread.Sleep(50);
                if (!polling)
                    continue;
                far.Send(100, 102);
                byte[] reply = far.Read(4);
                // A panel with nothing to ask echoes the poll, so the third byte is the poll's
                // first CRC byte; any other value there is taken as the request code, with the
                // unit in the fourth byte.
                if (FarEnd.WithCrc(100, 102)[2] == reply[2])
                    continue;
                byte code = reply[2];
                if (code == 0)
                {
                    // A device-list request is five bytes, so one CRC byte is still unread; the
                    // answer lists a count of 2 and the ids 2 and 129.
                    far.Read(1);
                    far.Send(100, 103, 0, 2, 2, 129);
                    continue;
                }
                // Other requests add address and quantity, big-endian, and the CRC: ten bytes with
                // the four already read.
                byte[] request = far.Read(6);
                byte unit = reply[3];
                ushort address = Word(request, 0), quantity = Word(request, 2);
                // A unit not in the table gets no answer, so the panel's call ends in its response
                // timeout.
                if (!units.ContainsKey(unit))
                    continue;
                if (code == 3)
                {
                    // A get becomes a function-16 write of the unit's values to the panel: address
                    // and quantity as asked, a byte count, then each value high byte first; for 2
                    // registers the array is 11 bytes.
                    byte[] write = new byte[7 + quantity * 2];
                    write[0] = 100; write[1] = 16; write[2] = request[0]; write[3] = request[1];
                    write[4] = request[2]; write[5] = request[3]; write[6] = (byte)(quantity * 2);
                    for (int i = 0; i < quantity; i++)
                    {
                        write[7 + i * 2] = (byte)(units[unit][address + i] >> 8);
                        write[8 + i * 2] = (byte)units[unit][address + i];
                    }
                    far.Send(write);
                    // The panel's reply to the write echoes address and quantity, eight bytes with
                    // the CRC.
                    ack = far.Read(8);
                }
                else if (code == 16)
                {
                    // A set is carried out by reading the values from the panel with function 3,
                    // then storing them in the unit.
                    far.Send(100, 3, request[0], request[1], request[2], request[3]);
                    // The read reply is unit, function, byte count, the values and two CRC bytes,
                    // so values start at index 3.
                    byte[] values = far.Read(5 + quantity * 2);
                    for (int i = 0; i < quantity; i++)
                        units[unit][address + i] = (short)Word(values, 3 + i * 2);
                }
            }
        }

        [Fact]
        public void ReadAndWriteRegisters_GoThroughTheController()
        {
            units[2][17] = 15;
            units[2][18] = -7;
            short[] values = new short[2];

            Assert.Equal(Result.SUCCESS, panel.ReadHoldingRegisters(2, 17, 2, values));
            Assert.Equal(new short[] { 15, -7 }, values);

            // Unit 0 is the controller itself, whose table the thread writes.
            Assert.Equal(Result.SUCCESS, panel.WriteMultipleRegisters(0, 4, 2, new short[] { 2222, 1 }));
            // The call returns once the panel has sent the values; the controller stores them after.
            SpinWait.SpinUntil(() => units[0][5] == 1, 2000);
            Assert.Equal(2222, units[0][4]);
            Assert.Equal(1, units[0][5]);
        }

        [Fact]
        public void GetDevicesOnBus_ListsTheDevicesTheControllerSends()
        {
            byte[] ids = new byte[50];
            int count;

            Assert.Equal(Result.SUCCESS, panel.GetDevicesOnBus(ids, out count));
            // Count and ids come from the fixed device-list answer in Poll.
            Assert.Equal(2, count);
            Assert.Equal(new byte[] { 2, 129 }, new[] { ids[0], ids[1] });
        }

        [Fact]
        public void RequestToAUnitThatDoesNotAnswer_EndsInResponseTimeout()
        {
            // Unit 9 is not in units, so the thread skips the request and the panel's read times
            // out.
            Assert.Equal(Result.RESPONSE_TIMEOUT, panel.ReadHoldingRegisters(9, 0, 1, new short[1]));

            // The request that timed out does not answer the values written for the next one.
            units[2][17] = 15;
            // units is rebuilt for each test, so register 18 of unit 2 is still 0 here.
            short[] values = new short[2];
            Assert.Equal(Result.SUCCESS, panel.ReadHoldingRegisters(2, 17, 2, values));
            Assert.Equal(new short[] { 15, 0 }, values);
            SpinWait.SpinUntil(() => ack != null, 2000);
            // The acknowledgement echoes address 17 and quantity 2, so it belongs to the second
            // read, not to the one that timed out.
            Assert.Equal(FarEnd.WithCrc(100, 16, 0, 17, 0, 2), ack);
        }

        [Fact]
        public void SlaveConnected_FollowsThePolls()
        {
            // True once polls arrive; clearing polling stops them without ending the thread, and
            // the flag must turn false within five seconds.
            Assert.True(SpinWait.SpinUntil(panel.SlaveConnected, 2000));

            polling = false;
            Assert.True(SpinWait.SpinUntil(() => !panel.SlaveConnected(), 5000));
        }
    }
}
