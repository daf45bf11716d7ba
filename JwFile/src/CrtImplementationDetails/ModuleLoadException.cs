/*
 * Exception raised when a C++ module fails to load; serializable, with message-only,
 * message-plus-inner, and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;
namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>
        /// Deserialization constructor, which the runtime calls to rebuild a type marked
        /// Serializable.
        /// </summary>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
          : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
          : base(message)
        {
        }
    }
}
