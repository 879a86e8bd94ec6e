/*
 * Handles the 3D view form's toolbar and menu actions: exporting images and video, opening the
 * settings, light, clip, time-frame and layout dialogs, switching the mouse mode, and releasing
 * resources when the form closes. Most handlers are thin and pass the work to members of the same
 * partial class, such as EditSettings, ViewFullExtent, ManageControls and UpdateTimeFrames.
 * Dialogs that change a layer or the timing apply their result only when they return OK. The mouse
 * mode lives in m_active_mode and is handed on through SyncInteractionTool3D.
 */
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
		// Each export builds a fresh CaptureWindows bound to the model, the time control and the
		// GL surface, then passes false and the "3D_" prefix to ExportVideo.
		CaptureWindows captureWindows = new CaptureWindows(this, m_model, timeControl1, glControl1);
		captureWindows.ExportVideo(false, "3D_");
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

	/// <summary>
	/// LayoutSerializer does the reading with the given section and flags, and the method always
	/// returns true.
	/// </summary>
	public bool LoadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true)
	{
		LayoutSerializer.ReadIniFile(fi, section, isLocation, isShow);
		return true;
	}

	private void ResetControls()
	{
		ResetControl(layerControl1);
		ResetControl(m_legend);
		ResetControl(lblCellInfo);
	}

	private void mnu3DSettings_Click(object sender, EventArgs e)
	{
		EditSettings();
	}

	private void mnuLightSettings_Click(object sender, EventArgs e)
	{
		// UpdateLight is subscribed so the dialog can push changes while it is open. On OK it runs
		// once more with this handler's own sender and args.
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

	private void btnClip3D_Click(object sender, EventArgs e)
	{
		// The type tests run in the order GridLayer, EE_Volume, EE_Surface, so a layer matching
		// more than one type takes the first branch that matches.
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
			// A null SelectedLayer fails every type test and also ends here.
			DialogService.Show("Clipping/Blanking is not available for the selected layer! ", "Clipping/Blanking", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void btnFrames_Click(object sender, EventArgs e)
	{
		Model model = m_model;
		if (model == null)
		{
			return;
		}
		TimeFrame timeFrame = null;
		// The frame to edit comes from a menu item's Tag. The designer gives btn3DTimingFrames no
		// Tag, so a click on it passes null to the dialog.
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
			UpdateTimeFrames(true, currentTime);
		}
	}

	private void mnuManageControls_Click(object sender, EventArgs e)
	{
		ManageControls();
	}

	private void btnOpenLayout_Click(object sender, EventArgs e)
	{
		// Open and save share one file filter, and only the load flag tells them apart.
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
		// For example, in tspView3D btnViewXY3D has Tag "0" and keeps its check, while btnViewWE3D
		// with "1" and btn2DHPan with "2" are unchecked. Items that are not ToolStripButtons are
		// skipped.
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
		// The mode is stored first, and the cursor is set from it. SyncInteractionTool3D runs
		// last, after both the mode and the cursor have been updated.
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
		// Nothing is unchecked here, so in TOOL or any other mode the buttons keep whatever state
		// they already had.
		MouseMode mouseMode = m_active_mode;
		// Only PAN leads to a checked button here.
		if (mouseMode != MouseMode.TOOL && mouseMode == MouseMode.PAN)
		{
			btn2DHPan.Checked = true;
		}
	}

	public override string ToString()
	{
		return "View 3D";
	}

	private void frmView3D_FormClosed(object sender, FormClosedEventArgs e)
	{
		// Rotation is finalized before the timer is stopped and disposed.
		if (m_IsRotateZ)
		{
			FinalizeRotationZ(null);
		}
		// The timer is stopped before it is disposed, so no further ticks run during teardown.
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
		// m_treeProjection may be null, and the null-conditional call skips it in that case.
		m_treeProjection?.Dispose();
		((Component)(object)glControl1).Dispose();
		((Component)(object)layerControl1).Dispose();
		((Component)(object)timeControl1).Dispose();
		((Component)(object)statusStrip1).Dispose();
		((Component)(object)this).Dispose();
	}

}
