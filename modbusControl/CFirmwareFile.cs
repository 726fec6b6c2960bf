/*
 * Loads an Intel Hex image into one contiguous in-memory copy of flash, computes its CRC-32, and
 * hands it out in address-ordered blocks of up to 128 bytes. OpenFile must run first. It parses
 * each line with CIntelHexRecord while carrying the current extended offset, then builds a
 * 0xFF-filled mirror spanning the data addresses, copies each record into it and sets the CRC.
 * GetNextData then walks flashAddress from the start to the end of the mirror and updates the
 * progress that GetProgress reports.
 */
using System.Collections.Generic;
using WSMBS;
using System.IO;

namespace modbusControl
{
    /// <summary>
    /// Handle an Intel Hex file (Firmware) on a higher level - extracting data in block requests formatted for modbus transfer.
    /// </summary>
    class CFirmwareFile
    {
        const uint CRC_POLYNOM = 0xEDB88320;
        const uint CRC_INIT = 0xFFFFFFFF;
        internal const byte FILE_QUANTITY = 128;
        string fileName;
        FirmwareFileTypes fileType;
        bool fileOpen;
        /// <summary>
        /// Byte image of flash starting at flashStartAddress; index i holds the byte for address
        /// flashStartAddress + i.
        /// </summary>
        byte[] flashMirror;
        uint flashStartAddress;
        /// <summary>
        /// Address of the next byte GetNextData hands out; it runs from flashStartAddress to
        /// flashStartAddress + flashMirror.Length.
        /// </summary>
        uint flashAddress;
        /// <summary>
        /// Set after a short final block, so the following GetNextData call reports EOF instead of
        /// reading past the mirror.
        /// </summary>
        bool flashReady;
        uint flashCrc32;
        int progress;

        public CFirmwareFile()
        {
            fileOpen = false;
        }

        internal Result OpenFile(FirmwareFileTypes FileType, string FileName)
        {
            Result res = Result.SUCCESS;
            fileType = FileType;
            fileName = FileName;
            uint offset = 0;
            uint highAddress=0;
            // Starts at 0xFFFFFFFF so the first data record's absolute address replaces it.
            uint lowAddress=CRC_INIT;
            List<CIntelHexRecord> hexRecordList = new List<CIntelHexRecord>();

            if (!File.Exists(fileName))
            {
                return Result.FILEOPEN;
            }

            StreamReader sr = new StreamReader(fileName);
            List<string> fileLines = new List<string>();
            while (!sr.EndOfStream)
            {
                // Each line is assumed to start with ':'. Empty lines are skipped.
                string row = sr.ReadLine();
                if (row.Length > 0)
                    fileLines.Add(row.Substring(1)); // Remove start :
            }
            sr.Close();

            foreach (string line in fileLines)
            {
                // The record gets the offset from the most recent extended record, so its absolute
                // address is its own address plus that offset.
                CIntelHexRecord Record = new CIntelHexRecord(line, offset);
                if (Record.GetError() != Result.SUCCESS)
                {
                    return Record.GetError();
                }
                if (Record.IsData())
                {
                    hexRecordList.Add(Record);
                    if (Record.GetAddress() < lowAddress)
                        lowAddress = Record.GetAddress();
                    if (Record.GetAddress() >= highAddress)
                        highAddress = Record.GetAddress() + Record.GetLength();
                }
                if (Record.IsExtended())
                {
                    offset = Record.GetOffset();
                }
            }
            flashStartAddress = lowAddress;
            // Example: 16-byte records at 0x0800 and 0x0810 give low 0x0800 and high 0x0820, so a
            // 32-byte mirror.
            uint length = highAddress - lowAddress;
            flashMirror = new byte[length];
            // Bytes covered by no record stay 0xFF; they are sent and included in the CRC like
            // data.
            for (int i = 0; i < length; i++)
            {
                flashMirror[i] = 0xFF;
            }

            foreach (CIntelHexRecord Hx in hexRecordList)
            {
                Hx.GetDataToMirror(flashMirror, flashStartAddress);
            }
            flashCrc32 = Crc32(flashMirror, flashMirror.Length, CRC_INIT);
            // The final inversion completes the reflected CRC-32; for the ASCII bytes "123456789"
            // the result is 0xCBF43926.
            flashCrc32 = flashCrc32 ^ CRC_INIT;

            flashAddress = flashStartAddress;
            flashReady = false;
            progress = 0;
            fileOpen = true;
            return res;
        }
        /// <summary>
        /// Processes one byte at a time: it shifts eight times and XORs in the reflected polynomial
        /// whenever the low bit is set. The caller passes the initial value and applies the final
        /// XOR.
        /// </summary>
        private uint Crc32(byte[] buf, int len, uint crc)
        {
            int index = 0;
            for (; len > 0; len--)
            {
                crc ^= buf[index++];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) == 1)
                        crc = ((crc >> 1) ^ CRC_POLYNOM);
                    else
                        crc = (crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Returns the next block of up to 128 bytes and advances. After a short block, the next
        /// call returns EOF once and resets the flag; after the last full block it returns EOF.
        /// </summary>
        internal Result GetNextData(out uint address, out byte quantity, byte[] data)
        {
            Result res = Result.SUCCESS;
            // The out values are set before the early returns, so EOF and FILEOPEN still give the
            // current address and a quantity of 128.
            address = flashAddress;
            quantity = FILE_QUANTITY;

            if (flashReady)
            {
                flashReady = false;
                return Result.EOF;
            }

            if (!fileOpen)
            {
                return Result.FILEOPEN;
            }
            // An image that is an exact multiple of 128 ends after its last full block.
            if ((flashAddress - flashStartAddress) == flashMirror.Length)
                return Result.EOF;

            // The last block is shortened to what remains.
            if ((flashMirror.Length - (address - flashStartAddress)) < FILE_QUANTITY)
                quantity = (byte)(flashMirror.Length - (flashAddress - flashStartAddress));

            for (int i = 0; i < quantity; i++)
            {
                data[i] = flashMirror[i + flashAddress - flashStartAddress];
            }
            flashAddress += quantity;
            // Example: a 300-byte mirror is sent as blocks of 128, 128 and 44 bytes, giving
            // progress 42, 85 and then 100.
            progress = (int)(decimal.Divide(flashAddress - flashStartAddress, flashMirror.Length) * 100); // For progress bar
            if (quantity != FILE_QUANTITY)
            {
                progress = 100;
                flashReady = true;
            }
            
            return res;
        }

        internal uint GetCrc()
        {
            return flashCrc32;
        }

        internal int GetProgress()
        {
            return progress;
        }
    }
}
