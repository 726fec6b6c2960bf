using System;
using System.IO.Ports;

namespace WSMBS
{
    /// <summary>
    /// Modbus RTU frame transport of the master: sends [unit][function][data][crc] and reads the
    /// reply. While ModbusForward is not 0, every frame goes to the unit as function 100 with the
    /// forward id, and the unit passes it on to that device on its own sub-bus.
    /// </summary>
    public class CModbus
    {
        const byte MODBUS_FUNC_FORWARD = 100;
        const byte MODBUS_EXCEPTION = 0x80;
        // Unit, function and exception code.
        const int EXCEPTION_LENGTH = 3;
        const int CRC_LENGTH = 2;

        SerialPort port;

        /// <summary>
        /// Device behind the addressed unit; 0 sends frames to the unit itself.
        /// </summary>
        public byte ModbusForward;

        /// <summary>
        /// Milliseconds to wait for each part of a reply.
        /// </summary>
        public int ResponseTimeout = 100;

        public CModbus(SerialPort port)
        {
            this.port = port;
        }

        /// <summary>
        /// Sends function with dataLen bytes of data to unitId. With rxLen above 0 it waits for a
        /// reply of rxLen bytes without CRC and hands it back in rxData as [unit][function][data],
        /// the forwarding bytes removed. retry is the number of further tries after a failed one.
        /// An exception reply gives the Result of the same number as its exception code.
        /// </summary>
        public Result WriteModbusFrame(byte unitId, byte function, byte[] data, int dataLen, byte[] rxData, int rxLen, int retry)
        {
            Result result = Result.RESPONSE_TIMEOUT;
            int forward = (ModbusForward != 0) ? 2 : 0;
            byte[] frame = new byte[2 + forward + dataLen + CRC_LENGTH];

            frame[0] = unitId;
            if (forward > 0)
            {
                frame[1] = MODBUS_FUNC_FORWARD;
                frame[2] = ModbusForward;
            }
            frame[1 + forward] = function;
            Array.Copy(data, 0, frame, 2 + forward, dataLen);
            byte[] crc = CCRC16.CRC16(frame, frame.Length - CRC_LENGTH);
            frame[frame.Length - 2] = crc[0];
            frame[frame.Length - 1] = crc[1];

            for (int i = 0; i <= retry; i++)
            {
                try
                {
                    // Bytes left from an earlier reply that came too late are dropped.
                    port.DiscardInBuffer();
                    port.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    return Result.ISCLOSED;
                }
                if (rxLen == 0)
                {
                    return Result.SUCCESS;
                }
                result = ReadReply(unitId, function, forward, rxData, rxLen);
                if (result == Result.SUCCESS)
                {
                    break;
                }
            }
            return result;
        }

        private Result ReadReply(byte unitId, byte function, int forward, byte[] rxData, int rxLen)
        {
            int length = rxLen + forward + CRC_LENGTH;
            byte[] reply = new byte[Math.Max(length, EXCEPTION_LENGTH + forward + CRC_LENGTH)];
            int received = 0;

            port.ReadTimeout = ResponseTimeout;
            try
            {
                while (received < length)
                {
                    received += port.Read(reply, received, length - received);
                    if ((received > 1 + forward) && ((reply[1 + forward] & MODBUS_EXCEPTION) != 0))
                    {
                        length = EXCEPTION_LENGTH + forward + CRC_LENGTH;
                    }
                }
            }
            catch (TimeoutException)
            {
                return Result.RESPONSE_TIMEOUT;
            }
            catch (Exception)
            {
                return Result.ISCLOSED;
            }

            byte[] crc = CCRC16.CRC16(reply, length - CRC_LENGTH);
            if ((crc[0] != reply[length - 2]) || (crc[1] != reply[length - 1]))
            {
                return Result.CRC;
            }
            if (reply[0] != unitId)
            {
                return Result.MODBUSID;
            }
            if ((forward > 0) && ((reply[1] != MODBUS_FUNC_FORWARD) || (reply[2] != ModbusForward)))
            {
                return Result.FUNCTION;
            }
            if (reply[1 + forward] == (function | MODBUS_EXCEPTION))
            {
                return (Result)reply[2 + forward];
            }
            if (reply[1 + forward] != function)
            {
                return Result.FUNCTION;
            }

            rxData[0] = reply[0];
            Array.Copy(reply, 1 + forward, rxData, 1, rxLen - 1);
            return Result.SUCCESS;
        }
    }
}
