// Stand-in for NSec.Cryptography, which the registry serves only for .NET 8 and later. Only the
// members 010 KeygenWrapper.cs calls (licence file signature check): PublicKey.Import,
// SignatureAlgorithm.Ed25519.Verify and KeyBlobFormat.RawPublicKey. The Ed25519 work is handed
// on to BouncyCastle.Cryptography.
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace NSec.Cryptography
{
    /// <summary>How a key is written as bytes.</summary>
    public enum KeyBlobFormat
    {
        /// <summary>The 32 bytes of an Ed25519 public key.</summary>
        RawPublicKey,
    }

    /// <summary>A public key of a signature algorithm.</summary>
    public sealed class PublicKey
    {
        PublicKey(SignatureAlgorithm algorithm, Ed25519PublicKeyParameters key)
        {
            Algorithm = algorithm;
            Key = key;
        }

        public SignatureAlgorithm Algorithm { get; }

        internal Ed25519PublicKeyParameters Key { get; }

        /// <summary>Reads a public key; FormatException when the bytes are not one.</summary>
        public static PublicKey Import(SignatureAlgorithm algorithm, byte[] blob, KeyBlobFormat format)
        {
            if (algorithm == null)
                throw new ArgumentNullException(nameof(algorithm));
            if (blob == null)
                throw new ArgumentNullException(nameof(blob));
            if (format != KeyBlobFormat.RawPublicKey || blob.Length != Ed25519PublicKeyParameters.KeySize)
                throw new FormatException("The key blob is not a raw Ed25519 public key.");
            return new PublicKey(algorithm, new Ed25519PublicKeyParameters(blob, 0));
        }
    }

    /// <summary>Signature algorithms: Ed25519 only.</summary>
    public class SignatureAlgorithm
    {
        SignatureAlgorithm()
        {
        }

        public static SignatureAlgorithm Ed25519 { get; } = new SignatureAlgorithm();

        /// <summary>Whether signature is a valid Ed25519 signature of data under publicKey.</summary>
        public bool Verify(PublicKey publicKey, byte[] data, byte[] signature)
        {
            if (publicKey == null)
                throw new ArgumentNullException(nameof(publicKey));
            if (publicKey.Algorithm != this)
                throw new ArgumentException("The key belongs to another algorithm.", nameof(publicKey));
            if (data == null || signature == null || signature.Length != Ed25519PrivateKeyParameters.SignatureSize)
                return false;
            var verifier = new Ed25519Signer();
            verifier.Init(false, publicKey.Key);
            verifier.BlockUpdate(data, 0, data.Length);
            return verifier.VerifySignature(signature);
        }
    }
}
