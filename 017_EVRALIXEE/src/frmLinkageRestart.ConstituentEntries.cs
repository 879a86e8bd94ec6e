/*
 * Builds the restart-flag entries for the linkage restart form, one per constituent group that the
 * model currently has switched on. Each entry pairs a display label with four delegates that read
 * and write the input and output restart flags in that group's control data. Because the delegates
 * capture m_model, they reach the model's current modules each time they run rather than storing
 * flag values. Sediment differs from the others because it spans two constituent controls that are
 * merged into one flag pair.
 */
using System.Collections.Generic;

namespace EVRALIX.EE
{
    public partial class frmLinkageRestart : frmBase
    {
        #region Helper Methods

        /// <summary>
        /// Entries appear in a fixed order: Salinity, Temperature, Custom Tracer, Shellfish,
        /// ChemFate, Sediment, Eutrophication. Groups that are off are left out, so the list is
        /// empty when none is enabled.
        /// </summary>
        private List<ConstituentEntry> BuildConstituentEntries()
        {
            List<ConstituentEntry> entries = new List<ConstituentEntry>();

            if (m_model.IsSalinityOn)
            {
                // Each plain entry reads and writes its module's Restart object directly; no null
                // check is made on the module, its control data or Restart.
                entries.Add(new ConstituentEntry("Salinity",
                    () => m_model.SaltModule.ControlData.Restart.InFlag,
                    val => m_model.SaltModule.ControlData.Restart.InFlag = val,
                    () => m_model.SaltModule.ControlData.Restart.OutFlag,
                    val => m_model.SaltModule.ControlData.Restart.OutFlag = val));
            }
            if (m_model.IsTemperatureOn)
            {
                entries.Add(new ConstituentEntry("Temperature",
                    () => m_model.TempModule.ControlData.Restart.InFlag,
                    val => m_model.TempModule.ControlData.Restart.InFlag = val,
                    () => m_model.TempModule.ControlData.Restart.OutFlag,
                    val => m_model.TempModule.ControlData.Restart.OutFlag = val));
            }
            if (m_model.TracerModule.Enabled)
            {
                entries.Add(new ConstituentEntry("Custom Tracer",
                    () => m_model.TracerModule.ControlData.Restart.InFlag,
                    val => m_model.TracerModule.ControlData.Restart.InFlag = val,
                    () => m_model.TracerModule.ControlData.Restart.OutFlag,
                    val => m_model.TracerModule.ControlData.Restart.OutFlag = val));
            }
            if (m_model.IsShellfishOn)
            {
                entries.Add(new ConstituentEntry("Shellfish",
                    () => m_model.SFLModule.ControlData.Restart.InFlag,
                    val => m_model.SFLModule.ControlData.Restart.InFlag = val,
                    () => m_model.SFLModule.ControlData.Restart.OutFlag,
                    val => m_model.SFLModule.ControlData.Restart.OutFlag = val));
            }
            if (m_model.ChemFate.Enabled)
            {
                entries.Add(new ConstituentEntry("ChemFate",
                    () => m_model.ChemFate.ControlData.Restart.InFlag,
                    val => m_model.ChemFate.ControlData.Restart.InFlag = val,
                    () => m_model.ChemFate.ControlData.Restart.OutFlag,
                    val => m_model.ChemFate.ControlData.Restart.OutFlag = val));
            }
            if (m_model.IsSedimentOn)
            {
                entries.Add(new ConstituentEntry("Sediment",
                    () =>
                    {
                        // The combined InFlag is 1 when either ssc or bedChem has InFlag above
                        // zero, and 0 otherwise. For example, ssc at 0 and bedChem at 2 gives 1. A
                        // missing control or Restart counts as 0.
                        var ssc = m_model.GetConstituentControl(6);
                        var bedChem = m_model.GetConstituentControl(7);
                        return (ssc != null && ssc.Restart != null && ssc.Restart.InFlag > 0)
                               || (bedChem != null && bedChem.Restart != null && bedChem.Restart.InFlag > 0) ? 1 : 0;
                    },
                    val =>
                    {
                        // The setter writes the same value to both controls and skips any that is
                        // null or lacks Restart. If both are missing, the write has no effect and
                        // the getter keeps returning 0.
                        var ssc = m_model.GetConstituentControl(6);
                        if (ssc != null && ssc.Restart != null)
                        {
                            ssc.Restart.InFlag = val;
                        }
                        var bedChem = m_model.GetConstituentControl(7);
                        if (bedChem != null && bedChem.Restart != null)
                        {
                            bedChem.Restart.InFlag = val;
                        }
                    },
                    () =>
                    {
                        // OutFlag is merged the same way as InFlag: 1 if either control's OutFlag
                        // is above zero.
                        var ssc = m_model.GetConstituentControl(6);
                        var bedChem = m_model.GetConstituentControl(7);
                        return (ssc != null && ssc.Restart != null && ssc.Restart.OutFlag > 0)
                               || (bedChem != null && bedChem.Restart != null && bedChem.Restart.OutFlag > 0) ? 1 : 0;
                    },
                    val =>
                    {
                        // Like the InFlag setter, this keeps both sediment controls in step, so a
                        // later read returns 1 for any positive value written.
                        var ssc = m_model.GetConstituentControl(6);
                        if (ssc != null && ssc.Restart != null)
                        {
                            ssc.Restart.OutFlag = val;
                        }
                        var bedChem = m_model.GetConstituentControl(7);
                        if (bedChem != null && bedChem.Restart != null)
                        {
                            bedChem.Restart.OutFlag = val;
                        }
                    }));
            }
            if (m_model.IsWaterQualityOn)
            {
                entries.Add(new ConstituentEntry("Eutrophication",
                    () => m_model.WQModule.ControlData.Restart.InFlag,
                    val => m_model.WQModule.ControlData.Restart.InFlag = val,
                    () => m_model.WQModule.ControlData.Restart.OutFlag,
                    val => m_model.WQModule.ControlData.Restart.OutFlag = val));
            }

            // The caller receives a new list on each call, so any filtering by enabled state
            // reflects the model at that moment.
            return entries;
        }
        #endregion
    }
}
