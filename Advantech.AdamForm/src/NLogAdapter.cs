/*
 * Sends each log call for one class to an NLog logger named after that class's full type name.
 * Each method passes the message on at the NLog level it is named after. Output goes wherever the
 * active NLog configuration routes that logger, such as the configuration LoggerInitializer loads.
 */
using NLog;
using System;

namespace Advantech.AdamForm
{
    public class NLogAdapter : IMyLogger
    {
        private readonly Logger _logger;
        public NLogAdapter(Type type)
        {
            _logger = LogManager.GetLogger(type.FullName);
        }
        public void Trace(string message)
        {
            _logger.Log(NLog.LogLevel.Trace, message);
        }
        public void Debug(string message)
        {
            _logger.Log(NLog.LogLevel.Debug, message);
        }
        public void Info(string message)
        {
            _logger.Log(NLog.LogLevel.Info, message);
        }
        public void Warn(string message)
        {
            _logger.Log(NLog.LogLevel.Warn, message);
        }
        public void Error(string message)
        {
            _logger.Log(NLog.LogLevel.Error, message);
        }
        public void Fatal(string message)
        {
            _logger.Log(NLog.LogLevel.Fatal, message);
        }
    }
}
