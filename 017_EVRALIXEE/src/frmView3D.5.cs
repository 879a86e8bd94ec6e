using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.EE;

public partial class frmView3D : frmBase, IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
{
	public void ExportAnimation_Event(object sender, EventArgs e)
	{
		CaptureWindows captureWindows = new CaptureWindows(this, m_model, timeControl1, glControl1);
		captureWindows.ExportVideo(preview: false, "3D_");
	}

	public void ExportBitmap_Event(object sender, EventArgs e)
	{
		ExportBitmap();
	}

	private void ExportBitmap()
	{
		CaptureWindows captureWindows = new CaptureWindows(this, m_model, timeControl1, glControl1);
		captureWindows.ExportBitmap("3D_");
	}

	public void Save3DLayout_Event(object sender, EventArgs e)
	{
		LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", load: false);
	}

	public void Load3DLayout_Event(object sender, EventArgs e)
	{
		LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", load: true);
	}

	public void WriteIniFile(StreamWriter fo, string Section, int type = 3)
	{
		LayoutSerializer.WriteIniFile(fo, Section, type);
	}

	public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true)
	{
		LayoutSerializer.ReadIniFile(fi, section, isLocation, isShow);
	}

	private void QA_CheckLayerControlPosition()
	{
		int num = 5;
		int num2 = 5;
		int width = glControl1.Width;
		int height = glControl1.Height;
		// A margin of 5 pixels from the top and left is allowed, and the panel must fit inside the
		// GL control. Otherwise it goes back to 10,10 at half the control size, so an 800x600 view
		// gives a 400x300 panel.
		if (layerControl1.Left < num || layerControl1.Top < num2 || layerControl1.Width <= 0 || layerControl1.Width > width || layerControl1.Height <= 0 || layerControl1.Height > height)
		{
			layerControl1.Left = 10;
			layerControl1.Top = 10;
			layerControl1.Width = width / 2;
			layerControl1.Height = height / 2;
		}
	}

	public bool LoadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true)
	{
		return LayoutSerializer.LoadIniFile(fi, section, isLocation, isShow);
	}

	private void ResetControls()
	{
		ResetControl(layerControl1);
		ResetControl(m_legend);
		ResetControl(lblCellInfo);
	}

	private void frmView3D_Activated(object sender, EventArgs e)
	{
		glControl1.Focus();
		// The context is made current before SetView so the view is set against this window's GL
		// context.
		glControl1.MakeCurrent();
		m_viewer.SetView(glControl1.ClientRectangle, false);
	}

	private void btnLayers3D_Click(object sender, EventArgs e)
	{
		btnLayers3D.Checked = ToggleLayerControl();
	}

	private void mnu3DSettings_Click(object sender, EventArgs e)
	{
		EditSettings();
	}

	private void mnuLightSettings_Click(object sender, EventArgs e)
	{
		frmLightOptions frmLightOptions = new frmLightOptions();
		frmLightOptions.UpdateLight += UpdateLight;
		if (frmLightOptions.ShowDialog() == DialogResult.OK)
		{
			UpdateLight(sender, e);
		}
	}

	private void btnViewExtent3D_Click(object sender, EventArgs e)
	{
		ViewFullExtent();
	}

	private void btnViewXY3D_Click(object sender, EventArgs e)
	{
		int num = 0;
		if (sender is ToolStripButton)
		{
			// The Tag holds the side index. Any other sender type gives side 0.
			num = Convert.ToInt16((sender as ToolStripButton).Tag);
		}
		else if (sender is ToolStripMenuItem)
		{
			num = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
		}
		ViewSide(num);
	}

	private void btnClipI3D_Click(object sender, EventArgs e)
	{
		int num = Convert.ToInt16((sender as ToolStripButton).Tag);
		frmAnimateBlanking frmAnimateBlanking = new frmAnimateBlanking(this, m_model, num);
		Utilities.SetControlCenter(this, frmAnimateBlanking);
		if (frmAnimateBlanking.ShowDialog() == DialogResult.OK)
		{
			AnimateBlanking();
		}
	}

	private void btnClip3D_Click(object sender, EventArgs e)
	{
		object selectedLayer = SelectedLayer;
		if (selectedLayer is GridLayer)
		{
			GridLayer gridLayer = (GridLayer)selectedLayer;
			// Volumes open the clip dialog with true. Grids and surfaces pass false.
			if (new frmClip3D(gridLayer, false).ShowDialog() == DialogResult.OK)
			{
				// Rebuilds the layer at its own current time step so the new clipping shows.
				gridLayer.Update3D((EVRALIX.Common.OpenGL.Viewer)null, gridLayer.Time, gridLayer.TimeIdx);
			}
		}
		else if (selectedLayer is EE_Volume)
		{
			EE_Volume eE_Volume = (EE_Volume)selectedLayer;
			if (new frmClip3D(eE_Volume, true).ShowDialog() == DialogResult.OK)
			{
				eE_Volume.Update3D((EVRALIX.Common.OpenGL.Viewer)null, eE_Volume.Time, eE_Volume.TimeIdx);
			}
		}
		else if (selectedLayer is EE_Surface)
		{
			EE_Surface eE_Surface = (EE_Surface)selectedLayer;
			if (new frmClip3D(eE_Surface, false).ShowDialog() == DialogResult.OK)
			{
				eE_Surface.Update3D((EVRALIX.Common.OpenGL.Viewer)null, eE_Surface.Time, eE_Surface.TimeIdx);
			}
		}
		else
		{
			DialogService.Show("Clipping/Blanking is not available for the selected layer! ", "Clipping/Blanking", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void btnRotateZ_Click(object sender, EventArgs e)
	{
		// The handler is added only once, so repeated clicks do not stack subscriptions.
		if (OnRotationZStop == null)
		{
			OnRotationZStop += RotationZStop;
		}
		AnimateRotationZ(btnRotateZ.Checked);
		// The button mirrors m_IsRotateZ after the call, not the clicked state.
		btnRotateZ.Checked = m_IsRotateZ;
	}

	private void btnFrames_Click(object sender, EventArgs e)
	{
		Model model = m_model;
		if (model == null)
		{
			return;
		}
		TimeFrame timeFrame = null;
		if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag != null)
		{
			timeFrame = (sender as ToolStripMenuItem).Tag as TimeFrame;
		}
		// The current time is read before the dialog opens so UpdateTimeFrames can restore it
		// afterwards.
		double currentTime = timeControl1.GetTime(model.JsonInputData.RunControl.Timing.BaseDate);
		frm_TimeFrame frm_TimeFrame = new frm_TimeFrame(this, model, TimeFrames, timeFrame);
		Utilities.SetControlCenter(this, frm_TimeFrame);
		if (frm_TimeFrame.ShowDialog(this) == DialogResult.OK)
		{
			UpdateTimeFrames(setTime: true, currentTime);
		}
	}

	private void mnuManageControls_Click(object sender, EventArgs e)
	{
		ManageControls();
	}

	private void btnOpenLayout_Click(object sender, EventArgs e)
	{
		LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", load: true);
	}

	private void btnSaveLayout_Click(object sender, EventArgs e)
	{
		LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", load: false);
	}

	private void btnGraphics_Click(object sender, EventArgs e)
	{
		ExportBitmap();
	}

	private void ResetToolStripCheck(ToolStrip control)
	{
		foreach (object item in control.Items)
		{
			if (item is ToolStripButton)
			{
				ToolStripButton toolStripButton = (ToolStripButton)item;
				// Only buttons with a positive Tag are mode buttons. A null or zero Tag converts
				// to 0, and those buttons keep their state.
				if (Convert.ToInt32(toolStripButton.Tag) > 0)
				{
					toolStripButton.Checked = false;
				}
			}
		}
	}

	public void ChangeMouseModeState(MouseMode mode)
	{
		m_active_mode = mode;
		switch (m_active_mode)
		{
		case MouseMode.TOOL:
			Cursor = Cursors.Cross;
			break;
		case MouseMode.PAN:
			Cursor = Cursors.SizeAll;
			break;
		default:
			Cursor = Cursors.Default;
			break;
		}
		SyncInteractionTool3D();
	}

	private void Active_Mode()
	{
		MouseMode mouseMode = m_active_mode;
		// Only PAN leads to a checked button here.
		if (mouseMode != MouseMode.TOOL && mouseMode == MouseMode.PAN)
		{
			btn2DHPan.Checked = true;
		}
	}

	private void btn3DPan_Click(object sender, EventArgs e)
	{
		int num = 0;
		bool flag;
		if (sender is ToolStripButton)
		{
			ToolStripButton toolStripButton = (ToolStripButton)sender;
			num = Convert.ToInt16(toolStripButton.Tag);
			flag = toolStripButton.Checked;
		}
		else
		{
			return;
		}
		// flag is the state before this click, because the button is toggled by hand at the end.
		// Clicking an active mode button drops back to ZOOMBOX.
		if (flag)
		{
			ChangeMouseModeState(MouseMode.ZOOMBOX);
		}
		else
		{
			ResetToolStripCheck(tspView3D);
			// The button Tag is cast straight to MouseMode, so the tags must match the enum
			// values.
			if (num > 0)
			{
				ChangeMouseModeState((MouseMode)num);
			}
		}
		if (sender is ToolStripButton)
		{
			((ToolStripButton)sender).Checked = !flag;
		}
	}

	public override string ToString()
	{
		return "View 3D";
	}

	public void UpdateGridLayers()
	{
		for (int i = 0; i < m_layers.Count; i++)
		{
			Layer obj = (Layer)(object)m_layers[i];
			if (obj is EFDC_Layer)
			{
				((Layer)(obj as EFDC_Layer)).ClearDisplayList();
				(obj as EFDC_Layer).UpdateCoordSys();
			}
			if (obj is BoundaryLayer)
			{
				(obj as BoundaryLayer).GenerateLabels();
			}
		}
	}

	public Tuple<Point, Point> GetExportPoints()
	{
		Point point = WinCapture.PointToCurrentScreen(glControl1, Point.Empty);
		// The second point is the top-left corner plus the control's size, in screen coordinates.
		Point point2 = new Point(point.X + glControl1.Width, point.Y + glControl1.Height);
		return Tuple.Create(point, point2);
	}

	private void frmView3D_FormClosed(object sender, FormClosedEventArgs e)
	{
		// Rotation is finalized before the timer is stopped and disposed.
		if (m_IsRotateZ)
		{
			FinalizeRotationZ(null);
		}
		m_timer.Stop();
		((Component)(object)m_timer).Dispose();
		((Component)(object)m_legend).Dispose();
		m_selection.Dispose();
		// Only layers that implement IDisposable are disposed. The list is then cleared so no
		// disposed layer stays reachable.
		foreach (object layer in m_layers)
		{
			if (layer is IDisposable)
			{
				(layer as IDisposable).Dispose();
			}
		}
		m_layers.Clear();
		tokenSource.Dispose();
		m_treeProjection?.Dispose();
		((Component)(object)glControl1).Dispose();
		((Component)(object)layerControl1).Dispose();
		((Component)(object)timeControl1).Dispose();
		((Component)(object)statusStrip1).Dispose();
		((Component)(object)this).Dispose();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
