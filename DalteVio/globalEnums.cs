/*
 * Conversion kinds and user roles; CONV_NONE, being first, is the default.
 */
namespace DalteVio
{
    internal enum conversion { CONV_NONE, CONV_CFM, CONV_WG, CONV_DEGF};
    internal enum user { NONE, ADMIN, SERVICE, READER, PRODUCTION };
}
