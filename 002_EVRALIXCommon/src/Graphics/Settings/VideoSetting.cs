using EVRALIX.Common.SystemHelpers;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms.Design;
namespace EVRALIX.Common.Graphics.Settings
{
    /// <summary>
    /// VideoSetting adds frame rate, time range, skip and encoder values to the image settings. The
    /// extension of FileName chooses the container and the argument set passed to ffmpeg.
    /// </summary>
    public class VideoSetting : ImageSettings
    {
        /// <summary>
        /// Passed to ffmpeg as the input -framerate. The default of 2 shows each frame image for
        /// half a second of video.
        /// </summary>
        [Category("Video Settings")]
        [DisplayName("Frame Rate")]
        [Description("Frames per second.")]
        [PropertyOrder(1)]
        public int FrameRate { get; set; } = 2;

        [Category("Video Settings")]
        [DisplayName("Compressed")]
        [Description("Enable or disable compression.")]
        [PropertyOrder(2)]
        public bool Compressed { get; set; } = true;

        /// <summary>
        /// StartTime and EndTime are hidden from the grid but are still saved and read with the
        /// other settings.
        /// </summary>
        [Browsable(false)]
        [Category("Time Settings")]
        [DisplayName("Start Time")]
        [Description("Start time in seconds.")]
        [PropertyOrder(1)]
        public double StartTime { get; set; }

        [Browsable(false)]
        [Category("Time Settings")]
        [DisplayName("End Time")]
        [Description("End time in seconds.")]
        [PropertyOrder(2)]
        public double EndTime { get; set; }

        /// <summary>
        /// Stored and persisted with a default of 1. Nothing in this class applies it to the frame
        /// images.
        /// </summary>
        [Category("Time Settings")]
        [DisplayName("Time Skip")]
        [Description("Number of time steps to skip between frames.")]
        [PropertyOrder(3)]
        public int TimeSkip { get; set; } = 1;

        /// <summary>
        /// Given in kbps and used only for .mp4. 5000 becomes "-b:v 5000k"; zero or a negative
        /// value leaves the option out.
        /// </summary>
        [Category("Encoding")]
        [DisplayName("Bitrate")]
        [Description("Set the video bitrate in kbps to maintain video quality. " +
            "Standard: 480p (1,000-2,500 kbps), 720p (2,500-5,000 kbps), " +
            "1080p (5,000-10,000 kbps), 1440p (10,000-20,000 kbps), 4K (20,000-50,000 kbps).")]
        public int Bitrater { get; set; } = 5000;

        /// <summary>
        /// Passed to libx264 as -crf only for .mp4. The .avi arguments use a fixed value.
        /// </summary>
        [Category("Encoding")]
        [DisplayName("Constant Rate Factor (CRF)")]
        [Description("Set the CRF for output quality control. " +
         "A lower value improves quality but increases file size. " +
         "Recommended range: 18 (high quality) to 23 (good quality).")]
        public int CRF { get; set; } = 18;

        /// <summary>
        /// The container the export dialogs offer: .mp4 when set, else .avi. The dialogs give
        /// FileName the matching extension.
        /// </summary>
        [Browsable(false)]
        public bool IsMP4 { get; set; }

        /// <summary>
        /// Length of a streamlet capture in seconds, as typed in the export dialog.
        /// </summary>
        [Browsable(false)]
        public double DurationSeconds { get; set; }

        /// <summary>
        /// The frames a streamlet capture records: DurationSeconds at FrameRate, at least one.
        /// </summary>
        public int GetStreamletFrameCount()
        {
            return Math.Max(1, (int)Math.Round(DurationSeconds * Math.Max(FrameRate, 1)));
        }

        /// <summary>
        /// The frames one time step is held for in a streamlet capture: the hold at FrameRate, at
        /// least one.
        /// </summary>
        public int GetStreamletFramesPerSnapshot(double holdSeconds)
        {
            return Math.Max(1, (int)Math.Round(holdSeconds * Math.Max(FrameRate, 1)));
        }

        /// <summary>
        /// Creates a video from frame images using ffmpeg.
        /// </summary>
        /// <param name="framesDir">Directory containing frame images.</param>
        /// <returns>True if the video is created successfully, otherwise false.</returns>
        public bool CreateVideoFromFrames(string framesDir)
        {
            // Every failure is caught and written to the console, so callers only ever see false
            // and no exception escapes.
            try
            {
                // Validation runs before ffmpeg is located. A missing frames directory or a bad
                // extension is therefore reported before a missing encoder.
                ValidateInputs(framesDir);
                var ffmpegPath = GetFfmpegPath();
                var arguments = BuildFfmpegArguments(framesDir);

                bool success = ExecuteFfmpegProcess(ffmpegPath, arguments);

                // Frames are deleted only after ffmpeg exits with code 0, so a failed encode
                // leaves the frame images in place.
                if (!success) return false;

                // The result also depends on cleanup. The video can exist while false is returned
                // because the directory could not be deleted.
                return CleanupFramesDirectory(framesDir);
            }
            catch (DirectoryNotFoundException ex)
            {
                Console.WriteLine($"Directory error: {ex.Message}");
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine($"File error: {ex.Message}");
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine($"Validation error: {ex.Message}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Unexpected error: {ex.Message}");
            }
            return false;
        }
        #region Helpers
        /// <summary>
        /// Validates the inputs for video creation.
        /// </summary>
        /// <param name="framesDir">Directory containing frame images.</param>
        /// <exception cref="DirectoryNotFoundException">Thrown when the frames directory does not exist.</exception>
        /// <exception cref="InvalidOperationException">Thrown when the file extension is unsupported.</exception>
        private void ValidateInputs(string framesDir)
        {
            // Ensure the frames directory exists
            if (!Directory.Exists(framesDir))
                throw new DirectoryNotFoundException($"Frames directory not found: {framesDir}");

            // Validate file extension for supported formats
            string extension = Path.GetExtension(FileName)?.ToLower();
            // The comparison is on the lower-cased extension, so ".MP4" is accepted. An empty or
            // null FileName gives an extension that fails this check and throws.
            if (extension != ".mp4" && extension != ".avi")
                throw new InvalidOperationException($"Unsupported file extension: {extension}");
        }

        /// <summary>
        /// Retrieves the path to the ffmpeg executable.
        /// </summary>
        /// <returns>Full path to the ffmpeg executable.</returns>
        /// <exception cref="FileNotFoundException">Thrown if ffmpeg is not found.</exception>
        private string GetFfmpegPath()
        {
            // ffmpeg is looked for in a fixed subfolder beside the running executable, not on the
            // system PATH.
            var executablePath = Path.GetDirectoryName(Application.ExecutablePath);
            var ffmpegPath =Path.Combine(executablePath, "Mp4ffmpeg/ffmpeg.exe");

            if (!File.Exists(ffmpegPath))
                throw new FileNotFoundException($"ffmpeg executable not found: {ffmpegPath}");

            return ffmpegPath;
        }

        /// <summary>
        /// Constructs ffmpeg arguments for video creation.
        /// </summary>
        /// <param name="framesDir">Directory containing frame images.</param>
        /// <returns>FFmpeg command-line arguments.</returns>
        private string BuildFfmpegArguments(string framesDir)
        {
            // Define the base input pattern
            string inputPattern = Path.Combine(framesDir, "frame%04d.png");
            // These cases must stay in step with the list in ValidateInputs. The default branch is
            // reached only if the two lists differ.
            string extension = Path.GetExtension(FileName)?.ToLower();

            string arguments;

            switch (extension)
            {
                case ".mp4":
                    arguments = BuildMp4Arguments(inputPattern);
                    break;

                case ".avi":
                    arguments = BuildAviArguments(inputPattern);
                    break;

                default:
                    throw new InvalidOperationException("File extension check failed unexpectedly.");
            }

            return arguments;
        }

        /// <summary>
        /// Builds ffmpeg arguments specifically for .mp4 format.
        /// </summary>
        /// <param name="inputPattern">Input pattern for frame images.</param>
        /// <returns>Arguments for .mp4 format.</returns>
        private string BuildMp4Arguments(string inputPattern)
        {
            // Example: Bitrater 5000 gives "-b:v 5000k", which is added next to -crf.
            string bitrateArg = Bitrater >0 ? $"-b:v {Bitrater}k" : string.Empty;
            // Frames must be named with four zero-padded digits, such as frame0001.png, to match
            // the input pattern. The scale filter rounds each side down to an even number, for
            // example 1001x701 to 1000x700, because yuv420p output from libx264 needs even
            // dimensions. -y lets the video replace one of the same name, as a later run over the
            // same file name asks.
            return $"-y -framerate {FrameRate} -i \"{inputPattern}\" " +
                   $"-vf scale=trunc(iw/2)*2:trunc(ih/2)*2 " +
                   $"-c:v libx264 -crf {CRF} {bitrateArg} " +
                   $"-pix_fmt yuv420p \"{FileName.Replace('\\', '/')}\"";
        }

        /// <summary>
        /// Builds ffmpeg arguments specifically for .avi format.
        /// </summary>
        /// <param name="inputPattern">Input pattern for frame images.</param>
        /// <returns>Arguments for .avi format.</returns>
        private string BuildAviArguments(string inputPattern)
        {
            // Convert inputPattern to use forward slashes for FFmpeg compatibility
            string normalizedPattern = inputPattern.Replace('\\', '/');

            // Check if we're using a wildcard pattern (e.g., frame*.png) instead of a single frame pattern
            bool isWildcard = normalizedPattern.Contains("*");

            // Set pattern type for wildcard usage
            string patternType = isWildcard ? "-pattern_type glob " : "";

            // Forward slashes are used in both the input and output paths. -g 1 with forced key
            // frames makes every frame a key frame, which gives larger files in exchange for exact
            // seeking.
            return $"-y -framerate {FrameRate} {patternType}-i \"{normalizedPattern}\" " +
                   "-vf \"scale=trunc(iw/2)*2:trunc(ih/2)*2,format=yuv420p\" " +
                   "-c:v libx264 -crf 18 -preset medium -pix_fmt yuv420p -movflags +faststart " +
                   "-g 1 -keyint_min 1 -force_key_frames \"expr:gte(t,n_forced*1)\" " +
                   "\"" + FileName.Replace('\\', '/') + "\"";
        }


        /// <summary>
        /// Executes the ffmpeg process with the specified arguments.
        /// </summary>
        /// <param name="ffmpegPath">Path to the ffmpeg executable.</param>
        /// <param name="arguments">Arguments for ffmpeg.</param>
        /// <returns>True if the process succeeds, otherwise false.</returns>
        private bool ExecuteFfmpegProcess(string ffmpegPath, string arguments)
        {
            // UseShellExecute must be false for the output streams to be redirected.
            // CreateNoWindow keeps a console window from appearing.
            var processInfo = new ProcessStartInfo
            {
                FileName = ffmpegPath,
                Arguments = arguments,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (var process = Process.Start(processInfo))
            {
                if (process == null)
                {
                    Console.WriteLine("Failed to start ffmpeg process.");
                    return false;
                }

                // stderr is read asynchronously before WaitForExit. ffmpeg writes its progress to
                // stderr, and if that pipe filled up unread the process would block and the wait
                // would never return.
                var errorOutputTask = process.StandardError.ReadToEndAsync();
                process.WaitForExit();

                // The process has exited by this point, so Result only collects text that has
                // already been buffered.
                var errorOutput = errorOutputTask.Result;

                if (process.ExitCode != 0)
                {
                    Console.WriteLine($"ffmpeg exited with error code {process.ExitCode}. Details:\n{errorOutput}");
                    return false;
                }

                Console.WriteLine("Video created successfully.");
                return true;
            }
        }

        /// <summary>
        /// Deletes the frames directory after video creation.
        /// </summary>
        /// <param name="framesDir">Directory containing frame images.</param>
        /// <returns>True if deletion succeeds, otherwise false.</returns>
        private bool CleanupFramesDirectory(string framesDir)
        {
            try
            {
                // The delete is recursive and removes framesDir itself, so the directory must be
                // created again before the next render.
                Directory.Delete(framesDir, true);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error deleting frames directory: {ex.Message}");
                return false;
            }
        }
        public override void SaveSetting(string id)
        {
            // Keys nest under the id. Id "A" gives "A.Animation.FrameRate", and the base class
            // adds "A.Animation.Resolution".
            var prefix = $"{id}.Animation.";
            base.SaveSetting(prefix);
            CommonLib.SetTempValue($"{prefix}FrameRate", FrameRate);
            CommonLib.SetTempValue($"{prefix}Compressed", Compressed);
            CommonLib.SetTempValue($"{prefix}StartTime", StartTime);
            CommonLib.SetTempValue($"{prefix}EndTime", EndTime);
            CommonLib.SetTempValue($"{prefix}TimeSkip", TimeSkip);
            CommonLib.SetTempValue($"{prefix}Bitrater", Bitrater);
            CommonLib.SetTempValue($"{prefix}CRF", CRF);
            CommonLib.SetTempValue($"{prefix}IsMP4", IsMP4);
        }

        public override void ReadSetting(string id)
        {
            var prefix = $"{id}.Animation.";
            base.ReadSetting(prefix);
            // The current values serve as fallbacks, so a key that is missing leaves that property
            // unchanged.
            FrameRate = CommonLib.GetTempValueOrDefault($"{prefix}FrameRate", FrameRate);
            Compressed = CommonLib.GetTempValueOrDefault($"{prefix}Compressed", Compressed);
            StartTime = CommonLib.GetTempValueOrDefault($"{prefix}StartTime", StartTime);
            EndTime = CommonLib.GetTempValueOrDefault($"{prefix}EndTime", EndTime);
            TimeSkip = CommonLib.GetTempValueOrDefault($"{prefix}TimeSkip", TimeSkip);
            Bitrater = CommonLib.GetTempValueOrDefault($"{prefix}Bitrater", Bitrater);
            CRF = CommonLib.GetTempValueOrDefault($"{prefix}CRF", CRF);
            IsMP4 = CommonLib.GetTempValueOrDefault($"{prefix}IsMP4", IsMP4);
        }
        #endregion
    }
}
