/*
 * Converts text to and from the save encodings. XorED flips each char with an int key, and
 * applying it again undoes it. GZipCompress turns UTF-8 text into gzip written as URL-safe base64,
 * and GZipDecompress reverses those steps.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DrawGD.ImageToLevelAPI
{
    /// <summary>
    /// The encodings of the game's save format: a XOR of every char, and gzip under URL-safe
    /// base64.
    /// </summary>
    static class Coding
    {
        public static string XorED(string text, int key)
        {
            char[] chars = text.ToCharArray();
            for (int i = 0; i != chars.Length; i++)
            {
                chars[i] = (char)(chars[i] ^ key);
            }
            return new string(chars);
        }
        public static string GZipCompress(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            MemoryStream output = new MemoryStream();
            using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
            // ToArray comes after the using block because disposing the gzip stream writes its
            // last block. The '=' padding of the base64 is kept.
            return Convert.ToBase64String(output.ToArray()).Replace('+', '-').Replace('/', '_');
        }
        public static string GZipDecompress(string data)
        {
            byte[] bytes = Convert.FromBase64String(data.Replace('-', '+').Replace('_', '/'));
            using (StreamReader reader = new StreamReader(new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
