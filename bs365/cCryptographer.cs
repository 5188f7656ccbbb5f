// bs365 string encryption: AES with a key derived by Rfc2898DeriveBytes; the salt and IV travel with the text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace bs365
{
    public class cCryptographer
    {
        /// <summary>
        /// Every key is derived from this passphrase and the salt stored in the text; changing
        /// either constant makes earlier ciphertext impossible to decrypt.
        /// </summary>
        private const string strPassPhrase = "bs365.cCryptographer";
        private const int intIterations = 10000;

        public string Encrypt(string strText)
        {
            // Null or empty text is returned unchanged, not encrypted.
            if (string.IsNullOrEmpty(strText)) return strText;
            byte[] bytSalt = new byte[16];
            using (RandomNumberGenerator objRng = RandomNumberGenerator.Create()) objRng.GetBytes(bytSalt);
            using (Aes objAes = CreateAes(bytSalt))
            using (MemoryStream objStream = new MemoryStream())
            {
                // A fresh salt and IV on each call make the same text encrypt differently each
                // time. The output is 16 salt bytes, then the 16-byte IV, then the ciphertext, all
                // in Base64.
                objAes.GenerateIV();
                objStream.Write(bytSalt, 0, bytSalt.Length);
                objStream.Write(objAes.IV, 0, objAes.IV.Length);
                using (CryptoStream objCrypto = new CryptoStream(objStream, objAes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] bytText = Encoding.UTF8.GetBytes(strText);
                    objCrypto.Write(bytText, 0, bytText.Length);
                }
                return Convert.ToBase64String(objStream.ToArray());
            }
        }

        public string Decrypt(string strText)
        {
            if (string.IsNullOrEmpty(strText)) return strText;
            // Reverses Encrypt's layout, so the input must be Base64 of at least 32 bytes, or the
            // copies and stream setup throw.
            byte[] bytData = Convert.FromBase64String(strText);
            byte[] bytSalt = new byte[16];
            byte[] bytIV = new byte[16];
            Array.Copy(bytData, 0, bytSalt, 0, 16);
            Array.Copy(bytData, 16, bytIV, 0, 16);
            using (Aes objAes = CreateAes(bytSalt))
            using (MemoryStream objStream = new MemoryStream(bytData, 32, bytData.Length - 32))
            using (CryptoStream objCrypto = new CryptoStream(objStream, objAes.CreateDecryptor(objAes.Key, bytIV), CryptoStreamMode.Read))
            using (StreamReader objReader = new StreamReader(objCrypto, Encoding.UTF8))
            {
                return objReader.ReadToEnd();
            }
        }

        private static Aes CreateAes(byte[] bytSalt)
        {
            Aes objAes = Aes.Create();
            using (Rfc2898DeriveBytes objKey = new Rfc2898DeriveBytes(strPassPhrase, bytSalt, intIterations))
            {
                // Rfc2898DeriveBytes is PBKDF2, and 32 bytes give an AES-256 key. The caller owns
                // and disposes the returned Aes.
                objAes.Key = objKey.GetBytes(32);
            }
            return objAes;
        }
    }
}
