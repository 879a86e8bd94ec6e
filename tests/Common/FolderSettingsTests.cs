using System.IO;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The plot windows remember the folder of an exported image or a saved layout per model and
    // group (FolderSettings.SetPlotWorkingFolderByGroup) and the layout dialogs open there
    // (GetPlotWorkingFolderByGroup).
    [TestFixture]
    public class FolderSettingsTests
    {
        [Test]
        public void PlotFolderSetIsReadBack()
        {
            string local = AppSettings.AppDataLocal, pub = AppSettings.UserPublicFolder;
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                AppSettings.AppDataLocal = AppSettings.UserPublicFolder = folder;
                FolderSettings.SetPlotWorkingFolderByGroup("m1", 4, "/data/plots/Project.eep");

                Assert.That(FolderSettings.GetPlotWorkingFolderByGroup("m1", 4), Is.EqualTo("/data/plots/Project.eep"));
            }
            finally
            {
                FolderSettings.WorkingFolderByGroup.Remove("m1_4");
                AppSettings.AppDataLocal = local;
                AppSettings.UserPublicFolder = pub;
                Directory.Delete(folder, true);
            }
        }
    }
}
