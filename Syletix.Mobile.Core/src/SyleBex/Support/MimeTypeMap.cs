using System;
using System.Collections.Generic;

namespace SyleBex.Support
{
    /// <summary>
    /// MIME type of a file by its extension (".png" or "png"), for the kinds of files the app
    /// attaches.
    /// </summary>
    public static class MimeTypeMap
    {
        private const string DefaultMimeType = "application/octet-stream";

        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "png", "image/png" },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "gif", "image/gif" },
            { "bmp", "image/bmp" },
            { "mp4", "video/mp4" },
            { "3gp", "video/3gpp" },
            { "m4a", "audio/mp4" },
            { "aac", "audio/aac" },
            { "mp3", "audio/mpeg" },
            { "wav", "audio/wav" },
            { "amr", "audio/amr" },
            { "pdf", "application/pdf" },
            { "txt", "text/plain" },
            { "doc", "application/msword" },
            { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "xls", "application/vnd.ms-excel" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "zip", "application/zip" },
        };

        public static string GetMimeType(string extension)
        {
            return MimeTypes.TryGetValue(extension.TrimStart('.'), out var mimeType) ? mimeType : DefaultMimeType;
        }
    }
}
