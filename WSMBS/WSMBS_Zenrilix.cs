using System;
using System.Net.Sockets;
using System.Threading;
using System.IO.Ports;
using System.Security.Cryptography;

namespace WSMBS
{
    /// <summary>
    /// Defines the different parity types of the serial communication port. Use
    /// in conjunction with <see cref="WSMBSControl"/> object.
    /// </summary>
    public enum Parity
    {
        /// <summary>
        /// None parity.
        /// </summary>
        None,

        /// <summary>
        /// Odd parity.
        /// </summary>
        Odd,

        /// <summary>
        /// Even parity.
        /// </summary>
        Even
    }
    
    /// <summary>
    /// Defines the different modes a Modbus object can function as.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// The Modbus object functions as a master.
        /// </summary>
        Master,

        /// <summary>
        /// The Modbus object functions as a slave.
        /// </summary>
        Slave
    }

    /// <summary>
    /// WSMBS verification results. 
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// Operation success.
        /// </summary>
        SUCCESS                 = 0,

        /// <summary>
        /// Values 1 to 8 equal the exception codes a Modbus slave returns in an exception reply, so
        /// they must keep these numbers. The library's own codes start at 300, clear of them.
        /// Illegal function: the slave does not support the requested function code.
        /// </summary>
        ILLEGAL_FUNCTION        = 1,

        /// <summary>
        /// Illegal data address: the requested address, or address plus quantity, is outside the
        /// range the slave allows.
        /// </summary>
        ILLEGAL_DATA_ADDRESS    = 2,

        /// <summary>
        /// Illegal data value: a value in the request, such as a quantity, is not acceptable to the
        /// slave.
        /// </summary>
        ILLEGAL_DATA_VALUE      = 3,

        /// <summary>
        /// Slave device failure: an unrecoverable error occurred while the slave was carrying out
        /// the request.
        /// </summary>
        SLAVE_DEVICE_FAILURE    = 4,

        /// <summary>
        /// Acknowledge: the slave accepted a long-running request and will finish it later. This is
        /// not a final success.
        /// </summary>
        ACKNOWLEDGE             = 5,

        /// <summary>
        /// Slave device busy: the slave is processing a long command, and the request can be sent
        /// again later.
        /// </summary>
        SLAVE_DEVICE_BUSY       = 6,

        /// <summary>
        /// Negative acknowledge: the slave cannot perform the requested program function.
        /// </summary>
        NEGATIVE_ACKNOWLEDGE    = 7,

        /// <summary>
        /// Memory parity error: the slave found a parity fault in its extended file memory.
        /// </summary>
        MEMORY_PARITY_ERROR     = 8,

        /// <summary>
        /// Timeout after waiting for the response.
        /// </summary>
        RESPONSE_TIMEOUT        = 300,

        /// <summary>
        /// Further send is closed.
        /// </summary>
        ISCLOSED                = 301,

        /// <summary>
        /// Response CRC is not match.
        /// </summary>
        CRC                     = 302,

        /// <summary>
        /// Response is empty (possibly exception).
        /// </summary>
        RESPONSE                = 303,

        /// <summary>
        /// Response data has a invalid number of requested bytes.
        /// </summary>
        BYTECOUNT               = 304,

        /// <summary>
        /// Response data has a invalid number of requested quantity.
        /// </summary>
        QUANTITY                = 305,

        /// <summary>
        /// Request and response function codes are not match.
        /// </summary>
        FUNCTION                = 306,

        /// <summary>
        /// Request and response Modbus ID are not match.
        /// </summary>
        MODBUSID                = 307,

        /// <summary>
        /// Invalid response Zenrilix sub function.
        /// </summary>
        SWEGONSUBCODE           = 308,

        /// <summary>
        /// Operation not implemented or not available.
        /// </summary>
        NOT_AVAILABLE           = 400,

        /// <summary>
        /// No file write access.
        /// </summary>
        WRITE                   = 401,

        /// <summary>
        /// No file read access.
        /// </summary>
        READ                    = 402,

        /// <summary>
        /// Discord64 hw code not match
        /// </summary>
        HWCODE                  = 500,

        /// <summary>
        /// Discord64 boot mode not match
        /// </summary>
        BOOTMODE                = 501,

        /// <summary>
        /// Invalid firmware code file.
        /// </summary>
        FILE                    = 502,

        /// <summary>
        /// Indicate not flash (.flb) file.
        /// </summary>
        FILETYPE                = 503,

        /// <summary>
        /// Indicate firmware file open error or not yet opened.
        /// </summary>
        FILEOPEN                = 504,

        /// <summary>
        /// Indicate firmware file CRC not match.
        /// </summary>
        FILECRC                 = 505,

        /// <summary>
        /// Discord64 firmware upload CRC not match.
        /// </summary>
        FIRMWARECRC             = 506,

        /// <summary>
        /// Fired when receiving EOF response
        /// </summary>
        EOF                     = 507,
        /// <summary>
        /// Source file MD5 crc mismatch
        /// </summary>
        SOURCEFILEMD5CRC        = 508,
        /// <summary>
        /// Not entered master mode yet
        /// </summary>
        NOTMASTER               = 510,
        /// <summary>
        /// Not entered slave active function
        /// </summary>
        NOTSLAVE                = 511,
        /// <summary>
        /// Response received validated
        /// </summary>
        VALIDPACKET             = 550,

        /// <summary>
        /// Exception.
        /// </summary>
        INVALID                 = 998,

        /// <summary>
        /// Not yet determine.
        /// </summary>
        INIT                    = 999,

        /// <summary>
        /// Discord demo timeout after notification signal active.
        /// </summary>
        DEMO_TIMEOUT            = 1000
    }
}
