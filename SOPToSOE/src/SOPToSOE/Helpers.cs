/*
 * Converts loosely formatted text to dates, ints and doubles without throwing, falling back to
 * zero or default(DateTime) on bad input. The two-argument date parser reads fixed-position fields
 * through SafeStringToIntWithAddIfSuccess, and IsEmptyDate treats both default(DateTime) and the
 * OLE Automation zero date as empty.
 */
using System;

namespace SOPToSOE
{
    public static class Helpers
    {
        public static bool IsEmptyDate(DateTime dt){
            return dt == default(DateTime) || dt == new DateTime(1899, 12, 30);        
        }
        /// <summary>
        /// Null or unparseable text yields default(DateTime), and parsing uses the current culture.
        /// </summary>
        public static DateTime GetDateTimeFromString(string dt) {
            DateTime datetime;
            datetime = default(DateTime);
            DateTime.TryParse(dt, out datetime);
            
            return datetime;
        }
        /// <summary>
        /// The date part d must be exactly eight characters in yyyyMMdd order, and any other length
        /// skips the date.
        /// </summary>
        public static DateTime GetDateTimeFromString(string d, string t)
        {
            DateTime datetime;
            datetime = default(DateTime);
            bool result = String.IsNullOrEmpty(d) || d.Length != 8;

            if (result == false)
            {
                int intYear;  // [1,)
                int intMonth;//{1,12)
                int intDate;//{1,31)

                intYear = SafeStringToIntWithAddIfSuccess(d.Substring(0, 4),0);
                intMonth = SafeStringToIntWithAddIfSuccess(d.Substring(4, 2), 0);
                intDate = SafeStringToIntWithAddIfSuccess(d.Substring(6, 2), 0);

                // A non-numeric part parses to 0; a blank or zero date such as "00000000" keeps
                // default(DateTime), while an out-of-range month or day makes the constructor throw.
                if (intYear > 0 && intMonth > 0 && intDate > 0)
                    datetime = new DateTime(intYear, intMonth, intDate);
            }


            // Parse time
            result = String.IsNullOrEmpty(t) || t.Length != 14 && t.Length != 11;
            // Only time strings of 11 or 14 characters are read: characters 2 and 5 are skipped as
            // separators, and everything after the seconds is ignored. Without a valid date, the
            // time lands on default(DateTime).
            if (result == false)
            {
                int intHour;
                int intMin;
                int intSec;

                intHour = SafeStringToIntWithAddIfSuccess(t.Substring(0, 2), 0);
                intMin = SafeStringToIntWithAddIfSuccess(t.Substring(3, 2), 0);
                intSec = SafeStringToIntWithAddIfSuccess(t.Substring(6, 2), 0);

                // Fields are added, not checked, so "25:70:00" rolls into the next day at 02:10.
                datetime = datetime.AddHours(intHour);
                datetime = datetime.AddMinutes(intMin);
                datetime = datetime.AddSeconds(intSec);
                
            }

            return datetime;
        }

        /// <summary>
        /// A failed parse returns 0 without adding addIfSuccess, so ("7", 1) gives 8 and ("x", 1)
        /// gives 0.
        /// </summary>
        public static int SafeStringToIntWithAddIfSuccess(string intAsString, int addIfSuccess = 0)
        {
            int retVal_sanitizedOrNonNull = 0;
            if (int.TryParse(intAsString, out retVal_sanitizedOrNonNull)) {
                retVal_sanitizedOrNonNull += addIfSuccess;
            }

            return retVal_sanitizedOrNonNull;
        }

        public static double SafeStringToDouble(string s)
        {
            double retVal = 0;
            double.TryParse(s, out retVal);
            return retVal;
        }
    }
}
