using System;
using WSMBS;

namespace modbusControl
{
    /// <summary>
    /// One line of an Intel hex file, parsed without the leading ':'. A bad checksum leaves the
    /// fields unset and is reported only through GetError.
    /// </summary>
    class CIntelHexRecord
    {
        const byte HEX_RECORD_DATA = 0x00;
        const byte HEX_RECORD_EOF = 0x01;
        const byte HEX_RECORD_EXTENDED = 0x02;

        uint address;
        uint adrOffset;
        byte length;
        byte[] data;
        byte type;
        Result Error;

        /// <summary>
        /// Parse a binary record in ASCII Hex representation (Intel hex format).
        /// </summary>
        public CIntelHexRecord(string row, uint offset)
        {
            Error = Result.SUCCESS;

            // Check crc
            if (!RowChecksum(row))
                Error = Result.FILECRC;

            // Fields are parsed only after the checksum passes, so a corrupt row never yields an
            // address or data.
            if (Error == Result.SUCCESS)
            {
                // Separate record elements
                length = Convert.ToByte(row.Substring(0, 2), 16);
                // This is only the low 16 bits of the address. The full address is address +
                // adrOffset.
                address = Convert.ToUInt32(row.Substring(2, 4), 16);
                adrOffset = offset;
                type = Convert.ToByte(row.Substring(6, 2), 16);

                if (type == HEX_RECORD_DATA)
                {
                    if (length > 0)
                    {
                        // Read data (hex)
                        data = new byte[length];
                        for (int i = 0; i < length; i++)
                        {
                            data[i] = Convert.ToByte(row.Substring(8 + i * 2, 2), 16);
                        }
                    }
                }
                // No data, but new address offset
                else if (type == HEX_RECORD_EXTENDED)
                {
                    // The extended segment value is multiplied by 16 to give a byte offset, for
                    // example 0x1000 gives 0x10000. That offset then applies to all following
                    // rows.
                    adrOffset = Convert.ToUInt32(row.Substring(8, 4), 16) * 16;
                }
                // Other record types (start address and end of file) are not used in this application. 
            }
        }

        public Result GetError()
        {
            return Error;
        }

        /// <summary>
        /// Check if record contains data
        /// </summary>
        internal bool IsData()
        {
            return type == HEX_RECORD_DATA;
        }

        /// <summary>
        /// Check if record is extended format, and holds new address offset
        /// </summary>
        internal bool IsExtended()
        {
            return type == HEX_RECORD_EXTENDED;
        }

        /// <summary>
        /// Get address
        /// </summary>
        internal uint GetAddress()
        {
            return address + adrOffset;
        }

        /// <summary>
        /// Check record checksum
        /// </summary>
        private bool RowChecksum(string row)
        {
            int sum = 0;

            // Sum all bytes in record in Hex (total record length even) except last (checksum)
            for (int i = 0; i < row.Length / 2 - 1; i++)
            {
                // The count, address, type and data bytes are summed. The last byte pair is the
                // checksum and is excluded.
                sum += Convert.ToByte(row.Substring(i * 2, 2), 16);
            }

            // Calculate checksum
            byte crc = (byte)(0x100 - (byte)sum);

            // Check checksum
            if (crc == Convert.ToByte(row.Substring(row.Length - 2, 2), 16))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shifts only the record address, not adrOffset.
        /// </summary>
        internal void AddOffset(uint offset)
        {
            this.address += offset;
        }

        internal uint GetOffset()
        {
            return adrOffset;
        }

        /// <summary>
        /// buf must hold at least GetLength() bytes. A record with no data, such as EOF, extended
        /// or zero-length, copies nothing and returns 0.
        /// </summary>
        internal int GetData(byte[] buf)
        {
            if (data == null)
                return 0;
            for (int i = 0; i < length; i++)
            {
                buf[i] = data[i];
            }
            return length;
        }

        internal uint GetLength()
        {
            return length;
        }

        /// <summary>
        /// Copy record data to mirror of flash content
        /// </summary>
        internal void GetDataToMirror(byte[] flashMirror, uint flashStartAddress)
        {
            for (int i = 0; i < length; i++)
            {
                // The index is relative to the lowest data address in the file, so flashMirror
                // must cover this record's range.
                flashMirror[(address + adrOffset) - flashStartAddress + i] = data[i];
            }
        }
    }
}
