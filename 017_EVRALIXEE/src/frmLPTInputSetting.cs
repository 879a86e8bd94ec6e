using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The Lagrangian particle tracking inputs as drifter.inp keeps them: the options (ZOPT, PRAN,
    /// DIFOP, HORDIF, VERDIF, DEPOP, ADJVERP, SLIPFACTOR, IOSWD, OSWDA, OSWDB), the tracking period,
    /// the drifter groups and the drifters themselves (their count is NPD), with the ISPD switch of
    /// efdcplus.jnp (drifter.inp is written while it is above 0).
    /// </summary>
    public class frmLPTInputSetting : frmFieldEditor
    {
        public frmLPTInputSetting(Model model, EventHandler refresh) : base("Lagrangian Particle Tracking", model, refresh)
        {
            LPTModule lpt = model.LPTModule;
            AddFields("LPT", lpt.ControlData, false, "ISPD");
            AddFields("LPT", lpt, false, "DrifterZOpt", "DrifterPRAN", "DrifterDIFOP", "DrifterXY", "DrifterZ", "DrifterDepthOpt", "DrifterADJVERP",
                "DrifterSlipFactor", "IOSWD", "OSWDA", "OSWDB", "DrifterBeg", "DrifterEnd", "DrifterDelta");
            AddList("Drifter groups", new[] { "ID", "OilSpill", "WS (m/s)", "BedFix", "Volume", "Density", "GRAT", "GTEM", "GVAP", "GVMO" },
                lpt.DrifterGroup.Select(g => new object[] { g.ID, g.OilSpill, g.WS, g.BedFix, g.Volume, g.Density, g.GRAT, g.GTEM, g.GVAP, g.GVMO }), SetGroups);
            AddList("Drifters (NPD)", new[] { "X", "Y", "Z (elevation)", "Start (day)", "End (day)", "Group" },
                lpt.Drifters.Select(d => new object[] { d.X[0], d.Y[0], d.Z[0], d.DayStart, d.DayEnd, d.Group }), SetDrifters);
        }

        private static bool Flag(string text) => text == "1" || string.Equals(text, "True", StringComparison.OrdinalIgnoreCase);

        // A group a row, the existing groups kept in order; at least one group stays (as Read_Drifter keeps one).
        private void SetGroups(List<string[]> rows)
        {
            List<EEDrifterGroup> groups = m_model.LPTModule.DrifterGroup;
            for (int i = 0; i < Math.Max(rows.Count, 1); i++)
            {
                if (i >= groups.Count) groups.Add(new EEDrifterGroup(m_model, i + 1));
                if (i >= rows.Count) break;
                string[] r = rows[i];
                EEDrifterGroup g = groups[i];
                g.ID = r[0].Length > 0 ? r[0] : "Group_" + (i + 1);
                g.OilSpill = Flag(r[1]);
                g.WS = (float)Number(r[2], g.WS);
                g.BedFix = Flag(r[3]);
                g.Volume = Number(r[4], g.Volume);
                g.Density = Number(r[5], g.Density);
                g.GRAT = (float)Number(r[6], g.GRAT);
                g.GTEM = (float)Number(r[7], g.GTEM);
                g.GVAP = (float)Number(r[8], g.GVAP);
                g.GVMO = (float)Number(r[9], g.GVMO);
            }
            groups.RemoveRange(Math.Max(rows.Count, 1), groups.Count - Math.Max(rows.Count, 1));
        }

        // A drifter a row, placed in the cell holding it (L, -999 outside the grid, as Read_Drifter places them).
        private void SetDrifters(List<string[]> rows)
        {
            LPTModule lpt = m_model.LPTModule;
            lpt.Drifters.Clear();
            foreach (string[] r in rows)
            {
                var d = new DrifterPosition(m_model, 2);
                d.X[0] = Number(r[0], 0);
                d.Y[0] = Number(r[1], 0);
                d.Z[0] = (float)Number(r[2], 0);
                d.DayStart = Number(r[3], d.DayStart);
                d.DayEnd = Number(r[4], d.DayEnd);
                d.Group = Math.Max(1, Math.Min((int)Number(r[5], 1), lpt.DrifterGroup.Count));
                d.L[0] = lpt.GetEFDCIndex(d.X[0], d.Y[0], out Cell cell) ? cell.ID : -999;
                lpt.Drifters.Add(d);
            }
        }
    }
}
