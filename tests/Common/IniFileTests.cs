/*
 * Round-trips settings through IniFile on a fresh temporary path per test: typed values written by
 * one instance and read by another, a key rewritten under different letter case, and a boolean in
 * a hand-edited file.
 */
using System.IO;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    [TestFixture]
    public class IniFileTests
    {
        string m_path;

        [SetUp]
        public void SetUp() => m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");

        [TearDown]
        public void TearDown() { if (File.Exists(m_path)) File.Delete(m_path); }

        [Test]
        public void ValueWrittenIsReadBackFromTheFile()
        {
            // The writing instance is disposed before the reading one opens, so the values are
            // read by an instance that did not write them.
            using (var ini = new IniFile(m_path))
            {
                ini.WriteString("Settings", "Model", "efdc.inp");
                ini.WriteDouble("Settings", "Scale", 2.5);
            }
            using (var ini = new IniFile(m_path))
            {
                Assert.That(ini.ReadString("Settings", "Model", ""), Is.EqualTo("efdc.inp"));
                Assert.That(ini.ReadDouble("Settings", "Scale", 0), Is.EqualTo(2.5));
                // A key that was never written returns the default passed in.
                Assert.That(ini.ReadString("Settings", "Missing", "default"), Is.EqualTo("default"));
            }
        }

        [Test]
        public void RewritingAKeyReplacesItAndKeysAreCaseInsensitive()
        {
            var ini = new IniFile(m_path);
            ini.WriteString("Settings", "Model", "a");
            ini.WriteString("settings", "MODEL", "b");
            Assert.That(new IniFile(m_path).ReadString("Settings", "Model", ""), Is.EqualTo("b"));
            // Splitting on '=' gives two parts only when the file holds a single '=', so the
            // second write replaced the key rather than adding a line beside it.
            Assert.That(File.ReadAllText(m_path).Split('=').Length, Is.EqualTo(2));
        }

        // A hand-edited settings file with a space after the equals sign reads its true values as true.
        [Test]
        public void ATrueValueAfterASpaceReadsAsTrue()
        {
            File.WriteAllText(m_path, "[Grid]\nShowGrid= True\n");
            Assert.That(new IniFile(m_path).ReadBoolean("Grid", "ShowGrid", false), Is.True);
        }
    }
}
