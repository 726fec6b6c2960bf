/*
 * Represents one Modbus coil or register: its stored value, limits, address, type, text and a
 * changed flag. Values are kept in metric form. When GlobalVar.units is 1, SetValue and IsInRange
 * convert imperial input to metric before checking it, and GetValue, Min and Max convert back for
 * display. SetValue marks the item changed. UpdateValue stores a device reading without marking
 * it. ResetChanged clears the flag. WriteToFile and ReadFromFile must keep the same field order,
 * and reading or copying a writable item marks it changed.
 */
using DalteVio;
using System;
using System.IO;

namespace DalteVio
{
    internal class CmodbusItem
    {
//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region "VARIABLE DECLARATION/INITIALATION"

        short init;
        /// <summary>
        /// min and max are metric bounds compared against converted input; the Min and Max
        /// properties convert them for display.
        /// </summary>
        short min;
        short max;
        UInt16 address;
        modbusRegisterType mb_type;
        string description;
        string id;
        /// <summary>
        /// Stored value in metric units; for coils it holds 0 or 1.
        /// </summary>
        short regVal;
        /// <summary>
        /// Set by SetValue, and by ReadFromFile and Copy for writable items; cleared by
        /// ResetChanged and the constructors.
        /// </summary>
        Boolean changed;
        /// <summary>
        /// Selects the imperial formula; CONV_NONE, or any default-initialised item, passes values
        /// through unchanged.
        /// </summary>
        conversion conversionType;

        #endregion

//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region "CLASS CONSTRUCTOR METHODS"

        public CmodbusItem(short init, short min, short max, UInt16 address, modbusRegisterType mb_type, String description, string id, conversion conversionType)
        {
            this.init = init;
            this.min = min;
            this.max = max;
            this.address = address;
            this.mb_type = mb_type;
            this.description = description;
            this.id = id;
            this.conversionType = conversionType;
            this.changed = false;
        }

        /// <summary>
        /// All fields except changed keep their defaults until ReadFromFile or Copy fills them.
        /// </summary>
        public CmodbusItem()
        {
            this.changed = false;
        }

        #endregion

//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region "GETTER AND SETTER METHODS FOR MODBUS CLASS VALUES"

        public short GetValue()
        {
            return ConvertFromMetric(regVal);
        }
        public short GetValueNonConverted()
        {
            return regVal;
        }
        /// <summary>
        /// Conversion runs first so the limits compare metric to metric; with CONV_DEGF and units
        /// 1, input 707 becomes 2150 and is stored only if it is within min..max.
        /// </summary>
        public errorCode SetValue(int value)
        {
            value = ConvertToMetric(value);

            if (!IsWritable()) return errorCode.NOT_WRITE_REGISTER;

            if (value < min) return errorCode.VALUE_TO_LOW;
            if (value > max) return errorCode.VALUE_TO_HIGH;

            // The cast cannot overflow because ConvertToMetric returns a value clamped to the
            // short range.
            regVal = (short)value;
            this.changed = true;

            return errorCode.SUCCESS;
        }
        public errorCode SetValue(Boolean value)
        {
            // Only coils accept booleans, so a holding register returns NOT_WRITE_REGISTER here;
            // true is stored as 1 and false as 0.
            if (mb_type != modbusRegisterType.COIL) return errorCode.NOT_WRITE_REGISTER;

            regVal = Convert.ToInt16(value);
            this.changed = true;

            return errorCode.SUCCESS;
        }

        /// <summary>
        /// Stores a device reading as it is: no conversion, no range check, and the changed flag is
        /// left alone.
        /// </summary>
        internal void UpdateValue(short value)
        {
            this.regVal = value;
        }
        internal void UpdateValue(Boolean value)
        {
            this.regVal = Convert.ToInt16(value);
        }

        public void ResetChanged()
        {
            changed = false;
        }
        public Boolean IsChanged()
        {
            return changed;
        }

        /// <summary>
        /// Restores the init value without setting changed.
        /// </summary>
        public void SetInitValue()
        {
            this.regVal = this.init;
        }

        #endregion

//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region "GETTER PROPERTIES"

        public string Description { get { return this.description; } }

        public string Id { get { return this.id; } }

        public UInt16 Address { get { return this.address; } }

        /// <summary>
        /// Unlike Min and Max, Init is returned without conversion.
        /// </summary>
        public Int16 Init { get { return this.init; } }
        public Int16 Min { get { return Convert.ToInt16(ConvertFromMetric(min)); } }
        public Int16 Max { get { return Convert.ToInt16(ConvertFromMetric(max)); } }

        public modbusRegisterType MB_Type { get { return this.mb_type; } }

        #endregion

//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region "CLASS HELPER METHODS"

        public bool IsYou(string gil)
        {
            if (gil == this.id) return true;
            else return false;
        }
        private Boolean IsWritable()
        {
            if (this.mb_type == modbusRegisterType.COIL) return true;
            if (this.mb_type == modbusRegisterType.HOLDING_REGISTER) return true;
            return false;
        }
        /// <summary>
        /// Matching needs both fields, since one address number can exist under several register
        /// types.
        /// </summary>
        public Boolean IsYou(UInt16 address, modbusRegisterType mbType)
        {
            if (this.address == address && this.mb_type == mbType) return true;
            else return false;
        }

        /// <summary>
        /// Layout: three shorts, a ushort, the type as an int, two length-prefixed strings, then
        /// the value; conversionType and changed are not written.
        /// </summary>
        internal void WriteToFile(BinaryWriter bw)
        {
            bw.Write(init);
            bw.Write(min);
            bw.Write(max);
            bw.Write(address);
            bw.Write((int)this.mb_type);
            bw.Write(description);
            bw.Write(id);
            bw.Write(regVal);
        }

        internal void ReadFromFile(BinaryReader br)
        {
            init = br.ReadInt16();
            min = br.ReadInt16();
            max = br.ReadInt16();
            address = br.ReadUInt16();
            mb_type = (modbusRegisterType)br.ReadInt32();
            description = br.ReadString();
            id = br.ReadString();
            regVal = br.ReadInt16();
            // A loaded writable item is flagged changed.
            if (IsWritable()) this.changed = true;
        }

        internal void Copy(CmodbusItem mbItem)
        {
            this.init = mbItem.init;
            this.min = mbItem.min;
            this.max = mbItem.max;
            this.address = mbItem.address;
            this.mb_type = mbItem.MB_Type;
            this.description = mbItem.description;

            // The metric regVal is copied as it is, range-checked; an out-of-range value leaves
            // regVal unchanged. id and conversionType are not copied.
            if ((mbItem.regVal >= min) && (mbItem.regVal <= max))
            {
                this.regVal = mbItem.regVal;
                if (IsWritable()) this.changed = true;
            }
        }

        internal bool IsInRange(int value)
        {
            value = ConvertToMetric(value);

            if (value < min) return false;
            if (value > max) return false;

            return true;
        }

        /// <summary>
        /// Returns the value unchanged unless units is 1 and a conversion applies; results are
        /// rounded and clamped.
        /// </summary>
        private short ConvertFromMetric(short value)
        {
            short result = value;

            if (GlobalVar.units == 1) {
                
                double tmp;
                switch (this.conversionType)
                {
                    case conversion.CONV_WG:
                        // For example, 100 gives 40.1463, which rounds to 40.
                        tmp = Convert.ToDouble(value) * 0.401463;
                        // Math.Round defaults to round-half-to-even, so 2.5 becomes 2.
                        tmp = Math.Round(tmp);
                        result = Convert.ToInt16(Saturate(tmp, Int16.MinValue, Int16.MaxValue));
                        break;
                    case conversion.CONV_DEGF:
                        // Metric values are hundredths of a degree C, imperial ones tenths of a
                        // degree F: 2150 (21.50 C) gives 2150*0.18+320 = 707, i.e. 70.7 F.
                        tmp = Convert.ToDouble(value) * 0.18 + 320; //320 = offset 32.0 F
                        tmp = Math.Round(tmp);
                        result = Convert.ToInt16(Saturate(tmp, Int16.MinValue, Int16.MaxValue));
                        break;
                    case conversion.CONV_CFM:
                        tmp = Convert.ToDouble(value) * 0.211888;
                        tmp = Math.Round(tmp);
                        result = Convert.ToInt16(Saturate(tmp, 0, 65536));
                        break;
                }
            }

            return result; 
        }

        private int ConvertToMetric(int value)
        {
            // Without imperial units inputs outside the short range saturate, so the min/max
            // check rejects them.
            short result = (short)Saturate(value, Int16.MinValue, Int16.MaxValue);

            if (GlobalVar.units == 1)
            {
                double tmp;
                switch (this.conversionType)
                {
                    case conversion.CONV_WG:
                        // Inverse of the display factor: 40 gives 99.64, which rounds to 100.
                        tmp = Convert.ToDouble(value) / 0.401463;
                        tmp = Math.Round(tmp);
                        result = Convert.ToInt16(Saturate(tmp, Int16.MinValue, Int16.MaxValue));
                        break;
                    case conversion.CONV_DEGF:
                        // Inverse of the display formula: 707 gives (707-320)/0.18 = 2150.
                        tmp = Convert.ToDouble(value - 320) / 0.18; //320 = offset 32.0 F
                        tmp = Math.Round(tmp);
                        result = Convert.ToInt16(Saturate(tmp, Int16.MinValue, Int16.MaxValue));
                        break;
                    case conversion.CONV_CFM:
                        // For example, 100 gives 471.95, which rounds to 472.
                        tmp = Convert.ToDouble(value) / 0.211888;
                        tmp = Math.Round(tmp);
                        // Clamping at 0 turns negative flow input into 0.
                        result = Convert.ToInt16(Saturate(tmp, 0, Int16.MaxValue));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Clamps val into the range min..max; values already inside pass through, and int
        /// arguments widen to double.
        /// </summary>
        double Saturate(double val, double min, double max) {
            if (val < min) {
                val = min;
            } else if (val > max) {
                val = max;
            }
            return val;
        }
        
        #endregion

//- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    }
}
