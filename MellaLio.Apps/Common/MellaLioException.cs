using System;

namespace MellaLio.Apps.Common
{
    /// <summary>
    /// Application specific exceptions.
    /// </summary>
    public class MellaLioException : Exception
    {
        /// <summary>
        /// Gets or sets the result error data.
        /// </summary>
        public string ResultError { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="MellaLioException"/>.
        /// </summary>
        public MellaLioException()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="MellaLioException"/>.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public MellaLioException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="MellaLioException"/>.
        /// </summary>
        /// <param name="messageFormat">The exception message.</param>
        /// <param name="args">The format replace parameters.</param>
        public MellaLioException(string messageFormat, params object[] args)
            : base(string.Format(messageFormat, args))
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="MellaLioException"/>.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="exception">The inner exception.</param>
        public MellaLioException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="MellaLioException"/>.
        /// </summary>
        /// <param name="messageFormat">The exception message.</param>
        /// <param name="exception">The inner exception.</param>
        /// <param name="args">The format replace parameters.</param>
        public MellaLioException(string messageFormat, Exception exception, params object[] args)
            : base(string.Format(messageFormat, args), exception)
        {
        }
    }
}
