/*
 * Decompresses gzip data into a byte array. The input can be a stream, or a slice of a byte array
 * that is wrapped in a MemoryStream before being decompressed.
 */
using System.IO;
using System.IO.Compression;
using ZyGames.Framework.Common.Log;

public static class GzipUtils
{
    public static byte[] DeCompress(Stream aSourceStream)
    {
        byte[] decompressedBytes = null;
        GZipStream GZip;
        MemoryStream decompressedStream = new MemoryStream();
        try
        {
            GZip = new GZipStream(aSourceStream, CompressionMode.Decompress);
            try
            {
                byte[] buffer = new byte[1024];
                int n;
                // Copies in 1024-byte chunks until Read returns 0 at the end of the data. The last
                // pass writes zero bytes, which leaves the output unchanged.
                do
                {
                    n = GZip.Read(buffer, 0, buffer.Length);
                    decompressedStream.Write(buffer, 0, n);
                } while (n > 0);
                GZip.Close();
            }
            finally
            {
                GZip.Dispose();
            }
            // ToArray is taken before the finally block disposes the output stream.
            decompressedBytes = decompressedStream.ToArray();
        }
        finally
        {
            if (decompressedStream != null)
                decompressedStream.Dispose();
        }
        return decompressedBytes;
    }

    public static byte[] DeCompress(byte[] aSourceByte, int index, int count)
    {
        using (Stream aSourceStream = new MemoryStream(aSourceByte, index, count))
        {
            return GzipUtils.DeCompress(aSourceStream);
        }
    }
}
