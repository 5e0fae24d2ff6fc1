/*
 * An exception carrying an extra string Code that subclasses can override; the constructors pass
 * only the message and inner exception on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace IxreVik.Common
{
    public class BrException : Exception
    {
        public virtual string Code { get; set; }
        public BrException()
        {
        }

        public BrException(string message) : base(message)
        {
        }

        public BrException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Code is stored under the key "Code" next to the base exception's data, and is null
            // if it was never set.
            info.AddValue("Code", this.Code);
        }
    }
}
