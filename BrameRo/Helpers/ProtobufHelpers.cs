/*
 * Stores objects as protobuf-net data wrapped in GZip and reads them back the same way, so a file
 * must be written by WriteSerializedFile to be readable. Both methods turn failures into return
 * values rather than exceptions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using ProtoBuf;

namespace BrameRo.Helpers
{
    public class ProtobufHelpers
    {
        /*
         * Read a serialized compressed object from memory
         */
        public static T ReadSerializedFile<T>(string filePath)
        {
            // A missing file and an unreadable or non-gzip file both give default(T), which is
            // null for a reference type such as List<OnlineSong>.
            if (File.Exists(filePath))
            {
                try
                {
                    using (Stream fileStream = File.Open(filePath, FileMode.Open))
                    using (GZipStream gzs = new GZipStream(fileStream, CompressionMode.Decompress))
                    {
                        return Serializer.Deserialize<T>(gzs);
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine("Error Reading SerializedFile:\r\n" + exception);
                    return default(T);
                }
            }
            else
            {
                return default(T);
            }
        }


        /*
         * Serialize Protobuf to path
         */
        public static bool WriteSerializedFile<T>(T objToCompress, string totalPath)
        {
            try
            {
                // FileMode.Create truncates any existing file before the compressed data is
                // written.
                using (Stream fileStream = File.Open(totalPath, FileMode.Create))

                using (GZipStream compressionStream = new GZipStream(fileStream, CompressionMode.Compress))
                {
                    Serializer.Serialize(compressionStream, objToCompress);
                }
                // Reaching this line means both streams were disposed, and disposing the GZip
                // stream flushes its final block.
                return true;
            }
            catch
            {
                return false;
            }
        }

        public ProtobufHelpers()
        {
        }
    }

}
