/*
 * Builds log lines of the form "Class->Method: message" and hands them to a log4net logger picked
 * by name in the constructor. The error overloads also pass the exception on for log4net to
 * record, while LogInformation writes its text unchanged.
 */
using System;
using log4net;

namespace Logger
{
    /// <summary>
    /// Writes a class's errors and notes to the log4net logger of the given name.
    /// </summary>
    public class ExceptionLogger
    {
        private readonly ILog m_log;

        public ExceptionLogger(string p_strLoggerName)
        {
            // log4net returns the same logger for the same name, so instances built with one name
            // write to one logger.
            m_log = LogManager.GetLogger(p_strLoggerName);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            m_log.Error(p_strClassName + "->" + p_strMethodName + ": " + p_strMessage);
        }

        public void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            // A null exception leaves the text empty: for class "Cls" and method "Run" the line is
            // "Cls->Run: " with no exception attached.
            m_log.Error(p_strClassName + "->" + p_strMethodName + ": " + p_objException?.Message, p_objException);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage, Exception p_objException)
        {
            m_log.Error(p_strClassName + "->" + p_strMethodName + ": " + p_strMessage, p_objException);
        }

        public void LogInformation(string p_strMessage)
        {
            m_log.Info(p_strMessage);
        }
    }
}
