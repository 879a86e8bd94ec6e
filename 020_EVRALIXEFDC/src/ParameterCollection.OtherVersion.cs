/*
 * Keeps one Parameter object per Parameters id for a single Model and decides, from the model's
 * feature switches, which ids are present. AddParameters builds the first set. ActivateQuantities
 * then re-reads the switches and, through the ActivateQuantity/AddParameter pair, creates missing
 * entries and removes ones whose feature is off. UpdateBed and UpdateWQ attach output readers to
 * registered entries. The query methods only read the shared dictionary, filtering on Active, ID,
 * Group and the ViewOpt bit flags to build the group menus and parameter lists each view offers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC {
    /// <summary>
    /// Enumerating the collection yields the stored Parameter objects themselves, with no filtering
    /// on Active or view flags, so callers that want only active or flagged entries must test each
    /// one or use the query methods below.
    /// </summary>
    public class ParameterCollection : IEnumerable<Parameter.Parameter>
    {
        /// <summary>
        /// The model handed to every parameter constructor in this class and read for every
        /// activation switch. It is set once by the constructor and never replaced, so each
        /// parameter created here shares the same model.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// AddParameter stores each entry under the key it is given, while RemoveParameter looks up
        /// by value.ID. Removal therefore finds an entry only when the key and the instance's ID
        /// agree. Every query below reads this one dictionary, so its iteration order decides the
        /// order of all returned lists.
        /// </summary>
        protected Dictionary<Parameters, Parameter.Parameter> m_qnts = new Dictionary<Parameters, Parameter.Parameter>();
        /// <summary>
        /// Holds the unit system last passed to ChangeUnitSystem, and keeps the type's default
        /// value until that method is first called.
        /// </summary>
        protected UnitConversion.UnitSystem m_unit;
        /// <summary>
        /// Returns null for an absent key. GetQuantity, by contrast, throws KeyNotFoundException.
        /// </summary>
        public Parameter.Parameter this[Parameters id]
        {
            // Gives the same result as GetParameter: the stored instance for a registered id, or
            // null when the id was never added or was removed by a deactivation.
            get {
                if (m_qnts.ContainsKey(id)) {
                    return m_qnts[id];
                } else
                    return null;
            }
        }
        /// <summary>
        /// The unit system is stored for the collection and pushed to each parameter present now.
        /// Parameters added later do not receive it from AddParameter.
        /// </summary>
        public void ChangeUnitSystem(UnitConversion.UnitSystem unit_system)
        {
            // The choice is stored before the loop, so the collection records it even when it
            // currently holds no entries.
            m_unit = unit_system;
            // Only properties of the values change inside the loop, never the dictionary itself,
            // so enumeration is not disturbed.
            foreach (KeyValuePair<Parameters, Parameter.Parameter> q in m_qnts) {
                Parameter.Parameter p = q.Value;
                p.UnitSystem = unit_system;
            }

        }
        /// <summary>
        /// kc is the layer count pushed to every column-resolved group. BedHeat and Thermal_Thick
        /// are skipped because, although they sit in a layered group, they carry a single value per
        /// cell.
        /// </summary>
        public void ChangeKC(int kc)
        {
            // Every entry is visited whether or not it is active; the Active flag plays no part in
            // which parameters get the new layer count.
            foreach (KeyValuePair<Parameters, Parameter.Parameter> q in m_qnts) {
                Parameter.Parameter p = q.Value;
                if (p.ID == Parameters.BedHeat || p.ID == Parameters.Thermal_Thick)
                    continue;
                // The switch has no default, so Grid, Bottom, SedimentBed, LPT and every other
                // unlisted group keep their Layers value. For example, after ChangeKC(10) a
                // parameter in the Thermal group reports 10 layers, while BedHeat, though also
                // thermal, keeps its previous count.
                switch (p.Group) {
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.Thermal:
                case Group.WaterQuality:
                case Group.Toxics:
                case Group.ShellfishFarm:
                    // Groups not listed keep their existing layer count.
                    p.Layers = kc;
                    break;
                }
            }
        }
        /// <summary>
        /// minRange and maxRange are used only on the path where the id is already present and
        /// active is true. A removal ignores them, and so does the caller's follow-up AddParameter,
        /// which stores the new instance without any range call.
        /// </summary>
        public bool ActivateQuantity(Parameters id, bool active, float minRange = float.NaN, float maxRange = float.NaN)
        {
            // Deactivating removes the entry outright rather than clearing its Active flag. A
            // later activation therefore builds a fresh instance through AddParameter, and any
            // state held on the old instance (unit system, layer count, valid range, Output) is
            // not carried over.
            if (m_qnts.ContainsKey(id)) {
                //if deactivating
                if (!active) {
                    //remove
                    m_qnts.Remove(id);
                } else {
                    // The registered instance is updated in place, so whatever Output, unit system
                    // or layer count was already set on it survives a re-activation.
                    Parameter.Parameter param = m_qnts[id];
                    param.Active = active;
                    // The range defaults to NaN when the caller gives none. Whatever SetValidRange
                    // does with NaN decides whether a plain re-activation clears a range set
                    // earlier.
                    param.SetValidRange(minRange, maxRange);
                }
                // True here covers both a removal and an in-place update, so the
                // activate-or-create idiom never builds a second instance for a key that was
                // already present.
                return true;
            }
            // ActivateQuantity returns true when the key is present, or when a deactivation is
            // asked for on an absent key. It returns false only for an activation of an absent
            // key, which is what the callers' "if (!ActivateQuantity(...)) AddParameter(...)"
            // pattern relies on to create the parameter the first time a feature is switched on.
            return !active;
        }

        public Parameter.Parameter GetQuantity(Parameters id)
        {
            // Throws for an id that is not registered; use the indexer or GetParameter to get null
            // instead.
            return m_qnts[id];
        }

        /// <summary>
        /// Only the dictionary is emptied; m_unit and m_model keep their values, so AddParameters
        /// can rebuild the set against the same model afterwards.
        /// </summary>
        public void Clear()
        {
            m_qnts.Clear();
        }

        /// <summary>
        /// Both the View3D kind and the VIEW_3D bit must be set, so a parameter that carries the
        /// bit but has View3DType.None is left out. Each value in the result is the GetDescription
        /// text of its Group key.
        /// </summary>
        public Dictionary<Group, string> QuantityGroups3D()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            // All grouping methods return one entry per group that has at least one active,
            // identified parameter carrying the view flag. Dictionary order follows the order in
            // which groups are first seen, which is not guaranteed stable.
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && q.Value.View3D != Parameter.View3DType.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_3D) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            // The Where, GroupBy and Select chain runs only when ToList is called, so it reflects
            // the dictionary as it stands at this call.
            var l = varGroups.ToList();
            foreach (var id in l) {
                ret.Add(id, id.GetDescription());
            }
            return ret;
        }
        /// <summary>
        /// Differs from QuantityGroups3D only in testing the VIEW_2DH bit, with no check of the
        /// View3D kind.
        /// </summary>
        public Dictionary<Group, string> QuantityGroups2DH()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            foreach (var id in l) {
                ret.Add(id, id.GetDescription());
            }
            return ret;
        }
        /// <summary>
        /// Adds IsEditable to the plan-view filter, so a group is offered only when at least one of
        /// its active, plan-view parameters can be edited.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsEdiable2DH()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && q.Value.IsEditable && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            foreach (var id in l) {
                ret.Add(id, id.GetDescription());
            }
            return ret;
        }
        /// <summary>
        /// A group must pass two tests: at least one active parameter in it carries the VIEW_2DV
        /// bit, and the group is on the allow-list below.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsView2DV()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_2DV) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            foreach (var id in l) {
                // Only the groups listed here appear in section views, even when other groups
                // carry the VIEW_2DV flag.
                switch (id) {

                // Each group reaches this point once, because GroupBy has already made the keys
                // unique; Dictionary.Add would throw on a repeat.
                case Group.Grid:
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.Thermal:
                case Group.SedimentBed:
                case Group.LPT:
                case Group.WaterQuality:
                case Group.Toxics:
                case Group.EFDCArrays:
                    ret.Add(id, id.GetDescription());
                    break;
                default:
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Vertical-profile groups use the VIEW_VP bit with a deny-list, so a new group whose
        /// parameters carry the flag shows up here without any change to this method.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsVP()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_VP) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            foreach (var id in l) {
                // Profile views list everything flagged except these structural and forcing
                // groups.
                switch (id) {

                case Group.Grid:
                case Group.Boundaries:
                case Group.Hydrodynamics:
                case Group.FixedParams:
                case Group.Atmospheric:
                case Group.LPT:
                case Group.CellIndices:
                    // continue skips the Add for the listed groups, and the default branch adds
                    // every other flagged group.
                    continue;
                default:
                    ret.Add(id, id.GetDescription());
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// withUnit chooses between AbbrWithUnits and the plain Name for each emitted entry. As a
        /// worked case, with NWQV 3 and five matching entries the loop emits entries 1, 2 and 3.
        /// With two entries it emits only entry 1, and with one or none the result is empty.
        /// </summary>
        public List<string> QuantityGroupsWQ(bool withUnit = true)
        {
            var ret = new List<string>();
            // Keeps every active, identified entry whose Group is WaterQuality, with no view-flag
            // test, and ToList makes the result indexable for the loop below.
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && q.Value.Group == Group.WaterQuality).ToList();

            // This walks indices 1..NWQV but reads only those below the count of active WQ
            // entries. Index 0 of the filtered list is therefore never emitted, and the order
            // depends on dictionary order.
            for (var i = 1; i < m_model.WQModule.NWQV + 1; i++) {
                if (i < varGroups.Count) {
                    if (withUnit)
                        ret.Add(varGroups[i].Value.AbbrWithUnits());
                    else
                        ret.Add(varGroups[i].Value.Name);
                }
            }
            return ret;
        }
        /// <summary>
        /// Longitudinal-profile groups use the VIEW_LP bit with a shorter deny-list than
        /// QuantityGroupsVP, so the Hydrodynamics, Atmospheric and LPT groups can appear here but
        /// not in vertical profiles.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsLProfile()
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_LP) != 0))
              .GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            foreach (var id in l) {
                switch (id) {
                case Group.Grid:
                case Group.Boundaries:
                case Group.FixedParams:
                case Group.CellIndices:
                    continue;
                default:
                    ret.Add(id, id.GetDescription());
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Both paths start from the groups that have at least one active, identified parameter
        /// carrying VIEW_TS. isCalib then chooses between the calibration allow-list and the
        /// three-entry deny-list.
        /// </summary>
        public Dictionary<Group, string> QuantityGroupsTS(bool isCalib = false)
        {
            var type = typeof(Group);
            var ret = new Dictionary<Group, string>();
            var varGroups = m_qnts.Where(q => q.Value.Active && q.Value.ID != Parameters.None && ((q.Value.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)).GroupBy(q => q.Value.Group).Select(q => q.Key);
            var l = varGroups.ToList();
            // The calibration mode uses an allow-list of groups comparable with observed data.
            // Otherwise every flagged group except grid, fixed parameters and cell indices is
            // listed.
            if (isCalib) {
                foreach (var id in l) {
                    switch (id) {
                    case Group.WaterLevel:
                    case Group.Boundaries:
                    case Group.Velocities:
                    case Group.WaterColumn:
                    case Group.Thermal:
                    case Group.SedimentDiagenesis:
                    case Group.WaterQuality:
                    case Group.Toxics:
                    case Group.RPEM:
                    case Group.SedimentFlux:
                        ret.Add(id, id.GetDescription());
                        break;
                    default:
                        continue;
                    }
                }
                // The calibration path returns here, so the general listing below never runs when
                // isCalib is true.
                return ret;
            }
            bool hasDiffPlot = false;
            foreach (var id in l) {
                switch (id) {
                case Group.Grid:
                case Group.FixedParams:
                case Group.CellIndices:
                    continue;
                default:
                    ret.Add(id, id.GetDescription());
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Grid and Boundaries are removed after de-duplication, so they never appear even when
        /// they hold volume or vector parameters.
        /// </summary>
        public Dictionary<Group, string> Get3DTecplotGroups()
        {
            var excludedGroups = new HashSet<Group>
            {
            Group.Grid,
            Group.Boundaries
        };
            // Only quantities drawn as water-column volumes or vectors go into the 3D export, and
            // groups are de-duplicated before the exclusion filter. For example, VolumeWC
            // temperature plus VectorWC velocity yields Thermal and Velocities.
            var groups = m_qnts.Values.Where(q => q.Active && q.ID != Parameters.None &&
                                                  (q.View3D == Parameter.View3DType.VolumeWC || q.View3D == Parameter.View3DType.VectorWC) &&
                                                  (q.ViewOpt & Parameter.Parameter.VIEW_3D) != 0)
                            .Select(q => q.Group)
                            .Distinct()
                            .Where(g => !excludedGroups.Contains(g));
            // Distinct above leaves each group once, so ToDictionary meets no duplicate key. The
            // value for each key is the group's GetDescription text.
            return groups.ToDictionary(g => g, g => g.GetDescription());
        }

        /// <summary>
        /// The 2D export excludes five groups, among them GroundWater, which the 3D export does not
        /// exclude.
        /// </summary>
        public Dictionary<Group, string> Get2DTecplotGroups()
        {
            var excludedGroups = new HashSet<Group>
            {
            Group.Grid,
            Group.FixedParams,
            Group.Boundaries,
            Group.CellIndices,
            Group.GroundWater
        };
            // Group selection for the 2D export goes by the time-series flag, not the plan-view
            // flag.
            var groups = m_qnts.Values.Where(q => q.Active && q.ID != Parameters.None &&
                                                  (q.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)
                            .Select(q => q.Group)
                            .Distinct()
                            .Where(g => !excludedGroups.Contains(g));
            // As in the 3D case, the keys are already distinct before ToDictionary builds the
            // result.
            return groups.ToDictionary(g => g, g => g.GetDescription());
        }

        /// <summary>
        /// Returns the same as the indexer: null for an absent key rather than the exception
        /// GetQuantity raises.
        /// </summary>
        public Parameter.Parameter GetParameter(Parameters key)
        {
            if (!m_qnts.ContainsKey(key))
                return null;
            return m_qnts[key];
        }

        /// <summary>
        /// Unlike GetQuantityByGroup, no Active or ID test is applied, so entries whose Active flag
        /// is false, and any entry with ID None, are returned too. Each call builds a new list.
        /// </summary>
        public List<Parameter.Parameter> GetParameters(Group group)
        {
            return m_qnts.Select(p=>p.Value).Where(v => v.Group == group).ToList();
        }

        /// <summary>
        /// This method and the five view lists below test a single ViewOpt bit only. They do not
        /// check Active, ID or Group, so entries whose Active flag is false are included.
        /// </summary>
        public List<Parameter.Parameter> GetParametersView3D()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_3D) != 0).ToList();
        }

        /// <summary>
        /// Same single-bit filter as above, using the section-view flag.
        /// </summary>
        public List<Parameter.Parameter> GetParametersView2DV()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_2DV) != 0).ToList();
        }

        /// <summary>
        /// Same single-bit filter, using the plan-view flag.
        /// </summary>
        public List<Parameter.Parameter> GetParametersView2DH()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_2DH) != 0).ToList();
        }
        /// <summary>
        /// Same single-bit filter, using the longitudinal-profile flag.
        /// </summary>
        public List<Parameter.Parameter> GetParametersViewLP()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_LP) != 0).ToList();
        }
        /// <summary>
        /// Same single-bit filter, using the vertical-profile flag.
        /// </summary>
        public List<Parameter.Parameter> GetParametersViewVP()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_VP) != 0).ToList();
        }
        /// <summary>
        /// Same single-bit filter, using the time-series flag.
        /// </summary>
        public List<Parameter.Parameter> GetParametersViewTS()
        {
            return m_qnts.Select(p => p.Value).Where(v => (v.ViewOpt & Parameter.Parameter.VIEW_TS) != 0).ToList();
        }
        /// <summary>
        /// viewOpt is a bit mask, and a parameter matches when any of its bits overlap. Several
        /// branches, however, compare viewOpt with == against single flags, so a combined mask
        /// falls through to the general filter.
        /// </summary>
        public List<Parameter.Parameter> GetQuatities(Group group, int viewOpt, bool isCalib = false, bool isFlux = false, bool isEdiable = false)
        {
            // Every case of the switch assigns ret, so the method always returns a list; when
            // nothing matches, the list is empty rather than null.
            List<Parameter.Parameter> ret;
            // excludes is set only by the cases that drop specific ids; the other cases leave it
            // null and never read it.
            Parameters[] excludes = null;
            switch (group) {

            // For Velocities the result is every active entry of the group whose ViewOpt shares a
            // bit with viewOpt, for either value of isFlux.
            case Group.Velocities:
                if (!isFlux)
                    ret = m_qnts.Where(q => q.Value.Group == group &&
                          q.Value.Active &&
                          (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                else
                    ret = m_qnts.Where(q => q.Value.Group == group &&
                          q.Value.Active &&
                          (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // For a section view the seven biota and macrophyte ids are dropped, and for any other
            // mask only WQ_MAC_chla and WQ_MAC_density are. Because the test uses ==, a combined
            // mask such as VIEW_2DV | VIEW_2DH gets the shorter list.
            case Group.WaterQuality:
                if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    excludes = new Parameters[] { Parameters.WQ_Bio_Density,
                                                    Parameters.WQ_Bio_Height,
                                                    Parameters.WQ_Bio_MetaTempEff,
                                                    Parameters.WQ_Bio_PredTempEff,
                                                    Parameters.WQ_MAC_biomass,
                                                    Parameters.WQ_MAC_chla,
                                                    Parameters.WQ_MAC_density};
                else
                    excludes = new Parameters[] { Parameters.WQ_MAC_chla,
                                                    Parameters.WQ_MAC_density};
                // The editable path does not consult excludes. It keeps any active, editable WQ
                // entry other than the generic WaterQuality id, so an editable macrophyte entry is
                // listed here even though the non-editable path drops it.
                if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.IsEditable &&
                        q.Value.ID != Parameters.WaterQuality &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                else
                    ret = m_qnts.Where(q =>
                    q.Value.Group == group &&
                    q.Value.Active &&
                    !excludes.Contains(q.Value.ID) &&
                    q.Value.ID != Parameters.WaterQuality &&
                    (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // Bottom_Elevation and the bed mass and fraction ids are always dropped. Bed_Map stays
            // only when viewOpt equals VIEW_2DH exactly, so plan views offer the bed map and the
            // other views do not.
            case Group.SedimentBed:
                if (viewOpt == Parameter.Parameter.VIEW_2DH)
                    excludes = new Parameters[] { Parameters.Bottom_Elevation,
                                                    Parameters.Bed_MassSed,
                                                    Parameters.Bed_MassSnd,
                                                    Parameters.Bed_FracSed,
                                                    Parameters.Bed_FracSnd};
                else
                    excludes = new Parameters[] { Parameters.Bottom_Elevation,
                                                    Parameters.Bed_MassSed,
                                                    Parameters.Bed_MassSnd,
                                                    Parameters.Bed_FracSed,
                                                    Parameters.Bed_FracSnd,
                                                    Parameters.Bed_Map };
                if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        !excludes.Contains(q.Value.ID) &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                else
                    ret = m_qnts.Where(q =>
                     q.Value.Group == group &&
                     q.Value.Active &&
                     !excludes.Contains(q.Value.ID) &&
                     (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // The twelve layer-specific diagenesis ids are dropped in every view and in both
            // editable and non-editable modes, leaving entries such as SD_SM_NH4 and SD_SMPON.
            case Group.SedimentDiagenesis:
                excludes = new Parameters[] { Parameters.SD_SM1NH4,
                                                    Parameters.SD_SM2NH4,
                                                    Parameters.SD_SM1NO3,
                                                    Parameters.SD_SM2NO3,
                                                    Parameters.SD_SM1PO4,
                                                    Parameters.SD_SM2PO4,
                                                    Parameters.SD_SM1H2S,
                                                    Parameters.SD_SM2H2S,
                                                    Parameters.SD_SM1SI,
                                                    Parameters.SD_SM2SI,
                                                    Parameters.SD_SMCSOD,
                                                    Parameters.SD_SMNSOD};
                if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        !excludes.Contains(q.Value.ID) &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                else
                    ret = m_qnts.Where(q =>
                    q.Value.Group == group &&
                    q.Value.Active &&
                    !excludes.Contains(q.Value.ID) &&
                    (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            case Group.LPT:
                // Outside oil mode only the particle count is offered. This needs LPT_Count to be
                // registered, because the indexer throws otherwise.
                if (!m_model.LPTModule.IsOil()) {
                    ret = new List<Parameter.Parameter>();
                    if ((m_qnts[Parameters.LPT_Count].ViewOpt & viewOpt) != 0)
                        ret.Add(m_qnts[Parameters.LPT_Count]);
                } else {
                    // Despite its name, this list is used as an inclusion test below: in oil mode
                    // only the ten LPT ids listed survive, and any other LPT-group entry is
                    // dropped.
                    excludes = new Parameters[] {Parameters.LPT_Count,
                                                Parameters.LPT_LLA,
                                                Parameters.LPT_X,
                                                Parameters.LPT_Y,
                                                Parameters.LPT_Z,
                                                Parameters.LPT_Density,
                                                Parameters.LPT_Thickness,
                                                Parameters.LPT_Volume,
                                                Parameters.LPT_Weight,
                                                Parameters.LPT_Volume_Thickness};

                    // The membership check uses the dictionary key rather than the instance's ID.
                    ret = m_qnts.Where(q =>
                      q.Value.Group == group &&
                      q.Value.Active &&
                      excludes.Contains(q.Key) &&
                      (q.Value.ViewOpt & viewOpt) != 0)
                       .Select(q => q.Value)
                       .ToList();
                }
                break;
            // For section views isEdiable is ignored and every active, flagged WaterLevel entry is
            // listed; the other views honour isEdiable.
            case Group.WaterLevel:
                if (viewOpt == Parameter.Parameter.VIEW_2DV) {

                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                } else if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                else
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                break;
            // Section and time-series views reduce the Bottom group to Bottom_Elevation alone,
            // provided it is active and carries the flag for that view. Other views list the whole
            // group, or only its editable part.
            case Group.Bottom:
                if (viewOpt == Parameter.Parameter.VIEW_2DV) {
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.ID == Parameters.Bottom_Elevation &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                } else if (viewOpt == Parameter.Parameter.VIEW_TS) {
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.ID == Parameters.Bottom_Elevation &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                } else if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                else
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                break;
            // Section views offer only Grid and GridMask from the Grid group, and every other view
            // lists all active, flagged Grid entries. isEdiable has no effect for this group.
            case Group.Grid:
                if (viewOpt == Parameter.Parameter.VIEW_2DV)
                    ret = m_qnts.Where(q =>
                      q.Value.Group == group &&
                      q.Value.Active &&
                      (q.Value.ID == Parameters.Grid || q.Value.ID == Parameters.GridMask) &&
                      (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                else
                    ret = m_qnts.Where(q =>
                     q.Value.Group == group &&
                     q.Value.Active &&
                     (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // TimeStep is dropped from plan views only. AddParameters registers it only when WS
            // output is ready, so it may be absent in any case.
            case Group.ModelMetrics:
                if (viewOpt == Parameter.Parameter.VIEW_2DH) {
                    excludes = new Parameters[] { Parameters.TimeStep };
                    ret = m_qnts.Where(q =>
                      q.Value.Group == group &&
                      q.Value.Active &&
                      !excludes.Contains(q.Value.ID) &&
                      (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                } else
                    ret = m_qnts.Where(q =>
                      q.Value.Group == group &&
                      q.Value.Active &&
                      (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // isCalib is tested first, so a calibration request ignores isEdiable for toxics.
            case Group.Toxics:
                if (isCalib) {
                    // Calibration hides bed toxics, since only water-column concentrations are
                    // compared.
                    ret = m_qnts.Where(q =>
                                   q.Value.Group == group &&
                                   q.Value.Active &&
                                   q.Value.ID != Parameters.Bed_Toxics &&
                                   (q.Value.ViewOpt & viewOpt) != 0)
                                   .Select(q => q.Value)
                                   .ToList();
                } else if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                else
                    ret = m_qnts.Where(q =>
                     q.Value.Group == group &&
                     q.Value.Active &&
                     (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                break;
            // Groups without their own case are filtered only on Group, Active, IsEditable when
            // asked for, and the view mask.
            default:
                if (isEdiable)
                    ret = m_qnts.Where(q =>
                        q.Value.Group == group &&
                        q.Value.Active &&
                        q.Value.IsEditable &&
                        (q.Value.ViewOpt & viewOpt) != 0)
                        .Select(q => q.Value)
                        .ToList();
                else
                    ret = m_qnts.Where(q =>
                     q.Value.Group == group &&
                     q.Value.Active &&
                     (q.Value.ViewOpt & viewOpt) != 0)
                      .Select(q => q.Value)
                      .ToList();
                if (group == Group.PropWash && viewOpt == Parameter.Parameter.VIEW_3D) {
                    int x = ret.Count;
                }
                break;
            }
            return ret;
        }

        /// <summary>
        /// No view flag is tested here, so the result is every active, identified entry of the
        /// group. LPT is the only group handled differently.
        /// </summary>
        public List<Parameter.Parameter> GetQuantityByGroup(Group group)
        {
            List<Parameter.Parameter> ret;
            if (group != Group.LPT) {
                ret = m_qnts.Where(q => q.Value.Group == group &&
                              q.Value.Active &&
                              q.Value.ID != Parameters.None)
                          .Select(q => q.Value)
                          .ToList();
            } else {
                // Same rule as in GetQuatities: non-oil LPT exposes only the count, which must
                // exist. This path does not check Active.
                if (!m_model.LPTModule.IsOil()) {
                    ret = new List<Parameter.Parameter>();
                    ret.Add(m_qnts[Parameters.LPT_Count]);
                } else {
                    // Oil mode keeps five count and position ids, a smaller set than the ten
                    // GetQuatities keeps for the same group.
                    var usedLPT = new Parameters[] {Parameters.LPT_Count,
                                                Parameters.LPT_LLA,
                                                Parameters.LPT_X,
                                                Parameters.LPT_Y,
                                                Parameters.LPT_Z};

                    ret = m_qnts.Where(q =>
                      q.Value.Group == group &&
                      q.Value.Active &&
                      usedLPT.Contains(q.Key))
                       .Select(q => q.Value)
                       .ToList();
                }
            }
            return ret;
        }
        /// <summary>
        /// The constructor only stores the model; the dictionary stays empty until AddParameters or
        /// AddParameter fills it.
        /// </summary>
        public ParameterCollection(Model model)
        {
            m_model = model;
        }

        /// <summary>
        /// False whenever temperature is off, otherwise true only for IEvap above 1 (for example
        /// IEvap = 2 gives true, 1 gives false).
        /// </summary>
        private bool IsEvaporationWC()
        {
            if (!m_model.IsTemperatureOn)
                return false;
            return m_model.AtmModule.IEvap > 1;
        }

        /// <summary>
        /// True only when noncohesive sediment is on, EE_WC.OUT exists under the "#output" folder
        /// and its bedload flag is positive. The shared OutputWC reader is opened and closed here,
        /// so call this only while that reader is not otherwise in use.
        /// </summary>
        private bool IsBedloadWC()
        {
            if (m_model.IsNoncohesiveOn) {
                string filename = Path.Combine(m_model.WorkPath, "#output\\", "EE_WC.OUT");
                if (File.Exists(filename)) {
                    var output = m_model.Results.OutputWC;
                    // A missing reader gives false even when the output file exists.
                    if (output == null)
                        return false;
                    // The path combines WorkPath, "#output\\" and the file name, giving
                    // WorkPath\#output\EE_WC.OUT on Windows.
                    output.Open(filename, false);
                    // The bedload flag is read between Open and Close. A value of 0 or below gives
                    // false, as does a missing file or noncohesive sediment being off.
                    bool r1 = output.IsBdldBc > 0;
                    output.Close();
                    return r1;
                }
            }
            return false;
        }

        /// <summary>
        /// Atmospheric entries follow NASER &gt; 0. AtmRainfall and AtmEvaporation are created here
        /// regardless of IEvap, whereas AddParameters adds them only when IEvap &gt; 1.
        /// </summary>
        public void ActiveAtmospheric()
        {
            // Every entry below follows NASER. For NASER 2, each absent id is created and each
            // present one is re-activated. For NASER 0, each present id is removed and absent ones
            // are not created, because ActivateQuantity reports success for a deactivation.
            bool isActive = m_model.NASER > 0;
            if (!ActivateQuantity(Parameters.AtmWeight, isActive))
                AddParameter(Parameters.AtmWeight, new Parameter.AtmosphericWeight(m_model));

            if (!ActivateQuantity(Parameters.AtmStation, isActive))
                AddParameter(Parameters.AtmStation, new Parameter.AtmStation(m_model));
            if (!ActivateQuantity(Parameters.AtmShading, isActive))
                AddParameter(Parameters.AtmShading, new Parameter.AtmosphericShading(m_model));
            if (!ActivateQuantity(Parameters.AtmPressure, isActive))
                AddParameter(Parameters.AtmPressure, new Parameter.AirPressure(m_model));
            if (!ActivateQuantity(Parameters.AtmTemp, isActive))
                AddParameter(Parameters.AtmTemp, new Parameter.AirTemperature(m_model));
            if (!ActivateQuantity(Parameters.AtmHumidity, isActive))
                AddParameter(Parameters.AtmHumidity, new Parameter.RelativeHumidity(m_model));
            if (!ActivateQuantity(Parameters.AtmRainfall, isActive))
                AddParameter(Parameters.AtmRainfall, new Parameter.AtmRainfall(m_model));
            if (!ActivateQuantity(Parameters.AtmEvaporation, isActive))
                AddParameter(Parameters.AtmEvaporation, new Parameter.AtmEvaporation(m_model));
            if (!ActivateQuantity(Parameters.AtmSolarRadiation, isActive))
                AddParameter(Parameters.AtmSolarRadiation, new Parameter.SolarRadiation(m_model));
            if (!ActivateQuantity(Parameters.AtmCloudCover, isActive))
                AddParameter(Parameters.AtmCloudCover, new Parameter.CloudCover(m_model));
            if (!ActivateQuantity(Parameters.ASER, isActive))
                AddParameter(Parameters.ASER, new Parameter.ASER(m_model));
        }
        /// <summary>
        /// The seven wind entries follow NWSER in the same way: a positive count creates or keeps
        /// them, and zero removes them.
        /// </summary>
        public void ActiveWind()
        {
            var isActive = m_model.NWSER > 0;
            if (!ActivateQuantity(Parameters.WindWeight, isActive))
                AddParameter(Parameters.WindWeight, new Parameter.WindWeight(m_model));
            if (!ActivateQuantity(Parameters.WindStation, isActive))
                AddParameter(Parameters.WindStation, new Parameter.WindStation(m_model));
            if (!ActivateQuantity(Parameters.WindShelter, isActive))
                AddParameter(Parameters.WindShelter, new Parameter.WindShelter(m_model));
            if (!ActivateQuantity(Parameters.WindVector, isActive))
                AddParameter(Parameters.WindVector, new Parameter.WindVector(m_model));

            if (!ActivateQuantity(Parameters.WindSpeed, isActive))
                AddParameter(Parameters.WindSpeed, new Parameter.WindSpeed(m_model));
            if (!ActivateQuantity(Parameters.WindDirection, isActive))
                AddParameter(Parameters.WindDirection, new Parameter.WindDirection(m_model));
            if (!ActivateQuantity(Parameters.WSER, isActive))
                AddParameter(Parameters.WSER, new Parameter.WSER(m_model));
        }
        /// <summary>
        /// This re-evaluates every model switch, creating missing entries for features that are on
        /// and removing entries for those that are off. It runs after AddParameters, and repeated
        /// calls converge on the same set.
        /// </summary>
        public void ActivateQuantities()
        {
            // The initial true is overwritten on the next line. isActive is then reused as the
            // switch for each feature block below.
            bool isActive = true;
            isActive = m_model.Grid.IGRIDV > 0;
            // The two SGZ entries follow IGRIDV > 0, the same condition AddParameters uses, so
            // both methods agree on them.
            if (!ActivateQuantity(Parameters.SGZBottom, isActive))
                AddParameter(Parameters.SGZBottom, new Parameter.BottomLayerSGZ(m_model));
            if (!ActivateQuantity(Parameters.SGZLayers, isActive))
                AddParameter(Parameters.SGZLayers, new Parameter.GridLayersSGZ(m_model));
            // MHK follows the model's MHK switch directly, with no range.
            if (!ActivateQuantity(Parameters.MHK, m_model.IsMHKOn))
                AddParameter(Parameters.MHK, new Parameter.MHKClass(m_model));

            // All six vegetation entries follow IsVegetationOn.
            if (!ActivateQuantity(Parameters.VegClass, m_model.IsVegetationOn))
                AddParameter(Parameters.VegClass, new Parameter.VegetationClass(m_model));
            if (!ActivateQuantity(Parameters.VegDensity, m_model.IsVegetationOn))
                AddParameter(Parameters.VegDensity, new Parameter.VegetationDensity(m_model));
            if (!ActivateQuantity(Parameters.VegDiameter, m_model.IsVegetationOn))
                AddParameter(Parameters.VegDiameter, new Parameter.VegetationDiameter(m_model));
            if (!ActivateQuantity(Parameters.VegHeight, m_model.IsVegetationOn))
                AddParameter(Parameters.VegHeight, new Parameter.VegetationHeight(m_model));
            if (!ActivateQuantity(Parameters.VegDepth, m_model.IsVegetationOn))
                AddParameter(Parameters.VegDepth, new Parameter.VegetationDepth(m_model));
            if (!ActivateQuantity(Parameters.VegDrag, m_model.IsVegetationOn))
                AddParameter(Parameters.VegDrag, new Parameter.VegetationDrag(m_model));
            // The atmosphere and wind series are synchronised through their own helpers so that
            // both paths share the same list.
            ActiveAtmospheric();
            ActiveWind();

            // The eight velocity entries depend on velocity output being ready rather than on a
            // model switch, so they appear or vanish as results become available.
            isActive = m_model.Results.IsOutputVelReady;
            if (!ActivateQuantity(Parameters.VelVec, isActive))
                AddParameter(Parameters.VelVec, new Parameter.VelocityVector(m_model));
            if (!ActivateQuantity(Parameters.VelMag, isActive))
                AddParameter(Parameters.VelMag, new Parameter.VelocityMagnitude(m_model));
            if (!ActivateQuantity(Parameters.VelDir, isActive))
                AddParameter(Parameters.VelDir, new Parameter.VelocityDirection(m_model));
            if (!ActivateQuantity(Parameters.VelMagXYZ, isActive))
                AddParameter(Parameters.VelMagXYZ, new Parameter.VelocityMagnitudeXYZ(m_model));
            if (!ActivateQuantity(Parameters.VelX, isActive))
                AddParameter(Parameters.VelX, new Parameter.X_Velocity(m_model));
            if (!ActivateQuantity(Parameters.VelY, isActive))
                AddParameter(Parameters.VelY, new Parameter.Y_Velocity(m_model));
            if (!ActivateQuantity(Parameters.VelZ, isActive))
                AddParameter(Parameters.VelZ, new Parameter.Z_Velocity(m_model));
            if (!ActivateQuantity(Parameters.VelFlow, isActive))
                AddParameter(Parameters.VelFlow, new Parameter.FlowDischarge(m_model));

            // Dye and shellfish larvae each follow their own single switch.
            isActive = m_model.IsDyeOn;
            if (!ActivateQuantity(Parameters.Dye, isActive))
                AddParameter(Parameters.Dye, new Parameter.Dye(m_model));

            isActive = m_model.IsShellfishOn;
            if (!ActivateQuantity(Parameters.SFL, isActive))
                AddParameter(Parameters.SFL, new Parameter.ShellfishLarvae(m_model));

            isActive = m_model.IsSalinityOn;
            // Salinity is bounded to 0..50 on every activation. A newly added Salinity keeps
            // whatever range its constructor sets, because AddParameter does not call
            // SetValidRange.
            if (!ActivateQuantity(Parameters.Salinity, isActive, 0, 50))
                AddParameter(Parameters.Salinity, new Parameter.Salinity(m_model));
            isActive = m_model.IsTemperatureOn;
            // With temperature off the lower bound falls back to 0. This only matters if the entry
            // already exists, because an absent key with active false is left alone.
            if (!ActivateQuantity(Parameters.Temperature, isActive, isActive ? -2.5f : 0, 50))
                AddParameter(Parameters.Temperature, new Parameter.Temperature(m_model));
            // The remaining thermal entries pass no range, so SetValidRange receives NaN for both
            // bounds each time they are re-activated.
            if (!ActivateQuantity(Parameters.ExtinctionCoeff, isActive))
                AddParameter(Parameters.ExtinctionCoeff, new Parameter.ExtinctionCoeff(m_model));
            if (!ActivateQuantity(Parameters.BACKE, isActive))
                AddParameter(Parameters.BACKE, new Parameter.BackgroundExtinctionCoeff(m_model));
            if (!ActivateQuantity(Parameters.SecchiDepth, isActive))
                AddParameter(Parameters.SecchiDepth, new Parameter.SecchiDepth(m_model));
            if (!ActivateQuantity(Parameters.IrradWater, isActive))
                AddParameter(Parameters.IrradWater, new Parameter.SolarRadWater(m_model));
            if (!ActivateQuantity(Parameters.IrradBed, isActive))
                AddParameter(Parameters.IrradBed, new Parameter.SolarRadBed(m_model));
            if (!ActivateQuantity(Parameters.BedHeat, isActive))
                AddParameter(Parameters.BedHeat, new Parameter.BedTemperature(m_model));
            if (!ActivateQuantity(Parameters.Thermal_Thick, isActive))
                AddParameter(Parameters.Thermal_Thick, new Parameter.ThermalThickness(m_model));
            if (!ActivateQuantity(Parameters.REVC, isActive))
                AddParameter(Parameters.REVC, new Parameter.EvaporativeCoef(m_model));
            if (!ActivateQuantity(Parameters.RCHC, isActive))
                AddParameter(Parameters.RCHC, new Parameter.ConvectiveCoef(m_model));
            // Rainfall and Evaporation are touched only when evaporation is computed by the water
            // column. When IsEvaporationWC turns false they are not deactivated, so entries
            // created earlier stay in the collection.
            if (IsEvaporationWC()) {
                if (!ActivateQuantity(Parameters.Rainfall, isActive))
                    AddParameter(Parameters.Rainfall, new Parameter.Rainfall(m_model));
                if (!ActivateQuantity(Parameters.Evaporation, isActive))
                    AddParameter(Parameters.Evaporation, new Parameter.Evaporation(m_model));
            }
            // TSS follows the general sediment switch, while SED and SND below follow the cohesive
            // and noncohesive switches and are bounded to 0..100000 on re-activation.
            isActive = m_model.IsSedimentOn;
            if (!ActivateQuantity(Parameters.TSS, isActive))
                AddParameter(Parameters.TSS, new Parameter.SuspendedSediment(m_model));

            isActive = m_model.IsCohesiveOn;
            if (!ActivateQuantity(Parameters.SED, isActive, 0, 100000))
                AddParameter(Parameters.SED, new Parameter.CohesiveSedimentWC(m_model));
            isActive = m_model.IsNoncohesiveOn;
            if (!ActivateQuantity(Parameters.SND, isActive, 0, 100000))
                AddParameter(Parameters.SND, new Parameter.NoncohesiveSedimentWC(m_model));
            // IsBedloadWC opens the water-column output file, so this activation does file I/O on
            // every call.
            isActive = IsBedloadWC();
            if (!ActivateQuantity(Parameters.Bed_Load, isActive))
                AddParameter(Parameters.Bed_Load, new Parameter.BedLoadWC(m_model));
            isActive = m_model.IsNoncohesiveOn && m_model.SedimentModule.IsBedload;
            // Bed_LoadX and Bed_LoadY are only switched on or removed here, never added. They
            // appear only if something else registered them; when absent, activating them is a
            // silent no-op.
            ActivateQuantity(Parameters.Bed_LoadX, isActive);
            ActivateQuantity(Parameters.Bed_LoadY, isActive);
            // Bed_Map is decided by ISBEDMAP alone and is not tied to IsSedimentOn here, whereas
            // AddParameters adds it only inside the sediment block.
            isActive = m_model.SedimentBed.ISBEDMAP > 0;
            if (!ActivateQuantity(Parameters.Bed_Map, isActive))
                AddParameter(Parameters.Bed_Map, new Parameter.BedSedimentMap(m_model));
            isActive = m_model.IsSedimentOn;
            // sedbed_type stays 0 when sediment is off, because it is read from SedORG
            // only when sediment is on. ShearTot and the grain-shear pair are then
            // chosen from that value.
            int sedbed_type = 0;
            if (!ActivateQuantity(Parameters.Bed_Top, isActive))
                AddParameter(Parameters.Bed_Top, new Parameter.BedSedimentTop(m_model));
            // The value is read only under IsSedimentOn, as in AddParameters.
            if (isActive)
                sedbed_type = m_model.SedORG.ISBEDSTR;
            if (!ActivateQuantity(Parameters.Bed_Change, isActive))
                AddParameter(Parameters.Bed_Change, new Parameter.BedSedimentChange(m_model));
            if (!ActivateQuantity(Parameters.Bed_Topography, isActive))
                AddParameter(Parameters.Bed_Topography, new Parameter.BedSedimentTopography(m_model));
            if (!ActivateQuantity(Parameters.Bed_Thick, isActive))
                AddParameter(Parameters.Bed_Thick, new Parameter.BedSedimentThickness(m_model));
            if (!ActivateQuantity(Parameters.Bed_Mass, isActive))
                AddParameter(Parameters.Bed_Mass, new Parameter.BedSedimentMass(m_model));
            if (!ActivateQuantity(Parameters.Bed_Frac, isActive))
                AddParameter(Parameters.Bed_Frac, new Parameter.BedSedimentFraction(m_model));
            if (!ActivateQuantity(Parameters.Bed_WetDensity, isActive))
                AddParameter(Parameters.Bed_WetDensity, new Parameter.BedSedimentDensity(m_model));
            if (!ActivateQuantity(Parameters.Bed_Porosity, isActive))
                AddParameter(Parameters.Bed_Porosity, new Parameter.BedSedimentPorosity(m_model));
            if (!ActivateQuantity(Parameters.Bed_D50, isActive))
                AddParameter(Parameters.Bed_D50, new Parameter.BedSedimentD50(m_model));

            // The ten SedZLJ entries need both sediment on and the SedZLJ option. Bed_LoadMass is
            // among them here, although AddParameters does not add it.
            isActive = m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ;

            if (!ActivateQuantity(Parameters.Bed_CoreZone, isActive))
                AddParameter(Parameters.Bed_CoreZone, new Parameter.SedZLJCoreZone(m_model));

            if (!ActivateQuantity(Parameters.Bed_TAU, isActive))
                AddParameter(Parameters.Bed_TAU, new Parameter.SEDZLJShearStress(m_model));
            if (!ActivateQuantity(Parameters.Bed_D50Active, isActive))
                AddParameter(Parameters.Bed_D50Active, new Parameter.SEDZLJD50Active(m_model));
            if (!ActivateQuantity(Parameters.Bed_ErosionRate, isActive))
                AddParameter(Parameters.Bed_ErosionRate, new Parameter.SedZLJErosionRate(m_model));
            if (!ActivateQuantity(Parameters.Bed_DepositionRate, isActive))
                AddParameter(Parameters.Bed_DepositionRate, new Parameter.SedZLJDepositionRate(m_model));
            if (!ActivateQuantity(Parameters.Bed_NetRate, isActive))
                AddParameter(Parameters.Bed_NetRate, new Parameter.SedZLJNetRate(m_model));
            if (!ActivateQuantity(Parameters.Bed_ToxicLoad, isActive))
                AddParameter(Parameters.Bed_ToxicLoad, new Parameter.SedZLJToxicLoad(m_model));
            if (!ActivateQuantity(Parameters.Bed_LoadFlux, isActive))
                AddParameter(Parameters.Bed_LoadFlux, new Parameter.SedZLJBedloadFlux(m_model));
            if (!ActivateQuantity(Parameters.Bed_LoadVector, isActive))
                AddParameter(Parameters.Bed_LoadVector, new Parameter.SedZLJBedLoadVector(m_model));
            if (!ActivateQuantity(Parameters.Bed_LoadMass, isActive))
                AddParameter(Parameters.Bed_LoadMass, new Parameter.SedZLJBedLoadMass(m_model));
            // ISBEDSTR 1 shows the cohesive/noncohesive grain-shear pair and hides total shear;
            // every other value, including 0, shows total shear only. AddParameters instead adds
            // all three for values other than 0 and 1, so the two methods disagree there.
            isActive = sedbed_type != 1;
            if (!ActivateQuantity(Parameters.ShearTot, isActive))
                AddParameter(Parameters.ShearTot, new Parameter.TotalBedShear(m_model));
            isActive = sedbed_type == 1;
            if (!ActivateQuantity(Parameters.ShearSed, isActive))
                AddParameter(Parameters.ShearSed, new Parameter.CohesiveGrainShear(m_model));
            if (!ActivateQuantity(Parameters.ShearSnd, isActive))
                AddParameter(Parameters.ShearSnd, new Parameter.NoncohesiveGrainShear(m_model));

            // Toxics follows IsToxicsOn, and the value set here also feeds the partition test that
            // follows.
            isActive = m_model.IsToxicsOn;
            if (!ActivateQuantity(Parameters.Toxics, isActive))
                AddParameter(Parameters.Toxics, new Parameter.ToxicWC(m_model));

            // Chaining on the previous isActive means partition output needs toxics on as well as
            // IsVarParW.
            isActive = isActive && m_model.ToxicModule.IsVarParW;
            if (!ActivateQuantity(Parameters.ToxicsPartition, isActive))
                AddParameter(Parameters.ToxicsPartition, new Parameter.ToxicWCPartition(m_model));

            // Bed toxics needs sediment as well as toxics. AddParameters adds Bed_Toxics with
            // toxics alone, so this call removes it when sediment is off.
            isActive = m_model.IsToxicsOn && m_model.IsSedimentOn;
            if (!ActivateQuantity(Parameters.Bed_Toxics, isActive))
                AddParameter(Parameters.Bed_Toxics, new Parameter.ToxicBed(m_model));

            // Bed toxics partition needs toxics, sediment and IsVarParB all on.
            isActive = isActive && m_model.ToxicModule.IsVarParB;
            if (!ActivateQuantity(Parameters.Bed_ToxicsPartition, isActive))
                AddParameter(Parameters.Bed_ToxicsPartition, new Parameter.ToxicBedPartition(m_model));

            // The eight basic wave entries follow IsWaveOn alone.
            isActive = m_model.IsWaveOn;
            if (!ActivateQuantity(Parameters.ShearCurr, isActive))
                AddParameter(Parameters.ShearCurr, new Parameter.CurrentShearStress(m_model));
            if (!ActivateQuantity(Parameters.ShearWave, isActive))
                AddParameter(Parameters.ShearWave, new Parameter.WaveShearStress(m_model));
            if (!ActivateQuantity(Parameters.WaveHeight, isActive))
                AddParameter(Parameters.WaveHeight, new Parameter.WaveHeight(m_model));
            if (!ActivateQuantity(Parameters.WavePeriod, isActive))
                AddParameter(Parameters.WavePeriod, new Parameter.WavePeriod(m_model));
            if (!ActivateQuantity(Parameters.WaveDirection, isActive))
                AddParameter(Parameters.WaveDirection, new Parameter.WaveDirection(m_model));
            if (!ActivateQuantity(Parameters.WaveLength, isActive))
                AddParameter(Parameters.WaveLength, new Parameter.WaveLength(m_model));
            if (!ActivateQuantity(Parameters.WaveVector, isActive))
                AddParameter(Parameters.WaveVector, new Parameter.WaveVector(m_model));
            if (!ActivateQuantity(Parameters.WaveCell, isActive))
                AddParameter(Parameters.WaveCell, new Parameter.WaveCell(m_model));
            // WaveModule is null-checked here before ISWAVE is compared.
            isActive = m_model.IsWaveOn && m_model.WaveModule != null && m_model.ISWAVE == 4;
            if (!ActivateQuantity(Parameters.WaveDiss, isActive))
                AddParameter(Parameters.WaveDiss, new Parameter.WaveDissipation(m_model));
            if (!ActivateQuantity(Parameters.WaveSxx, isActive))
                AddParameter(Parameters.WaveSxx, new Parameter.WaveStressSxx(m_model));
            if (!ActivateQuantity(Parameters.WaveSyy, isActive))
                AddParameter(Parameters.WaveSyy, new Parameter.WaveStressSyy(m_model));
            if (!ActivateQuantity(Parameters.WaveSxy, isActive))
                AddParameter(Parameters.WaveSxy, new Parameter.WaveStressSxy(m_model));

            // Ice thickness and ice temperature follow IsIceOn alone, with no temperature
            // condition.
            isActive = m_model.IsIceOn;
            if (!ActivateQuantity(Parameters.IceThickness, isActive))
                AddParameter(Parameters.IceThickness, new Parameter.IceThickness(m_model));
            if (!ActivateQuantity(Parameters.IceTemp, isActive))
                AddParameter(Parameters.IceTemp, new Parameter.IceTemperature(m_model));
            // IceWeight needs more than one ice series and ISICE equal to 1.
            isActive = m_model.IsIceOn && m_model.NISER > 1 && m_model.ISICE == 1;
            if (!ActivateQuantity(Parameters.IceWeight, isActive))
                AddParameter(Parameters.IceWeight, new Parameter.IceWeight(m_model));

            // isActive here is the water-quality switch. It is also the base of hasAlgae and
            // hasZoo and the condition for the default case below.
            isActive = m_model.IsWaterQualityOn;
            Type type = typeof(Parameter.WaterQuality);
            // Algae and zooplankton entries are suppressed under the WQ102 variant even when water
            // quality is on.
            bool hasAlgae = isActive && !m_model.WQModule.IsWQ102 && m_model.NALGAE > 0;
            bool hasZoo = isActive && !m_model.WQModule.IsWQ102 && m_model.IsZooplanktonOn && m_model.NZOOP > 0;
            // Every concrete class in the assembly that is WaterQuality or derives from it is
            // instantiated. Each one needs a public constructor taking a Model, or CreateInstance
            // throws, and one throw aborts the rest of this method.
            var list = System.Reflection.Assembly.GetAssembly(type).GetTypes()
              .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(type) || t == type)).ToList();
            // A fresh instance is built for every type on each call, even when its id is already
            // registered. That instance is stored only when AddParameter runs and is otherwise
            // discarded. The order of GetTypes decides the order of creation.
            foreach (Type type1 in list) {
                // The cast holds because the type filter admits only WaterQuality and its
                // subclasses.
                var q = (Parameter.WaterQuality)Activator.CreateInstance(type1, new object[] { m_model });
                // The switch picks which condition governs the id. Every case uses the
                // activate-or-create idiom with the new instance as the one to add.
                switch (q.ID) {
                case Parameters.WQ_LimP:
                case Parameters.WQ_LimN:
                case Parameters.WQ_LimNP:
                case Parameters.WQ_LimPC:
                case Parameters.WQ_LimPD:
                case Parameters.WQ_LimPG:
                case Parameters.WQ_LimNC:
                case Parameters.WQ_LimND:
                case Parameters.WQ_LimNG:
                case Parameters.WQ_LimNPC:
                case Parameters.WQ_LimNPD:
                case Parameters.WQ_LimNPG:
                case Parameters.WQ_LimLC:
                case Parameters.WQ_LimLD:
                case Parameters.WQ_LimLG:
                case Parameters.WQ_LimTC:
                case Parameters.WQ_LimTD:
                case Parameters.WQ_LimTG:
                case Parameters.WQ_LimAC:
                case Parameters.WQ_LimAD:
                case Parameters.WQ_LimAG:

                    // The bulk limitation factors are shown only when there are no algae classes.
                    // When algae exist, the per-algae "_Alg" variants below take their place.
                    if (!ActivateQuantity(q.ID, !hasAlgae && isActive))
                        AddParameter(q.ID, q);
                    break;

                // Growth factor and biota density follow hasAlgae, whereas AddParameters adds them
                // whenever PhytoModule has classes, so a later ActivateQuantities call can remove
                // them.
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_Density:
                    if (!ActivateQuantity(q.ID, hasAlgae))
                        AddParameter(q.ID, q);
                    break;

                // As a worked case, water quality on, not WQ102 and NALGAE 3 make hasAlgae true.
                // The per-algae _Alg entries are then created or kept and the bulk factors above
                // are removed. With NALGAE 0 the roles swap.
                case Parameters.WQ_LimP_Alg:
                case Parameters.WQ_LimN_Alg:
                case Parameters.WQ_LimNP_Alg:
                case Parameters.WQ_LimL_Alg:
                case Parameters.WQ_LimT_Alg:
                case Parameters.WQ_LimA_Alg:
                    if (!ActivateQuantity(q.ID, hasAlgae))
                        AddParameter(q.ID, q);
                    break;

                // WQ_Zoo follows hasZoo here, while AddParameters adds it for any water-quality
                // run, so zooplankton being off or NZOOP being 0 removes it on this pass.
                case Parameters.WQ_Zoo:
                    if (!ActivateQuantity(q.ID, hasZoo))
                        AddParameter(q.ID, q);
                    break;

                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio_Layers:
                    // A missing PhytoModule counts as having no fixed biota classes.
                    bool hasBio = isActive && m_model.PhytoModule != null && m_model.PhytoModule.Classes.Where(s => s.mobility_flag == 0).ToList().Count > 0;
                    if (!ActivateQuantity(q.ID, hasAlgae && hasBio))
                        AddParameter(q.ID, q);
                    break;
                // Every other WaterQuality type, including the WaterQuality class itself because
                // the filter admits t == type, follows the water-quality switch alone.
                default:
                    if (!ActivateQuantity(q.ID, isActive))
                        AddParameter(q.ID, q);
                    break;
                }
            }

            // RPEM entries need ISRPEM equal to 1 here, while AddParameters adds its four named
            // ones for any ISRPEM above 0. With ISRPEM 2 those entries are added first and then
            // removed by this method.
            isActive = (m_model.IsWaterQualityOn && m_model.WQModule.ISRPEM == 1);
            // The same reflection scan is repeated for the RootCarbon hierarchy, covering
            // RootCarbon and every concrete class derived from it.
            type = typeof(Parameter.RootCarbon);
            var rpems = System.Reflection.Assembly.GetAssembly(type).GetTypes()
              .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(type) || t == type)).ToList();
            foreach (Type type1 in rpems) {
                Parameter.RootCarbon q = (Parameter.RootCarbon)Activator.CreateInstance(type1, new object[] { m_model });
                if (!ActivateQuantity(q.ID, isActive))
                    AddParameter(q.ID, q);
            }

            // Every concrete SedimentDiagenesis type follows IsDiagenesisOn.
            isActive = m_model.IsDiagenesisOn;
            type = typeof(Parameter.SedimentDiagenesis);
            var diags = System.Reflection.Assembly.GetAssembly(type).GetTypes()
              .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(type) || t == type)).ToList();
            foreach (Type type1 in diags) {
                Parameter.SedimentDiagenesis q = (Parameter.SedimentDiagenesis)Activator.CreateInstance(type1, new object[] { m_model });
                // Diagenesis classes that report ID None are skipped so they never become a
                // dictionary key.
                if (q.ID == Parameters.None)
                    continue;
                if (!ActivateQuantity(q.ID, isActive))
                    AddParameter(q.ID, q);
            }
            // The flux entries need both water quality and flux on.
            isActive = m_model.IsWaterQualityOn && m_model.IsFluxOn;
            if (m_model.WQModule.IWQBEN == 2) {
                // The SF_* entries are only toggled here, not created. They exist only after
                // AddParameters ran with water quality and flux on. SF_Mud, SF_Sand and
                // SF_PercentMud are also left untouched when IWQBEN is not 2.
                ActivateQuantity(Parameters.SF_Mud, isActive);
                ActivateQuantity(Parameters.SF_Sand, isActive);
                ActivateQuantity(Parameters.SF_PercentMud, isActive);
            }
            ActivateQuantity(Parameters.SF_SOD, isActive);
            ActivateQuantity(Parameters.SF_COD, isActive);
            ActivateQuantity(Parameters.SF_SAD, isActive);
            ActivateQuantity(Parameters.SF_NO3, isActive);
            ActivateQuantity(Parameters.SF_NH4, isActive);
            ActivateQuantity(Parameters.SF_PO4, isActive);


            // Every concrete Shellfish type follows IsShellfishFarmOn through the same reflection
            // scan.
            isActive = m_model.IsShellfishFarmOn;
            type = typeof(Parameter.Shellfish);
            var sfs = System.Reflection.Assembly.GetAssembly(type).GetTypes()
              .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(type) || t == type)).ToList();
            foreach (Type type1 in sfs) {
                Parameter.Shellfish q = (Parameter.Shellfish)Activator.CreateInstance(type1, new object[] { m_model });

                if (!ActivateQuantity(q.ID, isActive))
                    AddParameter(q.ID, q);
            }
            /// <summary>
            /// LPT variable
            /// </summary>
            isActive = m_model.IsLPTOn;
            // The ten LPT entries follow IsLPTOn and match the set AddParameters registers.
            if (!ActivateQuantity(Parameters.LPT_Count, isActive))
                AddParameter(Parameters.LPT_Count, new Parameter.ParticleCount(m_model));
            if (!ActivateQuantity(Parameters.LPT_Density, isActive))
                AddParameter(Parameters.LPT_Density, new Parameter.OilDensity(m_model));
            if (!ActivateQuantity(Parameters.LPT_Thickness, isActive))
                AddParameter(Parameters.LPT_Thickness, new Parameter.OilThickness(m_model));
            if (!ActivateQuantity(Parameters.LPT_Volume_Thickness, isActive))
                AddParameter(Parameters.LPT_Volume_Thickness, new Parameter.OilVolume_Thickness(m_model));
            if (!ActivateQuantity(Parameters.LPT_Volume, isActive))
                AddParameter(Parameters.LPT_Volume, new Parameter.OilVolume(m_model));
            if (!ActivateQuantity(Parameters.LPT_Weight, isActive))
                AddParameter(Parameters.LPT_Weight, new Parameter.OilWeight(m_model));
            if (!ActivateQuantity(Parameters.LPT_LLA, isActive))
                AddParameter(Parameters.LPT_LLA, new Parameter.ParticlePosition(m_model));
            if (!ActivateQuantity(Parameters.LPT_X, isActive))
                AddParameter(Parameters.LPT_X, new Parameter.ParticlePositionX(m_model));
            if (!ActivateQuantity(Parameters.LPT_Y, isActive))
                AddParameter(Parameters.LPT_Y, new Parameter.ParticlePositionY(m_model));
            if (!ActivateQuantity(Parameters.LPT_Z, isActive))
                AddParameter(Parameters.LPT_Z, new Parameter.ParticlePositionZ(m_model));

            // The groundwater entries are null-guarded on GroundwaterModule, unlike most other
            // modules in this method.
            isActive = (m_model.GroundwaterModule != null && (m_model.GroundwaterModule.ISGWIE > 0));
            if (!ActivateQuantity(Parameters.EVAPSW, isActive))
                AddParameter(Parameters.EVAPSW, new Parameter.GroundwaterTranspirationRate(m_model));
            if (!ActivateQuantity(Parameters.EVAPGW, isActive))
                AddParameter(Parameters.EVAPGW, new Parameter.GroundwaterEvaporationRate(m_model));
            if (!ActivateQuantity(Parameters.QGW, isActive))
                AddParameter(Parameters.QGW, new Parameter.GroundwaterFlow(m_model));
            if (!ActivateQuantity(Parameters.AGWELV, isActive))
                AddParameter(Parameters.AGWELV, new Parameter.GroundwaterElevation(m_model));

            // GWZone and GWFactor need a groundwater module and ISGWIT above 0.
            isActive = m_model.GroundwaterModule != null && (m_model.ISGWIT > 0);
            if (!ActivateQuantity(Parameters.GWZone, isActive))
                AddParameter(Parameters.GWZone, new Parameter.GroundwaterZone(m_model));
            if (!ActivateQuantity(Parameters.GWFactor, isActive))
                AddParameter(Parameters.GWFactor, new Parameter.GroundwaterFactor(m_model));

            // GWFluxes tests ISGWIT != 0 while the pair above tests > 0. With ISGWIE 0 and ISGWIT
            // -1, GWZone and GWFactor are removed, but GWFluxes is kept or created.
            isActive = m_model.GroundwaterModule != null && ((m_model.GroundwaterModule.ISGWIE > 0) || (m_model.ISGWIT != 0));
            if (!ActivateQuantity(Parameters.GWFluxes, isActive))
                AddParameter(Parameters.GWFluxes, new Parameter.GroundwaterFluxes(m_model));

            // Each spatial field entry below follows only its own flag, with no module switch
            // involved.
            isActive = m_model.TopoFlag > 0;
            if (!ActivateQuantity(Parameters.Topography, isActive))
                AddParameter(Parameters.Topography, new Parameter.TopographyField(m_model));

            isActive = m_model.RoughnessFlag > 0;
            if (!ActivateQuantity(Parameters.Roughness, isActive))
                AddParameter(Parameters.Roughness, new Parameter.RoughnessField(m_model));

            isActive = m_model.VegetationFlag > 0;
            if (!ActivateQuantity(Parameters.Vegetation, isActive))
                AddParameter(Parameters.Vegetation, new Parameter.VegetationField(m_model));

            isActive = m_model.SeepageFlag > 0;
            if (!ActivateQuantity(Parameters.Groundwater, isActive))
                AddParameter(Parameters.Groundwater, new Parameter.GroundwaterField(m_model));

            isActive = m_model.WindFlag > 0;
            if (!ActivateQuantity(Parameters.WindField, isActive))
                AddParameter(Parameters.WindField, new Parameter.WindField(m_model));

            isActive = m_model.PressureFlag > 0;
            if (!ActivateQuantity(Parameters.PressureField, isActive))
                AddParameter(Parameters.PressureField, new Parameter.PressureField(m_model));

            isActive = m_model.RainfallFlag > 0;
            if (!ActivateQuantity(Parameters.Precipitation, isActive))
                AddParameter(Parameters.Precipitation, new Parameter.PrecipitationField(m_model));

            isActive = m_model.EvaporationFlag > 0;
            if (!ActivateQuantity(Parameters.Evapotranspiration, isActive))
                AddParameter(Parameters.Evapotranspiration, new Parameter.EvapotranspirationField(m_model));

            isActive = m_model.WindShelterFlag > 0;
            if (!ActivateQuantity(Parameters.WindShelterField, isActive))
                AddParameter(Parameters.WindShelterField, new Parameter.WindShelterField(m_model));

            isActive = m_model.AtmShadingFlag > 0;
            if (!ActivateQuantity(Parameters.ShadingField, isActive))
                AddParameter(Parameters.ShadingField, new Parameter.AtmosphericShadingField(m_model));

            // isActive holds the ice flag for the snow and ice fields below.
            isActive = m_model.IsIceOn;
            if (!ActivateQuantity(Parameters.SnowDepthField, isActive && m_model.SnowFlag > 0))
                AddParameter(Parameters.SnowDepthField, new Parameter.SnowDepthField(m_model));

            if (!ActivateQuantity(Parameters.SnowfallField, isActive && m_model.SnowfallFlag > 0))
                AddParameter(Parameters.SnowfallField, new Parameter.SnowfallField(m_model));

            if (!ActivateQuantity(Parameters.IceThicknessField, isActive && m_model.IceThicknessFlag > 0))
                AddParameter(Parameters.IceThicknessField, new Parameter.IceThicknessField(m_model));

            if (m_model.IsSedimentOn && (m_model.SedimentModule.IsSedZLJ)) {
                // SedZLJ_A and SedZLJ_N are never added in this class, only toggled. They
                // depend only on the erosion-rate flag.
                ActivateQuantity(Parameters.SedZLJ_A, m_model.SedZLJ_ERateFlag > 0);
                ActivateQuantity(Parameters.SedZLJ_N, m_model.SedZLJ_ERateFlag > 0);
            }
            // EFDCArrays follows array output readiness, the same test AddParameters ends with.
            isActive = m_model.Results.IsOutputArrayReady;
            if (!ActivateQuantity(Parameters.EFDCArrays, isActive))
                AddParameter(Parameters.EFDCArrays, new Parameter.EFDCArrays(m_model));
            #region Prop Wash in 3D

            // The four prop-wash entries follow IsPropWashOn.
            isActive = m_model.IsPropWashOn;
            if (!ActivateQuantity(Parameters.Ship_Track, isActive))
                AddParameter(Parameters.Ship_Track, new Parameter.PropWash_ShipTrack(m_model));
            if (!ActivateQuantity(Parameters.ShipCount, isActive))
                AddParameter(Parameters.ShipCount, new Parameter.PropWash_ShipCount(m_model));
            if (!ActivateQuantity(Parameters.PropWashMesh, isActive))
                AddParameter(Parameters.PropWashMesh, new Parameter.PropWash_Mesh(m_model));
            if (!ActivateQuantity(Parameters.TrackDataSummary, isActive))
                AddParameter(Parameters.TrackDataSummary, new Parameter.PropWash_TrackDataSummary(m_model));

            /// <summary>
            /// Cyclone
            /// </summary>
            isActive = m_model.IsCycloneOn;
            // The cyclone entries appear only through this method, because AddParameters has no
            // cyclone block.
            if (!ActivateQuantity(Parameters.CycloneTrack, isActive))
                AddParameter(Parameters.CycloneTrack, new Parameter.CycloneTrack(m_model));
            if (!ActivateQuantity(Parameters.CyclonePressure, isActive))
                AddParameter(Parameters.CyclonePressure, new Parameter.CyclonePressure(m_model));
            if (!ActivateQuantity(Parameters.CycloneWind, isActive))
                AddParameter(Parameters.CycloneWind, new Parameter.CycloneWind(m_model));

            #endregion

            #region Calibration

            // Calibration entries are active only while their station lists are non-empty.
            if (!ActivateQuantity(Parameters.CalibTS, m_model.CalTS.Count > 0))
                AddParameter(Parameters.CalibTS, new Parameter.CalibStationTS(m_model));
            // CalibCR follows the CalCP station list, and CalibXS below follows the CalFlux list.
            if (!ActivateQuantity(Parameters.CalibCR, m_model.CalCP.Count > 0))
                AddParameter(Parameters.CalibCR, new Parameter.CalibStationCR(m_model));
            if (!ActivateQuantity(Parameters.CalibHF, m_model.CalHF.Count > 0))
                AddParameter(Parameters.CalibHF, new Parameter.CalibStationHF(m_model));
            if (!ActivateQuantity(Parameters.CalibVP, m_model.CalVP.Count > 0))
                AddParameter(Parameters.CalibVP, new Parameter.CalibStationVP(m_model));
            if (!ActivateQuantity(Parameters.CalibXS, m_model.CalFlux.Count > 0))
                AddParameter(Parameters.CalibXS, new Parameter.CalibTransects(m_model));
            if (!ActivateQuantity(Parameters.CalibTracks, m_model.CalTrack.Count > 0))
                AddParameter(Parameters.CalibTracks, new Parameter.CalibTracks(m_model));
            #endregion
        }

        /// <summary>
        /// Bed parameters are pointed at one output reader. When none of the three readers is
        /// ready, no Output changes here, apart from the EFDCArrays case at the end.
        /// </summary>
        public void UpdateBed()
        {
            var bedParams = new Parameters[] {
                        Parameters.Bed_Mass,
                        Parameters.Bed_Frac,
                        Parameters.Bed_D50
            };

            // The list starts with the three fixed ids and then gains every id the chosen reader
            // lists. An id that appears twice only repeats the same assignment.
            List<Parameters> update = new List<Parameters>();
            foreach (var par in bedParams)
                update.Add(par);
            // Output sources are tried in priority order: SedZLJ bed results, then the original
            // bed results, then water-column results. The three fixed bed parameters are always
            // re-pointed at the source that is chosen.
            if (m_model.Results.IsOutputSedZLJReady) {
                // The reader's Items keys are Parameters ids; appending them links every parameter
                // the reader can supply to that reader.
                foreach (var kvp in m_model.Results.OutputBedZLJ.Items)
                    update.Add(kvp.Key);

                // A parameter ID listed by the output but not registered is skipped because of the
                // null check.
                foreach (var par in update) {
                    // The lookup goes through the model rather than m_qnts directly; a null result
                    // means the id is not available there and nothing is assigned.
                    var q = m_model.GetParameter(par);
                    if (q != null)
                        q.Output = m_model.Results.OutputBedZLJ;
                }
            } else if (m_model.Results.IsOutputBedReady) {
                foreach (var kvp in m_model.Results.OutputBedORG.Items)
                    update.Add(kvp.Key);

                foreach (var par in update) {
                    var q = m_model.GetParameter(par);
                    if (q != null)
                        q.Output = m_model.Results.OutputBedORG;
                }
            } else if (m_model.Results.IsOutputWCReady) {
                foreach (var kvp in m_model.Results.OutputWC.Items)
                    update.Add(kvp.Key);

                foreach (var par in update) {
                    var q = m_model.GetParameter(par);
                    if (q != null)
                        q.Output = m_model.Results.OutputWC;
                }
            }

            // Only the array case assigns an output. In the cohesive-only and noncohesive-only
            // branches the looked-up parameter is not used.
            if (m_model.IsCohesiveOn && !m_model.IsNoncohesiveOn) {
                var shearParam = m_model.GetParameter(Parameters.ShearSed);
            } else if (!m_model.IsCohesiveOn && m_model.IsNoncohesiveOn) {
                var shearParam = m_model.GetParameter(Parameters.ShearSnd);
            } else if (m_model.Results.IsOutputArrayReady) {
                // EFDCArrays gets the array reader only when neither single-sediment case applies.
                // With cohesive on and noncohesive off, for example, it is not touched even when
                // array output is ready.
                var shearParam = m_model.GetParameter(Parameters.EFDCArrays);
                if (shearParam != null)
                    shearParam.Output = m_model.Results.OutputArray;
            }

        }

        /// <summary>
        /// Only classes whose ParID resolves to a registered parameter are updated; classes without
        /// one keep their existing Name and Units.
        /// </summary>
        public void UpdateWQ()
        {
            if (!m_model.IsWaterQualityOn)
                return;
            // Each WQ class takes its display name and units from its registered parameter, so
            // this must run after the WQ parameters have been added.
            foreach (var c in m_model.WQModule.Classes) {
                var p = c.ParID;
                var param = m_model.GetParameter(p);
                if (param != null) {
                    // The class takes the parameter's Desc, not its Name, as its display name, and
                    // the parameter's ModelUnits as its units.
                    c.Name = param.Desc;
                    c.Units = param.ModelUnits;
                    // Every matched WQ parameter reads from the same WQ output reader.
                    param.Output = m_model.Results.OutputWQ;
                }
            }

        }
        /// <summary>
        /// A null value throws at value.ID. An id that is not registered is a silent no-op.
        /// </summary>
        public void RemoveParameter(Parameter.Parameter value)
        {
            Parameters key = value.ID;
            if (!m_qnts.ContainsKey(key))
                return;
            m_qnts.Remove(key);
        }
        /// <summary>
        /// Unlike ActivateQuantity, this neither changes Active nor sets a valid range on the
        /// stored instance.
        /// </summary>
        public void AddParameter(Parameters key, Parameter.Parameter value)
        {
            // Adding an existing key replaces the instance without copying state from the old one.
            if (m_qnts.ContainsKey(key)) {
                m_qnts[key] = value;
                return;
            }
            m_qnts.Add(key, value);
        }
        /// <summary>
        /// This builds the initial set from the model switches. Unlike ActivateQuantities it never
        /// removes anything, so a feature turned off afterwards needs ActivateQuantities to drop
        /// its entries.
        /// </summary>
        public void AddParameters()
        {

            // The MPI and grid entries are added unconditionally and are not toggled by
            // ActivateQuantities, so once added they stay.
            AddParameter(Parameters.MPISubdomain, new Parameter.MPISubDomain(m_model));
            AddParameter(Parameters.MPIActiveCells, new Parameter.MPIActiveCells(m_model));
            AddParameter(Parameters.Grid, new Parameter.ModelGrid(m_model));
            AddParameter(Parameters.GridMask, new Parameter.GridMask(m_model));
            AddParameter(Parameters.GridConnection, new Parameter.GridConnection(m_model));
            AddParameter(Parameters.ChannelModifier, new Parameter.ChannelModifier(m_model));
            AddParameter(Parameters.GridOrtho, new Parameter.GridOrthogonal(m_model));
            AddParameter(Parameters.GridAngle, new Parameter.GridCellRotation(m_model));
            // These SGZ entries are added only when IGRIDV > 0, matching the activation rule.
            if (m_model.Grid.IGRIDV > 0) {
                AddParameter(Parameters.SGZBottom, new Parameter.BottomLayerSGZ(m_model));
                AddParameter(Parameters.SGZLayers, new Parameter.GridLayersSGZ(m_model));
            }
            // GVC layers are added only here and are never toggled by ActivateQuantities.
            if (m_model.IsEFDC_GVC && m_model.Grid.optGVC > 0) {
                AddParameter(Parameters.GVCLayers, new Parameter.GridLayersGVC(m_model));
            }
            // The cell-index and water-level entries, WetDryCell among them, are always registered
            // regardless of results or switches.
            AddParameter(Parameters.CellIndices, new Parameter.GridCellIndices(m_model));
            AddParameter(Parameters.Bottom_Elevation, new Parameter.BottomElevation(m_model));
            AddParameter(Parameters.WaterElevation, new Parameter.WaterElevation(m_model));
            AddParameter(Parameters.WaterDepth, new Parameter.WaterDepth(m_model, Parameters.WaterDepth));
            AddParameter(Parameters.WetDryCell, new Parameter.WetDryCell(m_model));
            AddParameter(Parameters.TotalHead, new Parameter.TotalHead(m_model));
            AddParameter(Parameters.OvertoppingHead, new Parameter.OvertoppingHead(m_model));
            AddParameter(Parameters.OvertoppingFlow, new Parameter.OvertoppingFlow(m_model));
            AddParameter(Parameters.HazardAreaExtents, new Parameter.HazardAreaExtents(m_model));
            AddParameter(Parameters.AreaExtents, new Parameter.AreaExtents(m_model));
            AddParameter(Parameters.Boundaries, new Parameter.ModelBoundaries(m_model));
            // The atmospheric block adds nine entries. AtmRainfall and AtmEvaporation come from
            // the temperature block further down, and only when IEvap > 1.
            if (m_model.NASER > 0) {
                AddParameter(Parameters.AtmWeight, new Parameter.AtmosphericWeight(m_model));
                AddParameter(Parameters.AtmStation, new Parameter.AtmStation(m_model));
                AddParameter(Parameters.AtmShading, new Parameter.AtmosphericShading(m_model));
                AddParameter(Parameters.AtmPressure, new Parameter.AirPressure(m_model));
                AddParameter(Parameters.AtmTemp, new Parameter.AirTemperature(m_model));
                AddParameter(Parameters.AtmHumidity, new Parameter.RelativeHumidity(m_model));
                AddParameter(Parameters.AtmSolarRadiation, new Parameter.SolarRadiation(m_model));
                AddParameter(Parameters.AtmCloudCover, new Parameter.CloudCover(m_model));
                AddParameter(Parameters.ASER, new Parameter.ASER(m_model));
            }
            if (m_model.NWSER > 0) {
                AddParameter(Parameters.WindWeight, new Parameter.WindWeight(m_model));
                AddParameter(Parameters.WindStation, new Parameter.WindStation(m_model));
                AddParameter(Parameters.WindShelter, new Parameter.WindShelter(m_model));
                AddParameter(Parameters.WindVector, new Parameter.WindVector(m_model));
                AddParameter(Parameters.WindSpeed, new Parameter.WindSpeed(m_model));
                AddParameter(Parameters.WindDirection, new Parameter.WindDirection(m_model));
                AddParameter(Parameters.WSER, new Parameter.WSER(m_model));
            }
            if (m_model.IsMHKOn)
                AddParameter(Parameters.MHK, new Parameter.MHKClass(m_model));

            // Water density, roughness and the eddy-viscosity and diffusivity settings are always
            // present.
            AddParameter(Parameters.WaterDensity, new Parameter.WaterDensity(m_model));
            AddParameter(Parameters.BotRough, new Parameter.Roughness(m_model));
            if (m_model.IsVegetationOn) {
                AddParameter(Parameters.VegClass, new Parameter.VegetationClass(m_model));
                AddParameter(Parameters.VegDensity, new Parameter.VegetationDensity(m_model));
                AddParameter(Parameters.VegDiameter, new Parameter.VegetationDiameter(m_model));
                AddParameter(Parameters.VegHeight, new Parameter.VegetationHeight(m_model));
                AddParameter(Parameters.VegDepth, new Parameter.VegetationDepth(m_model));
                AddParameter(Parameters.VegDrag, new Parameter.VegetationDrag(m_model));
            }

            AddParameter(Parameters.AHO, new Parameter.BackgroundHorizontalEddyViscosity(m_model));
            AddParameter(Parameters.AHD, new Parameter.SmagorinskyCoefficient(m_model));
            AddParameter(Parameters.AHOMF, new Parameter.AHO_MultiplicativeFactor(m_model));
            AddParameter(Parameters.AVO, new Parameter.VerticalEddyViscosity(m_model));
            AddParameter(Parameters.ABO, new Parameter.VerticalMolecularDiffusivity(m_model));
            // sedbed_type 0 gives total shear only, 1 gives the grain pair only, and any other
            // value gives all three.
            int sedbed_type = 0;
            if (m_model.IsSedimentOn)
                sedbed_type = m_model.SedORG.ISBEDSTR;
            // As a worked trace, sediment on with ISBEDSTR 2 adds ShearTot, ShearSed and ShearSnd.
            // A later ActivateQuantities call then removes the grain pair, because sedbed_type is
            // not 1.
            if (sedbed_type == 0) {
                AddParameter(Parameters.ShearTot, new Parameter.TotalBedShear(m_model));
            } else if (sedbed_type == 1) {
                AddParameter(Parameters.ShearSed, new Parameter.CohesiveGrainShear(m_model));
                AddParameter(Parameters.ShearSnd, new Parameter.NoncohesiveGrainShear(m_model));
            } else {
                AddParameter(Parameters.ShearTot, new Parameter.TotalBedShear(m_model));
                AddParameter(Parameters.ShearSed, new Parameter.CohesiveGrainShear(m_model));
                AddParameter(Parameters.ShearSnd, new Parameter.NoncohesiveGrainShear(m_model));
            }

            // TimeStep is added only when WS output is ready and is never toggled by
            // ActivateQuantities.
            if (m_model.Results.IsOutputWSReady)
                AddParameter(Parameters.TimeStep, new Parameter.TimeStep(m_model));

            // The Courant, celerity, CFL, Froude, Richardson, density and Reynolds entries are
            // always registered.
            AddParameter(Parameters.Courant, new Parameter.CourantNumber(m_model));

            AddParameter(Parameters.Celerity, new Parameter.Celerity(m_model));
            AddParameter(Parameters.CFLDeltaT, new Parameter.TimeStepCFL(m_model));

            AddParameter(Parameters.Froude, new Parameter.FroudeNumber(m_model));
            AddParameter(Parameters.Richardson, new Parameter.RichardsonNumber(m_model));
            AddParameter(Parameters.Density, new Parameter.FroudeDensity(m_model));

            AddParameter(Parameters.ReynoldsNumber, new Parameter.ReynoldsNumber(m_model));

            // The velocity entries depend on velocity output being ready, the same test
            // ActivateQuantities uses.
            if (m_model.Results.IsOutputVelReady) {
                AddParameter(Parameters.VelVec, new Parameter.VelocityVector(m_model));
                AddParameter(Parameters.VelMag, new Parameter.VelocityMagnitude(m_model));
                AddParameter(Parameters.VelDir, new Parameter.VelocityDirection(m_model));
                AddParameter(Parameters.VelMagXYZ, new Parameter.VelocityMagnitudeXYZ(m_model));
                AddParameter(Parameters.VelFlow, new Parameter.FlowDischarge(m_model));
                AddParameter(Parameters.VelX, new Parameter.X_Velocity(m_model));
                AddParameter(Parameters.VelY, new Parameter.Y_Velocity(m_model));
                AddParameter(Parameters.VelZ, new Parameter.Z_Velocity(m_model));
            }
            // All twelve wave entries are added when waves are on, including WaveDiss, WaveSxx,
            // WaveSyy and WaveSxy. ActivateQuantities removes those four unless ISWAVE is 4 and
            // WaveModule is present.
            if (m_model.IsWaveOn) {
                AddParameter(Parameters.ShearCurr, new Parameter.CurrentShearStress(m_model));
                AddParameter(Parameters.ShearWave, new Parameter.WaveShearStress(m_model));
                AddParameter(Parameters.WaveHeight, new Parameter.WaveHeight(m_model));
                AddParameter(Parameters.WavePeriod, new Parameter.WavePeriod(m_model));
                AddParameter(Parameters.WaveDirection, new Parameter.WaveDirection(m_model));
                AddParameter(Parameters.WaveLength, new Parameter.WaveLength(m_model));
                AddParameter(Parameters.WaveVector, new Parameter.WaveVector(m_model));
                AddParameter(Parameters.WaveDiss, new Parameter.WaveDissipation(m_model));
                AddParameter(Parameters.WaveSxx, new Parameter.WaveStressSxx(m_model));
                AddParameter(Parameters.WaveSyy, new Parameter.WaveStressSyy(m_model));
                AddParameter(Parameters.WaveSxy, new Parameter.WaveStressSxy(m_model));
                AddParameter(Parameters.WaveCell, new Parameter.WaveCell(m_model));
            }
            // Salinity is added with whatever range its constructor sets; the 0..50 range is
            // applied only when ActivateQuantities later finds it present.
            if (m_model.IsSalinityOn) {
                AddParameter(Parameters.Salinity, new Parameter.Salinity(m_model));
            }
            // Everything in this block needs temperature, including the ice entries, whereas
            // ActivateQuantities gates ice on IsIceOn alone.
            if (m_model.IsTemperatureOn) {
                AddParameter(Parameters.Temperature, new Parameter.Temperature(m_model));
                AddParameter(Parameters.ExtinctionCoeff, new Parameter.ExtinctionCoeff(m_model));
                AddParameter(Parameters.BACKE, new Parameter.BackgroundExtinctionCoeff(m_model));
                AddParameter(Parameters.SecchiDepth, new Parameter.SecchiDepth(m_model));
                AddParameter(Parameters.IrradWater, new Parameter.SolarRadWater(m_model));
                AddParameter(Parameters.IrradBed, new Parameter.SolarRadBed(m_model));
                // BedHeat is added only when TEMBO > 0, while ActivateQuantities creates it
                // whenever temperature is on.
                if (m_model.AtmModule != null && (m_model.AtmModule.TEMBO > 0))
                    AddParameter(Parameters.BedHeat, new Parameter.BedTemperature(m_model));

                AddParameter(Parameters.Thermal_Thick, new Parameter.ThermalThickness(m_model));
                AddParameter(Parameters.REVC, new Parameter.EvaporativeCoef(m_model));
                AddParameter(Parameters.RCHC, new Parameter.ConvectiveCoef(m_model));

                // AtmModule is dereferenced here without the null check used just above.
                if (m_model.AtmModule.IEvap > 1) {
                    AddParameter(Parameters.AtmRainfall, new Parameter.AtmRainfall(m_model));
                    AddParameter(Parameters.AtmEvaporation, new Parameter.AtmEvaporation(m_model));

                }
                if (m_model.IsIceOn) {
                    AddParameter(Parameters.IceThickness, new Parameter.IceThickness(m_model));
                    AddParameter(Parameters.IceTemp, new Parameter.IceTemperature(m_model));
                    if (m_model.ISICE == 1 && m_model.NISER > 1)
                        AddParameter(Parameters.IceWeight, new Parameter.IceWeight(m_model));
                }
                // IsEvaporationWC checks temperature again and then IEvap > 1, the same test as
                // the AtmRainfall pair above, so both pairs are added together.
                if (IsEvaporationWC()) {
                    AddParameter(Parameters.Rainfall, new Parameter.Rainfall(m_model));
                    AddParameter(Parameters.Evaporation, new Parameter.Evaporation(m_model));
                }
            }
            if (m_model.IsDyeOn) {
                AddParameter(Parameters.Dye, new Parameter.Dye(m_model));
            }
            if (m_model.IsShellfishOn) {
                AddParameter(Parameters.SFL, new Parameter.ShellfishLarvae(m_model));
            }
            //BedLoad
            if (IsBedloadWC()) {
                AddParameter(Parameters.Bed_Load, new Parameter.BedLoadWC(m_model));
            }
            // The sediment block adds the bed-state entries. SED and SND inside it also need their
            // own cohesive and noncohesive switches.
            if (m_model.IsSedimentOn) {
                //BedChange
                AddParameter(Parameters.Bed_Change, new Parameter.BedSedimentChange(m_model));
                AddParameter(Parameters.TSS, new Parameter.SuspendedSediment(m_model));
                AddParameter(Parameters.Bed_Top, new Parameter.BedSedimentTop(m_model));
                AddParameter(Parameters.Bed_Thick, new Parameter.BedSedimentThickness(m_model));
                AddParameter(Parameters.Bed_WetDensity, new Parameter.BedSedimentDensity(m_model));
                AddParameter(Parameters.Bed_Porosity, new Parameter.BedSedimentPorosity(m_model));
                AddParameter(Parameters.Bed_Mass, new Parameter.BedSedimentMass(m_model));
                AddParameter(Parameters.Bed_Frac, new Parameter.BedSedimentFraction(m_model));
                AddParameter(Parameters.Bed_D50, new Parameter.BedSedimentD50(m_model));

                if (m_model.IsCohesiveOn)
                    AddParameter(Parameters.SED, new Parameter.CohesiveSedimentWC(m_model));
                if (m_model.IsNoncohesiveOn)
                    AddParameter(Parameters.SND, new Parameter.NoncohesiveSedimentWC(m_model));
                AddParameter(Parameters.Bed_Topography, new Parameter.BedSedimentTopography(m_model));
                if (m_model.SedimentBed.ISBEDMAP > 0)
                    AddParameter(Parameters.Bed_Map, new Parameter.BedSedimentMap(m_model));

                // Nine SedZLJ entries are added here; ActivateQuantities manages a tenth,
                // Bed_LoadMass.
                if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ) {
                    AddParameter(Parameters.Bed_CoreZone, new Parameter.SedZLJCoreZone(m_model));
                    AddParameter(Parameters.Bed_TAU, new Parameter.SEDZLJShearStress(m_model));
                    AddParameter(Parameters.Bed_D50Active, new Parameter.SEDZLJD50Active(m_model));
                    AddParameter(Parameters.Bed_ErosionRate, new Parameter.SedZLJErosionRate(m_model));
                    AddParameter(Parameters.Bed_DepositionRate, new Parameter.SedZLJDepositionRate(m_model));
                    AddParameter(Parameters.Bed_NetRate, new Parameter.SedZLJNetRate(m_model));
                    AddParameter(Parameters.Bed_ToxicLoad, new Parameter.SedZLJToxicLoad(m_model));
                    AddParameter(Parameters.Bed_LoadFlux, new Parameter.SedZLJBedloadFlux(m_model));
                    AddParameter(Parameters.Bed_LoadVector, new Parameter.SedZLJBedLoadVector(m_model));
                }

            }
            // Bed_Toxics is added whenever toxics are on; its sediment condition is applied only
            // by ActivateQuantities.
            if (m_model.IsToxicsOn) {
                AddParameter(Parameters.Toxics, new Parameter.ToxicWC(m_model));
                if (m_model.ToxicModule.IsVarParW) {
                    AddParameter(Parameters.ToxicsPartition, new Parameter.ToxicWCPartition(m_model));
                }
                AddParameter(Parameters.Bed_Toxics, new Parameter.ToxicBed(m_model));
                if (m_model.ToxicModule.IsVarParB) {
                    AddParameter(Parameters.Bed_ToxicsPartition, new Parameter.ToxicBedPartition(m_model));
                }
            }

            // Water-quality state variables and derived totals are registered by explicit
            // construction here, whereas ActivateQuantities finds WaterQuality types by a
            // reflection scan.
            if (m_model.IsWaterQualityOn) {
                AddParameter(Parameters.WaterQuality, new Parameter.WaterQuality(m_model));
                AddParameter(Parameters.WQ_ROC, new Parameter.RefractoryPOC(m_model));
                AddParameter(Parameters.WQ_LOC, new Parameter.LabilePOC(m_model));
                AddParameter(Parameters.WQ_DOC, new Parameter.DissolvedOrganicCarbon(m_model));
                AddParameter(Parameters.WQ_ROP, new Parameter.RefPartOrgPhosphorus(m_model));
                AddParameter(Parameters.WQ_LOP, new Parameter.LabPartOrgPhosphorus(m_model));
                AddParameter(Parameters.WQ_DOP, new Parameter.DissolvedOrganicPhosphorus(m_model));
                AddParameter(Parameters.WQ_P4D, new Parameter.Phosphate(m_model));
                AddParameter(Parameters.WQ_RON, new Parameter.RefPartOrgNitrogen(m_model));
                AddParameter(Parameters.WQ_LON, new Parameter.LabPartOrgNitrogen(m_model));
                AddParameter(Parameters.WQ_DON, new Parameter.DissolvedOrganicNitrogen(m_model));
                AddParameter(Parameters.WQ_NHX, new Parameter.Ammonia(m_model));
                AddParameter(Parameters.WQ_NOX, new Parameter.Nitrate(m_model));
                AddParameter(Parameters.WQ_SUU, new Parameter.ParticulateSilica(m_model));
                AddParameter(Parameters.WQ_SAA, new Parameter.DissolvedSilica(m_model));
                AddParameter(Parameters.WQ_COD, new Parameter.ChemicalOxygenDemand(m_model));
                AddParameter(Parameters.WQ_DOX, new Parameter.DissolvedOxygen(m_model));
                AddParameter(Parameters.WQ_TAM, new Parameter.TotalActiveMetal(m_model));
                AddParameter(Parameters.WQ_FCB, new Parameter.FecalColiform(m_model));
                AddParameter(Parameters.WQ_CO2, new Parameter.CarbonDioxide(m_model));
                AddParameter(Parameters.WQ_POC, new Parameter.ParticulateOrganicCarbon(m_model));
                AddParameter(Parameters.WQ_POP, new Parameter.ParticulateOrganicPhosphorus(m_model));
                AddParameter(Parameters.WQ_PON, new Parameter.ParticulateOrganicNitrogen(m_model));
                AddParameter(Parameters.WQ_TOC, new Parameter.TotalOrganicCarbon(m_model));
                AddParameter(Parameters.WQ_TN, new Parameter.TotalNitrogen(m_model));
                AddParameter(Parameters.WQ_TP, new Parameter.TotalPhosphorus(m_model));
                AddParameter(Parameters.WQ_TORN, new Parameter.TotalOrganicNitrogen(m_model));
                AddParameter(Parameters.WQ_TION, new Parameter.TotalInorganicNitrogen(m_model));
                AddParameter(Parameters.WQ_TORP, new Parameter.TotalOrganicPhosphorus(m_model));
                AddParameter(Parameters.WQ_TSI, new Parameter.TrophicStateIndex(m_model));
                AddParameter(Parameters.WQ_TSS_io, new Parameter.TotalSuspendedSolids(m_model));
                AddParameter(Parameters.WQ_TKN, new Parameter.TotalKjeldahlNitrogen(m_model));
                AddParameter(Parameters.WQ_TDP, new Parameter.TotalDissolvedPhosphorus(m_model));
                AddParameter(Parameters.WQ_Zone, new Parameter.WaterQualityZone(m_model));

                // Biota height and layer entries require at least one class with mobility_flag 0.
                if (m_model.PhytoModule != null && m_model.PhytoModule.Classes.Count > 0) {
                    var plants = m_model.PhytoModule.Classes.Where(s => s.mobility_flag == 0).ToList();
                    if (plants.Count > 0) {
                        AddParameter(Parameters.WQ_Bio_Height, new Parameter.BiotaHeight(m_model));
                        AddParameter(Parameters.WQ_Bio_Layers, new Parameter.BiotaLayersPenetrated(m_model));
                    }

                    // WQ_Bio, WQ_Bio_Density and WQ_Growth_Factor need only a non-empty
                    // PhytoModule class list, not a fixed class.
                    AddParameter(Parameters.WQ_Bio, new Parameter.Biota(m_model));
                    AddParameter(Parameters.WQ_Bio_Density, new Parameter.BiotaDensity(m_model));
                    AddParameter(Parameters.WQ_Growth_Factor, new Parameter.BiotaGrowthFactor(m_model));
                }
                // ZooPL is registered for any water-quality run. Its constructor sets the
                // component count to zero when the zooplankton module or its class list is
                // missing.
                AddParameter(Parameters.WQ_Zoo, new Parameter.ZooPL(m_model));


                // The four RPEM entries are added for any ISRPEM above 0.
                if (m_model.WQModule.ISRPEM > 0) {
                    AddParameter(Parameters.RP_Shoot, new Parameter.ShootCarbon(m_model));
                    AddParameter(Parameters.RP_Root, new Parameter.RootCarbon(m_model));
                    AddParameter(Parameters.RP_Epiphyte, new Parameter.EpiphyteCarbon(m_model));
                    AddParameter(Parameters.RP_Detritus, new Parameter.DetritusCarbon(m_model));
                }
            }
            // Diagenesis entries are registered one by one, including the twelve layer-specific
            // ids that GetQuatities leaves out of its lists.
            if (m_model.IsDiagenesisOn) {
                AddParameter(Parameters.SD_SMPON, new Parameter.SD_SMPON(m_model));
                AddParameter(Parameters.SD_SMPOP, new Parameter.SD_SMPOP(m_model));
                AddParameter(Parameters.SD_SMPOC, new Parameter.SD_SMPOC(m_model));
                AddParameter(Parameters.SD_SMDFN, new Parameter.SD_SMDFN(m_model));
                AddParameter(Parameters.SD_SMDFP, new Parameter.SD_SMDFP(m_model));
                AddParameter(Parameters.SD_SMDFC, new Parameter.SD_SMDFC(m_model));
                AddParameter(Parameters.SD_SM_NH4, new Parameter.SD_SM_NH4(m_model));
                AddParameter(Parameters.SD_SM1NH4, new Parameter.SD_SM1NH4(m_model));
                AddParameter(Parameters.SD_SM2NH4, new Parameter.SD_SM2NH4(m_model));
                AddParameter(Parameters.SD_SM_NO3, new Parameter.SD_SM_NO3(m_model));
                AddParameter(Parameters.SD_SM1NO3, new Parameter.SD_SM1NO3(m_model));
                AddParameter(Parameters.SD_SM2NO3, new Parameter.SD_SM2NO3(m_model));
                AddParameter(Parameters.SD_SM_PO4, new Parameter.SD_SM_PO4(m_model));
                AddParameter(Parameters.SD_SM1PO4, new Parameter.SD_SM1PO4(m_model));
                AddParameter(Parameters.SD_SM2PO4, new Parameter.SD_SM2PO4(m_model));
                AddParameter(Parameters.SD_SM_H2S, new Parameter.SD_SM_H2S(m_model));
                AddParameter(Parameters.SD_SM1H2S, new Parameter.SD_SM1H2S(m_model));
                AddParameter(Parameters.SD_SM2H2S, new Parameter.SD_SM2H2S(m_model));
                AddParameter(Parameters.SD_SM_SI, new Parameter.SD_SM_SI(m_model));
                AddParameter(Parameters.SD_SM1SI, new Parameter.SD_SM1SI(m_model));
                AddParameter(Parameters.SD_SM2SI, new Parameter.SD_SM2SI(m_model));
                AddParameter(Parameters.SD_SMPSI, new Parameter.SD_SMPSI(m_model));
                AddParameter(Parameters.SD_SMBST, new Parameter.SD_SMBST(m_model));
                AddParameter(Parameters.SD_SMT, new Parameter.SD_SMT(m_model));
                AddParameter(Parameters.SD_SM_SOD, new Parameter.SD_SM_SOD(m_model));
                AddParameter(Parameters.SD_SMCSOD, new Parameter.SD_SMCSOD(m_model));
                AddParameter(Parameters.SD_SMNSOD, new Parameter.SD_SMNSOD(m_model));

                AddParameter(Parameters.SD_WQBFNH4, new Parameter.SD_WQBFNH4(m_model));
                AddParameter(Parameters.SD_WQBFNO3, new Parameter.SD_WQBFNO3(m_model));
                AddParameter(Parameters.SD_WQBFO2, new Parameter.SD_WQBFO2(m_model));
                AddParameter(Parameters.SD_WQBFCOD, new Parameter.SD_WQBFCOD(m_model));
                AddParameter(Parameters.SD_WQBFPO4D, new Parameter.SD_WQBFPO4D(m_model));
                AddParameter(Parameters.SD_WQBFSAD, new Parameter.SD_WQBFSAD(m_model));
                AddParameter(Parameters.SD_Zone, new Parameter.SD_Zone(m_model));
            }
            if (m_model.IsWaterQualityOn && m_model.IsFluxOn) {
                /// <summary>
                /// SOD, COD, SAD, NO3, NH4 and PO4 are always active
                /// </summary>
                AddParameter(Parameters.SF_SOD, new Parameter.SF_SOD(m_model));
                AddParameter(Parameters.SF_COD, new Parameter.SF_COD(m_model));
                AddParameter(Parameters.SF_SAD, new Parameter.SF_SAD(m_model));
                AddParameter(Parameters.SF_NO3, new Parameter.SF_NO3(m_model));
                AddParameter(Parameters.SF_NH4, new Parameter.SF_NH4(m_model));
                AddParameter(Parameters.SF_PO4, new Parameter.SF_PO4(m_model));

                // The mud, sand and percent-mud entries need IWQBEN 2; the six flux entries above
                // do not.
                if (m_model.WQModule.IWQBEN == 2) {
                    AddParameter(Parameters.SF_Mud, new Parameter.SF_Mud(m_model));
                    AddParameter(Parameters.SF_Sand, new Parameter.SF_Sand(m_model));
                    AddParameter(Parameters.SF_PercentMud, new Parameter.SF_PercentMud(m_model));
                }
            }
            // The shellfish-farm entries are added together under IsShellfishFarmOn.
            if (m_model.IsShellfishFarmOn) {
                AddParameter(Parameters.SHF_CELL_C, new Parameter.ShellfishCellWeight(m_model));
                AddParameter(Parameters.SHF_INDI_C, new Parameter.ShellfishIndividualCarbonWeight(m_model));
                AddParameter(Parameters.SHF_DW, new Parameter.ShellfishIndividualDryWeight(m_model));
                AddParameter(Parameters.SHF_INDI, new Parameter.ShellfishIndividuals(m_model));
                AddParameter(Parameters.SHF_INDI_D, new Parameter.ShellfishDeathIndividuals(m_model));
                AddParameter(Parameters.SHF_INDI_H, new Parameter.ShellfishHarvestedIndividuals(m_model));
                AddParameter(Parameters.SHF_HARV_C, new Parameter.ShellfishHarvestedWeight(m_model));
                AddParameter(Parameters.SHF_WQAQ, new Parameter.ShellfishCellDryMeatWeight(m_model));
                AddParameter(Parameters.SHF_WQEA, new Parameter.ShellfishCellIndividuals(m_model));
                AddParameter(Parameters.SHF_FR, new Parameter.ShellfishFiltrationRate(m_model));
                AddParameter(Parameters.SHF_BMG, new Parameter.ShellfishBasalMetabolicRate(m_model));
                AddParameter(Parameters.SHF_RESPI, new Parameter.ShellfishRespiration(m_model));
                AddParameter(Parameters.SHF_GRAZI, new Parameter.ShellfishIngestion(m_model));
                AddParameter(Parameters.SHF_DEATH, new Parameter.ShellfishDeath(m_model));
                AddParameter(Parameters.SHF_FECAL, new Parameter.ShellfishFeces(m_model));
                AddParameter(Parameters.SHF_URINE, new Parameter.ShellfishUrine(m_model));
                AddParameter(Parameters.SHF_RPOC, new Parameter.ShellfishRPOC(m_model));
                AddParameter(Parameters.SHF_LPOC, new Parameter.ShellfishLPOC(m_model));
                AddParameter(Parameters.SHF_DOC, new Parameter.ShellfishDOC(m_model));
                AddParameter(Parameters.SHF_DENS, new Parameter.ShellfishStokingDensity(m_model));
                AddParameter(Parameters.SHF_Zone, new Parameter.ShellfishFarmGroup(m_model));
            }
            /// <summary>
            /// LPT variables
            /// </summary>
            if (m_model.IsLPTOn) {
                // LPT_Count is registered with the other LPT entries, which the LPT query paths
                // need when they read it directly.
                AddParameter(Parameters.LPT_Count, new Parameter.ParticleCount(m_model));
                AddParameter(Parameters.LPT_Density, new Parameter.OilDensity(m_model));
                AddParameter(Parameters.LPT_Thickness, new Parameter.OilThickness(m_model));
                AddParameter(Parameters.LPT_Volume_Thickness, new Parameter.OilVolume_Thickness(m_model));
                AddParameter(Parameters.LPT_Volume, new Parameter.OilVolume(m_model));
                AddParameter(Parameters.LPT_Weight, new Parameter.OilWeight(m_model));
                AddParameter(Parameters.LPT_LLA, new Parameter.ParticlePosition(m_model));
                AddParameter(Parameters.LPT_X, new Parameter.ParticlePositionX(m_model));
                AddParameter(Parameters.LPT_Y, new Parameter.ParticlePositionY(m_model));
                AddParameter(Parameters.LPT_Z, new Parameter.ParticlePositionZ(m_model));
            }
            // The groundwater conditions match ActivateQuantities: GWFluxes uses ISGWIT != 0,
            // while the zone pair uses > 0.
            if (m_model.GroundwaterModule != null) {
                if (m_model.GroundwaterModule.ISGWIE > 0) {
                    AddParameter(Parameters.EVAPSW, new Parameter.GroundwaterTranspirationRate(m_model));
                    AddParameter(Parameters.EVAPGW, new Parameter.GroundwaterEvaporationRate(m_model));
                    AddParameter(Parameters.QGW, new Parameter.GroundwaterFlow(m_model));
                    AddParameter(Parameters.AGWELV, new Parameter.GroundwaterElevation(m_model));
                }
                if (m_model.ISGWIT > 0) {
                    AddParameter(Parameters.GWZone, new Parameter.GroundwaterZone(m_model));
                    AddParameter(Parameters.GWFactor, new Parameter.GroundwaterFactor(m_model));
                }
                if (m_model.GroundwaterModule.ISGWIE > 0 || (m_model.ISGWIT != 0))
                    AddParameter(Parameters.GWFluxes, new Parameter.GroundwaterFluxes(m_model));
            }

            // Each field entry follows only its own flag, the same rule ActivateQuantities
            // applies.
            if (m_model.TopoFlag > 0)
                AddParameter(Parameters.Topography, new Parameter.TopographyField(m_model));
            if (m_model.RoughnessFlag > 0)
                AddParameter(Parameters.Roughness, new Parameter.RoughnessField(m_model));
            if (m_model.VegetationFlag > 0)
                AddParameter(Parameters.Vegetation, new Parameter.VegetationField(m_model));
            if (m_model.SeepageFlag > 0)
                AddParameter(Parameters.Groundwater, new Parameter.GroundwaterField(m_model));
            if (m_model.WindFlag > 0)
                AddParameter(Parameters.WindField, new Parameter.WindField(m_model));
            if (m_model.PressureFlag > 0)
                AddParameter(Parameters.PressureField, new Parameter.PressureField(m_model));
            if (m_model.RainfallFlag > 0)
                AddParameter(Parameters.Precipitation, new Parameter.PrecipitationField(m_model));
            if (m_model.EvaporationFlag > 0)
                AddParameter(Parameters.Evapotranspiration, new Parameter.EvapotranspirationField(m_model));
            if (m_model.WindShelterFlag > 0)
                AddParameter(Parameters.WindShelterField, new Parameter.WindShelterField(m_model));
            if (m_model.AtmShadingFlag > 0)
                AddParameter(Parameters.ShadingField, new Parameter.AtmosphericShadingField(m_model));
            // The snow and ice-thickness fields need ice on as well as their own flags.
            if (m_model.IsIceOn) {
                if (m_model.SnowFlag > 0)
                    AddParameter(Parameters.SnowDepthField, new Parameter.SnowDepthField(m_model));
                if (m_model.SnowfallFlag > 0)
                    AddParameter(Parameters.SnowfallField, new Parameter.SnowfallField(m_model));
                if (m_model.IceThicknessFlag > 0)
                    AddParameter(Parameters.IceThicknessField, new Parameter.IceThicknessField(m_model));
            }

            #region Prop Wash in 3D
            // The prop-wash entries follow IsPropWashOn.
            if (m_model.IsPropWashOn) {
                AddParameter(Parameters.Ship_Track, new Parameter.PropWash_ShipTrack(m_model));
                AddParameter(Parameters.ShipCount, new Parameter.PropWash_ShipCount(m_model));
                AddParameter(Parameters.PropWashMesh, new Parameter.PropWash_Mesh(m_model));
                AddParameter(Parameters.TrackDataSummary, new Parameter.PropWash_TrackDataSummary(m_model));
            }
            #endregion

            #region Calibration
            // Calibration entries follow non-empty station lists, as in ActivateQuantities.
            if (m_model.CalTS.Count > 0)
                AddParameter(Parameters.CalibTS, new Parameter.CalibStationTS(m_model));

            if (m_model.CalCP.Count > 0)
                AddParameter(Parameters.CalibCR, new Parameter.CalibStationCR(m_model));

            if (m_model.CalHF.Count > 0)
                AddParameter(Parameters.CalibHF, new Parameter.CalibStationHF(m_model));

            if (m_model.CalVP.Count > 0)
                AddParameter(Parameters.CalibVP, new Parameter.CalibStationVP(m_model));

            if (m_model.CalFlux.Count > 0)
                AddParameter(Parameters.CalibXS, new Parameter.CalibTransects(m_model));

            if (m_model.CalTrack.Count > 0)
                AddParameter(Parameters.CalibTracks, new Parameter.CalibTracks(m_model));
            #endregion

            // EFDCArrays is either activated in place or created, so a repeat call does not leave
            // two entries.
            bool isActive = m_model.Results.IsOutputArrayReady;
            if (!ActivateQuantity(Parameters.EFDCArrays, isActive))
                AddParameter(Parameters.EFDCArrays, new Parameter.EFDCArrays(m_model));
        }
        /// <summary>
        /// The dictionary's value enumerator implements IEnumerator of Parameter, so the cast
        /// succeeds and returns it boxed.
        /// </summary>
        public IEnumerator<Parameter.Parameter> GetEnumerator()
        {
            // This enumerates values in dictionary order, and the collection must not be modified
            // while it is being enumerated.
            return (IEnumerator<Parameter.Parameter>)m_qnts.Values.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both walk the same values in
        /// the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
