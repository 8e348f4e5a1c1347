/*
 * Encrypts and decrypts the SDK's request text: UTF-8 bytes pass through a DES transform built by
 * Create, and each cipher byte is written as two hex digits. The default-key helpers route to the
 * keyed pair. Both keyed methods catch every exception and return "", so callers see the same
 * empty string for empty input and for failure.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ltbasesdk
{
    /// <summary>
    /// Network envelope: DES (CBC, PKCS7, the key doubling as IV) over UTF-8 text, written as
    /// upper-case hex so that it passes unchanged through a URL query, a body and a JS string.
    /// </summary>
    public class LTBaseSdkDes
    {
        private const string DefaultKey = "LtBa5e#K";

        public static string LTBASE_Encrypt(string data)
        {
            return LTBASE_EncryptDataKey(data, DefaultKey);
        }

        public static string LTBASE_Decrypt(string data)
        {
            return LTBASE_DecryptDataKey(data, DefaultKey);
        }

        /// <summary>The per-request key, encrypted with the default key.</summary>
        public static string EncryptByDESFromdefKey(string key)
        {
            return LTBASE_EncryptDataKey(key, DefaultKey);
        }

        /// <summary>
        /// Null or empty input returns "" without touching DES.
        /// </summary>
        public static string LTBASE_EncryptDataKey(string data, string key)
        {
            if (string.IsNullOrEmpty(data))
            {
                return "";
            }
            try
            {
                byte[] input = Encoding.UTF8.GetBytes(data);
                using (DES des = Create(key))
                using (ICryptoTransform t = des.CreateEncryptor())
                {
                    // PKCS7 always adds 1 to 8 bytes, so 5 input bytes give 8 output bytes (16 hex
                    // characters) and 8 input bytes give 16 (32 characters).
                    byte[] output = t.TransformFinalBlock(input, 0, input.Length);
                    StringBuilder sb = new StringBuilder(output.Length * 2);
                    foreach (byte b in output)
                    {
                        sb.Append(b.ToString("X2"));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogWarning("LTBaseSdkDes encrypt failed: " + e.Message);
                return "";
            }
        }

        /// <summary>Returns "" for empty or bad text instead of throwing.</summary>
        public static string LTBASE_DecryptDataKey(string data, string key)
        {
            if (string.IsNullOrEmpty(data))
            {
                return "";
            }
            try
            {
                // An odd length drops its last character because Length / 2 truncates; a non-hex
                // pair makes Convert.ToByte throw, which the catch turns into "".
                string hex = data.Trim();
                byte[] input = new byte[hex.Length / 2];
                for (int i = 0; i < input.Length; i++)
                {
                    input[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
                using (DES des = Create(key))
                using (ICryptoTransform t = des.CreateDecryptor())
                {
                    // A byte count that is not a multiple of 8, or bad padding, makes
                    // TransformFinalBlock throw, and the catch returns "".
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(input, 0, input.Length));
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogWarning("LTBaseSdkDes decrypt failed: " + e.Message);
                return "";
            }
        }

        private static DES Create(string key)
        {
            byte[] k = new byte[8];
            // Only the first 8 characters are read; shorter keys leave the remaining bytes zero,
            // and a prefix over 8 UTF-8 bytes makes GetBytes throw, which the callers' catch turns
            // into "".
            Encoding.UTF8.GetBytes(key ?? "", 0, Math.Min(8, (key ?? "").Length), k, 0);
            DES des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            des.Key = k;
            // Key and IV are the same bytes, so the same text with the same key always gives the
            // same hex.
            des.IV = k;
            return des;
        }
    }
}
