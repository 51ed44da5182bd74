/*
 * Byte-array file access; unlike most services here it does not extend IBaseService.
 */
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IFileManagerService
    {
        Task<string> Write(string fileName, byte[] data);

        Task<byte[]> Read(string filePath);
    }
}
