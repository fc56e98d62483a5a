/*
 * Measures a stream's length. A seekable stream reports Length and keeps its position, while any
 * other stream is read to its end and counted, which consumes it.
 */
using System;
using System.IO;
using TelriTor.Common.Util;

namespace TelriTor.Common
{
    public static class StreamHelper
    {
        public static long GetStreamLength(this Stream stream)
        {
            long streamPos = 0;
            long streamSize = 0;

            try
            {
                if (stream.CanSeek)
                {
                    streamPos = stream.Position;
                    stream.Position = 0;
                    return stream.Length;
                }
                else
                {
                    byte[] buffer = new byte[4096];
                    int read;

                    // Read may return fewer bytes than asked for, so the actual counts are summed
                    // until it returns 0.
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        streamSize += read;
                    }
                }
            }
            finally
            {
                if (stream.CanSeek)
                {
                    // Restores the position saved before the reset to 0, so callers see it
                    // unchanged.
                    stream.Position = streamPos;
                }
            }

            return streamSize;
        }


        public static TextReader GetTextStreamFromValue(String value)
        {
            return new StringReader(value);
        }
    }
}
