/*
 * Runs one HMI request over a Modbus link on which this program acts as slave. The request is
 * framed into a buffer, and the answer comes back as the peer reading or writing this side's coils
 * or registers. Each constructor stores the parameters for its request kind and starts a 500 ms
 * timer. PrepareAction writes the frame and subscribes to the single slave event that carries the
 * answer. That handler checks address and quantity, replies, unsubscribes, disposes the timer and
 * sets Ready. If the timer fires first, it unsubscribes every handler and records
 * RESPONSE_TIMEOUT. Callers poll Ready and then read the outcome through a GetResult overload;
 * device-ID replies arrive through GetDevices instead.
 */
using System;
using System.Timers;
using WSMBS;

namespace modbusControl
{
    class CHmiRequestAction
    {
        HmiFunctionCode hmiFunctionCode;
        byte unitId;
        ushort address;
        ushort quantity;
        bool[] boolArray;

        ModbusControl modbusControl;
        /// <summary>
        /// Set true by the event handler, the timer or TimeoutFromExternal; volatile because the
        /// timer sets it on a thread-pool thread while a caller polls it.
        /// </summary>
        public volatile bool Ready;

        /// <summary>
        /// Outcome read through GetResult; each event handler presets SLAVE_DEVICE_FAILURE and
        /// replaces it only when address and quantity match.
        /// </summary>
        Result Res;
        /// <summary>
        /// For a register request: the values served to a peer that reads them, or the values the
        /// peer wrote, which replace this reference.
        /// </summary>
        short[] regArray;

        // Timer for reply of request
        private System.Timers.Timer timeout;

        byte[] deviceIdArray;

        byte deviceIdSize;

        ushort seconds;

        public CHmiRequestAction(ModbusControl modbusControl, HmiFunctionCode hmiFunctionCode, byte unitId, ushort address, ushort quantity, bool[] boolArray)
        {
            this.modbusControl = modbusControl;
            this.hmiFunctionCode = hmiFunctionCode;
            this.unitId = unitId;
            this.address = address;
            this.quantity = quantity;
            this.boolArray = boolArray;
            StartTimer();
        }

        public CHmiRequestAction(ModbusControl modbusControl, HmiFunctionCode hmiFunctionCode, byte unitId, ushort address, ushort quantity, short[] regArray)
        {
            this.modbusControl = modbusControl;
            this.hmiFunctionCode = hmiFunctionCode;
            this.unitId = unitId;
            this.address = address;
            this.quantity = quantity;
            this.regArray = regArray;
            StartTimer();
        }

        /// <summary>
        /// The array given here is replaced by GetDevices when the device-ID reply arrives.
        /// </summary>
        public CHmiRequestAction(ModbusControl modbusControl, HmiFunctionCode hmiFunctionCode, byte[] deviceId)
        {
            this.modbusControl = modbusControl;
            this.hmiFunctionCode = hmiFunctionCode;
            this.deviceIdArray = deviceId;
            StartTimer();
        }

        public CHmiRequestAction(ModbusControl modbusControl, HmiFunctionCode hmiFunctionCode, ushort seconds)
        {
            this.modbusControl = modbusControl;
            this.hmiFunctionCode = hmiFunctionCode;
            this.seconds = seconds;
            StartTimer();
        }

        public CHmiRequestAction(ModbusControl modbusControl, HmiFunctionCode hmiFunctionCode) // Restart
        {
            this.modbusControl = modbusControl;
            this.hmiFunctionCode = hmiFunctionCode;
            StartTimer();
        }

        /// <summary>
        /// The timer starts at construction, so the 500 ms window also covers the time until
        /// PrepareAction runs and the frame is sent.
        /// </summary>
        private void StartTimer()
        {
            // Start timeout
            timeout = new System.Timers.Timer(500.0);
            timeout.Elapsed += new System.Timers.ElapsedEventHandler(timeout_Elapsed);
            timeout.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The slave event handlers stop the timer, and a request that
        /// times out stops listening for its slave event.
        /// </summary>
        void timeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            // All four handlers are removed because PrepareAction attached only one of them,
            // chosen by function code.
            modbusControl.GetHoldingRegistersEvent -= new WSMBSControl.ModbusSlaveGetHoldingRegisters(modbusControl_GetHoldingRegistersEvent);
            modbusControl.GetCoilsEvent -= new WSMBSControl.ModbusSlaveGetCoils(modbusControl_GetCoilsEvent);
            modbusControl.SetHoldingRegistersEvent -= new WSMBSControl.ModbusSlaveSetHoldingRegisters(modbusControl_SetHoldingRegistersEvent);
            modbusControl.SetCoilsEvent -= new WSMBSControl.ModbusSlaveSetCoils(modbusControl_SetCoilsEvent);
            Res = Result.RESPONSE_TIMEOUT;
            Ready = true;
            timeout.Dispose();
        }

        /// <summary>
        /// Used for requests that get no reply: the action is complete as soon as its frame is
        /// prepared.
        /// </summary>
        private void NoResponseExpected()
        {
            Res = Result.SUCCESS;
            Ready = true;
            timeout.Dispose();
        }

        /// <summary>
        /// Marks the action as timed out and ready; the timer and any event subscription are left
        /// as they are.
        /// </summary>
        internal void TimeoutFromExternal()
        {
            Res = Result.RESPONSE_TIMEOUT;
            Ready = true;
        }

        internal void PrepareAction(byte[] data, out int length)
        {
            // Frame layout: byte 0 is the function code. StopCommunication adds the seconds, for a
            // length of 3, and Restart adds nothing. Other nonzero codes add unit id, address and
            // quantity, for a length of 6. Each 16-bit value is written HiByte before LoByte.
            data[0] = (byte)hmiFunctionCode;
            length = 1;

            // Prepare request
            switch (hmiFunctionCode)
            {
                case HmiFunctionCode.StopCommunication:
                    data[length++] = ByteAccess.HiByte(seconds);
                    data[length++] = ByteAccess.LoByte(seconds);
                    NoResponseExpected();
                    break;
                case HmiFunctionCode.Restart:
                    NoResponseExpected();
                    break;
                default:
                    // Code 0 sends only the function byte, giving a length of 1.
                    if (hmiFunctionCode != 0)
                    {
                        data[length++] = unitId;
                        data[length++] = ByteAccess.HiByte(address);
                        data[length++] = ByteAccess.LoByte(address);
                        data[length++] = ByteAccess.HiByte(quantity);
                        data[length++] = ByteAccess.LoByte(quantity);
                    }
                    break;
            }

            // Subscribe to event for answer
            switch (hmiFunctionCode)
            {
                // A read request is answered by the peer writing the values to this slave, and a
                // write request is completed by the peer reading them, so each request listens to
                // the opposite event. Codes not listed here subscribe to nothing.
                case HmiFunctionCode.GetCoilsStatus:
                case HmiFunctionCode.GetInputsStatus:
                    modbusControl.SetCoilsEvent += new WSMBSControl.ModbusSlaveSetCoils(modbusControl_SetCoilsEvent);
                    break;
                case HmiFunctionCode.GetInputRegisters:
                case HmiFunctionCode.GetHoldingRegisters:
                    modbusControl.SetHoldingRegistersEvent += new WSMBSControl.ModbusSlaveSetHoldingRegisters(modbusControl_SetHoldingRegistersEvent);
                    break;
                case HmiFunctionCode.SetCoilsStatus:
                    modbusControl.GetCoilsEvent += new WSMBSControl.ModbusSlaveGetCoils(modbusControl_GetCoilsEvent);
                    break;
                case HmiFunctionCode.SetHoldingRegisters:
                    modbusControl.GetHoldingRegistersEvent += new WSMBSControl.ModbusSlaveGetHoldingRegisters(modbusControl_GetHoldingRegistersEvent);
                    break;
            }
        }

        void modbusControl_GetHoldingRegistersEvent(byte id, ushort address, ushort quantity)
        {
            // Disposing the timer ends the timeout window once the peer has answered.
            timeout.Dispose();
            // This value stays when the address or quantity does not match; an address mismatch is
            // reported before a quantity mismatch is checked.
            Res = Result.SLAVE_DEVICE_FAILURE;
            if (address != this.address)
                modbusControl.SendException(Result.ILLEGAL_DATA_ADDRESS);
            else if (quantity != this.quantity)
                modbusControl.SendException(Result.ILLEGAL_DATA_VALUE);
            else
                Res = modbusControl.SendResponseOnReadHoldingRegisters(quantity, regArray);

            // The handler removes itself, so later reads by the peer are not answered by this
            // finished action.
            modbusControl.GetHoldingRegistersEvent -= new WSMBSControl.ModbusSlaveGetHoldingRegisters(modbusControl_GetHoldingRegistersEvent);
            Ready = true;
        }

        void modbusControl_GetCoilsEvent(byte id, ushort address, ushort quantity)
        {
            timeout.Dispose();
            Res = Result.SLAVE_DEVICE_FAILURE;
            if (address != this.address)
                modbusControl.SendException(Result.ILLEGAL_DATA_ADDRESS);
            else if (quantity != this.quantity)
                modbusControl.SendException(Result.ILLEGAL_DATA_VALUE);
            else
                Res = modbusControl.SendResponseOnReadCoils(quantity, boolArray);

            modbusControl.GetCoilsEvent -= new WSMBSControl.ModbusSlaveGetCoils(modbusControl_GetCoilsEvent); 
            Ready = true;
        }

        /// <summary>
        /// The peer's write is the answer to a read request: the written registers become the
        /// result, and the write is acknowledged.
        /// </summary>
        void modbusControl_SetHoldingRegistersEvent(byte id, ushort address, ushort quantity, short[] registers)
        {
            timeout.Dispose();
            Res = Result.SLAVE_DEVICE_FAILURE;
            if (address != this.address)
                modbusControl.SendException(Result.ILLEGAL_DATA_ADDRESS);
            else if (quantity != this.quantity)
                modbusControl.SendException(Result.ILLEGAL_DATA_VALUE);
            else
            {
                // Keeps a reference to the peer's array instead of filling the array given to the
                // constructor.
                regArray = registers;
                Res = Result.SUCCESS;
                modbusControl.SendResponseOnWrite();
            }
            modbusControl.SetHoldingRegistersEvent -= new WSMBSControl.ModbusSlaveSetHoldingRegisters(modbusControl_SetHoldingRegistersEvent); 
            Ready = true;
        }

        void modbusControl_SetCoilsEvent(byte id, ushort address, ushort quantity, bool[] coils)
        {
            timeout.Dispose();
            Res = Result.SLAVE_DEVICE_FAILURE;
            if (address != this.address)
                modbusControl.SendException(Result.ILLEGAL_DATA_ADDRESS);
            else if (quantity != this.quantity)
                modbusControl.SendException(Result.ILLEGAL_DATA_VALUE);
            else
            {
                boolArray = coils;
                Res = Result.SUCCESS;
                modbusControl.SendResponseOnWrite();
            }
            modbusControl.SetCoilsEvent -= new WSMBSControl.ModbusSlaveSetCoils(modbusControl_SetCoilsEvent);
            Ready = true;
        }

        /// <summary>
        /// Copies quantity elements, so coils must hold at least quantity entries. The source is
        /// the constructor's array or, after a successful write by the peer, the peer's array.
        /// </summary>
        internal Result GetResult(bool[] coils)
        {
            Array.Copy(boolArray, coils, quantity);
            return Res;
        }

        internal Result GetResult(short[] registers)
        {
            Array.Copy(regArray, registers, quantity);
            return Res;
        }

        internal Result GetResult()
        {
            return Res;
        }

        /// <summary>
        /// Returns the length read by GetDevices; deviceId must hold at least that many bytes.
        /// </summary>
        internal Result GetResult(byte[] deviceId, out int quantity)
        {
            quantity = deviceIdSize;
            Array.Copy(deviceIdArray, deviceId, deviceIdSize);
            return Res;
        }

        /// <summary>
        /// Reply byte 3 is the id length, and the id follows from byte 4. Example: data[3] = 3
        /// copies data[4] through data[6].
        /// </summary>
        internal void GetDevices(byte[] data, int dataLen)
        {
            timeout.Dispose();
            deviceIdSize = data[3];
            deviceIdArray = new byte[deviceIdSize];
            for (int i = 0; i < deviceIdSize; i++)
            {
                deviceIdArray[i] = data[4 + i];
            }
        }
    }
}
