/*
 * Runs a Modbus RTU slave on a serial port: a background thread reads bytes one at a time, cuts
 * them into frames and raises an event for each request addressed to this slave or broadcast. Read
 * builds a frame in readProtocol and asks ExpectedProtocolLength after each byte how long the
 * frame will be; it hands a finished frame to NewProtocol, and a read timeout also ends a frame.
 * NewProtocol copies the frame into lastReceivedProtocol, filters by slave id, checks the CRC and
 * decodes the function code into event arguments. The public Send methods build replies, and two
 * of them take their content from lastReceivedProtocol, so they refer to the frame most recently
 * dispatched. StartReadThread must run before StopReadThread.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace WSMBS
{
    public class CSlave
    {
        public delegate void ModbusSlaveGetInputRegisters(byte id, ushort address, ushort quantity);
        public delegate void ModbusSlaveGetHoldingRegisters(byte id, ushort address, ushort quantity);
        public delegate void ModbusSlaveSetHoldingRegister(byte id, ushort address, short register);
        public delegate void ModbusSlaveSetHoldingRegisters(byte id, ushort address, ushort quantity, short[] registers);
        public delegate void ModbusSlaveGetDiscreteInputs(byte id, ushort address, ushort quantity);
        public delegate void ModbusSlaveGetCoils(byte id, ushort address, ushort quantity);
        public delegate void ModbusSlaveSetCoil(byte id, ushort address, bool coil);
        public delegate void ModbusSlaveSetCoils(byte id, ushort address, ushort quantity, bool[] coils);
        public delegate void ModbusSlaveUnknownMessage(byte[] data, int dataLen);
        /// <summary>
        /// Called for unknown function codes once four bytes are in. It returns the full frame
        /// length, or expLenInit to say the length is not known yet, in which case it is asked
        /// again on the next byte.
        /// </summary>
        public delegate int ModbusSlaveUnknownMessageExpectedLength(byte[] protocol, int index);

        /// <summary>
        /// Serves three purposes: the "length not known" value, the size of lastReceivedProtocol
        /// and the longest frame NewProtocol accepts. Diagnostics frames also use it as their
        /// length, so they normally end at the read timeout.
        /// </summary>
        internal const int expLenInit = 255;

        private SerialPort port;
        private Thread readThread;
        private bool continueRead;

        private string Error = "";

        /// <summary>
        /// Holds the last frame passed to NewProtocol that had a valid length;
        /// SendException(Result) and SendAckMessage build their replies from it.
        /// </summary>
        private byte[] lastReceivedProtocol;

        public event ModbusSlaveGetInputRegisters GetInputRegistersEvent;
        public event ModbusSlaveGetHoldingRegisters GetHoldingRegistersEvent;
        public event ModbusSlaveSetHoldingRegister  SetHoldingRegisterEvent;
        public event ModbusSlaveSetHoldingRegisters SetHoldingRegistersEvent;
        public event ModbusSlaveGetDiscreteInputs GetDiscreteInputsEvent;
        public event ModbusSlaveGetCoils GetCoilsEvent;
        public event ModbusSlaveSetCoil SetCoilEvent;
        public event ModbusSlaveSetCoils SetCoilsEvent;
        public event ModbusSlaveUnknownMessage UnknownMessageEvent;
        public event ModbusSlaveUnknownMessageExpectedLength UnknownMessageExpectedLengthEvent;

        public CSlave(SerialPort _port)
        {
            port = _port;
            lastReceivedProtocol = new byte[expLenInit];
            // Read changes this to 50 ms once the thread starts; the timeout is what closes frames
            // whose length can't be computed.
            port.ReadTimeout = 20;
        }

        /// <summary>
        /// Sets SlaveId before the thread starts, so the loop filters on the right address from the
        /// first byte. As a background thread it doesn't keep the process alive.
        /// </summary>
        internal void StartReadThread(byte id)
        {
            readThread = new Thread(new ThreadStart(Read));
            SlaveId = id;
            continueRead = true;
            readThread.IsBackground = true;
            readThread.Priority = ThreadPriority.AboveNormal;
            readThread.Start();
        }

        /// <summary>
        /// Must follow StartReadThread, otherwise readThread is null. Join returns once the loop
        /// sees continueRead false, which happens after the current ReadByte returns or times out
        /// and any running handler has finished.
        /// </summary>
        internal void StopReadThread()
        {
            continueRead = false;
            readThread.Join();
        }

        private byte SlaveId;

        private int index;
        /// <summary>
        /// Receive buffer for the frame being built; readIndex is both the count of bytes in it and
        /// the next write position.
        /// </summary>
        private byte[] readProtocol;
        private int readIndex;

        /// <summary>
        /// Set once the frame's total length is known, so later bytes skip the switch in
        /// ExpectedProtocolLength and keep the stored length.
        /// </summary>
        private bool expectedlengthCalculated;

        /// <summary>
        /// Runs on the read thread until continueRead is false. All events are raised from here, so
        /// no further bytes are read while a handler runs.
        /// </summary>
        private void Read()
        {
            readProtocol = new byte[512];
            readIndex = 0;

            int data;
            int expectedLength = expLenInit;

            expectedlengthCalculated = false;

            port.ReadTimeout = 50;
            while (continueRead)
            {
                try
                {
                    data = port.ReadByte();
                    if (data != -1)
                    {
                        // Resync: if more than ten bytes have piled up without a known length and
                        // this byte equals our slave id, the earlier bytes are dropped and this
                        // byte starts a new frame.
                        if (((readIndex > 10) && !expectedlengthCalculated) && (data == SlaveId))
                        {
                            readIndex = 0;
                            expectedLength = expLenInit;
                        }
                       
                        readProtocol[readIndex++] = (byte)data;
                        // Until four bytes are in, ExpectedProtocolLength returns 512, so the
                        // comparison below can't fire early.
                        expectedLength = ExpectedProtocolLength(expectedLength);

                        // Once the length is known, the frame is dispatched as soon as its last
                        // byte arrives, without waiting for the line to go quiet.
                        if (readIndex == expectedLength)
                        {
                            NewProtocol(readProtocol, readIndex);
                            readIndex = 0;
                            expectedLength = expLenInit;
                            expectedlengthCalculated = false;
                        }
                    }
                }
                catch (TimeoutException)
                {
                    // No byte arrived within the timeout, so whatever was collected is treated as
                    // a whole frame. NewProtocol discards it if it has fewer than 4 bytes or fails
                    // the CRC.
                    if (readIndex > 0)
                    {
                        NewProtocol(readProtocol, readIndex);
                        readIndex = 0;
                        expectedLength = expLenInit;
                        expectedlengthCalculated = false;
                    }
                }
                catch (Exception ex)
                {
                    // A handler or the port failed: the frame is dropped, not handled again.
                    Error = ex.Message;
                    readIndex = 0;
                    expectedLength = expLenInit;
                    expectedlengthCalculated = false;
                    // A closed port ends the loop; any other error only restarts frame assembly.
                    if (!port.IsOpen) { continueRead = false; }
                }
            }
        }

        /// <summary>
        /// Derives the total frame length from the header seen so far. For other slaves' traffic
        /// the length covers the master's request plus the slave's reply, so the pair is skipped as
        /// one block. For our id or broadcast (0) it covers only the request.
        /// </summary>
        private int ExpectedProtocolLength(int expectedLength)
        {
            int retVal = 512;

            if (expectedlengthCalculated) { retVal = expectedLength; }

            else if (readIndex >= 4)
            {
                switch (readProtocol[1])
                {
                    case 1: // Read Coil Status
                        if (readProtocol[0] != 0 && readProtocol[0] != SlaveId) {
                            // request and response of another slave
                            if(readIndex > 5)
                            {
                                // An 8-byte request plus a reply of id, function, byte count,
                                // packed bits and CRC; e.g. quantity 10 gives 8 + 2 + 5 = 15.
                                retVal = 8 + ((ByteAccess.MakeWord(readProtocol[4], readProtocol[5]) + 7) / 8) + 5;
                                expectedlengthCalculated = true;
                            }
                        } else
                        {
                            // request
                            retVal = 8;
                            expectedlengthCalculated = true;
                        }
                        break;
                    case 2: // Read Input Status
                        if (readProtocol[0] != 0 && readProtocol[0] != SlaveId) {
                        // request and response of another slave
                            if (readIndex > 5)
                            {
                                retVal = 8 + ((ByteAccess.MakeWord(readProtocol[4], readProtocol[5]) + 7) / 8) + 5;
                                expectedlengthCalculated = true;
                            }
                        } else
                        {
                            // request
                            retVal = 8;
                            expectedlengthCalculated = true;
                        }
                        break;
                    case 5:
                    case 6:
                        // For a single-coil or single-register write, the request and its echo
                        // reply are both 8 bytes.
                        if (readProtocol[0] != 0 && readProtocol[0] != SlaveId)
                        {
                            // request and response of another slave
                            retVal = 16;
                            expectedlengthCalculated = true;
                        }
                        else
                        {
                            // request
                            retVal = 8;
                            expectedlengthCalculated = true;
                        }
                        break;
                    case 3:
                    case 4:
                        if(readProtocol[0] != 0 && readProtocol[0] != SlaveId)
                        {
                            // request and response of another slave
                            if (readIndex > 5)
                            {
                                // Each register takes two bytes in the reply; e.g. quantity 2
                                // gives 8 + 4 + 5 = 17.
                                retVal = 8 + ((ByteAccess.MakeWord(readProtocol[4], readProtocol[5]) * 2) + 5);
                                expectedlengthCalculated = true;
                            }
                        } else
                        {
                            // request
                            retVal = 8;
                            expectedlengthCalculated = true;
                        }
                        break;
                    case 8: // Diagnostics
                        // The length stays expLenInit, so the frame ends at 255 bytes or at the
                        // read timeout.
                        expectedlengthCalculated = true;
                        retVal = expLenInit;
                        break;
                    case 15:
                    case 16:
                        // Byte 6 is the data byte count, so nothing is decided until seven bytes
                        // are in.
                        if (readIndex > 6)
                        {
                            // The request is 7 header bytes, the data and 2 CRC bytes; another
                            // slave's reply adds 8 more (id, function, address, quantity, CRC).
                            // E.g. byte count 4 gives 13 for us and 21 for another slave.
                            if (readProtocol[0] != 0 && readProtocol[0] != SlaveId) {
                                retVal = (readProtocol[6] + 9) + 8;
                                expectedlengthCalculated = true;
                            }
                            else
                            {
                                retVal = (readProtocol[6] + 9);
                                expectedlengthCalculated = true;
                            }
                        }
                        break;
                    default:
                        // With no handler, retVal stays 512 and the length is recomputed on every
                        // byte, so only the timeout or the resync rule ends the frame.
                        if (UnknownMessageExpectedLengthEvent != null) {
                            retVal = UnknownMessageExpectedLengthEvent(readProtocol, readIndex);
                            if (retVal != expLenInit) { expectedlengthCalculated = true; }
                            else { retVal = expLenInit; }
                        }
                        break;
                }
            }

            return retVal;
        }

        private void NewProtocol(byte[] protocol, int length)
        {
            // Frames over 255 bytes can't fit lastReceivedProtocol, and under 4 bytes there is no
            // room for a function code plus CRC.
            if (length > expLenInit || length < 4) { return; }
            

            Array.Copy(protocol, lastReceivedProtocol, length);

            // Broadcast (0) and our own id pass; frames for other slaves are dropped before any
            // CRC work.
            if (lastReceivedProtocol[0] != 0 && lastReceivedProtocol[0] != SlaveId) { return; } // Check if for us

            // The CRC covers every byte except the last two, and crc[0] is compared with the first
            // of those. A mismatch drops the frame silently, with no exception reply.
            byte[] crc = CCRC16.CRC16(lastReceivedProtocol, (length - 2));
            if ((crc[0] == lastReceivedProtocol[length - 2]) && (crc[1] == lastReceivedProtocol[length - 1]))
            {
                // Bytes 2–5 hold address and quantity for functions 1–4, 15 and 16; for functions
                // 5 and 6 the second word is the value to write.
                ushort address = ByteAccess.MakeWord(lastReceivedProtocol[2], lastReceivedProtocol[3]);
                ushort quantity = ByteAccess.MakeWord(lastReceivedProtocol[4], lastReceivedProtocol[5]);

                //                               h    Dec    
                //Read Coil Status                01   01
                //Read Input Status               02   02    
                //Read Holding Registers          03   03    
                //Read Input Registers            04   04    
                //Force Single Coil               05   05    
                //Preset Single Register           06   06    
                //Diagnostics                     08   08    
                //Force Multiple Coils            0F   15    
                //Preset Multiple Registers       10   16    

                switch (lastReceivedProtocol[1])
                {
                    case 1: //Read Coil Status
                        if (GetCoilsEvent != null) { GetCoilsEvent(lastReceivedProtocol[0], address, quantity); }
                        return;
                    case 2: //Read Input Status
                        if (GetDiscreteInputsEvent != null) { GetDiscreteInputsEvent(lastReceivedProtocol[0], address, quantity); }
                        return;
                    case 3: // Read Holding Registers
                        if (GetHoldingRegistersEvent != null) { GetHoldingRegistersEvent(lastReceivedProtocol[0], address, quantity); }
                        return;
                    case 4: // Read Input Registers
                        if (GetInputRegistersEvent != null) { GetInputRegistersEvent(lastReceivedProtocol[0], address, quantity); }
                        return;
                    case 5: // Force Single Coil
                        // Only 0xFF00 switches the coil on; every other value, 0x0000 included,
                        // passes false.
                        if (SetCoilEvent != null) { SetCoilEvent(lastReceivedProtocol[0], address, quantity == 0xff00); }
                        return;
                    case 6: //Preset Single Register
                        // The word is cast to short, so e.g. 0xFFFF reaches the handler as -1.
                        short value = (short)ByteAccess.MakeWord(lastReceivedProtocol[4], lastReceivedProtocol[5]);
                        if (SetHoldingRegisterEvent != null) { SetHoldingRegisterEvent(lastReceivedProtocol[0], address, value); }
                        return;
                    case 8: // Diagnostics (Serial Line only)
                        ushort subfunctionCode = ByteAccess.MakeWord(lastReceivedProtocol[2], lastReceivedProtocol[3]);
                        // Subfunction 0 echoes the whole request back unchanged; every other
                        // subfunction gets an illegal-function exception.
                        if (subfunctionCode == 0x0000)
                        {
                            SendBuffer(lastReceivedProtocol, length);
                        }
                        else
                        {
                            SendException(lastReceivedProtocol[0], lastReceivedProtocol[1], Result.ILLEGAL_FUNCTION);
                        }
                        return;
                    case 15: // Force Multiple Coils
                        byte valCount = lastReceivedProtocol[6];
                        // The byte count must equal (quantity + 7) / 8 and the frame must hold
                        // header, data and CRC; otherwise the request is ignored with no reply.
                        if (valCount != (quantity + 7) / 8 || 7 + valCount + 2 > length) { return; }
                        bool[] vals = new bool[quantity];
                        int count = quantity;
                        for (int i = 0; i < valCount; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                // Bits are taken least significant first; e.g. quantity 10 with
                                // data bytes 0x05, 0x02 sets coils 0, 2 and 9. The count stops
                                // filling the last byte at the quantity.
                                vals[j + (i * 8)] = Convert.ToBoolean((lastReceivedProtocol[7 + i] >> j) & 0x01);
                                count--;
                                if (count == 0) { break; }
                            }
                        }

                        if (SetCoilsEvent != null) { SetCoilsEvent(lastReceivedProtocol[0], address, quantity, vals); }
                        return;
                    case 16: // Preset Multiple Registers
                        // The byte count must be exactly two per register and the frame long
                        // enough; otherwise the request is dropped with no reply.
                        if (lastReceivedProtocol[6] != quantity * 2 || 7 + quantity * 2 + 2 > length) { return; }
                        short[] registers = new short[quantity];

                        for (int i = 0; i < quantity; i++)
                        {
                            // Each register uses the same MakeWord byte pairing as address and
                            // quantity, then is cast to short.
                            registers[i] = (short)ByteAccess.MakeWord(lastReceivedProtocol[7 + i * 2], lastReceivedProtocol[8 + i * 2]);
                        }
                        if(SetHoldingRegistersEvent != null) { 
                            SetHoldingRegistersEvent(lastReceivedProtocol[0], address, quantity, registers);
                        }
                        return;
                    default: // Unknown message
                        // The handler gets the whole frame, with length counting the two CRC
                        // bytes.
                        if (UnknownMessageEvent != null) { UnknownMessageEvent(lastReceivedProtocol, length); }
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the id and function code of the last dispatched frame; once the read thread
        /// dispatches another frame, these change.
        /// </summary>
        public Result SendException(Result exceptionCode)
        {
            return SendException(lastReceivedProtocol[0], lastReceivedProtocol[1], exceptionCode);
        }

        public Result SendException(byte id, byte function, Result exceptionCode)
        {
            byte[] data = new byte[5];
            data[0] = id;
            // Setting the top bit of the function code marks the reply as an exception; e.g.
            // function 3 becomes 0x83.
            data[1] = (byte)(function | 0x80);
            data[2] = (byte)exceptionCode;
            byte[] crc = CCRC16.CRC16(data, 3);
            data[3] = crc[0];
            data[4] = crc[1];

            return SendBuffer(data, data.Length);
        }

        public Result SendAckMessage()
        {
            // Rebuilds the 8-byte echo of id, function, address and value or quantity that write
            // requests (5, 6, 15, 16) are answered with. lastReceivedProtocol always holds 255
            // bytes, so six bytes are copied.
            byte[] expectedProtocol = new byte[8];

            Array.Copy(lastReceivedProtocol, 0, expectedProtocol, 0, (lastReceivedProtocol.Length < 6) ? lastReceivedProtocol.Length : 6);

            byte[] crc = CCRC16.CRC16(expectedProtocol, 6);

            expectedProtocol[6] = crc[0];
            expectedProtocol[7] = crc[1];

            return SendBuffer(expectedProtocol, expectedProtocol.Length);
        }

        public Result SendMessage(byte id, byte function, byte[] data, int dataLen)
        {
            // The message is id and function, the payload, then 2 CRC bytes; e.g. dataLen 3 gives
            // a 7-byte message with the CRC computed over the first 5.
            byte[] message = new byte[2 + dataLen + 2];
            message[0] = id;
            message[1] = function;

            Array.Copy(data, 0, message, 2, dataLen);

            byte[] crc = CCRC16.CRC16(message, (dataLen + 2));

            message[(dataLen + 2)] = crc[0];
            message[(dataLen + 3)] = crc[1];

            return SendBuffer(message, message.Length);
        }

        private Result SendBuffer(byte[] TXBuf, int length)
        {
            // Clearing the input buffer drops any bytes that arrived while the request was being
            // handled, so they are never read as part of a frame.
            port.DiscardInBuffer();
            port.DiscardOutBuffer();

            try {
                port.Write(TXBuf, 0, length);
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                // A write failure is reported as Result.WRITE, with the message kept in Error,
                // rather than thrown.
                return Result.WRITE;
            }
            return Result.SUCCESS;
        }
    }
}
