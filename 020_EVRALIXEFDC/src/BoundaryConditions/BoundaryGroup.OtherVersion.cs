/*
 * Groups boundary cells of one kind (open-boundary, flow, withdrawal/return, structure or
 * jet-plume) under a shared ID, name, type and set of concentration arrays, and moves them between
 * the model and its EFDC.EE-style text files. Cells join a group through Add, which points each
 * cell back to the group. Most queries then fan out over Cells, using the model's grid for
 * locations and neighbours. The subclasses fix Type and allocate the group arrays, and
 * ResizeArrays later adapts those arrays and the cells to new component counts. Reading goes
 * through IniFile sections named BCGroup_n, and writing has StreamWriter and IniFile forms whose
 * QMult value GetQMult chooses by type.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Base group type; subclass constructors set Type, a default name and the array shapes. Equals
    /// and GetHashCode use the ID alone, so two groups with the same ID match in hash sets and List
    /// lookups even when their contents differ.
    /// </summary>
    public class BoundaryGroup
    {
        /// <summary>
        /// Owning model, set by the constructor. Grid lookups, the dye count and the water-quality
        /// settings all come from it, so it must be non-null before Centroid, FindOpenFace,
        /// ResizeArrays or the writers run.
        /// </summary>
        protected Model m_model;
        public int ID;
        public string Name;
        public BoundaryType Type;
        public int GrpType;
        public bool UseDefaultMasks = true;

        public EFDC_DataSeries Primary;
        public EFDC_DataSeries Secondary;

        /// <summary>
        /// Group-level concentrations indexed [row] or [row, component]. Open groups get two rows;
        /// flow, withdrawal/return and jet-plume groups get one row; structure groups leave these
        /// arrays unallocated.
        /// </summary>
        public float[] SAL;
        public float[] TEM;
        public float[,] DYE;
        public float[] SFL;
        public float[,] SED;
        public float[,] SND;
        public float[,] TOX;
        public float[,] CWQ;

        public List<BoundaryCell> Cells = new List<BoundaryCell>();

        public OpenBCType OpenBcType;
        public JetPlumeType JetPlumeType;
        public FlowControlType FlowControlType;
        public BoundaryFlowMultiplier FlowMultiplier;

        public HydraulicStructure Structure;

        public ControlStructure Control;

        public bool MLOnly;

        /// <summary>
        /// Ten series indices, zeroed by the constructor.
        /// </summary>
        public int[] ICSER = new int[10];

        /// <summary>
        /// Layer index; apart from Clone, UpdateLayer is the only method here that assigns it.
        /// </summary>
        public int KC;
        public double X;
        public double Y;
        public double Longitude;
        public double Latitude;

        /// <summary>
        /// Both start at -1, and the code here only copies them in Clone.
        /// </summary>
        public int PrimaryId = -1;
        public int SecondaryId = -1;

        public int GrpCnt;

        public object Tag;
        public float Volume;

        /// <summary>
        /// Read from the iForcing key by Read_EE_QMult_BC and written back by
        /// Write_EE_Boundary_EE10 and the IniFile writer.
        /// </summary>
        public int iForcing;

        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        /// <summary>
        /// Sets only the model and ID; Type, Name and the concentration arrays are left to subclass
        /// constructors or to the caller.
        /// </summary>
        public BoundaryGroup(Model model, int idx)
        {
            m_model = model;
            ID = idx;
            System.Array.Clear(ICSER, 0, ICSER.Length);
        }

        /// <summary>
        /// Always returns a plain BoundaryGroup, whatever the runtime type of grp, so subclass-only
        /// fields such as an open group's NTSCR are not carried over. The concentration arrays are
        /// deep-copied, but cells, data series and Tag are shared with grp.
        /// </summary>
        public static BoundaryGroup Clone(BoundaryGroup grp)
        {
            BoundaryGroup bc = new BoundaryGroup(grp.Model, grp.ID) {
                ID = grp.ID,
                Name = grp.Name,
                Type = grp.Type,
                GrpType = grp.GrpType,
            };

            // Add is used so that each cell's Group is set. Because the cell objects are shared,
            // after cloning they report the clone as their group rather than grp.
            foreach (var cell in grp.Cells)
            {
                bc.Add(cell);
            }

            // Reference copies: changes made to these series through either group are seen by
            // both.
            bc.Primary = grp.Primary;
            bc.Secondary = grp.Secondary;
            bc.UseDefaultMasks = grp.UseDefaultMasks;
            bc.SAL = grp.SAL.DeepClone();
            bc.TEM = grp.TEM.DeepClone();
            bc.DYE = grp.DYE.DeepClone();

            bc.SFL = grp.SFL.DeepClone();
            bc.SED = grp.SED.DeepClone();
            bc.SND = grp.SND.DeepClone();
            bc.TOX = grp.TOX.DeepClone();
            bc.CWQ = grp.CWQ.DeepClone();

            bc.OpenBcType = grp.OpenBcType;
            bc.JetPlumeType = grp.JetPlumeType;
            bc.FlowControlType = grp.FlowControlType;
            bc.FlowMultiplier = grp.FlowMultiplier;
            bc.MLOnly = grp.MLOnly;
            bc.KC = grp.KC;
            bc.PrimaryId = grp.PrimaryId;
            bc.SecondaryId = grp.SecondaryId;

            bc.X = grp.X;
            bc.Y = grp.Y;
            bc.Longitude = grp.Longitude;
            bc.Latitude = grp.Latitude;

            bc.GrpCnt = grp.GrpCnt;
            bc.Tag = grp.Tag;
            bc.Volume = grp.Volume;

            bc.iForcing = grp.iForcing;

            return bc;
        }

        /// <summary>
        /// Total of QSSE over all cells, and 0 for an empty group. The foreach casts every cell to
        /// BcFlowCell, so a group holding any other cell type throws InvalidCastException. The
        /// setter discards the assigned value.
        /// </summary>
        public float QConstTotal
        {
            get
            {
                float q = 0f;
                foreach (BcFlowCell cell in Cells)
                    q += cell.QSSE;

                return q;
            }
            set
            {
            }
        }

        /// <summary>
        /// Averages the grid positions of the cells that have a location. Example: cell points
        /// (0,0,0) and (2,4,6), plus a third cell whose Location is null, give (1,2,3), since the
        /// null point adds nothing to the sums or to the count.
        /// </summary>
        public Point3D Centroid
        {
            get
            {
                double x = 0.0;
                double y = 0.0;
                double z = 0.0;
                int cnt = 0;
                Annotation pnt;
                foreach (var cell in Cells)
                {
                    pnt = cell.Location(m_model.Grid);
                    if (pnt != null)
                    {
                        x += pnt.X;
                        y += pnt.Y;
                        z += pnt.Z;
                        cnt++;
                    }
                }

                // Returns null rather than a point when no cell could be located, which also
                // covers an empty group and avoids dividing by zero.
                if (cnt < 1) return null;

                return new Point3D(x / cnt, y / cnt, z / cnt);
            }
        }

        /// <summary>
        /// There is no duplicate check: adding the same cell twice lists it twice, and Group is
        /// simply overwritten with this group.
        /// </summary>
        public void Add(BoundaryCell cell)
        {
            cell.Group = this;
            Cells.Add(cell);
        }

        /// <summary>
        /// List.Remove drops only the first entry equal to cell, and the cell keeps its Group
        /// reference.
        /// </summary>
        public void Remove(BoundaryCell cell)
        {
            Cells.Remove(cell);
            cell = null;
        }

        /// <summary>
        /// Empties the list without clearing the removed cells' Group references.
        /// </summary>
        public void Clear()
        {
            Cells.Clear();
        }

        /// <summary>
        /// Each cell works out its own indices; overrides can add group-level work around this
        /// loop.
        /// </summary>
        public virtual void GetCellIndices()
        {
            foreach (var cell in Cells)
                cell.GetCellIndices();
        }

        public virtual void UpdateCellIndices()
        {
            foreach (var cell in Cells)
                cell.UpdateCellIndices();
        }

        /// <summary>
        /// Returns this group's first cell, in list order, whose FindBcCell reports a hit at (col,
        /// row), or null when none does.
        /// </summary>
        public virtual BoundaryCell FindBcCell(int col, int row)
        {
            foreach (var cell in Cells)
            {
                if (cell.FindBcCell(col, row) != null)
                    return cell;
            }
            return null;
        }

        /// <summary>
        /// Searches the model's group lists rather than this group, in the fixed order level, flow,
        /// withdrawal/return, structure, jet plume. It returns the first hit whose cell type suits
        /// that list. If none qualifies, it returns the value the last search left in bcCell, which
        /// is null unless that search found a cell of another type.
        /// </summary>
        public BoundaryCell FindBCCell(Model model, Cell cell)
        {
            int ii = cell.Col;
            int jj = cell.Row;
            BoundaryCell bcCell = null;

            foreach (var grp in model.BcGroupLevel)
            {
                bcCell = grp.FindBcCell(ii, jj);
                if (bcCell is BcLevelCell)
                    return bcCell;
            }
            foreach (var grp in model.BcGroupFlow)
            {
                bcCell = grp.FindBcCell(ii, jj);
                if (bcCell is BcFlowCell)
                    return bcCell;
            }
            foreach (var grp in model.BcGroupWR)
            {
                bcCell = grp.FindBcCell(ii, jj);
                if (bcCell is BcWRCell)
                    return bcCell;
            }
            foreach (var grp in model.BcGroupStruct)
            {
                bcCell = grp.FindBcCell(ii, jj);
                if (bcCell is BcStructCell)
                    return bcCell;
            }
            foreach (var grp in model.BcGroupJet)
            {
                bcCell = grp.FindBcCell(ii, jj);
                if (bcCell is BcJetPlumeCell)
                    return bcCell;
            }

            return bcCell;
        }

        public BoundaryType FindOpenFace()
        {
            // Counts of missing neighbours per side, indexed 0 South, 1 West, 2 North, 3 East, so
            // the side opposite index i is (i + 2) % 4.
            int[] grpSideCnts = new int[4];
            System.Array.Clear(grpSideCnts, 0, grpSideCnts.Length);

            // Casts each cell to BcFlowCell to reach IPS and JPS, so a cell of another type throws
            // InvalidCastException. Cells whose position is not in the grid add nothing.
            foreach (BcFlowCell cell in Cells)
            {
                Cell grid = m_model.Grid.Cell(cell.IPS, cell.JPS);
                if (grid != null)
                {
                    if (grid.South == null)
                        grpSideCnts[0] += 1;

                    if (grid.West == null)
                        grpSideCnts[1] += 1;

                    if (grid.North == null)
                        grpSideCnts[2] += 1;

                    if (grid.East == null)
                        grpSideCnts[3] += 1;
                }
            }

            // Strict comparisons keep the first index on ties. With counts 2, 2, 0, 0 the greatest
            // is South (index 0) and the smallest is North (index 2).
            int smallestSide = 4;
            int greatestSide = -1;
            int smallestIdx = -1;
            int greatestIdx = -1;
            for (int i = 0; i < 4; i++)
            {
                if (smallestSide > grpSideCnts[i])
                {
                    smallestSide = grpSideCnts[i];
                    smallestIdx = i;
                }
                if (greatestSide < grpSideCnts[i])
                {
                    greatestSide = grpSideCnts[i];
                    greatestIdx = i;
                }
            }

            // Without any open sides the group stays a flow boundary.
            BoundaryType grpType = BoundaryType.Flow;
            if (greatestSide == 0)
                return grpType;

            // If one side has distinctly more boundary cells than the other sides
            // then it is assigned to the type of boundary indicated by the direction index.
            if (grpSideCnts[(greatestIdx - 2 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx - 1 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx + 1 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx + 2 + 4) % 4] < greatestSide)
            {
                // Reached only when all other sides have fewer open faces; the -2 and +2 terms
                // both index the opposite side. Example: counts 0, 0, 5, 1 give a greatest of 5 at
                // index 2, every other count is smaller, so the group is North.
                switch (greatestIdx)
                {
                    case 0:
                        grpType = BoundaryType.South;
                        return grpType;
                    case 1:
                        grpType = BoundaryType.West;
                        return grpType;
                    case 2:
                        grpType = BoundaryType.North;
                        return grpType;
                    case 3:
                        grpType = BoundaryType.East;
                        return grpType;
                }
            }

            // If one side has distinctly fewer boundary cells than the other sides,
            // then the group is assigned the boundary type of the opposite direction.
            if (grpSideCnts[(smallestIdx - 2 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx - 1 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx + 1 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx + 2 + 4) % 4] > smallestSide)
            {
                // Example: counts 3, 3, 0, 3 tie for greatest, so the first test fails. The
                // smallest is 0 at index 2, every other count exceeds it, and the group becomes
                // South, opposite the North side that has no open faces.
                switch (smallestIdx)
                {
                    case 0:
                        grpType = BoundaryType.North;
                        return grpType;
                    case 1:
                        grpType = BoundaryType.East;
                        return grpType;
                    case 2:
                        grpType = BoundaryType.South;
                        return grpType;
                    case 3:
                        grpType = BoundaryType.West;
                        return grpType;
                }
            }

            // Reached when no side stands out either way. Example: counts 2, 0, 2, 0 fail both
            // tests and keep Flow.
            return grpType;
        }

        /// <summary>
        /// Changes only the stored KC; cells and arrays are not resized here.
        /// </summary>
        public void UpdateLayer(int KC)
        {
            this.KC = KC;
        }

        /// <summary>
        /// num is the row count for the two-dimensional arrays, and ndye is raised to at least 1 as
        /// in the subclass constructors. DYE, SED, SND and TOX are resized only when null or when
        /// their component count differs, so a call that changes num alone leaves them as they are.
        /// CWQ is resized on every call while water quality is on. Every cell is then resized with
        /// the same num, and SAL, TEM and SFL are not touched.
        /// </summary>
        public virtual void ResizeArrays(int ndye, int nsed, int nsnd, int ntox, int num)
        {
            if (ndye < 1)
                ndye = 1;

            if (DYE == null || DYE.GetLength(1) != ndye)
            {
                ArrayResize.Resize2D<float>(ref DYE, num, ndye);
            }

            if (SED == null || SED.GetLength(1) != nsed)
            {
                ArrayResize.Resize2D<float>(ref SED, num, nsed);
            }

            if (SND == null || SND.GetLength(1) != nsnd)
            {
                ArrayResize.Resize2D<float>(ref SND, num, nsnd);
            }

            if (TOX == null || TOX.GetLength(1) != ntox)
            {
                ArrayResize.Resize2D<float>(ref TOX, num, ntox);
            }

            if (m_model.IsWaterQualityOn)
            {
                ArrayResize.Resize2D<float>(ref CWQ, num, m_model.WQModule.NWQV);
            }

            foreach (var cell in Cells)
            {
                cell.ResizeArrays(m_model, num);
            }
        }

        /// <summary>
        /// Looks for EFDC.EE, falls back to EFDC.DS in the same folder, and returns silently when
        /// neither exists or model is null. Each BCGroup_n section, for n from 1 to nBCGroups, is
        /// parsed into a group held only in a local array. The lasting effect is on the model's
        /// existing flow groups whose Name equals the section's ID.
        /// </summary>
        public static void ReadFromEFDC_EE(string folder, Model model)
        {
            string eeFile = Path.Combine(folder, "EFDC.EE");
            if (!File.Exists(eeFile))
            {
                eeFile = Path.Combine(folder, "EFDC.DS");
            }

            if (!File.Exists(eeFile) || model == null)
                return;

            IniFile fi = new IniFile(eeFile);

            string section = "General";
            int nbcgrp = fi.ReadInteger(section, "nBCGroups", 0);

            BoundaryGroup[] bcGroups = new BoundaryGroup[nbcgrp];
            int tempInt = 0;
            var dic = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i < nbcgrp; i++)
            {
                bcGroups[i] = new BoundaryGroup(model, i + 1);

                dic = fi.ReadSection($"BCGroup_{i + 1}");
                // A section without an ID key throws KeyNotFoundException from the dictionary
                // indexer.
                bcGroups[i].Name = dic["ID"].Trim();
                // A failed parse leaves tempInt at 0, and that 0 is then cast to BoundaryType.
                int.TryParse(dic["BCType"], out tempInt);
                bcGroups[i].Type = (BoundaryType)tempInt;

                switch (bcGroups[i].Type)
                {
                    case BoundaryType.Flow:
                        // Every flow group with the matching name is updated, not only the first.
                        foreach (var bc in model.BcGroupFlow)
                        {
                            if (bc.Name == bcGroups[i].Name)
                            {
                                if (dic.ContainsKey("bMLOnly"))
                                {
                                    // bool.TryParse writes false into MLOnly when the text does
                                    // not parse.
                                    bool.TryParse(dic["bMLOnly"], out bc.MLOnly);
                                }
                                // MLOnly is forced off whenever non-cohesive sediment is off,
                                // whether or not the key was present.
                                if (!model.IsNoncohesiveOn)
                                    bc.MLOnly = false;
                            }
                        }
                        break;
                }

                // Stored on the local group only.
                if (dic.ContainsKey("QMult"))
                {
                    int.TryParse(dic["QMult"], out tempInt);
                    bcGroups[i].FlowMultiplier = (BoundaryFlowMultiplier)tempInt;
                }
            }
        }

        /// <summary>
        /// Builds drawing geometry. Open and flow groups become one open polyline through the
        /// locations of their level and flow cells, marked by an arrow toward the open side or by a
        /// diamond for flow. Withdrawal/return, structure and jet-plume groups give one polyline
        /// per cell, drawn with a 2-width pen, built from that cell's Locations. Any other Type
        /// yields an empty list.
        /// </summary>
        public List<Polyline3D> Location(Grid grid)
        {
            List<Polyline3D> geom = new List<Polyline3D>();

            Polyline3D pline;

            Color color = Color.Black;

            SymbolObject symbol = new SymbolObject();
            symbol.Size = 12.0f;
            symbol.FillColor = Color.Yellow;
            symbol.Outline = new Pen(Color.Black);

            switch (Type)
            {
                case BoundaryType.Flow:
                case BoundaryType.South:
                case BoundaryType.East:
                case BoundaryType.West:
                case BoundaryType.North:

                    pline = new Polyline3D();
                    pline.IsClosed = false;
                    pline.Style = null;

                    foreach (BoundaryCell cell in Cells)
                    {
                        // Cells of other types are skipped, so the polyline can have fewer points
                        // than Cells has entries.
                        if (cell is BcLevelCell)
                        {
                            pline.Add(cell.Location(grid));
                        }
                        if (cell is BcFlowCell)
                        {
                            pline.Add(cell.Location(grid));
                        }
                    }

                    switch (Type)
                    {
                        case BoundaryType.North:
                            symbol.Style = SymbolStyle.ARROWUP;
                            break;
                        case BoundaryType.East:
                            symbol.Style = SymbolStyle.ARROWRIGHT;
                            break;
                        case BoundaryType.West:
                            symbol.Style = SymbolStyle.ARROWLEFT;
                            break;
                        case BoundaryType.South:
                            symbol.Style = SymbolStyle.ARROWDOWN;
                            break;
                        case BoundaryType.Flow:
                            symbol.Style = SymbolStyle.DIAMOND;
                            break;
                    }
                    pline.Marker = symbol;

                    geom.Add(pline);
                    break;
                case BoundaryType.Struct:
                case BoundaryType.WR:
                case BoundaryType.JetPlume:

                    // color persists across iterations and starts black, so a cell of none of the
                    // three types is drawn in the previous cell's colour.
                    foreach (var cell in Cells)
                    {
                        if (cell is BcWRCell)
                        {
                            color = Color.Red;
                        }
                        if (cell is BcStructCell)
                        {
                            color = Color.Black;
                        }
                        if (cell is BcJetPlumeCell)
                        {
                            color = Color.Magenta;
                        }

                        pline = new Polyline3D();
                        pline.IsClosed = false;
                        pline.Style = new Pen(color, 2.0f);
                        pline.Points.AddRange(cell.Locations(grid));

                        geom.Add(pline);
                    }

                    break;
            }

            return geom;
        }

        /// <summary>
        /// Chooses which setting is written as QMult: the open-boundary type for the four sides,
        /// the flow multiplier for flow and structure groups, and the jet-plume type for jet
        /// plumes. Withdrawal/return and any other type give 0. Read_EE_QMult_BC applies the same
        /// mapping in reverse, so a written value reads back into the same field.
        /// </summary>
        public int GetQMult()
        {
            switch (Type)
            {
                case BoundaryType.South:
                case BoundaryType.East:
                case BoundaryType.West:
                case BoundaryType.North:
                    return (int)OpenBcType;
                case BoundaryType.Flow:
                    return (int)FlowMultiplier; // see BGROUP.FOR
                case BoundaryType.Struct:
                    return (int)FlowMultiplier; // see BGROUP.FOR
                case BoundaryType.JetPlume:
                    return (int)JetPlumeType;
            }
            return 0;
        }

        /// <summary>
        /// A missing iForcing key leaves the field unchanged, while unparsable text sets it to 0
        /// because TryParse always writes its out argument. Withdrawal/return groups accept QMult
        /// but store nothing.
        /// </summary>
        public void Read_EE_QMult_BC(Dictionary<string, string> dic)
        {
            int tempInt = -1;
            if (dic.ContainsKey("iForcing"))
                int.TryParse(dic["iForcing"], out iForcing);

            if (dic.ContainsKey("QMult"))
            {
                // A parse failure sets tempInt to 0, and the field selected by Type then receives
                // the enum value for 0.
                int.TryParse(dic["QMult"], out tempInt);
                switch (Type)
                {
                    case BoundaryType.South:
                    case BoundaryType.East:
                    case BoundaryType.West:
                    case BoundaryType.North:
                        OpenBcType = (OpenBCType)tempInt;
                        break;
                    case BoundaryType.Flow:
                        FlowMultiplier = (BoundaryFlowMultiplier)tempInt; // see BGROUP.FOR
                        break;
                    case BoundaryType.Struct:
                        FlowMultiplier = (BoundaryFlowMultiplier)tempInt; // see BGROUP.FOR
                        break;
                    case BoundaryType.JetPlume:
                        JetPlumeType = (JetPlumeType)tempInt;
                        break;
                    case BoundaryType.WR:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one BCGroup_idx section as key=value lines, ended by a blank line. Cell_k,
        /// SeriesQ_k, QSF_k and Q_k are numbered from 1 in list order. Each cell is cast to the
        /// class that matches Type, so a mismatched cell throws InvalidCastException.
        /// </summary>
        public void Write_EE_Boundary(StreamWriter fo, int idx)
        {
            fo.WriteLine("[BCGroup_{0}]", idx);
            fo.WriteLine("ID={0}", Name);
            fo.WriteLine("BCType={0}", (int)Type);
            fo.WriteLine("nCells={0}", Cells.Count);
            fo.WriteLine("QMult={0}", GetQMult());

            int k = 1;
            foreach (var cell in Cells)
            {
                switch (Type)
                {
                    case BoundaryType.South:
                    case BoundaryType.East:
                    case BoundaryType.West:
                    case BoundaryType.North:
                        // Open cells must hold ICSER entries 1 to 8 and two rows in SAL, TEM, SFL
                        // and DYE, with NDYE dye columns; smaller arrays throw
                        // IndexOutOfRangeException. The second key number is the row, so Conc_2_1
                        // holds TEM[1].
                        var obcCell = (BcLevelCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, obcCell.IBBC, obcCell.JBBC);
                        for (int i = 1; i <= 8; i++)
                        {
                            fo.WriteLine("CSeries_{0}={1}", i, cell.ICSER[i]);
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 1, i, cell.SAL[i]);
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 2, i, cell.TEM[i]);
                        }
                        for (int j = 0; j < m_model.NDYE; j++)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                fo.WriteLine("Conc_{0}_{1}_{2}={3}", 3, i, j, cell.DYE[i, j]);
                            }
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 4, i, cell.SFL[i]);
                        }
                        break;
                    case BoundaryType.Flow:
                        // Flow cells write only row 0 of each array. Dye keys number dyes from 1,
                        // so with NDYE 2 they are Conc_3_1 and Conc_3_2.
                        var flowCell = (BcFlowCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, flowCell.IPS, flowCell.JPS);
                        fo.WriteLine("SeriesQ_{0}={1}", k, flowCell.IQSERQ);
                        fo.WriteLine("QSF_{0}={1}", k, flowCell.QSFACTOR);
                        fo.WriteLine("Q_{0}={1}", k, flowCell.QSSE);
                        for (int i = 1; i <= 8; i++)
                        {
                            fo.WriteLine("CSeries_{0}={1}", i, cell.ICSER[i]);
                        }
                        fo.WriteLine("Conc_{0}={1}", 1, cell.SAL[0]);
                        fo.WriteLine("Conc_{0}={1}", 2, cell.TEM[0]);
                        for (int j = 0; j < m_model.NDYE; j++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 3, j + 1, cell.DYE[0, j]);
                        }
                        fo.WriteLine("Conc_{0}={1}", 4, cell.SFL[0]);
                        break;
                    case BoundaryType.WR:
                        var wrCell = (BcWRCell)cell;
                        // Six indices on one line in field order, then NQW_RQ written as
                        // SeriesQ_k.
                        fo.WriteLine("Cell_{0}={1} {2} {3} {4} {5} {6}", k, wrCell.IWRU, wrCell.JWRU, wrCell.KWRU, wrCell.IWRD, wrCell.JWRD, wrCell.KWRD);
                        fo.WriteLine("SeriesQ_{0}={1}", k, wrCell.NQW_RQ);
                        break;
                    case BoundaryType.Struct:
                        var structCell = (BcStructCell)cell;
                        // Four indices on one line in field order; structure cells write no series
                        // or concentrations.
                        fo.WriteLine("Cell_{0}={1} {2} {3} {4}", k, structCell.IQCTLU, structCell.JQCTLU, structCell.IQCTLD, structCell.JQCTLD);
                        break;
                    case BoundaryType.JetPlume:
                        var jpCell = (BcJetPlumeCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, jpCell.IQJP, jpCell.JQJP);
                        break;
                }
                k++;
            }
            fo.WriteLine();
        }

        /// <summary>
        /// Writes the header keys and iForcing only, with no QMult and no per-cell data.
        /// </summary>
        public void Write_EE_Boundary_EE10(StreamWriter fo, int idx)
        {
            fo.WriteLine("[BCGroup_{0}]", idx);
            fo.WriteLine("ID={0}", Name);
            fo.WriteLine("BCType={0}", (int)Type);
            fo.WriteLine("nCells={0}", Cells.Count);
            fo.WriteLine("iForcing={0}", iForcing);
            fo.WriteLine();
        }

        /// <summary>
        /// Writes the same keys in the same order as Write_EE_Boundary(StreamWriter, int),
        /// including the blank line that ends the section.
        /// </summary>
        public void Write_EE_Boundary_EE85(StreamWriter fo, int idx)
        {
            fo.WriteLine("[BCGroup_{0}]", idx);
            fo.WriteLine("ID={0}", Name);
            fo.WriteLine("BCType={0}", (int)Type);
            fo.WriteLine("nCells={0}", Cells.Count);
            fo.WriteLine("QMult={0}", GetQMult());

            int k = 1;
            foreach (var cell in Cells)
            {
                switch (Type)
                {
                    case BoundaryType.South:
                    case BoundaryType.East:
                    case BoundaryType.West:
                    case BoundaryType.North:
                        var obcCell = (BcLevelCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, obcCell.IBBC, obcCell.JBBC);
                        for (int i = 1; i <= 8; i++)
                        {
                            fo.WriteLine("CSeries_{0}={1}", i, cell.ICSER[i]);
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 1, i, cell.SAL[i]);
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 2, i, cell.TEM[i]);
                        }
                        for (int j = 0; j < m_model.NDYE; j++)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                fo.WriteLine("Conc_{0}_{1}_{2}={3}", 3, i, j, cell.DYE[i, j]);
                            }
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 4, i, cell.SFL[i]);
                        }
                        break;
                    case BoundaryType.Flow:
                        var flowCell = (BcFlowCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, flowCell.IPS, flowCell.JPS);
                        fo.WriteLine("SeriesQ_{0}={1}", k, flowCell.IQSERQ);
                        fo.WriteLine("QSF_{0}={1}", k, flowCell.QSFACTOR);
                        fo.WriteLine("Q_{0}={1}", k, flowCell.QSSE);

                        for (int i = 1; i <= 8; i++)
                        {
                            fo.WriteLine("CSeries_{0}={1}", i, cell.ICSER[i]);
                        }
                        fo.WriteLine("Conc_{0}={1}", 1, cell.SAL[0]);
                        fo.WriteLine("Conc_{0}={1}", 2, cell.TEM[0]);
                        for (int j = 0; j < m_model.NDYE; j++)
                        {
                            fo.WriteLine("Conc_{0}_{1}={2}", 3, j + 1, cell.DYE[0, j]);
                        }
                        fo.WriteLine("Conc_{0}={1}", 4, cell.SFL[0]);
                        break;
                    case BoundaryType.WR:
                        var wrCell = (BcWRCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2} {3} {4} {5} {6}", k, wrCell.IWRU, wrCell.JWRU, wrCell.KWRU, wrCell.IWRD, wrCell.JWRD, wrCell.KWRD);
                        fo.WriteLine("SeriesQ_{0}={1}", k, wrCell.NQW_RQ);
                        break;
                    case BoundaryType.Struct:
                        var structCell = (BcStructCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2} {3} {4}", k, structCell.IQCTLU, structCell.JQCTLU, structCell.IQCTLD, structCell.JQCTLD);
                        break;
                    case BoundaryType.JetPlume:
                        var jpCell = (BcJetPlumeCell)cell;
                        fo.WriteLine("Cell_{0}={1} {2}", k, jpCell.IQJP, jpCell.JQJP);
                        break;
                }
                k++;
            }
            fo.WriteLine();
        }

        /// <summary>
        /// Also rewrites General/nBCGroups on every call, as the total count of the model's five
        /// group lists. Unlike the StreamWriter forms, it adds iForcing to the header and uses
        /// typed IniFile writes for numbers.
        /// </summary>
        public void Write_EE_Boundary(IniFile fi, string Section, int idx)
        {
            fi.WriteInteger("General", "nBCGroups", m_model.BcGroupFlow.Count
                + m_model.BcGroupJet.Count
                + m_model.BcGroupLevel.Count
                + m_model.BcGroupStruct.Count
                + m_model.BcGroupWR.Count);

            string section = string.Format("BCGroup_{0}", idx);
            fi.WriteString(section, "ID", Name);
            fi.WriteInteger(section, "BCType", (int)Type);
            fi.WriteInteger(section, "nCells", Cells.Count);
            fi.WriteInteger(section, "QMult", GetQMult());
            fi.WriteInteger(section, "iForcing", iForcing);

            int k = 1;
            foreach (var cell in Cells)
            {
                string key = string.Format("Cell_{0}", k);
                string value = string.Empty;

                // Open-boundary types match no case, so for them only the header keys are written.
                switch (Type)
                {
                    case BoundaryType.Flow:
                        var flowCell = (BcFlowCell)cell;
                        value = string.Format("{0} {1}", flowCell.IPS, flowCell.JPS);
                        fi.WriteString(section, key, value);
                        fi.WriteInteger(section, "SeriesQ_" + k, flowCell.IQSERQ);
                        fi.WriteDouble(section, "QSF_" + k, flowCell.QSFACTOR);
                        fi.WriteDouble(section, "Q_" + k, flowCell.QSSE);
                        for (int i = 1; i <= 8; i++)
                        {
                            fi.WriteInteger(section, "CSeries_" + i, cell.ICSER[i]);
                        }
                        fi.WriteDouble(section, "Conc_1", cell.SAL[0]);
                        fi.WriteDouble(section, "Conc_2", cell.TEM[0]);
                        for (int j = 0; j < m_model.NDYE; j++)
                        {
                            fi.WriteDouble(section, string.Format("Conc_3_{0}", j + 1), cell.DYE[0, j]);
                        }
                        fi.WriteDouble(section, "Conc_4", cell.SFL[0]);
                        break;
                    case BoundaryType.WR:
                        var wrCell = (BcWRCell)cell;
                        value = string.Format("{0} {1} {2} {3} {4} {5}", wrCell.IWRU, wrCell.JWRU, wrCell.KWRU, wrCell.IWRD, wrCell.JWRD, wrCell.KWRD);
                        fi.WriteString(section, key, value);
                        fi.WriteInteger(section, "SeriesQ_" + k, wrCell.NQW_RQ);
                        break;
                    case BoundaryType.Struct:
                        var structCell = (BcStructCell)cell;
                        value = string.Format("{0} {1} {2} {3}", structCell.IQCTLU, structCell.JQCTLU, structCell.IQCTLD, structCell.JQCTLD);
                        fi.WriteString(section, key, value);
                        break;
                    case BoundaryType.JetPlume:
                        var jetCell = (BcJetPlumeCell)cell;
                        value = string.Format("{0} {1}", jetCell.IQJP, jetCell.JQJP);
                        fi.WriteString(section, key, value);
                        break;
                }
                k++;
            }
        }

        public override bool Equals(object obj)
        {
            // Equality holds against another BoundaryGroup with the same ID, matching the hash
            // code, which depends on ID alone.
            BoundaryGroup item = obj as BoundaryGroup;
            if (item == null)
            {
                return false;
            }

            return ID.Equals(item.ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// Name may be null for a plain BoundaryGroup that was never named.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Open-boundary group. Its Type is East until a caller sets another side, and every
    /// concentration array has two rows.
    /// </summary>
    public class OpenBcGroup : BoundaryGroup
    {
        public int NTSCR;

        public OpenBcGroup(Model model, int idx) : base(model, idx)
        {
            // Gives at least one dye column even when the model has none, matching ResizeArrays.
            int ndye = model.NDYE > 0 ? model.NDYE : 1;

            Type = BoundaryType.East;

            SAL = new float[2];
            TEM = new float[2];
            DYE = new float[2, ndye];
            SFL = new float[2];
            SED = new float[2, model.NSED];
            SND = new float[2, model.NSND];
            TOX = new float[2, model.NTOX];
            // With water quality off, CWQ still gets one column, so that dimension is never
            // zero-width.
            CWQ = new float[2, !m_model.IsWaterQualityOn ? 1 : model.WQModule.NWQV];

            // The base constructor never sets Name, so this default always applies; for example,
            // idx 3 gives Open_3.
            if (Name == null || Name == "")
                Name = "Open_" + idx.ToString();
        }
    }

    /// <summary>
    /// Flow group with one row per array, named Flow_ plus idx by default.
    /// </summary>
    public class FlowBcGroup : BoundaryGroup
    {
        public int NQSMUL;
        public int NQSMFF;
        public int IQSERQ;

        public FlowBcGroup(Model model, int idx) : base(model, idx)
        {
            int ndye = model.NDYE > 0 ? model.NDYE : 1;

            Type = BoundaryType.Flow;

            SAL = new float[1];
            TEM = new float[1];
            DYE = new float[1, ndye];

            SFL = new float[1];
            SED = new float[1, model.NSED];
            SND = new float[1, model.NSND];
            TOX = new float[1, model.NTOX];
            CWQ = new float[1, !model.IsWaterQualityOn ? 1 : model.WQModule.NWQV];

            if (Name == null || Name == "")
                Name = "Flow_" + idx.ToString();
        }
    }

    /// <summary>
    /// Withdrawal/return group with one row per array, named WR_ plus idx by default.
    /// </summary>
    public class WithdrawalReturnBcGroup : BoundaryGroup
    {
        public double QWRE;
        public int NQW_RQ;
        public int NQWR_U;
        public int NQWR_D;
        public double BQWR_U;
        public double BQWR_D;
        public double ANG_D;

        public WithdrawalReturnBcGroup(Model model, int idx) : base(model, idx)
        {
            int ndye = model.NDYE > 0 ? model.NDYE : 1;

            Type = BoundaryType.WR;

            SAL = new float[1];
            TEM = new float[1];
            DYE = new float[1, ndye];
            SFL = new float[1];
            SED = new float[1, model.NSED];
            SND = new float[1, model.NSND];
            TOX = new float[1, model.NTOX];
            CWQ = new float[1, !model.IsWaterQualityOn ? 1 : model.WQModule.NWQV];

            if (Name == null || Name == "")
                Name = "WR_" + idx.ToString();
        }
    }

    /// <summary>
    /// Structure group. It allocates no concentration arrays, so SAL through CWQ stay null unless
    /// assigned elsewhere; ResizeArrays fills only DYE, SED, SND, TOX and, with water quality on,
    /// CWQ.
    /// </summary>
    public class StructureBcGroup : BoundaryGroup
    {
        public StructureBcGroup(Model model, int idx) : base(model, idx)
        {
            Type = BoundaryType.Struct;

            if (Name == null || Name == "")
                Name = "Struct_" + idx.ToString();
        }
    }

    /// <summary>
    /// Jet-plume group with one row per array, named Jetplume_ plus idx by default.
    /// </summary>
    public class JetPlumeBcGroup : BoundaryGroup
    {
        public JetPlumeBcGroup(Model model, int idx) : base(model, idx)
        {
            int ndye = model.NDYE > 0 ? model.NDYE : 1;

            Type = BoundaryType.JetPlume;

            SAL = new float[1];
            TEM = new float[1];
            DYE = new float[1, ndye];
            SFL = new float[1];
            SED = new float[1, model.NSED];
            SND = new float[1, model.NSND];
            TOX = new float[1, model.NTOX];
            CWQ = new float[1, !model.IsWaterQualityOn ? 1 : model.WQModule.NWQV];

            if (Name == null || Name == "")
                Name = "Jetplume_" + idx.ToString();
        }
    }
}
