namespace PGS325CL
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Bit and hex helpers. Bit k lives in byte k / 8 at mask 0x80 >> (k % 8).
    /// </summary>
    public static class Utils
    {
        public static byte[] hexString2Byte(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public static string byte2HexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }

        /// <summary>
        /// One 0/1 entry per bit, 8 per byte.
        /// </summary>
        public static int[] getValueByBit(byte[] bytes)
        {
            int[] bits = new int[bytes.Length * 8];
            for (int k = 0; k < bits.Length; k++)
            {
                bits[k] = (bytes[k / 8] & (0x80 >> (k % 8))) != 0 ? 1 : 0;
            }
            return bits;
        }

        /// <summary>
        /// The inverse of getValueByBit: any non-zero entry sets its bit.
        /// </summary>
        public static byte[] packBitsFromList(List<int> bits)
        {
            byte[] bytes = new byte[(bits.Count + 7) / 8];
            for (int k = 0; k < bits.Count; k++)
            {
                if (bits[k] != 0)
                {
                    bytes[k / 8] |= (byte)(0x80 >> (k % 8));
                }
            }
            return bytes;
        }
    }
}
