/*
 * Static checks of phone numbers through SkyLib's PSTN normalization with country; a number counts
 * as valid only when normalization returns IDENTITY_OK.
 */
using System.Diagnostics.CodeAnalysis;
using ComSkyLib;

namespace Cyvotra.Services
{
    // Note: COM dependency placed here so pure c# tests does not fail to compile.
    public class SkyLibUtils
    {
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#",
            Justification="SkyLib was designed to take the out parameter")]
        public static bool IsValidPstnNumber(string number, out string validatedNumber)
        {
            if (string.IsNullOrEmpty(number) == false)
            {
                return SkyLib.NormalizePSTNWithCountry(number, out validatedNumber) == SkyLib.NORMALIZERESULT.IDENTITY_OK;
            }

            // Null or empty input never reaches SkyLib: the result is false and validatedNumber is
            // set to null.
            validatedNumber = null;
            return false;
        }

        public static bool IsValidPstnNumber(string number)
        {
            // Same test as above, discarding the normalized number.
            string validatedNumber;
            return
                string.IsNullOrEmpty(number) == false &&
                SkyLib.NormalizePSTNWithCountry(number, out validatedNumber) == SkyLib.NORMALIZERESULT.IDENTITY_OK;
        }
    }
}
