// Stand-in for the URC1 bus that the program talks to, not real devices: plays the devices below
// on the far end of a pty pair, with its own framing and CRC.
//
//   mono BusStandIn.exe <pty> <URC1 register CSV> [hmi | older] [ID=value ...]
//
// Without "hmi": URC1 controller 1 (sensor module 129, pressure sensor 0x59 and VOC sensor 110
// behind it) and zone controller 10 (URC1 3 behind it); "older" adds a Wega controller (family 3)
// at 5 and an Adapt controller (family 6) at 6. With "hmi": a URC1 controller that is
// bus master and polls panel 100, with slave controller 2 and sensor module 129 on the bus.
// ID=value sets that register of every URC1 at start, for example GIL_B_ALARM_3=1. A URC1
// answers at the Modbus id written into GIL_N_BMS_MODBUS_ID_S16 from its reply on.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace BusStandIn
{
    class Program
    {
        const byte PANEL = 100, POLL = 102, DEVICES = 103;
        const int POLL_INTERVAL_MS = 50, RESTART_MS = 10000;

        static SerialPort port;
        static readonly Dictionary<byte, Device> bus = new Dictionary<byte, Device>();

        static void Main(string[] args)
        {
            port = new SerialPort(args[0], 38400);
            port.Open();
            Func<Device> urc1 = () => Urc1(args[1], args.Skip(2).Where(a => a.Contains("=")));

            if (args.Contains("hmi"))
            {
                Device controller = urc1();
                bus[2] = urc1();
                bus[129] = SensorModule();
                Console.WriteLine("Bus stand-in: URC1 controller polls panel 100; URC1 2 and sensor module 129 on " + args[0]);
                Poll(controller);
            }
            else
            {
                Device controller = urc1();
                controller.Children[129] = SensorModule();
                controller.Children[0x59] = new Device(0x0100).Set(Device.INPUT_REGISTERS, 0, 110);
                controller.Children[110] = new Device(0x0100).Set(Device.INPUT_REGISTERS, 0, 22).Set(Device.INPUT_REGISTERS, 1, 0)
                    .Set(Device.INPUT_REGISTERS, 2, 101).Set(Device.INPUT_REGISTERS, 3, 0);
                Device zone = new Device(0x0100).Set(Device.HOLDING_REGISTERS, 0, 2).Set(Device.INPUT_REGISTERS, 17, 8)
                    .Set(Device.INPUT_REGISTERS, 149, 0x241).Set(Device.INPUT_REGISTERS, 3015, 1);
                zone.Children[3] = urc1();
                bus[1] = controller;
                bus[10] = zone;
                if (args.Contains("older"))
                {
                    bus[5] = new Device(0x0100).Set(Device.HOLDING_REGISTERS, 0, 3).Set(Device.INPUT_REGISTERS, 17, 2).Set(Device.INPUT_REGISTERS, 149, 0x0205);
                    bus[6] = new Device(0x0100).Set(Device.HOLDING_REGISTERS, 0, 6).Set(Device.INPUT_REGISTERS, 17, 305);
                }
                Console.WriteLine("Bus stand-in: URC1 1 (129, 0x59, 110 behind it) and zone controller 10 (URC1 3 behind it) on " + args[0]);
                while (true)
                    Serve(Timeout.Infinite);
            }
        }

        /// <summary>
        /// A URC1 controller with the registers of the CSV at their init values and the identity
        /// registers.
        /// </summary>
        static Device Urc1(string csvFile, IEnumerable<string> settings)
        {
            Device device = new Device(0x0191);
            Dictionary<string, int> ids = new Dictionary<string, int>();
            string[] types = { "MB_CS", "MB_IS", "", "MB_IR", "MB_HR" };
            foreach (string[] col in File.ReadAllLines(csvFile).Select(l => l.Split(';')).Where(c => c.Length > 9 && c[9] != ""))
            {
                int table = Array.IndexOf(types, col[4]);
                if (table >= 0 && col[4] != "")
                {
                    ids[col[9]] = Device.Key((byte)table, Convert.ToUInt16(col[3]) - 1);
                    device.Registers[ids[col[9]]] = Convert.ToInt16(col[0]);
                }
            }
            device.Set(Device.HOLDING_REGISTERS, 0, 19).Set(Device.INPUT_REGISTERS, 0, 19).Set(Device.INPUT_REGISTERS, 17, 15)
                .Set(Device.HOLDING_REGISTERS, 17, 15).Set(Device.HOLDING_REGISTERS, 24, 1).Set(Device.INPUT_REGISTERS, 2, 125);
            foreach (string setting in settings)
                device.Registers[ids[setting.Split('=')[0]]] = Convert.ToInt16(setting.Split('=')[1]);
            return device;
        }

        static Device SensorModule()
        {
            return new Device(0x0192).Set(Device.INPUT_REGISTERS, 0, 21).Set(Device.INPUT_REGISTERS, 1, 0).Set(Device.INPUT_REGISTERS, 2, 103);
        }

        #region Framing

        static byte[] Crc16(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) == 1 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }

        static void Send(params byte[] frame)
        {
            port.Write(frame.Concat(Crc16(frame, frame.Length)).ToArray(), 0, frame.Length + 2);
        }

        /// <summary>
        /// Reads one frame, which ends at a pause of 10 ms; returns it without its CRC, or null
        /// when nothing came within timeout ms or the CRC is wrong.
        /// </summary>
        static byte[] Receive(int timeout)
        {
            List<byte> frame = new List<byte>();
            try
            {
                port.ReadTimeout = timeout;
                frame.Add((byte)port.ReadByte());
                port.ReadTimeout = 10;
                while (true)
                    frame.Add((byte)port.ReadByte());
            }
            catch (TimeoutException)
            {
            }
            byte[] data = frame.ToArray();
            if (data.Length < 4 || !Crc16(data, data.Length - 2).SequenceEqual(data.Skip(data.Length - 2)))
                return null;
            return data.Take(data.Length - 2).ToArray();
        }

        /// <summary>
        /// Answers one request on the bus for the devices there.
        /// </summary>
        static void Serve(int timeout)
        {
            byte[] request = Receive(timeout);
            Device device;
            if (request != null && bus.TryGetValue(request[0], out device))
            {
                byte[] reply = device.Handle(request.Skip(1).ToArray());
                if (reply != null)
                    Send(new[] { request[0] }.Concat(reply).ToArray());
                Device.Move(bus, request[0]);
            }
        }

        #endregion

        #region HMI layout

        /// <summary>
        /// The controller as bus master: polls panel 100 and carries out its requests.
        /// </summary>
        static void Poll(Device controller)
        {
            while (true)
            {
                Thread.Sleep(POLL_INTERVAL_MS);
                Send(PANEL, POLL);
                byte[] reply = Receive(100);
                if (reply == null || reply.Length < 3 || reply[1] != POLL)
                    continue;
                byte code = reply[2];
                if (code == 0)
                {
                    byte[] devices = bus.Keys.ToArray();
                    Send(new byte[] { PANEL, DEVICES, 0, (byte)devices.Length }.Concat(devices).ToArray());
                }
                else if (code == 100)
                {
                    Pause(DateTime.Now.AddSeconds(reply[3] << 8 | reply[4]), null);
                }
                else if (code == 101)
                {
                    Device bootLoader = new Device(0x0191);
                    bootLoader.Rebooted += () => bus.Remove(247);
                    bus[247] = bootLoader;
                    Pause(DateTime.Now.AddMilliseconds(RESTART_MS), bootLoader);
                    bus.Remove(247);
                }
                else if (reply.Length >= 8)
                {
                    Device device = reply[3] == 0 ? controller : bus.ContainsKey(reply[3]) ? bus[reply[3]] : null;
                    if (device != null)
                        CarryOut(device, code, reply.Skip(4).Take(4).ToArray());
                    Device.Move(bus, reply[3]);
                }
            }
        }

        /// <summary>
        /// Sends nothing until the time has passed, answering the devices on the bus meanwhile. A
        /// boot loader that was asked to update stays until it reboots.
        /// </summary>
        static void Pause(DateTime until, Device bootLoader)
        {
            while (DateTime.Now < until || (bootLoader != null && bootLoader.BootMode))
            {
                Serve(50);
                if (bootLoader != null && !bus.ContainsKey(247))
                    return;
            }
        }

        /// <summary>
        /// Carries out a panel request: a get reads the unit and writes the values to the panel, a
        /// set reads them from the panel and writes them to the unit.
        /// </summary>
        static void CarryOut(Device device, byte code, byte[] addressQuantity)
        {
            int quantity = addressQuantity[2] << 8 | addressQuantity[3];
            byte[] head = new byte[] { 0 }.Concat(addressQuantity).ToArray();
            if (code <= 4)
            {
                head[0] = code;
                byte[] values = device.Handle(head);
                if (values[0] != code)
                    return;
                head[0] = (byte)(code <= 2 ? 15 : 16);
                Send(new byte[] { PANEL }.Concat(head).Concat(values.Skip(1)).ToArray());
                Receive(100);
            }
            else
            {
                head[0] = (byte)(code == 15 ? 1 : 3);
                Send(new byte[] { PANEL }.Concat(head).ToArray());
                byte[] values = Receive(100);
                if (values == null || values[1] != head[0])
                    return;
                head[0] = code;
                device.Handle(head.Concat(values.Skip(2)).ToArray());
            }
        }

        #endregion
    }
}
