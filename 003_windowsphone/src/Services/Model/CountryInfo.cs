/*
 * Plain country record whose prefix property renders the numeric dialling prefix with a plus sign.
 */
namespace Cyvotra.Services.Model
{
    public class CountryInfo
    {
        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public uint DiallingPrefix { get; set; }

        public string FormattedDiallingPrefix
        {
            get
            {
                // E.g. 44 gives "+44"; 0 gives null.
                return DiallingPrefix == 0 ? null : string.Format("+{0}", DiallingPrefix);
            }
        }
    }
}
