#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace EVRALIX.EE
{
	public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
	{
		#region ContextMenu and Edits

		public void LabelContextMenu(LabelLayer layer, Point3D pt)
		{
			// Non-editable layers get no label menu items.
			if (layer.IsEditable == false) return;

			// Edit and delete need exactly one selected TextLabel; any other selection offers
			// creating a new label instead.
			if (m_selection.Objects.Count == 1 && m_selection[0] is TextLabel)
			{
				AddContextMenuItem("Edit Label", EditOptions.LabelEdit_Edit, null, pt);
				AddContextMenuItem("Delete Label", EditOptions.LabelEdit_Delete, null, pt);
			}
			else
				AddContextMenuItem("Create New Label", EditOptions.LabelEdit_New, null, pt);
		}

		private ToolStripMenuItem AddContextMenuItem(string text, EditOptions opt, object obj, Point3D point)
		{
			var item = new ToolStripMenuItem(text, null, new EventHandler(ContextMenuItemClick));
			// Top-level items carry index -1; submenu items default to 0, so a click handler can
			// tell them apart.
			item.Tag = new ObjectEditOptions(opt, point, obj, m_selection, -1);
			m_menu.Items.Add(item);

			switch (opt)
			{
				case EditOptions.Bathy_Point:
				case EditOptions.Bathy_Rectangle:
				case EditOptions.Bathy_Mask:
				case EditOptions.Bathy_Interpolate:
				case EditOptions.Bathy_ValueSet:
				case EditOptions.Bathy_ValueMultiply:
				case EditOptions.Bathy_ValueAdd:
				case EditOptions.Cell_Mask:
				case EditOptions.Cell_Unmask:
				case EditOptions.Cell_Delete:
				case EditOptions.Cell_Apply:
				case EditOptions.Cell_Parameter:
				case EditOptions.Cell_Edit:
					// Group submenus are built only for a single selected object, and that object
					// is cast to Cell.
					if (m_selection.Objects.Count == 1)
					{
						var cell = (Cell)obj;
						var bc = this.BoundaryEdits.FindBCCell(m_model, cell);
						// A submenu appears only when the cell is shared by more than one boundary
						// group, so the user can pick which group to edit; with one group or none,
						// the item stays a plain entry.
						if (bc.Count > 1)
						{
							foreach (var b in bc)
							{
								// Entries that are not boundary groups get no submenu line.
								if (b is BoundaryGroupBase group)
								{
									var sub = new ToolStripMenuItem(group.Name, null, new EventHandler(ContextMenuEditGroupClick));
									sub.Tag = new BoundaryGroupEditOptions(cell, group, opt);
									item.DropDownItems.Add(sub);
								}
							}
						}
					}
					break;

				case EditOptions.CalibrationCurveFit:
					if (obj is Station)
					{
						var station = (Station)obj;
						AddContextSubMenuItem(item, "Calibration Settings", EditOptions.CalibrationSettings, station, point);

						// The plots offered depend on the measured quantity. Conductivity,
						// Statistics and any other type get only the settings entry added above.
						switch (station.Type)
						{
							case ComparisonType.Conductivity:
								break;

							case ComparisonType.DissolvedOxegen:
							case ComparisonType.pH:
								AddContextSubMenuItem(item, "Time Series Plot", EditOptions.CalibrationTimeSeries, station, point);
								AddContextSubMenuItem(item, "Correlation Plot", EditOptions.CalibrationCorrelationPlot, station, point);
								break;

							case ComparisonType.Nutrients:
							case ComparisonType.Salinty:
								AddContextSubMenuItem(item, "Time Series Plot", EditOptions.CalibrationTimeSeries, station, point);
								break;

							case ComparisonType.Statistics:
								break;

							case ComparisonType.Temperature:
								AddContextSubMenuItem(item, "Vertical Profile Plot", EditOptions.CalibrationVerticalProfile, station, point);
								break;

							case ComparisonType.Constituents:
								AddContextSubMenuItem(item, "Cruise Line Plot", EditOptions.CalibrationConstituentsCruise, station, point);
								AddContextSubMenuItem(item, "Cruise Profile Plot", EditOptions.CalibrationCruiseProfile, station, point);
								break;
						}
					}
					break;

				case EditOptions.Bright_Wind_ValidWindStations:
				case EditOptions.Wind_ValidWindSubtype:
				case EditOptions.Wind_ValidWindRange:
				case EditOptions.Wind_PorosityMap:
				case EditOptions.Wind_HistogramFrequency:
				default:
					break;
			}
			return item;
		}

		private ToolStripMenuItem AddContextSubMenuItem(ToolStripMenuItem parent, string text, EditOptions opt, object obj, Point3D point, int idx = 0)
		{
			if (obj is Station)
			{
				var station = (Station)obj;
				var param = station.GetParamName(false);
				var s = string.Format("{0}", station.Name);
				if (!string.IsNullOrEmpty(param)) s += string.Format(", {0}", param);
			}

			var item = new ToolStripMenuItem(text, null, new EventHandler(ContextMenuItemClick));
			item.Tag = new ObjectEditOptions(opt, point, obj, m_selection, idx);
			parent.DropDownItems.Add(item);

			return item;
		}

		#endregion

		private void ClearPartialMasksIfEmpty()
		{
			if (m_model?.Grid != null)
			{
				// Partial masks are disabled only when a grid exists and has zero blocks;
				// otherwise the flag is left unchanged.
				if (m_model.Grid.BlockCount == 0)
				{
					m_model.Grid.ControlData.PartialMasksEnabled = false;
				}
			}
		}
	}
}
