/*
 * Base type for boundary condition groups attached to a Model. It holds the fields every group
 * shares and supplies virtual hooks for cell lookup, report and file output, labels and flow,
 * which by default return zero, null, -1, an empty label or do nothing until a subclass overrides
 * them. Two static helpers renumber series ids and map concentration types to series keys.
 * DeleteBCSandSeries asks for confirmation unless forced, then detaches the group's text label
 * from its parent list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common;

using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

using Newtonsoft.Json;
using FastDeepCloner;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class BoundaryGroupBase
    {
        #region Properties
        /// <summary>
        /// Skipped by both JSON serialization and deep cloning, so a deserialized or cloned group
        /// has no Model until one is assigned.
        /// </summary>
        [JsonIgnore]
        [NoneCloneable]
        public Model Model { get => m_model; set => m_model = value; }
        public int Index { get; set; }
        public BoundaryType Type { get; set; }
        public object Tag { get; set; }

        #endregion

        #region Fields
        protected Model m_model;
     
        #endregion

        public int GrpType;
        public float Volume;
        public int iForcing;
        public bool MLOnly;

        public JetPlumeType JetPlumeType;
        public HydraulicStructure Structure;
        public ControlStructure Control;

        // Number of cells in boundary group
        public virtual int CellCnt() { return 0; }

        // Update concentration series indices when a series is deleted or renumbered.
        public virtual void UpdateICSERGroup(int sertype, int idx) { }

        /// <summary>
        /// Returns the new id of a series after the series at index idx was deleted.
        /// </summary>
        public static int RenumberSeriesId(int id, int idx)
        {
            // Ids are one-based and idx is zero-based: deleting idx 2 removes id 3, so id 3
            // becomes 0 (no series), id 5 becomes 4 and id 2 is unchanged.
            if (id == idx + 1)
                return 0;
            if (id > idx + 1)
                return id - 1;
            return id;
        }

        /// <summary>
        /// Returns the series key for a concentration series type, or null if there is none.
        /// </summary>
        public static SeriesKey? ConcentrationSeriesKey(int sertype)
        {
            // Only types 1 to 8 map to keys, shifted down by one: sertype 3 gives (SeriesKey)2,
            // while 0 or 9 give null.
            if (sertype < 1 || sertype > 8)
                return null;
            return (SeriesKey)(sertype - 1);
        }

        public virtual float RQSMUL(Cell cell, int FlowMultiplier) { return 0f; }

        public virtual void WriteReport(StringWriter sw, string Name, bool isSeparated, bool writeTypeHeader = true) { }

        public virtual void BCGroup(StringWriter sw, string Name, bool isDisplayGroupName = true) { }

        public virtual void WriteBoundaries(StreamWriter fo, string name, bool isName = false) { }

        public virtual void WriteBoundariesLDB(StreamWriter fo, string name) { }
       
        public virtual TextLabel AddToLabelText(string name) { return new TextLabel(); }

        public virtual double LoadPlt_Const(Model model, int iParam) { return 0; }

        public void DeleteBCSandSeries(Model model, string name, bool forced = false)
        {
            // Without forced, any answer other than Yes returns and leaves the label in place.
            if (!forced)
                if (DialogService.Show(string.Format("Do you really want to delete BC Group {0} and all associated series?", name), "Delete BC Group", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;

            if (Tag is TextLabel)
            { 
                TextLabel tl = (TextLabel)Tag;
                // Requires the label's Parent to be a LabelList; any other parent makes the cast
                // throw InvalidCastException.
                LabelList ll = (LabelList)tl.Parent;
                ll.Remove(tl);
                tl = null;
            }          
        }

        /// <summary>
        /// The setter discards values, so the base always reports "Group".
        /// </summary>
        public virtual string Name { get => "Group"; set { } }

        public virtual BoundaryCell FindBcCell(int col, int row) { return null; }

        public virtual void Remove(int col, int row) { }

        public virtual void Clear() { }

        public virtual int[] GetBCCells(Model model) { return null; }

        public virtual int FindBcCellIndex(int col, int row) { return -1; }

        public virtual Cell GetGridCell(int i, int j) { return null; }

        public virtual List<Annotation> GetLocation() { return null; }

        public virtual double GetBC_Flow(Model model, double time, out double[][] Qk, int startIdx = 0, double HDP = -999)
        {
            // An out parameter must be assigned before returning, so the base sets it to null and
            // reports zero flow.
            Qk = null;
            return 0;
        }
    }
}
