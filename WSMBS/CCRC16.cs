namespace WSMBS
{
    /// <summary>
    /// CRC-16/MODBUS of a frame: reflected polynomial 0xA001, start value 0xFFFF.
    /// </summary>
    public static class CCRC16
    {
        const ushort CRC_POLYNOM = 0xA001;
        const ushort CRC_INIT = 0xFFFF;

        /// <summary>
        /// Returns the two CRC bytes in the order they are sent, low byte first. Example: the
        /// frame 01 03 00 00 00 01 gives 84 0A.
        /// </summary>
        public static byte[] CRC16(byte[] data, int length)
        {
            ushort crc = CRC_INIT;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) == 1)
                        crc = (ushort)((crc >> 1) ^ CRC_POLYNOM);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            return new byte[] { ByteAccess.LoByte(crc), ByteAccess.HiByte(crc) };
        }
    }
}
