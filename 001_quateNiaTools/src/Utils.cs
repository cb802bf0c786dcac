/*
 * Turns an integer into a backslash-separated relative path built from its uppercase hex digits.
 */
using System;

namespace quateNia.Tools
{
    static class Utils
    {
        #region Methods - Public

        public static string SerialNumberToPhotoFileName(int serial)
        {
            string ret = "";

            try
            {
                // Right-aligns the hex to width seven with spaces, so 0x1A2B becomes "   1A2B".
                ret = string.Format("{0,7:X}", serial);
                ret = ret.Replace(" ", "0");
                // Splits the digits as 2\2\2\1, so "0001A2B" gives 00\01\A2\B. Longer hex, such as
                // from negative values, keeps only its first seven characters.
                ret = string.Format("{0}{1}\\{2}{3}\\{4}{5}\\{6}", ret[0], ret[1], ret[2], ret[3], ret[4], ret[5], ret[6]);
            }
            catch (Exception ex) { throw new Exception(ex.Message); }

            return ret;
        }

        #endregion Methods - Public
    }
}
