/*
 * Wraps one log4net logger behind ILogger. The constructor fetches a logger by name, publishes a
 * global LogFile property and a per-thread Date property, then loads the XML configuration file.
 * Each logging method locks the instance, skips the call when the logger is null or its level is
 * disabled, and forwards the message. Enter-block and leave-block messages are written at Info
 * level, like Info, and Exception and Fatal both write at Fatal level.
 */
using System;
using System.IO;

using log4net;
using log4net.Config;

namespace uDTM.Common
{
    public class Logger : ILogger
    {
        #region "Member variables"

        /// <summary>
        /// Set once in the constructor and readonly, so every method below reads the same logger.
        /// </summary>
        private readonly ILog _AppLog = null;

        #endregion "Member variables"

        #region "Construtors"

        public Logger(string logFileName, string logFilePath, string logConfigPath)
        {
            // The logger is named after logFileName, and log4net returns the same logger for the
            // same name, so instances built with one name share it.
            _AppLog = log4net.LogManager.GetLogger(logFileName);
            // Set before Configure runs, so the configuration being read can refer to the LogFile
            // global property. The value is logFilePath combined with logFileName.
            log4net.GlobalContext.Properties["LogFile"] = Path.Combine(logFilePath, logFileName);
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            // Stored on ThreadContext, so only the constructing thread carries this Date value,
            // and it is captured once rather than per message.
            log4net.ThreadContext.Properties["Date"] = DateTime.Now;
            XmlConfigurator.Configure(new FileInfo(logConfigPath));
        }

        #endregion "Construtors"

        #region "ILoger Members"

        public void Debug(string message)
        {
            // Locking on the instance lets only one thread at a time log through it. Every method
            // below repeats this pattern.
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsDebugEnabled)
                    {
                        _AppLog.Debug(message);
                    }
                }
            }
        }

        public void EnterBlockMessage(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }

        public void Error(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsErrorEnabled)
                    {
                        _AppLog.Error(message);
                    }
                }
            }
        }

        /// <summary>
        /// Written at Fatal level with the exception attached, so it appears only when Fatal is
        /// enabled.
        /// </summary>
        public void Exception(string message, Exception ex)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsFatalEnabled)
                    {
                        _AppLog.Fatal(message, ex);
                    }
                }
            }
        }

        public void Fatal(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsFatalEnabled)
                    {
                        _AppLog.Fatal(message);
                    }
                }
            }
        }

        public void Info(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }

        public void LeaveBlockMessage(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsInfoEnabled)
                    {
                        _AppLog.Info(message);
                    }
                }
            }
        }

        public void Warning(string message)
        {
            lock (this)
            {
                if (_AppLog != null)
                {
                    if (_AppLog.IsWarnEnabled)
                    {
                        _AppLog.Warn(message);
                    }
                }
            }
        }

        #endregion ILoger Members
    }
}
