/*
 * Refit contract for the voucher endpoints of the mobile v2 API; every call carries the
 * Authorization header argument.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using Refit;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IVoucherRestService
    {
        [Get("/api/mobile/v2/vouchers")]
        Task<IList<VoucherGetDto>> GetAll([Header("Authorization")] string token);

        [Post("/api/mobile/v2/vouchers")]
        Task<IList<MessageResultDto>> SaveFromMobile([Header("Authorization")] string token, [Body] IEnumerable<VoucherPostDto> vouchers);

        /// <summary>
        /// Returns the raw HttpResponseMessage, so the caller reads the body and status itself
        /// instead of Refit deserializing JSON.
        /// </summary>
        [Get("/api/mobile/v2/vouchers/get-stock-receipt/{voucherId}")]
        Task<HttpResponseMessage> DownloadVoucherReport([Header("Authorization")] string authorization, [AliasAs("voucherId")] int voucherId);
    }
}
