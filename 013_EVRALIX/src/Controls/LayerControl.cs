/*
 * Hosts a floating, draggable and resizable panel that lists the layers of a LayerManager and lets
 * the user change their view flags, order and editing state. The manager assigned through Layers
 * becomes the list's data source and raises OnChanged, which rebuilds the list and repaints the GL
 * control. Mouse clicks on the icon columns drawn by the owner-draw handler toggle visibility,
 * selection, editing and labels. Files reach the manager through the extension switch in
 * LoadLayerFromFile, whether they come from the open dialog or from drag and drop. Context menus
 * forward to the manager or raise events that the host form handles.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using OpenTK.WinForms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using Image = System.Drawing.Image;

namespace EVRALIX.Controls
{
	/// <summary>
	/// A WinForms user control with a header for moving, a footer for resizing and a layer list in
	/// between; the header and footer share one drag flag and one pointer reference.
	/// </summary>
	public class LayerControl : UserControl
	{
		#region  Class data

		// View storage
		protected LayerManager m_layers;
		/// <summary>
		/// Passed to each overlay, scatter, DEM, raster and image layer created by the load
		/// methods; its bounds are reset from the manager's bounds on layer changes.
		/// </summary>
		protected Common.OpenGL.View2D m_viewer; // the viewer may be changed in the control

		// GL Context
		GLControl m_control;

		/// <summary>
		/// Grows through Check as each loaded layer's bounds are merged in; the ADCP loader does
		/// not merge its layer's bounds.
		/// </summary>
		Bounds m_bounds = new Bounds();

		/// <summary>
		/// Distances in pixels from the parent's nearer vertical and horizontal edges, set by
		/// LocateAnchor and applied by AdjustAnchor.
		/// </summary>
		int m_vert_dist = 10;
		int m_horz_dist = 10;
		int m_gap = 4;           // space between header and first item

		bool m_top_anchor = true; // record relation to anchor
		bool m_left_anchor = true;

		/// <summary>
		/// The layer last put into edit mode, or the layer chosen through SelectedLayer; null once
		/// editing is switched off.
		/// </summary>
		protected object m_edit_layer;
		/// <summary>
		/// While set, each layer change also resets the viewer's bounds to the manager's bounds.
		/// </summary>
		bool m_first = true;

		#endregion
		#region events

		/// <summary>
		/// Raised by Redraw after the GL control is invalidated, so the host can repaint other
		/// views.
		/// </summary>
		public event EvralixEventHandler OnRedraw;
		public event EventHandler SaveLayersSettingsEvent;
		public event EventHandler LoadLayersSettingsEvent;

		public event EventHandler Save2DLayoutEvent;
		public event EventHandler Load2DLayoutEvent;
		public event EventHandler Save3DLayoutEvent;
		public event EventHandler Load3DLayoutEvent;

		// menu events
		public event EventHandler ExportBitmapEvent;
		public event EventHandler ExportDEMEvent;
		public event EventHandler ExportAVIEvent;
		public event EventHandler ExportAvgTSEvent;

		// select event
		public event EventHandler OnSelect;
		// editing layer event
		public event EventHandler OnEditingLayer;

		#endregion

		/// <summary>
		/// Set while the header or footer is pressed; the two panels share it together with m_move.
		/// </summary>
		bool m_isDragging;
		int m_drag_id = -1;
		int m_index;
		Point m_move;
		/// <summary>
		/// Width in pixels of the edge band where the header shows the move cursor and the footer
		/// shows the resize cursor.
		/// </summary>
		const int m_delta = 16;
		/// <summary>
		/// General menu; a layer's own Menu replaces it when a single row is right-clicked.
		/// </summary>
		protected ContextMenuStrip m_menu = new ContextMenuStrip();
		protected ContextMenuStrip m_menuMulti = new ContextMenuStrip();
		/// <summary>
		/// In single-view mode the icon columns are not drawn, and a click shows only the clicked
		/// layer.
		/// </summary>
		bool m_single_view;

		#region designer controls
		private System.ComponentModel.IContainer components;
		private Panel pnlHeader;
		private Button btnHide;
		private Label lblCaption;
		private ListBox lbxLayers;
		private Panel pnlFooter;
		private ImageList imageList1;
		private Button btnAdd;
		private Button btnImport;
		private Button btnDown;
		private Button btnUp;
		private Panel panel1;
		private Button btnMenu;
		#endregion

		#region access functions
		/// <summary>
		/// Setting a value casts it to Layer and makes it the only editable layer, so a non-Layer
		/// value throws.
		/// </summary>
		public object EditingLayer
		{
			get { return m_edit_layer; }
			set { SetLayerEditable((Layer)value, true); }
		}
		/// <summary>
		/// Sets the list selection and the edit layer reference together, without changing any
		/// layer's flags.
		/// </summary>
		public object SelectedLayer
		{
			get { return lbxLayers.SelectedItem; }
			set
			{
				lbxLayers.SelectedItem = value;
				m_edit_layer = value;
			}
		}
		public GLControl Control
		{
			get { return m_control; }
			set { m_control = value; }
		}
		/// <summary>
		/// Assign Control before this property, because the manager receives the GL control only
		/// here; each assignment also subscribes to the manager's OnChanged and rebinds the list.
		/// </summary>
		public LayerManager Layers
		{
			get { return m_layers; }
			set
			{
				m_layers = value;
				if (m_layers != null)
				{
					m_layers.Parent = ParentForm;
					m_layers.Control = m_control;
					m_layers.OnChanged += OnLayersChanged;
				}
				RefreshData();
			}
		}
		public Bounds Bounds
		{
			get { return m_bounds; }
			set { m_bounds = value; }
		}

		[Description("Header Caption")]
		[Category("Data")]
		public string Caption
		{
			get { return lblCaption.Text; }
			set { lblCaption.Text = value; }
		}
		/// <summary>
		/// Pending list drag: set on a press over the name area and cleared on mouse up or once the
		/// pointer passes the system drag threshold.
		/// </summary>
		bool isDragging;
		public bool SingleView
		{
			get { return m_single_view; }
			set { m_single_view = value; }
		}
		public int LayerIndex
		{
			get { return lbxLayers.SelectedIndex; }
			set { lbxLayers.SelectedIndex = value; }
		}
		#endregion

		#region constructors
		/// <summary>
		/// Builds the designer controls, menus, tooltips and icons in that order, because the menus
		/// and icons need the buttons that InitializeComponent creates.
		/// </summary>
		public LayerControl()
		{
			InitializeComponent();
			InitContexMenu();
			SetToolTips();

			// Double-buffered user painting with redraw on resize, so the floating panel repaints
			// without flicker.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// set up list control
			lbxLayers.SelectionMode = SelectionMode.MultiExtended;
			lbxLayers.ItemHeight = FontHeight + 6;
			Name = "Layer Control";
			AccessibleName = Name;

            LoadIcons();
		}

        private void LoadIcons()
        {
			LoadIcon(105, this.btnAdd);
			LoadIcon(106, this.btnImport); 
			LoadIcon(108, this.btnUp); 
			LoadIcon(107, this.btnDown);
        }

        /// <summary>
        /// Looks for an embedded PNG named from the given name, then falls back to the project
        /// resource table, and returns a square copy sized to the button, or null when neither
        /// source has it.
        /// </summary>
        public Bitmap LoadImage(Button ctrl, string name)
        {
            String resourceName = String.Format("EVRALIX.EE.Resources.{0}.png", name);
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            Stream myStream = myAssembly.GetManifestResourceStream(resourceName);
            ctrl.Margin = new Padding(3);
            // Example: a button 29 pixels high with a 3-pixel margin on each side gives 29 - 6 - 2
            // = 21, so the icon is scaled to 21 by 21.
            int usableSpace = ctrl.Height - ctrl.Margin.Vertical - 2;
            if (myStream != null)
            {
                Bitmap bm = new Bitmap(myStream);
                Bitmap x = new Bitmap(bm, new Size(usableSpace, usableSpace));
                return x;
            }
            else
            {
                // Only a Bitmap object from the resource table is accepted; any other resource
                // type gives null.
                var obj = EVRALIX.Properties.Resources.ResourceManager.GetObject(name);
                if (obj != null && obj is Bitmap)
                {

                    Bitmap bm = obj as Bitmap;
                    Bitmap x = new Bitmap(bm, new Size(usableSpace, usableSpace));
                    return x;
                }
                return null;
            }
        }


        /// <summary>
        /// The numeric id becomes the resource name; when no image is found, the button keeps the
        /// image the designer set.
        /// </summary>
        private void LoadIcon(int id, Button ctrl)
        {
            Bitmap bm = LoadImage(ctrl, id.ToString());
            if (bm != null)
            {
                ctrl.BackgroundImage = null;
                ctrl.Image = bm;
            }
        }

        /// <summary>
        /// The ToolTip is created locally and is not kept in a field.
        /// </summary>
        void SetToolTips()
		{
			ToolTip tip = new ToolTip();
			tip.SetToolTip(this.btnAdd, "Add New Model Layer");
			tip.SetToolTip(this.btnImport, "Import External Layer");
			tip.SetToolTip(this.btnUp, "Move the Selected Layer Up");
			tip.SetToolTip(this.btnDown, "Move the Selected Layer Down");
		}
		#endregion
		/// <summary>
		/// Invalidates the GL control first, then lets subscribers repaint their own views.
		/// </summary>
		private void Redraw()
		{
			if (m_control != null) m_control.Invalidate();
			if(OnRedraw != null)
			{
				OnRedraw(this);
			}
		}
		#region Public methods
		/// <summary>
		/// Selects the row whose item is the same object as the given layer; if no row matches, the
		/// first row is selected.
		/// </summary>
		public void SetSelectedIndex(Layer selected)
		{
			int index = 0;
			lbxLayers.ClearSelected();
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (ReferenceEquals(Layers[i] as Layer, selected))
				{
					index = i;
					break;
				}
			}
			lbxLayers.SelectedIndex = index;
		}
		/// <summary>
		/// Clearing DataSource before setting it again makes the list re-read the manager's list
		/// even when the manager returns the same list object.
		/// </summary>
		public void UpdateLayerControl()
		{
			lbxLayers.DataSource = null;
			lbxLayers.DataSource = m_layers.Layers;
			lbxLayers.Refresh();
			AutosizeControl();
		}
		/// <summary>
		/// Keeps the selected row positions, rebinds the list to the manager and selects the same
		/// positions again, so the selection follows positions and not layer objects.
		/// </summary>
		public void RefreshData()
		{
			List<int> selectedIndices = new List<int>();

			// remember selected item
			foreach (int index in this.lbxLayers.SelectedIndices.Cast<int>().Select(x => x).Reverse())
			{
				selectedIndices.Add(index);
			}

			Layer test = (Layer)this.lbxLayers.SelectedItem;

			// assign
			lbxLayers.DataSource = null;
			// With no manager the list is left empty and its size is not changed.
			if (m_layers != null)
			{
				lbxLayers.DataSource = m_layers.Layers;
				lbxLayers.DisplayMember = "Name";

				// restore selection
				try
				{
					// Any exception while restoring is swallowed, so the remaining indices and the
					// autosize are skipped.
					lbxLayers.ClearSelected();
					for (int j = 0; j < selectedIndices.Count; j++)
					{
						lbxLayers.SelectedIndices.Add(selectedIndices[j]);
					}

					AutosizeControl();
				}
				catch { }
			}

		}
		#endregion
		#region Event handlers
		/// <summary>
		/// Handles the manager's OnChanged: rebinds the list, resets the viewer's bounds while
		/// m_first is set, and invalidates the GL control.
		/// </summary>
		void OnLayersChanged(object sender, EventArgs e)
		{
			RefreshData();
			if (m_first && m_viewer != null)
			{
				m_viewer.Bounds.Assign(m_layers.Bounds);
				m_viewer.UpdateBounds();
			}
			if (m_control != null) m_control.Invalidate();
		}
		private void btnHide_Click(object sender, EventArgs e)
		{
			Visible = false;
		}
		public void ClearSelection()
		{
			lbxLayers.ClearSelected();
		}

		#region Listbox drawing
		/// <summary>
		/// The first check lets a right click on empty space through for the general menu, while a
		/// left click on empty space does nothing.
		/// </summary>
		void lbxLayers_MouseDown(object sender, MouseEventArgs e)
		{
			// return if not valid
			if (lbxLayers.IndexFromPoint(e.Location) == -1 && e.Button != MouseButtons.Right) return;

			int x = e.X;

			// With no row under the pointer, the current selection stands in as the clicked item.
			int index = lbxLayers.IndexFromPoint(e.Location);

			object selected;
			if (index == -1)
			{
				selected = lbxLayers.SelectedItem;
			}
			else
			{
				selected = lbxLayers.Items[index];
			}

			object item = selected;
			// Column width for hit tests; it equals the row height that the measure handler sets,
			// so the click columns line up with the icons the draw handler paints.
			int w = Font.Height + m_gap;


			// toggle for single view
			if (m_single_view && item is Layer)
			{
				// In single-view mode a click shows only the clicked layer. With no row under the
				// pointer, the current selection is used; with none, the general menu opens.
				foreach (Layer layer in m_layers)
				{
					layer.IsVisible = false;
				}
				(item as Layer).IsVisible = true;
			}
			// check mouse button
			else if (e.Button == MouseButtons.Right)
			{
				ContextMenuStrip menu;
				// With several rows selected, the multi-select menu opens and the selection is
				// kept; otherwise the row under the pointer becomes the only selection.
				if (lbxLayers.SelectedItems.Count > 1)
				{
					menu = m_menuMulti;
				}
				else
				{
					lbxLayers.ClearSelected();
					menu = m_menu;
					if (lbxLayers.IndexFromPoint(e.Location) != -1)
					{
						lbxLayers.SelectedIndex = lbxLayers.IndexFromPoint(e.X, e.Y);
						item = lbxLayers.SelectedItem; // get new item selected

						if (item is Layer)
						{
							menu = (item as Layer).Menu;
						}

					}
				}
				if (menu != null) menu.Show(lbxLayers, e.Location);
			}
			else if (item is Layer)
			{
				Layer layer = (Layer)item;


				// The four icon columns are hit by x: with a font height of 15, w is 19, so x 0–19
				// toggles visibility, 20–39 selectability, 40–59 editing and 60–79 labels; clicks
				// further right can start a drag.
				if (x < w + 1)
				{
					layer.IsVisible = !layer.IsVisible;
					lbxLayers.Refresh();
				}
				else if (x < 2 * w + 2)
				{
					// ready for edit event
					if (layer.IsEditable)
					{
						// An editable layer is always kept selectable, so a click here sets the
						// flag instead of toggling it.
						layer.IsSelectable = true;

						m_edit_layer = layer;
					}
					else layer.IsSelectable = !layer.IsSelectable;
					lbxLayers.Refresh();
				}
				else if (x < 3 * w + 3)
				{
					SetLayerEditable(layer, !layer.IsEditable);
				}
				else if (x < 4 * w + 4)
				{
					layer.IsLabeled = !layer.IsLabeled;
					lbxLayers.Refresh();
				}
				else if ((ModifierKeys != Keys.Control && ModifierKeys != Keys.Shift) &&
					lbxLayers.SelectedItems.Count == 1)
				{
					// start dragging
					isDragging = true;
					// The press point is kept so that the mouse move handler starts the drag only
					// after the pointer moves past the system drag size.
					dragStartPoint = e.Location;
				}
			}


			// notify select event if not null
			try
			{
				// Any exception thrown by an OnSelect handler is swallowed, and Redraw still runs.
				if (OnSelect != null)
				{
					OnSelect(this, e);
				}
			}
			catch { }

			Redraw();
		}
		/// <summary>
		/// Enables editing for one layer at a time: turning it on clears the flag on every other
		/// layer first, and an edited layer is also made selectable.
		/// </summary>
		public void SetLayerEditable(Layer layer, bool flag)
		{
			if (m_layers == null) return;
			if (layer == null) return;
			// Boundary layers cannot be put into edit mode while the model uses English units; the
			// user is told and nothing changes.
			if (layer is EVRALIX.EFDC.BoundaryLayer && EVRALIX.EFDC.Model.UnitSystemType == UnitSystem.English && flag)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show("You can only edit data in the Metric Mode. To edit turn off English Units Display");
				return;
			}
			// Clearing every layer first keeps at most one layer editable.
			if (flag)  // turn off others
			{
				foreach (Layer test in m_layers)
				{
					test.IsEditable = false;
				}
			}
			layer.IsEditable = flag;
			if (layer.IsEditable)
			{
				layer.IsSelectable = true;
				m_edit_layer = layer;
				if (OnEditingLayer != null) OnEditingLayer(this, null);
			}
			else m_edit_layer = null;
			lbxLayers.Refresh();
		}
		/// <summary>
		/// Paints one row: four square flag icons, each one row high with a 1-pixel gap, then the
		/// item's text, which is shifted right past the icons unless single-view mode is on.
		/// </summary>
		void lbxLayers_DrawItem(object sender, DrawItemEventArgs e)
		{
			// exit if no items exist
			int index = e.Index;
			if (index < 0) return;

			Rectangle rect = e.Bounds;
			int left = rect.Left;
			int top = rect.Top;

			FontStyle fntstyle = FontStyle.Regular;
			Font font = new Font(Font.FontFamily, e.Font.Size, fntstyle); ;

			Graphics g = e.Graphics;

			e.DrawBackground();

			// get layer style
			if (lbxLayers.Items[index] is Layer)
			{
				Layer layer = (Layer)lbxLayers.Items[index];
				if (!m_single_view)
				{
					int h = lbxLayers.ItemHeight;
					// Image list pairs: 0/1 visible or hidden, 2/3 selectable, 4/5 editable, 6/7
					// labeled; a hidden layer always shows the grey variant of the last three.
					g.DrawImage(imageList1.Images[!layer.IsVisible ? 1 : 0], left + 1, top, h, h);

					left += h + 1;
					g.DrawImage(imageList1.Images[layer.IsVisible && layer.IsSelectable ? 2 : 3], left + 1, top, h, h);

					left += h + 1;
					g.DrawImage(imageList1.Images[layer.IsVisible && layer.IsEditable ? 4 : 5], left + 1, top, h, h);

					left += h + 1;
					g.DrawImage(imageList1.Images[layer.IsVisible && layer.IsLabeled ? 6 : 7], left + 1, top, h, h);

					left += h + 1;
				}
				fntstyle = layer.IsVisible && layer.IsActive ? FontStyle.Bold : FontStyle.Regular;
			}

			// draw layer name
			if (!m_single_view) rect.X += left;
			// A 2-pixel top offset puts the text lower inside the row.
			rect.Y += 2;
			Brush brush = new SolidBrush(e.ForeColor);
			g.DrawString(lbxLayers.Items[index].ToString(), font, brush, rect);
			e.DrawFocusRectangle();
		}
		#endregion

		#endregion
		// mouse functions
		public void LocateAnchor()
		{
			// Records which edge the control sits nearest to on each axis, measured in the
			// parent's client area, so that AdjustAnchor can keep the same gaps when the parent
			// resizes.
			Rectangle r = Parent.ClientRectangle;
			int top = Top - r.Top;
			int left = Left - r.Left;
			int bottom = r.Right - Right;
			int right = r.Bottom - Bottom;

			// The top gap is compared with the gap between the control's bottom and the parent's
			// bottom, which is held in the variable named right; the smaller gap becomes the
			// anchor.
			m_top_anchor = Math.Abs(top) < Math.Abs(right);
			m_left_anchor = Math.Abs(left) < Math.Abs(bottom);

			m_vert_dist = m_top_anchor ? top : right; ;
			m_horz_dist = m_left_anchor ? left : bottom;

		}
		/// <summary>
		/// Moves the control back to its stored distance from the anchored edges; with no parent it
		/// does nothing.
		/// </summary>
		public void AdjustAnchor()
		{
			if (Parent != null)
			{
				Rectangle r = Parent.ClientRectangle;
				// Example: bottom anchoring with a 10-pixel distance in a 600-pixel-high client
				// area puts a 298-pixel control at Top 600 - 298 - 10 = 292.
				Top = m_top_anchor ? r.Top + m_vert_dist : r.Bottom - Height - m_vert_dist;
				Left = m_left_anchor ? r.Left + m_horz_dist : r.Right - Width - m_horz_dist;
			}
		}
		/// <summary>
		/// Stores the press point in header coordinates; the same handler also serves the caption
		/// label.
		/// </summary>
		void pnlHeader_MouseDown(object sender, MouseEventArgs e)
		{
			m_isDragging = true;
			m_move = e.Location;
		}
		void pnlHeader_MouseMove(object sender, MouseEventArgs e)
		{
			// Shows the move cursor within 16 pixels of the header's top or left edge; dragging
			// works anywhere on the header.
			if (e.Y <= m_delta || e.X <= m_delta) Cursor = Cursors.SizeAll;
			else Cursor = Cursors.Default;

			if (m_isDragging)
			{
				// The header moves with the control, so the pointer's offset from the press point
				// stays the distance moved and m_move does not need updating.
				int x = Left + (e.X - m_move.X);
				int y = Top + (e.Y - m_move.Y);

				// cannot go off screen
				if (x > 0 && y > 0
					&& x + Width < Parent.Width
					&& y + pnlHeader.Height + 10 < Parent.Height)
				{
					Left = x;
					Top = y;
				}
				// The move is rejected unless the whole control stays inside the parent, with room
				// for the header and 10 pixels more at the bottom.
				Redraw();
			}

		}
		/// <summary>
		/// Dropping the control sets the edge anchors again from its new position.
		/// </summary>
		void pnlHeader_MouseUp(object sender, MouseEventArgs e)
		{
			m_isDragging = false;
			LocateAnchor();
		}
		void pnlFooter_MouseDown(object sender, MouseEventArgs e)
		{
			m_isDragging = true;
			m_move = e.Location;
		}
		void pnlFooter_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_isDragging)
			{
				// The footer is docked at the bottom, so growing Height moves it down by the same
				// amount and the pointer's Y relative to the footer returns to m_move.Y.
				Width += e.X - m_move.X;
				Height += e.Y - m_move.Y;
				// The footer's left edge stays fixed while its width grows, so X needs a new
				// reference after each step to avoid counting the same movement twice.
				m_move.X = e.X;
			}
			// Shows the resize cursor within 16 pixels of the footer's right or bottom edge.
			if (e.Y >= pnlFooter.Height - m_delta || e.X >= pnlFooter.Width - m_delta) Cursor = Cursors.SizeNWSE;
			else Cursor = Cursors.Default;
		}
		void pnlFooter_MouseUp(object sender, MouseEventArgs e)
		{
			m_isDragging = false;
			LocateAnchor();
		}

		#region Data loading functions
		/// <summary>
		/// Each of these loaders builds a layer, reads the file into it, adds it to the manager and
		/// merges its bounds into m_bounds; the list is refreshed by the caller.
		/// </summary>
		public void LoadGridFile(string FileName, string LayerName, LayerType type)
		{
			// The constructor argument is the count of layers plus one, the position the new layer
			// will take.
			Common.Griding.CVL_Grid layer = new Common.Griding.CVL_Grid(m_layers.Count + 1);

			layer.Name = LayerName;
			layer.Type = type;
			layer.LoadFromFile(FileName);
			layer.OrthogonalDeviation();		// calculate orthogonal variations
			m_layers.AddLayer(layer, true,true);
			m_bounds.Check(layer.Bounds);   // check bounds
		}
		public void LoadVectorFile(string FileName, string LayerName, LayerType fileType)
		{
			// create new layer
			Common.ViewLayers.OverlayLayer layer = new Common.ViewLayers.OverlayLayer(m_viewer);
			layer.Name = LayerName;
			layer.Type = fileType;
			// opens like it is a vector
			layer.LoadFromFile(FileName);
            m_layers.AddLayer(layer, true, true);
			m_bounds.Check(layer.Bounds); // check bounds
		}
		public void LoadScatterFile(string FileName, string LayerName)
		{
			Common.ViewLayers.ScatterLayer layer = new Common.ViewLayers.ScatterLayer(m_viewer);
			layer.Name = LayerName;
			layer.LoadFromFileXYZ(FileName);
			m_layers.AddLayer(layer, true,true);
			m_bounds.Check(layer.Bounds); // check bounds
		}
		/// <summary>
		/// The reader used depends on fileType; a type with no case here leaves the DEM layer
		/// unread, but it is still added.
		/// </summary>
		public void LoadDEMFile(string fileName, string layerName, LayerType fileType, bool isView3D = false, List<Polyline3D> holes = null)
		{
			Common.ViewLayers.DemLayer layer = new Common.ViewLayers.DemLayer(m_viewer, isView3D, holes);
			
			switch (fileType)
			{
				case LayerType.ArcGISAsciiGrid: layer.ReadGridArcGISAscii(fileName); break;
				case LayerType.SurferASCIIGrid: layer.ReadGridSurferAscii(fileName); break;
				case LayerType.SurferGrid6: layer.ReadGridSurfer6(fileName); break;
				case LayerType.SurferGrid7: layer.ReadGridSurfer7(fileName); break;
				case LayerType.VerticalMapper: layer.ReadGridVM(fileName); break;
				case LayerType.EE_TBModel: layer.ReadGridTB2(fileName);break;
			}
			
			layer.Name = layerName;
			m_layers.AddLayer(layer,true,true);
			m_bounds.Check(layer.Bounds); // check bounds
		}
		public void LoadRasterFile(string FileName, string LayerName)
		{
			Common.ViewLayers.RasterLayer layer = new Common.ViewLayers.RasterLayer(m_viewer);
			layer.Name = LayerName;
			layer.LoadFromFile(FileName);
			m_layers.AddLayer(layer,true,true);
			m_bounds.Check(layer.Bounds); // check bounds
		}
		public void LoadGeoreferencedImages(string fileName, string layerName)
		{
			
			Common.ViewLayers.GeoImageLayer layer = new Common.ViewLayers.GeoImageLayer(m_viewer, m_layers.Count + 1);
			layer.Name = layerName;
			layer.LoadFromFile(fileName);

			m_layers.AddLayer(layer,true,true);
			m_bounds.Check(layer.Bounds); // check bounds

        }       
		

		/// <summary>
		/// Unlike the other loaders, this one does not merge the layer's bounds into m_bounds.
		/// </summary>
		public void LoadDataFileADCP(string fileName, string layerName)
		{
			Common.ViewLayers.ADCPLayer layer = new Common.ViewLayers.ADCPLayer(m_layers.Count + 1);
			layer.Name = layerName;
			layer.LoadFromFile(fileName);
			m_layers.AddLayer(layer, true,true);
		}
		/// <summary>
		/// Returns the first existing world file beside an image, trying each candidate extension
		/// in order, or null when none exists or the extension is not listed.
		/// </summary>
		static string FindWorldFile(string imageFileName)
		{
			string noExt = Path.ChangeExtension(imageFileName, null);
			// Example: "map.tif" gives candidates "map.tfw" then "map.tifw"; the comparison uses
			// the lower-case extension.
			string[] candidates = Path.GetExtension(imageFileName).ToLower() switch
			{
				".jpg" or ".jpeg" => new[] { noExt + ".jgw", noExt + ".jpgw", noExt + ".jgwx" },
				".tif" or ".tiff" => new[] { noExt + ".tfw", noExt + ".tifw" },
				".png" => new[] { noExt + ".pgw" },
				".bmp" => new[] { noExt + ".bpw" },
				".img" => new[] { noExt + ".igw" },
				".jp2" => new[] { noExt + ".j2w" },
				".sid" => new[] { noExt + ".sdw" },
				_ => Array.Empty<string>()
			};

			return Array.Find(candidates, File.Exists);
		}
		/// <summary>
		/// Returns the first Length bytes decoded with the system default encoding; a shorter file
		/// gives a shorter string.
		/// </summary>
		public string ReadSignature(string fileName,int Length)
		{
            string asciiID = string.Empty;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    br.BaseStream.Seek(0, SeekOrigin.Begin);

                    byte[] buffer = br.ReadBytes(Length);
					asciiID = Encoding.Default.GetString(buffer);
				}
			}
            return asciiID;
        }
		/// <summary>
		/// Chooses a loader from the lower-case extension and, for .grd, .asc and .txt, from the
		/// file's first four bytes; unknown extensions load nothing, and the wait cursor is shown
		/// while the load runs.
		/// </summary>
		public void LoadLayerFromFile(string fileName, LayerType type = LayerType.Default)
		{
			Cursor = Cursors.WaitCursor;
			string ext = Path.GetExtension(fileName).ToLower();
			string path = Path.GetDirectoryName(fileName);
			string name = Path.GetFileNameWithoutExtension(fileName);
            string asciiSig;

            switch (ext)
			{
				case ".gpc":
				case ".cvl":
					LoadGridFile(fileName, name, LayerType.CVLGrid);
					UpdateLayerControl();
					break;
				case ".grd":
                    // A .grd file with none of the known signatures is read as an EFDC grid.
                    asciiSig = ReadSignature(fileName, 4).ToUpper();
					// check for dem files
					if (asciiSig.Equals("NCOL"))
                    {
						LoadDEMFile(fileName, name, LayerType.ArcGISAsciiGrid, false,null);
					}
					else if (asciiSig.Equals("DSAA"))
					{
						LoadDEMFile(fileName, name, LayerType.SurferASCIIGrid, false, null);
					}
					else if (asciiSig.Equals("DSBB"))
					{
						LoadDEMFile(fileName, name, LayerType.SurferGrid6, false, null);
					}
					else if (asciiSig.Equals("DSRB"))
					{
						LoadDEMFile(fileName, name, LayerType.SurferGrid7, false, null);
					}
					else if (asciiSig.Equals("HGPC"))
					{
						LoadDEMFile(fileName, name, LayerType.VerticalMapper, false, null);
					}
					// else it is an EFDC depth or velocity grid
					else
					{
						LoadGridFile(fileName, name, LayerType.EFDCGrid);
					}
					UpdateLayerControl();
					break;
				case ".asc": case ".txt":  // EFDC velocity vector or ADCP Data or Simple Grid
                    if (type == LayerType.ADCP)
                    {
                        LoadDataFileADCP(fileName, name);
                    }
                    else
					{
						// An .asc or .txt file that is not ADCP and has neither known signature
						// loads nothing, though the list is still refreshed.
						asciiSig = ReadSignature(fileName, 4).ToUpper();
                        // check for dem files        
                        if (asciiSig.Equals("NCOL"))
                        {
                            LoadDEMFile(fileName, name, LayerType.ArcGISAsciiGrid, false, null);
                        }
                        else if (asciiSig.Equals("DSAA"))
                        {
                            LoadDEMFile(fileName, name, LayerType.SurferASCIIGrid, false, null);
                        }
                    }
					// In this branch, the refresh runs whether or not a layer was added.
					UpdateLayerControl();
                    break;
				case ".xyz": // EFDC Profile Data
					LoadScatterFile(fileName, name);
					UpdateLayerControl();
					break;
				case ".tb2": // EE_TB_Model
					LoadDEMFile(fileName, name, LayerType.EE_TBModel, false, null);
					UpdateLayerControl();
                    break;
                case ".ldb": // EFDC Polygon Data
					LoadVectorFile(fileName, name, LayerType.EFDCLDB);
					UpdateLayerControl();
					break;
				case ".spl":
					LoadVectorFile(fileName, name, LayerType.EFDCSPL);
					UpdateLayerControl();
					break;
                case ".p2d": // EFDC Grid Marks
					LoadVectorFile(fileName, name, LayerType.EFDCP2D);
					UpdateLayerControl();
					break;
                case ".bln": // EFDC Polygon Data
					LoadVectorFile(fileName, name, LayerType.TecplotBLN);
					UpdateLayerControl();
					break;
				case ".shp":
                    LoadVectorFile(fileName, name, LayerType.ShapeFile);
                    UpdateLayerControl();
                    break;
				case ".kml": case ".kmz":
					LoadVectorFile(fileName, name, LayerType.KML);
					UpdateLayerControl();
					break;

				case ".geo": // georeferenced images
					LoadGeoreferencedImages(fileName, name);
					UpdateLayerControl();
					break;

				// world file types
				case ".bpw": case ".sdw": case ".j2w": case ".jgw": case ".pgw": case ".tfw":
				case ".iwg": case ".igw": case ".jpgw": case ".jgwx": case ".tifw":
					LoadRasterFile(fileName, name);
					UpdateLayerControl();
					break;

				// ADCP data file types
				case ".plt": case ".adcp":
					LoadDataFileADCP(fileName, name);
					UpdateLayerControl();
					break;

				case ".jpg": case ".jp2": case ".bmp": case ".img": case ".tif": case ".sid": case ".png": case ".tiff": case ".jpeg":
					// An image is loaded only through its world file, whose path is passed to the
					// raster loader; without one, nothing is loaded and the list is not refreshed.
					string fileFound = FindWorldFile(fileName);
					if (fileFound != null)
					{
						//load as georeferenced image
						LoadRasterFile(fileFound, name);
						UpdateLayerControl();
					}
					break;
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns true once a file is chosen and handed to LoadLayerFromFile; a cancelled dialog
		/// or an exception shown to the user gives false.
		/// </summary>
		public bool OpenLayerFromFile()
		{
			try
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Title = "Open Data Layer";
				openFileDialog1.Filter = "All Files (*.*)|*.*|Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid (*.grd)|*.grd"
					+ "|Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz"
					+ "|ADCP Data|*.adcp;*.plt;*.txt|Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw|Raster Images|*.jpg;*.gif;*.png;*.bmp";
				openFileDialog1.FilterIndex = 1;
				openFileDialog1.RestoreDirectory = true;

				// open the dialog
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					// The type hint comes from the 1-based filter index and is passed to
					// LoadLayerFromFile, which uses it only to send .asc and .txt files to the
					// ADCP loader.
					LayerType FileType = LayerType.Default;

					switch (openFileDialog1.FilterIndex)
					{
						case 2:
							FileType = LayerType.CVLGrid;
							break;
                        case 3:
							FileType = LayerType.EFDCLDB;
							break;
                        case 4:
							FileType = LayerType.ADCP;
							break;
                        case 5:
                            FileType = LayerType.GeoImage;
                            break;
                        case 6:
							FileType = LayerType.Raster;
							break;
                    }

					LoadLayerFromFile(openFileDialog1.FileName, FileType);

					return true;
				}
			}
			catch (Exception err)
			{
				EVRALIX.Common.SystemHelpers.DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		private void lbxLayers_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = e.AllowedEffect;
		}
		/// <summary>
		/// Handles both dropped files and the list's own row drags; any exception is reported and
		/// the list is rebuilt.
		/// </summary>
		public void lbxLayers_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// checked for dropped files
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					// Each dropped file goes through the same extension switch as files opened
					// from the dialog.
					string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
					foreach (string filename in filenames)
					{
						LoadLayerFromFile(filename);
					}
				}
				else
				{
					// A row drag swaps the dragged selected row with the row under the drop point,
					// and the selection then follows to the drop position.
					Point p = lbxLayers.PointToClient(new Point(e.X, e.Y));
					int index = lbxLayers.IndexFromPoint(p);
					int selected = lbxLayers.SelectedIndex;
					// Dropping on empty space or on the dragged row itself changes nothing.
					if (index >= 0 & index != selected)
					{
						m_layers.Swap(index, selected);
						UpdateLayerControl();
						lbxLayers.ClearSelected();
						lbxLayers.SelectedIndex = index;
					}
				}
			}
			catch (Exception err)
			{
                EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(err);
                UpdateLayerControl();
            }
        }

		private void lbxLayers_MouseLeave(object sender, EventArgs e)
		{

		}

		private void lbxLayers_DragOver(object sender, DragEventArgs e)
		{

		}
		/// <summary>
		/// Draws the marker at the top edge of the given row, but only for an index inside the
		/// manager's range.
		/// </summary>
		private void DrawInsertionLine(int InsertionIndex)
		{
			if (InsertionIndex != -1 && InsertionIndex >= 0 && InsertionIndex < this.m_layers.Count)
			{
				Rectangle DrawBounds = this.lbxLayers.GetItemRectangle(InsertionIndex);
				int x1 = 0;
				int y = DrawBounds.Top;
				// The line width is limited to the control's client width.
				int width = System.Math.Min(DrawBounds.Width - DrawBounds.Left, this.ClientSize.Width);
				DrawInsertionLine(x1, y, width);
			}
		}
		/// <summary>
		/// Paints a red horizontal line from x1 to x1 + width with filled arrowheads at both ends,
		/// directly on the control's surface.
		/// </summary>
		private void DrawInsertionLine(int x1, int y, int width)
		{
			using (Graphics g = this.CreateGraphics())
			{
				int x2 = x1 + width;
				// Integer division halves 7 to 3, so each arrowhead spans from y - 3 to y + 3 and
				// is 7 pixels deep.
				int arrowHeight = 7;
				Point[] ArrowHeadLeft =
				{
					new Point(x1, y-arrowHeight /2),
					new Point(x1+arrowHeight,y),
					new Point(x1,y+arrowHeight /2)
					};

				Point[] ArrowHeadRight =
				{
					new Point(x2, y-arrowHeight /2),
					new Point(x2-arrowHeight,y),
					new Point(x2,y+arrowHeight /2)
					};

				using (Pen p = new Pen(Color.Red))
				{
					g.DrawLine(p, x1, y, x2 - 1, y);
				}

				using (Brush b = new SolidBrush(Color.Red))
				{
					g.FillPolygon(b, ArrowHeadLeft);
					g.FillPolygon(b, ArrowHeadRight);
				}
			}
		}
		#endregion
		#region context menu
		/// <summary>
		/// Replaces both menus: the general menu with layer actions and export items, and the
		/// multi-select menu that acts on the selected rows.
		/// </summary>
		public void InitContexMenu()
		{
			m_menu = new ContextMenuStrip();
			m_menu.Items.Add(new ToolStripMenuItem("Add New Layer ...", null, AddLayerClick));
			m_menu.Items.Add(new ToolStripMenuItem("Open Layer from File ...", null, OpenLayerClick));
			m_menu.Items.Add("-");
			m_menu.Items.Add(new ToolStripMenuItem("Turn All Layers On", null, TurnAllLayersOn));
			m_menu.Items.Add(new ToolStripMenuItem("Turn All Layers Off", null, TurnAllLayersOff));
			m_menu.Items.Add("-");
			m_menu.Items.Add(new ToolStripMenuItem("Generate Image", null, ExportBitmap));
			m_menu.Items.Add(new ToolStripMenuItem("Generate Animation", null, ExportAVI));
			m_menu.Items.Add(new ToolStripMenuItem("Generate DEM", null, ExportDEM));

			// multiple select menu
			m_menuMulti = new ContextMenuStrip();
			m_menuMulti.Items.Add(new ToolStripMenuItem("Turn Selected Layers On", null, TurnSelectedLayersOn));
			m_menuMulti.Items.Add(new ToolStripMenuItem("Turn Selected Layers Off", null, TurnSelectedLayersOff));
			m_menuMulti.Items.Add(new ToolStripMenuItem("Remove Selected Layers", null, RemoveSelectedLayers));
		}
		/// <summary>
		/// The text "-" appends a separator; any other text appends an item that stores the tag and
		/// uses the handler; items always go to the general menu.
		/// </summary>
		public void AddContextMenuItem(string text, EventHandler handler = null, int tag = 0)
		{
			// add separator
			if (text == "-")
			{
				m_menu.Items.Add(new ToolStripSeparator());
			}
			else
			{
				ToolStripMenuItem item = new ToolStripMenuItem(text, null, handler);
				item.Tag = tag;
				m_menu.Items.Add(item);
			}
		}
		public virtual void AddLayerClick(object sender, EventArgs e)
		{
			if (m_layers != null) m_layers.AddLayerClick(sender, e);
		}
		public virtual void OpenLayerClick(object sender, EventArgs e)
		{
			if (m_layers != null) m_layers.OpenLayerClick(sender, e);
		}
		public virtual void TurnAllLayersOn(object sender, EventArgs e)
		{
			if (m_layers != null) m_layers.Show(true);
		}
		public virtual void TurnAllLayersOff(object sender, EventArgs e)
		{
			if (m_layers != null) m_layers.Show(false);
		}
		public virtual void TurnSelectedLayersOn(object sender, EventArgs e)
		{
			if (m_layers != null)
			{
				foreach (object item in lbxLayers.SelectedItems)
				{
					Layer layer = (Layer)item;
					layer.IsVisible = true;
				}
				lbxLayers.Refresh();
				Redraw();
			}
		}
		public virtual void TurnSelectedLayersOff(object sender, EventArgs e)
		{
			if (m_layers != null)
			{
				foreach (object item in lbxLayers.SelectedItems)
				{
					Layer layer = (Layer)item;
					layer.IsVisible = false;
				}
				lbxLayers.Refresh();
				Redraw();
			}
		}
		/// <summary>
		/// Keeps only the unselected rows: it collects them, hands that list to the manager and
		/// rebinds the list box.
		/// </summary>
		public virtual void RemoveSelectedLayers(object sender, EventArgs e)
		{
			if (m_layers != null)
			{
				List<object> unselectedLayers = new List<object>();

				// get unselected layers and assign to layer manager
				for (int i = 0; i < lbxLayers.Items.Count; i++)
				{
					if (!lbxLayers.GetSelected(i)) unselectedLayers.Add(lbxLayers.Items[i]);
				}

				// The list box items are objects, so the manager's list is given plain objects in
				// their current display order.
				m_layers.Layers = unselectedLayers;

				lbxLayers.DataSource = null;
				lbxLayers.DataSource = m_layers.Layers;

				Redraw();
			}
		}
		public virtual void SaveLayersSettings(object sender, EventArgs e)
		{
			if (SaveLayersSettingsEvent != null) SaveLayersSettingsEvent(sender, e);
		}
		public virtual void LoadLayersSettings(object sender, EventArgs e)
		{
			if (LoadLayersSettingsEvent != null) LoadLayersSettingsEvent(sender, e);
		}
		public virtual void ExportBitmap(object sender, EventArgs e)
		{
			if (ExportBitmapEvent != null) ExportBitmapEvent(sender, e);
		}
		public virtual void ExportAVI(object sender, EventArgs e)
		{
			if (ExportAVIEvent != null) ExportAVIEvent(sender, e);
		}
		public virtual void ExportDEM(object sender, EventArgs e)
		{
			if (ExportDEMEvent != null) ExportDEMEvent(sender, e);
		}
		public virtual void ExportAvgTS(object sender, EventArgs e)
		{
			if (ExportAvgTSEvent != null) ExportAvgTSEvent(sender, e);
		}
		#endregion

		#region button clicks
		private void btnAdd_Click(object sender, EventArgs e)
		{
			m_layers.AddLayerClick(this.Parent, e);
		}
		private void btnImport_Click(object sender, EventArgs e)
		{
			m_layers.OpenLayerClick(this.Parent, e);
		}
		private void btnNew_Click(object sender, EventArgs e)
		{
			m_layers.NewLayerClick(this.Parent, e);
		}
		/// <summary>
		/// Swaps the selected layer with the one above it and moves the selection up; the first row
		/// cannot move up.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			if (lbxLayers.SelectedIndex == -1) return;
			int selected = lbxLayers.SelectedIndex;
			if (selected > 0)
			{
				m_layers.Swap(selected, selected - 1);
				lbxLayers.SelectedIndex = selected - 1;
				UpdateLayerControl();
				Redraw();
			}
		}
		/// <summary>
		/// Swaps the selected layer with the one below it; the last row cannot move down.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			if (lbxLayers.SelectedIndex == -1) return;
			int selected = lbxLayers.SelectedIndex;
			if (selected < m_layers.Count - 1)
			{
				m_layers.Swap(selected, selected + 1);
				// Clearing the index before setting it forces a selection change even if the list
				// box already holds the same index.
				lbxLayers.SelectedIndex = -1;
				lbxLayers.SelectedIndex = selected + 1;
				UpdateLayerControl();
				Redraw();
			}
		}
		/// <summary>
		/// The 2D layout event is preferred; the 3D event is raised only when no 2D handler is
		/// attached, and the same holds for loading.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if (Save2DLayoutEvent != null) Save2DLayoutEvent(sender, e);
			else
				if (Save3DLayoutEvent != null) Save3DLayoutEvent(sender, e);
		}
		private void btnLoad_Click(object sender, EventArgs e)
		{
			if (Load2DLayoutEvent != null) Load2DLayoutEvent(sender, e);
			else
				if (Load3DLayoutEvent != null) Load3DLayoutEvent(sender, e);
		}

		private void btnAdd_MouseHover(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
		}    //bug fix to improve cursor appearance
		#endregion

		private void btnMenu_Click(object sender, EventArgs e)
		{
			Point p = new Point(btnMenu.Left, btnMenu.Bottom);
			m_menu.Show(this, p);
		}
		private void lbxLayers_KeyDown(object sender, KeyEventArgs e)
		{

		}
		/// <summary>
		/// Marking every key press handled stops the list box from changing its selection when the
		/// user types.
		/// </summary>
		private void lbxLayers_KeyPress(object sender, KeyPressEventArgs e)
		{
			// assume key stroke is to select an item
			e.Handled = true;
		}
		// this method resizes the control to hold the layer names
		private void AutosizeControl()
		{
			// Grows the control, and never shrinks it, so that the longest layer name, the four
			// icon columns and the footer buttons fit.
			Graphics g = lbxLayers.CreateGraphics();

			// find width
			float width = 0;
			float height = 0;
			for (int i = 0; i < lbxLayers.Items.Count; i++)
			{
				float itemwidth = g.MeasureString(lbxLayers.Items[i].ToString(), lbxLayers.Font).Width;
				if (itemwidth > width) width = itemwidth;
				height += lbxLayers.GetItemHeight(i);
			}

			g.Dispose();

			// Each icon column is one row high, so the width adds four row heights, 6 pixels of
			// padding and 16 more when the rows are taller than the list, which leaves room for a
			// scrollbar.
			float stopwidth = lbxLayers.ItemHeight;

			// size height
			height += pnlHeader.Height + pnlFooter.Height + 6;

			// The height never falls below the bottom of the down button plus 8 pixels.
			int buttonHeight = btnDown.Top + btnDown.Height + 8;

			if (height < buttonHeight) height = buttonHeight;

			if (Height < height) Height = (int) height;

			// size width
			width += 6 + stopwidth * 4 + (height > lbxLayers.Height - m_gap ? 16 : 0);

			// mininuim control deignated sizes
			int buttonWidth = btnAdd.Left + btnDown.Left + btnDown.Width;

			if (width < buttonWidth) width = buttonWidth;

			// Example: a 120-pixel name with 19-pixel rows and no scrollbar needs 120 + 6 + 76 =
			// 202 pixels, unless the button row needs more.
			if (Width < width) Width = (int) width;


		}

		/// <summary>
		/// Gives every row the control's font height plus the gap; the draw handler uses this
		/// height as the icon size, and the mouse handler uses it as the column width.
		/// </summary>
		private void lbxLayers_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			lbxLayers.ItemHeight = this.Font.Height + m_gap;
		}

		private Point dragStartPoint = Point.Empty;
		/// <summary>
		/// Starts a row drag only once the pointer moves past the system drag size from the press
		/// point, so small movements during a click stay clicks.
		/// </summary>
		private void lbxLayers_MouseMove(object sender, MouseEventArgs e)
		{
			if (isDragging)
			{
				if (Math.Abs(e.X - dragStartPoint.X) > SystemInformation.DragSize.Width ||
				Math.Abs(e.Y - dragStartPoint.Y) > SystemInformation.DragSize.Height)
				{
					isDragging = false;

					if (ModifierKeys != Keys.Control && ModifierKeys != Keys.Shift)
					{
						// The selected item is the drag data; the drop handler sees that it is not
						// a file drop and swaps rows.
						lbxLayers.DoDragDrop(lbxLayers.SelectedItem, DragDropEffects.Move);
					}
				}
			}
		}

		/// <summary>
		/// Releasing the button before the threshold is crossed cancels the pending drag.
		/// </summary>
		private void lbxLayers_MouseUp(object sender, MouseEventArgs e)
		{
			if (isDragging)
			{
				isDragging = false;
			}
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: header, list panel and footer are docked, and the image list keys are
		/// in the order the draw handler indexes them, with pairs 0–1, 2–3, 4–5 and 6–7.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LayerControl));
			pnlHeader = new Panel();
			btnHide = new Button();
			btnMenu = new Button();
			lblCaption = new Label();
			lbxLayers = new ListBox();
			pnlFooter = new Panel();
			btnDown = new Button();
			btnUp = new Button();
			btnImport = new Button();
			btnAdd = new Button();
			imageList1 = new ImageList(components);
			panel1 = new Panel();
			pnlHeader.SuspendLayout();
			pnlFooter.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// pnlHeader
			// 
			pnlHeader.BorderStyle = BorderStyle.FixedSingle;
			pnlHeader.Controls.Add(btnHide);
			pnlHeader.Controls.Add(btnMenu);
			pnlHeader.Controls.Add(lblCaption);
			pnlHeader.Dock = DockStyle.Top;
			pnlHeader.Location = new Point(0, 0);
			pnlHeader.Margin = new Padding(4, 3, 4, 3);
			pnlHeader.Name = "pnlHeader";
			pnlHeader.Size = new Size(295, 32);
			pnlHeader.TabIndex = 0;
			pnlHeader.MouseDown += pnlHeader_MouseDown;
			pnlHeader.MouseMove += pnlHeader_MouseMove;
			pnlHeader.MouseUp += pnlHeader_MouseUp;
			// 
			// btnHide
			// 
			btnHide.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnHide.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point);
			btnHide.Location = new Point(264, 0);
			btnHide.Margin = new Padding(0);
			btnHide.Name = "btnHide";
			btnHide.Padding = new Padding(1, 0, 0, 0);
			btnHide.Size = new Size(28, 28);
			btnHide.TabIndex = 1;
			btnHide.Text = "×";
			btnHide.UseVisualStyleBackColor = true;
			btnHide.Click += btnHide_Click;
			btnHide.MouseHover += btnAdd_MouseHover;
			// 
			// btnMenu
			// 
			btnMenu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnMenu.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point);
			btnMenu.Location = new Point(231, 0);
			btnMenu.Margin = new Padding(0);
			btnMenu.Name = "btnMenu";
			btnMenu.Padding = new Padding(1, 0, 0, 0);
			btnMenu.Size = new Size(28, 28);
			btnMenu.TabIndex = 1;
			btnMenu.Text = "≡";
			btnMenu.UseVisualStyleBackColor = true;
			btnMenu.Click += btnMenu_Click;
			btnMenu.MouseHover += btnAdd_MouseHover;
			// 
			// lblCaption
			// 
			lblCaption.AutoSize = true;
			lblCaption.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point);
			lblCaption.Location = new Point(4, 6);
			lblCaption.Margin = new Padding(4, 0, 4, 0);
			lblCaption.Name = "lblCaption";
			lblCaption.Size = new Size(108, 15);
			lblCaption.TabIndex = 0;
			lblCaption.Text = "View Layer Control";
			lblCaption.MouseDown += pnlHeader_MouseDown;
			lblCaption.MouseMove += pnlHeader_MouseMove;
			lblCaption.MouseUp += pnlHeader_MouseUp;
			// 
			// lbxLayers
			// 
			lbxLayers.AllowDrop = true;
			lbxLayers.Dock = DockStyle.Fill;
			lbxLayers.DrawMode = DrawMode.OwnerDrawVariable;
			lbxLayers.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point);
			lbxLayers.FormattingEnabled = true;
			lbxLayers.ItemHeight = 15;
			lbxLayers.Location = new Point(0, 0);
			lbxLayers.Margin = new Padding(4, 3, 4, 3);
			lbxLayers.Name = "lbxLayers";
			lbxLayers.Size = new Size(295, 226);
			lbxLayers.TabIndex = 1;
			lbxLayers.DrawItem += lbxLayers_DrawItem;
			lbxLayers.DragDrop += lbxLayers_DragDrop;
			lbxLayers.DragEnter += lbxLayers_DragEnter;
			lbxLayers.DragOver += lbxLayers_DragOver;
			lbxLayers.KeyDown += lbxLayers_KeyDown;
			lbxLayers.KeyPress += lbxLayers_KeyPress;
			lbxLayers.MouseDown += lbxLayers_MouseDown;
			lbxLayers.MouseLeave += lbxLayers_MouseLeave;
			lbxLayers.MouseHover += btnAdd_MouseHover;
			lbxLayers.MouseMove += lbxLayers_MouseMove;
			lbxLayers.MouseUp += lbxLayers_MouseUp;
			// 
			// pnlFooter
			// 
			pnlFooter.BorderStyle = BorderStyle.FixedSingle;
			pnlFooter.Controls.Add(btnDown);
			pnlFooter.Controls.Add(btnUp);
			pnlFooter.Controls.Add(btnImport);
			pnlFooter.Controls.Add(btnAdd);
			pnlFooter.Dock = DockStyle.Bottom;
			pnlFooter.Location = new Point(0, 258);
			pnlFooter.Margin = new Padding(4, 3, 4, 3);
			pnlFooter.Name = "pnlFooter";
			pnlFooter.Padding = new Padding(4);
			pnlFooter.Size = new Size(295, 40);
			pnlFooter.TabIndex = 2;
			pnlFooter.MouseDown += pnlFooter_MouseDown;
			pnlFooter.MouseMove += pnlFooter_MouseMove;
			pnlFooter.MouseUp += pnlFooter_MouseUp;
			// 
			// btnDown
			// 
			btnDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnDown.BackgroundImageLayout = ImageLayout.None;
			btnDown.Image = (Image)resources.GetObject("btnDown.Image");
			btnDown.Location = new Point(255, 5);
			btnDown.Margin = new Padding(1);
			btnDown.Name = "btnDown";
			btnDown.Size = new Size(34, 29);
			btnDown.TabIndex = 4;
			btnDown.UseVisualStyleBackColor = true;
			btnDown.Click += btnDown_Click;
			btnDown.MouseHover += btnAdd_MouseHover;
			// 
			// btnUp
			// 
			btnUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnUp.BackgroundImageLayout = ImageLayout.None;
			btnUp.Image = (Image)resources.GetObject("btnUp.Image");
			btnUp.Location = new Point(210, 5);
			btnUp.Margin = new Padding(1);
			btnUp.Name = "btnUp";
			btnUp.Size = new Size(34, 29);
			btnUp.TabIndex = 4;
			btnUp.UseVisualStyleBackColor = true;
			btnUp.Click += btnUp_Click;
			btnUp.MouseHover += btnAdd_MouseHover;
			// 
			// btnImport
			// 
			btnImport.BackgroundImageLayout = ImageLayout.None;
			btnImport.Image = (Image)resources.GetObject("btnImport.Image");
			btnImport.Location = new Point(50, 5);
			btnImport.Margin = new Padding(1);
			btnImport.Name = "btnImport";
			btnImport.Size = new Size(34, 29);
			btnImport.TabIndex = 4;
			btnImport.UseVisualStyleBackColor = true;
			btnImport.Click += btnImport_Click;
			btnImport.MouseHover += btnAdd_MouseHover;
			// 
			// btnAdd
			// 
			btnAdd.AutoSize = true;
			btnAdd.BackgroundImageLayout = ImageLayout.None;
			btnAdd.Image = (Image)resources.GetObject("btnAdd.Image");
			btnAdd.Location = new Point(5, 5);
			btnAdd.Margin = new Padding(1);
			btnAdd.Name = "btnAdd";
			btnAdd.Size = new Size(34, 30);
			btnAdd.TabIndex = 2;
			btnAdd.UseVisualStyleBackColor = true;
			btnAdd.Click += btnAdd_Click;
			btnAdd.MouseHover += btnAdd_MouseHover;
			// 
			// imageList1
			// 
			imageList1.ColorDepth = ColorDepth.Depth8Bit;
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.Transparent;
			imageList1.Images.SetKeyName(0, "light_on.png");
			imageList1.Images.SetKeyName(1, "light_off.png");
			imageList1.Images.SetKeyName(2, "arrow_gold.png");
			imageList1.Images.SetKeyName(3, "arrow_gray.png");
			imageList1.Images.SetKeyName(4, "pen_red.png");
			imageList1.Images.SetKeyName(5, "pen_gray.png");
			imageList1.Images.SetKeyName(6, "tag_cyan.png");
			imageList1.Images.SetKeyName(7, "tag_gray.png");
			imageList1.Images.SetKeyName(8, "check.png");
			// 
			// panel1
			// 
			panel1.Controls.Add(lbxLayers);
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(0, 32);
			panel1.Margin = new Padding(4, 3, 4, 3);
			panel1.Name = "panel1";
			panel1.Size = new Size(295, 226);
			panel1.TabIndex = 3;
			// 
			// LayerControl
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panel1);
			Controls.Add(pnlFooter);
			Controls.Add(pnlHeader);
			Margin = new Padding(4, 3, 4, 3);
			Name = "LayerControl";
			Size = new Size(295, 298);
			pnlHeader.ResumeLayout(false);
			pnlHeader.PerformLayout();
			pnlFooter.ResumeLayout(false);
			pnlFooter.PerformLayout();
			panel1.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
