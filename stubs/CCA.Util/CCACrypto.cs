// Stand-in for the CCAvenue utility library CCA.Util: decrypts a hex-encoded AES response with a key made from the working key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CCA.Util
{
    public class CCACrypto
    {
        public string Decrypt(string encResp, string workingKey)
        {
            byte[] cipher = new byte[encResp.Length / 2];
            for (int i = 0; i < cipher.Length; i++)
                cipher[i] = Convert.ToByte(encResp.Substring(i * 2, 2), 16);
            using (var md5 = MD5.Create())
            using (var aes = Aes.Create())
            {
                aes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(workingKey));
                aes.IV = new byte[16];
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
