using System;

namespace DalteVio
{
    //Class that contains the data for comboboxes
    public class ComboMember
    {
        /// <summary>
        /// Display text of the entry; number is the value it stands for.
        /// </summary>
        public String text;
        public Int16 number;

        public ComboMember(String _text, Int16 _number)
        {
            text = _text;
            number = _number;
        }

    }
}
