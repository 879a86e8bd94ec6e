/*
 * Exception type whose three constructors pass the message and inner exception straight to
 * Exception.
 */
using System;

namespace EVRALIX;

public class ExifLibException : Exception
{
    public ExifLibException()
        : base()
    {
    }

    public ExifLibException(string message)
        : base(message)
    {
    }

    public ExifLibException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
