// Stand-in for the host application's library (log, state, data set, configuration and login
// types): a plain replacement with only the members that the plug-in and the example host call.
using System;
using System.Data;

namespace CatChecker.Library
{
    public class XMLConfParser
    {
        private string m_name;
        private bool m_create;

        public XMLConfParser(string name, bool create)
        {
            m_name = name;
            m_create = create;
        }
    }

    public class LoginItem
    {
    }
}

namespace CatChecker.Library.Log
{
    public interface ILogger
    {
        void error(string message);
    }

    public class LoggerFactory
    {
        public static ILogger getInstance(Type type)
        {
            return new ConsoleLogger(type.Name);
        }

        /// <summary>Writes each message with the logging type's name to standard error.</summary>
        private class ConsoleLogger : ILogger
        {
            private string m_name;

            public ConsoleLogger(string name)
            {
                m_name = name;
            }

            public void error(string message)
            {
                Console.Error.WriteLine(m_name + " ERROR: " + message);
            }
        }
    }
}

namespace CatChecker.Library.StateViewer
{
    public enum state { notAvailable, success, warning, error }

    public delegate void StateChangedEventHandler(string name, state state);
}

namespace CatChecker.Library.CatCheckerDataSet
{
    /// <summary>A table of key and value pairs.</summary>
    public class KeyValueDataTable : DataTable
    {
        public KeyValueDataTable()
        {
            Columns.Add("key");
            Columns.Add("value");
        }
    }
}
