/*
 * Drives the WSMBS Modbus master and slave over a socat pty pair, with FarEnd playing the other
 * device. Each test gets a fresh pair and a master on the near end with a 300 ms response timeout.
 * Answer runs the far end on a worker task that reads exactly one request of known length and then
 * sends the reply, so the master's blocking call finds its answer. The task's result lets the test
 * compare the request frame byte for byte. Dispose closes the master, the far end and socat in
 * that order.
 */
using System;
using System.Threading.Tasks;
using WSMBS;
using Xunit;

namespace Tests
{
    public class WsmbsTests : IDisposable
    {
        readonly PtyPair pty = new PtyPair();
        readonly FarEnd far;
        readonly WSMBSControl master;

        public WsmbsTests()
        {
            far = new FarEnd(pty.Far);
            master = new WSMBSControl { PortName = pty.Near, ResponseTimeout = 300 };
            Assert.Equal(Result.SUCCESS, master.Open());
        }

        public void Dispose()
        {
            master.Close();
            far.Dispose();
            pty.Dispose();
        }

        /// <summary>
        /// The far end reads one request of the given length and answers it.
        /// </summary>
        Task<byte[]> Answer(int requestLength, Action reply)
        {
            return Task.Run(() =>
            {
                byte[] request = far.Read(requestLength);
                reply();
                return request;
            });
        }

        [Fact]
        public void ReadHoldingRegisters_SendsTheExactFrameAndReturnsTheValues()
        {
            // The request is 01 03, address 0, quantity 2 and a CRC, 8 bytes in all; the reply
            // carries 0x0013 and 0xFFFE, which read back as the signed values 19 and -2.
            Task<byte[]> request = Answer(8, () => far.Send(0x01, 0x03, 0x04, 0x00, 0x13, 0xFF, 0xFE));
            short[] values = new short[2];

            Result result = master.ReadHoldingRegisters(1, 0, 2, values);

            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x02, 0xC4, 0x0B }, request.Result);
            Assert.Equal(Result.SUCCESS, result);
            Assert.Equal(new short[] { 19, -2 }, values);
        }

        [Fact]
        public void WriteMultipleRegisters_SendsTheExactFrame()
        {
            // Eleven bytes: id, function, address, quantity, byte count 2, one register and CRC;
            // the reply echoes address and quantity.
            Task<byte[]> request = Answer(11, () => far.Send(0x0A, 0x10, 0x00, 0x05, 0x00, 0x01));

            Result result = master.WriteMultipleRegisters(10, 5, 1, new short[] { 0x1234 });

            Assert.Equal(FarEnd.WithCrc(0x0A, 0x10, 0x00, 0x05, 0x00, 0x01, 0x02, 0x12, 0x34), request.Result);
            Assert.Equal(Result.SUCCESS, result);
        }

        [Fact]
        public void ReadCoils_UnpacksBitsLowestFirst()
        {
            // Address 998 is 0x03E6; nine coils take two bytes, with 0x05 setting coils 0 and 2
            // and 0x01 setting coil 8.
            Task<byte[]> request = Answer(8, () => far.Send(0x01, 0x01, 0x02, 0x05, 0x01));
            bool[] coils = new bool[9];

            Assert.Equal(Result.SUCCESS, master.ReadCoils(1, 998, 9, coils));
            Assert.Equal(FarEnd.WithCrc(0x01, 0x01, 0x03, 0xE6, 0x00, 0x09), request.Result);
            Assert.Equal(new[] { true, false, true, false, false, false, false, false, true }, coils);
        }

        [Fact]
        public void FailedReplies_GiveTheirResults()
        {
            short[] values = new short[1];

            // Wait(0) only starts the far end without blocking, and its task reads the request
            // that the next master call sends. An exception reply 0x83 with code 2 gives
            // ILLEGAL_DATA_ADDRESS.
            Answer(8, () => far.Send(0x01, 0x83, 0x02)).Wait(0);
            Assert.Equal(Result.ILLEGAL_DATA_ADDRESS, master.ReadHoldingRegisters(1, 500, 1, values));

            // Zero bytes in place of the CRC.
            Answer(8, () => far.SendRaw(0x01, 0x03, 0x02, 0x00, 0x13, 0x00, 0x00)).Wait(0);
            Assert.Equal(Result.CRC, master.ReadHoldingRegisters(1, 0, 1, values));

            Answer(8, () => far.Send(0x02, 0x03, 0x02, 0x00, 0x13)).Wait(0);
            Assert.Equal(Result.MODBUSID, master.ReadHoldingRegisters(1, 0, 1, values));

            // Byte count 4 for a one-register read.
            Answer(8, () => far.Send(0x01, 0x03, 0x04, 0x00, 0x13)).Wait(0);
            Assert.Equal(Result.BYTECOUNT, master.ReadHoldingRegisters(1, 0, 1, values));

            // No far-end task is listening, so the call gives up after the 300 ms response
            // timeout.
            Assert.Equal(Result.RESPONSE_TIMEOUT, master.ReadHoldingRegisters(1, 0, 1, values));
        }

        [Fact]
        public void ForwardedRequest_GoesThroughFunction100AndReturnsThePlainReply()
        {
            master.ModbusForward = 3;
            // The request becomes 0A, function 100, the forward value 3, then the plain function 4
            // frame for address 17 (0x11) and quantity 1; the reply has the same wrapping and
            // yields 15.
            Task<byte[]> request = Answer(10, () => far.Send(0x0A, 100, 0x03, 0x04, 0x02, 0x00, 0x0F));
            short[] values = new short[1];

            Result result = master.ReadInputRegisters(10, 17, 1, values);

            Assert.Equal(FarEnd.WithCrc(0x0A, 100, 0x03, 0x04, 0x00, 0x11, 0x00, 0x01), request.Result);
            Assert.Equal(Result.SUCCESS, result);
            Assert.Equal(15, values[0]);
        }

        /// <summary>
        /// A subclass that sets the given unit id and slave mode before Open.
        /// </summary>
        class Slave : WSMBSControl
        {
            public Slave(byte id)
            {
                SlaveId = id;
                Mode = Mode.Slave;
            }
        }

        [Fact]
        public void SlaveMode_AnswersReadAndWriteFromTheFarEnd()
        {
            // The master is closed first so that the slave can open the same near end.
            master.Close();
            Slave slave = new Slave(5) { PortName = pty.Near };
            short[] written = null;
            int reads = 0;
            // Answers with the requested address and -1, so reading two registers at 0x10 gives 00
            // 10 FF FF; address 0x20 makes the handler throw.
            slave.GetHoldingRegistersEvent += (id, address, quantity) =>
            {
                reads++;
                if (address == 0x20)
                    throw new InvalidOperationException();
                slave.SendResponseOnReadHoldingRegisters(quantity, new short[] { (short)address, -1 });
            };
            slave.SetHoldingRegistersEvent += (id, address, quantity, registers) =>
            {
                written = registers;
                slave.SendResponseOnWrite();
            };
            Assert.Equal(Result.SUCCESS, slave.Open());
            try
            {
                far.Send(0x05, 0x03, 0x00, 0x10, 0x00, 0x02);
                Assert.Equal(FarEnd.WithCrc(0x05, 0x03, 0x04, 0x00, 0x10, 0xFF, 0xFF), far.Read(9));

                far.Send(0x05, 0x10, 0x00, 0x10, 0x00, 0x01, 0x02, 0x00, 0x2A);
                Assert.Equal(FarEnd.WithCrc(0x05, 0x10, 0x00, 0x10, 0x00, 0x01), far.Read(8));
                Assert.Equal(new short[] { 42 }, written);

                // Another unit's request is not answered.
                far.Send(0x06, 0x03, 0x00, 0x10, 0x00, 0x01);
                // Read throws once the far port's 2000 ms read timeout passes with no byte.
                Assert.Throws<TimeoutException>(() => far.Read(1));

                // A request whose handler fails is not handled again, and the slave answers on.
                reads = 0;
                far.Send(0x05, 0x03, 0x00, 0x20, 0x00, 0x01);
                Assert.Throws<TimeoutException>(() => far.Read(1));
                Assert.Equal(1, reads);
                far.Send(0x05, 0x03, 0x00, 0x10, 0x00, 0x02);
                Assert.Equal(FarEnd.WithCrc(0x05, 0x03, 0x04, 0x00, 0x10, 0xFF, 0xFF), far.Read(9));
            }
            finally
            {
                slave.Close();
            }
        }
    }
}
