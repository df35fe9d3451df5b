// Stand-in for the game's server: the DES form of the protocol. The game (src/DYServerDES.cs)
// sends and reads the season payloads as base64 text of DES-CBC/PKCS7 with its fixed key and IV;
// the server side of that same encoding is written here.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    internal static class DesCodec
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("DES_KEY_");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("DES_IV__");

        public static string Encrypt(string plain)
        {
            using var des = DES.Create();
            using var enc = des.CreateEncryptor(Key, IV);
            byte[] data = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
        }

        public static string Decrypt(string base64)
        {
            using var des = DES.Create();
            using var dec = des.CreateDecryptor(Key, IV);
            byte[] data = Convert.FromBase64String(base64.Trim());
            return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
        }
    }
}
