/*
 * Records a log file name and starts a Stopwatch when constructed, so elapsed time counts from
 * creation; the static debug field can hold one shared Logger.
 */
using System.Diagnostics;

namespace ObmeLix
{
    public class Logger
    {
        string logFileName;
        Stopwatch runTime;

        public static Logger debug;

        public Logger(string logFile)
        {
            logFileName = logFile;
            runTime = new Stopwatch();
            runTime.Reset();
            runTime.Start();
        }

        public void dprint(string format, params object[] values)
        {
        }
    }
}
