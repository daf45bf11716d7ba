/*
 * A module-load exception that also carries a second, nested exception raised while the primary
 * one was being handled. The nested exception survives serialization under the key
 * "NestedException": GetObjectData writes it and the protected constructor reads it back. ToString
 * prints the type, the message, the primary (inner) exception and the nested one, each between
 * marker lines.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders: 0 is the runtime type, 1 the message, 2 the primary (inner) exception
        /// text, 3 the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private Exception nestedException;

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            // Reads the same key GetObjectData writes; the two names must stay equal or
            // deserialization fails to find the value.
            this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        public ModuleLoadExceptionHandlerException(
          string message,
          Exception innerException,
          Exception nestedException)
          : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public Exception NestedException
        {
            get
            {
                return this.nestedException;
            }

            set
            {
                this.nestedException = value;
            }
        }

        public override string ToString()
        {
            Type type = this.GetType();
            string message = this.Message;
            string innerText;
            // A missing inner or nested exception prints as an empty section between its markers
            // instead of failing.
            if (this.InnerException == null)
                innerText = string.Empty;
            else
                innerText = this.InnerException.ToString();
            string nestedText;
            if (this.NestedException == null)
                nestedText = string.Empty;
            else
                nestedText = this.NestedException.ToString();
            return string.Format(formatString, type, message, innerText, nestedText);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", this.NestedException, typeof(Exception));
        }
    }
}
