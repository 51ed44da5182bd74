/*
 * Marker exception with no message or extra data, identified by its type alone.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Exceptions
{
    public class IncompatibleVersionException : Exception
    {
        public IncompatibleVersionException()
        {
        }
    }
}
