using System;

namespace SevenZip
{
    /// <summary>
    /// The exception that is thrown when an error in the input data is detected.
    /// </summary>
    class DataErrorException : ApplicationException
    {
        /// <summary>
        /// Creates a new instance of the DataErrorException
        /// </summary>
        /// <remarks>Default error message is "Data Error"</remarks>
        public DataErrorException() : base("Data Error") { }
    }

    /// <summary>
    /// The exception that is thrown when some function gets an invalid parameter.
    /// </summary>
    class InvalidParamException : ApplicationException
    {
        /// <summary>
        /// Creates a new instance of the InvalidParamException
        /// </summary>
        /// <remarks>Default error message is "Invalid Parameter"</remarks>
        public InvalidParamException() : base("Invalid Parameter") { }
    }
}
