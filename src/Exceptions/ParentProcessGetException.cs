/*
 * An exception type for failing to get a parent process, with the usual constructor set, including
 * one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace fenrivo.Exceptions
{
    public class ParentProcessGetException : Exception
    {
        public ParentProcessGetException() { }
        public ParentProcessGetException(string message) : base(message) {}
        /// <summary>
        /// Wrapping only an inner exception supplies a fixed default message.
        /// </summary>
        public ParentProcessGetException(Exception innerException) : this("cannot get parent process",innerException){}
        public ParentProcessGetException(string message, Exception innerException) : base(message, innerException) { }
        protected ParentProcessGetException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
