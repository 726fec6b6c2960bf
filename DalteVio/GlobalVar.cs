/*
 * Process-wide static settings; units equal to 1 selects imperial conversions.
 */
namespace DalteVio
{
    public static class GlobalVar
    {
        public static int units;
        public static int indialogresult;
    }
}
