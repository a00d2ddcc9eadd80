using System;

namespace IniParser
{
    /// <summary>
    /// Exception class for ini-file parsing errors
    /// </summary>
    public class ParsingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParsingException"/> class.
        /// </summary>
        public ParsingException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ParsingException"/> class.
        /// with the passed parameters.
        /// </summary>
        /// <param name="msg"></param>
        public ParsingException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParsingException"/> class.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="innerException"></param>
        public ParsingException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }
    }
}
