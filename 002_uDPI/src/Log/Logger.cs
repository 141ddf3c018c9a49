using System;
using System.IO;
using log4net;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Appender;
using log4net.Core;
using log4net.Config;
using System.Globalization;

namespace uDPI.Log
{
    /// <summary>
    /// Class of type ILogger where the Trace Category is defined.
    /// </summary>
    public class Logger : ILogger
    {
        /** Instance of ILog for maintaining application log */
        private readonly ILog _AppLog = null;

        /** Instance of ILog for maintaining traffic log */
        private readonly ILog _TrafficLog = null;


        /** Initializes new instance of Logger with Log File Name and Log Path. */
        public Logger(string logFileName, string logFilePath)
        {
            _AppLog = LogManager.GetLogger(logFileName);
        }

        /** Initializes new instance of Logger with name of the Log File, 
          * location of Logging Configuration File and Application Log Type. */
        public Logger(string logFileName, string logConfigPath, LogType appType)
        {
            _AppLog = LogManager.GetLogger(appType.ToString());

            GlobalContext.Properties["LogFile"] = logFileName;
            CultureInfo.CurrentCulture.ClearCachedData();
            ThreadContext.Properties["Date"] = DateTime.Now;

            XmlConfigurator.Configure(new FileInfo(logConfigPath));
        }

        /** Initializes new instance of Logger with name of the Log File, 
          * location of Logging Configuration File, Application Log Type and Traffic Log Type. */
        public Logger(string logFileName, string logConfigPath, LogType appType , LogType trafficType) 
            : this ( logFileName , logConfigPath , appType)
        {    
            _TrafficLog = LogManager.GetLogger(trafficType.ToString());
        }


        /// Writes the debug message into the interface specified by LogType enum.
        public void Debug(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsDebugEnabled)
                    {
                        _TrafficLog.Debug(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsDebugEnabled)
                    {
                        _AppLog.Debug(message);
                    }
                }
            }
        }

        /// Writes the information message into the interface specified by LogType enum.
        public void Info(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsInfoEnabled)
                    {
                        _TrafficLog.Info(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }

        /// Writes the warning message into the interface specified by LogType enum.
        public void Warning(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsWarnEnabled)
                    {
                        _TrafficLog.Warn(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsWarnEnabled)
                    {
                        _AppLog.Warn(message);
                    }
                }
            }
        }

        /// Writes the error message into the interface specified by LogType enum.
        public void Error(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsErrorEnabled)
                    {
                        _TrafficLog.Error(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsErrorEnabled)
                    {
                        _AppLog.Error(message);
                    }
                }
            }
        }

        /// Writes the fatal message into the interface specified by LogType enum.
        public void Fatal(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsFatalEnabled)
                    {
                        _TrafficLog.Fatal(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsFatalEnabled)
                    {
                        _AppLog.Fatal(message);
                    }
                }
            }
        }

        /// Writes the Exception messages into the interface specified by LogType enum.
        public void Exception(string message, Exception ex, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsFatalEnabled)
                    {
                        _TrafficLog.Fatal(message, ex);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsFatalEnabled)
                    {
                        _AppLog.Fatal(message, ex);
                    }
                }
            }
        }


        /// Writes the message of Method Entry into the interface specified by LogType enum.
        public void EnterBlockMessage(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsInfoEnabled)
                    {
                        _TrafficLog.Info(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }

        /// Writes the message of Method exit into the interface specified by LogType enum.
        public void LeaveBlockMessage(string message, LogType type)
        {
            lock (this)
            {
                if (type == LogType.Traffic)
                {
                    if (_TrafficLog != null && _TrafficLog.IsInfoEnabled)
                    {
                        _TrafficLog.Info(message);
                    }
                }
                else
                {
                    if (_AppLog != null && _AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }
    }
}
