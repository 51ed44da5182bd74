/*
 * Members shared by the domain service interfaces that extend it: synchronization, last sync date
 * and error, token retrieval, a compatibility check and the current user id.
 */
using System;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services
{
    public interface IBaseService
    {
        /// <summary>
        /// forceSync is required; currentlySyncing may be left null.
        /// </summary>
        Task<bool> Synchronize(bool forceSync, CurrentlySyncing currentlySyncing = null);
        DateTime GetLastSynchronizationDate();
        string GetLastError();
        Task<string> GetToken(string username = null, string password = null);
        Task<bool> IsCompatible();

        int GetCurrentUserId();
    }
}
