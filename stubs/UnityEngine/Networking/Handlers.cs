// Stand-in for Unity's download and upload handlers: the received bytes, as text, or as a texture whose size is
// read from the PNG or JPEG header (no pixels are decoded); the bytes to send.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        byte[] received;
        string charset;

        public bool isDone { get; private set; }
        public string error { get; protected set; }

        public string text
        {
            get
            {
                if (received == null)
                    return null;
                Encoding encoding = Encoding.UTF8;
                try
                {
                    if (!string.IsNullOrEmpty(charset))
                        encoding = Encoding.GetEncoding(charset);
                }
                catch (ArgumentException) { }
                return encoding.GetString(received);
            }
        }

        // Takes the response body; returns the error if the handler cannot process it.
        internal string Receive(byte[] bytes, string contentType)
        {
            received = bytes;
            var at = contentType?.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) ?? -1;
            if (at >= 0)
                charset = contentType.Substring(at + 8).Split(';')[0].Trim().Trim('"');
            error = Process(bytes);
            isDone = true;
            return error;
        }

        protected virtual string Process(byte[] bytes) => null;

        /// <summary>
        /// Releases nothing here, while Unity's Dispose frees the handler's native memory.
        /// </summary>
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The readable flag is ignored here. In Unity it decides whether the texture keeps a
        /// CPU-side copy whose pixels script can read.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture { get; private set; }

        protected override string Process(byte[] bytes)
        {
            if (!ImageSize.TryRead(bytes, out var width, out var height))
            {
                texture = null;
                return "Failed to decode texture: not a PNG or JPEG image";
            }
            texture = new Texture2D(width, height);
            return null;
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
            contentType = "application/octet-stream";
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => GetTexture(uri, false);

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
            => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
    }

    // The width and height of a PNG or JPEG image, from its header.
    static class ImageSize
    {
        public static bool TryRead(byte[] bytes, out int width, out int height)
        {
            width = height = 0;
            if (bytes == null)
                return false;
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = BigEndian(bytes, 16, 4);
                height = BigEndian(bytes, 20, 4);
                return true;
            }
            if (bytes.Length < 4 || bytes[0] != 0xFF || bytes[1] != 0xD8)
                return false;
            var i = 2;
            while (i + 9 < bytes.Length)
            {
                if (bytes[i] != 0xFF)
                    return false;
                var marker = bytes[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                    continue;
                }
                var length = BigEndian(bytes, i + 2, 2);
                // Start-of-frame markers hold the size: C0-CF, but C4 (Huffman tables), C8 and CC (arithmetic coding).
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = BigEndian(bytes, i + 5, 2);
                    width = BigEndian(bytes, i + 7, 2);
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }

        static int BigEndian(byte[] bytes, int offset, int count)
        {
            var value = 0;
            for (var k = 0; k < count; k++)
                value = (value << 8) | bytes[offset + k];
            return value;
        }
    }
}
