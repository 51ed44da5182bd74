/*
 * A Refit client for domain lookups. Neither call sends an Authorization header.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces
{
    using System.Threading.Tasks;
    using global::SyleBex.Services;
    using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
    using Refit;

    public interface IDomainRestService
    {
        [Get("/domain/{domainKey}")]
        Task<DomainDto> Get([AliasAs("domainKey")] string domainKey);

        /// <summary>
        /// This route overlaps with Get: Get("get-flags") builds the same URL, "/domain/get-flags".
        /// </summary>
        [Get("/domain/get-flags")]
        Task<FlagDto> GetFlags();
    }
}
