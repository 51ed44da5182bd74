/*
 * Voucher list, load by id and save, plus DownloadFromInternet returning raw bytes for a voucher
 * id.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IVoucherService : IBaseService
    {
        Task<List<VoucherListItem>> GetList();

        Task<byte[]> DownloadFromInternet(int id);

        Task Save(VoucherDto voucherDto);

        Task<VoucherDto> GetById(int id);
    }
}
