// Stand-in for the in-house StringEncryptor (Telvibex.Common.Cryptography): its key comes from the
// native library behind FnWrapper, which is not here. It decrypts nothing, so every encrypted text
// (e.g. a licence file) reads as invalid; only the members the program calls.
namespace Telvibex.Common.Cryptography
{
    public class StringEncryptor
    {
        private static readonly StringEncryptor _instance = new StringEncryptor();

        private byte[] _key;

        public static StringEncryptor Instance => _instance;

        /// <summary>
        /// Without the decrypted text no checksum can be confirmed.
        /// </summary>
        public static bool CheckEasyCheckSum(string decryptedText)
        {
            return false;
        }

        /// <summary>
        /// Returns null: there is no key to decrypt with.
        /// </summary>
        public string DecryptStringFromString_Aes(string encryptedText)
        {
            return null;
        }

        public void Init(byte[] key)
        {
            _key = key;
        }
    }
}
