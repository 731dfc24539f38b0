/*
 * Static helpers used across the panel: text checks for Base64 and IPv4, short random ids, turning
 * image bytes into a bitmap, and a ForEach over any sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Media.Imaging;

namespace quadaNix.Common
{
    public static class Lib
    {
        /// <summary>True when the whole text, blanks aside, is Base64.</summary>
        public static bool IsBase64(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            // The buffer takes the untrimmed length, which is always more than the decoded bytes
            // need, so false means the text is not Base64.
            return Convert.TryFromBase64String(text.Trim(), new byte[text.Length], out _);
        }

        /// <summary>A new 16-character id.</summary>
        public static string NewGuid16()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>True for an IPv4 address written as four dotted numbers.</summary>
        public static bool IsValidIP(string text)
        {
            return text != null && text.Split('.').Length == 4 &&
                IPAddress.TryParse(text, out IPAddress ip) && ip.AddressFamily == AddressFamily.InterNetwork;
        }

        public static BitmapImage ByteArrayToBitmapImage(byte[] data)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole stream during EndInit; Freeze then lets the image cross
            // threads.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(data);
            image.EndInit();
            image.Freeze();
            return image;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
