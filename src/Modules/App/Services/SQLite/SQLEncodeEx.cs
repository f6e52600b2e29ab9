/*
 * Implements the RC4 stream cipher over byte arrays: the key schedule in init builds a 256-byte
 * permutation S, and keyItem draws keystream bytes from it. Every Encode call first resets the
 * state from the stored key, so each buffer starts at the beginning of the keystream and Decode is
 * the same XOR as Encode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Modules.App.Services.SQLite
{
    public class SQLEncode
    {
        private byte[] keyCopy;
        private byte[] key;

        private byte[] S = new byte[256];
        private int x = 0, y = 0;

        public SQLEncode(byte[] key)
        {
            // Keeps the caller's array reference, and every call reuses that key.
            this.keyCopy = key;
        }

        void init(byte[] key)
        {
            keyCopy.CopyTo(key, 0);
            x = 0;
            y = 0;

            var keyLength = key.Length;
            for (int i = 0; i < 256; i++)
            {
                S[i] = (byte)i;
            }

            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                // An empty key makes i % keyLength divide by zero.
                j = (j + S[i] + key[i % keyLength]) % 256;

                S.Swap(i, j);
            }
        }

        public byte[] Encode(byte[] dataB, int size)
        {
            init(keyCopy);
            // Only the first size bytes are processed; a size larger than the array takes all of
            // it.
            byte[] data = dataB.Take(size).ToArray();
            var outBuff = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                outBuff[i] = (byte)(data[i] ^ keyItem());
            }
            return outBuff;
        }

        public byte[] Decode(byte[] dataB, int size)
        {
            init(keyCopy);
            return Encode(dataB,  size);
        }

        /// <summary>
        /// ASCII encoding turns characters outside 0 to 127 into '?', so such text does not survive
        /// a round trip.
        /// </summary>
        public byte[] ToByte(string str)
        {
            return Encoding.ASCII.GetBytes(str);
        }

        public string ToString(byte[] data)
        {
            return Encoding.ASCII.GetString(data);
        }

        byte keyItem()
        {
            x = (x + 1) % 256;
            y = (y + S[x]) % 256;
            S.Swap(x, y);

            return S[(S[x] + S[y]) % 256];
        }
    }

    static class SwapExt
    {
        public static void Swap<T>(this T[] array, int index1, int index2)
        {
            T temp = array[index1];
            array[index1] = array[index2];
            array[index2] = temp;
        }
    }
}
