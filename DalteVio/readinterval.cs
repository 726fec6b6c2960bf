/*
 * Pairs an unsigned 16-bit start with a quantity as public fields.
 */
using System;

namespace DalteVio
{
    class readinterval
    {
        public UInt16 start;
        public UInt16 quantity;
    }
}
