/* Stand-in for the outside logging library AbLog (its interface AbLog.Commons.Interfaces.IAbLog). */
using System;

namespace AbLog.Commons.Interfaces
{
    public interface IAbLog
    {
        void Debug(string message);
        void Info(string message);
        void Error(string message);
        void Error(string message, Exception exception);
        void Fatal(string message);
    }
}
