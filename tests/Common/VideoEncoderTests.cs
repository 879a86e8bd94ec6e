using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    /// <summary>
    /// VideoSetting's encoding step (its ffmpeg arguments and its run of the encoder) with the
    /// encoder the build puts beside the program, Mp4ffmpeg/ffmpeg.exe, on frames written where the
    /// animations write them. (VideoSetting looks for the encoder beside the running executable,
    /// which under the test runner is the runner.)
    /// </summary>
    [TestFixture]
    public class VideoEncoderTests
    {
        static object Call(VideoSetting settings, string method, params object[] args) =>
            typeof(VideoSetting).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(settings, args);

        [Test]
        public void TheDefaultMp4NameIsWrittenInsideAnimations()
        {
            string work = Path.Combine(Path.GetTempPath(), "ee-video-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                string frames = FolderEE.CreateFramesFolder(work);
                for (int i = 0; i < 3; i++)
                    using (var bmp = new Bitmap(64, 48))
                    {
                        using (var g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(80 * i, 40, 200 - 80 * i));
                        bmp.Save(Path.Combine(frames, "frame" + (i + 1).ToString("D4") + ".png"));
                    }
                // The 2DH animation's default name, with MP4 chosen.
                var settings = new VideoSetting { FileName = Path.Combine(FolderEE.CheckFolder(work, "#animations\\", true), "2DH_" + CommonLib.MP4FileExtension) };
                string ffmpeg = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "Mp4ffmpeg/ffmpeg.exe");

                bool made = (bool)Call(settings, "ExecuteFfmpegProcess", ffmpeg, (string)Call(settings, "BuildFfmpegArguments", frames));

                string video = Path.Combine(work, "#animations", "2DH_.mp4");
                Assert.That(made && File.Exists(video), Is.True, string.Join(", ", Directory.GetFileSystemEntries(work, "*", SearchOption.AllDirectories)));
                var probe = Process.Start(new ProcessStartInfo(ffmpeg, "-v error -i \"" + video + "\" -f null -") { UseShellExecute = false, RedirectStandardError = true });
                string errors = probe.StandardError.ReadToEnd();
                probe.WaitForExit();
                Assert.That(probe.ExitCode, Is.EqualTo(0), errors);

                // A second video under the same name (a second flight over one path file) replaces
                // the first: its first frame is the new frames' first.
                using (var bmp = new Bitmap(64, 48))
                {
                    using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
                    bmp.Save(Path.Combine(frames, "frame0001.png"));
                }
                made = (bool)Call(settings, "ExecuteFfmpegProcess", ffmpeg, (string)Call(settings, "BuildFfmpegArguments", frames));
                string first = Path.Combine(work, "first.png");
                Process.Start(new ProcessStartInfo(ffmpeg, "-v error -i \"" + video + "\" -frames:v 1 \"" + first + "\"") { UseShellExecute = false }).WaitForExit();
                using (var frame = new Bitmap(first))
                    Assert.That(made && frame.GetPixel(32, 24).B > 240 && frame.GetPixel(32, 24).R > 240, Is.True, frame.GetPixel(32, 24).ToString());
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }
    }
}
