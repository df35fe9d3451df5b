/*
 * Encrypts and decrypts strings with DES under a fixed key and IV. DESEncrypt turns UTF-8 text
 * into Base64 ciphertext, and DESDecrypt reverses it, so both ends must use the same pair and the
 * default CBC mode with PKCS7 padding.
 */
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using System.IO;

public class DYServerDES
{
    /// <summary>
    /// Key and IV must each be 8 bytes, or creating the transform throws.
    /// </summary>
    private static byte[] DESKey = System.Text.Encoding.UTF8.GetBytes("DES_KEY_");
    private static byte[] DESIV = System.Text.Encoding.UTF8.GetBytes("DES_IV__");

    public static string DESDecrypt(string decryptString)
    {
        byte[] Data = Convert.FromBase64String(decryptString);
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        MemoryStream MStream = new MemoryStream();
        CryptoStream CStream = new CryptoStream(MStream, provider.CreateDecryptor(DESKey, DESIV), CryptoStreamMode.Write);
        CStream.Write(Data, 0, Data.Length);
        // Writes the final padded block; without it the output lacks its last block and decryption
        // fails.
        CStream.FlushFinalBlock();
        return System.Text.Encoding.UTF8.GetString(MStream.ToArray());
    }

    public static string DESEncrypt(string encryptString)
    {
        byte[] Data = System.Text.Encoding.UTF8.GetBytes(encryptString);
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        MemoryStream MStream = new MemoryStream();
        CryptoStream CStream = new CryptoStream(MStream, provider.CreateEncryptor(DESKey, DESIV), CryptoStreamMode.Write);
        CStream.Write(Data, 0, Data.Length);
        CStream.FlushFinalBlock();
        return Convert.ToBase64String(MStream.ToArray());
    }
}
