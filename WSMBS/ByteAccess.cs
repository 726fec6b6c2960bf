namespace WSMBS
{
    /// <summary>
    /// Splits and joins words in Modbus byte order, most significant byte first.
    /// </summary>
    public static class ByteAccess
    {
        public static byte HiByte(ushort value)
        {
            return (byte)(value >> 8);
        }

        public static byte LoByte(ushort value)
        {
            return (byte)(value & 0xFF);
        }

        public static ushort HiWord(uint value)
        {
            return (ushort)(value >> 16);
        }

        public static ushort LoWord(uint value)
        {
            return (ushort)(value & 0xFFFF);
        }

        /// <summary>
        /// Example: MakeWord(0x12, 0x34) gives 0x1234.
        /// </summary>
        public static ushort MakeWord(byte hi, byte lo)
        {
            return (ushort)((hi << 8) | lo);
        }
    }
}
