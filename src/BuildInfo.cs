/*
 * Works out the program's build time from the executing assembly's version and reports the
 * assembly's name. The Build part counts days after 1 January 2000 and the Revision part counts
 * two-second steps after midnight.
 */
using System;
using System.Reflection;

namespace iAppStarter
{
    public static class BuildInfo
    {
        public static DateTime BuildDate
        {
            get
            {
                DateTime myBuildDate = DateTime.Parse("01/01/2000");
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                // For example, Build 100 and Revision 3600 give 10 April 2000 plus 7200 seconds,
                // so 02:00.
                myBuildDate = myBuildDate.AddDays(version.Build);
                myBuildDate = myBuildDate.AddSeconds(version.Revision * 2);
                // The one-hour shift depends on whether daylight saving applies at the current
                // moment, not at the build date.
                if (TimeZone.IsDaylightSavingTime(DateTime.Now, TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.Year)))
                {
                    myBuildDate = myBuildDate.AddHours(1);
                }
                return myBuildDate;
            }
        }

        public static string ProgramName
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Name;
            }
        }
    }
}
