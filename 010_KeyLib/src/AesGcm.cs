// Stand-in for System.Security.Cryptography.AesGcm as KeygenWrapper uses it: Mono's AesGcm has
// no (key, tagSizeInBytes) constructor and its Decrypt throws PlatformNotSupportedException.
// Hands the AES-GCM work on to BouncyCastle.
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace KeyLib
{
    internal sealed class AesGcm : IDisposable
    {
        private readonly byte[] _key;
        private readonly int _tagSizeInBytes;

        public AesGcm(byte[] key, int tagSizeInBytes)
        {
            _key = key;
            _tagSizeInBytes = tagSizeInBytes;
        }

        /// <summary>
        /// Decrypts ciphertext into plaintext (same length). A wrong key, nonce or tag, or a tag of
        /// another size than the one given to the constructor, throws CryptographicException.
        /// </summary>
        public void Decrypt(byte[] nonce, byte[] ciphertext, byte[] tag, byte[] plaintext)
        {
            if (tag.Length != _tagSizeInBytes)
                throw new CryptographicException("The tag size does not match.");
            var gcm = new GcmBlockCipher(new AesEngine());
            gcm.Init(false, new AeadParameters(new KeyParameter(_key), tag.Length * 8, nonce));
            var input = ciphertext.Concat(tag).ToArray();
            var output = new byte[gcm.GetOutputSize(input.Length)];
            try
            {
                int written = gcm.ProcessBytes(input, 0, input.Length, output, 0);
                gcm.DoFinal(output, written);
            }
            catch (InvalidCipherTextException ex)
            {
                throw new CryptographicException(ex.Message, ex);
            }
            Array.Copy(output, plaintext, plaintext.Length);
        }

        public void Dispose() { }
    }
}
