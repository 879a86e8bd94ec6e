/*
 * Removes boundary-condition groups together with the time series their cells point to, and keeps
 * every other group's references consistent afterwards. Series references are 1-based positions in
 * the model's series lists, with 0 meaning no series, so each removal is followed by a renumbering
 * pass: references to the removed position become 0 and higher ones drop by one. The Delete
 * methods for each kind of series mark the series a group uses, remove them from the highest index
 * down, and call AdjustOtherBC or AdjustBCAfterDeleteConcentrationSeries. DeleteBCSandSeries
 * chains these in a fixed order for each boundary type, and helpers find the group owning a grid
 * cell and open its label editor.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        /// <summary>
        /// Removes each flow series in QSER that the flow group's cells reference through IQSERQ.
        /// It then renumbers the flow references of the flow and jet/plume groups, because both
        /// kinds index the same QSER list.
        /// </summary>
        public static void DeleteFlowDataSeriesInBCFlow(Model m_model ,
            BoundaryGroup curBcGroup)
        {
            // One flag per series position: flag k marks the series referenced as k + 1. The array
            // is sized from NQSER, so a reference above that count is never marked.
            var qserBool = new bool[m_model.NQSER];
            foreach (BcFlowCell cell in curBcGroup.Cells)
            {
                // References outside 1..length, including 0 (no series), are skipped. Two cells
                // with the same reference just set the same flag twice, so each series is removed
                // once.
                if (cell.IQSERQ.IsBetween(1, qserBool.Length))
                    qserBool[cell.IQSERQ-1] = true;
            }

            // Walking from the highest index down keeps the flags valid: removing position i only
            // shifts entries above i, and those are already handled. Example with flags at 1 and
            // 3: removing 3 first leaves position 1 where it was, so the second RemoveAt hits the
            // right series.
            for (int i= m_model.NQSER - 1 ; i>= 0 ; i--)
            {
                if (qserBool[i])
                {
                    m_model.QSER.RemoveAt(i);
                    // The group's own primary reference is cleared when it names the series being
                    // removed.
                    if (curBcGroup.PrimaryId == i + 1) curBcGroup.PrimaryId = 0;
                    // AdjustOtherBC receives the zero-based index i and compares stored references
                    // against i + 1.
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.FlowSeries);
                    // Jet/plume groups also index QSER, so their flow references are shifted too.
                    EE_Boundary.AdjustOtherBC(m_model, BoundaryType.JetPlume, i, DataSeriesType.FlowSeries);
                }
            }
        }
        /// <summary>
        /// Jet/plume counterpart of the flow-group deletion: removes the QSER series referenced
        /// through each cell's NQSERJP. It renumbers both the jet/plume groups and the
        /// flow-specified groups that share QSER.
        /// </summary>
        public static void DeleteFlowDataSeriesInBCJetPlume(Model m_model,
           BoundaryGroup curBcGroup)
        {
            var qserBool = new bool[m_model.NQSER];
            foreach (BcJetPlumeCell cell in curBcGroup.Cells)
            {
                // Zero and out-of-range references are skipped, as in the flow-group variant.
                if (cell.NQSERJP.IsBetween(1, qserBool.Length))
                    qserBool[cell.NQSERJP-1] = true;
            }

            // Same descending removal, so the marked positions stay valid while earlier entries
            // are removed.
            for (int i = m_model.NQSER - 1; i >= 0; i--)
            {
                if (qserBool[i])
                {
                    m_model.QSER.RemoveAt(i);
                    if (curBcGroup.PrimaryId == i + 1) curBcGroup.PrimaryId = 0;
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.FlowSeries);
                    EE_Boundary.AdjustOtherBC(m_model, BoundaryType.FlowSpec, i, DataSeriesType.FlowSeries);
                }
            }
        }
        /// <summary>
        /// Removes the QWRSR series referenced through NQWRSERJP by the jet/plume cells of the
        /// group. Only jet/plume groups are renumbered, as no other group type handled by
        /// AdjustOtherBC holds QWRSR references.
        /// </summary>
        public static void DeleteWRSeriesInBCJetPlume(Model m_model,
           BoundaryGroup curBcGroup)
        {
            // Sized from the current QWRSR count, whereas the flow variants size their flags from
            // NQSER.
            var qWRserBool = new bool[m_model.QWRSR.Count];
            foreach (BcJetPlumeCell cell in curBcGroup.Cells)
            {
                if (cell.NQWRSERJP.IsBetween(1, qWRserBool.Length ))
                    qWRserBool[cell.NQWRSERJP-1] = true;
            }

            for (int i = m_model.QWRSR.Count - 1; i >= 0; i--)
            {
                if (qWRserBool[i])
                {
                    // For jet/plume groups SecondaryId holds the QWRSR reference; AdjustOtherBC
                    // with WRSeries shifts the same field in the other jet/plume groups.
                    if (curBcGroup.SecondaryId == i + 1) curBcGroup.SecondaryId = 0;
                    m_model.QWRSR.RemoveAt(i);
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.WRSeries);
                }
            }
        }
        /// <summary>
        /// Removes the PSER series referenced by the first NPSER slot of each level cell in the
        /// group. It then renumbers the equilibrium references of all level groups.
        /// </summary>
        public static void DeleteFirstLevelDataSeriesInGroup(Model m_model,
            BoundaryGroup curBcGroup)
        {
            var pserBool = new bool[m_model.NPSER];
            foreach (BcLevelCell cell in curBcGroup.Cells)
            {
                // A value of 0 means the cell has no first-level series and is not marked.
                if (cell.NPSER[0] > 0)
                    pserBool[cell.NPSER[0]-1] = true;
            }

            for (int i = m_model.NPSER - 1; i >= 0; i--)
            {
                if (pserBool[i])
                {
                    if (curBcGroup.PrimaryId == i + 1) curBcGroup.PrimaryId = 0;
                    // RemoveAt is skipped when i lies at or past the current PSER count. The
                    // renumbering on the next line still runs for that position.
                    if (i < m_model.PSER.Count) m_model.PSER.RemoveAt(i);
                    // With EquilibriumSeries, AdjustOtherBC shifts PrimaryId, NPSER[0] and, while
                    // NPFORT is positive, NPSER[1] in every level group. That includes this group
                    // while it is still in BcGroupLevel.
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.EquilibriumSeries);
                }
            }
        }
        /// <summary>
        /// Same procedure as the first-level deletion, but for the second NPSER slot of each level
        /// cell.
        /// </summary>
        public static void DeleteSecondLevelDataSeriesInGroup(Model m_model, BoundaryGroup curBcGroup)
        {
            var pserBool = new bool[m_model.NPSER];
            foreach (BcLevelCell cell in curBcGroup.Cells)
            {
                // The second slot is only consulted while NPFORT is positive; with NPFORT at 0
                // nothing is marked and nothing is removed.
                if (m_model.NPFORT > 0 && cell.NPSER[1] > 0)
                {
                    pserBool[cell.NPSER[1]-1] = true;
                }
            }

            for (int i = m_model.NPSER - 1; i >= 0; i--)
            {
                if (pserBool[i])
                {
                    // Both NPSER slots point into the same PSER list, so this clears the same
                    // PrimaryId as the first-level pass.
                    if (curBcGroup.PrimaryId == i + 1) curBcGroup.PrimaryId = 0;
                    if (i < m_model.PSER.Count) m_model.PSER.RemoveAt(i);
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.EquilibriumSeries);
                }
            }
        }
        /// <summary>
        /// Renumbers the references held by every group of one boundary kind after the series at
        /// zero-based index seriesid was removed. A reference equal to seriesid + 1 becomes 0, a
        /// larger one drops by one, and smaller ones stay. Example: removing index 2 turns
        /// reference 3 into 0, 5 into 4 and leaves 1 as it was. Which fields change depends on
        /// seriesType, and a pairing that no branch handles changes nothing.
        /// </summary>
        public static void AdjustOtherBC(Model m_model, BoundaryType bcType, int seriesid, DataSeriesType seriesType)
        {
            switch (bcType)
            {
                // Flow-specified groups are only affected by flow series, through the group's
                // PrimaryId and each cell's IQSERQ.
                case BoundaryType.FlowSpec:
                    foreach(var grp in m_model.BcGroupFlow)
                    {
                        if (seriesType == DataSeriesType.FlowSeries)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        foreach(BcFlowCell cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.FlowSeries)
                            {
                                if (cell.IQSERQ == seriesid + 1)
                                    cell.IQSERQ = 0;
                                else if (cell.IQSERQ > seriesid + 1)
                                    cell.IQSERQ--;
                            }
                        }
                    }               
                    break;
                // All four level-type boundaries live in BcGroupLevel, so a call for any one of
                // them renumbers the level groups of every one of these four types.
                case BoundaryType.StageSpec:
                case BoundaryType.RadComp:
                case BoundaryType.ExteriorOpen:
                case BoundaryType.InteriorVertCF:
                    foreach (var grp in m_model.BcGroupLevel)
                    {
                        // Equilibrium series are referenced by the group's PrimaryId and by the
                        // cells' NPSER slots.
                        if (seriesType == DataSeriesType.EquilibriumSeries)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        // Harmonic series are referenced by the group's SecondaryId and each
                        // cell's NPFOR.
                        if (seriesType == DataSeriesType.HarmonicLoadSeries)
                        {
                            if (grp.SecondaryId == seriesid + 1)
                                grp.SecondaryId = 0;
                            else if (grp.SecondaryId > seriesid + 1)
                                grp.SecondaryId--;
                        }
                        foreach (BcLevelCell cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.EquilibriumSeries)
                            {
                                if (cell.NPSER[0] == seriesid + 1)
                                    cell.NPSER[0] = 0;
                                else if (cell.NPSER[0] > seriesid + 1)
                                    cell.NPSER[0]--;

                                // The second NPSER slot is shifted only while NPFORT is positive,
                                // the same condition under which
                                // DeleteSecondLevelDataSeriesInGroup reads it.
                                if (m_model.NPFORT > 0)
                                {
                                    if (cell.NPSER[1] == seriesid + 1)
                                        cell.NPSER[1] = 0;
                                    else if (cell.NPSER[1] > seriesid + 1)
                                        cell.NPSER[1]--;
                                }
                            }
                            if (seriesType == DataSeriesType.HarmonicLoadSeries)
                            {
                                if (cell.NPFOR == seriesid + 1)
                                    cell.NPFOR = 0;
                                else if (cell.NPFOR > seriesid + 1)
                                    cell.NPFOR--;
                            }
                        }
                    }
                    break;
                // Jet/plume groups carry two independent references: PrimaryId and NQSERJP point
                // into the flow series, while SecondaryId and NQWRSERJP point into QWRSR.
                case BoundaryType.JetPlume:
                    foreach (var grp in m_model.BcGroupJet)
                    {
                        if (seriesType == DataSeriesType.FlowSeries)
                        {
                            if (grp.PrimaryId == seriesid + 1)
                                grp.PrimaryId = 0;
                            else if (grp.PrimaryId > seriesid + 1)
                                grp.PrimaryId--;
                        }
                        if (seriesType == DataSeriesType.WRSeries)
                        {
                            if (grp.SecondaryId == seriesid + 1)
                                grp.SecondaryId = 0;
                            else if (grp.SecondaryId > seriesid + 1)
                                grp.SecondaryId--;
                        }
                        foreach (BcJetPlumeCell cell in grp.Cells)
                        {
                            if (seriesType == DataSeriesType.FlowSeries)
                            {
                                if (cell.NQSERJP == seriesid + 1)
                                    cell.NQSERJP = 0;
                                else if (cell.NQSERJP > seriesid + 1)
                                    cell.NQSERJP--;
                            }
                            if (seriesType == DataSeriesType.WRSeries)
                            {
                                if (cell.NQWRSERJP == seriesid + 1)
                                    cell.NQWRSERJP = 0;
                                else if (cell.NQWRSERJP > seriesid + 1)
                                    cell.NQWRSERJP--;
                            }
                        }
                    }
                    break;
                // Window/rain and structure groups hold no series references handled here, so this
                // pass leaves them unchanged.
                case BoundaryType.WindowRain:
                case BoundaryType.Structure:
                default:
                    break;
            }
        }
        /// <summary>
        /// Renumbers the concentration reference for one constituent in a group. The ICSER slot is
        /// chosen by the numeric value of the constituent type. Every cell whose reference is
        /// positive is renumbered.
        /// </summary>
        public static void DeleteEachSerieTypeInGroup(Model m_model, BoundaryGroup grp, ConstituentType type,
            int seriesid)
        {
            var icser = (int)type;
            foreach (BoundaryCell cell in grp.Cells)
            {
                // Cells with 0 (no series) or a negative value in this slot are left unchanged.
                if (cell.ICSER[icser] > 0)
                {
                    // Example with seriesid 1 removed: a reference of 2 becomes 0, 4 becomes 3,
                    // and 1 stays.
                    if (cell.ICSER[icser] == (seriesid + 1))
                    {
                        cell.ICSER[icser] = 0;
                        continue;
                    }

                    if (cell.ICSER[icser] > (seriesid + 1))
                        cell.ICSER[icser]--;
                    continue;
                }
            }
        }
        /// <summary>
        /// Renumbers the references of one constituent in every flow, jet/plume and level group
        /// after that constituent's series at zero-based index seriesid was removed. Nothing
        /// changes while that constituent's module is switched off. Window/rain and structure
        /// groups are never visited, and a constituent type without a case here does nothing.
        /// </summary>
        public static void AdjustBCAfterDeleteConcentrationSeries(Model m_model, ConstituentType type,
            int seriesid)
        {
            switch (type)
            {
                case ConstituentType.Salinity:
                    if (m_model.IsSalinityOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Salinity, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Salinity, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Salinity, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Temperature:
                    if (m_model.IsTemperatureOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Temperature, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Temperature, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Temperature, seriesid);
                        }
                    }
                    break;
                // The fecal coliform references are gated by the dye switch, not by a switch of
                // their own.
                case ConstituentType.FecalColiform:
                    if (m_model.IsDyeOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.FecalColiform, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.FecalColiform, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.FecalColiform, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Shellfish:
                    if (m_model.IsShellfishOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Shellfish, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Shellfish, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Shellfish, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Toxics:
                    if (m_model.IsToxicsOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Toxics, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Toxics, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Toxics, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Cohesive:
                    if (m_model.IsCohesiveOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Cohesive, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Cohesive, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Cohesive, seriesid);
                        }
                    }
                    break;
                case ConstituentType.Noncohesive:
                    if (m_model.IsNoncohesiveOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Noncohesive, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Noncohesive, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.Noncohesive, seriesid);
                        }
                    }
                    break;
                case ConstituentType.WaterQuality:
                    if (m_model.IsWaterQualityOn)
                    {
                        foreach (var grp in m_model.BcGroupFlow)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.WaterQuality, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupJet)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.WaterQuality, seriesid);
                        }
                        foreach (var grp in m_model.BcGroupLevel)
                        {
                            EE_Boundary.DeleteEachSerieTypeInGroup(m_model, grp, ConstituentType.WaterQuality, seriesid);
                        }
                    }
                    break;
            }

        }

      
        /// <summary>
        /// Removes the HARSER series referenced by the NPFOR value of each level cell in the group,
        /// highest index first. It then renumbers SecondaryId and NPFOR in all level groups.
        /// </summary>
        public static void DeleteHarmonicDataSeriesInGroup(Model m_model,
            BoundaryGroup curBcGroup)
        {
            var harserBool = new bool[m_model.HARSER.Count];
            foreach (BcLevelCell cell in curBcGroup.Cells)
            {
                // NPFOR of 0 means the cell has no harmonic series.
                if (cell.NPFOR > 0)
                    harserBool[cell.NPFOR - 1] = true;
            }

            for (int i = m_model.HARSER.Count - 1; i >= 0; i--)
            {
                if (harserBool[i])
                {
                    // SecondaryId is cleared before the removal when it names the series being
                    // removed.
                    if (curBcGroup.SecondaryId == i + 1) curBcGroup.SecondaryId = 0;
                    m_model.HARSER.RemoveAt(i);
                    EE_Boundary.AdjustOtherBC(m_model, curBcGroup.Type, i, DataSeriesType.HarmonicLoadSeries);
                }
            }
        }
        /// <summary>
        /// For a cell, each enabled constituent with a positive ICSER reference has that series
        /// removed from its own list, and that constituent is renumbered in the other groups. The
        /// lists are SSER, TSER, DSER, SFLSR, TXSER, SDSER, SNSER and the WQ module's CWQSR. ICSER
        /// slots 1 to 8 are read in that order.
        /// </summary>
        public static void DeleteConcentrationSeriesInGroup(Model m_model,
          BoundaryGroup grp)
        {
            foreach (BoundaryCell cell in grp.Cells)
            {
                // ICSER[1] holds the 1-based salinity reference; subtracting 1 gives the list
                // index that both RemoveAt and the renumbering pass expect.
                if (m_model.IsSalinityOn && cell.ICSER[1] > 0)
                {
                    m_model.SSER.RemoveAt(cell.ICSER[1]-1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Salinity, cell.ICSER[1]-1);
                }
                if (m_model.IsTemperatureOn && cell.ICSER[2] > 0)
                {
                    m_model.TSER.RemoveAt(cell.ICSER[2]-1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Temperature, cell.ICSER[2]-1);
                }
                if (m_model.IsDyeOn && cell.ICSER[3] > 0)
                {
                    m_model.DSER.RemoveAt(cell.ICSER[3] - 1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.FecalColiform, cell.ICSER[3] - 1);
                }
                if (m_model.IsShellfishOn && cell.ICSER[4] > 0)
                {
                    m_model.SFLSR.RemoveAt(cell.ICSER[4]-1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Shellfish, cell.ICSER[4] - 1);
                }
                if (m_model.IsToxicsOn && cell.ICSER[5] > 0)
                {
                    m_model.TXSER.RemoveAt(cell.ICSER[5]-1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Toxics, cell.ICSER[5] - 1);
                }
                if (m_model.IsCohesiveOn && cell.ICSER[6] > 0)
                {
                    m_model.SDSER.RemoveAt(cell.ICSER[6] - 1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Cohesive, cell.ICSER[6] - 1);
                }
                if (m_model.IsNoncohesiveOn && cell.ICSER[7] > 0)
                {
                    m_model.SNSER.RemoveAt(cell.ICSER[7] - 1);
                    EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.Noncohesive, cell.ICSER[7] - 1);
                }
                if (!m_model.IsWaterQualityOn || cell.ICSER[8] <= 0)
                    break;
                // Water-quality series are kept in the WQ module rather than on the model itself.
                m_model.WQModule.CWQSR.RemoveAt(cell.ICSER[8] -1);
                EE_Boundary.AdjustBCAfterDeleteConcentrationSeries(m_model, ConstituentType.WaterQuality, cell.ICSER[8] - 1);
                break;
            }
        }
        /// <summary>
        /// Deletes a boundary group and the series its cells reference after a Yes/No confirmation,
        /// which is skipped when forced is true. Any answer other than Yes returns with the model
        /// unchanged. After the deletion the group's map label is removed and the model form's menu
        /// is refreshed.
        /// </summary>
        public static void DeleteBCSandSeries(Model model, BoundaryGroup group , bool forced =false)
        {
            if (!forced && SystemHelpers.DialogService.Show($"Do you really want to delete BC Group {group.Name} and all associated series?",
                "Delete BC Group", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                return;

            // Series removal runs before the group leaves its list, so the renumbering passes also
            // update this group's cells. Concentration series are removed only after the group
            // leaves its list, so renumbering the remaining groups does not alter the ICSER values
            // still being read from this group.
            switch (group.Type)
            {
                case BoundaryType.StageSpec:
                case BoundaryType.RadComp:
                case BoundaryType.ExteriorOpen:
                case BoundaryType.InteriorVertCF:
                    DeleteFirstLevelDataSeriesInGroup(model, group);
                    // Runs after the first-level pass, so the NPSER[1] values it reads have
                    // already been shifted by that pass.
                    DeleteSecondLevelDataSeriesInGroup(model, group);
                    DeleteHarmonicDataSeriesInGroup(model, group);
                    // FindIndex returns -1 when no group in the list has this ID, and RemoveAt(-1)
                    // throws ArgumentOutOfRangeException. The group must therefore be present in
                    // the list for its type.
                    model.BcGroupLevel.RemoveAt
                        (model.BcGroupLevel.FindIndex(item => item.ID.Equals(group.ID)));
                    DeleteConcentrationSeriesInGroup(model, group);
          
                    break;
                case BoundaryType.FlowSpec:
                    DeleteFlowDataSeriesInBCFlow(model, group);
                    model.BcGroupFlow.RemoveAt(model.BcGroupFlow.FindIndex(item => item.ID.Equals(group.ID)));
                    DeleteConcentrationSeriesInGroup(model, group);   
          
                    break;
                // Window/rain and structure groups are removed without touching any series.
                case BoundaryType.WindowRain:
                    model.BcGroupWR.RemoveAt(model.BcGroupWR.FindIndex(item => item.ID.Equals(group.ID)));
          
                    break;
                case BoundaryType.Structure:
                    model.BcGroupStruct.RemoveAt(model.BcGroupStruct.FindIndex(item => item.ID.Equals(group.ID)));
         
                    break;
                case BoundaryType.JetPlume:
                    // Flow series first, then QWRSR series. The two passes touch different lists
                    // and different reference fields, so neither changes the indices the other
                    // reads.
                    DeleteFlowDataSeriesInBCJetPlume(model, group);
                    DeleteWRSeriesInBCJetPlume(model, group);
                    model.BcGroupJet.RemoveAt(model.BcGroupJet.FindIndex(item => item.ID.Equals(group.ID)));
                    DeleteConcentrationSeriesInGroup(model, group);
   
                    break;
            }

            // A TextLabel kept in Tag is taken out of its owning list; the cast requires the
            // label's Parent to be a LabelList.
            if (group.Tag is TextLabel label)
            {
                ((LabelList) label.Parent).Remove(label);
                // This only clears the local variable; group.Tag still refers to the removed
                // label.
                label = null;
            }

            // The menu refresh runs only when the model has a form attached.
            if (group.Model.Form != null) (group.Model.Form as frmModelControl).UpdateMenu();
        }

        /// <summary>
        /// Returns the first group whose FindBcCell finds a cell of that group's own kind at the
        /// given column and row. Groups are searched in this order: level, flow, window/rain,
        /// structure, jet/plume. If the position belongs to groups of several kinds, the earlier
        /// list wins, and null is returned when nothing matches.
        /// </summary>
        public static BoundaryGroup FindBcGroup(Model model, Cell cell)
        {
            var colid = cell.Col;
            var rowid = cell.Row;
            foreach (var grp in model.BcGroupLevel)
            {
                if (grp.FindBcCell(colid, rowid) is BcLevelCell)
                    return grp;
            }

            foreach (var grp in model.BcGroupFlow)
            {
                if (grp.FindBcCell(colid, rowid) is BcFlowCell)
                    return grp;
            }
            foreach (var grp in model.BcGroupWR)
            {
                if (grp.FindBcCell(colid, rowid) is BcWRCell)
                    return grp;
            }
            foreach (var grp in model.BcGroupStruct)
            {
                if (grp.FindBcCell(colid, rowid) is BcStructCell)
                    return grp;
            }
            foreach (var grp in model.BcGroupJet)
            {
                if (grp.FindBcCell(colid, rowid) is BcJetPlumeCell)
                    return grp;
            }
            return             null;
        }
        /// <summary>
        /// Opens the label options dialog on the group's TextLabel with no label list. Tag must
        /// hold a TextLabel or null for the explicit cast to succeed, and the dialog's result is
        /// not checked.
        /// </summary>
        public static void EditBcGroupLabel(System.Windows.Forms.Form parent, Model model, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group)
        {
            TextLabel textLabel = (TextLabel)group.Tag;
            EVRALIX.Common.ViewLayers.Settings.frmLabelOptions dlgLabel =
              new frmLabelOptions(null, textLabel);
            EVRALIX.Common.Utilities.SetControlCenter(parent, dlgLabel);
            dlgLabel.ShowDialog(parent);
        }
        /// <summary>
        /// Finds the group that owns the cell and edits its label through a temporary LabelList
        /// holding only that label. When the dialog returns OK, the first label it returns replaces
        /// group.Tag. Nothing happens when no group owns the cell.
        /// </summary>
        public static void EditBcGroupLabel(System.Windows.Forms.Form parent, Model model, Cell cell )
        {
            var group = FindBcGroup(model, cell);
            if (group != null)
            {
                TextLabel textLabel = (TextLabel)group.Tag;
                LabelList labelList = new LabelList();
                labelList.Add(textLabel);

                // The wrapping list takes the label's own style before it is handed to the dialog.
                labelList.Style = textLabel.Style;
                EVRALIX.Common.ViewLayers.Settings.frmLabelOptions dlgLabel =
                  new frmLabelOptions(labelList, textLabel);
                EVRALIX.Common.Utilities.SetControlCenter(parent, dlgLabel);

                if (dlgLabel.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
                {
                    group.Tag = dlgLabel.Labels[0];
                }

            }
        }

    }

}
