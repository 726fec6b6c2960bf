using System;
using System.ComponentModel;
using System.IO.Ports;

namespace WSMBS
{
    /// <summary>
    /// Modbus RTU on one serial port. As master it sends the standard requests through CModbus;
    /// in Mode.Slave, Open() starts a CSlave for the unit SlaveId and passes its requests on
    /// through the events below, which a handler answers with the SendResponse methods.
    /// </summary>
    public class WSMBSControl : Component
    {
        public delegate void ModbusSlaveSetCoils(byte id, ushort address, ushort quantity, bool[] coils);
        public delegate void ModbusSlaveSetHoldingRegisters(byte id, ushort address, ushort quantity, short[] registers);
        public delegate void ModbusSlaveGetCoils(byte id, ushort address, ushort quantity);
        public delegate void ModbusSlaveGetHoldingRegisters(byte id, ushort address, ushort quantity);

        public event ModbusSlaveSetCoils SetCoilsEvent;
        public event ModbusSlaveSetHoldingRegisters SetHoldingRegistersEvent;
        public event ModbusSlaveGetCoils GetCoilsEvent;
        public event ModbusSlaveGetHoldingRegisters GetHoldingRegistersEvent;

        const byte FUNC_READ_COILS = 1;
        const byte FUNC_READ_DISCRETE_INPUTS = 2;
        const byte FUNC_READ_HOLDING_REGISTERS = 3;
        const byte FUNC_READ_INPUT_REGISTERS = 4;
        const byte FUNC_WRITE_SINGLE_COIL = 5;
        const byte FUNC_WRITE_MULTIPLE_COILS = 15;
        const byte FUNC_WRITE_MULTIPLE_REGISTERS = 16;
        // Unit, function and byte count ahead of the values of a read reply.
        const int READ_REPLY_HEADER = 3;
        // A write reply echoes unit, function, address and quantity.
        const int WRITE_REPLY_LENGTH = 6;

        SerialPort port;
        CSlave slave;

        /// <summary>
        /// Frame transport of the master requests.
        /// </summary>
        protected CModbus Modbus;

        /// <summary>
        /// Unit that this control answers as in Mode.Slave.
        /// </summary>
        protected byte SlaveId;

        public WSMBSControl()
        {
            port = new SerialPort();
            Modbus = new CModbus(port);
            Parity = Parity.None;
            StopBits = 1;
            BaudRate = 38400;
        }

        #region Settings

        public string PortName
        {
            get { return port.PortName; }
            set { port.PortName = value; }
        }

        public int BaudRate
        {
            get { return port.BaudRate; }
            set { port.BaudRate = value; }
        }

        public Parity Parity { get; set; }

        public int StopBits { get; set; }

        /// <summary>
        /// Milliseconds a master request waits for its reply.
        /// </summary>
        public int ResponseTimeout
        {
            get { return Modbus.ResponseTimeout; }
            set { Modbus.ResponseTimeout = value; }
        }

        public Mode Mode { get; set; }

        /// <summary>
        /// While not 0, master requests go to the addressed unit, which forwards them to this id.
        /// </summary>
        public byte ModbusForward
        {
            get { return Modbus.ModbusForward; }
            set { Modbus.ModbusForward = value; }
        }

        #endregion

        #region Port

        public string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public bool PortIsOpen()
        {
            return port.IsOpen;
        }

        /// <summary>
        /// Opens the port with the current settings; NOT_AVAILABLE when it cannot be opened, for
        /// example when another program holds it.
        /// </summary>
        public Result Open()
        {
            switch (Parity)
            {
                case Parity.Odd:
                    port.Parity = System.IO.Ports.Parity.Odd;
                    break;
                case Parity.Even:
                    port.Parity = System.IO.Ports.Parity.Even;
                    break;
                default:
                    port.Parity = System.IO.Ports.Parity.None;
                    break;
            }
            port.StopBits = (StopBits == 2) ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One;
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                return Result.NOT_AVAILABLE;
            }

            if (Mode == Mode.Slave)
            {
                slave = new CSlave(port);
                slave.GetCoilsEvent += slave_GetCoilsEvent;
                slave.GetHoldingRegistersEvent += slave_GetHoldingRegistersEvent;
                slave.SetCoilsEvent += slave_SetCoilsEvent;
                slave.SetHoldingRegistersEvent += slave_SetHoldingRegistersEvent;
                slave.UnknownMessageEvent += OnUnknownMessage;
                slave.UnknownMessageExpectedLengthEvent += UnknownMessageLength;
                // Requests this control does not serve are left unanswered.
                slave.GetInputRegistersEvent += delegate { };
                slave.GetDiscreteInputsEvent += delegate { };
                slave.SetCoilEvent += delegate { };
                slave.SetHoldingRegisterEvent += delegate { };
                slave.StartReadThread(SlaveId);
            }
            return Result.SUCCESS;
        }

        public void Close()
        {
            if (slave != null)
            {
                slave.StopReadThread();
                slave = null;
            }
            if (port.IsOpen)
            {
                port.Close();
            }
        }

        #endregion

        #region Master requests

        public virtual Result ReadCoils(byte id, ushort address, ushort quantity, bool[] coils)
        {
            return ReadBits(FUNC_READ_COILS, id, address, quantity, coils);
        }

        public virtual Result ReadDiscreteInputs(byte id, ushort address, ushort quantity, bool[] inputs)
        {
            return ReadBits(FUNC_READ_DISCRETE_INPUTS, id, address, quantity, inputs);
        }

        public virtual Result ReadHoldingRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            return ReadRegisters(FUNC_READ_HOLDING_REGISTERS, id, address, quantity, registers);
        }

        public virtual Result ReadInputRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            return ReadRegisters(FUNC_READ_INPUT_REGISTERS, id, address, quantity, registers);
        }

        public virtual Result WriteSingleCoil(byte id, ushort address, bool value)
        {
            byte[] data = AddressAndQuantity(address, (ushort)(value ? 0xFF00 : 0x0000), 0);
            return Modbus.WriteModbusFrame(id, FUNC_WRITE_SINGLE_COIL, data, data.Length, new byte[WRITE_REPLY_LENGTH], WRITE_REPLY_LENGTH, 0);
        }

        public virtual Result WriteMultipleCoils(byte id, ushort address, ushort quantity, bool[] coils)
        {
            int byteCount = (quantity + 7) / 8;
            byte[] data = AddressAndQuantity(address, quantity, 1 + byteCount);
            data[4] = (byte)byteCount;
            PackBits(coils, quantity, data, 5);
            return Modbus.WriteModbusFrame(id, FUNC_WRITE_MULTIPLE_COILS, data, data.Length, new byte[WRITE_REPLY_LENGTH], WRITE_REPLY_LENGTH, 0);
        }

        public virtual Result WriteMultipleRegisters(byte id, ushort address, ushort quantity, short[] registers)
        {
            byte[] data = AddressAndQuantity(address, quantity, 1 + quantity * 2);
            data[4] = (byte)(quantity * 2);
            PackRegisters(registers, quantity, data, 5);
            return Modbus.WriteModbusFrame(id, FUNC_WRITE_MULTIPLE_REGISTERS, data, data.Length, new byte[WRITE_REPLY_LENGTH], WRITE_REPLY_LENGTH, 0);
        }

        private Result ReadBits(byte function, byte id, ushort address, ushort quantity, bool[] values)
        {
            int byteCount = (quantity + 7) / 8;
            byte[] rx = new byte[READ_REPLY_HEADER + byteCount];
            Result result = Modbus.WriteModbusFrame(id, function, AddressAndQuantity(address, quantity, 0), 4, rx, rx.Length, 0);
            if (result != Result.SUCCESS)
                return result;
            if (rx[2] != byteCount)
                return Result.BYTECOUNT;

            // Bit 0 of the first value byte is the first coil or input.
            for (int i = 0; i < quantity; i++)
            {
                values[i] = ((rx[READ_REPLY_HEADER + i / 8] >> (i % 8)) & 0x01) == 1;
            }
            return result;
        }

        private Result ReadRegisters(byte function, byte id, ushort address, ushort quantity, short[] values)
        {
            byte[] rx = new byte[READ_REPLY_HEADER + quantity * 2];
            Result result = Modbus.WriteModbusFrame(id, function, AddressAndQuantity(address, quantity, 0), 4, rx, rx.Length, 0);
            if (result != Result.SUCCESS)
                return result;
            if (rx[2] != quantity * 2)
                return Result.BYTECOUNT;

            for (int i = 0; i < quantity; i++)
            {
                values[i] = (short)ByteAccess.MakeWord(rx[READ_REPLY_HEADER + i * 2], rx[READ_REPLY_HEADER + i * 2 + 1]);
            }
            return result;
        }

        /// <summary>
        /// Request data starting with the address and the quantity, with room for extra bytes.
        /// </summary>
        private static byte[] AddressAndQuantity(ushort address, ushort quantity, int extra)
        {
            byte[] data = new byte[4 + extra];
            data[0] = ByteAccess.HiByte(address);
            data[1] = ByteAccess.LoByte(address);
            data[2] = ByteAccess.HiByte(quantity);
            data[3] = ByteAccess.LoByte(quantity);
            return data;
        }

        private static void PackBits(bool[] values, int quantity, byte[] data, int index)
        {
            for (int i = 0; i < quantity; i++)
            {
                if (values[i])
                    data[index + i / 8] |= (byte)(1 << (i % 8));
            }
        }

        private static void PackRegisters(short[] values, int quantity, byte[] data, int index)
        {
            for (int i = 0; i < quantity; i++)
            {
                data[index + i * 2] = ByteAccess.HiByte((ushort)values[i]);
                data[index + i * 2 + 1] = ByteAccess.LoByte((ushort)values[i]);
            }
        }

        #endregion

        #region Slave

        void slave_GetCoilsEvent(byte id, ushort address, ushort quantity)
        {
            if (GetCoilsEvent != null)
                GetCoilsEvent(id, address, quantity);
        }

        void slave_GetHoldingRegistersEvent(byte id, ushort address, ushort quantity)
        {
            if (GetHoldingRegistersEvent != null)
                GetHoldingRegistersEvent(id, address, quantity);
        }

        void slave_SetCoilsEvent(byte id, ushort address, ushort quantity, bool[] coils)
        {
            if (SetCoilsEvent != null)
                SetCoilsEvent(id, address, quantity, coils);
        }

        void slave_SetHoldingRegistersEvent(byte id, ushort address, ushort quantity, short[] registers)
        {
            if (SetHoldingRegistersEvent != null)
                SetHoldingRegistersEvent(id, address, quantity, registers);
        }

        /// <summary>
        /// A frame with a function code that CSlave does not know, addressed to this unit.
        /// </summary>
        protected virtual void OnUnknownMessage(byte[] data, int dataLen)
        {
        }

        /// <summary>
        /// Length of a frame with a function code that CSlave does not know, from its first
        /// index bytes; 255 while it cannot be told, and the frame then ends at a pause.
        /// </summary>
        protected virtual int UnknownMessageLength(byte[] protocol, int index)
        {
            return CSlave.expLenInit;
        }

        /// <summary>
        /// Sends a frame [SlaveId][function][data] from this slave.
        /// </summary>
        protected Result SendMessage(byte function, byte[] data, int dataLen)
        {
            return slave.SendMessage(SlaveId, function, data, dataLen);
        }

        /// <summary>
        /// Answers the request being handled with an exception reply.
        /// </summary>
        public Result SendException(Result exceptionCode)
        {
            return slave.SendException(exceptionCode);
        }

        public Result SendResponseOnReadHoldingRegisters(ushort quantity, short[] registers)
        {
            byte[] data = new byte[1 + quantity * 2];
            data[0] = (byte)(quantity * 2);
            PackRegisters(registers, quantity, data, 1);
            return SendMessage(FUNC_READ_HOLDING_REGISTERS, data, data.Length);
        }

        public Result SendResponseOnReadCoils(ushort quantity, bool[] coils)
        {
            byte[] data = new byte[1 + (quantity + 7) / 8];
            data[0] = (byte)(data.Length - 1);
            PackBits(coils, quantity, data, 1);
            return SendMessage(FUNC_READ_COILS, data, data.Length);
        }

        /// <summary>
        /// Answers a write request by echoing its unit, function, address and quantity.
        /// </summary>
        public Result SendResponseOnWrite()
        {
            return slave.SendAckMessage();
        }

        #endregion
    }
}
