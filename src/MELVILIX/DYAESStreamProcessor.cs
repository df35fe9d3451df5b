/*
 * Encrypts and decrypts asset streams with AES for Unity's resource manager, which calls
 * CreateReadStream when loading and CreateWriteStream when writing. Both wrap the given stream in
 * a CryptoStream built from one per-instance algorithm object that is created lazily.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceProviders;

namespace MELVILIX
{
    /// <summary>
    /// ADDGAME 解密处理器
    /// </summary>
    public class DYAESStreamProcessor : IDataConverter
    {
        private byte[] Key
        {
            get
            {
                // These 16 ASCII bytes give a 128-bit AES key, and a fresh array is returned on
                // each read.
                return Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNOP");
            }
        }

        private SymmetricAlgorithm m_algorithm;

        private SymmetricAlgorithm Algorithm
        {
            get
            {
                if (m_algorithm == null)
                {
                    m_algorithm = new AesManaged();
                    // Zero padding fills the last 16-byte block with zero bytes on write, and
                    // decryption leaves those trailing zeros in the output.
                    m_algorithm.Padding = PaddingMode.Zeros;
                    byte[] IV = new byte[m_algorithm.BlockSize / 8];
                    for (int i = 0; i < IV.Length; i++)
                    {
                        IV[i] = (byte)(i);
                    }
                    m_algorithm.IV = IV;
                    m_algorithm.Key = Key;
                    m_algorithm.Mode = CipherMode.ECB;
                }
                return m_algorithm;
            }
        }

        public Stream CreateReadStream(Stream input, string id)
        {
            return new CryptoStream(input, Algorithm.CreateDecryptor(Algorithm.Key, Algorithm.IV), CryptoStreamMode.Read);
        }

        public Stream CreateWriteStream(Stream input, string id)
        {
            return new CryptoStream(input, Algorithm.CreateEncryptor(Algorithm.Key, Algorithm.IV), CryptoStreamMode.Write);
        }
    }
}
