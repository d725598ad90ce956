// Stand-in of Tencent's MTA analytics SDK (a host service): records each report in memory and prints it.
using System;
using System.Collections.Generic;

namespace MTA
{
    public static class StatService
    {
        // Every report so far, as "kind name args..." lines.
        public static readonly List<string> Reports = new List<string>();

        static void Record(string report)
        {
            Reports.Add(report);
            Console.WriteLine("MTA: " + report);
        }

        // A custom event (a button pressed, a step reached) with its arguments.
        public static void TrackCustomEvent(string eventId, params string[] args)
        {
            Record("event " + eventId + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
        }

        // The time and the result of a call of the app (login, start of a race, a purchase).
        public static void ReportAppMonitorStat(string interfaceName, long milliseconds, int returnCode)
        {
            Record("monitor " + interfaceName + " " + milliseconds + "ms " + returnCode);
        }
    }
}
