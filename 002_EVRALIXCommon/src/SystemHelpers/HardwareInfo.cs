/*
 * Reports host facts from WMI queries: whether the machine looks like a virtual machine, its
 * physical and logical core counts, and whether logical exceeds physical. IsVM is computed once in
 * the constructor. The core counts are queried on first read and cached in their fields, with zero
 * meaning not yet read. Instance hands out one shared object created on first use by Lazy, but the
 * constructor is public, so other instances each run their own queries. A WMI failure is written
 * to the console and replaced by Environment.ProcessorCount or false.
 */
using System;
using System.Management;

namespace EVRALIX.Common.SystemHelpers
{
    public sealed class HardwareInfo
    {
        private int _physicalCoreCount;
        private int _logicalCoreCount;
        // Accessors for the properties
        public bool IsVM { get; private set; }
        public int PhysicalCoreCount
        {
            get
            {
                // Zero doubles as the unread marker; the Environment.ProcessorCount fallback is at
                // least 1, so the query normally runs only once.
                if (_physicalCoreCount == 0) // Lazy initialization
                {
                    _physicalCoreCount = SetPhysicalCoreCount();
                }
                return _physicalCoreCount;
            }
        }
        public int LogicalCoreCount
        {
            get
            {
                if (_logicalCoreCount == 0) // Lazy initialization
                {
                    _logicalCoreCount = SetLogicalCoreCount();
                }
                return _logicalCoreCount;
            }
        }
        public string Hostname => Environment.MachineName;
        public string Platform => Environment.OSVersion.VersionString;

        public HardwareInfo()
        {
            IsVM = SetIsVM();
        }

        /// <summary>
        /// Lazy's default mode runs this factory once, even when several threads read Instance at
        /// the same time.
        /// </summary>
        private static readonly Lazy<HardwareInfo> instance = new Lazy<HardwareInfo>(() => new HardwareInfo());

        public static HardwareInfo Instance => instance.Value;


        public static int SetPhysicalCoreCount()
        {
            int physicalCores = 0;

            try
            {
                // NumberOfCores is summed over every Win32_Processor instance, so a machine with
                // two 8-core sockets gives 16.
                using (var searcher = new ManagementObjectSearcher("Select NumberOfCores from Win32_Processor"))
                {
                    foreach (var item in searcher.Get())
                    {
                        var coreCountProperty = item["NumberOfCores"];
                        if (coreCountProperty != null)
                        {
                            physicalCores += int.Parse(coreCountProperty.ToString()!);
                        }
                    }
                }
            }
            catch (ManagementException mex)
            {
                Console.WriteLine("ManagementException in SetPhysicalCoreCount: " + mex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("General Exception in SetPhysicalCoreCount: " + ex.Message);
            }

            if (physicalCores == 0) // Fallback in case ManagementObjectSearcher fails
            {
                // Environment.ProcessorCount counts logical processors, so on this fallback the
                // physical count equals the logical one.
                physicalCores = Environment.ProcessorCount;
            }
            return physicalCores;
        }


        public static int SetLogicalCoreCount()
        {
            int logicalCores = 0;

            try
            {
                // Win32_ComputerSystem gives a machine-wide count; the first instance that has a
                // value is returned.
                using (var searcher = new ManagementObjectSearcher("Select NumberOfLogicalProcessors from Win32_ComputerSystem"))
                {
                    foreach (var item in searcher.Get())
                    {
                        var logicalCoreCountProperty = item["NumberOfLogicalProcessors"];
                        if (logicalCoreCountProperty != null)
                        {
                            logicalCores = int.Parse(logicalCoreCountProperty.ToString()!);
                            return logicalCores;
                        }
                    }
                }
            }
            catch (ManagementException mex)
            {
                Console.WriteLine("ManagementException in SetLogicalCoreCount: " + mex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("General Exception in SetLogicalCoreCount: " + ex.Message);
            }

            logicalCores = Environment.ProcessorCount;
            return logicalCores;
        }


        public bool HasHyperThreading()
        {
            try
            {
                // When both counts fall back to Environment.ProcessorCount, they are equal and
                // this reports false.
                return this.LogicalCoreCount > this.PhysicalCoreCount;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        private bool SetIsVM()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
                {
                    using (var items = searcher.Get())
                    {
                        foreach (var item in items)
                        {
                            // Manufacturer is lower-cased and compared as text. A VM is reported
                            // for a Microsoft Corporation model containing VIRTUAL, any
                            // manufacturer containing vmware, or the exact model VirtualBox. A
                            // missing Manufacturer or Model throws on ToString, which is caught
                            // and gives false.
                            string manufacturer = item["Manufacturer"].ToString().ToLower();
                            if ((manufacturer == "microsoft corporation" && item["Model"].ToString().ToUpperInvariant().Contains("VIRTUAL"))
                                || manufacturer.Contains("vmware") || item["Model"].ToString() == "VirtualBox")
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return false;
        }
    }
}
