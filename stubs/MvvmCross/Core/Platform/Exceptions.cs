// Stands in for MvvmCross 5's exceptions (MvvmCross.Platform.Exceptions).
using System;
using System.Globalization;

namespace MvvmCross.Platform.Exceptions
{
    /// <summary>The MvvmCross exception; the message is formatted only when arguments are given.</summary>
    public class MvxException : Exception
    {
        /// <summary>An exception with a message built from <paramref name="messageFormat"/>.</summary>
        public MvxException(string messageFormat, params object[] messageFormatArguments)
            : base(Format(messageFormat, messageFormatArguments))
        {
        }

        /// <summary>An exception wrapping <paramref name="innerException"/>.</summary>
        public MvxException(Exception innerException, string messageFormat, params object[] messageFormatArguments)
            : base(Format(messageFormat, messageFormatArguments), innerException)
        {
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }

    /// <summary>Thrown when the IoC container cannot resolve or construct a type.</summary>
    public class MvxIoCResolveException : MvxException
    {
        /// <summary>A resolve failure.</summary>
        public MvxIoCResolveException(string messageFormat, params object[] messageFormatArguments)
            : base(messageFormat, messageFormatArguments)
        {
        }

        /// <summary>A resolve failure caused by <paramref name="innerException"/>.</summary>
        public MvxIoCResolveException(Exception innerException, string messageFormat, params object[] messageFormatArguments)
            : base(innerException, messageFormat, messageFormatArguments)
        {
        }
    }
}
