/*
 * Only GetDataString holds logic: it turns bytes into text. The constructor, Close and the write
 * methods have empty bodies, so calls to them do nothing.
 */
using System.IO;

namespace DalteVio
{
    public class CDebugLog
    {

        const bool turnOff = true;

        private StreamWriter sw;

        internal CDebugLog(string filename)
        {
        }

        internal void Close()
        {
        }

        internal void WriteString(string txt)
        {
        }

        internal void WriteTxData(byte[] buf, int length)
        {
        }

        internal void WriteRxData(byte[] buf, int length)
        {
        }

        private string GetDataString(byte[] buf, int length)
        {
            string txt = "";
            for (int i = 0; i < length; i++)
            {
                // Each byte is written in decimal and padded to five characters. For example,
                // bytes 3 and 200 give "3    200  ".
                txt += buf[i].ToString().PadRight(5);
            }
            return txt;
        }

    }
}
