/*
 * Write result codes and Modbus register types; WriteToFile stores the type's numeric value.
 */
namespace DalteVio
{
    internal enum errorCode { SUCCESS, VALUE_TO_LOW, VALUE_TO_HIGH, NOT_WRITE_REGISTER, NOT_FOUND, NO_DEVICE_SELECTED};
    internal enum modbusRegisterType { COIL=0, INPUT_STATUS=1, INPUT_REGISTER=3, HOLDING_REGISTER=4, NONE=99 };
}
