using System.Text;
using System.IO;

namespace EVRALIX.EE
{
    /// <summary>
    /// Batch script configuration for EFDC OpenMP and MPI execution.
    /// Generates .bat scripts with KMP/OMP/MPI environment variables.
    /// </summary>
    public class BatchScriptConfig
    {
        /// <summary>
        /// Number of OMP threads per MPI process.
        /// </summary>
        public int OmpThreads { get; set; } = 4;

        /// <summary>
        /// KMP_BLOCKTIME: Wait time before thread goes to sleep (ms).
        /// </summary>
        public int KmpBlocktime { get; set; } = 200;

        /// <summary>
        /// OMP_STACKSIZE: Stack size per thread.
        /// </summary>
        public string OmpStackSize { get; set; } = "512M";

        /// <summary>
        /// Starting core offset for KMP_AFFINITY placement.
        /// </summary>
        public int KmpOffset { get; set; } = 0;

        /// <summary>
        /// Whether MPI is enabled (uses mpiexec instead of direct executable).
        /// </summary>
        public bool IsMpiEnabled { get; set; } = false;

        /// <summary>
        /// Number of MPI processes.
        /// </summary>
        public int MpiProcesses { get; set; } = 1;

        /// <summary>
        /// I_MPI_FABRICS value: "shm" for single-node, "shm:tcp" for multi-node.
        /// </summary>
        public string MpiFabric { get; set; } = "shm";

        /// <summary>
        /// Generate OMP environment variables for a single executable.
        /// </summary>
        public string GetOmpEnvironment()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"SET KMP_BLOCKTIME={KmpBlocktime}");
            sb.AppendLine($"SET OMP_NUM_THREADS={OmpThreads}");
            sb.AppendLine($"SET OMP_STACKSIZE={OmpStackSize}");
            sb.AppendLine("SET OMP_WAIT_POLICY=PASSIVE");
            sb.AppendLine("SET KMP_HW_SUBSET=1T");
            // The arguments are granularity, compact, permute 1 and offset. KmpOffset shifts the
            // first core used, and 0 starts at the first core.
            sb.AppendLine($"SET KMP_AFFINITY=granularity=fine,compact,1,{KmpOffset}");
            return sb.ToString();
        }

        /// <summary>
        /// Generate MPI + OMP environment variables for mpiexec execution.
        /// </summary>
        public string GetMpiOmpEnvironment()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"SET KMP_BLOCKTIME={KmpBlocktime}");
            sb.AppendLine($"SET OMP_NUM_THREADS={OmpThreads}");
            sb.AppendLine($"SET OMP_STACKSIZE={OmpStackSize}");
            // This variant has no KMP_AFFINITY, so KmpOffset has no effect. Pinning comes from the
            // I_MPI_PIN settings.
            sb.AppendLine("SET I_MPI_PIN=1");
            sb.AppendLine("SET I_MPI_PIN_DOMAIN=omp");
            sb.AppendLine("SET I_MPI_PIN_CELL=core");
            sb.AppendLine("SET I_MPI_PIN_ORDER=compact");
            sb.AppendLine($"SET I_MPI_FABRICS={MpiFabric}");
            sb.AppendLine("SET I_MPI_THREAD_YIELD=0");
            return sb.ToString();
        }

        /// <summary>
        /// Generate the full .bat script content.
        /// </summary>
        public string BuildScript(string workPath, string executable, string mpiExePath,
                                   string args, bool addPause)
        {
            StringBuilder sb = new StringBuilder();

            // Environment variables
            if (IsMpiEnabled && MpiProcesses > 0)
            {
                sb.Append(GetMpiOmpEnvironment());
            }
            else
            {
                sb.Append(GetOmpEnvironment());
            }
            sb.AppendLine();

            // Title and drive
            sb.AppendLine("TITLE " + workPath);
            // The first two characters become the drive switch, e.g. "D:" from "D:\runs\a".
            // workPath needs a drive letter, and a string shorter than 2 characters throws.
            sb.AppendLine(workPath.Substring(0, 2));
            // CD does not switch drives, so the drive line must come first.
            sb.AppendLine("CD \"" + workPath + "\"");

            // Build command
            if (IsMpiEnabled && MpiProcesses > 0)
            {
                // mpiexec command with -n processes and per-process env overrides
                string processFolder = Path.GetDirectoryName(executable);
                // A full mpiExePath is used as given, so mpiexec may live in a folder other than
                // the executable's: C:\x\mpiexec.exe with D:\bin\efdc.exe gives C:\x\mpiexec.exe.
                // A bare file name, such as the default mpiexec.exe, is looked up in the
                // executable's folder: D:\bin\mpiexec.exe.
                string mpiexecCmd = string.Format("\"{0}\" -n {1}", Path.Combine(processFolder, mpiExePath), MpiProcesses);

                // Add per-process OMP placement for multi-thread
                if (OmpThreads > 1)
                {
                    // -genv passes these values to every MPI process.
                    mpiexecCmd += string.Format(" -genv I_MPI_PIN_DOMAIN=omp -genv OMP_NUM_THREADS={0} -genv I_MPI_PIN_CELL=core", OmpThreads);
                }

                mpiexecCmd += string.Format(" \"{0}\" {1}", Path.Combine(processFolder, Path.GetFileName(executable)), args);
                // Input comes from NUL, so any read of standard input ends at once instead of
                // waiting.
                mpiexecCmd += " < NUL";
                sb.AppendLine(mpiexecCmd);
            }
            else
            {
                // args is appended unquoted, so the caller quotes any argument that contains
                // spaces.
                sb.AppendLine("\"" + executable + "\" " + args);
            }

            // PAUSE keeps the console window open after the run ends.
            if (addPause)
                sb.AppendLine("PAUSE");

            return sb.ToString();
        }
    }
}
