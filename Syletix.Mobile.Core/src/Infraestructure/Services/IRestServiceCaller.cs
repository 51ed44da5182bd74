/*
 * Builds typed REST clients, with an optional timeout and base URL, and exposes the API URL.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services
{
    public interface IRestServiceCaller
    {
        T BuildRestClientService<T>(TimeSpan? timeout = null, string url = null);

        string GetApiURL();
    }
}
