/*
 * Provides text file reads and writes, AES encryption and decryption of strings and bytes, and RSA
 * helpers, all behind one shared instance. The private constructor fixes one key and IV as UTF-8
 * bytes. The instance helpers pass that pair to the public Encrypt and Decrypt methods, which also
 * accept any other key. Cipher text travels as uppercase hex: EncryptString writes two hex digits
 * per byte, and DecryptString and StringToByte parse that form back. The static RSA helpers take
 * their key as RSAParameters and do not use the AES pair.
 */
using LitJson;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System;
using UnityEngine;

public class DataHandle
{
    /// <summary>
    /// Created once, and the private constructor stops any other instance, so every caller shares
    /// the same key and IV.
    /// </summary>
    public static readonly DataHandle Instance = new DataHandle();

    /// <summary>
    /// Set only in the constructor; their byte lengths must be ones AES accepts (16, 24 or 32 for
    /// the key, 16 for the IV), or the aes.Key and aes.IV setters throw.
    /// </summary>
    private byte[] mKey = null;
    private byte[] mIV = null;

    private DataHandle()
    {
        mKey = UTF8Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");
        mIV = UTF8Encoding.UTF8.GetBytes("IV_PLACEHOLDER__");
    }

    public void CreateFile(string content, string path)
    {
        // CreateText overwrites an existing file, and WriteLine adds a trailing line break after
        // the content.
        using (var file = File.CreateText(path))
        {
            file.WriteLine(content);
        }
    }

    public string LoadFile(string path)
    {
        string result = string.Empty;
        using (var file = File.OpenText(path))
        {
            string line = string.Empty;
            // Lines are joined with no separator, so line breaks are dropped; text written by
            // CreateFile comes back without its final newline.
            while ((line = file.ReadLine()) != null)
            {
                result += line;
            }
        }
        return result;
    }

    public string EncryptString(string plainText)
    {
        byte[] temp = EncryptSToB(plainText, mKey, mIV);
        StringBuilder s = new StringBuilder();
        // Each byte becomes two uppercase hex digits, so bytes 0x0A and 0xFF give "0AFF".
        foreach (var x in temp)
            s.AppendFormat("{0:X2}", x);
        return s.ToString();
    }

    public string DecryptString(string cipherText)
    {
        // Integer division drops an odd trailing character: "0AFF1" still yields the two bytes
        // 0x0A and 0xFF. Convert.ToByte throws FormatException on a pair that is not hex.
        int num = cipherText.Length / 2;
        byte[] temp = new byte[num];
        for (int i = 0; i < num; i++)
        {
            temp[i] = Convert.ToByte(cipherText.Substring(i * 2, 2), 16);
        }
        return DecryptSFromB(temp, mKey, mIV);
    }

    public byte[] DecryptByteNPD(byte[] datas)
    {
        // With no padding, the input must be a whole number of 16-byte blocks, and the output
        // keeps every decrypted byte, including any filler at the end.
        return DecryptSFromB2B(datas, mKey, mIV, PaddingMode.None);
    }

    public byte[] EncryByte(byte[] datas)
    {
        return EncryptBToB(datas, mKey, mIV);
    }

    public string EncryByteToStr(byte[] datas)
    {
        // Returns the spaced display form from ByteToString, not the compact hex that StringToByte
        // reads.
        return  ByteToString(EncryptBToB(datas, mKey, mIV));
    }

    public string ByteToString(byte[] datas) {
        StringBuilder s = new StringBuilder();
        foreach (var x in datas)
            s.AppendFormat("{0:X2} ", x);
        // Each byte is followed by a space, so bytes 0x0A and 0xFF give "0A FF  len=2", with two
        // spaces before len.
        s.Append(" len="+ datas.Length);
        return s.ToString();
    }

    /// <summary>
    /// Parses compact hex the same way DecryptString does, but returns the bytes without decrypting
    /// them.
    /// </summary>
    public byte[] StringToByte(string str) {
        int num = str.Length / 2;
        byte[] temp = new byte[num];
        for (int i = 0; i < num; i++)
        {
            temp[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
        }
        return  temp;
    }

    /// <summary>
    /// 根据密钥加密数据
    /// </summary>
    /// <param name="plainText">string 它表示要加密的数据。</param>
    /// <param name="Key">byte[] 它表示对称算法的密钥。</param>
    /// <param name="IV">byte[] 它表示对称算法的初始化向量。 </param>
    /// <returns>返回加密好的数据。</returns>
    public byte[] EncryptSToB(string plainText, byte[] Key, byte[] IV)
    {
        byte[] encrypted;
        if (string.IsNullOrEmpty(plainText))
            return null;

        // Aes.Create defaults to CBC with PKCS7 padding, so output length is the input rounded up
        // to the next multiple of 16: 5 bytes give 16, and exactly 16 give 32.
        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            aes.IV = IV;

            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

            using (var ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    // StreamWriter encodes as UTF-8. Disposing it closes the CryptoStream, which
                    // writes the final padded block before ms.ToArray reads the buffer.
                    using (StreamWriter sw = new StreamWriter(cs))
                        sw.Write(plainText);
                    encrypted = ms.ToArray();
                }
            }
        }
        return encrypted;
    }

    public byte[] EncryptBToB(byte[] datas, byte[] Key, byte[] IV)
    {
        byte[] encrypted;
        if (datas == null || datas.Length <= 0)
            return null;

        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            aes.IV = IV;

            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            
            using (var memoryStream = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cs.Write(datas, 0, datas.Length);
                    // The final block and its padding are written only here; reading the buffer
                    // before this call would miss that block.
                    cs.FlushFinalBlock();
                    encrypted = memoryStream.ToArray();
                }
            }
        }
        return encrypted;
    }

    /// <summary>
    /// 根据密钥解密数据
    /// </summary>
    /// <param name="cipherText">byte[] 它表示要解密的数据。</param>
    /// <param name="Key">byte[] 它表示对称算法的密钥。</param>
    /// <param name="IV">byte[] 它表示对称算法的初始化向量。 </param>
    /// <returns>返回解密后的数据。</returns>
    public string DecryptSFromB(byte[] cipherText, byte[] Key, byte[] IV)
    {
        if (cipherText == null || cipherText.Length <= 0)
            return string.Empty;
        string sResult = null;

        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            aes.IV = IV;

            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            using (var ms = new MemoryStream(cipherText))
            {
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                {
                    // Decodes the plaintext as UTF-8, matching what EncryptSToB writes.
                    using (StreamReader sr = new StreamReader(cs))
                        sResult = sr.ReadToEnd();
                }
            }
        }


        return sResult;
    }


    public byte[] DecryptSFromB2B(byte[] cipherText, byte[] Key, byte[] IV, PaddingMode pdmode = PaddingMode.PKCS7)
    {
        if (cipherText == null || cipherText.Length <= 0)
            return null;

        byte[] datas = null;
        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            aes.IV = IV;
            aes.Padding = pdmode;

            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            // Decrypted output is never longer than the ciphertext, so one buffer of that size
            // holds it all. Read is looped because a single call may return fewer bytes.
            datas = new byte[cipherText.Length];

            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream cs = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    int count = 0, read;
                    while ((read = cs.Read(datas, count, datas.Length - count)) > 0)
                        count += read;
                    // Trims the unused tail: with PKCS7, 32 cipher bytes from a 20-byte plaintext
                    // end with count 20 and a 20-byte array.
                    Array.Resize(ref datas, count);
                }
            }
        }
        return datas;
    }


    public static byte[] RSAEncrypt(byte[] DataToEncrypt, RSAParameters RSAKeyInfo, bool DoOAEPPadding)
    {
        // A CryptographicException from the import or from Encrypt is caught, its message is
        // written to Console, and null is returned, so callers must check for null.
        try
        {
            byte[] encryptedData;
            using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
            {
                RSA.ImportParameters(RSAKeyInfo);
                // Writes the imported public key as XML to the Unity console on every call.
                Debug.Log(RSA.ToXmlString(false));
                encryptedData = RSA.Encrypt(DataToEncrypt, DoOAEPPadding);
            }
            return encryptedData;
        }
        catch (CryptographicException e)
        {
            Console.WriteLine(e.Message);

            return null;
        }

    }
    public static byte[] RSADecrypt(byte[] DataToDecrypt, RSAParameters RSAKeyInfo, bool DoOAEPPadding)
    {
        try
        {
            byte[] decryptedData;
            using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
            {
                RSA.ImportParameters(RSAKeyInfo);
                // RSAKeyInfo must include the private key members. On failure the full exception
                // text goes to Console and the method returns null.
                decryptedData = RSA.Decrypt(DataToDecrypt, DoOAEPPadding);
            }
            return decryptedData;
        }
        catch (CryptographicException e)
        {
            Console.WriteLine(e.ToString());
            return null;
        }

    }
}
