// Stand-in for a device on the bus (a URC1 controller, zone controller or sensor module), not
// the device itself: it answers the Modbus functions the program uses from a register table and
// runs the boot loader of function 101 for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusStandIn
{
    class Device
    {
        public const byte COILS = 0, INPUTS = 1, INPUT_REGISTERS = 3, HOLDING_REGISTERS = 4;
        const byte FORWARD = 100, BOOT = 101;
        const byte ILLEGAL_FUNCTION = 1, ILLEGAL_DATA_ADDRESS = 2;
        /// <summary>
        /// Holding register of a URC1's Modbus id (GIL_N_BMS_MODBUS_ID_S16).
        /// </summary>
        const int MODBUS_ID = 18;

        public readonly ushort HwCode;
        public readonly Dictionary<int, short> Registers = new Dictionary<int, short>();
        public readonly Dictionary<byte, Device> Children = new Dictionary<byte, Device>();
        /// <summary>
        /// Set by ReqUpdate, cleared by ReqReboot.
        /// </summary>
        public bool BootMode;
        public event Action Rebooted;
        /// <summary>
        /// The Modbus id last written into MODBUS_ID, 0 when none waits; Move takes the device there.
        /// </summary>
        public byte NewId;
        readonly SortedDictionary<uint, byte> image = new SortedDictionary<uint, byte>();

        public Device(ushort hwCode)
        {
            HwCode = hwCode;
        }

        public static int Key(byte table, int address)
        {
            return table << 16 | address;
        }

        public Device Set(byte table, int address, short value)
        {
            Registers[Key(table, address)] = value;
            return this;
        }

        static ushort Word(byte[] pdu, int index)
        {
            return (ushort)(pdu[index] << 8 | pdu[index + 1]);
        }

        bool Exists(byte table, int address, int quantity)
        {
            return quantity > 0 && Enumerable.Range(address, quantity).All(a => Registers.ContainsKey(Key(table, a)));
        }

        /// <summary>
        /// Answers a request [function][data]; null when the device stays silent.
        /// </summary>
        public byte[] Handle(byte[] pdu)
        {
            byte function = pdu[0];
            switch (function)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return Read(function, Word(pdu, 1), Word(pdu, 3));
                case 5:
                    return Write(function, pdu, COILS, Word(pdu, 1), 1, i => (short)(pdu[3] == 0xFF ? 1 : 0));
                case 15:
                    return Write(function, pdu, COILS, Word(pdu, 1), Word(pdu, 3), i => (short)(pdu[6 + i / 8] >> (i % 8) & 1));
                case 16:
                    return Write(function, pdu, HOLDING_REGISTERS, Word(pdu, 1), Word(pdu, 3), i => (short)Word(pdu, 6 + i * 2));
                case FORWARD:
                    Device child;
                    if (!Children.TryGetValue(pdu[1], out child))
                        return null;
                    byte[] reply = child.Handle(pdu.Skip(2).ToArray());
                    Move(Children, pdu[1]);
                    return reply == null ? null : new byte[] { FORWARD, pdu[1] }.Concat(reply).ToArray();
                case BOOT:
                    return Boot(pdu);
                default:
                    return new byte[] { (byte)(function | 0x80), ILLEGAL_FUNCTION };
            }
        }

        byte[] Read(byte function, ushort address, ushort quantity)
        {
            byte table = function == 1 ? COILS : function == 2 ? INPUTS : function == 3 ? HOLDING_REGISTERS : INPUT_REGISTERS;
            if (!Exists(table, address, quantity))
                return new byte[] { (byte)(function | 0x80), ILLEGAL_DATA_ADDRESS };
            short[] values = Enumerable.Range(address, quantity).Select(a => Registers[Key(table, a)]).ToArray();
            List<byte> reply = new List<byte> { function };
            if (table <= INPUTS)
            {
                reply.Add((byte)((quantity + 7) / 8));
                for (int i = 0; i < quantity; i += 8)
                    reply.Add((byte)Enumerable.Range(i, Math.Min(8, quantity - i)).Sum(b => values[b] != 0 ? 1 << (b - i) : 0));
            }
            else
            {
                reply.Add((byte)(quantity * 2));
                foreach (short value in values)
                    reply.AddRange(new[] { (byte)(value >> 8), (byte)value });
            }
            return reply.ToArray();
        }

        byte[] Write(byte function, byte[] pdu, byte table, ushort address, ushort quantity, Func<int, short> value)
        {
            if (!Exists(table, address, quantity))
                return new byte[] { (byte)(function | 0x80), ILLEGAL_DATA_ADDRESS };
            for (int i = 0; i < quantity; i++)
                Registers[Key(table, address + i)] = value(i);
            if (table == HOLDING_REGISTERS && address <= MODBUS_ID && MODBUS_ID < address + quantity)
                NewId = (byte)Registers[Key(table, MODBUS_ID)];
            return pdu.Take(5).ToArray();
        }

        /// <summary>
        /// Moves the device at this id to the Modbus id written into it, once it has replied.
        /// </summary>
        public static void Move(Dictionary<byte, Device> units, byte id)
        {
            Device device;
            if (units.TryGetValue(id, out device) && device.NewId != 0)
            {
                units.Remove(id);
                units[device.NewId] = device;
                device.NewId = 0;
            }
        }

        byte[] Boot(byte[] pdu)
        {
            byte sub = pdu[1];
            switch (sub)
            {
                case 1:
                    return new byte[] { BOOT, sub, (byte)(HwCode >> 8), (byte)HwCode };
                case 2:
                    uint crc = Crc32();
                    return new byte[] { BOOT, sub, (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc };
                case 3:
                    BootMode = true;
                    break;
                case 4:
                    image.Clear();
                    break;
                case 5:
                    uint address = (uint)(Word(pdu, 3) << 16 | Word(pdu, 5));
                    for (int i = 0; i < pdu[2] - 4; i++)
                        image[address + (uint)i] = pdu[7 + i];
                    break;
                case 7:
                    BootMode = false;
                    if (Rebooted != null)
                        Rebooted();
                    break;
                case 8:
                    // The new baud rate needs no reply; a pty has no speed to change.
                    return null;
            }
            return new byte[] { BOOT, sub };
        }

        /// <summary>
        /// CRC-32 (reflected 0xEDB88320) of the image from its lowest to its highest address,
        /// gaps 0xFF.
        /// </summary>
        uint Crc32()
        {
            uint crc = 0xFFFFFFFF;
            if (image.Count > 0)
            {
                for (uint a = image.Keys.First(); a <= image.Keys.Last(); a++)
                {
                    byte data;
                    crc ^= image.TryGetValue(a, out data) ? data : (byte)0xFF;
                    for (int bit = 0; bit < 8; bit++)
                        crc = (crc & 1) == 1 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
