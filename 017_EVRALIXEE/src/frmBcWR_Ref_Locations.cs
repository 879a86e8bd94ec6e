using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using WRControlType = EVRALIX.EFDC.BoundaryConditions.WRControlType;

namespace EVRALIX.EE
{
  public class frmBcWR_Ref_Locations : frmBase
  {
    #region Private variables
    protected EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup grpDownstreamCell;
    protected Form m_parent;
    protected Model m_model;
    protected WithdrawalReturnBcGroup m_group;
    protected BcWRPair m_cell;
    protected int m_idxCell;
    /// <summary>
    /// Chooses whether the downstream cell takes part: only WRControlType.Difference uses it.
    /// </summary>
    protected WRControlType m_controlType;
    /// <summary>
    /// Built in InitFeedback; stays null until then, which RefreshReferenceWarning guards against.
    /// </summary>
    private CellValidationFeedback m_feedback;
    private CellFields m_usFields;
    private CellFields m_dsFields;

    /// <summary>
    /// Bundles the six boxes of one side, so one set of lookup and validation methods serves both
    /// the upstream and the downstream cell.
    /// </summary>
    private class CellFields
    {
      public TextBox L;
      public TextBox Col;
      public TextBox Row;
      public TextBox WSEL;
      public TextBox Depth;
      public TextBox Bottom;
    }
		#endregion

		private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox grbCTL_Location;
    private System.Windows.Forms.GroupBox grbDnstream;
    private System.Windows.Forms.TextBox txtDsWSEL;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.TextBox txtDsRow;
    private System.Windows.Forms.TextBox txtDsIdx;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.TextBox txtDsCol;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.TextBox txtDsDepth;
    private System.Windows.Forms.TextBox txtDsBottom;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.GroupBox grpUpstream;
    private System.Windows.Forms.TextBox txtUsWSEL;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtUsIdx;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox txtUsRow;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox txtUsCol;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox txtUsDepth;
    private System.Windows.Forms.TextBox txtUsBottom;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ErrorProvider errorProvider1;

		#region Public
    public Model Model { get { return m_model; } set { m_model = value; } }
    public WithdrawalReturnBcGroup Group { get { return m_group; } set { m_group = value; } }
    public BcWRPair BcCell { get { return m_cell; } set { m_cell = value; } }

    private bool UsesDownstream
    {
      get { return m_controlType == WRControlType.Difference; }
    }

    /// <summary>
    /// Leaves the model and group unset, so BindData must run before any cell box is edited,
    /// because the validators read m_model.Grid.
    /// </summary>
    public frmBcWR_Ref_Locations()	{
			InitializeComponent();
			Common.Graphics.Icons.ApplyDialogIcon(this);
      InitFeedback();
		}
		/// <summary>
		/// InitFeedback has to run before BindData, which fills the boxes through m_usFields,
		/// m_dsFields and m_feedback.
		/// </summary>
		public frmBcWR_Ref_Locations(Form parent, Model model, WithdrawalReturnBcGroup group, BcWRPair cell, WRControlType controlType)
		{
			InitializeComponent();
			Common.Graphics.Icons.ApplyDialogIcon(this);
      InitFeedback();
			m_parent = parent;
			BindData(model, group, cell, controlType);
		}

    private void InitFeedback()
    {
      m_feedback = new CellValidationFeedback(this, errorProvider1, components);
      m_usFields = new CellFields { L = txtUsIdx, Col = txtUsCol, Row = txtUsRow, WSEL = txtUsWSEL, Depth = txtUsDepth, Bottom = txtUsBottom };
      m_dsFields = new CellFields { L = txtDsIdx, Col = txtDsCol, Row = txtDsRow, WSEL = txtDsWSEL, Depth = txtDsDepth, Bottom = txtDsBottom };
    }

    public void BindData(Model model, WithdrawalReturnBcGroup group, BcWRPair cell, WRControlType controlType)
		{
      m_model = model;
      m_group = group;
      m_cell = cell;
      m_controlType = controlType;

      // Only column and row are copied here; when the grid has a cell there, PopulateCellFields
      // rewrites them and fills L and the derived boxes.
      var refCell = m_group.Options.TimeControl.ReferenceCell;
      txtUsRow.Text = refCell.UpstreamRow.ToString();
      txtUsCol.Text = refCell.UpstreamColumn.ToString();
      ShowReferenceCell(m_usFields, m_model.Grid.Cell(refCell.UpstreamColumn, refCell.UpstreamRow));

      txtDsRow.Text = refCell.DownstreamRow.ToString();
      txtDsCol.Text = refCell.DownstreamColumn.ToString();
      ShowReferenceCell(m_dsFields, m_model.Grid.Cell(refCell.DownstreamColumn, refCell.DownstreamRow));

      RefreshReferenceWarning();
		}

    /// <summary>
    /// A null cell clears only the derived boxes, so the stored coordinates stay visible for the
    /// user to correct.
    /// </summary>
    private void ShowReferenceCell(CellFields fields, Cell cell)
    {
      if (cell != null)
      {
        PopulateCellFields(fields, cell);
      }
      else
      {
        ClearCellFields(fields);
      }
    }

		/// <summary>
		/// Returns early when no group is bound, and then nothing is written.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
      if (m_group == null)
        return;

      var usesDownstream = UsesDownstream;

      // &= evaluates both sides, so the upstream and downstream boxes both get their error marks
      // in one click.
      var isValid = IsRefCellValid(m_usFields);
      if (usesDownstream)
      {
        isValid &= IsRefCellValid(m_dsFields);
      }

      if (isValid == false)
      {
        // btnOK carries DialogResult.OK, so resetting the result to None keeps the dialog open
        // while a cell is invalid.
        DialogResult = DialogResult.None;
        return;
      }

      var refCell = m_group.Options.TimeControl.ReferenceCell;
      refCell.SetUpstreamCoords(Parse.ParseInt(txtUsCol.Text, 0), Parse.ParseInt(txtUsRow.Text, 0));
      if (usesDownstream)
      {
        refCell.SetDownstreamCoords(Parse.ParseInt(txtDsCol.Text, 0), Parse.ParseInt(txtDsRow.Text, 0));
      }
      else
      {
        // Without Difference control the downstream coordinates are stored as 0,0, whatever the
        // boxes hold.
        refCell.SetDownstreamCoords(0, 0);
      }
    }

    /// <summary>
    /// Runs the column and row checks so they set their marks and refill the boxes, then looks the
    /// cell up again; the result is true only if the grid has a cell at the typed column and row.
    /// </summary>
    private bool IsRefCellValid(CellFields fields)
    {
      ValidateCellColumn(fields);
      ValidateCellRow(fields);
      RefreshReferenceWarning();

      var c = m_model.Grid.Cell(Parse.ParseInt(fields.Col.Text, 0), Parse.ParseInt(fields.Row.Text, 0));
      return c != null;
    }

    private void PopulateCellFields(CellFields fields, Cell cell)
    {
      // L is shown one-based: a cell with ID 0 displays "1", and ValidateCellIndex subtracts 1
      // again.
      fields.L.Text = (cell.ID + 1).ToString();
      fields.Col.Text = cell.Col.ToString();
      fields.Row.Text = cell.Row.ToString();
      // Water surface is bottom plus depth: BELV 10.25 and Depth 1.5 give "11.750".
      fields.WSEL.Text = string.Format("{0:F3}", (cell.BELV + cell.Depth));
      fields.Depth.Text = cell.Depth.ToString("F3");
      fields.Bottom.Text = cell.BELV.ToString("F3");
      m_feedback.Clear(fields.L, fields.Col, fields.Row);
    }

    private void ClearCellFields(CellFields fields)
    {
      fields.WSEL.Text = "";
      fields.Depth.Text = "";
      fields.Bottom.Text = "";
    }

    private void ValidateCellIndex(CellFields fields)
    {
      m_feedback.SetError(fields.L, "");
      int iIndex;
      // L must be at least 1 and L-1 at most LC: with LC = 100, L = 101 passes and L = 102 fails;
      // a passing L can still hit a null cell below.
      if (!int.TryParse(fields.L.Text, out iIndex) || iIndex <= 0 || iIndex - 1 > m_model.Grid.LC)
      {
        m_feedback.SetError(fields.L, "L is invalid");
        ClearCellFields(fields);
        return;
      }

      var c = m_model.Grid.Cell(iIndex - 1);
      if (c == null)
      {
        m_feedback.SetError(fields.L, Constants.CellNotValid);
        ClearCellFields(fields);
        return;
      }
      PopulateCellFields(fields, c);
    }

    private void ValidateCellColumn(CellFields fields)
    {
      m_feedback.SetError(fields.Col, "");
      int iCol;
      // The column must lie in 1..IC.
      if (!int.TryParse(fields.Col.Text, out iCol) || iCol <= 0 || iCol > m_model.Grid.IC)
      {
        m_feedback.SetError(fields.Col, Constants.INotValid);
        ClearCellFields(fields);
        return;
      }
      // With the row still empty, only the range is checked; the cell lookup waits until both
      // values are present.
      if (fields.Row.Text.Trim() == "")
        return;

      var c = m_model.Grid.Cell(iCol, Parse.ParseInt(fields.Row.Text, 0));
      if (c == null)
      {
        m_feedback.SetError(fields.Col, Constants.CellNotValid);
        ClearCellFields(fields);
        return;
      }
      PopulateCellFields(fields, c);
    }

    private void ValidateCellRow(CellFields fields)
    {
      m_feedback.SetError(fields.Row, "");
      int iRow;
      // The row must lie in 1..JC.
      if (!int.TryParse(fields.Row.Text, out iRow) || iRow <= 0 || iRow > m_model.Grid.JC)
      {
        m_feedback.SetError(fields.Row, Constants.JNotValid);
        ClearCellFields(fields);
        return;
      }
      if (fields.Col.Text.Trim() == "")
        return;

      var c = m_model.Grid.Cell(Parse.ParseInt(fields.Col.Text, 0), iRow);
      if (c == null)
      {
        m_feedback.SetError(fields.Row, Constants.CellNotValid);
        ClearCellFields(fields);
        return;
      }
      PopulateCellFields(fields, c);
    }

    /// <summary>
    /// The warning appears only under Difference control, when all four boxes parse, the upstream
    /// column and row are positive, and both cells match. For example, upstream 5,7 with downstream
    /// 5,7 marks all four boxes, while 5,8 passes an empty message and clears them.
    /// </summary>
    private void RefreshReferenceWarning()
    {
      if (m_feedback == null)
        return;
      var hasSameRefCell = UsesDownstream
        && int.TryParse(txtUsCol.Text, out var iUsCol)
        && int.TryParse(txtUsRow.Text, out var iUsRow)
        && int.TryParse(txtDsCol.Text, out var iDsCol)
        && int.TryParse(txtDsRow.Text, out var iDsRow)
        && iUsCol > 0 && iUsRow > 0
        && iUsCol == iDsCol && iUsRow == iDsRow;

      var msg = hasSameRefCell ? Constants.WRRefCellsIdentical : "";
      m_feedback.SetWarning(txtUsCol, msg);
      m_feedback.SetWarning(txtUsRow, msg);
      m_feedback.SetWarning(txtDsCol, msg);
      m_feedback.SetWarning(txtDsRow, msg);
    }

    /// <summary>
    /// Each Leave handler refreshes the warning after validating, because an edit on either side
    /// can create or remove the identical-cell case.
    /// </summary>
    private void txtUsIdx_Leave(object sender, System.EventArgs e)
    {
      ValidateCellIndex(m_usFields);
      RefreshReferenceWarning();
    }

    private void txtUsCol_Leave(object sender, System.EventArgs e)
    {
      ValidateCellColumn(m_usFields);
      RefreshReferenceWarning();
    }

    private void txtUsRow_Leave(object sender, System.EventArgs e)
    {
      ValidateCellRow(m_usFields);
      RefreshReferenceWarning();
    }

    private void txtDsIdx_Leave(object sender, System.EventArgs e)
    {
      if (UsesDownstream == false)
      {
        m_feedback.Clear(txtDsIdx, txtDsCol, txtDsRow);
        return;
      }

      ValidateCellIndex(m_dsFields);
      RefreshReferenceWarning();
    }

    private void txtDsCol_Leave(object sender, System.EventArgs e)
    {
      if (UsesDownstream == false)
	    {
        m_feedback.Clear(txtDsIdx, txtDsCol, txtDsRow);
        return;
	    }

      ValidateCellColumn(m_dsFields);
      RefreshReferenceWarning();
    }

    private void txtDsRow_Leave(object sender, System.EventArgs e)
    {
      if (UsesDownstream == false)
	    {
        m_feedback.Clear(txtDsIdx, txtDsCol, txtDsRow);
        return;
	    }

      ValidateCellRow(m_dsFields);
      RefreshReferenceWarning();
    }
    #endregion

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.grbCTL_Location = new System.Windows.Forms.GroupBox();
      this.grbDnstream = new System.Windows.Forms.GroupBox();
      this.txtDsWSEL = new System.Windows.Forms.TextBox();
      this.label16 = new System.Windows.Forms.Label();
      this.txtDsRow = new System.Windows.Forms.TextBox();
      this.txtDsIdx = new System.Windows.Forms.TextBox();
      this.label17 = new System.Windows.Forms.Label();
      this.label18 = new System.Windows.Forms.Label();
      this.txtDsCol = new System.Windows.Forms.TextBox();
      this.label19 = new System.Windows.Forms.Label();
      this.label20 = new System.Windows.Forms.Label();
      this.txtDsDepth = new System.Windows.Forms.TextBox();
      this.txtDsBottom = new System.Windows.Forms.TextBox();
      this.label21 = new System.Windows.Forms.Label();
      this.grpUpstream = new System.Windows.Forms.GroupBox();
      this.txtUsWSEL = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtUsIdx = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.txtUsRow = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.txtUsCol = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.txtUsDepth = new System.Windows.Forms.TextBox();
      this.txtUsBottom = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.grbCTL_Location.SuspendLayout();
      this.grbDnstream.SuspendLayout();
      this.grpUpstream.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.SuspendLayout();
      // 
      // grbCTL_Location
      // 
      this.grbCTL_Location.Controls.Add(this.grbDnstream);
      this.grbCTL_Location.Controls.Add(this.grpUpstream);
      this.grbCTL_Location.Location = new System.Drawing.Point(11, 11);
      this.grbCTL_Location.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grbCTL_Location.Name = "grbCTL_Location";
      this.grbCTL_Location.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grbCTL_Location.Size = new System.Drawing.Size(430, 249);
      this.grbCTL_Location.TabIndex = 0;
      this.grbCTL_Location.TabStop = false;
      this.grbCTL_Location.Text = "Time Control Reference Locations";
      // 
      // grbDnstream
      // 
      this.grbDnstream.Controls.Add(this.txtDsWSEL);
      this.grbDnstream.Controls.Add(this.label16);
      this.grbDnstream.Controls.Add(this.txtDsRow);
      this.grbDnstream.Controls.Add(this.txtDsIdx);
      this.grbDnstream.Controls.Add(this.label17);
      this.grbDnstream.Controls.Add(this.label18);
      this.grbDnstream.Controls.Add(this.txtDsCol);
      this.grbDnstream.Controls.Add(this.label19);
      this.grbDnstream.Controls.Add(this.label20);
      this.grbDnstream.Controls.Add(this.txtDsDepth);
      this.grbDnstream.Controls.Add(this.txtDsBottom);
      this.grbDnstream.Controls.Add(this.label21);
      this.grbDnstream.Location = new System.Drawing.Point(216, 22);
      this.grbDnstream.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grbDnstream.Name = "grbDnstream";
      this.grbDnstream.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grbDnstream.Size = new System.Drawing.Size(206, 219);
      this.grbDnstream.TabIndex = 2;
      this.grbDnstream.TabStop = false;
      this.grbDnstream.Text = "Downstream Reference Cell";
      // 
      // txtDsWSEL
      // 
      this.txtDsWSEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsWSEL.Location = new System.Drawing.Point(122, 173);
      this.txtDsWSEL.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsWSEL.Name = "txtDsWSEL";
      this.txtDsWSEL.ReadOnly = true;
      this.txtDsWSEL.Size = new System.Drawing.Size(72, 21);
      this.txtDsWSEL.TabIndex = 5;
      this.txtDsWSEL.TabStop = false;
      // 
      // label16
      // 
      this.label16.Location = new System.Drawing.Point(52, 21);
      this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(62, 23);
      this.label16.TabIndex = 3;
      this.label16.Text = "L:";
      this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDsRow
      // 
      this.txtDsRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsRow.Location = new System.Drawing.Point(122, 83);
      this.txtDsRow.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsRow.Name = "txtDsRow";
      this.txtDsRow.Size = new System.Drawing.Size(72, 21);
      this.txtDsRow.TabIndex = 2;
      this.txtDsRow.Leave += new System.EventHandler(this.txtDsRow_Leave);
      // 
      // txtDsIdx
      // 
      this.txtDsIdx.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsIdx.Location = new System.Drawing.Point(122, 23);
      this.txtDsIdx.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsIdx.Name = "txtDsIdx";
      this.txtDsIdx.Size = new System.Drawing.Size(72, 21);
      this.txtDsIdx.TabIndex = 0;
      this.txtDsIdx.Leave += new System.EventHandler(this.txtDsIdx_Leave);
      // 
      // label17
      // 
      this.label17.Location = new System.Drawing.Point(52, 51);
      this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(62, 23);
      this.label17.TabIndex = 5;
      this.label17.Text = "I:";
      this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label18
      // 
      this.label18.Location = new System.Drawing.Point(52, 81);
      this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(62, 23);
      this.label18.TabIndex = 7;
      this.label18.Text = "J:";
      this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDsCol
      // 
      this.txtDsCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsCol.Location = new System.Drawing.Point(122, 53);
      this.txtDsCol.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsCol.Name = "txtDsCol";
      this.txtDsCol.Size = new System.Drawing.Size(72, 21);
      this.txtDsCol.TabIndex = 1;
      this.txtDsCol.Leave += new System.EventHandler(this.txtDsCol_Leave);
      // 
      // label19
      // 
      this.label19.Location = new System.Drawing.Point(7, 171);
      this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(108, 23);
      this.label19.TabIndex = 9;
      this.label19.Text = "Initial WSEL:";
      this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label20
      // 
      this.label20.Location = new System.Drawing.Point(24, 141);
      this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(91, 23);
      this.label20.TabIndex = 11;
      this.label20.Text = "Depth:";
      this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDsDepth
      // 
      this.txtDsDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsDepth.Location = new System.Drawing.Point(122, 143);
      this.txtDsDepth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsDepth.Name = "txtDsDepth";
      this.txtDsDepth.ReadOnly = true;
      this.txtDsDepth.Size = new System.Drawing.Size(72, 21);
      this.txtDsDepth.TabIndex = 4;
      this.txtDsDepth.TabStop = false;
      // 
      // txtDsBottom
      // 
      this.txtDsBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtDsBottom.Location = new System.Drawing.Point(122, 113);
      this.txtDsBottom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtDsBottom.Name = "txtDsBottom";
      this.txtDsBottom.ReadOnly = true;
      this.txtDsBottom.Size = new System.Drawing.Size(72, 21);
      this.txtDsBottom.TabIndex = 3;
      this.txtDsBottom.TabStop = false;
      // 
      // label21
      // 
      this.label21.Location = new System.Drawing.Point(24, 111);
      this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label21.Name = "label21";
      this.label21.Size = new System.Drawing.Size(90, 23);
      this.label21.TabIndex = 13;
      this.label21.Text = "Bottom:";
      this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // grpUpstream
      // 
      this.grpUpstream.Controls.Add(this.txtUsWSEL);
      this.grpUpstream.Controls.Add(this.label2);
      this.grpUpstream.Controls.Add(this.txtUsIdx);
      this.grpUpstream.Controls.Add(this.label6);
      this.grpUpstream.Controls.Add(this.txtUsRow);
      this.grpUpstream.Controls.Add(this.label7);
      this.grpUpstream.Controls.Add(this.txtUsCol);
      this.grpUpstream.Controls.Add(this.label10);
      this.grpUpstream.Controls.Add(this.label9);
      this.grpUpstream.Controls.Add(this.txtUsDepth);
      this.grpUpstream.Controls.Add(this.txtUsBottom);
      this.grpUpstream.Controls.Add(this.label8);
      this.grpUpstream.Location = new System.Drawing.Point(14, 22);
      this.grpUpstream.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grpUpstream.Name = "grpUpstream";
      this.grpUpstream.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.grpUpstream.Size = new System.Drawing.Size(194, 219);
      this.grpUpstream.TabIndex = 1;
      this.grpUpstream.TabStop = false;
      this.grpUpstream.Text = "Upstream Reference Cell";
      // 
      // txtUsWSEL
      // 
      this.txtUsWSEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsWSEL.Location = new System.Drawing.Point(116, 174);
      this.txtUsWSEL.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsWSEL.Name = "txtUsWSEL";
      this.txtUsWSEL.ReadOnly = true;
      this.txtUsWSEL.Size = new System.Drawing.Size(72, 20);
      this.txtUsWSEL.TabIndex = 5;
      this.txtUsWSEL.TabStop = false;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(55, 21);
      this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(50, 23);
      this.label2.TabIndex = 3;
      this.label2.Text = "L:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtUsIdx
      // 
      this.txtUsIdx.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsIdx.Location = new System.Drawing.Point(116, 23);
      this.txtUsIdx.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsIdx.Name = "txtUsIdx";
      this.txtUsIdx.Size = new System.Drawing.Size(72, 21);
      this.txtUsIdx.TabIndex = 0;
      this.txtUsIdx.Leave += new System.EventHandler(this.txtUsIdx_Leave);
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(60, 51);
      this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(46, 23);
      this.label6.TabIndex = 5;
      this.label6.Text = "I:";
      this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtUsRow
      // 
      this.txtUsRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsRow.Location = new System.Drawing.Point(116, 84);
      this.txtUsRow.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsRow.Name = "txtUsRow";
      this.txtUsRow.Size = new System.Drawing.Size(72, 20);
      this.txtUsRow.TabIndex = 2;
      this.txtUsRow.Leave += new System.EventHandler(this.txtUsRow_Leave);
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(47, 81);
      this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(59, 23);
      this.label7.TabIndex = 7;
      this.label7.Text = "J:";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtUsCol
      // 
      this.txtUsCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsCol.Location = new System.Drawing.Point(116, 54);
      this.txtUsCol.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsCol.Name = "txtUsCol";
      this.txtUsCol.Size = new System.Drawing.Size(72, 20);
      this.txtUsCol.TabIndex = 1;
      this.txtUsCol.Leave += new System.EventHandler(this.txtUsCol_Leave);
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(4, 171);
      this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(102, 23);
      this.label10.TabIndex = 9;
      this.label10.Text = "Initial WSEL:";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label9
      // 
      this.label9.Location = new System.Drawing.Point(7, 141);
      this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(98, 23);
      this.label9.TabIndex = 11;
      this.label9.Text = "Depth:";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtUsDepth
      // 
      this.txtUsDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsDepth.Location = new System.Drawing.Point(116, 144);
      this.txtUsDepth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsDepth.Name = "txtUsDepth";
      this.txtUsDepth.ReadOnly = true;
      this.txtUsDepth.Size = new System.Drawing.Size(72, 20);
      this.txtUsDepth.TabIndex = 4;
      this.txtUsDepth.TabStop = false;
      // 
      // txtUsBottom
      // 
      this.txtUsBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtUsBottom.Location = new System.Drawing.Point(116, 114);
      this.txtUsBottom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.txtUsBottom.Name = "txtUsBottom";
      this.txtUsBottom.ReadOnly = true;
      this.txtUsBottom.Size = new System.Drawing.Size(72, 20);
      this.txtUsBottom.TabIndex = 3;
      this.txtUsBottom.TabStop = false;
      // 
      // label8
      // 
      this.label8.Location = new System.Drawing.Point(4, 111);
      this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(102, 23);
      this.label8.TabIndex = 13;
      this.label8.Text = "Bottom:";
      this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(257, 277);
      this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(88, 24);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(354, 277);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(88, 24);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // frmBcWR_Ref_Locations
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(448, 308);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.grbCTL_Location);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmBcWR_Ref_Locations";
      this.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Edit Location";
      this.grbCTL_Location.ResumeLayout(false);
      this.grbDnstream.ResumeLayout(false);
      this.grbDnstream.PerformLayout();
      this.grpUpstream.ResumeLayout(false);
      this.grpUpstream.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion
  }
}
