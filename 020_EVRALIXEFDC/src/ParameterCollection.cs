/*
 * Keeps a registry of model quantities keyed by the Parameters enum and decides, from the model's
 * configuration, which of them exist and are marked active. AddParameters builds the first set
 * from module switches. ActivateQuantities later re-syncs it through the shared
 * ActivateQuantity/AddParameter pair: it removes entries whose feature is off, re-marks the ones
 * present and creates the ones missing. Both end with CaptureDeclaredLayers, whose snapshot
 * ChangeKC reads when the layer count changes. The query methods filter the same dictionary by
 * group, activity, editability and view-option bit masks, and UpdateBed/UpdateWQ attach result
 * readers to registered entries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using System.Drawing.Imaging;
using System.Xml.Serialization;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Owns the id-to-parameter map for one model. Every entry is constructed with m_model, so all
    /// parameters here read the same model, and removing an entry is how a quantity is switched
    /// off.
    /// </summary>
    public class ParameterCollection
    {
        /// <summary>
        /// Lookup that tolerates unknown ids: a missing key yields null instead of the
        /// KeyNotFoundException that GetQuantity would raise, so callers must null-check the
        /// result.
        /// </summary>
        public Parameter.Parameter this[Parameters id]
        {
            get
            {
                if (m_qnts.ContainsKey(id))
                {
                    return m_qnts[id];
                }
                return null;
            }
        }

        /// <summary>
        /// Source of the module switches, control data, result readers and work path read
        /// throughout; assigned by the constructor.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Unit system stamped onto each parameter by AddParameter. It holds the enum's default
        /// value until ChangeUnitSystem runs, so entries added earlier carry that default until
        /// ChangeUnitSystem re-stamps them all.
        /// </summary>
        protected UnitSystem m_unit;
        /// <summary>
        /// Registry keyed by Parameters id. AddParameter never inserts key 0, and a second
        /// AddParameter for the same id replaces the earlier instance. Activity is expressed mostly
        /// by presence: ActivateQuantity removes entries to switch them off, and this class only
        /// ever sets Active to true.
        /// </summary>
        protected Dictionary<Parameters, Parameter.Parameter> m_qnts = new Dictionary<Parameters, Parameter.Parameter>();

        /// <summary>
        /// Keeps the new unit system for parameters added later, then assigns it to every parameter
        /// already in the map so old and new entries agree; with an empty map only the stored value
        /// changes.
        /// </summary>
        public void ChangeUnitSystem(UnitSystem unit_system)
        {
            m_unit = unit_system;

            foreach (var kv in m_qnts)
            {
                Parameter.Parameter param = kv.Value;
                param.UnitSystem = unit_system;
            }
        }


        /// <summary>
        /// Change all water-column grid/boundary parameters from one Kc to another.
        /// previousKc = 0 means no known prior value: set every layer-bearing param to kc.
        /// previousKc > 0 (and different from kc) means only update params that were at exactly previousKc.
        /// </summary>
        public void ChangeKC(int kc, int previousKc = 0)
        {
            // Exact matching applies only when a real prior count is given and it differs from kc.
            // Example: ChangeKC(5, 3) updates only params whose row count is 3, while ChangeKC(5,
            // 0) and ChangeKC(5, 5) both fall back to updating every param with more than one row.
            bool checkExact = previousKc > 0 && previousKc != kc;

            foreach (var kv in m_qnts)
            {
                Parameter.Parameter param = kv.Value;

                // Groups outside IsWaterColumnGroup, and parameters whose Vertical kind is
                // Constant, keep their layer count whatever kc is.
                if (!IsWaterColumnGroup(param.Group)) continue;
                if (param.Vertical == Common.Enums.VerticalKind.Constant) continue;
                // A non-negative DeclaredLayers (the snapshot from CaptureDeclaredLayers) takes
                // precedence over the live Layers value. The comparison therefore uses the
                // snapshot count even after an earlier ChangeKC has altered Layers, and Layers is
                // used only when DeclaredLayers is negative.
                int rows = param.DeclaredLayers >= 0 ? param.DeclaredLayers : param.Layers;

                // Without an exact prior count, params with 0 or 1 rows are left untouched.
                // Example: with kc = 10 and previousKc = 0, a param with 5 rows becomes 10 and one
                // with 1 row stays 1.
                bool shouldUpdate = checkExact ? (rows == previousKc) : (rows > 1);
                if (shouldUpdate)
                {
                    param.Layers = kc;
                }
            }
        }

        /// <summary>
        /// Snapshot declared layer counts after initial load from model files.
        /// </summary>
        public void CaptureDeclaredLayers()
        {
            // Records the current layer count of every registered parameter so ChangeKC can later
            // tell which ones were at the old KC. AddParameters and ActivateQuantities both call
            // this as their last step, so the snapshot covers the final set of entries.
            foreach (var kv in m_qnts)
                kv.Value?.CaptureDeclaredLayers();
        }

        /// <summary>
        /// Membership test for ChangeKC: only parameters in these eight groups can have their layer
        /// count changed. Any other group, such as Geometry, Sediment or Lagrangian, returns false
        /// and is skipped.
        /// </summary>
        private static bool IsWaterColumnGroup(Group group)
        {
            switch (group)
            {
                case Group.Boundary:
                case Group.Flow:
                case Group.Salinity:
                case Group.Temperature:
                case Group.Extinction:
                case Group.WQ:
                case Group.Toxic:
                case Group.Tracer:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shared switch used by both initialisation methods. For a present id, inactive removes it
        /// and active re-marks it Active and applies the range; both return true. For an absent id,
        /// inactive returns true with nothing to do and active returns false. Callers read false as
        /// 'create it', which gives the recurring pattern if (!ActivateQuantity(id, on))
        /// AddParameter(id, new ...).
        /// </summary>
        public bool ActivateQuantity(Parameters id, bool active, float minRange = float.NaN, float maxRange = float.NaN)
        {
            if (m_qnts.ContainsKey(id))
            {
                // Deactivation deletes the entry instead of clearing Active. The indexer and
                // GetParameter then return null for it, GetQuantity throws, and every list query
                // stops seeing it.
                if (!active)
                    m_qnts.Remove(id);
                else
                {
                    var qnt = m_qnts[id];
                    qnt.Active = active;
                    // The range is applied on every re-activation, so a call without bounds passes
                    // NaN for both limits and Parameter decides what that means. A freshly added
                    // entry does not pass through here, so it gets no range from this call.
                    qnt.SetValidRange(minRange, maxRange);
                }
                return true;
            }

            // Nothing to remove, so deactivating a missing id counts as done.
            if (!active) return true;

            // Only an active request for a missing id returns false; that is the caller's signal
            // to construct and add the parameter.
            return false;
        }

        /// <summary>
        /// Strict lookup: a missing id raises KeyNotFoundException from the dictionary indexer, so
        /// use the class indexer or GetParameter where absence is possible.
        /// </summary>
        public Parameter.Parameter GetQuantity(Parameters id)
        {
            return m_qnts[id];
        }

        /// <summary>
        /// Empties the registry only; m_model and m_unit are kept, so a following AddParameters
        /// rebuilds with the same unit system.
        /// </summary>
        public void Clear()
        {
            m_qnts.Clear();
        }

        /// <summary>
        /// Collects the groups that have at least one active, non-zero-id parameter with a non-zero
        /// View3D kind and the VIEW_3D bit in ViewOpt, mapped to each group's description text. An
        /// empty map means nothing qualifies.
        /// </summary>
        public Dictionary<Group, string> QuantityGroups3D()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            // GroupBy followed by taking the keys yields each group once, which keeps the Add
            // below from meeting a duplicate key.
            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && q.Value.View3D != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_3D) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                groups.Add(item, item.GetDescription());
            }

            return groups;
        }

        /// <summary>
        /// Same selection as QuantityGroups3D but keyed only on the VIEW_2DH bit; View3D plays no
        /// part here.
        /// </summary>
        public Dictionary<Group, string> QuantityGroups2DH()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                groups.Add(item, item.GetDescription());
            }

            return groups;
        }

        /// <summary>
        /// Like QuantityGroups2DH with the extra requirement that at least one qualifying parameter
        /// of the group is IsEditable, so a group whose 2DH parameters are all read-only is left
        /// out.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsEdiable2DH()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && q.Value.IsEditable && (q.Value.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                groups.Add(item, item.GetDescription());
            }

            return groups;
        }

        /// <summary>
        /// Groups with an active, non-zero-id parameter carrying the VIEW_2DV bit, further limited
        /// to the whitelist in the switch. A group outside it is dropped even if its parameters
        /// have the bit.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsView2DV()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_2DV) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                // Groups not listed fall to default and are not added. Example: a Boundary or
                // Salinity parameter flagged VIEW_2DV does not put its group in the result.
                switch (item)
                {
                    case Group.Geometry:
                    case Group.Flow:
                    case Group.Temperature:
                    case Group.Extinction:
                    case Group.Sediment:
                    case Group.Lagrangian:
                    case Group.WQ:
                    case Group.Toxic:
                    case Group.Transport2DV:
                    // the groups the quantities are registered under: velocities (Hydraulic),
                    // hydrodynamics, water column (Physical), thermal (ICE) and sediment bed (Bed)
                    case Group.Hydraulic:
                    case Group.Hydrodynamic:
                    case Group.Physical:
                    case Group.ICE:
                    case Group.Bed:
                        groups.Add(item, item.GetDescription());
                        break;
                    default:
                        break;
                }
            }

            return groups;
        }

        /// <summary>
        /// Groups for VIEW_VP parameters, chosen with a blacklist rather than a whitelist: any
        /// group not named in the switch is included.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsVP()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_VP) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                switch (item)
                {
                    case Group.Geometry:
                    case Group.Boundary:
                    case Group.Dam:
                    case Group.Atmospheric:
                    case Group.Wind:
                    case Group.Lagrangian:
                    case Group.Shellfish:
                        // continue applies to the foreach, so these groups skip the Add; every
                        // other group falls out of the switch and is added.
                        continue;
                }
                groups.Add(item, item.GetDescription());
            }

            return groups;
        }

        /// <summary>
        /// Builds a label list for water-quality parameters: the abbreviation with units by
        /// default, or the plain Name when withUnit is false. Labels follow the enumeration order
        /// of the matching active, non-zero-id WQ entries.
        /// </summary>
        public List<string> QuantityGroupsWQ(bool withUnit = true)
        {
            var groups = new List<string>();

            var wqQuantities = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && q.Value.Group == Group.WQ).ToList();

            // The index runs from 1 to NWQV inclusive and is used only while it is below the match
            // count, so element 0 is never listed and the length is the smaller of NWQV and count
            // minus one. Example: NWQV = 3 with 5 matches lists indices 1, 2 and 3; with 3
            // matches, only 1 and 2. WQModule must be non-null.
            for (int i = 1; i < m_model.WQModule.NWQV + 1; i++)
            {
                if (i < wqQuantities.Count)
                {
                    if (withUnit)
                        groups.Add(wqQuantities[i].Value.AbbrWithUnits());
                    else
                        groups.Add(wqQuantities[i].Value.Name);
                }
            }

            return groups;
        }

        /// <summary>
        /// Groups for VIEW_LP parameters. Geometry, Boundary, Dam and Shellfish are skipped through
        /// the continue; everything else is added.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsLProfile()
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_LP) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            foreach (var item in grps)
            {
                switch (item)
                {
                    case Group.Geometry:
                    case Group.Boundary:
                    case Group.Dam:
                    case Group.Shellfish:
                        continue;
                }
                groups.Add(item, item.GetDescription());
            }

            return groups;
        }

        /// <summary>
        /// Groups for VIEW_TS parameters. With isCalib the result is limited to the whitelist in
        /// the first switch; otherwise every qualifying group except Geometry, Dam and Shellfish is
        /// kept.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsTS(bool isCalib = false)
        {
            var groups = new Dictionary<Group, string>();

            Type enmType = typeof(Group);

            List<Group> grps = m_qnts.Where(q => q.Value.Active && q.Value.ID != 0 && (q.Value.ViewOpt & Parameter.Parameter.VIEW_TS) != 0).GroupBy(q => q.Value.Group).Select(q => q.Key).ToList();
            bool useSalinity = false;
            foreach (var item in grps)
            {
                // Calibration mode keeps only the listed groups, so Sediment or Lagrangian, for
                // example, are dropped even when flagged for time series.
                if (isCalib)
                {
                    switch (item)
                    {
                        case Group.Hydrodynamic:
                        case Group.Boundary:
                        case Group.Flow:
                        case Group.Temperature:
                        case Group.Extinction:
                        case Group.Diagenesis:
                        case Group.WQ:
                        case Group.Toxic:
                        case Group.BottomTemperature:
                        case Group.Evaporation:
                        // the groups the quantities are registered under: velocities and flows
                        // (Hydraulic), water column with temperature and salinity (Physical), thermal (ICE)
                        case Group.Hydraulic:
                        case Group.Physical:
                        case Group.ICE:
                            groups.Add(item, item.GetDescription());
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Non-calibration mode works as a blacklist: break on the three listed groups
                    // skips the Add, and default adds the group.
                    switch (item)
                    {
                        case Group.Geometry:
                        case Group.Dam:
                        case Group.Shellfish:
                            break;
                        default:
                            groups.Add(item, item.GetDescription());
                            break;
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Same null-on-missing behaviour as the indexer.
        /// </summary>
        public Parameter.Parameter GetParameter(Parameters key)
        {
            if (!m_qnts.ContainsKey(key))
                return null;
            return m_qnts[key];
        }

        /// <summary>
        /// Every parameter of the group regardless of Active or ID, unlike GetQuantityByGroup,
        /// which drops inactive and zero-id entries.
        /// </summary>
        public List<Parameter.Parameter> GetParameters(Group group)
        {
            return m_qnts.Select(p => p.Value).Where(v => v.Group == group).ToList();
        }

        /// <summary>
        /// This and the five methods below select by a single ViewOpt bit across all groups with no
        /// Active or ID filter, so entries whose Active flag is false are included.
        /// </summary>
        public List<Parameter.Parameter> GetParametersView3D()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_3D) != 0).ToList();
            return quants;
        }

        public List<Parameter.Parameter> GetParametersView2DV()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_2DV) != 0).ToList();
            return quants;
        }

        public List<Parameter.Parameter> GetParametersView2DH()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0).ToList();
            return quants;
        }

        public List<Parameter.Parameter> GetParametersViewLP()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_LP) != 0).ToList();
            return quants;
        }

        public List<Parameter.Parameter> GetParametersViewVP()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_VP) != 0).ToList();
            return quants;
        }

        public List<Parameter.Parameter> GetParametersViewTS()
        {
            List<Parameter.Parameter> quants = m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_TS) != 0).ToList();
            return quants;
        }


        /// <summary>
        /// Main per-group query. By default it returns the group's active parameters that share at
        /// least one bit with viewOpt, and the switch adds group-specific exclusions. Because of
        /// the bit test, a combined mask matches either view, but branches comparing viewOpt with
        /// == fire only for that exact flag. isCalib is read only for Toxic and isFlux only for
        /// Flow; isEdiable matters only in branches that check it.
        /// </summary>
        public List<Parameter.Parameter> GetQuatities(Group group, int viewOpt, bool isCalib = false, bool isFlux = false, bool isEdiable = false)
        {

            List<Parameter.Parameter> quants;
            switch (group)
            {
                // Both isFlux branches apply the same filter, so Flow results depend only on
                // group, Active and the view bits; isEdiable is not consulted here.
                case Group.Flow:
                    if (!isFlux)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Diagenesis:
                    // Excludes the SD_SM1/SD_SM2 pairs and the SD_SMCSOD/SD_SMNSOD ids, so the
                    // other diagenesis quantities, such as the SD_SM_ forms, remain. The excludes
                    // variable declared here is shared by the whole switch and reassigned in later
                    // cases before use.
                    var excludes = new Parameters[] { Parameters.SD_SM1NH4, Parameters.SD_SM2NH4, Parameters.SD_SM1NO3, Parameters.SD_SM2NO3, Parameters.SD_SM1PO4, Parameters.SD_SM2PO4, Parameters.SD_SM1H2S, Parameters.SD_SM2H2S, Parameters.SD_SM1SI, Parameters.SD_SM2SI, Parameters.SD_SMCSOD, Parameters.SD_SMNSOD };
                    if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.WQ:
                    // An exact VIEW_2DV request also drops the biota entries and TPN; every other
                    // viewOpt drops only TDOC and TDN. The Parameters.WQ entry is left out by the
                    // ID test in both queries below.
                    if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    {
                        excludes = new Parameters[] { Parameters.BiotaW, Parameters.BiotaLength, Parameters.BiotaRespiration, Parameters.BiotaDeath, Parameters.TPN, Parameters.TDOC, Parameters.TDN };
                    }
                    else
                    {
                        excludes = new Parameters[] { Parameters.TDOC, Parameters.TDN };
                    }
                    // The editable query checks IsEditable and the WQ id but not the excludes
                    // array, so an editable TDOC or TDN entry can appear here.
                    if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.IsEditable && q.Value.ID != Parameters.WQ && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && q.Value.ID != Parameters.WQ && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }

                    break;
                case Group.Sediment:               
                    // The 2DH list keeps BedMap; every other view also excludes it, alongside
                    // BottomElevation and the SD_calc, SD_dpm, SD_por and SD_T ids.
                    if (viewOpt == Parameter.Parameter.VIEW_2DH)
                    {
                        excludes = new Parameters[] { Parameters.BottomElevation, Parameters.SD_calc , Parameters.SD_dpm , Parameters.SD_por, Parameters.SD_T };
                    }
                    else
                    {
                        excludes = new Parameters[] { Parameters.BottomElevation, Parameters.SD_calc, Parameters.SD_dpm, Parameters.SD_por, Parameters.SD_T, Parameters.BedMap };
                    }
                    if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Lagrangian:

                    // Without oil, only the particle count is offered, and only when its view bits
                    // match. It is read without an Active check through the dictionary indexer, so
                    // PCount must be registered or this throws KeyNotFoundException.
                    if (!m_model.LPTModule.IsOil())
                    {
                        quants = new List<Parameter.Parameter>();
                        if ((m_qnts[Parameters.PCount].ViewOpt & viewOpt) != 0)
                        {
                            quants.Add(m_qnts[Parameters.PCount]);
                        }
                    }
                    else
                    {
                        // With oil, the particle position entries and the oil property entries are
                        // whitelisted and must still be active and match viewOpt.
                        var usedLPT = new Parameters[] { Parameters.PCount, Parameters.ParPos, Parameters.ParPosX, Parameters.ParPosY, Parameters.ParPosZ, Parameters.OilDensity, Parameters.OilThickness, Parameters.OilVolume, Parameters.OilWeight, Parameters.OilVol_Thick };
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && usedLPT.Contains(q.Key) && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Hydrodynamic:
                    // An exact VIEW_2DV request returns all active matching entries and ignores
                    // isEdiable; other views apply IsEditable only when asked.
                    if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    { 
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Transport:
                    // For exact VIEW_2DV or VIEW_TS, only the BottomElevation entry of this group
                    // can be returned; other views use the usual editable/non-editable split.
                    if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.ID == Parameters.BottomElevation && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else if (viewOpt == Parameter.Parameter.VIEW_TS)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.ID == Parameters.BottomElevation && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Geometry:
                    // An exact VIEW_2DV request narrows geometry to the Grid and CMSpecial
                    // entries; other views return every active matching geometry parameter.
                    if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ID == Parameters.Grid || q.Value.ID == Parameters.CMSpecial) && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Salinity:
                    // Only the 2DH view excludes DT from this group; other views return every
                    // matching entry.
                    if (viewOpt == Parameter.Parameter.VIEW_2DH)
                    {
                        excludes = new Parameters[] { Parameters.DT };
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && !excludes.Contains(q.Value.ID) && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                case Group.Toxic:
                    // isCalib takes precedence over isEdiable: calibration lists drop the TOXB
                    // entry and do not check IsEditable.
                    if (isCalib)
                    {
                            quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.ID != Parameters.TOXB && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
                default:
                    // Groups without a special case: active, view-matched entries, optionally
                    // limited to editable ones.
                    if (isEdiable)
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.IsEditable && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    else
                    {
                        quants = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && (q.Value.ViewOpt & viewOpt) != 0).Select(q => q.Value).ToList();
                    }
                    break;
            }
            return quants;
        }

        /// <summary>
        /// Active, non-zero-id parameters of one group with no view filter. Lagrangian is
        /// special-cased as in GetQuatities, but its oil whitelist is shorter and leaves out the
        /// oil property entries.
        /// </summary>
        public List<Parameter.Parameter> GetQuantityByGroup(Group group)
        {
            List<Parameter.Parameter> orderedItems;
            if (group != Group.Lagrangian)
            {
                orderedItems = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && q.Value.ID != 0).Select(q => q.Value).ToList();
            }
            else
            {
                if (!m_model.LPTModule.IsOil())
                {
                    // The non-oil case returns PCount unconditionally, without Active or view
                    // checks; the dictionary indexer throws KeyNotFoundException if PCount is not
                    // registered.
                    orderedItems = new List<Parameter.Parameter>();
                    orderedItems.Add(m_qnts[Parameters.PCount]);
                }
                else
                {
                    var usedLPT = new Parameters[] { Parameters.PCount, Parameters.ParPos, Parameters.ParPosX, Parameters.ParPosY, Parameters.ParPosZ };
                    orderedItems = m_qnts.Where(q => q.Value.Group == group && q.Value.Active && usedLPT.Contains(q.Key)).Select(q => q.Value).ToList();
                }
            }
            return orderedItems;
        }

        

        #region Initialization

        /// <summary>
        /// Starts with an empty registry and the default unit system; AddParameters or
        /// ActivateQuantities must run before any query returns parameters.
        /// </summary>
        public ParameterCollection(Model model)
        {
            m_model = model;
        }

        /// <summary>
        /// True only when temperature is on and the evaporative-losses option is above 1; with
        /// temperature off, TempModule is not read.
        /// </summary>
        bool IsEvaporationWC()
        {
            if (!m_model.IsTemperatureOn) return false;

            return (m_model.TempModule.ControlData.EvaporativeLosses.Option > 1);
        }

        /// <summary>
        /// Decides by opening the results file itself, returning true when the water-column output
        /// reports IsBdldBc above 0. It requires noncohesive sediment, an existing EE_WC.OUT and a
        /// non-null OutputWC reader; if any of these is missing, it returns false.
        /// </summary>
        bool IsBedloadWC()
        {
            if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                // The file name is joined after the #output folder, so the path is the work path,
                // then #output, then EE_WC.OUT.
                var name = Path.Combine(m_model.WorkPath, "#output\\", "EE_WC.OUT");
                if (File.Exists(name))
                {
                    var data = m_model.Results.OutputWC;
                    if (data == null)
                    {
                        return false;
                    }
                    // The shared OutputWC reader held by Results is opened on that file, read for
                    // one flag and closed again, so calling this has a side effect on that reader.
                    data.Open(name, false);
                    bool hasBedloadBc = (data.IsBdldBc > 0);
                    data.Close();

                    return hasBedloadBc;
                }
            }
            return false;
        }

        /// <summary>
        /// Syncs all atmospheric entries to one switch, NASER &gt; 0: each is removed when the
        /// switch is off, re-marked when present, or created when missing. ArainATM and AevapATM
        /// follow this switch here as well.
        /// </summary>
        public void ActiveAtmospheric()
        {
            var active = m_model.AtmModule.NASER > 0;

            if (!ActivateQuantity(Parameters.AWEIGHT, active))
                AddParameter(Parameters.AWEIGHT, new AtmosphericWeight(m_model));

            if (!ActivateQuantity(Parameters.ASER_Station, active))
                AddParameter(Parameters.ASER_Station, new AtmStation(m_model));

            if (!ActivateQuantity(Parameters.ATMSHD, active))
                AddParameter(Parameters.ATMSHD, new AtmosphericShading(m_model));

            if (!ActivateQuantity(Parameters.APRESS, active))
                AddParameter(Parameters.APRESS, new AirPressure(m_model));

            if (!ActivateQuantity(Parameters.AIRTEMP, active))
                AddParameter(Parameters.AIRTEMP, new AirTemperature(m_model));

            if (!ActivateQuantity(Parameters.VAPPRESS, active))
                AddParameter(Parameters.VAPPRESS, new RelativeHumidity(m_model));

            if (!ActivateQuantity(Parameters.ArainATM, active))
                AddParameter(Parameters.ArainATM, new AtmRainfall(m_model));

            if (!ActivateQuantity(Parameters.AevapATM, active))
                AddParameter(Parameters.AevapATM, new AtmEvaporation(m_model));

            if (!ActivateQuantity(Parameters.SOLRAD, active))
                AddParameter(Parameters.SOLRAD, new Parameter.SolarRadiation(m_model));

            if (!ActivateQuantity(Parameters.CLOUD, active))
                AddParameter(Parameters.CLOUD, new CloudCover(m_model));

            if (!ActivateQuantity(Parameters.ASER, active))
                AddParameter(Parameters.ASER, new Parameter.ASER(m_model));
        }

        /// <summary>
        /// Same pattern for the wind entries, switched on NWSER &gt; 0.
        /// </summary>
        public void ActiveWind()
        {
            bool active = m_model.WindModule.NWSER > 0;

            if (!ActivateQuantity(Parameters.WINDWEIGHT, active))
                AddParameter(Parameters.WINDWEIGHT, new WindWeight(m_model));

            if (!ActivateQuantity(Parameters.WSER_Station, active))
                AddParameter(Parameters.WSER_Station, new WindStation(m_model));

            if (!ActivateQuantity(Parameters.WINDSHLT, active))
                AddParameter(Parameters.WINDSHLT, new WindShelter(m_model));

            if (!ActivateQuantity(Parameters.WIND, active))
                AddParameter(Parameters.WIND, new WindVector(m_model));

            if (!ActivateQuantity(Parameters.IWS, active))
                AddParameter(Parameters.IWS, new WindSpeed(m_model));

            if (!ActivateQuantity(Parameters.IWD, active))
                AddParameter(Parameters.IWD, new WindDirection(m_model));

            if (!ActivateQuantity(Parameters.WSER, active))
                AddParameter(Parameters.WSER, new Parameter.WSER(m_model));
        }

        /// <summary>
        /// Re-syncs the registry with the model's current configuration. For each feature it
        /// computes one switch and applies it to the related ids through ActivateQuantity. It
        /// creates an instance only when an id is absent and its switch is on, so existing
        /// instances and their state are kept. Ids with no AddParameter fallback, such as SandBds,
        /// SandBdri and the SF_ entries, can only be kept or removed here. It ends by snapshotting
        /// layer counts.
        /// </summary>
        public void ActivateQuantities()
        {
            bool active = true;

            //Geometry
            active = m_model.Grid.ControlData.GridVertical.Option != EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Uniform;
            // The bottom-layer and layer entries exist only when the vertical grid option is not
            // Uniform.
            if (!ActivateQuantity(Parameters.BELV, active))
                AddParameter(Parameters.BELV, new BottomLayerSGZ(m_model));

            if (!ActivateQuantity(Parameters.SGZ, active))
                AddParameter(Parameters.SGZ, new GridLayersSGZ(m_model));

            if (!ActivateQuantity(Parameters.MHK, m_model.IsMHKOn))
                AddParameter(Parameters.MHK, new MHKClass(m_model));

            if (!ActivateQuantity(Parameters.VEGTYP, m_model.IsVegetationOn))
                AddParameter(Parameters.VEGTYP, new VegetationClass(m_model));
            if (!ActivateQuantity(Parameters.DVEGE, m_model.IsVegetationOn))
                AddParameter(Parameters.DVEGE, new VegetationDensity(m_model));
            if (!ActivateQuantity(Parameters.DIAM, m_model.IsVegetationOn))
                AddParameter(Parameters.DIAM, new VegetationDiameter(m_model));
            if (!ActivateQuantity(Parameters.HEIGHT, m_model.IsVegetationOn))
                AddParameter(Parameters.HEIGHT, new VegetationHeight(m_model));
            if (!ActivateQuantity(Parameters.VDEPTH, m_model.IsVegetationOn))
                AddParameter(Parameters.VDEPTH, new VegetationDepth(m_model));
            if (!ActivateQuantity(Parameters.VEGH, m_model.IsVegetationOn))
                AddParameter(Parameters.VEGH, new VegetationDrag(m_model));

            // Atmosphere and wind are synced by their own methods, which switch on NASER and
            // NWSER.
            ActiveAtmospheric();
            ActiveWind();

            // The velocity and discharge entries depend on velocity results being ready, not on
            // any input option.
            active = m_model.Results.IsOutputVelReady;
            if (!ActivateQuantity(Parameters.VEL, active))
                AddParameter(Parameters.VEL, new VelocityVector(m_model));

            if (!ActivateQuantity(Parameters.VELMAG, active))
                AddParameter(Parameters.VELMAG, new VelocityMagnitude(m_model));

            if (!ActivateQuantity(Parameters.VELANG, active))
                AddParameter(Parameters.VELANG, new VelocityDirection(m_model));

            if (!ActivateQuantity(Parameters.VELMAGXYZ, active))
                AddParameter(Parameters.VELMAGXYZ, new VelocityMagnitudeXYZ(m_model));

            if (!ActivateQuantity(Parameters.Xvel, active))
                AddParameter(Parameters.Xvel, new X_Velocity(m_model));

            if (!ActivateQuantity(Parameters.Yvel, active))
                AddParameter(Parameters.Yvel, new Y_Velocity(m_model));

            if (!ActivateQuantity(Parameters.Zvel, active))
                AddParameter(Parameters.Zvel, new Z_Velocity(m_model));

            if (!ActivateQuantity(Parameters.QLOC, active))
                AddParameter(Parameters.QLOC, new FlowDischarge(m_model));

            active = m_model.TracerModule.Enabled;
            if (!ActivateQuantity(Parameters.TRAC, active))
                AddParameter(Parameters.TRAC, new Dye(m_model));

            active = m_model.IsShellfishOn;
            if (!ActivateQuantity(Parameters.SHLF, active))
                AddParameter(Parameters.SHLF, new ShellfishLarvae(m_model));

            active = m_model.IsSalinityOn;
            // Salinity gets a valid range of 0 to 50 each time it is re-activated; when it is
            // created anew instead, this call applies no range.
            if (!ActivateQuantity(Parameters.SALINITY, active, 0f, 50f))
                AddParameter(Parameters.SALINITY, new Salinity(m_model));

            active = m_model.IsTemperatureOn;
            // Temperature's lower bound is -2.5 when active. The same switch then drives the
            // extinction, Secchi, solar, bed-temperature and heat-coefficient entries below, so
            // all of them follow the temperature module.
            if (!ActivateQuantity(Parameters.TEMP, active, (active) ? -2.5f : 0f, 50f))
                AddParameter(Parameters.TEMP, new Temperature(m_model));

            if (!ActivateQuantity(Parameters.TVEXTC, active))
                AddParameter(Parameters.TVEXTC, new ExtinctionCoeff(m_model));

            if (!ActivateQuantity(Parameters.TVEXTC_BACK, active))
                AddParameter(Parameters.TVEXTC_BACK, new BackgroundExtinctionCoeff(m_model));

            if (!ActivateQuantity(Parameters.ZS, active))
                AddParameter(Parameters.ZS, new SecchiDepth(m_model));

            if (!ActivateQuantity(Parameters.SWRATNS, active))
                AddParameter(Parameters.SWRATNS, new SolarRadWater(m_model));

            if (!ActivateQuantity(Parameters.SWRATNS_SB, active))
                AddParameter(Parameters.SWRATNS_SB, new SolarRadBed(m_model));

            if (!ActivateQuantity(Parameters.TBED, active))
                AddParameter(Parameters.TBED, new BedTemperature(m_model));

            if (!ActivateQuantity(Parameters.DQH, active))
                AddParameter(Parameters.DQH, new ThermalThickness(m_model));

            if (!ActivateQuantity(Parameters.QSB, active))
                AddParameter(Parameters.QSB, new EvaporativeCoef(m_model));

            if (!ActivateQuantity(Parameters.QCB, active))
                AddParameter(Parameters.QCB, new ConvectiveCoef(m_model));

            // Rain and evaporation are touched only when IsEvaporationWC holds; otherwise both
            // keep whatever state they already have.
            if (IsEvaporationWC())
            {
                if (!ActivateQuantity(Parameters.rain, active))
                    AddParameter(Parameters.rain, new Rainfall(m_model));

                if (!ActivateQuantity(Parameters.evapo, active))
                    AddParameter(Parameters.evapo, new Evaporation(m_model));
            }

            active = m_model.IsSedimentOn;
            if (!ActivateQuantity(Parameters.SEDBEDO, active))
                AddParameter(Parameters.SEDBEDO, new SuspendedSediment(m_model));

            active = m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled;
            // Cohesive water-column sediment is on for the ZLJ model or for cohesive classes, with
            // a 0 to 100000 range applied on re-activation.
            if (!ActivateQuantity(Parameters.SEDDIA, active, 0f, 100000f))
                AddParameter(Parameters.SEDDIA, new CohesiveSedimentWC(m_model));

            active = m_model.SedimentModule.SedOrg.NonCohesives.Enabled;
            if (!ActivateQuantity(Parameters.SNDDIA, active, 0f, 100000f))
                AddParameter(Parameters.SNDDIA, new NoncohesiveSedimentWC(m_model));

            // Unlike the other switches, this one comes from reading the results file through
            // IsBedloadWC.
            active = IsBedloadWC();
            if (!ActivateQuantity(Parameters.QSBDLDOUT, active))
                AddParameter(Parameters.QSBDLDOUT, new BedLoadWC(m_model));

            active = m_model.SedimentModule.SedOrg.NonCohesives.Enabled && m_model.SedimentModule.IsBedload;
            // With no fallback, these ids can be re-marked or removed here but are never created,
            // so they only exist if already registered.
            ActivateQuantity(Parameters.SandBds, active);
            ActivateQuantity(Parameters.SandBdri, active);

            active = m_model.SedimentModule.ControlData.HardBottomOption > 0;
            // The bed map follows the hard-bottom option alone, independent of IsSedimentOn.
            if (!ActivateQuantity(Parameters.BedMap, active))
                AddParameter(Parameters.BedMap, new BedSedimentMap(m_model));

            active = m_model.IsSedimentOn;
            var sedBedStr = 0;
            if (!ActivateQuantity(Parameters.SED, active))
                AddParameter(Parameters.SED, new BedSedimentTop(m_model));

            // sedBedStr is read from the sediment control data only with sediment on, and stays 0
            // otherwise, as in AddParameters.
            if (active)
                sedBedStr = (int)m_model.SedimentModule.ControlData.SedOrg.IsBedStr;

            if (!ActivateQuantity(Parameters.ERBOTTOM, active))
                AddParameter(Parameters.ERBOTTOM, new BedSedimentChange(m_model));

            if (!ActivateQuantity(Parameters.SEDTOPO, active))
                AddParameter(Parameters.SEDTOPO, new BedSedimentTopography(m_model));

            if (!ActivateQuantity(Parameters.BOTTHK, active))
                AddParameter(Parameters.BOTTHK, new BedSedimentThickness(m_model));

            if (!ActivateQuantity(Parameters.BedMass, active))
                AddParameter(Parameters.BedMass, new BedSedimentMass(m_model));

            if (!ActivateQuantity(Parameters.BedMassFrac, active))
                AddParameter(Parameters.BedMassFrac, new BedSedimentFraction(m_model));

            if (!ActivateQuantity(Parameters.BEDDENSITY, active))
                AddParameter(Parameters.BEDDENSITY, new BedSedimentDensity(m_model));

            if (!ActivateQuantity(Parameters.BEDVOID, active))
                AddParameter(Parameters.BEDVOID, new BedSedimentPorosity(m_model));

            if (!ActivateQuantity(Parameters.SEDDMEAN, active))
                AddParameter(Parameters.SEDDMEAN, new BedSedimentD50(m_model));

            active = m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ;
            if (!ActivateQuantity(Parameters.SedCoreZone, active))
                AddParameter(Parameters.SedCoreZone, new SedZLJCoreZone(m_model));

            if (!ActivateQuantity(Parameters.SedZLJBedStress, active))
                AddParameter(Parameters.SedZLJBedStress, new SEDZLJShearStress(m_model));

            if (!ActivateQuantity(Parameters.SedZLJActiveSedimentDiameter, active))
                AddParameter(Parameters.SedZLJActiveSedimentDiameter, new SEDZLJD50Active(m_model));

            if (!ActivateQuantity(Parameters.SedZLJErateEmerge, active))
                AddParameter(Parameters.SedZLJErateEmerge, new SedZLJErosionRate(m_model));

            if (!ActivateQuantity(Parameters.SedZLJDrateEmerge, active))
                AddParameter(Parameters.SedZLJDrateEmerge, new SedZLJDepositionRate(m_model));

            if (!ActivateQuantity(Parameters.SedZLJNetRateEmerge, active))
                AddParameter(Parameters.SedZLJNetRateEmerge, new SedZLJNetRate(m_model));

            if (!ActivateQuantity(Parameters.SedZLJToxicLoad, active))
                AddParameter(Parameters.SedZLJToxicLoad, new SedZLJToxicLoad(m_model));

            if (!ActivateQuantity(Parameters.SedZLJFlowBedLoad, active))
                AddParameter(Parameters.SedZLJFlowBedLoad, new SedZLJBedloadFlux(m_model));

            if (!ActivateQuantity(Parameters.SedZLJBLVector, active))
                AddParameter(Parameters.SedZLJBLVector, new SedZLJBedLoadVector(m_model));

            if (!ActivateQuantity(Parameters.SedZLJBL, active))
                AddParameter(Parameters.SedZLJBL, new SedZLJBedLoadMass(m_model));

            // Total bed shear is used for every sedBedStr except 1, and the two grain shears only
            // for 1. Example: with sediment off, sedBedStr is 0, so TAU is active and TAUB/TAUBN
            // are removed. With sedBedStr 2, TAU stays active and the grain shears are removed,
            // whereas AddParameters adds all three for that value.
            active = sedBedStr != 1;
            if (!ActivateQuantity(Parameters.TAU, active))
                AddParameter(Parameters.TAU, new TotalBedShear(m_model));

            active = sedBedStr == 1;
            if (!ActivateQuantity(Parameters.TAUB, active))
                AddParameter(Parameters.TAUB, new CohesiveGrainShear(m_model));

            if (!ActivateQuantity(Parameters.TAUBN, active))
                AddParameter(Parameters.TAUBN, new NoncohesiveGrainShear(m_model));

            active = m_model.ChemFate.Enabled;
            if (!ActivateQuantity(Parameters.TOX, active))
                AddParameter(Parameters.TOX, new ToxicWC(m_model));

            // active is narrowed, not recomputed: the water-column partition entry needs chemical
            // fate on and IsVarParW.
            active = active && m_model.ChemFate.IsVarParW;
            if (!ActivateQuantity(Parameters.PARTCF, active))
                AddParameter(Parameters.PARTCF, new ToxicWCPartition(m_model));

            // Bed toxics need both chemical fate and sediment; the bed partition entry below
            // further needs IsVarParB.
            active = m_model.ChemFate.Enabled && m_model.IsSedimentOn;
            if (!ActivateQuantity(Parameters.TOXB, active))
                AddParameter(Parameters.TOXB, new ToxicBed(m_model));

            active = active && m_model.ChemFate.IsVarParB;
            if (!ActivateQuantity(Parameters.PARTCS, active))
                AddParameter(Parameters.PARTCS, new ToxicBedPartition(m_model));

            // The current and wave shear, height, period, direction, length, vector and cell
            // entries all follow IsWaveOn.
            active = m_model.IsWaveOn;
            if (!ActivateQuantity(Parameters.tbcurrent, active))
                AddParameter(Parameters.tbcurrent, new CurrentShearStress(m_model));

            if (!ActivateQuantity(Parameters.WAVE, active))
                AddParameter(Parameters.WAVE, new WaveShearStress(m_model));

            if (!ActivateQuantity(Parameters.WHEIGHT, active))
                AddParameter(Parameters.WHEIGHT, new WaveHeight(m_model));

            if (!ActivateQuantity(Parameters.WPERIOD, active))
                AddParameter(Parameters.WPERIOD, new WavePeriod(m_model));

            if (!ActivateQuantity(Parameters.WDIRECT, active))
                AddParameter(Parameters.WDIRECT, new WaveDirection(m_model));

            if (!ActivateQuantity(Parameters.WLENGTH, active))
                AddParameter(Parameters.WLENGTH, new WaveLength(m_model));

            if (!ActivateQuantity(Parameters.WVEL, active))
                AddParameter(Parameters.WVEL, new WaveVector(m_model));

            if (!ActivateQuantity(Parameters.WAVEPEAK, active))
                AddParameter(Parameters.WAVEPEAK, new WaveCell(m_model));

            // Besides waves on, the dissipation entry and the Sxx, Syy and Sxy stress entries need
            // a non-null WaveModule and wave option 4.
            active = m_model.IsWaveOn && m_model.WaveModule != null && m_model.HydroModule.ControlData.Waves.Option == 4;
            if (!ActivateQuantity(Parameters.WSDISSIP, active))
                AddParameter(Parameters.WSDISSIP, new WaveDissipation(m_model));

            if (!ActivateQuantity(Parameters.WVSXX, active))
                AddParameter(Parameters.WVSXX, new WaveStressSxx(m_model));

            if (!ActivateQuantity(Parameters.WVSYY, active))
                AddParameter(Parameters.WVSYY, new WaveStressSyy(m_model));

            if (!ActivateQuantity(Parameters.WVSXY, active))
                AddParameter(Parameters.WVSXY, new WaveStressSxy(m_model));

            active = m_model.IsIceOn;
            if (!ActivateQuantity(Parameters.ICETHICK, active))
                AddParameter(Parameters.ICETHICK, new IceThickness(m_model));

            if (!ActivateQuantity(Parameters.ICETEMP, active))
                AddParameter(Parameters.ICETEMP, new IceTemperature(m_model));

            // Ice weights need ice on, more than one ice time series and ice option 1, so a single
            // series keeps ICE_WEIGHT off.
            active = m_model.IsIceOn && m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1 && m_model.TempModule.ControlData.Ice.IceOption == 1;
            if (!ActivateQuantity(Parameters.ICE_WEIGHT, active))
                AddParameter(Parameters.ICE_WEIGHT, new IceWeight(m_model));

            active = m_model.IsWaterQualityOn;

            // type is reused for the four reflection loops below (WaterQuality, RootCarbon,
            // SedimentDiagenesis and Shellfish), each scanning the assembly that defines its type.
            Type type = typeof(Parameter.WaterQuality.WaterQuality);

            // useDiatom needs water quality on, IsWQ102 false and NALGAE above 0; useZoo needs the
            // same plus zooplankton on with NZOOP above 0. Example: water quality on, IsWQ102
            // false and NALGAE = 2 give useDiatom true.
            var useDiatom = active && !m_model.WQModule.IsWQ102 && m_model.NALGAE > 0;
            var useZoo = active && !m_model.WQModule.IsWQ102 && m_model.IsZooplanktonOn && m_model.NZOOP > 0;

            // get all class inheriting from "WaterQuality" including WaterQuality class
            foreach (var item in Assembly.GetAssembly(type).GetTypes().Where(t => t.IsClass && !t.IsAbstract &&
                (t.IsSubclassOf(type) || t == type)))
            {
                // Every concrete WaterQuality type is constructed with the model as its only
                // constructor argument, even when its id ends up inactive; a type without such a
                // constructor makes CreateInstance throw. If several types report the same ID, the
                // first met while it is absent is added and later ones only re-mark it. ID 0 is
                // never stored, since AddParameter ignores that key.
                var wq = (Parameter.WaterQuality.WaterQuality)Activator.CreateInstance(item, m_model);

                bool status;
                switch (wq.ID)
                {
                    case Parameters.CHC:
                    case Parameters.CHD:
                    case Parameters.CHG:
                    case Parameters.ALGAE1:
                    case Parameters.ALGAE2:
                    case Parameters.ALGAE3:
                    case Parameters.ALGAE4:
                    case Parameters.ALGAE5:
                    case Parameters.ALGAE6:
                    case Parameters.ALGAE7:
                    case Parameters.ALGAE8:
                    case Parameters.ALGAE9:
                    case Parameters.ALGAE10:
                    case Parameters.ALGAETotalN:
                    case Parameters.ALGAETotalP:
                    case Parameters.TotalPhysical:
                    case Parameters.ALGAETotalC:
                    case Parameters.ALGAETotalSi:
                    case Parameters.ALGAETotalChl:
                    case Parameters.ALGAEGrowthRate:
                    case Parameters.ALGAEBiomass:
                        // The algae entries are on when water quality is on and useDiatom is
                        // false. With useDiatom true, as in the NALGAE = 2 example, all of them
                        // are removed and the macroalgae and biota group below is kept instead.
                        status = !useDiatom && active;
                        if (!ActivateQuantity(wq.ID, status))
                            AddParameter(wq.ID, wq);
                        break;

                    // only for Macroalgae
                    case Parameters.MacroalgaeC:
                    case Parameters.MacroalgaeN:
                    case Parameters.MacroalgaeP:
                    case Parameters.MacroalgaeGrowth:
                    case Parameters.MacroalgaeRespiration:
                    case Parameters.MacroalgaeDeath:
                    case Parameters.BiotaW:
                    case Parameters.BiotaGrowth:
                        status = active && useDiatom;
                        if (!ActivateQuantity(wq.ID, status))
                            AddParameter(wq.ID, wq);
                        break;

                    case Parameters.BiotaLength:
                    case Parameters.P_BTSTLayer:
                        // Biota length and layers-penetrated need useDiatom and at least one
                        // phytoplankton class whose mobility_flag is 0; active is not rechecked
                        // because useDiatom already includes it.
                        status = useDiatom && m_model.WQModule.SubModules.Phyto.Classes.Where(s => s.mobility_flag == 0).
                            ToList().Count > 0;
                        if (!ActivateQuantity(wq.ID, status))
                            AddParameter(wq.ID, wq);
                        break;

                    case Parameters.ZOO:
                        status = active && useZoo;
                        if (!ActivateQuantity(wq.ID, status))
                            AddParameter(wq.ID, wq);
                        break;

                    default:
                        // Any other WaterQuality type simply follows the water-quality switch.
                        if (!ActivateQuantity(wq.ID, active))
                            AddParameter(wq.ID, wq);
                        break;
                }
            }            

            // Root-carbon types need ISRPEM to be exactly 1 here, while AddParameters adds its
            // carbon entries for any ISRPEM above 0.
            active = m_model.IsWaterQualityOn && m_model.WQModule.ISRPEM == 1;
            type = typeof(RootCarbon);
            // get all class inheriting from "RootCarbon" including RootCarbon class
            foreach (var item in Assembly.GetAssembly(type).GetTypes().Where(t => t.IsClass && !t.IsAbstract &&
                (t.IsSubclassOf(type) || t == type)))
            {
                var wq = (RootCarbon)Activator.CreateInstance(item, m_model);
                if (!ActivateQuantity(wq.ID, active))
                    AddParameter(wq.ID, wq);
            }

            active = m_model.IsDiagenesisOn;
            type = typeof(SedimentDiagenesis);
            // get all class inheriting from "SedimentDiagenesis" including SedimentDiagenesis class
            foreach (var item in Assembly.GetAssembly(type).GetTypes().Where(t => t.IsClass && !t.IsAbstract &&
                (t.IsSubclassOf(type) || t == type)))
            {
                var wq = (SedimentDiagenesis)Activator.CreateInstance(item, m_model);
                // Diagenesis types reporting ID 0 are skipped before ActivateQuantity is called.
                if (wq.ID != 0)
                {
                    if (!ActivateQuantity(wq.ID, active))
                        AddParameter(wq.ID, wq);
                }
            }

            active = m_model.IsWaterQualityOn && m_model.IsFluxOn;
            // active is set before this check, so the six flux ids below use it whatever IWQBEN
            // is; when IWQBEN is not 2, the mud and sand entries are left as they are.
            if (m_model.WQModule.IWQBEN == 2)
            {
                ActivateQuantity(Parameters.SF_Mud, active);
                ActivateQuantity(Parameters.SF_Sand, active);
                ActivateQuantity(Parameters.SF_PercentMud, active);
            }

            // These flux ids have no AddParameter fallback, so they are only removed or re-marked;
            // within this class only AddParameters creates them, when water quality and flux are
            // both on.
            ActivateQuantity(Parameters.SF_SOD, active);
            ActivateQuantity(Parameters.SF_COD, active);
            ActivateQuantity(Parameters.SF_SAD, active);
            ActivateQuantity(Parameters.SF_NO3, active);
            ActivateQuantity(Parameters.SF_NH4, active);
            ActivateQuantity(Parameters.SF_PO4, active);

            active = m_model.IsShellfishFarmOn;
            // Shellfish-farm types are found by reflection like the water-quality ones, and all
            // follow IsShellfishFarmOn.
            type = typeof(Shellfish);
            // get all class inheriting from "Shellfish" including Shellfish class
            foreach (var item in Assembly.GetAssembly(type).GetTypes().Where(t => t.IsClass && !t.IsAbstract &&
                (t.IsSubclassOf(type) || t == type)))
            {
                var wq = (Shellfish)Activator.CreateInstance(item, m_model);
                if (!ActivateQuantity(wq.ID, active))
                    AddParameter(wq.ID, wq);
            }

            // All ten particle and oil entries follow IsLPTOn; the oil-specific selection happens
            // later, in GetQuatities and GetQuantityByGroup.
            active = m_model.IsLPTOn;
            if (!ActivateQuantity(Parameters.PCount, active))
                AddParameter(Parameters.PCount, new ParticleCount(m_model));

            if (!ActivateQuantity(Parameters.OilDensity, active))
                AddParameter(Parameters.OilDensity, new OilDensity(m_model));

            if (!ActivateQuantity(Parameters.OilThickness, active))
                AddParameter(Parameters.OilThickness, new OilThickness(m_model));

            if (!ActivateQuantity(Parameters.OilVol_Thick, active))
                AddParameter(Parameters.OilVol_Thick, new OilVolume_Thickness(m_model));

            if (!ActivateQuantity(Parameters.OilVolume, active))
                AddParameter(Parameters.OilVolume, new OilVolume(m_model));

            if (!ActivateQuantity(Parameters.OilWeight, active))
                AddParameter(Parameters.OilWeight, new OilWeight(m_model));

            if (!ActivateQuantity(Parameters.ParPos, active))
                AddParameter(Parameters.ParPos, new ParticlePosition(m_model));

            if (!ActivateQuantity(Parameters.ParPosX, active))
                AddParameter(Parameters.ParPosX, new ParticlePositionX(m_model));

            if (!ActivateQuantity(Parameters.ParPosY, active))
                AddParameter(Parameters.ParPosY, new ParticlePositionY(m_model));

            if (!ActivateQuantity(Parameters.ParPosZ, active))
                AddParameter(Parameters.ParPosZ, new ParticlePositionZ(m_model));

            // The groundwater rate entries need a groundwater module and ISGWIE above 0.
            active = m_model.GroundwaterModule != null && m_model.GroundwaterModule.ISGWIE > 0;
            if (!ActivateQuantity(Parameters.GRW_TR, active))
                AddParameter(Parameters.GRW_TR, new GroundwaterTranspirationRate(m_model));
            if (!ActivateQuantity(Parameters.GRW_EV, active))
                AddParameter(Parameters.GRW_EV, new GroundwaterEvaporationRate(m_model));
            if (!ActivateQuantity(Parameters.GRW_FLOW, active))
                AddParameter(Parameters.GRW_FLOW, new GroundwaterFlow(m_model));
            if (!ActivateQuantity(Parameters.GRW_EL, active))
                AddParameter(Parameters.GRW_EL, new GroundwaterElevation(m_model));

            // The exchange zone and factor entries need a groundwater module and a groundwater
            // boundary option above 0.
            active = m_model.GroundwaterModule != null && m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0;
            if (!ActivateQuantity(Parameters.GRW_EXCHANGE, active))
                AddParameter(Parameters.GRW_EXCHANGE, new GroundwaterZone(m_model));

            if (!ActivateQuantity(Parameters.GRW_VALUE, active))
                AddParameter(Parameters.GRW_VALUE, new GroundwaterFactor(m_model));

            // Fluxes use a broader test, ISGWIE above 0 or a non-zero option. Example: option -1
            // with ISGWIE 0 turns fluxes on while leaving the exchange entries off.
            active = m_model.GroundwaterModule != null && (m_model.GroundwaterModule.ISGWIE > 0 || m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option != 0);
            if (!ActivateQuantity(Parameters.GrownwaterFluxes, active))
                AddParameter(Parameters.GrownwaterFluxes, new GroundwaterFluxes(m_model));

            active = m_model.Results != null && m_model.Results.IsOutputBcReady;
            // The inflow and outflow entries follow boundary-results readiness; both use the same
            // class and are told apart by id and the trailing 0 or 1 argument.
            if (!ActivateQuantity(Parameters.InFlux, active))
                AddParameter(Parameters.InFlux, new EVRALIX.EFDC.Parameter.BoundaryFluxes(m_model, Parameters.InFlux, 0));
            if (!ActivateQuantity(Parameters.OutFlux, active))
                AddParameter(Parameters.OutFlux, new EVRALIX.EFDC.Parameter.BoundaryFluxes(m_model, Parameters.OutFlux, 1));

            // Each time-varying field entry is on when its own flag in the input data is above 0.
            var timeVaryingFields = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            if (!ActivateQuantity(Parameters.BathymetricField, timeVaryingFields.Bathymetric > 0))
                AddParameter(Parameters.BathymetricField, new TopographyField(m_model));

            if (!ActivateQuantity(Parameters.BottomRoughnessField, timeVaryingFields.BottomRoughness > 0))
                AddParameter(Parameters.BottomRoughnessField, new RoughnessField(m_model));

            if (!ActivateQuantity(Parameters.VegetationField, timeVaryingFields.Vegetation > 0))
                AddParameter(Parameters.VegetationField, new VegetationField(m_model));

            if (!ActivateQuantity(Parameters.GroundwaterField, timeVaryingFields.Groundwater > 0))
                AddParameter(Parameters.GroundwaterField, new GroundwaterField(m_model));

            if (!ActivateQuantity(Parameters.WindField, timeVaryingFields.Wind > 0))
                AddParameter(Parameters.WindField, new WindField(m_model));

            if (!ActivateQuantity(Parameters.PressureField, timeVaryingFields.Pressure > 0))
                AddParameter(Parameters.PressureField, new PressureField(m_model));

            if (!ActivateQuantity(Parameters.PrecipitationField, timeVaryingFields.Rainfall > 0))
                AddParameter(Parameters.PrecipitationField, new PrecipitationField(m_model));

            if (!ActivateQuantity(Parameters.EvapotranspirationField, timeVaryingFields.Evaporation > 0))
                AddParameter(Parameters.EvapotranspirationField, new EvapotranspirationField(m_model));

            if (!ActivateQuantity(Parameters.WindShelterField, timeVaryingFields.WindShelter > 0))
                AddParameter(Parameters.WindShelterField, new WindShelterField(m_model));

            if (!ActivateQuantity(Parameters.AtmosphericShadingField, timeVaryingFields.Shading > 0))
                AddParameter(Parameters.AtmosphericShadingField, new AtmosphericShadingField(m_model));

            active = m_model.IsIceOn;
            // Snow needs ice on and a snow flag; when SnowDepthField has to be created,
            // SnowfallField is created with it under its own key.
            if (!ActivateQuantity(Parameters.SnowDepthField, active && timeVaryingFields.Snow > 0))
            {
                AddParameter(Parameters.SnowDepthField, new SnowDepthField(m_model));
                AddParameter(Parameters.SnowfallField, new SnowfallField(m_model));
            }

            if (!ActivateQuantity(Parameters.IceThicknessField, active && timeVaryingFields.IceThickness > 0))
                AddParameter(Parameters.IceThicknessField, new IceThicknessField(m_model));

            // Both SEDZLJ fields are keyed on the SedzljErosionRate flag. With no AddParameter
            // fallback, absent ids stay absent.
            if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
            {
                ActivateQuantity(Parameters.SEDZLJErosionRateField, timeVaryingFields.SedzljErosionRate > 0);
                ActivateQuantity(Parameters.SEDZLJDepositionRateField, timeVaryingFields.SedzljErosionRate > 0);
            }

            // This id is separate from the EFDCArray entry registered by AddParameters, although
            // both hold EFDCArrays instances.
            active = m_model.Results.IsOutputArrayReady;
            if (!ActivateQuantity(Parameters.ArrayResults, active))
                AddParameter(Parameters.ArrayResults, new EFDCArrays(m_model));

            // The prop-wash track, count, mesh and summary entries all follow IsPropWashOn.
            active = m_model.IsPropWashOn;
            if (!ActivateQuantity(Parameters.ShipTrackCoordinates, active))
                AddParameter(Parameters.ShipTrackCoordinates, new PropWash_ShipTrack(m_model));

            if (!ActivateQuantity(Parameters.ShipTrackCounts, active))
                AddParameter(Parameters.ShipTrackCounts, new PropWash_ShipCount(m_model));

            if (!ActivateQuantity(Parameters.PropWash, active))
                AddParameter(Parameters.PropWash, new PropWash_Mesh(m_model));
            if (!ActivateQuantity(Parameters.SummaryStats, active))
                AddParameter(Parameters.SummaryStats, new PropWash_TrackDataSummary(m_model));

            // The cyclone path, pressure and wind entries all follow IsCycloneOn.
            active = m_model.IsCycloneOn;
            if (!ActivateQuantity(Parameters.CyclonePath, active))
                AddParameter(Parameters.CyclonePath, new Parameter.CycloneTrack(m_model));

            if (!ActivateQuantity(Parameters.CyclonePressure, active))
                AddParameter(Parameters.CyclonePressure, new CyclonePressure(m_model));

            if (!ActivateQuantity(Parameters.WSER_Cyclone, active))
                AddParameter(Parameters.WSER_Cyclone, new CycloneWind(m_model));

            // Each calibration entry is on when its matching collection on the model has at least
            // one item.
            if (!ActivateQuantity(Parameters.Cal_StationTS, m_model.CalTS.Count > 0))
                AddParameter(Parameters.Cal_StationTS, new CalibStationTS(m_model));

            if (!ActivateQuantity(Parameters.Cal_StationCR, m_model.CalCP.Count > 0))
                AddParameter(Parameters.Cal_StationCR, new CalibStationCR(m_model));

            if (!ActivateQuantity(Parameters.Cal_StationHF, m_model.CalHF.Count > 0))
                AddParameter(Parameters.Cal_StationHF, new CalibStationHF(m_model));

            if (!ActivateQuantity(Parameters.Cal_StationVP, m_model.CalVP.Count > 0))
                AddParameter(Parameters.Cal_StationVP, new CalibStationVP(m_model));

            if (!ActivateQuantity(Parameters.Cal_Transect, m_model.CalFlux.Count > 0))
                AddParameter(Parameters.Cal_Transect, new CalibTransects(m_model));

            if (!ActivateQuantity(Parameters.Cal_Track, m_model.CalTrack.Count > 0))
                AddParameter(Parameters.Cal_Track, new CalibTracks(m_model));

            // The snapshot is taken after every switch above, so ChangeKC compares against the
            // layer counts of the final set.
            CaptureDeclaredLayers();
        }

        /// <summary>
        /// Groups having an active, non-zero-id parameter whose View3D is VolumeWC or VectorWC and
        /// whose ViewOpt has VIEW_3D, minus Geometry and Boundary. Distinct runs before
        /// ToDictionary, so no key can repeat.
        /// </summary>
        public Dictionary<Group, string> Get3DTecplotGroups()
        {
            var excludedGroups = new HashSet<Group>
            {
                Group.Geometry,
                Group.Boundary
            };

            return m_qnts.Values
                .Where(q => q.Active && q.ID != 0 && (q.View3D == View3DType.VolumeWC || q.View3D == View3DType.VectorWC) && (q.ViewOpt & Parameter.Parameter.VIEW_3D) != 0)
                .Select(q => q.Group)
                .Distinct()
                .Where(g => !excludedGroups.Contains(g))
                .ToDictionary(g => g, g => g.GetDescription());
        }

        /// <summary>
        /// Selection for this list is by the VIEW_TS bit, not VIEW_2DH; Geometry, Dam, Boundary,
        /// Shellfish and Calibration are then removed.
        /// </summary>
        public Dictionary<Group, string> Get2DTecplotGroups()
        {
            var excludedGroups = new HashSet<Group>
            {
                Group.Geometry,
                Group.Dam,
                Group.Boundary,
                Group.Shellfish,
                Group.Calibration
            };

            return m_qnts.Values
                .Where(q => q.Active && q.ID != 0 && (q.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)
                .Select(q => q.Group)
                .Distinct()
                .Where(g => !excludedGroups.Contains(g))
                .ToDictionary(g => g, g => g.GetDescription());
        }


        /// <summary>
        /// Attaches one bed result reader to the bed entries, choosing by priority: ZLJ bed output,
        /// then the original bed output, then water-column output. The three fixed ids plus every
        /// item key of the chosen reader get that reader as Output. If none is ready, no Output is
        /// changed. Lookups go through m_model.GetParameter, and ids it does not return are
        /// skipped.
        /// </summary>
        public void UpdateBed()
        {
            var items = new Parameters[] { Parameters.BedMass, Parameters.BedMassFrac, Parameters.SEDDMEAN };
            var orderedItems = new List<Parameters>();
            Parameter.Parameter qnt;
            foreach (Parameters key in items)
                orderedItems.Add(key);

            if (m_model.Results.IsOutputSedZLJReady)
            {
                foreach (KeyValuePair<Parameters, OutputItem> item in m_model.Results.OutputBedZLJ.Items)
                    orderedItems.Add(item.Key);

                // A fixed id that also appears among the reader's items is simply assigned the
                // same Output twice.
                foreach (Parameters key in orderedItems)
                {
                    qnt = m_model.GetParameter(key);
                    if (qnt != null) qnt.Output = m_model.Results.OutputBedZLJ;
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                foreach (KeyValuePair<Parameters, OutputItem> item in m_model.Results.OutputBedORG.Items)
                    orderedItems.Add(item.Key);

                foreach (Parameters key in orderedItems)
                {
                    qnt = m_model.GetParameter(key);
                    if (qnt != null) qnt.Output = m_model.Results.OutputBedORG;
                }
            }
            else if (m_model.Results.IsOutputWCReady)
            {
                foreach (KeyValuePair<Parameters, OutputItem> item in m_model.Results.OutputWC.Items)
                    orderedItems.Add(item.Key);

                foreach (Parameters key in orderedItems)
                {
                    qnt = m_model.GetParameter(key);
                    if (qnt != null) qnt.Output = m_model.Results.OutputWC;
                }
            }

            // The array reader is attached to EFDCArray only when the sediment setup is neither
            // cohesive-only nor noncohesive-only. Example: cohesives on and noncohesives off take
            // the first branch, so OutputArray is not attached even when ready. With both kinds
            // on, or both off, it is attached once ready.
            if ((m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled) && !m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                qnt = m_model.GetParameter(Parameters.TAUB);
            else if ((!m_model.SedimentModule.SedZLJ.Enabled && !m_model.SedimentModule.SedOrg.Cohesives.Enabled) && m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                qnt = m_model.GetParameter(Parameters.TAUBN);
            else if (m_model.Results.IsOutputArrayReady)
            {
                qnt = m_model.GetParameter(Parameters.EFDCArray);
                if (qnt != null)
                    qnt.Output = m_model.Results.OutputArray;
            }
        }

        /// <summary>
        /// Copies each water-quality class's name and unit from its registered parameter (Desc and
        /// ModelUnits) and points that parameter at the WQ result reader. Classes whose ParID is
        /// not found are left unchanged, and nothing happens when water quality is off.
        /// </summary>
        public void UpdateWQ()
        {
            if (!m_model.IsWaterQualityOn)
                return;

            foreach (WaterQualityClass item in m_model.WQModule.Classes)
            {
                var key = item.ParID;
                var qnt = m_model.GetParameter(key);
                if (qnt != null)
                {
                    item.Name = qnt.Desc;
                    item.Unit = qnt.ModelUnits;
                    qnt.Output = m_model.Results.OutputWQ;
                }
            }
        }

        /// <summary>
        /// Removes by the parameter's own ID rather than by instance, so whatever entry sits under
        /// that id is removed even if it is a different object; a null value throws.
        /// </summary>
        public void RemoveParameter(Parameter.Parameter value)
        {
            var key = value.ID;
            if (m_qnts.ContainsKey(key))
                m_qnts.Remove(key);
        }

        /// <summary>
        /// Inserts or replaces. Key 0 is ignored entirely, so that value is not even stamped with
        /// the unit system. The key is used as given, without comparing it to value.ID.
        /// </summary>
        public void AddParameter(Parameters key, Parameter.Parameter value)
        {
            if (key == 0)
                return;

            // Stamping the current unit system before storing keeps new entries in line with
            // ChangeUnitSystem; a null value throws here before the map is touched.
            value.UnitSystem = m_unit;
            if (m_qnts.ContainsKey(key))
                m_qnts[key] = value;
            else
                m_qnts.Add(key, value);
        }

        /// <summary>
        /// Builds the initial registry straight from the model's switches, calling AddParameter for
        /// every entry whose feature is enabled. Nothing is removed, and any id already present is
        /// replaced by a new instance. Grid, elevation, depth, roughness, eddy-viscosity and
        /// dimensionless-number entries are added without a condition; the rest are gated by module
        /// flags. The last step snapshots layer counts.
        /// </summary>
        public void AddParameters()
        {
            AddParameter(Parameters.IJCT, new MPISubDomain(m_model));
            AddParameter(Parameters.active_cell_count, new MPIActiveCells(m_model));
            AddParameter(Parameters.SubDomainBoundary, new MPISubDomainBoundaries(m_model));
            AddParameter(Parameters.Grid, new ModelGrid(m_model));
            AddParameter(Parameters.CMSpecial, new GridMask(m_model));
            AddParameter(Parameters.DXDY, new GridConnection(m_model));
            AddParameter(Parameters.DXYP, new Parameter.ChannelModifier(m_model));
            AddParameter(Parameters.ORCYOR, new GridOrthogonal(m_model));
            AddParameter(Parameters.EFDC, new GridCellRotation(m_model));

            // Same non-uniform vertical grid test that ActivateQuantities uses for these two ids.
            if (m_model.Grid.ControlData.GridVertical.Option != EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Uniform)
            {
                AddParameter(Parameters.BELV, new BottomLayerSGZ(m_model));
                AddParameter(Parameters.SGZ, new GridLayersSGZ(m_model));
            }

            // The GVCDATA entry needs both IsEFDC_GVC and optGVC above 0.
            if (m_model.IsEFDC_GVC && m_model.Grid.optGVC > 0)
                AddParameter(Parameters.GVCDATA, new GridLayersGVC(m_model));

            AddParameter(Parameters.Cell, new EVRALIX.EFDC.Parameter.GridCellIndices(m_model));

            AddParameter(Parameters.BottomElevation, new BottomElevation(m_model));
            AddParameter(Parameters.WSEL, new WaterElevation(m_model));
            AddParameter(Parameters.Deptho, new EVRALIX.EFDC.Parameter.WaterDepth(m_model, Parameters.Deptho));
            AddParameter(Parameters.LWET, new WetDryCell(m_model));
            AddParameter(Parameters.TOTLHEAD, new TotalHead(m_model));
            AddParameter(Parameters.OVERTOPHEAD, new OvertoppingHead(m_model));
            AddParameter(Parameters.O_TOP_1, new OvertoppingFlow(m_model));
            AddParameter(Parameters.O_FLOOD1, new HazardAreaExtents(m_model));
            AddParameter(Parameters.O_FLOOD2, new AreaExtents(m_model));

            AddParameter(Parameters.Boundaries, new ModelBoundaries(m_model));

            // Atmosphere here is gated by AtmModule.Enabled, whereas ActiveAtmospheric uses NASER
            // > 0; ArainATM and AevapATM are added in the temperature block below rather than
            // here.
            if (m_model.AtmModule.Enabled)
            {
                AddParameter(Parameters.AWEIGHT, new AtmosphericWeight(m_model));
                AddParameter(Parameters.ASER_Station, new AtmStation(m_model));
                AddParameter(Parameters.ATMSHD, new AtmosphericShading(m_model));
                AddParameter(Parameters.APRESS, new AirPressure(m_model));
                AddParameter(Parameters.AIRTEMP, new AirTemperature(m_model));
                AddParameter(Parameters.VAPPRESS, new RelativeHumidity(m_model));
                AddParameter(Parameters.SOLRAD, new Parameter.SolarRadiation(m_model));
                AddParameter(Parameters.CLOUD, new CloudCover(m_model));
                AddParameter(Parameters.ASER, new Parameter.ASER(m_model));
            }

            if (m_model.WindModule.Enabled)
            {
                AddParameter(Parameters.WINDWEIGHT, new WindWeight(m_model));
                AddParameter(Parameters.WSER_Station, new WindStation(m_model));
                AddParameter(Parameters.WINDSHLT, new WindShelter(m_model));
                AddParameter(Parameters.WIND, new WindVector(m_model));
                AddParameter(Parameters.IWS, new WindSpeed(m_model));
                AddParameter(Parameters.IWD, new WindDirection(m_model));
                AddParameter(Parameters.WSER, new Parameter.WSER(m_model));
            }
            AddParameter(Parameters.Roughness, new Roughness(m_model));

            var sedBedStr = 0;          
            if (m_model.IsSedimentOn)
                sedBedStr = (int)m_model.SedimentModule.ControlData.SedOrg.IsBedStr;

            // sedBedStr 0 adds total shear only, 1 adds the two grain shears only, and any other
            // value adds all three.
            if (sedBedStr == 0)
                AddParameter(Parameters.TAU, new TotalBedShear(m_model));
            else if (sedBedStr == 1)
            {
                AddParameter(Parameters.TAUB, new CohesiveGrainShear(m_model));
                AddParameter(Parameters.TAUBN, new NoncohesiveGrainShear(m_model));
            }
            else
            {
                AddParameter(Parameters.TAU, new TotalBedShear(m_model));
                AddParameter(Parameters.TAUB, new CohesiveGrainShear(m_model));
                AddParameter(Parameters.TAUBN, new NoncohesiveGrainShear(m_model));
            }

            if (m_model.IsWaveOn)
            {
                AddParameter(Parameters.tbcurrent, new CurrentShearStress(m_model));
                AddParameter(Parameters.WAVE, new WaveShearStress(m_model));
            }
            AddParameter(Parameters.FCOR, new CoriolisEffect(m_model));

            if (m_model.IsMHKOn)
                AddParameter(Parameters.MHK, new MHKClass(m_model));

            AddParameter(Parameters.RHOW, new WaterDensity(m_model));

            if (m_model.IsVegetationOn)
            {
                AddParameter(Parameters.VEGTYP, new VegetationClass(m_model));
                AddParameter(Parameters.DVEGE, new VegetationDensity(m_model));
                AddParameter(Parameters.DIAM, new VegetationDiameter(m_model));
                AddParameter(Parameters.HEIGHT, new VegetationHeight(m_model));
                AddParameter(Parameters.VDEPTH, new VegetationDepth(m_model));
                AddParameter(Parameters.VEGH, new VegetationDrag(m_model));
            }

            AddParameter(Parameters.BAHARB, new BackgroundHorizontalEddyViscosity(m_model));
            AddParameter(Parameters.CSMAGORIN, new SmagorinskyCoefficient(m_model));
            AddParameter(Parameters.CAHOA, new AHO_MultiplicativeFactor(m_model));
            AddParameter(Parameters.AVO, new VerticalEddyViscosity(m_model));
            AddParameter(Parameters.AVB, new VerticalMolecularDiffusivity(m_model));

            // The time-step entry exists only when the WS results are ready.
            if (m_model.Results.IsOutputWSReady)
                AddParameter(Parameters.DT, new TimeStep(m_model));

            // The Courant, celerity, CFL time step, Froude, Richardson, density Froude and
            // Reynolds entries are always added.
            AddParameter(Parameters.Courant, new CourantNumber(m_model));
            AddParameter(Parameters.CelR, new Celerity(m_model));
            AddParameter(Parameters.DTCFL, new TimeStepCFL(m_model));
            AddParameter(Parameters.FrD, new FroudeNumber(m_model));
            AddParameter(Parameters.RiB, new RichardsonNumber(m_model));
            AddParameter(Parameters.FrDen, new FroudeDensity(m_model));
            AddParameter(Parameters.Reynolds, new ReynoldsNumber(m_model));

            if (m_model.Results.IsOutputVelReady)
            {
                AddParameter(Parameters.VEL, new VelocityVector(m_model));
                AddParameter(Parameters.VELMAG, new VelocityMagnitude(m_model));
                AddParameter(Parameters.VELANG, new VelocityDirection(m_model));
                AddParameter(Parameters.VELMAGXYZ, new VelocityMagnitudeXYZ(m_model));
                AddParameter(Parameters.QLOC, new FlowDischarge(m_model));

                AddParameter(Parameters.Xvel, new X_Velocity(m_model));
                AddParameter(Parameters.Yvel, new Y_Velocity(m_model));
                AddParameter(Parameters.Zvel, new Z_Velocity(m_model));
            }

            if (m_model.IsWaveOn)
            {
                AddParameter(Parameters.WHEIGHT, new WaveHeight(m_model));
                AddParameter(Parameters.WPERIOD, new WavePeriod(m_model));
                AddParameter(Parameters.WDIRECT, new WaveDirection(m_model));
                AddParameter(Parameters.WLENGTH, new WaveLength(m_model));
                AddParameter(Parameters.WVEL, new WaveVector(m_model));

                AddParameter(Parameters.WSDISSIP, new WaveDissipation(m_model));
                AddParameter(Parameters.WVSXX, new WaveStressSxx(m_model));
                AddParameter(Parameters.WVSYY, new WaveStressSyy(m_model));
                AddParameter(Parameters.WVSXY, new WaveStressSxy(m_model));
                AddParameter(Parameters.WAVEPEAK, new WaveCell(m_model));
            }

            if (m_model.IsSalinityOn)
                AddParameter(Parameters.SALINITY, new Salinity(m_model));

            // Everything in this block, including the ice and rain/evaporation entries, requires
            // temperature on.
            if (m_model.IsTemperatureOn)
            {
                AddParameter(Parameters.TEMP, new Temperature(m_model));
                AddParameter(Parameters.TVEXTC, new ExtinctionCoeff(m_model));
                AddParameter(Parameters.TVEXTC_BACK, new BackgroundExtinctionCoeff(m_model));
                AddParameter(Parameters.ZS, new SecchiDepth(m_model));

                AddParameter(Parameters.SWRATNS, new SolarRadWater(m_model));
                AddParameter(Parameters.SWRATNS_SB, new SolarRadBed(m_model));
                // Bed temperature also needs a non-null AtmModule and a bed-heat setting that is
                // allowed to vary.
                if (m_model.AtmModule != null && m_model.TempModule.ControlData.BedHeat.AllowToVary)
                    AddParameter(Parameters.TBED, new BedTemperature(m_model));
                AddParameter(Parameters.DQH, new ThermalThickness(m_model));
                AddParameter(Parameters.QSB, new EvaporativeCoef(m_model));
                AddParameter(Parameters.QCB, new ConvectiveCoef(m_model));

                // Atmospheric rain and evaporation are added when the evaporative-losses option is
                // above 1.
                if (m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                {
                    AddParameter(Parameters.ArainATM, new AtmRainfall(m_model));
                    AddParameter(Parameters.AevapATM, new AtmEvaporation(m_model));
                }

                if (m_model.IsIceOn)
                {
                    AddParameter(Parameters.ICETHICK, new IceThickness(m_model));
                    AddParameter(Parameters.ICETEMP, new IceTemperature(m_model));
                    // Same ice-weight test as ActivateQuantities: ice option 1 and more than one
                    // time series.
                    if (m_model.TempModule.ControlData.Ice.IceOption == 1 && m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1)
                        AddParameter(Parameters.ICE_WEIGHT, new IceWeight(m_model));
                }

                if (IsEvaporationWC())
                {
                    AddParameter(Parameters.rain, new Rainfall(m_model));
                    AddParameter(Parameters.evapo, new Evaporation(m_model));
                }
            }

            if (m_model.TracerModule.Enabled)
                AddParameter(Parameters.TRAC, new Dye(m_model));

            if (m_model.IsShellfishOn)
                AddParameter(Parameters.SHLF, new ShellfishLarvae(m_model));

            // Reads the results file through IsBedloadWC, so building the registry touches the
            // OutputWC reader.
            if (IsBedloadWC())
                AddParameter(Parameters.QSBDLDOUT, new BedLoadWC(m_model));

            // Bed and suspended-sediment entries; the cohesive and noncohesive water-column
            // entries inside also depend on their class switches.
            if (m_model.IsSedimentOn)
            {
                AddParameter(Parameters.ERBOTTOM, new BedSedimentChange(m_model));
                AddParameter(Parameters.SEDBEDO, new SuspendedSediment(m_model));
                AddParameter(Parameters.SED, new BedSedimentTop(m_model));
                AddParameter(Parameters.BOTTHK, new BedSedimentThickness(m_model));
                AddParameter(Parameters.BEDDENSITY, new BedSedimentDensity(m_model));
                AddParameter(Parameters.BEDVOID, new BedSedimentPorosity(m_model));
                AddParameter(Parameters.BedMass, new BedSedimentMass(m_model));
                AddParameter(Parameters.BedMassFrac, new BedSedimentFraction(m_model));
                AddParameter(Parameters.SEDDMEAN, new BedSedimentD50(m_model));
                if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
                    AddParameter(Parameters.SEDDIA, new CohesiveSedimentWC(m_model));
                if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                    AddParameter(Parameters.SNDDIA, new NoncohesiveSedimentWC(m_model));

                AddParameter(Parameters.SEDTOPO, new BedSedimentTopography(m_model));

                // The bed map requires both sediment on, from the enclosing block, and a
                // hard-bottom option above 0.
                if (m_model.SedimentModule.ControlData.HardBottomOption > 0)
                    AddParameter(Parameters.BedMap, new BedSedimentMap(m_model));

                if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
                {
                    AddParameter(Parameters.SedCoreZone, new SedZLJCoreZone(m_model));
                    AddParameter(Parameters.SedZLJBedStress, new SEDZLJShearStress(m_model));
                    AddParameter(Parameters.SedZLJActiveSedimentDiameter, new SEDZLJD50Active(m_model));
                    AddParameter(Parameters.SedZLJErateEmerge, new SedZLJErosionRate(m_model));
                    AddParameter(Parameters.SedZLJDrateEmerge, new SedZLJDepositionRate(m_model));
                    AddParameter(Parameters.SedZLJNetRateEmerge, new SedZLJNetRate(m_model));
                    AddParameter(Parameters.SedZLJToxicLoad, new SedZLJToxicLoad(m_model));
                    AddParameter(Parameters.SedZLJFlowBedLoad, new SedZLJBedloadFlux(m_model));
                    AddParameter(Parameters.SedZLJBLVector, new SedZLJBedLoadVector(m_model));
                }
            }

            // Bed toxics are added with chemical fate alone, while ActivateQuantities also
            // requires sediment for TOXB.
            if (m_model.ChemFate.Enabled)
            {
                AddParameter(Parameters.TOX, new ToxicWC(m_model));

                if (m_model.ChemFate.IsVarParW)
                    AddParameter(Parameters.PARTCF, new ToxicWCPartition(m_model));

                AddParameter(Parameters.TOXB, new ToxicBed(m_model));

                if (m_model.ChemFate.IsVarParB)
                    AddParameter(Parameters.PARTCS, new ToxicBedPartition(m_model));
            }           

            if (m_model.IsWaterQualityOn)
            {
                // The water-quality set is added explicitly by id here, whereas ActivateQuantities
                // handles WaterQuality types by reflection.
                AddParameter(Parameters.WQ, new Parameter.WaterQuality.WaterQuality(m_model));
                AddParameter(Parameters.RPOC, new RefractoryPOC(m_model));
                AddParameter(Parameters.LPOC, new LabilePOC(m_model));
                AddParameter(Parameters.DOC, new DissolvedOrganicCarbon(m_model));
                AddParameter(Parameters.RPOP, new RefPartOrgPhosphorus(m_model));
                AddParameter(Parameters.LPOP, new LabPartOrgPhosphorus(m_model));
                AddParameter(Parameters.DOP, new DissolvedOrganicPhosphorus(m_model));

                AddParameter(Parameters.PO4, new Phosphate(m_model));
                AddParameter(Parameters.RPON, new RefPartOrgNitrogen(m_model));
                AddParameter(Parameters.LPON, new LabPartOrgNitrogen(m_model));
                AddParameter(Parameters.DON, new DissolvedOrganicNitrogen(m_model));

                AddParameter(Parameters.NH4, new Ammonia(m_model));
                AddParameter(Parameters.NO3, new Nitrate(m_model));

                AddParameter(Parameters.PSI, new ParticulateSilica(m_model));
                AddParameter(Parameters.EVRALIX, new DissolvedSilica(m_model));
                AddParameter(Parameters.COD, new ChemicalOxygenDemand(m_model));
                AddParameter(Parameters.DO, new DissolvedOxygen(m_model));

                AddParameter(Parameters.TALRT, new TotalActiveMetal(m_model));
                AddParameter(Parameters.FCLN, new FecalColiform(m_model));
                AddParameter(Parameters.CO2, new CarbonDioxide(m_model));
                AddParameter(Parameters.POC, new ParticulateOrganicCarbon(m_model));
                AddParameter(Parameters.POP, new ParticulateOrganicPhosphorus(m_model));
                AddParameter(Parameters.PON, new ParticulateOrganicNitrogen(m_model));
                AddParameter(Parameters.TOTALOC, new TotalOrganicCarbon(m_model));
                AddParameter(Parameters.TotalKN, new TotalNitrogen(m_model));
                AddParameter(Parameters.TotalP, new TotalPhosphorus(m_model));
                AddParameter(Parameters.TotalO, new TotalOrganicNitrogen(m_model));
                AddParameter(Parameters.TotalON, new TotalInorganicNitrogen(m_model));
                AddParameter(Parameters.TotalW, new TotalOrganicPhosphorus(m_model));

                AddParameter(Parameters.WQTSI, new TrophicStateIndex(m_model));
                AddParameter(Parameters.TISS, new TSSio(m_model));

                AddParameter(Parameters.TKN, new TotalKjeldahlNitrogen(m_model));
                AddParameter(Parameters.TDP, new TotalDissolvedPhosphorus(m_model));

                AddParameter(Parameters.WQZWQC, new WaterQualityZone(m_model));

                // Biota entries need at least one phytoplankton class; the length and layer
                // entries additionally need a class with mobility_flag 0.
                if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes.Count > 0)
                {
                    var items = m_model.WQModule.SubModules.Phyto.Classes.Where(s => s.mobility_flag == 0).ToList().Count;
                    if (items > 0)
                    {
                        AddParameter(Parameters.BiotaLength, new Parameter.WaterQuality.BiotaHeight(m_model));
                        AddParameter(Parameters.P_BTSTLayer, new Parameter.WaterQuality.BiotaLayersPenetrated(m_model));
                    }


                    AddParameter(Parameters.WQV_Macrophyte, new Parameter.WaterQuality.Biota(m_model));
                    AddParameter(Parameters.BiotaW, new Parameter.WaterQuality.BiotaDensity(m_model));
                    AddParameter(Parameters.BiotaGrowth, new Parameter.WaterQuality.BiotaGrowthFactor(m_model));
                }

                // ZOO is added whenever water quality is on; ActivateQuantities removes it unless
                // useZoo holds.
                AddParameter(Parameters.ZOO, new ZooPL(m_model));

                // The carbon entries are added for any ISRPEM above 0.
                if (m_model.WQModule.ISRPEM > 0)
                {
                    AddParameter(Parameters.CAR, new ShootCarbon(m_model));
                    AddParameter(Parameters.CAL, new RootCarbon(m_model));
                    AddParameter(Parameters.CAE, new EpiphyteCarbon(m_model));
                    AddParameter(Parameters.CAS, new DetritusCarbon(m_model));
                }
            }

            // The diagenesis entries include the SD_SM1 and SD_SM2 ids, which GetQuatities later
            // hides from the Diagenesis list together with CSOD and NSOD.
            if(m_model.IsDiagenesisOn)
            {
                // add diagensisWC parameters
                AddParameter(Parameters.SD_SMPON, new SD_SMPON(m_model));
                AddParameter(Parameters.SD_SMPOP, new SD_SMPOP(m_model));
                AddParameter(Parameters.SD_SMPOC, new SD_SMPOC(m_model));
                AddParameter(Parameters.SD_SMDFN, new SD_SMDFN(m_model));
                AddParameter(Parameters.SD_SMDFP, new SD_SMDFP(m_model));
                AddParameter(Parameters.SD_SMDFC, new SD_SMDFC(m_model));
                AddParameter(Parameters.SD_SM_NH4, new SD_SM_NH4(m_model));
                AddParameter(Parameters.SD_SM1NH4, new SD_SM1NH4(m_model));
                AddParameter(Parameters.SD_SM2NH4, new SD_SM2NH4(m_model));
                AddParameter(Parameters.SD_SM_NO3, new SD_SM_NO3(m_model));
                AddParameter(Parameters.SD_SM1NO3, new SD_SM1NO3(m_model));
                AddParameter(Parameters.SD_SM2NO3, new SD_SM2NO3(m_model));
                AddParameter(Parameters.SD_SM_PO4, new SD_SM_PO4(m_model));
                AddParameter(Parameters.SD_SM1PO4, new SD_SM1PO4(m_model));
                AddParameter(Parameters.SD_SM2PO4, new SD_SM2PO4(m_model));
                AddParameter(Parameters.SD_SM_H2S, new SD_SM_H2S(m_model));
                AddParameter(Parameters.SD_SM1H2S, new SD_SM1H2S(m_model));
                AddParameter(Parameters.SD_SM2H2S, new SD_SM2H2S(m_model));
                AddParameter(Parameters.SD_SM_SI, new SD_SM_SI(m_model));
                AddParameter(Parameters.SD_SM1SI, new SD_SM1SI(m_model));
                AddParameter(Parameters.SD_SM2SI, new SD_SM2SI(m_model));
                AddParameter(Parameters.SD_SMPSI, new SD_SMPSI(m_model));
                AddParameter(Parameters.SD_SMBST, new SD_SMBST(m_model));
                AddParameter(Parameters.SD_SMT, new SD_SMT(m_model));
                AddParameter(Parameters.SD_SM_SOD, new SD_SM_SOD(m_model));
                AddParameter(Parameters.SD_SMCSOD, new SD_SMCSOD(m_model));
                AddParameter(Parameters.SD_SMNSOD, new SD_SMNSOD(m_model));
                AddParameter(Parameters.SD_WQBFNH4, new SD_WQBFNH4(m_model));
                AddParameter(Parameters.SD_WQBFNO3, new SD_WQBFNO3(m_model));
                AddParameter(Parameters.SD_WQBFO2, new SD_WQBFO2(m_model));
                AddParameter(Parameters.SD_WQBFCOD, new SD_WQBFCOD(m_model));
                AddParameter(Parameters.SD_WQBFPO4D, new SD_WQBFPO4D(m_model));
                AddParameter(Parameters.SD_WQBFSAD, new SD_WQBFSAD(m_model));
                AddParameter(Parameters.SD_Zone, new SD_Zone(m_model));
            }

            // Flux entries need water quality and flux both on, and the mud and sand ones also
            // need IWQBEN 2.
            if (m_model.IsWaterQualityOn && m_model.IsFluxOn)
            {
                // add SWIWC parameters
                AddParameter(Parameters.SF_SOD, new SF_SOD(m_model));
                AddParameter(Parameters.SF_COD, new SF_COD(m_model));
                AddParameter(Parameters.SF_SAD, new SF_SAD(m_model));
                AddParameter(Parameters.SF_NO3, new SF_NO3(m_model));
                AddParameter(Parameters.SF_NH4, new SF_NH4(m_model));
                AddParameter(Parameters.SF_PO4, new SF_PO4(m_model));

                if (m_model.WQModule.IWQBEN == 2)
                {
                    AddParameter(Parameters.SF_Mud, new SF_Mud(m_model));
                    AddParameter(Parameters.SF_Sand, new SF_Sand(m_model));
                    AddParameter(Parameters.SF_PercentMud, new SF_PercentMud(m_model));
                }
            }

            // All shellfish-farm entries follow IsShellfishFarmOn.
            if (m_model.IsShellfishFarmOn)
            {
                AddParameter(Parameters.CellWeight, new ShellfishCellWeight(m_model));
                AddParameter(Parameters.IndCWeight, new ShellfishIndividualCarbonWeight(m_model));
                AddParameter(Parameters.IndDWeight, new ShellfishIndividualDryWeight(m_model));
                AddParameter(Parameters.SHI, new ShellfishIndividuals(m_model));
                AddParameter(Parameters.SHID, new ShellfishDeathIndividuals(m_model));
                AddParameter(Parameters.HARVI, new ShellfishHarvestedIndividuals(m_model));
                AddParameter(Parameters.HARVW, new ShellfishHarvestedWeight(m_model));
                AddParameter(Parameters.SHCM, new ShellfishCellDryMeatWeight(m_model));
                AddParameter(Parameters.SI, new ShellfishCellIndividuals(m_model));
                AddParameter(Parameters.FILG, new ShellfishFiltrationRate(m_model));
                AddParameter(Parameters.BAST, new ShellfishBasalMetabolicRate(m_model));
                AddParameter(Parameters.RESG, new ShellfishRespiration(m_model));
                AddParameter(Parameters.INGG, new ShellfishIngestion(m_model));
                AddParameter(Parameters.SDLG, new ShellfishDeath(m_model));
                AddParameter(Parameters.FECG, new ShellfishFeces(m_model));
                AddParameter(Parameters.URIG, new ShellfishUrine(m_model));
                AddParameter(Parameters.RPOCSH, new ShellfishRPOC(m_model));
                AddParameter(Parameters.LPOCSH, new ShellfishLPOC(m_model));
                AddParameter(Parameters.SDOC_C, new ShellfishDOC(m_model));
                AddParameter(Parameters.STOK, new ShellfishStokingDensity(m_model));
                AddParameter(Parameters.FARM_ID, new ShellfishFarmGroup(m_model));
            }

            if (m_model.IsLPTOn)
            {
                AddParameter(Parameters.PCount, new ParticleCount(m_model));
                AddParameter(Parameters.OilDensity, new OilDensity(m_model));
                AddParameter(Parameters.OilThickness, new OilThickness(m_model));
                AddParameter(Parameters.OilVol_Thick, new OilVolume_Thickness(m_model));
                AddParameter(Parameters.OilVolume, new OilVolume(m_model));
                AddParameter(Parameters.OilWeight, new OilWeight(m_model));
                AddParameter(Parameters.ParPos, new ParticlePosition(m_model));
                AddParameter(Parameters.ParPosX, new ParticlePositionX(m_model));
                AddParameter(Parameters.ParPosY, new ParticlePositionY(m_model));
                AddParameter(Parameters.ParPosZ, new ParticlePositionZ(m_model));
            }

            // The groundwater entries use the same three tests as ActivateQuantities: ISGWIE above
            // 0, an option above 0, and either condition for the fluxes.
            if (m_model.GroundwaterModule != null)
            {
                if (m_model.GroundwaterModule.ISGWIE > 0)
                {
                    AddParameter(Parameters.GRW_TR, new GroundwaterTranspirationRate(m_model));
                    AddParameter(Parameters.GRW_EV, new GroundwaterEvaporationRate(m_model));
                    AddParameter(Parameters.GRW_FLOW, new GroundwaterFlow(m_model));
                    AddParameter(Parameters.GRW_EL, new GroundwaterElevation(m_model));
                }

                if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0)
                {
                    AddParameter(Parameters.GRW_EXCHANGE, new GroundwaterZone(m_model));
                    AddParameter(Parameters.GRW_VALUE, new GroundwaterFactor(m_model));
                }

                if (m_model.GroundwaterModule.ISGWIE > 0 || m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option != 0)
                    AddParameter(Parameters.GrownwaterFluxes, new GroundwaterFluxes(m_model));
            }

            if (m_model.Results != null && m_model.Results.IsOutputBcReady)
            {
                AddParameter(Parameters.InFlux, new BoundaryFluxes(m_model, Parameters.InFlux, 0));
                AddParameter(Parameters.OutFlux, new BoundaryFluxes(m_model, Parameters.OutFlux, 1));
            }

            // Time-varying field entries are each added when their own flag is above 0; the snow
            // and ice-thickness fields also need ice on.
            var generic = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            if (generic.Bathymetric > 0) AddParameter(Parameters.BathymetricField, new TopographyField(m_model));
            if (generic.BottomRoughness > 0) AddParameter(Parameters.BottomRoughnessField, new RoughnessField(m_model));
            if (generic.Vegetation > 0) AddParameter(Parameters.VegetationField, new VegetationField(m_model));
            if (generic.Groundwater > 0) AddParameter(Parameters.GroundwaterField, new GroundwaterField(m_model));
            if (generic.Wind > 0) AddParameter(Parameters.WindField, new WindField(m_model));
            if (generic.Pressure > 0) AddParameter(Parameters.PressureField, new PressureField(m_model));
            if (generic.Rainfall > 0) AddParameter(Parameters.PrecipitationField, new PrecipitationField(m_model));
            if (generic.Evaporation > 0) AddParameter(Parameters.EvapotranspirationField, new EvapotranspirationField(m_model));
            if (generic.WindShelter > 0) AddParameter(Parameters.WindShelterField, new WindShelterField(m_model));
            if (generic.Shading > 0) AddParameter(Parameters.AtmosphericShadingField, new AtmosphericShadingField(m_model));
            if (m_model.IsIceOn)
            {
                if (generic.Snow > 0)
                {
                    AddParameter(Parameters.SnowDepthField, new SnowDepthField(m_model));
                    AddParameter(Parameters.SnowfallField, new SnowfallField(m_model));
                }
                if (generic.IceThickness > 0) AddParameter(Parameters.IceThicknessField, new IceThicknessField(m_model));
            }

            if (m_model.IsPropWashOn)
            {
                AddParameter(Parameters.ShipTrackCoordinates, new PropWash_ShipTrack(m_model));
                AddParameter(Parameters.ShipTrackCounts, new PropWash_ShipCount(m_model));
                AddParameter(Parameters.PropWash, new PropWash_Mesh(m_model));
                AddParameter(Parameters.SummaryStats, new PropWash_TrackDataSummary(m_model));
            }

            // A calibration entry is added for each non-empty collection on the model.
            if (m_model.CalTS.Count > 0) AddParameter(Parameters.Cal_StationTS, new CalibStationTS(m_model));
            if (m_model.CalCP.Count > 0) AddParameter(Parameters.Cal_StationCR, new CalibStationCR(m_model));
            if (m_model.CalHF.Count > 0) AddParameter(Parameters.Cal_StationHF, new CalibStationHF(m_model));
            if (m_model.CalVP.Count > 0) AddParameter(Parameters.Cal_StationVP, new CalibStationVP(m_model));
            if (m_model.CalFlux.Count > 0) AddParameter(Parameters.Cal_Transect, new CalibTransects(m_model));            
            if (m_model.CalTrack.Count > 0) AddParameter(Parameters.Cal_Track, new CalibTracks(m_model));

            // The array entry goes through ActivateQuantity rather than a plain add. On a fresh
            // registry it is added when array output is ready; if AddParameters runs again after
            // the output stops being ready, the existing entry is removed.
            var active = m_model.Results.IsOutputArrayReady;
            if (!ActivateQuantity(Parameters.EFDCArray, active))
                AddParameter(Parameters.EFDCArray, new EFDCArrays(m_model));
            // Final snapshot of declared layers for ChangeKC.
            CaptureDeclaredLayers();
        }
        #endregion
    }
}
