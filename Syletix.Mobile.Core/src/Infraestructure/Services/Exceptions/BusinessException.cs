/*
 * Exception that carries a message key and an optional payload.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Exceptions
{
    public class BusinessException : Exception
    {
        private string _messagekey;
        private object _data;

        public BusinessException (string messagekey, object data = null)
        {
            _messagekey = messagekey;
            _data = data;
        }

        /// <summary>
        /// Message returns the key exactly as given, and no message is passed to the base
        /// constructor.
        /// </summary>
        public override string Message
        {
            get
            {
                return _messagekey;
            }
        }

        /// <summary>
        /// When accessed through this type, Data returns the payload object rather than the base
        /// Exception.Data dictionary.
        /// </summary>
        public object Data
        {
            get
            {
                return _data;
            }
        }
    }
}
