using System.IO;
using NUnit.Framework;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using PelriRio;

namespace EVRALIX.Tests.Licensing
{
    /// <summary>
    /// The program's licence check (ActLicense, as frmMain calls it) with the stand-ins: a stored
    /// licence file not signed by the product's key, and a licence server that is not there.
    /// </summary>
    [TestFixture]
    public class ActLicenseTests
    {
        [Test]
        public void StoredLicenceAndServerLookupLeaveTheProductNotActivated()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lic");
            var signer = new Ed25519PrivateKeyParameters(new SecureRandom());
            File.WriteAllText(path, LicenseFileTests.MakeLicenseFile(signer, "TEST-KEY-0001", LicenseFileTests.ActivePayload));
            try
            {
                var license = new ActLicense("EEMS", "12", "3");
                LicInfo.ActivationID = "TEST-KEY-0001";
                LicInfo.LicenseFile = path;
                Assert.That(license.CheckoutLicenseFile(), Is.False);
                Assert.That(LicInfo.IsActivated, Is.False);

                LicInfo.LicenseFile = path + ".missing";
                Assert.That(license.CheckoutLicenseFile(), Is.False);

                Assert.That(license.GetLicenseInfoAsync("TEST-KEY-0001", quiet: true).GetAwaiter().GetResult(), Is.False);
                Assert.That(LicInfo.IsActivated, Is.False);
            }
            finally { File.Delete(path); }
        }
    }
}
