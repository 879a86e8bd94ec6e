/*
 * Carries a TecIO failure. With the two-argument constructor the native return code is kept in
 * ErrorCode and also added to the message; the other constructors leave ErrorCode at 0.
 */
using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Exception thrown when Tecplot operations fail
    /// </summary>
    public class TecIOException : Exception
    {
        public int ErrorCode { get; }
        public TecIOException(string message) : base(message) { }
        public TecIOException(string message, int errorCode)
            : base($"{message} (Error code: {errorCode})")
        {
            ErrorCode = errorCode;
        }

        public TecIOException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
