/*
 * Template base for platform file storage, where public Write and Read delegate to abstract
 * methods that each platform implements. Write returns the path the platform chose for the file
 * name, and that path is what callers later hand to Read.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public abstract class BaseFileManagerService : IFileManagerService
    {
        public async Task<string> Write(string fileName, byte[] data)
        {
            return await WriteForSpecificPlatform(fileName, data);
        }

        public async Task<byte[]> Read(string filePath)
        {
            // Any exception from the platform read is rethrown to the caller, including the
            // FileNotFoundException that AttachmentService catches to trigger a fresh download.
            try
            {
                return await ReadForSpecificPlatform(filePath);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        protected abstract Task<string> WriteForSpecificPlatform(string fileName, byte[] data);
        protected abstract Task<byte[]> ReadForSpecificPlatform(string filePath);
    }
}
