using System.Diagnostics;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log
{
    /// <summary>
    /// Gives the logger of a class.
    /// </summary>
    public static class LoggerManager
    {
        public static Logger Get<T>()
        {
            return new Logger(typeof(T).Name);
        }
    }

    /// <summary>
    /// Writes messages, with the name of the class that logs them, through Trace.
    /// </summary>
    public class Logger
    {
        private readonly string _name;

        public Logger(string name)
        {
            _name = name;
        }

        public void LogInfo(string message)
        {
            Trace.TraceInformation("{0}: {1}", _name, message);
        }
    }
}
