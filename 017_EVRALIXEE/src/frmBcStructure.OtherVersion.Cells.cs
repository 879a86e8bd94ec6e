/*
 * Edits a group of hydraulic-structure boundary cells in a WinForms dialog, showing one cell at a
 * time (m_cell) out of m_group.Cells, with the hsbCell scroll bar choosing which one. The flow
 * control type index picks one of two modes: indices up to 6, and 11, link a cell to a lookup
 * table in FLOWTABLE, while the others link it to a hydraulic-structure equation in HYDSTR.
 * BindSeriesCombobox fills cbxTable for the current mode, and UpdateCell writes the choice back
 * into the cell's NQCTLQ. Before a cell is added, removed or the dialog is confirmed, UpdateCell
 * and UpdateTimeCTLAndControl copy the text boxes into the current cell, and ResetCellData then
 * blanks them. btnOK_Click validates, pushes group-level settings onto every cell and calls
 * EE_BoundaryDataEdit.UpdateBC.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Constants = EVRALIX.EFDC.Constants;

namespace EVRALIX.EE;

public partial class frmBcStructure : frmBase
{
	/// <summary>
	/// Rebuilds cbxTable with the "none" entry at index 0, so every real entry sits one position
	/// after its source item; for example, a flow control index of 8 lists equations, while 11
	/// lists tables.
	/// </summary>
	private void BindSeriesCombobox()
	{
		// Mirrors the equation entries in the order they are added after "none", so a position in
		// this list plus one is the matching combobox index.
		List<ComboboxItem> list = new List<ComboboxItem>();
		list.Clear();
		this.cbxTable.Items.Clear();
		this.cbxTable.Items.Add(this.NoneSeriesItem);
		// Equation mode only lists HYDSTR entries whose TYPE equals the selected FlowControlType
		// key.
		if (this.cbxFlowControlType.SelectedIndex > 6 && this.cbxFlowControlType.SelectedIndex != 11)
		{
			KeyValuePair<FlowControlType, string> keyValuePair = (KeyValuePair<FlowControlType, string>)this.cbxFlowControlType.SelectedItem;
			foreach (HydraulicStructure hydraulicStructure in this.m_model.HYDSTR)
			{
				if (hydraulicStructure.TYPE == (int)keyValuePair.Key)
				{
					ComboboxItem obj = new ComboboxItem
					{
						Text = hydraulicStructure.Name.Trim(),
						Value = hydraulicStructure.ID
					};
					this.cbxTable.Items.Add((object)obj);
					list.Add(obj);
				}
			}
			// NQCTLQ is 1-based into HYDSTR. If the name is missing from the filtered list,
			// FindIndex gives -1 and index + 1 = 0 selects the "none" entry.
			if ((this.m_cell != null) && (this.m_model.HYDSTR.Count > 0) && this.m_cell.NQCTLQ.IsBetween(1, this.m_model.HYDSTR.Count))
			{
				string equationName = this.m_model.HYDSTR[this.m_cell.NQCTLQ - 1].Name;
				int index = list.FindIndex(item => item.Text.Equals(equationName.Trim()));
				if (index + 1 < this.cbxTable.Items.Count)
					this.cbxTable.SelectedIndex = index + 1;
			}
			else
				this.cbxTable.SelectedIndex = 0;
		}
		else
		{
			// With no FLOWTABLE, the combobox keeps only the "none" entry and its selection is
			// left as it was.
			if (this.m_model.FLOWTABLE == null)
				return;
			foreach (LookupTableDataSeries lookupTableDataSeries in this.m_model.FLOWTABLE)
			{
				ComboboxItem obj = new ComboboxItem()
				{
					Text = lookupTableDataSeries.Name,
					Value = lookupTableDataSeries.ID
				};
				this.cbxTable.Items.Add((object)obj);
			}

			// In table mode NQCTLQ is used directly as the combobox index: 0 means none and k
			// selects FLOWTABLE[k-1]. An out-of-range value leaves the selection unchanged.
			if ((this.m_cell == null) || (this.m_model.FLOWTABLE.Count <= 0)
			                          || ((this.m_cell.NQCTLQ < 0) || (this.m_cell.NQCTLQ >= this.cbxTable.Items.Count)))
				return;
			this.cbxTable.SelectedIndex = this.m_cell.NQCTLQ;
		}
	}

	/// <summary>
	/// The order matters: the group QA check runs first, the time-control choices are copied to the
	/// current cell, and then the text fields are validated before UpdateCell stores them. Setting
	/// DialogResult.None keeps the form open; the empty-group message does not stop processing.
	/// </summary>
	private void btnOK_Click(object sender, EventArgs e)
	{
		if (this.m_group.Cells.Count == 0)
			DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName());
		if (!this.GroupQACheck())
		{
			this.DialogResult = DialogResult.None;
		}
		else
		{
			this.UpdateTimeCTLAndControl();
			if (!this.CheckValidData())
			{
				this.DialogResult = DialogResult.None;
				return;
			}
			this.UpdateCell();
			this.m_group.Name = this.txtGroupName.Text;
			this.m_group.UseDefaultMasks = this.chkStd_Masks.Checked;
			this.m_group.Type = BoundaryType.WATER_SURFACE_ELEVATION;
			if (this.cbxFlowControlType.SelectedItem != null)
			{
				KeyValuePair<FlowControlType, string> keyValuePair = (KeyValuePair<FlowControlType, string>)this.cbxFlowControlType.SelectedItem;
				this.m_group.FlowControlType = keyValuePair.Key;
			}

			if (this.cbxFlowMultiplier.SelectedItem != null)
			{
				KeyValuePair<BoundaryFlowMultiplier, string> keyValuePair = (KeyValuePair<BoundaryFlowMultiplier, string>)this.cbxFlowMultiplier.SelectedItem;
				this.m_group.FlowMultiplier = keyValuePair.Key;
			}

			// NHYDST is kept equal to the number of hydraulic-structure equations in the model.
			this.m_model.NHYDST = this.m_model.HYDSTR.Count;
			// Every cell, not just the one on screen, takes the group's flow control type as its
			// NQCTYP.
			for (int index = 0; index < this.m_group.Cells.Count; ++index)
			{
				BcStructCell cell = (BcStructCell)this.m_group.Cells[index];
				cell.NQCTYP = (int)this.m_group.FlowControlType;
				cell.Group.FlowControlType = this.m_group.FlowControlType;
			}
			// For index 11 the filling and transit values are copied to all cells; text that fails
			// to parse becomes 0.
			if (this.cbxFlowControlType.SelectedIndex == 11)
			{
				for (int index = 0; index < this.m_group.Cells.Count; ++index)
				{
					BcStructCell cell = (BcStructCell)this.m_group.Cells[index];
					cell.Control.Init.NWRGRP = Utilities.ParseInt(this.txtFilling.Text, 0);
					cell.TRANSIT = Utilities.ParseFltSafe(this.txtTransit.Text, 0.0f);
				}
			}
			EE_BoundaryDataEdit.UpdateBC(this.m_model);
			this.DialogResult = DialogResult.OK;
		}
	}

	/// <summary>
	/// Setting m_cell to null makes UpdateCell and UpdateTimeCTLAndControl do nothing until another
	/// cell is assigned; depth and bottom show "NA" because they are read from the grid, not typed.
	/// </summary>
	private void ResetCellData()
	{
		this.m_cell = (BcStructCell)null;
		this.cbxTimeControlOption.SelectedIndex = 0;
		this.txtCellCount.Text = "0";
		this.txtUsIdx.Text = "";
		this.txtUsRow.Text = "";
		this.txtUsCol.Text = "";
		this.txtUsDepth.Text = "NA";
		this.txtUsBottom.Text = "NA";
		this.txtDsIdx.Text = "";
		this.txtDsRow.Text = "";
		this.txtDsCol.Text = "";
		this.txtDsDepth.Text = "NA";
		this.txtDsBottom.Text = "NA";
		this.txtHQCTLU.Text = "0";
		this.txtHQCTLD.Text = "0";
		this.txtQCTLMU.Text = "0";
		this.txtHCTLUA.Text = "0";
		this.txtHCTLDA.Text = "0";
		this.txtAccel.Text = "";
		this.txtLowChordElevation.Text = "0";
		this.txtMinimumNumberTimeStep.Text = "0";
		this.cbxTable.SelectedIndex = 0;
	}

	/// <summary>
	/// Each of the six index fields must be blank or parse as an integer; the first one that fails
	/// gets focus and the method returns false.
	/// </summary>
	private bool CheckValidData()
	{
		int num;
		if ((this.txtUsIdx.Text.Trim() != "") && !int.TryParse(this.txtUsIdx.Text, out num))
		{
			this.txtUsIdx.Focus();
			return false;
		}

		if ((this.txtUsCol.Text.Trim() != "") && !int.TryParse(this.txtUsCol.Text, out num))
		{
			this.txtUsCol.Focus();
			return false;
		}

		if ((this.txtUsRow.Text.Trim() != "") && !int.TryParse(this.txtUsRow.Text, out num))
		{
			this.txtUsRow.Focus();
			return false;
		}

		if ((this.txtDsIdx.Text.Trim() != "") && !int.TryParse(this.txtDsIdx.Text, out num))
		{
			this.txtDsIdx.Focus();
			return false;
		}

		if ((this.txtDsCol.Text.Trim() != "") && !int.TryParse(this.txtDsCol.Text, out num))
		{
			this.txtDsCol.Focus();
			return false;
		}

		if ((this.txtDsRow.Text.Trim() != "") && !int.TryParse(this.txtDsRow.Text, out num))
		{
			this.txtDsRow.Focus();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns false without touching the cell when the fields are invalid, no cell is selected,
	/// the form is loading, or neither end has index, row and column all numeric.
	/// </summary>
	private bool UpdateCell()
	{
		if (!this.CheckValidData() || this.m_cell == null)
			return false;
		if (this.isLoading)
			return false;
		int result;
		bool upstreamCellIndicesSet = int.TryParse(this.txtUsIdx.Text, out result) && int.TryParse(this.txtUsRow.Text, out result) &&
		             int.TryParse(this.txtUsCol.Text, out result);
		bool downstreamCellIndicesSet = int.TryParse(this.txtDsIdx.Text, out result) && int.TryParse(this.txtDsRow.Text, out result) &&
		             int.TryParse(this.txtDsCol.Text, out result);
		// For example, upstream "12", "3", "4" with a blank downstream passes; the blank
		// downstream row and column stay 0.
		if (!upstreamCellIndicesSet && !downstreamCellIndicesSet)
			return false;
		// Blank row or column fields fall through as 0 to SetUpstreamCellIndices and
		// SetDownstreamCellIndices.
		int usRow = 0;
		int usCol = 0;
		int dsRow = 0;
		int dsCol = 0;
		if (this.txtUsRow.Text.Trim() != "")
		{
			if (int.TryParse(this.txtUsRow.Text.Trim(), out result))
				usRow = Utilities.ParseInt(this.txtUsCol.Text, 0);
			else
			{
				DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
				this.txtUsIdx.Focus();
				return false;
			}
		}

		if (this.txtUsCol.Text.Trim() != "")
		{
			if (int.TryParse(this.txtUsCol.Text.Trim(), out result))
				usCol = Utilities.ParseInt(this.txtUsRow.Text, 0);
			else
			{
				DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
				this.txtUsIdx.Focus();
				return false;
			}
		}

		if (this.txtDsRow.Text.Trim() != "")
		{
			if (int.TryParse(this.txtDsRow.Text.Trim(), out result))
				dsRow = Utilities.ParseInt(this.txtDsCol.Text, 0);
			else
			{
				DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
				this.txtDsIdx.Focus();
				return false;
			}
		}

		if (this.txtDsCol.Text.Trim() != "")
		{
			if (int.TryParse(this.txtDsCol.Text.Trim(), out result))
				dsCol = Utilities.ParseInt(this.txtDsRow.Text, 0);
			else
			{
				DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
				this.txtDsIdx.Focus();
				return false;
			}
		}

		this.m_cell.SetUpstreamCellIndices(this.m_model, usRow, usCol);
		this.m_cell.SetDownstreamCellIndices(this.m_model, dsRow, dsCol);
		// A failed float.TryParse writes 0 into the field, so unreadable text clears the old value
		// instead of keeping it.
		float.TryParse(this.txtHQCTLU.Text, out this.m_cell.HQCTLU);
		float.TryParse(this.txtHQCTLD.Text, out this.m_cell.HQCTLD);
		float.TryParse(this.txtQCTLMU.Text, out this.m_cell.QCTLMU);
		// In equation mode the QCTLMU text is also stored as HS_FACTOR.
		if (this.cbxFlowControlType.SelectedIndex > 6 && this.cbxFlowControlType.SelectedIndex != 11)
			float.TryParse(this.txtQCTLMU.Text, out this.m_cell.HS_FACTOR);
		float.TryParse(this.txtLowChordElevation.Text, out this.m_cell.BQCLCE);
		int.TryParse(this.txtMinimumNumberTimeStep.Text, out this.m_cell.NQCMINS);
		// Defaults to NONE so that the HYDSTR search below has a key even when no flow control
		// type is selected.
		KeyValuePair<FlowControlType, string> itemFlowControlType = new KeyValuePair<FlowControlType, string>(FlowControlType.NONE, "");
		if (this.cbxFlowControlType.SelectedItem != null)
		{
			itemFlowControlType = (KeyValuePair<FlowControlType, string>)this.cbxFlowControlType.SelectedItem;
			this.m_cell.NQCTYP = (int)itemFlowControlType.Key;
		}

		int selectedIndex = this.cbxTable.SelectedIndex;
		// Table mode: combobox index k>0 selects FLOWTABLE[k-1]. HCTLUA, HCTLDA and AQCTL are
		// written onto that table rather than the cell, so every cell using the table shares them;
		// a blank acceleration field gives AQCTL 0.
		if (this.cbxFlowControlType.SelectedIndex <= 6 || this.cbxFlowControlType.SelectedIndex == 11)
		{
			if (this.m_model.FLOWTABLE != null)
			{
				LookupTableDataSeries flowTable = (LookupTableDataSeries)null;
				if ((this.m_model.FLOWTABLE.Count > 0) && (selectedIndex > 0) && (selectedIndex <= this.m_model.FLOWTABLE.Count))
					flowTable = this.m_model.FLOWTABLE[selectedIndex - 1];
				if (flowTable != null)
				{
					double.TryParse(this.txtHCTLUA.Text, out flowTable.HCTLUA);
					double.TryParse(this.txtHCTLDA.Text, out flowTable.HCTLDA);
					double.TryParse(this.txtAccel.Text, out flowTable.AQCTL);
				}

				// Stores the raw combobox index, the same convention BindSeriesCombobox reads
				// back; this happens only when FLOWTABLE exists.
				this.m_cell.NQCTLQ = this.cbxTable.SelectedIndex;
			}
			if (this.cbxFlowControlType.SelectedIndex == 11)
			{
				this.m_cell.Control.Init.NWRGRP = Utilities.ParseInt(this.txtFilling.Text, 0);
				this.m_cell.TRANSIT = Utilities.ParseFltSafe(this.txtTransit.Text, 0.0f);
			}
		}
		else
		{
			// Finds the first HYDSTR entry whose trimmed name equals the shown text and whose TYPE
			// matches; a match at position 2 stores 3, and no match (such as "none") stores 0.
			int resultIndex = this.m_model.HYDSTR.FindIndex(item => item.Name.Trim().Equals(this.cbxTable.Text) && item.TYPE == (int)itemFlowControlType.Key);
			this.m_cell.NQCTLQ = resultIndex == -1 ? 0 : resultIndex + 1;
		}
		return true;
	}

	/// <summary>
	/// Saves the cell on screen before blanking the fields and creating the new one, otherwise the
	/// edits would be lost. The new ID is one more than the largest cell ID across
	/// model.BcGroupStruct.
	/// </summary>
	private void btnCellAdd_Click(object sender, EventArgs e)
	{
		this.UpdateCell();
		this.UpdateTimeCTLAndControl();
		this.ResetCellData();
		this.txtCellCount.Text = $"{this.m_group.Cells.Count + 1}";
		this.m_cell = new BcStructCell(this.m_model);
		this.m_cell.ID = EE_BoundaryDataEdit.GetMaxCellIDInGroupByType(this.m_model.BcGroupStruct) + 1;
		this.m_cell.Type = BoundaryType.WATER_SURFACE_ELEVATION;
		this.m_cell.NQCMINS = 1;
		// Only ICSER slots 1 to 7 are zeroed; slot 0 is left as the constructor set it.
		for (int index = 1; index < 8; ++index)
			this.m_cell.ICSER[index] = 0;
		if (!this.m_cell.IsAllocated)
			this.m_cell.AllocArrays(this.m_model, 2);
		this.m_cell.Group = this.m_group;
		this.m_cell.GroupID = this.m_group.ID;
		this.m_group.Cells.Add((BoundaryCell)this.m_cell);
		this.hsbCell.Maximum = this.m_group.Cells.Count;
		// The handler is detached while Minimum, Maximum and Value change so that
		// hsbCell_ValueChanged does not run mid-update; previousHsbCell is set to match before it
		// is reattached.
		this.hsbCell.ValueChanged -= new EventHandler(this.hsbCell_ValueChanged);
		if (this.m_group.Cells.Count == 1)
			this.hsbCell.Minimum = 1;
		this.hsbCell.Value = this.m_group.Cells.Count;
		this.previousHsbCell = this.hsbCell.Value;
		this.hsbCell.ValueChanged += new EventHandler(this.hsbCell_ValueChanged);
		if (this.cbxTimeControlRules.Items.Count > 0)
			this.cbxTimeControlRules.SelectedIndex = 0;
		this.changeTimeControl();
		this.txtCellNum.Text = $"{this.m_group.Cells.Count}";
		// Suggests an equal downstream share, for example 4 cells gives 0.25; it reaches a table
		// only when UpdateCell later runs in table mode.
		float share = 1f / (float)this.m_group.Cells.Count;
		this.txtHCTLDA.Text = share.ToString();
		this.txtUsIdx.Focus();
	}

	/// <summary>
	/// Copies the chosen rule and option indices into the cell's Control; this does nothing when no
	/// cell is selected.
	/// </summary>
	private void UpdateTimeCTLAndControl()
	{
		if (this.m_cell == null)
			return;
		this.m_cell.Control.Idx = this.cbxTimeControlRules.SelectedIndex;
		this.m_cell.Control.Type = this.cbxTimeControlOption.SelectedIndex;
	}

	/// <summary>
	/// Asks for confirmation, saves the current cell, removes it, then shows the first remaining
	/// cell whichever one was removed.
	/// </summary>
	private void btnCellRemove_Click(object sender, EventArgs e)
	{
		if (DialogResult.Yes != DialogService.Show(Constants.CurrentCellDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
			return;
		this.UpdateCell();
		this.UpdateTimeCTLAndControl();
		this.m_group.Cells.Remove((BoundaryCell)this.m_cell);
		if (this.m_group.Cells.Count > 0)
		{
			this.m_cell = (BcStructCell)this.m_group.Cells[0];
			this.hsbCell.ValueChanged -= new EventHandler(this.hsbCell_ValueChanged);
			this.hsbCell.Minimum = 1;
			this.hsbCell.Maximum = this.m_group.Cells.Count;
			this.txtCellCount.Text = this.m_group.Cells.Count.ToString();
			this.hsbCell.ValueChanged += new EventHandler(this.hsbCell_ValueChanged);
			this.ShowBoundaryCell(true);
		}
		else
		{
			this.txtCellNum.Text = "0";
			this.ResetCellData();
			this.ShowBoundaryCell(true);
		}
		// With no cells left, the scroll bar bounds drop to 0.
		if (this.m_group.Cells.Count != 0)
			return;
		this.hsbCell.Maximum = 0;
		this.hsbCell.Minimum = 0;
	}

	private void btnCellRemoveAll_Click(object sender, EventArgs e)
	{
		if (DialogResult.Yes != DialogService.Show(Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
			return;
		// UpdateCell still runs before the clear, so table offsets it writes into FLOWTABLE remain
		// after the cells are gone.
		this.UpdateCell();
		this.m_group.Cells.Clear();
		this.txtCellNum.Text = "0";
		this.ResetCellData();
		this.ShowBoundaryCell(true);
		this.hsbCell.Maximum = 0;
		this.hsbCell.Minimum = 0;
	}

	/// <summary>
	/// Ignored while loading. It first resets the optional fields to a base layout, then turns
	/// fields on by index: 5 and 6 add low chord and minimum time steps, 11 loads filling and
	/// transit, 0 and 1 show the upstream offset, 4 and 6 show the level difference, 5 omits BELV,
	/// and the rest show both offsets, with acceleration for 3.
	/// </summary>
	private void cbxFlowControlType_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (this.isLoading)
			return;
		this.lblHCTLUA.Visible = true;
		this.txtHCTLUA.Visible = true;
		this.lblHCTLDA.Visible = false;
		this.txtHCTLDA.Visible = false;
		this.lblAccel.Visible = false;
		this.txtAccel.Visible = false;
		this.lblLowChordElevation.Visible = false;
		this.btnLowChordEAll.Visible = false;
		this.lblMinimumNumberTimeStep.Visible = false;
		this.txtMinimumNumberTimeStep.Visible = false;
		this.groupBoxHLE.Visible = false;
		if (this.cbxFlowControlType.SelectedIndex == 11)
			this.toolTipBCStructure.SetToolTip(this.txtHCTLDA, "nothing");
		else
			this.btnSet.Visible = this.cbxFlowControlType.SelectedIndex == 0 ||
			                      !(this.cbxFlowControlType.SelectedIndex < 7);
		// Index 6 also matches the 4/6 branch below, so it shows both table offsets as well as the
		// low chord fields.
		if ((this.cbxFlowControlType.SelectedIndex == 5) || (this.cbxFlowControlType.SelectedIndex == 6))
		{
			this.lblLowChordElevation.Visible = true;
			this.txtLowChordElevation.Visible = true;
			this.lblMinimumNumberTimeStep.Visible = true;
			this.txtMinimumNumberTimeStep.Visible = true;
			this.btnLowChordEAll.Visible = true;
			if (this.m_cell != null)
			{
				this.txtLowChordElevation.Text = this.m_cell.BQCLCE.ToString();
				this.txtMinimumNumberTimeStep.Text = this.m_cell.NQCMINS.ToString();
			}
		}
		else if ((this.cbxFlowControlType.SelectedIndex == 11) && (this.m_cell != null))
		{
			this.txtFilling.Text = this.m_cell.Control.Init.m_NWRGRP.ToString();
			this.txtTransit.Text = this.m_cell.TRANSIT.ToString();
		}
		else
		{
			this.lblLowChordElevation.Visible = false;
			this.txtLowChordElevation.Visible = false;
			this.lblMinimumNumberTimeStep.Visible = false;
			this.txtMinimumNumberTimeStep.Visible = false;
			this.btnLowChordEAll.Visible = false;
		}

		if ((this.cbxFlowControlType.SelectedIndex == 0) || (this.cbxFlowControlType.SelectedIndex == 1))
		{
			this.lblHCTLUA.Visible = true;
			this.txtHCTLUA.Visible = true;
			this.lblHeadLookupEquation1.Text = "HUP = HP + BELV + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]";
			this.lblHeadLookupEquation2.Text = "HDN = (Not Required)";
		}
		else if ((this.cbxFlowControlType.SelectedIndex == 4) || (this.cbxFlowControlType.SelectedIndex == 6))
		{
			this.lblHCTLUA.Visible = true;
			this.txtHCTLUA.Visible = true;
			this.lblHCTLDA.Visible = true;
			this.txtHCTLDA.Visible = true;
			this.lblHeadLookupEquation1.Text = "Delta = WSEL [Upstream] - WSEL [Downstream]";
			this.lblHeadLookupEquation2.Text = "";
		}
		else if (this.cbxFlowControlType.SelectedIndex == 5)
		{
			this.lblHCTLUA.Visible = true;
			this.txtHCTLUA.Visible = true;
			this.lblHeadLookupEquation1.Text = "HUP = HP + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]";
			this.lblHeadLookupEquation2.Text = "HDN = (Not Required)";
		}
		else
		{
			this.lblHCTLUA.Visible = true;
			this.txtHCTLUA.Visible = true;
			this.lblHCTLDA.Visible = true;
			this.txtHCTLDA.Visible = true;
			if (this.cbxFlowControlType.SelectedIndex == 3)
			{
				this.txtAccel.Visible = true;
				this.lblAccel.Visible = true;
			}
			this.lblHeadLookupEquation1.Text = "HUP = HP + BELV + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]";
			this.lblHeadLookupEquation2.Text = "HDN = HP + BELV + HQCTLD [DS Cell Offset] + HCTLDA [DS Table Offset]";
		}
		// The combobox is rebuilt after the layout is set, and it reads the current cell's NQCTLQ
		// for the new mode.
		this.BindSeriesCombobox();
		this.SetBoundaryFlowMultiplier();
		// Equation types hide the head-lookup fields; index 9 is excluded here, so it keeps the
		// head-lookup labels and shows "Table:".
		if (this.cbxFlowControlType.SelectedIndex >= 7 && this.cbxFlowControlType.SelectedIndex != 9)
		{
			this.groupBoxHLE.Visible = false;
			this.lblEquation.Text = "Equation:";
			this.lblHeadLookupEquation1.Text = "";
			this.lblHeadLookupEquation2.Text = "";
			this.lblAccel.Visible = false;
			this.txtAccel.Visible = false;
			this.lblLowChordElevation.Visible = false;
			this.txtLowChordElevation.Visible = false;
			this.btnLowChordEAll.Visible = false;
			this.lblMinimumNumberTimeStep.Visible = false;
			this.txtMinimumNumberTimeStep.Visible = false;
		}
		else
			this.lblEquation.Text = "Table:";
		this.changeTimeControl();
	}

	/// <summary>
	/// When the field loses focus, a 1-based index from 1 to LC is looked up in the grid; for
	/// example, 15 reads Grid.Cell(14) and fills column, row, and depth and bottom to three
	/// decimals.
	/// </summary>
	private void txtUsIdx_Leave(object sender, EventArgs e)
	{
		if (!(this.txtUsIdx.Text.Trim() != ""))
			return;
		int result = -1;
		// Text that fails to parse sets result to 0, which the range check then rejects without
		// showing an error.
		int.TryParse(this.txtUsIdx.Text, out result);
		if (result == -1)
			return;
		if (result > 0 && result <= this.m_model.Grid.LC)
		{
			errorProviderBcStructure.SetError(txtUsIdx, "");
			Cell cell = this.m_model.Grid.Cell(--result);
			if (cell != null)
			{
				this.txtUsCol.Text = cell.Col.ToString();
				this.txtUsRow.Text = cell.Row.ToString();
				this.txtUsDepth.Text = cell.Depth.ToString("F3");
				this.txtUsBottom.Text = cell.BELV.ToString("F3");
				errorProviderBcStructure.SetError(txtUsIdx, "");
				errorProviderBcStructure.SetError(txtUsCol, "");
				errorProviderBcStructure.SetError(txtUsRow, "");
				errorProviderBcStructure.Clear();
			}
			else
				errorProviderBcStructure.SetError(txtUsIdx, Constants.CellNotValid);
		}
	}
}
