/*
 * Encrypts and decrypts byte arrays, strings and MemoryStreams with AES in CBC mode and PKCS7
 * padding, using the UTF-8 bytes of a key string. Every method builds its provider through
 * GetAesCryptoServiceProviderBase, and every Encrypt output starts with the provider's 16-byte IV
 * followed by the ciphertext; the matching Decrypt reads those 16 bytes back as the IV before
 * decrypting the rest. The string overloads wrap that layout in Base64 and the plaintext in UTF-8.
 * Encrypt lets exceptions reach the caller, while Decrypt hands the input back unchanged when it
 * is too short or decryption fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// 暗号化クラス
    /// </summary>
    public class CryptgraphyAES
    {
        /// <summary>「バッファ」で使用するバッファのサイズ</summary>
        private const Int32 buf_siz = 1024;
        /// <summary>
        /// 暗号化(バイトデータ)
        /// </summary>
        /// <param name="src">暗号化対象のデータ</param>
        /// <param name="key">暗号化キー</param>
        /// <returns>暗号化されたデータ</returns>
        public static Byte[] Encrypt(Byte[] src, string key)
        {
            // null input yields null without the key being used.
            if (src == null) return null;
            try
            {
                // A new provider per call brings a newly generated random IV, so encrypting the
                // same data twice gives different output.
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                using (var inStream = new MemoryStream(src))
                using (var outStream = new MemoryStream())
                {
                    // The IV is written in clear ahead of the ciphertext because Decrypt has no
                    // other source for it.
                    Byte[] IvData = new Byte[aes.IV.Length];
                    aes.IV.CopyTo(IvData, 0);
                    outStream.Write(IvData, 0, IvData.Length);
                    using (var encrypt = aes.CreateEncryptor())
                    using (var cs = new CryptoStream(inStream, encrypt, CryptoStreamMode.Read))
                    {
                        Int32 count = 0;
                        Byte[] buffer = new Byte[buf_siz];

                        // ストリームからの読み取る構成
                        // inStream -> cs -> buffer -> outStream
                        // 1. inStreamの内容を暗号化してArrayを作成
                        // 2. Arrayをbufferに読み取る
                        // 3. bufferをoutStreamに読み取る
                        do
                        {
                            // Reading from the CryptoStream pulls input through the encryptor, and
                            // the final padded block appears only on the last reads, so the loop
                            // runs until Read returns 0. Example: 20 plaintext bytes pad to 32, so
                            // the result holds 16 + 32 = 48 bytes.
                            count = cs.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                outStream.Write(buffer, 0, count);
                            }
                        } while (count > 0);
                        return outStream.ToArray();
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 暗号化(文字列)
        /// </summary>
        /// <param name="src">暗号化対象の文字列</param>
        /// <param name="key">暗号化キー</param>
        /// <returns>暗号化された文字列</returns>
        public static String Encrypt(String src, string key)
        {
            if (src == null) return null;
            try
            {
                // Same layout as the byte overload, applied to the UTF-8 bytes of src.
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                using (var inStream = new MemoryStream(Encoding.UTF8.GetBytes(src)))
                using (var outStream = new MemoryStream())
                {
                    Byte[] IvData = new Byte[aes.IV.Length];
                    aes.IV.CopyTo(IvData, 0);
                    outStream.Write(IvData, 0, IvData.Length);
                    using (var encrypt = aes.CreateEncryptor())
                    using (var cs = new CryptoStream(inStream, encrypt, CryptoStreamMode.Read))
                    {
                        Int32 count = 0;
                        Byte[] buffer = new Byte[buf_siz];

                        // ストリームからの読み取る構成
                        // inStream -> cs -> buffer -> outStream
                        // 1. inStreamの内容を暗号化してArrayを作成
                        // 2. Arrayをbufferに読み取る
                        // 3. bufferをoutStreamに読み取る
                        do
                        {
                            count = cs.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                outStream.Write(buffer, 0, count);
                            }
                        } while (count > 0);
                        // Base64 of IV plus ciphertext; the 48-byte example becomes 64 characters.
                        return Convert.ToBase64String(outStream.ToArray());
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 暗号化(ストリーム)
        /// </summary>
        /// <param name="src">暗号化対象のストリーム</param>
        /// <param name="key">暗号化キー</param>
        /// <returns>暗号化されたストリーム</returns>
        public static MemoryStream Encrypt(MemoryStream src, string key)
        {
            if (src == null) return null;
            try
            {
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                {
                    // Rewinds src so the whole stream is encrypted wherever the caller left its
                    // position.
                    src.Position = 0;
                    MemoryStream outStream = new MemoryStream();
                    // src is wrapped by cs, and disposing cs at the end of its using block also
                    // disposes src, so the caller cannot read src after this call.
                    MemoryStream inStream = src;
                    outStream.Write(aes.IV, 0, aes.IV.Length);
                    using (var encrypt = aes.CreateEncryptor())
                    using (var cs = new CryptoStream(inStream, encrypt, CryptoStreamMode.Read))
                    {
                        Byte[] buffer = new Byte[buf_siz];
                        Int32 count = 0;

                        // ストリームからの読み取る構成
                        // inStream -> cs -> buffer -> outStream
                        // 1. inStreamの内容を暗号化してArrayを作成
                        // 2. Arrayをbufferに読み取る
                        // 3. bufferをoutStreamに読み取る
                        do
                        {
                            count = cs.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                outStream.Write(buffer, 0, count);
                            }
                        } while (count > 0);
                    }
                    // The returned stream is left positioned after its last written byte, so a
                    // reader must set Position to 0 first.
                    return outStream;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 複合化(バイトデータ)
        /// </summary>
        /// <param name="src">複合化対象のデータ</param>
        /// <param name="key">複合化キー</param>
        /// <returns>複合化されたデータ</returns>
        public static Byte[] Decrypt(Byte[] src, string key)
        {
            if (src == null) return null;
            try
            {
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                using (var inStream = new MemoryStream(src))
                {
                    // Input of 16 bytes or fewer has no ciphertext after the IV, so it is returned
                    // as is; the same array object comes back, not a copy.
                    if (inStream.Length <= aes.IV.Length)
                        return src;
                    //ストリームから復号化用のIV値を取得する
                    Byte[] IvData = new Byte[aes.IV.Length];
                    // The length check above guarantees more than 16 bytes, so this read fills the
                    // whole IV buffer.
                    inStream.Read(IvData, 0, IvData.Length);
                    // Replaces the IV generated for this provider; this must happen before
                    // CreateDecryptor, which takes the IV in force when it is created.
                    aes.IV = IvData;
                    using (var outStream = new MemoryStream())
                    using (var decrypt = aes.CreateDecryptor())
                    using (var cs = new CryptoStream(inStream, decrypt, CryptoStreamMode.Read))
                    {
                        Byte[] buffer = new Byte[buf_siz];
                        Int32 count = 0;

                        // ストリームからの読み取る構成
                        // inStream -> cs -> buffer -> outStream
                        // 1. inStreamの内容を復号化してArrayを作成
                        // 2. 復号化したArrayをbufferに読み取る
                        // 3. bufferをoutStreamに読み取る
                        do
                        {
                            // A wrong key or damaged data typically surfaces as a padding error on
                            // the final read and lands in the catch below.
                            count = cs.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                outStream.Write(buffer, 0, count);
                            }
                        } while (count > 0);
                        // Example: the 48-byte array from Encrypt gives back the original 20
                        // bytes.
                        return outStream.ToArray();
                    }
                }
            }
            catch
            {
                // Any failure, including a wrong key or input that was never encrypted, returns
                // the original array, so a caller cannot tell a failed decryption from data that
                // was plaintext already.
                return src;
            }
        }
        /// <summary>
        /// 複合化(文字列)
        /// </summary>
        /// <param name="src">複合化対象の文字列</param>
        /// <param name="key">複合化キー</param>
        /// <returns>複合化された文字列</returns>
        public static String Decrypt(String src, string key)
        {
            if (src == null) return null;
            try
            {
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                using (var inStream = new MemoryStream(Convert.FromBase64String(src)))
                {
                    // Length is measured after Base64 decoding, so a 24-character string (16
                    // bytes) is returned unchanged; a string that is not valid Base64 throws and
                    // also comes back unchanged through the catch.
                    if (inStream.Length <= aes.IV.Length)
                        return src;
                    //ストリームから復号化用のIV値を取得する
                    Byte[] IvData = new Byte[aes.IV.Length];
                    inStream.Read(IvData, 0, IvData.Length);
                    aes.IV = IvData;
                    using (var decrypt = aes.CreateDecryptor())
                    using (var cs = new CryptoStream(inStream, decrypt, CryptoStreamMode.Read))
                    using (var sr = new StreamReader(cs))
                    {
                        // ストリームからの読み取る構成
                        // inStream -> cs -> sr -> outStream
                        // 1. inStreamの内容を複合化してArrayを作成
                        // 2. 複合化したArrayをbufferに読み取る
                        // 3. srの内容を取り出す
                        return (sr.ReadToEnd());
                    }
                }
            }
            catch
            {
                // Returns the input string itself, so plain text passed here comes back as is.
                return src;
            }
        }
        /// <summary>
        /// 復号化(ストリーム)
        /// </summary>
        /// <param name="src">複合化対象のストリーム</param>
        /// <param name="key">複合化キー</param>
        /// <returns>複合化されたストリーム</returns>
        public static MemoryStream Decrypt(MemoryStream src, string key)
        {
            if (src == null) return null;
            try
            {
                using (var aes = GetAesCryptoServiceProviderBase(Encoding.UTF8.GetBytes(key)))
                {
                    // Rewinds src because both the length check and the IV read must start from
                    // the beginning.
                    src.Position = 0;
                    // Here the caller's own stream object is returned, positioned at 0, while the
                    // catch below returns a copy.
                    if (src.Length <= aes.IV.Length)
                        return src;
                    //ストリームから復号化用のIV値を取得する
                    Byte[] IvData = new Byte[aes.IV.Length];
                    src.Read(IvData, 0, IvData.Length);
                    aes.IV = IvData;
                    using (var decrypt = aes.CreateDecryptor())
                    using (var cs = new CryptoStream(src, decrypt, CryptoStreamMode.Read))
                    {
                        MemoryStream outStream = new MemoryStream();
                        Byte[] buffer = new Byte[buf_siz];
                        Int32 count = 0;

                        // ストリームからの読み取る構成
                        // inStream -> cs -> buffer -> outStream
                        // 1. inStreamの内容を復号化してArrayを作成
                        // 2. 復号化したArrayをbufferに読み取る
                        // 3. bufferをoutStreamに読み取る
                        do
                        {
                            count = cs.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                outStream.Write(buffer, 0, count);
                            }
                        } while (count > 0);
                        // Positioned after its last byte, like the encrypting overload's result;
                        // set Position to 0 before reading.
                        return outStream;
                    }
                }
            }
            catch
            {
                // ToArray still works after the CryptoStream has disposed src, so this copy holds
                // src's whole contents.
                return new MemoryStream(src.ToArray());
            }
        }
        /// <summary>
        /// Key is set after KeySize, so the key's own length decides the AES variant: its UTF-8
        /// bytes must number 16, 24 or 32, giving AES-128, 192 or 256, and any other length makes
        /// the Key setter throw a CryptographicException, which Encrypt passes on and Decrypt turns
        /// into returning its input.
        /// </summary>
        private static AesCryptoServiceProvider GetAesCryptoServiceProviderBase(byte[] key)
        {
            return new AesCryptoServiceProvider()
            {
                BlockSize = 128,                    //規格値128[bit]
                KeySize = 256,                      //規格値256[bit] AES-128(KeySize = 128)
                Mode = CipherMode.CBC,              //CBC
                Padding = PaddingMode.PKCS7,        //PKCS7パディング
                // キー
                Key = key
            };
        }
    }
}
