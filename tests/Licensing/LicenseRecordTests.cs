/*
 * Checks that LicInfo's static fields come back from an ini file written by WriteIniFile and read
 * by ReadIniFile, and that ReadIniFile reports Tampered and empties Policy and ExpirationDate when
 * the written FeatureName line is changed afterwards. Each test writes to its own random temp
 * path. TearDown resets the key, policy and expiry because LicInfo's state is static and would
 * otherwise leak into the next test.
 */
using System;
using System.IO;
using NUnit.Framework;
using PelriRio;

namespace EVRALIX.Tests.Licensing
{
    /// <summary>
    /// The stored license record (PelriRio.LicInfo) and its integrity seal.
    /// </summary>
    [TestFixture]
    public class LicenseRecordTests
    {
        string m_path;

        [SetUp]
        public void SetUp() => m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");

        [TearDown]
        public void TearDown()
        {
            if (File.Exists(m_path)) File.Delete(m_path);
            LicInfo.IntegrityKey = string.Empty;
            LicInfo.Policy = string.Empty;
            LicInfo.ExpirationDate = 0;
        }

        [Test]
        public void RecordWhosePolicyWasEditedLosesPolicyAndExpiry()
        {
            LicInfo.IntegrityKey = "fingerprint";
            LicInfo.Policy = LicSetting.PolicySubscription;
            LicInfo.ExpirationDate = new DateTime(2030, 1, 1).ToOADate();
            LicInfo.WriteIniFile(m_path);
            // Swaps the subscription policy for the perpetual one in the written text and writes
            // nothing else, so the record no longer matches the seal written with it.
            File.WriteAllText(m_path, File.ReadAllText(m_path).Replace("FeatureName=" + LicSetting.PolicySubscription, "FeatureName=" + LicSetting.PolicyPerpetual));

            Assert.That(LicInfo.ReadIniFile(m_path), Is.EqualTo(LicenseRecordTrust.Tampered));
            Assert.That(LicInfo.Policy, Is.Empty);
            Assert.That(LicInfo.ExpirationDate, Is.EqualTo(0));
        }

        [Test]
        public void GridFieldsAreKeptInTheSameRecord()
        {
            LicInfo.IntegrityKey = "fingerprint";
            LicInfo.FeatFNO = FNO.EEMS_FeatRENTAL;
            LicInfo.IsDongle = true;
            LicInfo.FulfillmentID = "FID-1";
            LicInfo.WriteIniFile(m_path);
            // Clearing these in memory after writing means the asserts below can only pass if the
            // values were read back from the file.
            LicInfo.IsDongle = false;
            LicInfo.FulfillmentID = string.Empty;

            Assert.That(LicInfo.ReadIniFile(m_path), Is.EqualTo(LicenseRecordTrust.Trusted));
            // The value set through FeatFNO before writing is what Policy reads back.
            Assert.That(LicInfo.Policy, Is.EqualTo(FNO.EEMS_FeatRENTAL));
            Assert.That(LicInfo.IsDongle, Is.True);
            Assert.That(LicInfo.FulfillmentID, Is.EqualTo("FID-1"));
        }
    }
}
