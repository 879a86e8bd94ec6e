/*
 * Computes a per-cell habitat field over the model grid and draws it as a surface layer, in one of
 * three modes chosen by Opt. GetData sends each request to one mode. Mode 1 marks cells whose
 * depth and level stay within the WCCriticalType ranges over a trailing time window. Mode 2 marks
 * cells that a criteria file accepts, and mode 3 multiplies suitability factors taken from a curve
 * file. Each mode writes its values, sets m_min, m_max, m_ready and the color ramp, and then
 * clears cached drawing. WCCriticalType holds the thresholds and the TideLine path that every mode
 * reads, and it is saved and loaded with the layer settings.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Layers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Thresholds for the habitat modes. GetData01 reads the TideLine path as a polyline overlay,
    /// while GetData02 and GetData03 read it as a criteria file or a curve file. The field
    /// initializers only apply to a newly created object.
    /// </summary>
    public class WCCriticalType
    {
        public float LevelMin = 20f;
        public float LevelMax = 40f;
        /// <summary>
        /// GetData01 divides each duration by 24 before subtracting it from a record time. A
        /// duration of 0 or less skips that pass, and Dur2 starts at 0, so a new object runs only
        /// the Dur1 pass.
        /// </summary>
        public float Dur1 = 72f;
        public float Dur2;
        public float DepthMin = 1f;
        public float DepthMax = 50f;

        public DateTime dStart;
        public DateTime dEnd;

        public string TideLine;

        /// <summary>
        /// Writes plain key=value lines with default formatting and ignores Section; the IniFile
        /// overload below writes the same keys under Section.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("CriticalType.LevelMin={0}", LevelMin);
            fo.WriteLine("CriticalType.LevelMax={0}", LevelMax);
            fo.WriteLine("CriticalType.Dur1={0}", Dur1);
            fo.WriteLine("CriticalType.Dur2={0}", Dur2);
            fo.WriteLine("CriticalType.DepthMin={0}", DepthMin);
            fo.WriteLine("CriticalType.DepthMax={0}", DepthMax);

            fo.WriteLine("CriticalType.dStart={0}", dStart);
            fo.WriteLine("CriticalType.dEnd={0}", dEnd);

            fo.WriteLine("CriticalType.TideLine={0}", TideLine);

        }

        public void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteFloat(Section, "CriticalType.LevelMin", LevelMin);
            fi.WriteFloat(Section, "CriticalType.LevelMax", LevelMax);
            fi.WriteFloat(Section, "CriticalType.Dur1", Dur1);
            fi.WriteFloat(Section, "CriticalType.Dur2", Dur2);
            fi.WriteFloat(Section, "CriticalType.DepthMin", DepthMin);
            fi.WriteFloat(Section, "CriticalType.DepthMax", DepthMax);
            fi.WriteDateTime(Section, "CriticalType.dStart", dStart);
            fi.WriteDateTime(Section, "CriticalType.dEnd", dEnd);
            fi.WriteString(Section, "CriticalType.TideLine", TideLine);
        }

        /// <summary>
        /// Missing numeric keys read back as 0, not as the field initializers. A section without
        /// Dur1 therefore gives Dur1 = 0, and GetData01 skips that pass. Missing dates become the
        /// current time, and a missing path becomes empty.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section)
        {
            LevelMin = fi.ReadFloat(Section, "CriticalType.LevelMin", 0f); 
            LevelMax = fi.ReadFloat(Section, "CriticalType.LevelMax", 0f);            
            Dur1 = fi.ReadFloat(Section, "CriticalType.Dur1", 0f);           
            Dur2 = fi.ReadFloat(Section, "CriticalType.Dur2", 0f);
            DepthMin = fi.ReadFloat(Section, "CriticalType.DepthMin", 0f);
            DepthMax = fi.ReadFloat(Section, "CriticalType.DepthMax", 0f);

            dStart = fi.ReadDateTime(Section, "CriticalType.dStart", DateTime.Now);
            dEnd = fi.ReadDateTime(Section, "CriticalType.dEnd", DateTime.Now);

            TideLine = fi.ReadString(Section, "CriticalType.TideLine", string.Empty);
        }

    }

    /// <summary>
    /// A surface layer whose values come from GetData rather than from the layer it was created
    /// from. An Opt other than 1, 2 or 3 computes nothing, and the legend then shows only the name.
    /// </summary>
    public class HabitatLayer : EE_Surface, IDisposable, ISelfLoadingFieldLayer, IFieldLayer
    {
        /// <summary>
        /// A one-stop gradient shared by the mode 1 and mode 2 legends, so both show a single dark
        /// green swatch.
        /// </summary>
        private static readonly GradientStop[] DarkGreenStop = { new GradientStop(0f, Color.DarkGreen) };
        /// <summary>
        /// Record times of the layer's parameter, indexed the same way as TimeIdx. It stays null
        /// when the source layer had no parameter, and GetData then returns at once.
        /// </summary>
        protected double[] m_Time;
        public int Opt = 1;
        public WCCriticalType Critical = new WCCriticalType();

        /// <summary>
        /// Copies the display, time and selection settings from the source layer and makes missing
        /// values transparent. It loads the parameter's times and sets the bounds to the grid
        /// extents. Values are computed only when GetData runs.
        /// </summary>
        public HabitatLayer(int id, EFDC_Layer layer) : base(id)
        {

            InitContexMenu();
            m_model = layer.Model;
            UpdateCoordSys();
            Parameter = layer.Parameter;
            Type = LayerType.CE_Habitat;
            Time     = layer.Time;
            TimeIdx = layer.TimeIdx;
            LayerOption = layer.LayerOption;
            Level   = layer.Level;
            ClassOption = layer.ClassOption;
            StationId = layer.StationId;
            BlockTimeId = layer.BlockTimeId;
            ToxicOption = layer.ToxicOption;
            WQOption = layer.WQOption;
            DOCutoff = layer.DOCutoff;
            TimeOption = layer.TimeOption;
            TimeLen = layer.TimeLen;
            Manager = layer.Manager;
            Name = layer.Name;
            AutoName = layer.AutoName;
            m_interp = false;

            ColorRamp.MissingColor = Color.Transparent;
            NoData = Color.Transparent;

            m_model = layer.Model;
            if (Parameter != null)
                m_Time = m_model.GetTimes(Parameter.ID, false);

            Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
        }

        /// <summary>
        /// Modes 2 and 3 add the TideLine file name to the title, but only while that file exists;
        /// otherwise the legend is just the name. Mode 3 takes its stops and its display-converted
        /// limits from the current ramp and parameter, and falls back to plain text if either is
        /// null.
        /// </summary>
        public override LegendContent GetLegend()
        {
            string name = Name;
            LegendItem item;

            if (Opt == 1)
            {
                // Binary 0/1 — a single fixed dark-green swatch, no gradient.
                item = new LegendRamp(name, DarkGreenStop, 0, 1, "F4", MinimumText: "", MaximumText: ">=3.000");
            }
            else if (Opt == 2 && File.Exists(Critical.TideLine))
            {
                name += " ID:" + Path.GetFileNameWithoutExtension(Critical.TideLine);
                item = new LegendRamp(name, DarkGreenStop, 0, 1, "F4", MinimumText: "", MaximumText: "");
            }
            else if (Opt == 3 && File.Exists(Critical.TideLine))
            {
                name += " ID:" + Path.GetFileNameWithoutExtension(Critical.TideLine);
                ColorRamp ramp = ColorRamp;
                EVRALIX.EFDC.Parameter.Parameter par = Parameter;
                item = ramp != null && par != null
                    ? new LegendRamp(name, Common.ViewLayers.ColorRampConverter.ToStops(ramp), par.DisplayValue(ramp.MinValue), par.DisplayValue(ramp.MaxValue), Format)
                    : new LegendText(name);
            }
            else
            {
                item = new LegendText(name);
            }

            return new LegendContent(Name, new[] { item });
        }

        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, new EventHandler(ModifyDataClick)));
            // The zoom item is offered only outside the 3D view.
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            }         
            AddMenuItem("Export to ...", new EventHandler(ExportDataClick));
            AddMenuItem("-", null);
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));
            return m_menu;
        }

        /// <summary>
        /// Recomputes and redraws only when the options dialog returns true, so a cancelled edit
        /// leaves the current field unchanged.
        /// </summary>
        public override void ModifyDataClick(object sender, EventArgs e)
        {
            if (ShowOptions())
            {
                GetData();
                ReDraw();
            }
        }

        public bool ShowOptions()
        {
            return LayerSettingsEditor.Current.EditHabitatOptions(this, Manager.Parent);
        }

        /// <summary>
        /// Writes the grid cells with the given values. The .prj beside the file comes from the
        /// layer's coordinate system WKT when one is set, and from the model's UTM zone otherwise.
        /// The method always returns true.
        /// </summary>
        public override bool ExportShapefile(string fileName, float[] data)
        {
            LayerShapefileExporter.WriteCells(fileName, m_model!.Grid, data, Name, m_par?.Abbr);
            if (_coordSys != null)
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            else
                Projection.WriteProjectionFile(fileName, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

            return true;
        }


        /// <summary>
        /// A slice that carries values is not applied as it is; it triggers a full GetData for the
        /// current mode, so the layer keeps showing its own computed field. Any other product goes
        /// to the base handling.
        /// </summary>
        public override void Push(FieldProduct product)
        {
            if (product is FieldSlice && ((FieldSlice)product).Values != null)
            {
                GetData();
                return;
            }
            base.Push(product);
        }

        string IFieldLayer.Name { get => Name; set => Name = value; }
        LabelList IFieldLayer.Labels { get => Labels; set => Labels = value; }

        public void GetData()
        {
            if (m_Time == null)
                return;

            if (Opt == 1)            
                GetData01();                        
            else if (Opt == 2)
                GetData02();
            else if (Opt == 3)
                GetData03();            
        }

        /// <summary>
        /// Mode 3 reads TideLine as a habitat curve file. A missing file returns silently, and a
        /// read failure warns and clears m_ready.
        /// </summary>
        public void GetData03()
        {
            if (!File.Exists(Critical.TideLine))
                return;

            if (!m_model.HabitatModule.ReadHabitatSFile(Critical.TideLine))
            {
                DialogService.Show(Constants.CriteriaDoNotMatch, Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_ready = false;
                return;
            }

            double minHSC = double.MinValue;
            double maxHSC = double.MaxValue; 
            int nCells;
            float[] levels, bottomType;
            double[] habitat;
            double[] wsedZ = null;
            float[] attenTSS = null;
            int iNumCls = 0;
            float[][] WQ_C1; 

            // The first entry with iParam -3 sets the allowed bottom elevation range, from the
            // smallest to the largest X on its curve; for example, points at X = -2, 0 and 3.5
            // admit elevations from -2 to 3.5. Without such an entry the bounds stay at the double
            // extremes, and every elevation passes.
            for (int i = 0; i < m_model.HabitatModule.nHab; i++)
            {
                if (m_model.HabitatModule.HabHSC[i].iParam == -3)
                {
                    minHSC = double.MaxValue;
                    maxHSC = double.MinValue;
                    for (int j = 0; j < m_model.HabitatModule.HabHSC[i].HSC.Data.Count; j++)
                    {
                        minHSC = Math.Min(m_model.HabitatModule.HabHSC[i].HSC.Data[j].X, minHSC);
                        maxHSC = Math.Max(m_model.HabitatModule.HabHSC[i].HSC.Data[j].X, maxHSC);
                    }
                    break;
                }
            }

            // limiting habitat to layer inactive cells, which is when NCFORCING==2 in the cst.inp file
            if (!m_model.input564.IsValidCellForcing || m_model.input564.HydroTimeInterval <= 1)// makes sense only for NCFORCING==2
            {
                // The warning does not stop the calculation, which continues with whatever cells
                // the check below admits.
                DialogService.Show("This option should be used only when results include all model cells (see Output Options -> Hydrodynamics NCFORCING==2)!", Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // levels holds bottom elevations and bottomType holds water depths at the current
            // record; HSC_Series receives the depths.
            nCells = this.Model.Grid.LC;
            levels = this.Model.Results.GetBottomElevation(m_Time[TimeIdx], TimeIdx);
            bottomType = this.Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);

            habitat = null;
            wsedZ = null;
            attenTSS = null;
            iNumCls = 0;

            // Each call allocates a new array. eu points at that same array so class counts
            // see these values.
            habitat = new double[nCells];
            this.Parameter.Values = new float[nCells];
            eu = this.Parameter.Values; // that's for GetClassCount

            m_min = float.MaxValue;
            m_max = float.MinValue;
            // Returns one factor array per habitat entry, WQ_C1[k][l] for entry k and cell l. The
            // ref arguments may be replaced by the call.
            WQ_C1 = m_model.HabitatModule.HSC_Series(m_Time[TimeIdx], TimeIdx, bottomType, ref wsedZ,
                ref attenTSS, ref habitat, ref iNumCls);

            for (int l = 0; l < nCells; l++)
            {
                // With cell forcing active, only cells that IsValidCell accepts, called with the
                // index plus one, get a value. The others keep the 0 of the new array rather than
                // NaN. With forcing inactive, every cell is processed.
                if (!m_model.input564.IsValidCellForcing || m_model.input564.IsValidCell(l + 1))
                {
                   if (levels[l] >= minHSC && levels[l] <= maxHSC)
                   {
                       // The cell value is the product of all factors, so factors 0.5 and 0.8 give
                       // 0.4. A product of 0 or less becomes NaN, so a single zero factor removes
                       // the cell. NaN never changes m_min or m_max, because every comparison with
                       // NaN is false.
                       float val = 1;
                       for (int k = 0; k < m_model.HabitatModule.nHab; k++)
                       {
                           val *= WQ_C1[k][l];
                       }
                       Parameter.Values[l] = val > 0 ? val : float.NaN;
                        if (m_min > Parameter.Values[l])
                            m_min = Parameter.Values[l];
                        if (m_max < Parameter.Values[l])
                           m_max = Parameter.Values[l];
                   }
                   else
                   {
                        Parameter.Values[l] = float.NaN;
                   }
                }
            }
            // No cell received a value, so both limits fall back to 0.
            if (m_min == float.MaxValue)
            {
                m_min = 0;
                m_max = 0;
            }
            m_ready = true;

            // Uses a reversed green map. The limits follow the computed range only while the ramp
            // is automatic, so limits fixed by the user survive a recompute.
            ColorRamp = new ColorMapGreens();
            ColorRamp.IsReverse = true;
            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);
            
            // Corner values are rebuilt only when interpolated drawing is on. ClearDisplayList
            // then drops the cached drawing so that the new values are used.
            if (m_interp)
                m_values = m_model.Grid.GetCornerValues(Parameter.Values, false);

            ClearDisplayList();

            if (m_showContour)
                UpdateContours(true);
        }

        /// <summary>
        /// Follows the same flow as GetData03, but TideLine is read as a criteria file and each
        /// cell becomes either 1 or NaN.
        /// </summary>
        public void GetData02()
        {
            if (!File.Exists(Critical.TideLine))
                return;

            if (!m_model.HabitatModule.ReadCriteriaFile(Critical.TideLine))
            {
                DialogService.Show(Constants.CriteriaDoNotMatch, Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_ready = false;
                return;
            }

            double minHSC = double.MinValue;
            double maxHSC = double.MaxValue;
            int nCells;
            float[] levels, bottomType;
            double[] depthAvg;
            double[] wsedZ = null;
            float[] attenTSS = null;
            int iNumCls = 0;
            float[][] WQ_C1;

            for (int i = 0; i < m_model.HabitatModule.nHab; i++)
            {
                // Here the -3 entry gives the elevation range directly, as vMin and vMax.
                if (m_model.HabitatModule.HabitatCriteria[i].iParam == -3)
                {
                    minHSC = m_model.HabitatModule.HabitatCriteria[i].vMin;
                    maxHSC = m_model.HabitatModule.HabitatCriteria[i].vMax;
                    break;
                }
            }

            // limiting habitat to layer inactive cells, which is when NCFORCING==2 in the cst.inp file
            if (!m_model.input564.IsValidCellForcing || m_model.input564.HydroTimeInterval <= 1)// makes sense only for NCFORCING==2
            {
                DialogService.Show("This option should be used only when results include all model cells (see Output Options -> Hydrodynamics NCFORCING==2)!", Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            nCells = this.Model.Grid.LC;
            levels = this.Model.Results.GetBottomElevation(m_Time[TimeIdx], TimeIdx);
            bottomType = this.Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);

            wsedZ = null;
            attenTSS = null;
            iNumCls = 0;

            depthAvg = new double[nCells];
            attenTSS = new float[nCells];
            this.Parameter.Values = new float[nCells];
            eu = this.Parameter.Values; // that's for GetClassCount

            // The loop below reads depthAvg only for whether each value is positive.
            WQ_C1 = m_model.HabitatModule.HabitatCriteria_Series(m_Time[TimeIdx], TimeIdx, bottomType, ref wsedZ,
                ref depthAvg, ref iNumCls, ref attenTSS);

            m_min = float.MaxValue;
            m_max = float.MinValue;

            for (int i = 0; i < nCells; i++)
            {
                if (!m_model.input564.IsValidCellForcing || m_model.input564.IsValidCell(i + 1))
                {
                    if (levels[i] >= minHSC && levels[i] <= maxHSC)
                    {
                        // A cell inside the elevation range gets 1 when its depthAvg is positive
                        // and NaN otherwise. The limits therefore end as 1 and 1 if any cell
                        // qualifies, and as 0 and 0 if none does.
                        Parameter.Values[i] = (depthAvg[i] > 0) ? 1f : float.NaN;
                        if (!float.IsNaN(Parameter.Values[i]))
                        {
                            if (m_min > Parameter.Values[i])
                                m_min = Parameter.Values[i];
                            if (m_max < Parameter.Values[i])
                                m_max = Parameter.Values[i];
                        }
                    }
                    else
                    {
                        Parameter.Values[i] = float.NaN;
                    }
                }
            }
            if (m_min == float.MaxValue)
            {
                m_min = 0;
                m_max = 0;
            }
            m_ready = true;

            // A single-color dark green ramp that matches the mode 2 legend swatch.
            ColorRamp = new ColorRamp();
            ColorRamp.SingleColor = Color.DarkGreen;
            ColorRamp.Type = ColorFillStyle.SingleColor;    
            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);

            if (m_interp)
                m_values = m_model.Grid.GetCornerValues(Parameter.Values, false);

            ClearDisplayList();

            if (m_showContour)
                UpdateContours(true);
        }

        /// <summary>
        /// Runs two passes: the first uses Dur2 and the second Dur1. A duration of 0 or less skips
        /// its pass. eu is reallocated on each pass, so when both passes run, the Dur1 pass
        /// replaces the Dur2 result.
        /// </summary>
        public void GetData01()
        {
            int nCells = this.Model.Grid.LC;
            Color icolor = Color.Green;
            float val = 0;
            bool flag = false;
            int iV = 0;
            // iN is the current record, and every window ends there.
            int iN = TimeIdx;
            int iL = 0;

            // Water depths at the current record; a cell is tested only when its depth here is at
            // least Model.HOFF.
            float[] btype = this.Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);
            int LM = 0;
            bool LF = false;
            float[][] WDepth = null;
            float[][] WCVal = null;
            int LL = 0;

            for (int j = 0; j < 2; j++)
            {
                flag = false;
                val = (j == 0) ? Critical.Dur2 : Critical.Dur1;
                if (val <= 0)
                {
                    continue;
                }
                // Example with m_Time[i] = 0.25 i: Dur1 = 72 gives 72 / 24 = 3. With iN = 20 the
                // loop stops at iV = 8, whose time 2 equals 5 - 3, so the window runs from iL = 8
                // over 13 records.
                iV = iN;
                // Steps back until the time at iV lies at or before m_Time[iN] minus the duration.
                // Stepping past the first record sets flag, which BuildWCList takes to mean no results
                // are loaded.
                while (m_Time[iN] - val / 24 < m_Time[iV])
                {
                    iV--;
                    if (iV < 0)
                    {
                        iV = 0;
                        flag = true;
                        break;
                    }
                }
                iL = iV;
                // The buffers are rebuilt whenever the window's length differs from the current LM
                // (they are indexed from the window's own first record) or its flag differs from LF,
                // the flag they were built with (a flagged window loads nothing).
                if (((iN - iL) + 1) != LM || flag != LF)
                {
                    LF = flag;
                    // LM starts at 0, so the first pass that runs always builds the buffers. When
                    // the window is flagged, the levels are set to LevelMin - 1, so no cell in
                    // that pass can reach 1.
                    BuildWCList(iL, iN, flag, ref LM, ref WDepth, ref WCVal);
                }
                if (File.Exists(Critical.TideLine))
                {
                    List<int> lstCellid = ReadTideline(Critical.TideLine);
                    if (lstCellid != null)
                    {
                        flag = false;
                        iV = iL;
                        while (iV < (iN + 1))
                        {
                            if (m_Time[iV] > m_Time[iL] + 1)
                                break;
                            LL = 0;
                            while (LL < lstCellid.Count)
                            {
                                int iCell = lstCellid[LL];
                                if (WDepth[iV - iL][iCell] < Critical.DepthMin)
                                {
                                    break;
                                }
                                LL++;
                            }
                            if (LL > lstCellid.Count)
                            {
                                flag = true;
                                break;
                            }
                            iV++;
                        }
                    }
                }
                else
                {
                    flag = true;
                }
                // A new array on each pass, so any cell the pass does not set stays 0.
                eu = new float[nCells];
                for (int k = 0; k < nCells; k++)
                {
                    iV = -1;
                    // The inner loops break at the first record outside the depth range, or later
                    // outside the level range. iV therefore passes iN only when every record in
                    // the window passes both tests. A cell below HOFF keeps iV = -1, which never
                    // exceeds iN.
                    if (btype[k] >= this.Model.HOFF)
                    {
                        iV = iL;
                        for (; iV <= iN; iV++)
                        {
                            if (WDepth[iV - iL][k] < Critical.DepthMin || WDepth[iV - iL][k] > Critical.DepthMax)
                            {
                                break;
                            }
                        }
                        if (iV > iN)
                        {
                            iV = iL;
                            for (; iV <= iN; iV++)
                            {
                                if (WCVal[iV - iL][k] < Critical.LevelMin || WCVal[iV - iL][k] > Critical.LevelMax)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Passing cells get 1. A failing cell becomes NaN only when Dur2 is 0; with
                    // Dur2 = 24, for example, it stays 0 and is drawn as the low end of the ramp.
                    if (iV > iN)
                    {
                        eu[k] = 1;
                    }
                    else if (Critical.Dur2 == 0)
                    {
                        eu[k] = float.NaN;
                    }
                }
                
            }

            // The range covers non-NaN values only: {0, 1, NaN} gives 0 and 1, and all NaN gives 0
            // and 0.
            var filteredValues = eu.Where(x => !(float.IsNaN(x)));
            if (filteredValues.Any())
            {
                m_min = filteredValues.Min();
                m_max = filteredValues.Max();
            }
            else
            {
                m_min = 0;
                m_max = 0;
            }
            m_ready = true;
            ColorRamp = new ColorMapGreens();
            ColorRamp.IsReverse = true;
            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);
            // Unlike modes 2 and 3, the corner values are built from eu.
            if (m_interp)
                m_values = m_model.Grid.GetCornerValues(eu, false);

            ClearDisplayList();

            if (m_showContour)
                UpdateContours(true);
        }

        /// <summary>
        /// Loads the file as an overlay and collects the cell of each transect segment of every
        /// Polyline3D in it, in order and with repeats kept; other objects are ignored. It returns
        /// null for a missing file or when no cell is found, so callers get either null or a
        /// non-empty list.
        /// </summary>
        private List<int> ReadTideline(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            OverlayLayer overlay = new OverlayLayer(m_viewer);
            overlay.ReadFromFile(fileName, true);
            List<int> cellids = new List<int>();

            foreach (object obj in overlay.Objects)
            {
                if (obj is Polyline3D)
                {
                    Transect transect = new Transect(m_model, (Polyline3D)obj);
                    foreach (TransectSegment ts in transect.Segments)
                    {
                        cellids.Add(ts.CellId);
                    }
                }
            }
            if (cellids.Count != 0)
                return cellids;
            else
                return null;
        }

        /// <summary>
        /// Sizes both buffers to LM = iTime - iV + 1 rows of one value per cell, where row i - iV
        /// holds record i. Unflagged, each row takes the record's water depths and the first array
        /// of the parameter's vertically aggregated values. Flagged, only the level rows are
        /// written, all set to LevelMin - 1.
        /// </summary>
        private void BuildWCList(int iV, int iTime, bool flag, ref int LM, ref float[][] WDepth, ref float[][] WCVal)
        {

            int nCells = this.Model.Grid.LC;
            LM = iTime - iV + 1;
            ArrayResize.Resize2D(ref WDepth, LM, nCells);
            ArrayResize.Resize2D(ref WCVal, LM, nCells);

            FieldRequest request = FieldRequest.FromLayer(this, m_par.ID, VerticalMode.DomainFor(m_par));

            for (int i = iV; i < iTime + 1; i++)
            {
                if (flag)
                {
                    for (int j = 0; j < nCells; j++)
                    {
                        WCVal[i - iV][j] = Critical.LevelMin - 1;
                    }
                }
                else
                {
                    WDepth[i - iV] = this.Model.Results.GetWaterDepth(m_Time[i], i);                    
                    float[][] levels = Parameter.GetVerticallyAggregatedValues(m_Time[i], i, request);                                        
                    WCVal[i - iV] = levels[0];
                }
            }
        }
        /// <summary>
        /// Writes the base settings, then HabitatOpt, then the thresholds as plain lines; a null
        /// Critical writes no threshold lines.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("HabitatOpt={0}", Opt);
            if (Critical != null)
            {
                Critical.WriteIniFile(fo, Section);
            }
        }

        /// <summary>
        /// A null Critical is replaced by a new default object before writing, so the threshold
        /// keys are always written to the section.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section)
        {
            base.WriteIniFile(fi, Section);
            fi.WriteInteger(Section, "HabitatOpt", Opt);

            if (Critical == null)
                Critical = new WCCriticalType();
            if (Critical != null)
            {
                Critical.WriteIniFile(fi, Section);
            }

        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            base.ReadIniFile(fi, Section);
            // A missing HabitatOpt reads as 0, which matches no mode, so GetData computes nothing
            // until Opt is set.
            Opt = fi.ReadInteger(Section, "HabitatOpt", 0);

            if (Critical == null)
                Critical = new WCCriticalType();
            if (Critical != null)
            {
                Critical.ReadIniFile(fi, Section);
            }
        }

    }
}
