/*
 * Loads NLog settings from the NLog.config file in the application base directory and makes them
 * the process-wide logging configuration.
 */
using NLog;
using NLog.Config;

namespace Advantech.AdamForm
{
    public class LoggerInitializer
    {
        public static void NLogInit()
        {
            LogManager.Configuration = new XmlLoggingConfiguration(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "NLog.config"));
        }
    }
}
