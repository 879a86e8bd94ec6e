/*
 * Finds which drive roots A: through Z: exist by probing each with Directory.Exists on a worker
 * thread, under a time limit set by the caller. GetAvailableDrivesWithTimeout races that probe
 * against a delay. If the probe finishes first, its own list is returned. Otherwise the probe is
 * cancelled and a copy of the shared _activeDrives list is returned instead. _activeDrives
 * collects roots from every probe in the process and is only ever added to, so a timed-out result
 * can include roots found by earlier calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Threading;

namespace EVRALIX.Common.SystemHelpers
{
    public class DriveHelper
    {
        static readonly char[] DriveLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        // Field to hold active drives
        private static List<string> _activeDrives = new List<string>();

        static async Task<List<string>> GetAvailableDrivesAsync(CancellationToken cancellationToken)
        {
            // The token given to Task.Run only stops the task if it is cancelled before the task
            // starts; once running, the loop checks it after each letter.
            List<string> availableDrivesTask = await Task.Run(() =>
            {
                List<string> availableDrives = new List<string>();
                foreach (var drive in DriveLetters)
                {
                    string drivePath = $"{drive}:\\";
                    try
                    {
                        if (Directory.Exists(drivePath))
                        {
                            var driveInfo = new DriveInfo(drivePath);

                            // Add to the static field if it's not already present
                            lock (_activeDrives)
                            {
                                if (!_activeDrives.Contains(drivePath))
                                {
                                    _activeDrives.Add(drivePath);
                                }
                            }

                            availableDrives.Add(drivePath);
                        }
                    }
                    catch
                    {
                        // A letter that throws is reported and skipped, and the loop goes on to
                        // the next one.
                        Console.WriteLine("An error occurred while getting the drives.");
                    }

                    if (cancellationToken.IsCancellationRequested)
                        break;
                }

                return availableDrives;
            }, cancellationToken);
            return availableDrivesTask;
        }

        public static async Task<List<string>> GetAvailableDrivesWithTimeout(int timeoutMilliseconds)
        {
            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                var driveTask = GetAvailableDrivesAsync(cancellationTokenSource.Token);

                var completedTask = await Task.WhenAny(driveTask, Task.Delay(timeoutMilliseconds));

                if (completedTask == driveTask)
                {
                    return await driveTask;
                }
                else
                {
                    // Cancelling stops the probe at its next letter check; the probe task is not
                    // awaited again, so its own list is dropped.
                    cancellationTokenSource.Cancel();
                    // If we timed out, return a list of drives that were active up to that point
                    lock (_activeDrives)
                    {
                        return new List<string>(_activeDrives);
                    }
                }
            }
        }
    }
}
