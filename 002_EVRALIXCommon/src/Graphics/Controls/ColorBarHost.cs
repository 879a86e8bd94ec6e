using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Optional color-bar host used by downstream apps that embed the color bar in a larger control.
    /// Downstream code registers an implementation; the first host that claims a bar handles it.
    /// </summary>
    public interface IColorBarHost
    {
        /// <summary>Embeds the color bar into this host's container.</summary>
        bool TryHost(ColorBar bar, Control parent);
        /// <summary>Releases a bar this host previously hosted. </summary>
        void Unhost(ColorBar bar);
        /// <summary>Persists an embedded color bar through the given writer in the host's layout. </summary>
        bool TryWriteControl(StreamWriter fo, string prefix, ColorBar bar);
        /// <summary>Persists an embedded color bar into an INI file in the host's layout. </summary>
        bool TryWriteControl(IniFile fi, string section, string key, ColorBar bar);
        /// <summary>Restores a color bar into its embedded host after loading a saved layout. </summary>
        bool TryReadControl(IniFile fi, ColorBar bar, string section, string key);
    }

    /// <summary>
    /// Static registry of hosts, asked in registration order. The first host that returns true
    /// handles the call. If none does, the bar is written or read in the default INI layout.
    /// </summary>
    public static class ColorBarHost
    {
        private static readonly List<IColorBarHost> s_hosts = new List<IColorBarHost>();

        public static void Register(IColorBarHost host)
        {
            // Null and duplicate hosts are ignored, so each host is asked at most once per call.
            if (host == null || s_hosts.Contains(host)) return;
            s_hosts.Add(host);
        }

        public static void Unregister(IColorBarHost host)
        {
            if (host == null) return;
            s_hosts.Remove(host);
        }

        public static bool TryHost(ColorBar bar, Control parent)
        {
            // The list is copied before looping, so a host may Register or Unregister during the
            // call without breaking the loop.
            IColorBarHost[] hosts = s_hosts.ToArray();
            foreach (IColorBarHost host in hosts)
            {
                if (host.TryHost(bar, parent)) return true;
            }
            return false;
        }

        /// <summary>
        /// Every host is told to release the bar, not only the one that hosted it. A null bar is
        /// ignored.
        /// </summary>
        public static void Unhost(ColorBar bar)
        {
            if (bar == null) return;
            IColorBarHost[] hosts = s_hosts.ToArray();
            foreach (IColorBarHost host in hosts)
            {
                host.Unhost(bar);
            }
        }

        public static void WriteControl(StreamWriter fo, string prefix, ColorBar bar)
        {
            IColorBarHost[] hosts = s_hosts.ToArray();
            foreach (IColorBarHost host in hosts)
            {
                if (host.TryWriteControl(fo, prefix, bar)) return;
            }
            // No host claimed the bar, so the default writer handles it.
            IniWriter.WriteControl(fo, prefix, bar);
        }

        public static void WriteControl(IniFile fi, string section, string key, ColorBar bar)
        {
            IColorBarHost[] hosts = s_hosts.ToArray();
            foreach (IColorBarHost host in hosts)
            {
                if (host.TryWriteControl(fi, section, key, bar)) return;
            }
            fi.WriteControl(section, key, bar);
        }

        public static void ReadControl(IniFile fi, ColorBar bar, string section, string key)
        {
            IColorBarHost[] hosts = s_hosts.ToArray();
            foreach (IColorBarHost host in hosts)
            {
                if (host.TryReadControl(fi, bar, section, key)) return;
            }
            fi.ReadControl(bar, section, key, true, true);
        }
    }
}
