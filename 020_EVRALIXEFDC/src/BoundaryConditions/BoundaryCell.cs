/*
 * Models boundary-condition entries tied to one or two cells of a model grid. A shared base holds
 * per-entry concentration arrays and two col/row slots, and five derived kinds decide what each
 * slot means. The usual path is: a constructor allocates the arrays, the set-indices methods write
 * the slots, and GetCellIndices resolves them into Grid cells and registers the object in each
 * cell's Objects. UpdateCellIndices later copies Col/Row back from the linked cells. FindBcCell,
 * GetGridCell, Address, Location and Locations read the slots for lookups and map markers. Copy
 * constructors place a duplicate of an existing entry at a chosen col,row and keep the offset
 * between its two ends.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Base for every boundary kind: it holds the concentration arrays and the two col/row slots in
    /// m_colId/m_rowId. Its virtual lookup and drawing members return null or do nothing, so a
    /// plain BoundaryCell matches no grid position and draws no marker.
    /// </summary>
    public class BoundaryCell
    {
        #region Variables

        /// <summary>
        /// Model whose Grid turns col/row slots into cells; set by the constructor and replaceable
        /// through the Model property.
        /// </summary>
        protected Model m_model;

        public int ID;
        public int Index;
        /// <summary>
        /// Read by ToString and, in BcLevelCell, by Location to pick the arrow direction.
        /// </summary>
        public BoundaryType Type;

        //group
        public BoundaryGroup Group;
        /// <summary>
        /// Stored beside Group; nothing in these classes keeps the two in step.
        /// </summary>
        public int GroupID;

        /// <summary>
        /// Grid cell resolved by GetCellIndices from slot 0 (slot 1 in BcJetPlumeCell);
        /// UpdateCellIndices reads its Col/Row back into the slot.
        /// </summary>
        public Cell CellIn;
        /// <summary>
        /// Second end, resolved only by the two-ended kinds; level and flow cells never set it.
        /// </summary>
        public Cell CellOut;

        // source
        public float[] SAL;
        /// <summary>
        /// Row count comes from the nSize passed to AllocArrays: 2 for level and flow cells, 1 for
        /// structure and withdrawal cells, the grid's KC for jet/plume cells.
        /// </summary>
        public float[] TEM;
        /// <summary>
        /// DYE has at least one column even when the model has no dyes; see AllocArrays.
        /// </summary>
        public float[,] DYE;

        //CLEAN
        public float[] SFL;

        /// <summary>
        /// Second dimension is the model's NSED, NSND and NTOX at allocation time; CWQ is created
        /// only when water quality is on and is otherwise left null.
        /// </summary>
        public float[,] SED;
        public float[,] SND;
        public float[,] TOX;
        public float[,] CWQ;

        //water age
        public float XPSQ;

        /// <summary>
        /// Fixed at ten entries; ReadFromEFDC_EE fills the first seven on the matching flow group
        /// from CSeries_1 to CSeries_7.
        /// </summary>
        public int[] ICSER = new int[10];
        #endregion

        /// <summary>
        /// Stores the model only; the arrays stay null until a subclass constructor calls
        /// AllocArrays and sets IsAllocated.
        /// </summary>
        public BoundaryCell(Model model)
        {
            m_model = model;
            IsAllocated = false;
        }

        #region Properties

        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        #endregion

        #region Arrays

        /// <summary>
        /// Creates new zero-filled arrays with nSize rows, replacing any earlier ones. Example:
        /// NDYE=0, NSED=2, nSize=2 gives DYE 2x1 and SED 2x2. Counts come from the model argument,
        /// but the CWQ width is read from m_model's WQModule.
        /// </summary>
        public void AllocArrays(Model model, int nSize)
        {
            // Keep one dye column when NDYE is zero or negative, so DYE is never zero-width.
            int nDye = model.NDYE > 0 ? model.NDYE : 1;

            SAL = new float[nSize];
            TEM = new float[nSize];
            DYE = new float[nSize, nDye];
            SFL = new float[nSize];
            SED = new float[nSize, model.NSED];
            SND = new float[nSize, model.NSND];
            TOX = new float[nSize, model.NTOX];
            if (model.IsWaterQualityOn)
            {
                CWQ = new float[nSize, m_model.WQModule.NWQV];
            }
        }

        /// <summary>
        /// Same shapes as AllocArrays, applied to the existing references through the ArrayResize
        /// helpers. CWQ gets one extra column when WQModule.IsWQ102 is set (NWQV=21 gives 22) and
        /// is not touched when water quality is off.
        /// </summary>
        public virtual void ResizeArrays(Model model, int size)
        {
            int nDye = model.NDYE > 0 ? model.NDYE : 1;

            ArrayResize.Resize1D<float>(ref SAL, size);
            ArrayResize.Resize1D<float>(ref TEM, size);
            ArrayResize.Resize1D<float>(ref SFL, size);
            ArrayResize.Resize2D<float>(ref DYE, size, nDye);
            ArrayResize.Resize2D<float>(ref SED, size, model.NSED);
            ArrayResize.Resize2D<float>(ref SND, size, model.NSND);
            ArrayResize.Resize2D<float>(ref TOX, size, model.NTOX);
            if (model.IsWaterQualityOn)
            {
                int nWQ = !model.WQModule.IsWQ102 ? m_model.WQModule.NWQV : m_model.WQModule.NWQV + 1;
                ArrayResize.Resize2D<float>(ref CWQ, size, nWQ);
            }
        }
        #endregion

        #region Grid

        /// <summary>
        /// Maps slot 0 or 1 to a grid cell; any other index returns null before the grid is
        /// touched. Each subclass overrides this with its own handling of the index.
        /// </summary>
        public virtual Cell GetGridCell(int index)
        {
            if (index < 0 || index > 1)
            {
                return null;
            }
            return m_model.Grid.Cell(m_colId[index], m_rowId[index]);
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Column and row for slot 0 and slot 1. Subclasses expose them through named read-only
        /// accessors and decide which end each slot stands for.
        /// </summary>
        protected int[] m_colId = new int[2];
        protected int[] m_rowId = new int[2];

        #endregion

        /// <summary>
        /// Null means no match; subclasses return themselves when col,row equals one of their ends.
        /// </summary>
        public virtual BoundaryCell FindBcCell(int col, int row)
        {
            return null;
        }

        /// <summary>
        /// Hook for subclasses to resolve the slots into CellIn/CellOut and register with those
        /// cells; empty here.
        /// </summary>
        public virtual void GetCellIndices()
        {

        }
        /// <summary>
        /// Hook for subclasses to copy the linked cells' Col/Row back into the slots after grid
        /// changes; empty here.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
        }

        /// <summary>
        /// Formats one slot as "col,row": slot 0 holding 12 and 4 gives "12,4". An index outside
        /// 0..1 returns an empty string instead of reading the arrays.
        /// </summary>
        public string Address(int index)
        {
            if (index < 0 || index > 1) { return string.Empty; }
            return string.Format("{0},{1}", m_colId[index], m_rowId[index]);
        }

        /// <summary>
        /// No marker for the base type; subclasses return the grid's annotation at their main
        /// position, and two-ended kinds also return both ends from Locations.
        /// </summary>
        public virtual Annotation Location(Grid grid)
        {
            return null;
        }
        public virtual Annotation[] Locations(Grid grid)
        {
            return null;
        }

        public event EventHandler MouseClicked;
        /// <summary>
        /// Raises MouseClicked with this as sender; the null check skips the call when no handler
        /// is attached.
        /// </summary>
        public virtual void OnClick()
        {
            if (MouseClicked != null)
            {
                MouseClicked(this, new EventArgs());
            }
        }

        public override string ToString()
        {
            return "Boundary cell type: " + this.Type.ToString();
        }

        /// <summary>
        /// The base constructor sets this false and each subclass constructor sets it true after
        /// AllocArrays.
        /// </summary>
        public bool IsAllocated;

    }

    /// <summary>
    /// Single-cell boundary stored in slot 0 and exposed as IBBC/JBBC; its arrays get two rows.
    /// </summary>
    public class BcLevelCell : BoundaryCell
    {
        #region Variables

        public int ISPBC;
        public int ISPR;
        public int NPFOR;

        public float TPCOORDS;

        public float[] PCB;
        public float[] PSB;

        public int[] NPSER = new int[2];

        public int NTSCR;
        #endregion 

        #region BC Level Accessors

        public int IBBC { get { return m_colId[0]; } }
        public int JBBC { get { return m_rowId[0]; } }

        #endregion

        /// <summary>
        /// Attaches MouseClick to MouseClicked so OnClick reaches it, then allocates two-row
        /// arrays. No grid cell is linked until SetCellIndices runs.
        /// </summary>
        public BcLevelCell(Model model)
            : base(model)
        {
            this.MouseClicked += new EventHandler(this.MouseClick);
            AllocArrays(model, 2);
            IsAllocated = true;
        }

        /// <summary>
        /// Copies Type, Group and NTSCR from the source cell, then places and links the copy at
        /// col,row.
        /// </summary>
        public BcLevelCell(Model model, BoundaryGroup group, BcLevelCell cell, int col, int row)
            : this(model)
        {
            this.Type = cell.Type;
            this.Group = cell.Group;
            this.NTSCR = cell.NTSCR;

            // Writes slot 0 and links to the grid cell in one step, so the copy appears in that
            // cell's Objects.
            SetCellIndices(model, col, row);
        }

        /// <summary>
        /// Matches only the single stored position.
        /// </summary>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            if (this.IBBC != col || this.JBBC != row)
            {
                return null;
            }
            return this;
        }

        /// <summary>
        /// There is one end, so the index is ignored and the slot 0 cell is returned for any value.
        /// </summary>
        public override Cell GetGridCell(int index)
        {
            return m_model.Grid.Cell(m_colId[0], m_rowId[0]);
        }

        /// <summary>
        /// Must run before the cell is linked: GetCellIndices reads the slot values this writes,
        /// and the lookup goes through m_model's grid.
        /// </summary>
        public void SetCellIndices(Model model, int col, int row)
        {
            this.m_colId[0] = col;
            this.m_rowId[0] = row;
            GetCellIndices();
        }
        public override void GetCellIndices()
        {
            // When the grid returns null for the position, CellIn stays null and nothing is
            // registered.
            this.CellIn = this.m_model.Grid.Cell(IBBC, JBBC);
            if (this.CellIn != null)
            {
                this.CellIn.Objects.Add(this);
            }
        }

        /// <summary>
        /// Pulls a changed position from the linked cell back into slot 0; without a linked cell
        /// the slot keeps its old value.
        /// </summary>
        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                m_colId[0] = CellIn.Col;
                m_rowId[0] = CellIn.Row;
            }
        }
        /// <summary>
        /// Returns the grid's annotation for the cell, with this entry as Data, the marker shown
        /// and the text hidden, or null when the grid has none.
        /// </summary>
        public override Annotation Location(Grid grid)
        {
            Annotation ann = grid.Location(IBBC, JBBC);

            if (ann != null)
            {
                ann.Data = this;
                ann.IsVisible = true;
                ann.IsMarkerVisible = true;
                ann.IsTextVisible = false;
                // Only the four compass types get an arrow; any other Type keeps the Symbol the
                // grid annotation already had.
                switch (this.Type)
                {
                    case BoundaryType.North:
                        ann.Symbol = new SymbolObject(SymbolStyle.ArrowNorth, System.Drawing.Color.Red);
                        break;
                    case BoundaryType.East:
                        ann.Symbol = new SymbolObject(SymbolStyle.ArrowEast, System.Drawing.Color.Red);
                        break;
                    case BoundaryType.West:
                        ann.Symbol = new SymbolObject(SymbolStyle.ArrowWest, System.Drawing.Color.Red);
                        break;
                    case BoundaryType.South:
                        ann.Symbol = new SymbolObject(SymbolStyle.ArrowSouth, System.Drawing.Color.Red);
                        break;
                }
            }
            return ann;
        }

        public void MouseClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows slot 0, e.g. "I=12, J=4".
        /// </summary>
        public override string ToString()
        {
            return string.Format("I={0}, J={1}", this.IBBC, this.JBBC);
        }
    }

    /// <summary>
    /// Flow source at one cell, slot 0 exposed as IPS/JPS. With QSS holding 1 and QSFACTOR at 1, a
    /// new cell starts with the full share until a copy or the file reader changes it.
    /// </summary>
    public class BcFlowCell : BoundaryCell
    {
        public float QSSE;

        public int K;

        public float[] QSS = [1f];
        public int NQSMUL;
        public int NQSMF;
        public int IQSERQ;
        public float QSFACTOR = 1f;

        public float QWidth;
        #region BC Flow Accessors

        public int IPS { get { return m_colId[0]; } }
        public int JPS { get { return m_rowId[0]; } }

        #endregion

        /// <summary>
        /// Same setup as the level cell: empty click handler attached, two-row arrays, no grid link
        /// yet.
        /// </summary>
        public BcFlowCell(Model model)
            : base(model)
        {
            this.MouseClicked += new EventHandler(this.MouseClick);
            AllocArrays(model, 2);
            IsAllocated = true;
        }

        public BcFlowCell(Model model, BoundaryGroup group, BcFlowCell cell, int col, int row)
            : this(model)
        {
            this.QSFACTOR = 1;
            // Evens out QSFACTOR over the group: each existing cell and this copy get
            // 1/(numCells+1). With 3 cells that is 0.25 for all four. An empty group leaves this
            // copy at 1.
            int numCells = group.Cells.Count;
            if (numCells > 0)
            {
                this.QSFACTOR = 1f / (numCells + 1);
                foreach (BcFlowCell fCell in group.Cells)
                {
                    fCell.QSFACTOR = this.QSFACTOR;
                }
            }

            // Type, group and flow settings come from the source cell; the position is then set
            // and linked.
            this.Type = cell.Type;
            this.Group = cell.Group;
            this.QSSE = cell.QSSE;
            this.NQSMUL = cell.NQSMUL;
            this.NQSMF = cell.NQSMF;
            this.IQSERQ = cell.IQSERQ;

            SetCellIndices(model, col, row);
        }

        /// <summary>
        /// Matches only IPS,JPS.
        /// </summary>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            if (this.IPS != col || this.JPS != row)
            {
                return null;
            }
            return this;
        }

        /// <summary>
        /// One end only, so the index is ignored.
        /// </summary>
        public override Cell GetGridCell(int index)
        {
            return m_model.Grid.Cell(m_colId[0], m_rowId[0]);
        }

        public void SetCellIndices(Model model, int col, int row)
        {
            this.m_colId[0] = col;
            this.m_rowId[0] = row;

            GetCellIndices();
        }

        public override void GetCellIndices()
        {
            this.CellIn = this.m_model.Grid.Cell(m_colId[0], m_rowId[0]);
            if (this.CellIn != null)
            {
                this.CellIn.Objects.Add(this);
            }
        }

        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                m_colId[0] = CellIn.Col;
                m_rowId[0] = CellIn.Row;
            }
        }

        /// <summary>
        /// Fills the flow group in model.BcGroupFlow whose ID matches, not this instance's own
        /// fields. A key missing from the dictionary makes the indexer throw, and a value that
        /// fails to parse becomes 0 or false through TryParse.
        /// </summary>
        public void ReadFromEFDC_EE(Model model, Dictionary<string, string> dic, int ID, IniFile fi)
        {
            // Look up flow group based on cell ID

            for (int i = 0; i < model.BcGroupFlow.Count; i++)
            {
                if (ID == model.BcGroupFlow[i].ID)
                {
                    bool.TryParse(dic["bMLOnly"], out model.BcGroupFlow[i].MLOnly);
                    // MLOnly from the file is kept only when noncohesive transport is on;
                    // otherwise it is forced false.
                    if (!model.IsNoncohesiveOn)
                    {
                        model.BcGroupFlow[i].MLOnly = false;
                    }

                    int tmp;
                    // QMult is parsed as an integer and cast to BoundaryFlowMultiplier; an
                    // unparsable value gives 0.
                    int.TryParse(dic["QMult"], out tmp);
                    model.BcGroupFlow[i].FlowMultiplier = (BoundaryFlowMultiplier)tmp;

                    for (int j = 0; j < 7; j++)
                    {
                        int.TryParse(dic[string.Format("CSeries_{0}", j + 1)], out model.BcGroupFlow[i].ICSER[j]);
                    }

                    // Concentration keys are numbered from 1: the post-increments make SAL read
                    // Conc_1 and TEM read Conc_2, leaving iConc at 3.
                    int iConc = 1;
                    float.TryParse(dic["Conc_" + iConc++], out model.BcGroupFlow[i].SAL[0]);
                    float.TryParse(dic["Conc_" + iConc++], out model.BcGroupFlow[i].TEM[0]);

                    for (int ii = 0; ii < model.NDYE; ii++)
                    {
                        float.TryParse(dic["Conc_" + string.Format("{0}_{1}", iConc + 1, ii + 1)], out model.BcGroupFlow[i].DYE[0, ii]);
                        iConc++;
                    }
                    float.TryParse(dic["Conc_" + iConc++], out model.BcGroupFlow[i].SFL[0]);
                    // Each species loop writes row 0 of the group's array, one column per species,
                    // advancing the running key number by one per entry.
                    for (int ii = 0; ii < model.NTOX; ii++)
                    {
                        float.TryParse(dic["Conc_" + (iConc + 1)], out model.BcGroupFlow[i].TOX[0, ii]);
                        iConc++;
                    }
                    for (int ii = 0; ii < model.NSED; ii++)
                    {
                        float.TryParse(dic["Conc_" + (iConc + 1).ToString()], out model.BcGroupFlow[i].SED[0, ii]);
                        iConc++;
                    }
                    for (int ii = 0; ii < model.NSND; ii++)
                    {
                        float.TryParse(dic["Conc_" + (iConc + 1)], out model.BcGroupFlow[i].SND[0, ii]);
                        iConc++;
                    }
                    for (int ii = 0; ii < model.WQModule.NWQV; ii++)
                    {
                        float.TryParse(dic["Conc_" + (iConc + 1)], out model.BcGroupFlow[i].CWQ[0, ii]);
                        iConc++;
                    }

                    // Per-cell values use a fresh 1-based counter over the group's Cells in list
                    // order: the first cell reads SeriesQ_1, Q_1 and QSF_1. These replace any
                    // QSFACTOR set by the copy constructor.
                    iConc = 0;
                    foreach (BcFlowCell cell in model.BcGroupFlow[i].Cells)
                    {
                        iConc++;

                        int.TryParse(dic["SeriesQ_" + iConc], out cell.IQSERQ);
                        float.TryParse(dic["Q_" + iConc], out cell.QSSE);
                        float.TryParse(dic["QSF_" + iConc], out cell.QSFACTOR);
                    }
                }
            }
        }

        /// <summary>
        /// Yellow filled triangle at IPS,JPS. The class has no Locations override, so the base null
        /// is returned for the multi-marker call.
        /// </summary>
        public override Annotation Location(Grid grid)
        {
            Annotation ann = grid.Location(IPS, JPS);

            if (ann != null)
            {
                ann.Symbol = new SymbolObject(SymbolStyle.TriangleFilled, System.Drawing.Color.Yellow);
                ann.Data = this;
                ann.IsVisible = true;
                ann.IsMarkerVisible = true;
                ann.IsTextVisible = false;
            }

            return ann;
        }

        public void MouseClick(object sender, EventArgs e)
        {
        }

        public override string ToString()
        {
            return "Flow boundary type: " + this.Type.ToString();
        }
    }
    /// <summary>
    /// Hydraulic structure between an upstream end in slot 0 (IQCTLU/JQCTLU) and a downstream end
    /// in slot 1 (IQCTLD/JQCTLD); its arrays have one row.
    /// </summary>
    public class BcStructCell : BoundaryCell
    {
        public EFDC_DataSeries Primary;
        /// <summary>
        /// Stays -1 until a constructor supplies an id or copies one from a source cell.
        /// </summary>
        public int PrimaryId = -1;
        public float BQCLCE;
        public int NQCMINS;
        public int NQCTYP;
        public int NQCTLQ;
        public float HS_FACTOR = 1;
        public int NQCMUL = 1;
        public int IUSGRP;
        public int MMASKS;
        public int QTCLGRP;

        public float HQCTLU;
        public float HQCTLD;
        public float QCTLMU;
        public float OFF_U;
        public float OFF_D;
        public float TRANSIT;

        public HydraulicStructure Structure;
        public ControlStructure Control;

        #region BC Struct Accessors

        /// <summary>
        /// Negative slot values read as 0 through these accessors, so FindBcCell, Location and
        /// GetGridCell see 0 while GetCellIndices still resolves the raw value. Example: m_colId[1]
        /// = -1 makes IQCTLD return 0.
        /// </summary>
        public int IQCTLU { get { return m_colId[0] < 0 ? 0 : m_colId[0]; } }
        public int JQCTLU { get { return m_rowId[0] < 0 ? 0 : m_rowId[0]; } }

        public int IQCTLD { get { return m_colId[1] < 0 ? 0 : m_colId[1]; } }
        public int JQCTLD { get { return m_rowId[1] < 0 ? 0 : m_rowId[1]; } }

        #endregion

        /// <summary>
        /// Allocates one-row arrays plus a default Structure built with 0 and a new Control; the
        /// other constructors replace or reassign both.
        /// </summary>
        public BcStructCell(Model model)
            : base(model)
        {
            AllocArrays(model, 1);

            this.Structure = new HydraulicStructure(0);
            this.Control = new ControlStructure();

            IsAllocated = true;
        }

        /// <summary>
        /// Writes both slots before a single GetCellIndices call, so CellIn and CellOut resolve
        /// together. Structure is then rebuilt with the given id.
        /// </summary>
        public BcStructCell(Model model, BoundaryGroup group, int id, int iqctlu, int jqctlu, int iqctld, int jqctld)
            : this(model)
        {
            PrimaryId = id;
            this.Group = group;
            this.Type = BoundaryType.Struct;

            SetUpstreamCellIndices(model, iqctlu, jqctlu);
            SetDownstreamCellIndices(model, iqctld, jqctld);
            GetCellIndices();

            Structure = new HydraulicStructure(id);
            Control = new ControlStructure();
        }

        /// <summary>
        /// Set new cell location 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="group"></param>
        /// <param name="cell"></param>
        /// <param name="col"></param>
        /// <param name="row"></param>
        public BcStructCell(Model model, BoundaryGroup group, BcStructCell cell, int col, int row)
            : this(model)
        {
            // Type and Group come from the source cell.
            this.Type = cell.Type;
            this.Group = cell.Group;

            #region Set new location

            int iqctlu, jqctlu, iqctld, jqctld;
            // Chooses which end the target col,row becomes while keeping the source's offset
            // between ends. The test passes when either coordinate of the source's downstream end
            // is one away from the target. Example: source upstream (5,7), downstream (6,7),
            // target (7,20): IQCTLD 6 equals 7-1, so downstream becomes (7,20) and upstream
            // (6,20). Target (10,3) matches nothing, so upstream becomes (10,3) and downstream
            // (11,3).
            if (cell.IQCTLD == col - 1 || cell.IQCTLD == col + 1 ||
                cell.JQCTLD == row - 1 || cell.JQCTLD == row + 1)
            {
                iqctld = col;
                jqctld = row;

                iqctlu = col + (cell.IQCTLU - cell.IQCTLD);
                jqctlu = row + (cell.JQCTLU - cell.JQCTLD);
            }
            else
            {
                iqctlu = col;
                jqctlu = row;

                iqctld = col + (cell.IQCTLD - cell.IQCTLU);
                jqctld = row + (cell.JQCTLD - cell.JQCTLU);
            }

            #endregion

            // The id, series link, control settings, Structure and Control are taken unchanged
            // from the source cell.
            PrimaryId = cell.PrimaryId;
            this.Primary = cell.Primary;

            this.BQCLCE = cell.BQCLCE;
            this.NQCMINS = cell.NQCMINS;
            this.NQCTYP = cell.NQCTYP;
            this.NQCTLQ = cell.NQCTLQ;
            this.NQCMUL = cell.NQCMUL;

            this.HQCTLU = cell.HQCTLU;
            this.HQCTLD = cell.HQCTLD;
            this.QCTLMU = cell.QCTLMU;
            this.QTCLGRP = cell.QTCLGRP;
            this.OFF_U = cell.OFF_U;
            this.OFF_D = cell.OFF_D;

            this.Structure = cell.Structure;
            this.Control = cell.Control;

            // Slots are written first, then GetCellIndices links both ends and registers this in
            // each grid cell's Objects.
            SetUpstreamCellIndices(model, iqctlu, jqctlu);
            SetDownstreamCellIndices(model, iqctld, jqctld);
            GetCellIndices();
        }

        /// <summary>
        /// Writes slot 0 only. GetCellIndices must follow for CellIn/CellOut to match, as
        /// SetCellIndices does.
        /// </summary>
        public void SetUpstreamCellIndices(Model model, int col, int row)
        {
            m_colId[0] = col;
            m_rowId[0] = row;
        }
        /// <summary>
        /// Writes slot 1 only; the same follow-up rule applies.
        /// </summary>
        public void SetDownstreamCellIndices(Model model, int col, int row)
        {
            m_colId[1] = col;
            m_rowId[1] = row;
        }

        public void SetCellIndices(Model model, int colU, int rowU, int colD, int rowD)
        {
            SetUpstreamCellIndices(model, colU, rowU);
            SetDownstreamCellIndices(model, colD, rowD);
            GetCellIndices();
        }
        /// <summary>
        /// Uses the raw slots, not the clamped accessors. Each end is linked and registered only
        /// when the grid returns a cell, so one end can be linked while the other is null.
        /// </summary>
        public override void GetCellIndices()
        {
            this.CellIn = this.m_model.Grid.Cell(m_colId[0], m_rowId[0]);
            if (this.CellIn != null)
            {
                this.CellIn.Objects.Add(this);
            }

            this.CellOut = this.m_model.Grid.Cell(m_colId[1], m_rowId[1]);
            if (this.CellOut != null)
            {
                this.CellOut.Objects.Add(this);
            }
        }

        /// <summary>
        /// Copies Col/Row from whichever ends are linked back into slots 0 and 1.
        /// </summary>
        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                m_colId[0] = CellIn.Col;
                m_rowId[0] = CellIn.Row;
            }

            if (CellOut != null)
            {
                m_colId[1] = CellOut.Col;
                m_rowId[1] = CellOut.Row;
            }
        }

        /// <summary>
        /// Matches when col,row equals either end, compared through the clamped accessors.
        /// </summary>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            if (this.IQCTLU != col || this.JQCTLU != row)
            {
                if (this.IQCTLD != col || this.JQCTLD != row)
                {
                    return null;
                }
            }
            return this;
        }

        /// <summary>
        /// Index 0 gives the upstream cell; every other index, negatives included, gives the
        /// downstream cell.
        /// </summary>
        public override Cell GetGridCell(int index)
        {
            if (index == 0)
            {
                return m_model.Grid.Cell(IQCTLU, JQCTLU);
            }
            else
            {
                return m_model.Grid.Cell(IQCTLD, JQCTLD);
            }
        }

        /// <summary>
        /// One marker at the upstream end only.
        /// </summary>
        public override Annotation Location(Grid grid)
        {
            Annotation ann = grid.Location(IQCTLU, JQCTLU);
            if (ann != null)
            {
                ann.Symbol = new SymbolObject(SymbolStyle.DiamondFilled, System.Drawing.Color.Green);
                ann.Data = this;
                ann.IsVisible = true;
                ann.IsMarkerVisible = true;
                ann.IsTextVisible = false;
            }
            return ann;
        }

        /// <summary>
        /// Returns the upstream end (filled diamond) and then the downstream end (hollow diamond),
        /// setting only Symbol and Data. The visibility flags that Location sets are left as the
        /// grid supplied them.
        /// </summary>
        public override Annotation[] Locations(Grid grid)
        {
            Annotation[] anns = new Annotation[2];
            anns[0] = grid.Location(IQCTLU, JQCTLU);
            anns[0].Symbol = new SymbolObject(SymbolStyle.DiamondFilled, System.Drawing.Color.Green);
            anns[0].Data = this;

            anns[1] = grid.Location(IQCTLD, JQCTLD);
            anns[1].Symbol = new SymbolObject(SymbolStyle.Diamond, System.Drawing.Color.Green);
            anns[1].Data = this;

            return anns;
        }
    }
    /// <summary>
    /// Two-ended boundary with slot 0 exposed as IWRU/JWRU and slot 1 as IWRD/JWRD; KWRU and KWRD
    /// are stored per end by the full constructor.
    /// </summary>
    public class BcWRCell : BoundaryCell   // Withdrawal/Return boundary
    {
        public int KWRU;
        public int KWRD;
        public float QWRE;
        public int NQW_RQ;
        public WithdrawalCellMomentumOptions NQWR_U;
        public ReturnCellMomentumOptions NQWR_D;
        public float BQWR_U;
        public float BQWR_D;
        public float ANG_D;

        public ControlStructure Control;

        /// <summary>
        /// Unlike the structure accessors, these return the raw slot values, negatives included.
        /// </summary>
        public int IWRU { get { return m_colId[0]; } }
        public int JWRU { get { return m_rowId[0]; } }
        public int IWRD { get { return m_colId[1]; } }
        public int JWRD { get { return m_rowId[1]; } }
       
        /// <summary>
        /// One-row arrays and a fresh Control; the grid is not linked until a constructor or
        /// SetCellIndices calls GetCellIndices.
        /// </summary>
        public BcWRCell(Model model) : base(model)
        {          
            this.Control = new ControlStructure();
            AllocArrays(model, 1);
            IsAllocated = true;
        }

        /// <summary>
        /// Sets the id, group, WR type and both K values, then writes both slots before one
        /// GetCellIndices call so both ends link together.
        /// </summary>
        public BcWRCell(Model model, BoundaryGroup group, int id, int iwru, int jwru, int kwru, int iwrd, int jwrd, int kwrd) : this(model)
        {
            this.ID = id;
            this.Group = group;
            this.Type = BoundaryType.WR;
            this.KWRU = kwru;
            this.KWRD = kwrd;
            this.Control = new ControlStructure();

            SetUpstreamCellIndices(model, iwru, jwru);
            SetDownstreamCellIndices(model, iwrd, jwrd);
            GetCellIndices();
        }

        public BcWRCell(Model model, BoundaryGroup group, BcWRCell cell, int col, int row) : this(model)
        {       
            this.Type = cell.Type;
            this.Group = cell.Group;                     
            // As in the structure copy, the first branch puts the clicked cell downstream with the
            // upstream cell at its original offset; the second puts the clicked cell upstream.
            if (cell.IWRD == col - 1 || cell.IWRD == col + 1 ||
                cell.JWRD == row - 1 || cell.JWRD == row + 1)
            {
                SetUpstreamCellIndices(model, col + (cell.IWRU - cell.IWRD), row + (cell.JWRU - cell.JWRD));
                SetDownstreamCellIndices(model, col, row);
            }
            else
            {
                SetUpstreamCellIndices(model, col, row);
                SetDownstreamCellIndices(model, col + (cell.IWRD - cell.IWRU), row + (cell.JWRD - cell.JWRU));
            }

            // Flow and momentum settings and Control come from the source cell; the slots set
            // above are linked by the GetCellIndices call that follows.
            this.QWRE = cell.QWRE;
            this.NQW_RQ = cell.NQW_RQ;
            this.NQWR_U = cell.NQWR_U;
            this.NQWR_D = cell.NQWR_D;
            this.BQWR_U = cell.BQWR_U;
            this.BQWR_D = cell.BQWR_D;
            this.ANG_D = cell.ANG_D;
            this.Control = cell.Control;
            GetCellIndices();
        }

        /// <summary>
        /// Writes slot 0 only; GetCellIndices must follow to refresh CellIn.
        /// </summary>
        public void SetUpstreamCellIndices(Model model, int col, int row)
        {
            m_colId[0] = col;
            m_rowId[0] = row;
        }

        /// <summary>
        /// Writes slot 1 only; GetCellIndices must follow to refresh CellOut.
        /// </summary>
        public void SetDownstreamCellIndices(Model model, int col, int row)
        {
            m_colId[1] = col;
            m_rowId[1] = row;
        }

        public void SetCellIndices(Model model, int colU, int rowU, int colD, int rowD)
        {
            SetUpstreamCellIndices(model, colU, rowU);
            SetDownstreamCellIndices(model, colD, rowD);
            GetCellIndices();
        }

        /// <summary>
        /// Each end is linked and registered only when the grid returns a cell for it.
        /// </summary>
        public override void GetCellIndices()
        {
            this.CellIn = this.m_model.Grid.Cell(m_colId[0], m_rowId[0]);
            if (this.CellIn != null)
            {
                this.CellIn.Objects.Add(this);
            }

            this.CellOut = this.m_model.Grid.Cell(m_colId[1], m_rowId[1]);
            if (this.CellOut != null)
            {
                this.CellOut.Objects.Add(this);
            }
        }

        /// <summary>
        /// Copies Col/Row from whichever ends are linked back into slots 0 and 1.
        /// </summary>
        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                m_colId[0] = CellIn.Col;
                m_rowId[0] = CellIn.Row;
            }

            if (CellOut != null)
            {
                m_colId[1] = CellOut.Col;
                m_rowId[1] = CellOut.Row;
            }
        }

        /// <summary>
        /// Matches when col,row equals either end.
        /// </summary>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            if (IWRU != col || JWRU != row)
            {
                if (IWRD != col || JWRD != row)
                {
                    return null;
                }
            }

            return this;
        }

        /// <summary>
        /// Index 0 gives the IWRU end; every other index gives the IWRD end.
        /// </summary>
        public override Cell GetGridCell(int index)
        {
            if (index == 0)
            {
                return m_model.Grid.Cell(IWRU, JWRU);
            }
            else
            {
                return m_model.Grid.Cell(IWRD, JWRD);
            }
        }

        /// <summary>
        /// Blue filled square at the IWRU end.
        /// </summary>
        public override Annotation Location(Grid grid)
        {
            Annotation ann = grid.Location(IWRU, JWRU);
            if (ann != null)
            {
                ann.Symbol = new SymbolObject(SymbolStyle.SquareFilled, System.Drawing.Color.Blue);
                ann.Data = this;
                ann.IsVisible = true;
                ann.IsMarkerVisible = true;
                ann.IsTextVisible = false;
            }
            return ann;
        }

        /// <summary>
        /// IWRU end filled, IWRD end hollow; only Symbol and Data are set, not the visibility
        /// flags.
        /// </summary>
        public override Annotation[] Locations(Grid grid)
        {
            Annotation[] anns = new Annotation[2];
            anns[0] = grid.Location(this.IWRU, this.JWRU);
            anns[0].Symbol = new SymbolObject(SymbolStyle.SquareFilled, System.Drawing.Color.Blue);
            anns[0].Data = this;
            anns[1] = grid.Location(this.IWRD, this.JWRD);
            anns[1].Symbol = new SymbolObject(SymbolStyle.Square, System.Drawing.Color.Blue);
            anns[1].Data = this;

            return anns;
        }
    }
    /// <summary>
    /// Two-ended boundary whose slots are reversed compared with the other kinds. Slot 0 holds the
    /// IQJP/JQJP end, written by SetDownstreamCellIndices, and slot 1 holds the IUPJP/JUPJP end,
    /// written by SetUpstreamCellIndices. CellIn follows slot 1 and CellOut follows slot 0.
    /// </summary>
    public class BcJetPlumeCell : BoundaryCell
    {
        public EFDC_DataSeries Primary;
        public EFDC_DataSeries Secondary;
        public int PrimaryId = -1;
        public int SecondaryId = -1;

        public int KQJP;
        public int KUPJP;
        public int ICAL;
        public int NPORT;
        public float XJET;
        public float YJET;
        public float ZJET;
        public float PHJET;
        public float THJET;
        public float DJET;
        public float CFRD;
        public float DJPER;
        /// <summary>
        /// Start at 20 and 150; the copy constructor overwrites both from the source.
        /// </summary>
        public int NJEL = 20;
        public int NJPMX = 150;
        public int ISENT;
        public int ISTJP;
        public int NUDJP;
        public int IOUTJP;
        public int NZPRJP;
        public int ISDJP;
        public float QQJP;
        public int NQSERJP;
        public int NQWRSERJP;

        public int writeLogFile;
        public float logFormat;
        public float QConst;

        #region JP Cell Accessors

        public int IQJP { get { return m_colId[0]; } }
        public int JQJP { get { return m_rowId[0]; } }
        public int IUPJP { get { return m_colId[1]; } }
        public int JUPJP { get { return m_rowId[1]; } }

        #endregion

        /// <summary>
        /// Allocates one array row per entry of the grid's KC, so model.Grid must exist before
        /// construction.
        /// </summary>
        public BcJetPlumeCell(Model model)
            : base(model)
        {
            AllocArrays(model, model.Grid.KC);
            IsAllocated = true;
        }

        public BcJetPlumeCell(Model model, BoundaryGroup group, BcJetPlumeCell cell, int col, int row)
            : this(model)
        {
            this.Type = cell.Type;
            this.Group = cell.Group;

            // The branch roles are the reverse of the structure and withdrawal copies. If either
            // coordinate of the source's upstream end is one away from the target, the target
            // becomes upstream and the IQJP end keeps the source offset. Example: source IUPJP
            // (4,9), IQJP (5,9), target (5,2): 4 equals 5-1, so upstream is (5,2) and IQJP is
            // (6,2). Otherwise the target becomes the IQJP end.
            if (cell.IUPJP == col - 1 || cell.IUPJP == col + 1 ||
                cell.JUPJP == row - 1 || cell.JUPJP == row + 1)
            {
                SetUpstreamCellIndices(model, col, row);
                SetDownstreamCellIndices(model, col + (cell.IQJP - cell.IUPJP), row + (cell.JQJP - cell.JUPJP));
            }
            else
            {
                SetUpstreamCellIndices(model, col + (cell.IUPJP - cell.IQJP), row + (cell.JUPJP - cell.JQJP));
                SetDownstreamCellIndices(model, col, row);
            }

            // Series ids and links and every jet setting are copied from the source; linking waits
            // until all of them are set.
            PrimaryId = cell.PrimaryId;
            SecondaryId = cell.SecondaryId;
            this.Primary = cell.Primary;
            this.Secondary = cell.Secondary;
            this.ICAL = cell.ICAL;
            this.KQJP = cell.KQJP;
            this.NPORT = cell.NPORT;
            this.XJET = cell.XJET;
            this.YJET = cell.YJET;
            this.ZJET = cell.ZJET;
            this.PHJET = cell.PHJET;
            this.THJET = cell.THJET;
            this.DJET = cell.DJET;
            this.CFRD = cell.CFRD;
            this.DJPER = cell.DJPER;
            this.NJEL = cell.NJEL;
            this.NJPMX = cell.NJPMX;
            this.ISENT = cell.ISENT;
            this.ISTJP = cell.ISTJP;
            this.NUDJP = cell.NUDJP;
            this.IOUTJP = cell.IOUTJP;
            this.NZPRJP = cell.NZPRJP;
            this.ISDJP = cell.ISDJP;
            this.KUPJP = cell.KUPJP;
            this.QQJP = cell.QQJP;
            this.NQSERJP = cell.NQSERJP;
            this.NQWRSERJP = cell.NQWRSERJP;
            this.writeLogFile = cell.writeLogFile;
            this.logFormat = cell.logFormat;

            GetCellIndices();
        }

        /// <summary>
        /// Writes slot 1, which the IUPJP/JUPJP accessors and CellIn read.
        /// </summary>
        public void SetUpstreamCellIndices(Model model, int col, int row)
        {
            m_colId[1] = col;
            m_rowId[1] = row;
        }

        /// <summary>
        /// Writes slot 0, which the IQJP/JQJP accessors and CellOut read.
        /// </summary>
        public void SetDownstreamCellIndices(Model model, int col, int row)
        {
            m_colId[0] = col;
            m_rowId[0] = row;
        }

        public void SetCellIndices(Model model, int colU, int rowU, int colD, int rowD)
        {
            SetUpstreamCellIndices(model, colU, rowU);
            SetDownstreamCellIndices(model, colD, rowD);
            GetCellIndices();
        }

        /// <summary>
        /// CellIn is resolved from slot 1 and CellOut from slot 0; each is registered only when the
        /// grid returns a cell.
        /// </summary>
        public override void GetCellIndices()
        {
            this.CellIn = this.m_model.Grid.Cell(m_colId[1], m_rowId[1]);
            if (this.CellIn != null)
            {
                this.CellIn.Objects.Add(this);
            }

            this.CellOut = this.m_model.Grid.Cell(m_colId[0], m_rowId[0]);
            if (this.CellOut != null)
            {
                this.CellOut.Objects.Add(this);
            }
        }

        /// <summary>
        /// Keeps the reversed mapping: CellIn refreshes slot 1 and CellOut refreshes slot 0.
        /// </summary>
        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                m_colId[1] = CellIn.Col;
                m_rowId[1] = CellIn.Row;
            }

            if (CellOut != null)
            {
                m_colId[0] = CellOut.Col;
                m_rowId[0] = CellOut.Row;
            }
        }

        public override BoundaryCell FindBcCell(int col, int row)
        {
            if (IQJP != col || JQJP != row)
            {
                if (IUPJP != col || JUPJP != row)
                {
                    return null;
                }
            }
            return this;
        }

        /// <summary>
        /// Index 0 gives the IQJP end and every other index the upstream end, which is the reverse
        /// of the base class, where slot 0 is read for index 0.
        /// </summary>
        public override Cell GetGridCell(int index)
        {
            if (index == 0)
            {
                return m_model.Grid.Cell(IQJP, JQJP);
            }
            else
            {
                return m_model.Grid.Cell(IUPJP, JUPJP);
            }
        }

        /// <summary>
        /// Single cyan filled triangle at the IQJP end.
        /// </summary>
        public override Annotation Location(Grid grid)
        {
            Annotation ann = grid.Location(IQJP, JQJP);
            if (ann != null)
            {
                ann.Symbol = new SymbolObject(SymbolStyle.TriangleFilled, System.Drawing.Color.Cyan);
                ann.Data = this;
                ann.IsVisible = true;
                ann.IsMarkerVisible = true;
                ann.IsTextVisible = false;
            }
            return ann;
        }

        /// <summary>
        /// Upstream end first (filled) and IQJP end second (hollow); only Symbol and Data are set.
        /// </summary>
        public override Annotation[] Locations(Grid grid)
        {
            Annotation[] anns = new Annotation[2];
            anns[0] = grid.Location(IUPJP, JUPJP);
            anns[0].Symbol = new SymbolObject(SymbolStyle.TriangleFilled, System.Drawing.Color.Cyan);
            anns[0].Data = this;

            anns[1] = grid.Location(IQJP, JQJP);
            anns[1].Symbol = new SymbolObject(SymbolStyle.Triangle, System.Drawing.Color.Cyan);
            anns[1].Data = this;

            return anns;
        }
    }
}
