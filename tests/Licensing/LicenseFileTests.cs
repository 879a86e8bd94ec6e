/*
 * Tests KeygenWrapper.LoadLicense_Ed25519 against licence files made here with a fresh Ed25519 key
 * for each test. MakeLicenseFile encrypts the JSON payload with AES-GCM under the SHA-256 of the
 * licence key and signs the encrypted part. It then wraps the JSON in a base64 block between BEGIN
 * and END lines. A file loads only when the wrapper's PublicKeyHex is the test key, the signature
 * matches and the licence key decrypts the payload.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using KeyLib;
using NUnit.Framework;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;

namespace EVRALIX.Tests.Licensing
{
    /// <summary>
    /// The signed licence file check of KeyLib.KeygenWrapper (Ed25519 signature, then AES-GCM
    /// payload). The files are signed with a key made here, never with the product's.
    /// </summary>
    [TestFixture]
    public class LicenseFileTests
    {
        const string LicenseKey = "TEST-KEY-0001";
        /// <summary>
        /// Temp path for this test's licence file, new for each test and deleted in TearDown.
        /// </summary>
        string m_path;
        Ed25519PrivateKeyParameters m_signer;

        [SetUp]
        public void SetUp()
        {
            m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lic");
            // A new signing key each test, so no key is shared between tests.
            m_signer = new Ed25519PrivateKeyParameters(new SecureRandom());
        }

        [TearDown]
        public void TearDown() { if (File.Exists(m_path)) File.Delete(m_path); }

        /// <summary>
        /// The raw public key as hex with the dashes removed, the form PublicKeyHex is given.
        /// </summary>
        string TestPublicKeyHex => BitConverter.ToString(m_signer.GeneratePublicKey().GetEncoded()).Replace("-", "");

        /// <summary>A licence file as the licensing server writes it, signed with the test key.</summary>
        internal static string MakeLicenseFile(Ed25519PrivateKeyParameters signer, string licenseKey, string payload, bool tamper = false)
        {
            byte[] key;
            // The AES key is the 32-byte SHA-256 of the licence key, so a different licence key
            // gives a different AES key and the decrypt fails.
            using (var sha = SHA256.Create()) key = sha.ComputeHash(Encoding.UTF8.GetBytes(licenseKey));
            // A 12-byte random nonce, used with a 128-bit tag.
            var nonce = new byte[12];
            new SecureRandom().NextBytes(nonce);
            var gcm = new GcmBlockCipher(new AesEngine());
            gcm.Init(true, new AeadParameters(new KeyParameter(key), 128, nonce));
            var plain = Encoding.UTF8.GetBytes(payload);
            var sealedText = new byte[gcm.GetOutputSize(plain.Length)];
            // GCM output is the ciphertext followed by the 16-byte tag; the two are split at
            // plain.Length and encoded separately.
            gcm.DoFinal(sealedText, gcm.ProcessBytes(plain, 0, plain.Length, sealedText, 0));
            var ciphertext = new byte[plain.Length];
            var tag = new byte[16];
            Array.Copy(sealedText, ciphertext, plain.Length);
            Array.Copy(sealedText, plain.Length, tag, 0, 16);
            // enc is the ciphertext, nonce and tag in base64, joined with dots.
            string enc = Convert.ToBase64String(ciphertext) + "." + Convert.ToBase64String(nonce) + "." + Convert.ToBase64String(tag);

            var ed = new Ed25519Signer();
            ed.Init(true, signer);
            // The signature covers "license/" plus enc, not the outer JSON.
            var message = Encoding.UTF8.GetBytes("license/" + enc);
            ed.BlockUpdate(message, 0, message.Length);
            string sig = Convert.ToBase64String(ed.GenerateSignature());
            // Tampering replaces the ciphertext after signing and keeps the nonce and tag, so the
            // signature no longer matches enc.
            if (tamper) enc = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"data\":{}}")) + enc.Substring(enc.IndexOf('.'));

            string json = "{\"enc\":\"" + enc + "\",\"sig\":\"" + sig + "\",\"alg\":\"aes-256-gcm+ed25519\"}";
            // The JSON is base64-encoded between the BEGIN and END lines, each line ending in \n.
            return "-----BEGIN LICENSE FILE-----\n" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) + "\n-----END LICENSE FILE-----\n";
        }

        internal const string ActivePayload =
            "{\"data\":{\"type\":\"licenses\",\"attributes\":{\"key\":\"" + LicenseKey + "\",\"status\":\"ACTIVE\",\"expiry\":\"2099-01-01T00:00:00Z\"}},\"meta\":{\"expiry\":\"2099-01-01T00:00:00Z\"}}";

        /// <summary>
        /// Each wrapper gets its own handler, and every test disposes its wrapper.
        /// </summary>
        static KeygenWrapper NewWrapper() => new KeygenWrapper(new HttpClientHandler());

        [Test]
        public void FileSignedByAnotherKeyThanTheProductsIsRejected()
        {
            File.WriteAllText(m_path, MakeLicenseFile(m_signer, LicenseKey, ActivePayload));
            using (var wrapper = NewWrapper())
            {
                // No PublicKeyHex is set, so a file signed with the test key must come back null.
                Assert.That(wrapper.LoadLicense_Ed25519(LicenseKey, m_path), Is.Null);
            }
        }

        [Test]
        public void FileSignedByThePublicKeyInUseIsDecryptedToItsLicense()
        {
            File.WriteAllText(m_path, MakeLicenseFile(m_signer, LicenseKey, ActivePayload));
            using (var wrapper = NewWrapper())
            {
                wrapper.PublicKeyHex = TestPublicKeyHex;
                // The out overload also returns the meta block.
                var license = wrapper.LoadLicense_Ed25519(LicenseKey, m_path, out var meta);
                Assert.That(license?.key, Is.EqualTo(LicenseKey));
                Assert.That(license.status, Is.EqualTo("ACTIVE"));
                Assert.That(meta?.expiry?.Year, Is.EqualTo(2099));
            }
        }

        [Test]
        public void AlteredPayloadOrWrongLicenseKeyIsRejected()
        {
            using (var wrapper = NewWrapper())
            {
                wrapper.PublicKeyHex = TestPublicKeyHex;
                File.WriteAllText(m_path, MakeLicenseFile(m_signer, LicenseKey, ActivePayload, tamper: true));
                // The tampered file is signed with the right key, but its enc no longer matches
                // the signature.
                Assert.That(wrapper.LoadLicense_Ed25519(LicenseKey, m_path), Is.Null);

                File.WriteAllText(m_path, MakeLicenseFile(m_signer, LicenseKey, ActivePayload));
                // The same valid file with a different licence key gives a different AES key, so
                // the load must return null.
                Assert.That(wrapper.LoadLicense_Ed25519("OTHER-KEY-0002", m_path), Is.Null);
            }
        }
    }
}
