namespace modbusControl
{
    /// <summary>
    /// Subfunction of the boot function 101, sent as its first data byte.
    /// </summary>
    enum ZenrilixSubFunction
    {
        ReqHwCode = 1,
        ReqCrc32 = 2,
        ReqUpdate = 3,
        UpdateStart = 4,
        UpdateData = 5,
        UpdateEnd = 6,
        ReqReboot = 7,
        SetBaudrate = 8
    }

    /// <summary>
    /// Request of the panel that the controller carries out in HMI slave mode. Unit 0 in a request
    /// is the controller itself.
    /// </summary>
    enum HmiFunctionCode
    {
        GetDevices = 0,
        GetCoilsStatus = 1,
        GetInputsStatus = 2,
        GetHoldingRegisters = 3,
        GetInputRegisters = 4,
        SetCoilsStatus = 15,
        SetHoldingRegisters = 16,
        StopCommunication = 100,
        Restart = 101
    }

    enum FirmwareFileTypes
    {
        IntelHex
    }
}
