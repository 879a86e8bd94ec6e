/*
 * Shows sediment bed cores as OpenGL points, either in one colour or coloured by each core's D50
 * through a colour ramp. Draw records the points into a display list once and replays it on later
 * frames, while labels are drawn outside that list on every frame. Labels are rebuilt from the
 * cores, and each new label reuses the styling of the old label at the same position. Cores are
 * exported either through BedSediment or as tab-separated X, Y, D50 and name rows.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
	public class EE_BedCoreViewLayer : ScatterLayer
	{
		protected bool m_ShowID = true;
		protected bool m_UseColorRamp = false;
		/// <summary>
		/// The limits start inverted so the first D50 seen replaces both; they are recomputed only
		/// when UseColorRamp is set to true.
		/// </summary>
		public float Dmin = float.MaxValue, Dmax = float.MinValue;
		public EE_BedCoreViewLayer(Viewer viewer, int id) : base(viewer, id, false)
		{
			m_savelabel = true;
		}
		public override void ExportDataClick(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog
				{
					Filter = "Sediment Bed Cores|*.dat|All files|*.*",
					InitialDirectory = FolderSettings.GetWorkingFolder()
				};
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					BedSediment.SaveSedimentBedCores(this, saveFileDialog.FileName);
					// The working folder moves only after the save returns; if it throws, the
					// catch reports the message and the folder is left unchanged.
					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override void Draw(Viewer viewer)
		{
			if (!m_visible) return;
			UpdateTransformations(viewer);
			// The point list is recorded only when no display list exists; otherwise the cached
			// list is replayed, so colour, size or ramp changes show only once the list has been
			// discarded.
			if (m_gl_id < 0)
			{
				BeginDisplayList();
				Color c = m_point_color;
				if (m_smooth)
					GL.Enable(EnableCap.PointSmooth);
				else
					GL.Disable(EnableCap.PointSmooth);
				GL.PointSize(m_size);
				//Draw to viewer
				GL.Begin(PrimitiveType.Points);
				if (m_UseColorRamp && m_colorramp != null)
				{
					foreach (BedCore b in m_objects)
					{
						c = m_colorramp.Interpolate(b.D50);
						GL.Color4(c);
						viewer.Vertex(b.X, b.Y, b.Z, _toViewer);
					}
				}
				else
				{
					GL.Color4(c);
					foreach (Point3D p in m_objects)
						viewer.Vertex(p.X, p.Y, p.Z, _toViewer);
				}
				GL.End();
				EndDisplayList();
			}
			CallDisplayList();
			// Labels are drawn outside the display list, so they follow label changes without
			// re-recording the points.
			if (m_labeled) m_label_list.Draw(viewer, _toViewer, m_isView3D);

		}

		public override void ChangePropertiesClick(object sender, EventArgs e)
		{
			frmSedBedCoreOpt frm = new frmSedBedCoreOpt(this);
			Utilities.SetControlCenter(m_manager.Parent, frm);
			if (frm.ShowDialog(m_manager.Parent) == DialogResult.OK)
			{
				ReDraw();
				m_manager.RefreshData();
				OnPropertiesChanged(sender, e);
			}
		}
		public void UpdateLables()
		{
			// The old list is kept so the label at index j copies the properties of the old label
			// at the same index: with 3 old labels and 5 cores, the first three keep their styling
			// and the last two get defaults. Label ids are 1-based (j + 1).
			LabelList old_labels = m_label_list;
			m_label_list = new LabelList();//clear
			int j = 0;
			foreach (BedCore o in m_objects) {
				o.ShowID = m_ShowID;
				TextLabel nt = new TextLabel(o.ToString(), o.X, o.Y, o.Z, j + 1);
				if (j < old_labels.Count) nt.UpdateProperties(old_labels[j]);
				m_label_list.Add(nt);//add at end
				j++;
			}
		}
		public void UpdateLablesDSM()
		{
			LabelList old_labels = m_label_list;
			m_label_list = new LabelList();//clear
			int j = 0;
			// Labels are already cleared here, so a null object list leaves an empty label list
			// rather than the old one.
			if (m_objects == null) return;

			for (int i = 0; i < m_objects.Count; i++)
			{
				// Here each entry of m_objects is itself a list of cores; j keeps running across
				// the lists, so ids and reused styles follow the flattened order.
				List<BedCore> bcs = (List<BedCore>)m_objects[i];
				foreach (BedCore o in bcs)
				{
					o.ShowID = m_ShowID;
					TextLabel nt = new TextLabel(o.ToString(), o.X, o.Y, o.Z, j + 1);
					if (j < old_labels.Count) nt.UpdateProperties(old_labels[j]);
					m_label_list.Add(nt);//add at end
					j++;
				}
			}
		}
		public bool ShowID
		{
			get
			{
				return m_ShowID;
			}
			set
			{
				m_ShowID = value;
				// The flag is pushed to every core and the labels are rebuilt, because each
				// label's text comes from the core's ToString.
				foreach (BedCore o in m_objects)
					o.ShowID = m_ShowID;
				UpdateLables();
			}
		}
		public bool UseColorRamp
		{
			get
			{
				return m_UseColorRamp;
			}
			set
			{
				m_UseColorRamp = value;
				if (m_UseColorRamp)
				{
					// Example: D50 values 0.2, 0.5 and 0.1 give limits 0.1 to 0.5. Setting the
					// flag to false leaves the ramp and the limits as they were.
					Dmin = float.MaxValue; Dmax = float.MinValue;
					foreach (BedCore b in m_objects)
					{
						if (Dmin > b.D50) Dmin = b.D50;
						if (Dmax < b.D50) Dmax = b.D50;
					}
					if (m_colorramp == null) m_colorramp = new EVRALIX.Common.Graphics.ColorRamp();
					m_colorramp.SetLimits(Dmin, Dmax);
				}
			}
		}
		/// <summary>
		/// Export the Model objects data to file
		/// </summary>
		/// <param name="FileName"></param>
		public override void ExportXYZ(string FileName, CoordinateSystem coordSys)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(FileName))
				{
					foreach (BedCore b in m_objects)
						sw.WriteLine("{0:F3}\t{1:F3}\t{2:F3}\t{3}", b.X, b.Y, b.D50, b.Name);
				}
			}
			catch (Exception e)
			{
				// Write errors are reported here rather than rethrown to the caller.
				EVRALIX.Common.CommonLib.ShowReadWriteFileError(FileName, e);
			}
		}

	}
}
