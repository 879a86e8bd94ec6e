/*
 * Fills the 2D view's right-click menu with label actions and nested edit items, each tagged so
 * the shared click handler knows the option, point, target and selection, and turns off partial
 * masks once the model grid holds no blocks.
 */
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
			// Non-editable label layers get no menu items.
			if (layer.IsEditable == false) return;

			// Edit and delete appear only when exactly one object is selected and it is a text
			// label; no selection or several objects offer creation instead.
			if (m_selection.Objects.Count == 1 && m_selection[0] is TextLabel)
			{
				AddContextMenuItem("Edit Label", EditOptions.EditLabel, null, pt);
				AddContextMenuItem("Delete Label", EditOptions.DeleteLabel, null, pt);
			}
			else
				AddContextMenuItem("Create New Label", EditOptions.CreateLabel, null, pt);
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
			// ContextMenuItemClick reads this tag to dispatch the edit; idx defaults to 0.
			item.Tag = new ObjectEditOptions(opt, point, obj, m_selection, idx);
			parent.DropDownItems.Add(item);

			return item;
		}

		#endregion

		private void ClearPartialMasksIfEmpty()
		{
			// A missing model or grid leaves the setting unchanged.
			if (m_model?.Grid != null)
			{
				if (m_model.Grid.BlockCount == 0)
				{
					m_model.Grid.ControlData.PartialMasksEnabled = false;
				}
			}
		}
	}
}
