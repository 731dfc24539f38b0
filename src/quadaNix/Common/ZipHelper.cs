using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace quadaNix.Common
{
    public static class ZipHelper
    {
        /// <summary>A layout saved compressed: Base64 of the GZip of its UTF-8 JSON, back to the JSON.</summary>
        public static string Decompress(string base64)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64.Trim())), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
