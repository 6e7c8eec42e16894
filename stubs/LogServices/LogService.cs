/*
 * Stand-in for the maker's log service package: the ILogService members the library calls, and a
 * service that writes each line to the console with its level.
 */
using System;
using CYDAVIK.LogServices.Interfaces.V1.Arguments;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;

namespace CYDAVIK.LogServices.Interfaces.V1.Interfaces
{
    public interface ILogService
    {
        void ErrorFormat(string format, params object[] args);

        void FatalFormat(string format, params object[] args);
    }
}

namespace CYDAVIK.LogServices.Interfaces.V1.Arguments
{
    /// <summary>The level a line is logged at.</summary>
    public enum LogLevel
    {
        Error,
        Fatal
    }
}

namespace CYDAVIK.LogServices.V1.Core
{
    public class ConsoleLogService : ILogService
    {
        public void ErrorFormat(string format, params object[] args)
        {
            Write(LogLevel.Error, format, args);
        }

        public void FatalFormat(string format, params object[] args)
        {
            Write(LogLevel.Fatal, format, args);
        }

        private static void Write(LogLevel level, string format, object[] args)
        {
            Console.WriteLine("[{0}] {1}", level, string.Format(format, args));
        }
    }
}
