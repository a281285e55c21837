// Stand-in for Telvibex.Common.Cryptography.StringEncryptor. The real class takes its AES key from
// the native library behind FnWrapper (FN.Dll.dll), which is not here. This stand-in has no key and
// decrypts nothing: every licence file and every encrypted setting reads as invalid, so the program
// runs as the demo version. It holds no key and no rule that lets any text pass.
using System.Security.Cryptography;

namespace Telvibex.Common.Cryptography
{
    public class StringEncryptor
    {
        private static readonly StringEncryptor _instance = new StringEncryptor();

        private StringEncryptor()
        {
        }

        public static StringEncryptor Instance => _instance;

        /// <summary>
        /// Takes the key material; here it is not kept, since nothing is ever decrypted.
        /// </summary>
        public void Init(byte[] key)
        {
        }

        public string DecryptStringFromString_Aes(string encryptedText)
        {
            throw new CryptographicException("No key: the encryption library is not available.");
        }

        /// <summary>
        /// The checksum rule lives in the missing library: no text passes it here.
        /// </summary>
        public static bool CheckEasyCheckSum(string text) => false;
    }
}
