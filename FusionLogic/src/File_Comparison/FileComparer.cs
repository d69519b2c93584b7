/*
 * Compares file contents for the duplicate scan, either as a hex digest to group by or as a direct
 * comparison of two open files.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace FusionLogic.File_Comparison
{
    /*
     * Content comparison of files: digests, sampled byte ranges or every byte
     */
    public static class FileComparer
    {
        const int BLOCK_SIZE = 64 * 1024;
        const int RANGE_SIZE = 4096;
        const int RANGE_COUNT = 16;

        /*
         * Hex digest of the file's content by one of the hash algorithms
         */
        public static string Digest(string path, ComparisonAlgorithm algorithm)
        {
            using (FileStream stream = File.OpenRead(path))
            using (HashAlgorithm hash = algorithm switch
            {
                ComparisonAlgorithm.MD5 => MD5.Create(),
                ComparisonAlgorithm.Sha1 => SHA1.Create(),
                ComparisonAlgorithm.Sha256 => SHA256.Create(),
                ComparisonAlgorithm.Sha512 => SHA512.Create(),
                _ => throw new ArgumentException("No hash algorithm: " + algorithm)
            })
            {
                // ToHexString gives uppercase hex, so equal content always yields equal strings
                // for one algorithm.
                return Convert.ToHexString(hash.ComputeHash(stream));
            }
        }

        /*
         * Equal length and equal bytes: every byte, or (sampled) RANGE_COUNT ranges spread evenly over the files
         */
        public static bool SameBytes(string first, string second, bool sampled)
        {
            using (FileStream a = File.OpenRead(first), b = File.OpenRead(second))
            {
                // Different lengths end the comparison before any content is read.
                if (a.Length != b.Length)
                {
                    return false;
                }
                int size = sampled ? RANGE_SIZE : BLOCK_SIZE;
                // Ranges start every max(4096, length/16) bytes. A 1 MiB file is sampled in 16
                // ranges at 64 KiB intervals, while below 64 KiB the 4096-byte ranges touch and
                // every byte is compared.
                long step = sampled ? Math.Max(RANGE_SIZE, a.Length / RANGE_COUNT) : BLOCK_SIZE;
                byte[] x = new byte[size], y = new byte[size];
                for (long position = 0; position < a.Length; position += step)
                {
                    a.Position = position;
                    b.Position = position;
                    // Near the end of the file fewer bytes can come back; only the bytes read are
                    // compared, and differing read counts count as a mismatch.
                    int read = a.ReadAtLeast(x, size, false);
                    if (read != b.ReadAtLeast(y, size, false) || !x.AsSpan(0, read).SequenceEqual(y.AsSpan(0, read)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
