/*
 * Hosts a floating, draggable and resizable layer list for an OpenGL view: a header strip for
 * moving and hiding the panel, a tree control in the middle, and a footer toolbar with a resize
 * grip. The tree, selection and projection passed to Bind drive the rows, while a separate layer
 * manager set through Layers holds the layers that the menus, toggles and file loaders act on.
 * Selection changes are forwarded as OnSelect, and structure changes of the tree are pushed back
 * into the manager order on a deferred call. Manager changes refresh the tree and keep a single
 * editable layer. Commands that need a host, such as export, layout save and streamlet capture,
 * are only raised as events.
 */
namespace EVRALIX.EE
{
	/// <summary>
	/// Needs both Bind (tree, selection, projection) and a Layers manager before row toggles,
	/// removals, group commands and file loading do anything; without them those paths return
	/// early, and before Bind the footer buttons stay disabled.
	/// </summary>
	public sealed class ViewLayerPanel :	System.Windows.Forms.UserControl,
											EVRALIX.Controls.ILayerPanel
	{
		public ViewLayerPanel()
		{
			// Layout stays suspended until ResumeLayout below, so the docked header, footer and
			// tree are arranged once after all children are in place.
			this.SuspendLayout();

			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.BackColor = System.Drawing.SystemColors.Control;

			this.Name = "Layer Control";
			this.AccessibleName = this.Name;
			// WinForms clamps Width and Height to this minimum, which also limits how far the
			// footer grip can shrink the panel.
			this.MinimumSize = new System.Drawing.Size(160, 160);

			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeader.Height = 22;
			this.pnlHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;

			this.lblCaption.Text = "Layer Control";
			this.lblCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCaption.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);

			this.btnHide.Text = "X";
			this.btnHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnHide.FlatAppearance.BorderSize = 0;
			this.btnHide.Dock = System.Windows.Forms.DockStyle.Right;
			// Matches the 22-pixel header height, so the close button is square.
			this.btnHide.Width = 22;
			// Only hides the panel; the bindings, subscriptions and manager are left as they are.
			this.btnHide.Click += (s, e) => { this.Visible = false; };

			// The label is added before the button. WinForms docks the last-added child first, so
			// btnHide takes its 22 pixels on the right and the label fills what is left, starting
			// at the header's left edge.
			this.pnlHeader.Controls.Add(this.lblCaption);
			this.pnlHeader.Controls.Add(this.btnHide);
			this.pnlHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Header_MouseDown);
			this.pnlHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Header_MouseMove);
			this.pnlHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Header_MouseUp);
			// The label covers most of the header, so it carries the same drag handlers. Because
			// it starts at the header's origin, e.Location from either sender gives the same
			// offsets for Header_MouseMove.
			this.lblCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Header_MouseDown);
			this.lblCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Header_MouseMove);
			this.lblCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Header_MouseUp);

			this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			// At least 30 pixels, more for large fonts. FooterIconSize is max(16, Font.Height), so
			// a 20-pixel font gives max(30, 32) = 32, while a 15-pixel font gives 16 + 12 = 28 and
			// the 30 floor applies.
			this.pnlFooter.Height = System.Math.Max(30, this.FooterIconSize + 12);
			// The right padding keeps the Fill-docked toolbar off the last GripSize pixels, so
			// only that strip receives the footer's mouse events and the SizeNWSE cursor; the
			// toolbar sets its own Default cursor.
			this.pnlFooter.Padding = new System.Windows.Forms.Padding(0, 0, GripSize, 0);
			this.pnlFooter.Cursor = System.Windows.Forms.Cursors.SizeNWSE;

			// Must run before anything calls UpdateCommandStates, since that method dereferences
			// btnUp, btnDown and btnRemove, which BuildToolbar creates.
			this.BuildToolbar();

			this.pnlFooter.Paint += new System.Windows.Forms.PaintEventHandler(this.Footer_Paint);
			this.pnlFooter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Footer_MouseDown);
			this.pnlFooter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Footer_MouseMove);
			this.pnlFooter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Footer_MouseUp);

			this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
			// The tree control raises these for row activation, right-click and toggle clicks;
			// each handler maps the row back to a manager layer through the projection.
			this._panel.ItemActivated += this.Panel_ItemActivated;
			this._panel.ContextMenuRequested += this.Panel_ContextMenuRequested;
			this._panel.ToggleRequested += this.Panel_ToggleRequested;

			// The Fill-docked tree is added first and the header last, so the header and footer
			// are docked first and the tree takes only the space between them.
			this.Controls.Add(this._panel);

			this.Controls.Add(this.pnlFooter);
			this.Controls.Add(this.pnlHeader);

			this.ResumeLayout();

			// Runs after layout. BuildPanelMenus fills m_menu, which the footer drop-down created
			// in BuildToolbar already points at, and it creates the Capture Streamlets item that
			// the custom event accessors show and hide.
			this.BuildPanelMenus();
			// BuildIcons sizes the image list from DeviceDpi before the list is handed to the tree
			// control on the next line.
			this.BuildIcons();
			this._panel.IconImages = this._icons;
			// Toggles are shown by default; setting SingleView turns them off.
			this._panel.ShowToggles = true;

			System.Windows.Forms.ToolTip ToolTip = new System.Windows.Forms.ToolTip();
			ToolTip.SetToolTip(this.btnHide, "Hide the Layer Control");
		}

		/// <summary>
		/// Tree control that draws the rows. Bind hands it the tree and selection, and its
		/// presenter is cached in _presenter.
		/// </summary>
		private readonly EVRALIX.Visualization.Hosting.WinForms.LayerManagerControl _panel = new();

		private readonly System.Windows.Forms.ImageList _icons = new();

		/// <summary>
		/// Panel-wide menu: the footer Menu button drops it down, ShowLayerMenu falls back to it
		/// for layers with no Menu of their own, and AddContextMenuItem appends host items after
		/// the built-in ones.
		/// </summary>
		private readonly System.Windows.Forms.ContextMenuStrip m_menu = new();

		/// <summary>
		/// Shown instead of any per-row menu whenever more than one row is selected.
		/// </summary>
		private readonly System.Windows.Forms.ContextMenuStrip m_menuMulti = new();

		/// <summary>
		/// Menu for group rows. Panel_ContextMenuRequested stores the clicked group node in its
		/// Tag, and the Ungroup and Remove items read it back at click time.
		/// </summary>
		private readonly System.Windows.Forms.ContextMenuStrip m_groupMenu = new();

		// Tree, selection and projection that back the panel (the Bind contract).
		private EVRALIX.Visualization.Composition.LayerTree _tree;
		private EVRALIX.Visualization.Composition.LayerTreeSelection _selection;
		private EVRALIX.Common.ViewLayers.LayerTreeProjection _projection;
		/// <summary>
		/// Cached from _panel.Presenter in Bind. It is null until then, which makes
		/// UpdateCommandStates, Nudge and ActiveRowIndex do nothing.
		/// </summary>
		private EVRALIX.Visualization.Composition.LayerTreePresenter _presenter;
		/// <summary>
		/// Manager holding the layers that the menus and loaders act on; its OnChanged is
		/// subscribed only through the Layers setter.
		/// </summary>
		private EVRALIX.Common.ViewLayers.LayerManager m_layers;
		/// <summary>
		/// Invalidated after changes so the view repaints; each use is null-checked.
		/// </summary>
		private OpenTK.WinForms.GLControl m_control;
		/// <summary>
		/// May go stale when the layer is removed or stops being editable; EditingLayer and
		/// EnforceSingleEditable check it before trusting it.
		/// </summary>
		private object m_editLayer; // the layer shown as editable

		/// <summary>
		/// Set while a deferred FlushOrderSync is queued, so a burst of structure changes queues
		/// only one flush.
		/// </summary>
		private bool _orderSyncPending;

		private bool m_singleView = false;

		private int m_vert_dist = 10; // distance from parent anchor

		private int m_horz_dist = 10; // distance from parant anchor

		/// <summary>
		/// Which parent edges the panel keeps its distance to. LocateAnchor picks the nearer edge
		/// on each axis, and AdjustAnchor re-applies the stored distances from those edges.
		/// </summary>
		private bool m_top_anchor = true;

		private bool m_left_anchor = true;

		/// <summary>
		/// Drag and resize flags, set on mouse-down in the header or footer and cleared on
		/// mouse-up.
		/// </summary>
		private bool m_isDragging = false;

		private bool m_isResizing = false;

		/// <summary>
		/// Mouse position captured on mouse-down and shared by header dragging and footer resizing;
		/// coordinates are relative to the control that raised the event.
		/// </summary>
		private System.Drawing.Point m_move;

		/// <summary>
		/// Width of the resize strip at the footer's right edge, and the smallest footer icon size.
		/// </summary>
		private const int GripSize = 16;

		/// <summary>
		/// Backing delegate for CaptureStreamletsEvent; the menu item invokes it directly.
		/// </summary>
		private System.EventHandler m_captureStreamlets;

		/// <summary>
		/// Created in BuildPanelMenus; its Available flag follows whether m_captureStreamlets has
		/// any handler.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem m_miCaptureStreamlets;

		private readonly System.Windows.Forms.Panel pnlHeader = new System.Windows.Forms.Panel();

		private readonly System.Windows.Forms.Label lblCaption = new System.Windows.Forms.Label();

		private readonly System.Windows.Forms.Button btnHide = new System.Windows.Forms.Button();

		/// <summary>
		/// Every bitmap made by FooterIcon, kept so Dispose can release them.
		/// </summary>
		private readonly System.Collections.Generic.List<System.Drawing.Bitmap> _footerIcons = new();

		private readonly System.Windows.Forms.Panel pnlFooter = new System.Windows.Forms.Panel();

		/// <summary>
		/// Created by BuildToolbar; their Enabled state is recomputed by UpdateCommandStates on
		/// selection and row changes.
		/// </summary>
		private System.Windows.Forms.ToolStripButton btnUp;

		private System.Windows.Forms.ToolStripButton btnDown;

		private System.Windows.Forms.ToolStripButton btnRemove;

		/// <summary>
		/// Raised after each selection change, deferred through BeginInvoke once the handle exists;
		/// exceptions from handlers are swallowed.
		/// </summary>
		public event System.EventHandler OnSelect;

		/// <summary>
		/// Raised with null event args whenever SetLayerEditable leaves a layer editable.
		/// </summary>
		public event System.EventHandler OnEditingLayer;

		public event System.EventHandler SaveLayersSettingsEvent;

		public event System.EventHandler LoadLayersSettingsEvent;

		/// <summary>
		/// SaveLayout and LoadLayout use the 2D handler when one is attached and fall back to the
		/// 3D one otherwise, so the two never both run for one click.
		/// </summary>
		public event System.EventHandler Save2DLayoutEvent;

		public event System.EventHandler Load2DLayoutEvent;

		public event System.EventHandler Save3DLayoutEvent;

		public event System.EventHandler Load3DLayoutEvent;

		/// <summary>
		/// The export events are raised from m_menu items, with the clicked menu item as sender.
		/// </summary>
		public event System.EventHandler ExportBitmapEvent;

		public event System.EventHandler ExportAnimationEvent;

		public event System.EventHandler ExportDEMEvent;

		// The extent of the layers (set by the views' designers).
		public new EVRALIX.Bounds Bounds { get; set; } = new EVRALIX.Bounds();

		// The "Capture Streamlets" menu item is shown only while someone listens.
		public event System.EventHandler CaptureStreamletsEvent
		{
			// The item starts hidden, so the first subscriber makes it visible.
			add
			{
				this.m_captureStreamlets += value;
				if (this.m_miCaptureStreamlets != null)
					this.m_miCaptureStreamlets.Available = true;
			}

			// The item is hidden again only once the last handler is gone and the delegate is
			// null; removing one of two handlers leaves it shown.
			remove
			{
				this.m_captureStreamlets -= value;
				if (this.m_miCaptureStreamlets != null && this.m_captureStreamlets == null)
					this.m_miCaptureStreamlets.Available = false;
			}
		} // CaptureStreamletsEvent

		/// <summary>
		/// Fields are assigned in order, so a null selection or projection throws after the earlier
		/// fields are already set, but before the tree control is bound or any event is subscribed.
		/// </summary>
		public void Bind(EVRALIX.Visualization.Composition.LayerTree tree, EVRALIX.Visualization.Composition.LayerTreeSelection selection, EVRALIX.Common.ViewLayers.LayerTreeProjection projection)
		{
			this._tree = tree ?? throw new System.ArgumentNullException(nameof(tree));
			this._selection = selection ?? throw new System.ArgumentNullException(nameof(selection));
			this._projection = projection ?? throw new System.ArgumentNullException(nameof(projection));

			this._panel.Bind(tree, selection, null);
			// Read after binding; UpdateCommandStates, Nudge, ActiveRowIndex and AddGroup go
			// through this cached reference.
			this._presenter = this._panel.Presenter;

			// Row changes, tree changes and selection changes all end in UpdateCommandStates, so
			// the Up, Down and Remove buttons track the rows; tree structure changes also resync
			// the manager order.
			this._presenter.RowsChanged += this.Presenter_RowsChanged;
			this._tree.Changed += this.Tree_Changed;
			this._selection.Changed += this.Selection_Changed;

			// Sets the initial button states for the freshly bound rows.
			this.UpdateCommandStates();
		} // Bind

		private EVRALIX.Visualization.Composition.LayerTreePresenter Presenter => this._presenter;

		// Header text (drawn in the header strip)
		[System.ComponentModel.Description("Header Caption")]
		[System.ComponentModel.Category("Data")]
		public string Caption { get => lblCaption.Text; set => lblCaption.Text = value; }

		// True when only one lyaer used for the viewer
		public bool SingleView { get => m_singleView; set { m_singleView = value; this._panel.ShowToggles = !value; } }

		// The GLControl used for rendering
		public OpenTK.WinForms.GLControl Control { get => m_control; set { m_control = value; if (m_layers != null) m_layers.Control = value; } }

		// The managed layers
		public EVRALIX.Common.ViewLayers.LayerManager Layers
		{
			get => m_layers;

			// Moves the OnChanged subscription from the old manager to the new one, pushes the
			// parent form and GL control into it, and refreshes the tree.
			set
			{
				// Assigning the same instance again neither unsubscribes nor resubscribes, so the
				// handler stays attached once.
				if (m_layers != null && m_layers != value)
					m_layers.OnChanged -= this.Manager_Changed;

				if (value != null && m_layers != value)
					value.OnChanged += this.Manager_Changed;

				m_layers = value;

				if (m_layers != null)
				{
					// ParentForm may still be null while the panel is not yet on a form;
					// OnParentChanged pushes it again later.
					m_layers.Parent = this.ParentForm;
					m_layers.Control = m_control;
				}

				// Also runs when the manager is set to null; RefreshData does nothing before Bind.
				RefreshData();
			} // set
		} // Layers

		// The active layer, as a 'EVRALIX.Common.ViewLayers.Layer'.
		public object SelectedLayer
		{
			// Maps the active leaf to its manager layer: selection.Active gives the leaf, and
			// projection.LayerFor turns the leaf's layer into the manager layer. No active leaf,
			// or no Bind yet, gives null.
			get
			{
				EVRALIX.Visualization.Composition.LayerLeafNode Active = _selection?.Active;
				return Active == null ? null : _projection?.LayerFor(Active.Layer);
			}

			// Values that are not manager layers become null, which clears the selection.
			set => SelectLeafOf(value as EVRALIX.Common.ViewLayers.Layer);
		} // SelectedLayer

		// The one editable layer.
		public object EditingLayer
		{
			// Trusts the cached m_editLayer only while it is still editable and still in the
			// manager; otherwise it re-scans and caches the first editable layer, or null when
			// there is none.
			get
			{
				EVRALIX.Common.ViewLayers.Layer Layer = m_editLayer as EVRALIX.Common.ViewLayers.Layer;
				if (Layer != null && Layer.IsEditable && this.IsInManager(Layer))
					return Layer;

				m_editLayer = FirstEditableLayer();
				return m_editLayer;
			}

			// Makes the value the single editable layer, subject to the checks in
			// SetLayerEditable; a null value does nothing.
			set => SetLayerEditable((EVRALIX.Common.ViewLayers.Layer)value, true);
		} // EditingLayer

		// Zero-based index of the active layer; -1 when none.
		public int LayerIndex
		{
			// Finds the active layer's position in the manager by reference; for example, an
			// active layer stored third gives 2. Without a manager or an active layer the result
			// is -1.
			get
			{
				if (m_layers == null || SelectedLayer is not EVRALIX.Common.ViewLayers.Layer Layer)
					return -1;

				for (int I = 0; I < m_layers.Count; I++)
					if (ReferenceEquals(m_layers[I], Layer))
						return I;

				return -1;
			} // get

			// An index outside 0..Count-1, say 5 with 3 layers, clears the selection instead of
			// throwing.
			set
			{
				if (m_layers == null || value < 0 || value >= m_layers.Count)
					ClearSelection();
				else
					this.SelectLeafOf(m_layers[value] as EVRALIX.Common.ViewLayers.Layer);
			} // set
		} // LayerIndex

		/// <summary>
		/// Same path as setting SelectedLayer.
		/// </summary>
		public void SetSelectedIndex(EVRALIX.Common.ViewLayers.Layer selected) => this.SelectLeafOf(selected);

		/// <summary>
		/// Empties the selected set, then the active node; before Bind there is no selection and
		/// nothing happens.
		/// </summary>
		public void ClearSelection()
		{
			this._selection?.SetSelected(System.Array.Empty<EVRALIX.Visualization.Composition.LayerTreeNode>());
			this._selection?.SetActive(null);
		} // ClearSelection

		/// <summary>
		/// Sets one layer's edit flag. Turning it on first clears the flag on every manager layer,
		/// so at most one stays editable, and an editable layer is forced selectable.
		/// </summary>
		public void SetLayerEditable(EVRALIX.Common.ViewLayers.Layer layer, bool flag)
		{
			if (m_layers == null || layer == null)
				return;

			// EFDC layers refuse edit mode while the model displays English units; the message box
			// is shown and no flag is changed.
			if (flag && layer is EVRALIX.EFDC_Layer && EVRALIX.EFDC.Model.UnitSystemType == EVRALIX.Common.UnitConversion.UnitSystem.English)
			{
				System.Windows.Forms.MessageBox.Show("You can only edit data in the Metric Mode. To edit turn off English Units Display");
				return; // The layer will not be in edit mode
			}

			// The loop also clears the target layer, which the next statement sets again.
			if (flag) // reset the other layers to non-editable
				foreach (EVRALIX.Common.ViewLayers.Layer item in this.m_layers)
					item.IsEditable = false;

			layer.IsEditable = flag;
			// Reads the flag back instead of using flag, so the cached edit layer follows the
			// state the layer actually reports after the setter.
			if (layer.IsEditable)
			{
				layer.IsSelectable = true; // Must be selectable in order to edit
				this.m_editLayer = layer;
				// Raised only when a layer is now editable; turning a layer off raises nothing.
				this.OnEditingLayer?.Invoke(this, null);
			}
			else
			{
				this.m_editLayer = null;
			}

			// Refreshes the tree from the layers so the rows show the new flags.
			RefreshData();
		}
		/// <summary>
		/// Runs after every manager change. It keeps the cached edit layer if still valid, else
		/// picks the first editable one, then clears the flag on all others. For example, with A
		/// and B both editable and B cached, A is cleared and B stays; with nothing cached, A wins
		/// and B is cleared.
		/// </summary>
		private void EnforceSingleEditable()
		{
			if (m_layers == null)
				return;

			EVRALIX.Common.ViewLayers.Layer Kept = m_editLayer as EVRALIX.Common.ViewLayers.Layer;
			EVRALIX.Common.ViewLayers.Layer Edit = (Kept != null && Kept.IsEditable && IsInManager(Kept)) ? Kept : FirstEditableLayer();

			// With no editable layer at all, the cache is simply forgotten.
			if (Edit == null)
			{
				m_editLayer = null;
				return;
			}

			foreach (object O in m_layers)
				if (O is EVRALIX.Common.ViewLayers.Layer Candidate && Candidate.IsEditable && !ReferenceEquals(Candidate, Edit))
					Candidate.IsEditable = false;

			m_editLayer = Edit;
		} // EnforceSingleEditable

		/// <summary>
		/// Scans in manager order, skipping items that are not Layer instances.
		/// </summary>
		private EVRALIX.Common.ViewLayers.Layer FirstEditableLayer()
		{
			if (m_layers == null)
				return null;

			foreach (object O in m_layers)
				if (O is EVRALIX.Common.ViewLayers.Layer Candidate && Candidate.IsEditable)
					return Candidate;

			return null;
		} // FirstEditableLayer

		/// <summary>
		/// Uses reference comparison only, so an equal but distinct layer object does not count.
		/// </summary>
		private bool IsInManager(EVRALIX.Common.ViewLayers.Layer layer)
		{
			if (m_layers == null || layer == null)
				return false;

			foreach (object O in m_layers)
				if (ReferenceEquals(O, layer))
					return true;

			return false;
		} // IsInManager

		/// <summary>
		/// Rebuilds the tree from the manager's layers; a no-op before Bind.
		/// </summary>
		public void RefreshData()
		{
			this._tree?.RefreshFromLayers();
		} // RefreshData

		/// <summary>
		/// Appends after the built-in items of m_menu. The text "-" becomes a separator, and tag is
		/// stored in the item's Tag for the handler to read.
		/// </summary>
		public void AddContextMenuItem(string text, System.EventHandler handler = null, int tag = 0)
		{
			if (text == "-")
				m_menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			else
				m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem(text, null, handler) { Tag = tag });
		} // AddContextMenuItem

		/// <summary>
		/// Makes the layer's leaf the only selected and active node; a null layer, or one with no
		/// leaf, clears the selection instead.
		/// </summary>
		private void SelectLeafOf(EVRALIX.Common.ViewLayers.Layer legacy)
		{
			if (this._selection == null)
				return;

			EVRALIX.Visualization.Composition.LayerLeafNode Leaf = this.LeafOf(legacy);
			if (Leaf == null)
			{
				this.ClearSelection();
				return;
			}

			// Both calls are needed, since ActiveRowIndex reports an active row only when it is
			// also selected.
			this._selection.SetActive(Leaf);
			this._selection.SetSelected(new EVRALIX.Visualization.Composition.LayerTreeNode[] { Leaf });
		} // SelectLeafOf

		/// <summary>
		/// Two lookups: the projection gives the adapter wrapping the manager layer, and the tree
		/// finds the leaf holding that adapter. Any missing link returns null.
		/// </summary>
		private EVRALIX.Visualization.Composition.LayerLeafNode LeafOf(EVRALIX.Common.ViewLayers.Layer legacy)
		{
			if (legacy == null || this._tree == null || this._projection == null)
				return null;

			EVRALIX.Common.ViewLayers.LegacyLayerMapAdapter Adapter = this._projection.AdapterFor(legacy);
			return Adapter == null ? null : this._tree.FindLeaf(Adapter);
		} // LeafOf

		/// <summary>
		/// Group nodes have no manager layer and give null, as does a missing projection.
		/// </summary>
		private EVRALIX.Common.ViewLayers.Layer LegacyOf(EVRALIX.Visualization.Composition.LayerTreeNode node)
		{
			return node is EVRALIX.Visualization.Composition.LayerLeafNode Leaf ? this._projection?.LayerFor(Leaf.Layer) : null;
		} // LegacyOf

		/// <summary>
		/// Button states update at once, while OnSelect waits for the message loop.
		/// </summary>
		private void Selection_Changed(object sender, System.EventArgs e)
		{
			this.UpdateCommandStates();

			// Raise OnSelect on the UI thread.
			if (this.IsHandleCreated)
				this.BeginInvoke(new System.Action(this.RaiseOnSelect));
			else
				this.RaiseOnSelect();
		} // Selection_Changed

		private void RaiseOnSelect()
		{
			try
			{
				this.OnSelect?.Invoke(this, System.EventArgs.Empty);
			}
			catch
			{
				// A misbehaving subscriber must not break selection or the tree.
			}
		} // RaiseOnSelect

		/// <summary>
		/// Enforces the single editable layer before refreshing, so the rebuilt rows already show
		/// only one editable layer.
		/// </summary>
		private void Manager_Changed(object sender, System.EventArgs e)
		{
			EnforceSingleEditable();
			RefreshData();
		}

		/// <summary>
		/// A row move, expand or collapse can change which row is active and whether it can move,
		/// so the buttons are recomputed.
		/// </summary>
		private void Presenter_RowsChanged(object sender, EVRALIX.Visualization.Composition.RowsChangedEventArgs e)
		{
			this.UpdateCommandStates();
		} // Presenter_RowsChanged

		private void Tree_Changed(object sender, EVRALIX.Visualization.Composition.LayerTreeChangedEventArgs e)
		{
			// Every mutation redraws; only structure changes reorder the legacy list.
			this.m_control?.Invalidate();

			// Returns for content-only changes, before Bind, and when a flush is already queued.
			if (!e.StructureChanged || this._projection == null || this._orderSyncPending)
				return;

			// Coalesced: several notifications in a row are covered by one resync.
			this._orderSyncPending = true;

			// With a handle, the resync waits for the message loop, so it runs after the current
			// change finishes; without one, it runs immediately.
			if (this.IsHandleCreated)
				this.BeginInvoke(new System.Action(this.FlushOrderSync));
			else
				this.FlushOrderSync();
		} // Tree_Changed

		private void FlushOrderSync()
		{
			// The flag is cleared before syncing, so a structure change raised during or after the
			// sync can queue a new flush.
			this._orderSyncPending = false;
			this._projection?.SyncManagerOrder();
		} // FlushOrderSync

		/// <summary>
		/// Opens the properties of the activated leaf's layer and redraws; ignored in single view
		/// and for group rows.
		/// </summary>
		private void Panel_ItemActivated(object sender, EVRALIX.Visualization.Composition.LayerRowEventArgs e)
		{
			if (this.m_singleView)
				return;

			EVRALIX.Common.ViewLayers.Layer Legacy = this.LegacyOf(e.Row.Node);
			if (Legacy != null)
			{
				Legacy.ChangePropertiesClick(this, System.EventArgs.Empty);
				this.m_control?.Invalidate();
			}
		} // Panel_ItemActivated

		/// <summary>
		/// Chooses the menu in this order: several selected rows get the bulk menu, a group row
		/// gets the group menu, and a leaf gets its layer menu. Single view shows none.
		/// </summary>
		private void Panel_ContextMenuRequested(object sender, EVRALIX.Visualization.Composition.LayerRowEventArgs e)
		{
			if (this.m_singleView)
				return;

			// The menu opens at the mouse position in screen coordinates, not at the row.
			System.Drawing.Point Pt = System.Windows.Forms.Cursor.Position;

			if (this._selection != null && this._selection.Selected.Count > 1)
			{
				this.m_menuMulti.Show(Pt); // bulk actions act on every selected row
				return;
			}

			if (e.Row.IsGroup)
			{
				this.m_groupMenu.Tag = e.Row.Node;
				this.m_groupMenu.Show(Pt);
				return;
			}

			EVRALIX.Common.ViewLayers.Layer Legacy = this.LegacyOf(e.Row.Node);
			if (Legacy != null)
				this.ShowLayerMenu(Legacy, Pt);
		} // Panel_ContextMenuRequested

		/// <summary>
		/// An editable layer stays selectable whatever its current flag. For example, an editable,
		/// selectable layer stays selectable, while a plain selectable one is turned off.
		/// </summary>
		private void ToggleLayerSelectable(EVRALIX.Common.ViewLayers.Layer legacy)
		{
			if (legacy == null)
				return;

			// An editable layer must stay selectable.
			if (legacy.IsEditable)
				legacy.IsSelectable = true;
			else
				legacy.IsSelectable = !legacy.IsSelectable;

			RefreshData();
			this.m_control?.Invalidate();
		} // ToggleLayerSelectable

		private void ToggleLayerEditable(EVRALIX.Common.ViewLayers.Layer legacy)
		{
			if (legacy == null)
				return;

			// At most one layer is editable; the gate lives in SetLayerEditable.
			this.SetLayerEditable(legacy, !legacy.IsEditable);
		} // ToggleLayerEditable

		/// <summary>
		/// Flips the label flag, then refreshes the rows and redraws.
		/// </summary>
		private void ToggleLayerLabels(EVRALIX.Common.ViewLayers.Layer legacy)
		{
			if (legacy == null)
				return;

			legacy.IsLabeled = !legacy.IsLabeled;

			RefreshData();
			this.m_control?.Invalidate();
		} // ToggleLayerLabels

		/// <summary>
		/// For row toggle clicks, the row first becomes the active layer, then the flag chosen by
		/// e.Kind is flipped. Group rows change nothing, and other kinds only select.
		/// </summary>
		private void Panel_ToggleRequested(object sender, EVRALIX.Visualization.Hosting.WinForms.LayerToggleEventArgs e)
		{
			EVRALIX.Common.ViewLayers.Layer Legacy = this.LegacyOf(e.Row.Node);
			if (Legacy == null)
				return;

			this.SelectLeafOf(Legacy); // a toggled row becomes the active layer

			switch (e.Kind)
			{
				case EVRALIX.Visualization.Composition.LayerToggleKind.Selectable: this.ToggleLayerSelectable(Legacy); break;
				case EVRALIX.Visualization.Composition.LayerToggleKind.Editable: this.ToggleLayerEditable(Legacy); break;
				case EVRALIX.Visualization.Composition.LayerToggleKind.Labeled: this.ToggleLayerLabels(Legacy); break;
			}
		} // Panel_ToggleRequested

		private void ShowLayerMenu(EVRALIX.Common.ViewLayers.Layer legacy, System.Drawing.Point screenLocation)
		{
			// A layer's own menu wins; otherwise the shared panel menu is shown.
			System.Windows.Forms.ContextMenuStrip Menu = legacy.Menu ?? this.m_menu;

			System.Windows.Forms.ToolStripDropDownClosedEventHandler Cleanup = null;
			Cleanup = (s, e2) => { Menu.Closed -= Cleanup; };
			Menu.Closed += Cleanup;

			Menu.Show(screenLocation);
		} // ShowLayerMenu

		/// <summary>
		/// Built once from the constructor; the "-" strings become separators.
		/// </summary>
		private void BuildPanelMenus()
		{
			// The handlers are lambdas that read m_layers at click time, so they follow a manager
			// set later through Layers.
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Add New Layer ...", null, new System.EventHandler((s, e) => this.m_layers?.AddLayerClick(this, e))));
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Open Layer from File ...", null, new System.EventHandler((s, e) => this.m_layers?.OpenLayerClick(this, e))));
			this.m_menu.Items.Add("-");
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Add New Group", null, new System.EventHandler((s, e) => this.AddGroup())));
			this.m_menu.Items.Add("-");
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Turn All Layers On", null, new System.EventHandler((s, e) => this.ShowAll(true))));
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Turn All Layers Off", null, new System.EventHandler((s, e) => this.ShowAll(false))));
			this.m_menu.Items.Add("-");
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Generate Image", null, new System.EventHandler((s, e) => this.ExportBitmapEvent?.Invoke(s, e))));
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Generate Animation", null, new System.EventHandler((s, e) => this.ExportAnimationEvent?.Invoke(s, e))));
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Generate DEM", null, new System.EventHandler((s, e) => this.ExportDEMEvent?.Invoke(s, e))));
			// Hidden until CaptureStreamletsEvent has a subscriber; the event accessors flip
			// Available.
			this.m_menu.Items.Add(this.m_miCaptureStreamlets = new System.Windows.Forms.ToolStripMenuItem("Capture Streamlets ...", null, new System.EventHandler((s, e) => this.m_captureStreamlets?.Invoke(s, e))) { Available = false, Name = "miCaptureStreamlets" });
			this.m_menu.Items.Add("-");
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Save Layout", null, new System.EventHandler((s, e) => this.SaveLayout(s, e))));
			this.m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Load Layout", null, new System.EventHandler((s, e) => this.LoadLayout(s, e))));

			// The bulk items act on the whole current selection.
			this.m_menuMulti.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Turn Selected Layers On", null, new System.EventHandler((s, e) => this.SetSelectedVisible(true))));
			this.m_menuMulti.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Turn Selected Layers Off", null, new System.EventHandler((s, e) => this.SetSelectedVisible(false))));
			this.m_menuMulti.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove Selected Layers", null, new System.EventHandler((s, e) => this.RemoveSelectedRows())));

			// The Tag cast gives null for anything but a group node, and Ungroup and RemoveGroup
			// return on null.
			this.m_groupMenu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Ungroup", null, new System.EventHandler((s, e) => this.Ungroup(this.m_groupMenu.Tag as EVRALIX.Visualization.Composition.LayerGroupNode))));
			this.m_groupMenu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove Group and Layers", null, new System.EventHandler((s, e) => this.RemoveGroup(this.m_groupMenu.Tag as EVRALIX.Visualization.Composition.LayerGroupNode))));
		} // BuildPanelMenus

		/// <summary>
		/// Builds the footer toolbar with icons drawn at FooterIconSize; the Up, Down and Remove
		/// buttons are kept in fields for UpdateCommandStates.
		/// </summary>
		private void BuildToolbar()
		{
			int IconSize = this.FooterIconSize;

			System.Windows.Forms.ToolStrip Common = new System.Windows.Forms.ToolStrip
			{
				Dock = System.Windows.Forms.DockStyle.Fill,
				GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden,
				RenderMode = System.Windows.Forms.ToolStripRenderMode.System,
				ImageScalingSize = new System.Drawing.Size(IconSize, IconSize),
				Cursor = System.Windows.Forms.Cursors.Default,
			};

			// Ordering the selected node flows to the legacy manager order through
			// the tree's Changed event.
			this.btnUp = NewButton("Move Up", "Move the Selected Layer Up", FooterIcon(IconSize, (g, n) => DrawTriangleIcon(g, n, true)),
				(s, e) => this.Nudge(-1));
			// Up is Nudge(-1) and down is Nudge(1); Nudge looks only at the sign.
			this.btnDown = NewButton("Move Down", "Move the Selected Layer Down", FooterIcon(IconSize, (g, n) => DrawTriangleIcon(g, n, false)),
				(s, e) => this.Nudge(1));

			this.btnRemove = NewButton("Remove", "Remove the Selected Layers", FooterIcon(IconSize, DrawCrossIcon),
				(s, e) => this.RemoveSelectedRows());

			// The toolbar passes ParentForm as sender to the manager, whereas the menu items pass
			// the panel itself.
			Common.Items.Add(NewButton("Add Layer", "Add New Model Layer", FooterIcon(IconSize, DrawPlusIcon),
				(s, e) => this.m_layers?.AddLayerClick(this.ParentForm, e)));
			Common.Items.Add(NewButton("Open Layer", "Import External Layer", FooterIcon(IconSize, DrawImportLayerIcon),
				(s, e) => this.m_layers?.OpenLayerClick(this.ParentForm, e)));

			Common.Items.Add(new System.Windows.Forms.ToolStripSeparator());

			Common.Items.Add(this.btnUp);
			Common.Items.Add(this.btnDown);

			Common.Items.Add(new System.Windows.Forms.ToolStripSeparator());

			Common.Items.Add(this.btnRemove);

			// A right-aligned drop-down that reuses m_menu, so host items added with
			// AddContextMenuItem appear here as well.
			Common.Items.Add(new System.Windows.Forms.ToolStripDropDownButton
			{
				Text = "Menu",
				ToolTipText = "Layer Control Menu",
				AutoToolTip = false,
				Image = FooterIcon(IconSize, DrawMenuIcon),
				DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
				ShowDropDownArrow = false,
				DropDown = this.m_menu,
				DropDownDirection = System.Windows.Forms.ToolStripDropDownDirection.AboveLeft, // opens up
				Alignment = System.Windows.Forms.ToolStripItemAlignment.Right,
			});

			// Fills the footer except its right padding, leaving the grip strip uncovered.
			this.pnlFooter.Controls.Add(Common);
			// Runs with no Presenter and no selection, so all three buttons start disabled.
			this.UpdateCommandStates();
		} // BuildToolbar

		// Side of the square footer buttons, scaled to the control font.
		private int FooterIconSize => System.Math.Max(GripSize, this.Font.Height);

		/// <summary>
		/// Up and Down follow the active row and the presenter's move rules; Remove only needs a
		/// non-empty selection, groups included.
		/// </summary>
		private void UpdateCommandStates()
		{
			EVRALIX.Visualization.Composition.LayerTreePresenter Presenter = this.Presenter;
			int Index = this.ActiveRowIndex();
			bool HasActive = Presenter != null && Index >= 0;

			this.btnUp.Enabled = HasActive && Presenter.CanMoveUp(Index);
			this.btnDown.Enabled = HasActive && Presenter.CanMoveDown(Index);
			this.btnRemove.Enabled = this._selection != null && this._selection.Selected.Count > 0;
		} // UpdateCommandStates

		// Image-only toolbar button with a tooltip.
		private static System.Windows.Forms.ToolStripButton NewButton(string name, string tip, System.Drawing.Image image, System.EventHandler onClick)
		{
			// AutoToolTip is off so that the tooltip shows ToolTipText rather than the button
			// text.
			return new System.Windows.Forms.ToolStripButton(name, image, onClick)
			{
				DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image, // icon only -- see FooterIcon
				ToolTipText = tip,
				AutoToolTip = false,
				AccessibleName = name,
			};
		} // NewButton

		// One icon size everywhere: footer buttons share the toolbar metric.
		private System.Drawing.Bitmap FooterIcon(int size, System.Action<System.Drawing.Graphics, int> draw)
		{
			// A new bitmap starts fully transparent, so only what draw paints shows; each bitmap
			// is recorded for Dispose.
			System.Drawing.Bitmap Icon = new System.Drawing.Bitmap(size, size);

			using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Icon))
				draw(G, size);

			this._footerIcons.Add(Icon);
			return Icon;
		} // FooterIcon

		// Rectangle bar thicknesses (short, long) proportioned to the icon size.
		private static (int Short, int Long) FooterBars(int n) => (System.Math.Max(2, n / 8), System.Math.Max(3, n / 5));

		// Ink used by the footer icons; the buttons carry no Text.
		private static readonly System.Drawing.Color FooterInk = System.Drawing.Color.FromArgb(255, 60, 60, 60);

		// Plus sign.
		private static void DrawPlusIcon(System.Drawing.Graphics g, int n)
		{
			(int Short, int Long) Bars = FooterBars(n);
			// For n = 16, FooterBars gives Short 2 and Long 3, and CrossOff = (16 - 2) / 2 = 7.
			int SBlk = Bars.Short;
			int LBlk = Bars.Long;
			int CrossOff = (n - SBlk) / 2;

			using System.Drawing.SolidBrush Brush = new(FooterInk);
			// At n = 16 the horizontal bar starts at x 3, runs 16 - 6 = 10 pixels and covers y
			// 7..8; the vertical bar is the same rectangle transposed.
			g.FillRectangle(Brush, LBlk, CrossOff, n - (2 * LBlk), SBlk); // horizontal bar
			g.FillRectangle(Brush, CrossOff, LBlk, SBlk, n - (2 * LBlk)); // vertical bar
		} // DrawPlusIcon

		// Import mark: a stepped diamond over a stepped arrowhead, plus a small badge.
		private static void DrawImportLayerIcon(System.Drawing.Graphics g, int n)
		{
			// Row widths grow in odd steps: row 0 gives 1, row 1 gives 3 and row 2 gives 5, each
			// drawn as 2 * HalfWidth pixels.
			int HalfWidth(int row) => (2 * row) + 1;

			(int SHit, int LHit) Bars = FooterBars(n);
			int SHit = Bars.SHit;   // base line height = arrow width
			int LHit = Bars.LHit;

			// For n = 16: WUnit = 28 / 8 = 3 rows per half, AGap = 1, XOffset = 3 - 1 + 5 = 7 and
			// YOffset = 1.
			int WUnit = (n + 12) / 8;
			int AGap = System.Math.Max(1, SHit - 1);
			int XOffset = LHit - 1 + HalfWidth(WUnit - 1); // both shapes share one vertical axis
			int YOffset = LHit - 2;

			using System.Drawing.SolidBrush Brush = new(FooterInk);

			// The diamond's rows grow downward from YOffset and are mirrored upward from its
			// bottom, so at n = 16 rows y 1..6 have widths 2, 6, 10, 10, 6, 2, centred on x 7.
			for (int I = 0; I < WUnit; I++)
			{
				int HalfRow = HalfWidth(I);
				g.FillRectangle(Brush, XOffset - HalfRow, YOffset + I, 2 * HalfRow, 1);
				g.FillRectangle(Brush, XOffset - HalfRow, YOffset + (2 * WUnit) - 1 - I, 2 * HalfRow, 1);
			} // for I

			// The arrowhead below the diamond is drawn bottom-up from Y = YOffset + 2 * WUnit +
			// AGap. At n = 16, I = 0 puts two 1-pixel blocks at x 6 and 7 on y 8, and I = 2 puts
			// 2-pixel blocks at x 2 and 10 on y 6, each SHit rows tall.
			for (int I = 0; I < WUnit; I++)
			{
				int Y = YOffset + (2 * WUnit) + AGap - I;
				int HalfRow = HalfWidth(I);
				int HalfPrev = (I == 0) ? 0 : HalfWidth(I - 1);
				g.FillRectangle(Brush, XOffset - HalfRow, Y, HalfRow - HalfPrev, SHit); // left side
				g.FillRectangle(Brush, XOffset + HalfPrev, Y, HalfRow - HalfPrev, SHit); // right side
			} // for I

			// The badge reuses the short bar as its stroke thickness.
			DrawImportBadge(g, n, SHit);
		} // DrawImportLayerIcon

		// Badge in the lower-right corner: a bar with two stepped diagonal legs.
		private static void DrawImportBadge(System.Drawing.Graphics g, int n, int t)
		{
			// At n = 16 and t = 2: FrameTop = 12 and FrameLeft = 16 - 2 - 11 / 2 = 9, so the bar
			// is (9, 12, 7, 2). The legs step from x 10 and 11, upward from y 11 and downward from
			// y 14.
			int D = t;                      // diagonal leg height
			int FrameTop = n - D - t;
			int FrameLeft = n - t - ((5 * D) + 1) / 2;

			System.Collections.Generic.List<System.Drawing.Rectangle> Cuts = new() { new(FrameLeft, FrameTop, n - FrameLeft, t) };

			for (int I = 1; I <= D; I++)
			{
				Cuts.Add(new(FrameLeft + I, FrameTop - I, t, 1));       // ascending-right leg
				Cuts.Add(new(FrameLeft + I, FrameTop + t - 1 + I, t, 1)); // descending-right leg
			} // for I

			// Clear the badge area first, then paint it.
			System.Drawing.Drawing2D.CompositingMode Saved = g.CompositingMode;
			// SourceCopy makes the transparent brush overwrite pixels instead of blending with
			// them, which would leave them unchanged, so the badge's cells are erased from the
			// arrow and diamond before the ink is painted.
			g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
			using (System.Drawing.SolidBrush Cutter = new(System.Drawing.Color.Transparent))
				foreach (System.Drawing.Rectangle R in Cuts)
				{
					R.Inflate(1, 1);
					g.FillRectangle(Cutter, R);
				}

			// Restored before painting so the ink blends normally.
			g.CompositingMode = Saved;

			using System.Drawing.SolidBrush Brush = new(FooterInk);
			foreach (System.Drawing.Rectangle R in Cuts)
				g.FillRectangle(Brush, R);
		} // DrawImportBadge

		// Filled triangle, pointing up or down.
		private static void DrawTriangleIcon(System.Drawing.Graphics g, int n, bool up)
		{
			// Coordinates lie on a 16-unit design grid scaled to n; at n = 20, Scale = 1.25 and
			// the up triangle's tip lands at (10, 5).
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			float Scale = n / 16f;

			using System.Drawing.SolidBrush Brush = new(FooterInk);
			g.FillPolygon(Brush, up
				? new[] { new System.Drawing.PointF(3f * Scale, 11f * Scale), new System.Drawing.PointF(13f * Scale, 11f * Scale), new System.Drawing.PointF(8f * Scale, 4f * Scale) }
				: new[] { new System.Drawing.PointF(3f * Scale, 5f * Scale), new System.Drawing.PointF(13f * Scale, 5f * Scale), new System.Drawing.PointF(8f * Scale, 12f * Scale) });
		} // DrawTriangleIcon

		// X mark with round caps.
		private static void DrawCrossIcon(System.Drawing.Graphics g, int n)
		{
			// Footer icons have n of at least GripSize, so n / 8 is at least 2: a 2-pixel pen at n
			// = 16 and 2.5 at n = 20.
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			float Scale = n / 16f;
			using (System.Drawing.Pen Pen = new System.Drawing.Pen(FooterInk, System.Math.Max(1.6f, n / 8f)) { StartCap = System.Drawing.Drawing2D.LineCap.Round, EndCap = System.Drawing.Drawing2D.LineCap.Round })
			{
				g.DrawLine(Pen, 4.5f * Scale, 4.5f * Scale, 11.5f * Scale, 11.5f * Scale);
				g.DrawLine(Pen, 11.5f * Scale, 4.5f * Scale, 4.5f * Scale, 11.5f * Scale);
			} // using
		} // DrawCrossIcon

		// Three horizontal bars: list menu.
		private static void DrawMenuIcon(System.Drawing.Graphics g, int n)
		{
			(int SMenu, int LMenu) Bars = FooterBars(n);
			int SMenu = Bars.SMenu;
			int LMenu = Bars.LMenu;

			using System.Drawing.SolidBrush Brush = new(FooterInk);
			// At n = 16 (Short 2, Long 3) the three bars sit at y 3, 7 and 11, each 10 pixels wide
			// from x 3.
			g.FillRectangle(Brush, LMenu, LMenu, n - (2 * LMenu), SMenu);
			g.FillRectangle(Brush, LMenu, (n - SMenu) / 2, n - (2 * LMenu), SMenu);
			g.FillRectangle(Brush, LMenu, n - LMenu - SMenu, n - (2 * LMenu), SMenu);
		} // DrawMenuIcon

		// Moves the active row one step -- the projection re-serialises the
		// legacy manager order via Changed.
		private void Nudge(int direction)
		{
			// Does nothing before Bind or when no row is selected. Otherwise it moves the active
			// row, and the tree's Changed event carries the new order to the manager.
			EVRALIX.Visualization.Composition.LayerTreePresenter Presenter = this.Presenter;
			if (Presenter == null)
				return;

			int Index = this.ActiveRowIndex();
			if (Index < 0)
				return;

			if (direction < 0)
				Presenter.MoveUp(Index);
			else
				Presenter.MoveDown(Index);
		} // Nudge

		// The active row: the Active leaf, else the first selected row, else -1.
		private int ActiveRowIndex()
		{
			// Only selected rows count. With rows 2 and 5 selected and 5 active, it returns 5;
			// with neither active, 2; with none selected, -1.
			EVRALIX.Visualization.Composition.LayerTreePresenter Presenter = this.Presenter;
			if (Presenter == null)
				return -1;

			System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Composition.LayerRow> Rows = Presenter.Rows;
			int FirstSelected = -1;

			for (int I = 0; I < Rows.Count; I++)
			{
				if (!Rows[I].IsSelected)
					continue;

				if (Rows[I].IsActive)
					return I;

				if (FirstSelected < 0)
					FirstSelected = I;
			}

			return FirstSelected;
		} // ActiveRowIndex

		// Adds an empty group above the active row, or to the tree root when no
		// row is active; layers are moved into it by dragging.
		private void AddGroup()
		{
			// Before Bind nothing happens; the explanatory message box appears after each group
			// this method adds.
			if (this._tree == null)
				return;

			int Index = this.ActiveRowIndex();
			EVRALIX.Visualization.Composition.LayerTreePresenter Presenter = this.Presenter;
			if (Index >= 0 && Presenter != null)
				Presenter.AddGroupAbove(Index, "New Group");
			else
				this._tree.AddGroup("New Group", null, 0);

			System.Windows.Forms.MessageBox.Show(this,
				"An empty group has been added to the layer list.\r\n\r\n" +
				"Drag layer rows onto the group to move them into it. A group can be collapsed to tidy " +
				"the list, and its own right-click menu will ungroup it or remove it together with its layers.",
				"New Group", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		} // AddGroup

		/// <summary>
		/// Goes through the manager, not the tree, and covers every layer regardless of selection.
		/// </summary>
		private void ShowAll(bool visible)
		{
			this.m_layers?.Show(visible);
			this.m_control?.Invalidate();
		} // ShowAll

		// Bulk visibility for a multi-selection: one tree command, so the whole
		// batch flows as a single change.
		private void SetSelectedVisible(bool visible)
		{
			// Builds one SetVisible change per selected node, groups included, and applies them
			// all in one Apply call.
			if (this._tree == null || this._selection == null || this._selection.Selected.Count == 0)
				return;

			System.Collections.Generic.List<EVRALIX.Visualization.Composition.LayerTreeChange> Changes = new();
			foreach (EVRALIX.Visualization.Composition.LayerTreeNode Node in this._selection.Selected)
				Changes.Add(new EVRALIX.Visualization.Composition.LayerTreeChange.SetVisible(Node.Id, visible));

			this._tree.Apply(Changes);
		} // SetSelectedVisible

		// Bulk removal of the selection -- each selected row may be a leaf or a
		// whole group, and a group takes its layers along.
		private void RemoveSelectedRows()
		{
			// Needs the tree, selection and manager. It asks before bulk or group removals,
			// removes layers from the manager, and finally removes the selected groups still left
			// in the tree.
			if (this._tree == null || this._selection == null || this.m_layers == null)
				return;

			// Copied first because removing layers can change the live selection while it is being
			// walked.
			System.Collections.Generic.List<EVRALIX.Visualization.Composition.LayerTreeNode> Selected = new(this._selection.Selected);
			if (Selected.Count == 0 || !this.ConfirmRemoval(Selected))
				return;

			System.Collections.Generic.List<EVRALIX.Common.ViewLayers.Layer> Victims = new();
			// The reference comparer ensures a layer reached both through a selected group and
			// through its own selected row is removed once.
			System.Collections.Generic.HashSet<object> Seen = new(EVRALIX.Common.ViewLayers.ReferenceEqualityComparer.Instance);

			foreach (EVRALIX.Visualization.Composition.LayerTreeNode Node in Selected)
				this.CollectLegacyLayers(Node, Victims, Seen);

			// Manager side first, then the tree.
			foreach (EVRALIX.Common.ViewLayers.Layer Victim in Victims)
				this.m_layers.Remove(Victim);

			// Then drop the chosen groups that are still in the tree.
			foreach (EVRALIX.Visualization.Composition.LayerTreeNode Node in Selected)
				if (Node is EVRALIX.Visualization.Composition.LayerGroupNode && this._tree.Find(Node.Id) != null)
					this._tree.Remove(Node.Id);

			// Selected leaf rows get no tree removal of their own; only their manager layers were
			// removed above. The view then repaints.
			this.m_control?.Invalidate();
		} // RemoveSelectedRows

		/// <summary>
		/// One selected leaf is removed without a prompt. Several rows, or any group, ask first;
		/// three leaves, for example, ask "Remove the 3 selected layers?", and only OK continues.
		/// </summary>
		private bool ConfirmRemoval(System.Collections.Generic.List<EVRALIX.Visualization.Composition.LayerTreeNode> selected)
		{
			bool HasGroup = selected.Exists(n => n is EVRALIX.Visualization.Composition.LayerGroupNode);
			if (selected.Count <= 1 && !HasGroup)
				return true; // single removal keeps its quick flow

			string Target = HasGroup ? "the selected group(s) and every layer inside them" : "the " + selected.Count + " selected layers";
			return System.Windows.Forms.MessageBox.Show("Remove " + Target + "?\r\n\r\nThis cannot be undone.", "Remove Layers",
				System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning)
				== System.Windows.Forms.DialogResult.OK;
		} // ConfirmRemoval

		// Legacy layers under a node (a leaf maps to itself, a group to all its
		// leaves), de-duplicated by reference.
		private void CollectLegacyLayers(EVRALIX.Visualization.Composition.LayerTreeNode node, System.Collections.Generic.List<EVRALIX.Common.ViewLayers.Layer> into, System.Collections.Generic.HashSet<object> seen)
		{
			// Walks group children depth-first, so nested groups contribute all their leaves in
			// child order; leaves the projection cannot map are skipped.
			if (node is EVRALIX.Visualization.Composition.LayerLeafNode Leaf)
			{
				EVRALIX.Common.ViewLayers.Layer Legacy = this._projection?.LayerFor(Leaf.Layer);
				if (Legacy != null && seen.Add(Legacy))
					into.Add(Legacy);

				return;
			}

			if (node is EVRALIX.Visualization.Composition.LayerGroupNode Group)
				foreach (EVRALIX.Visualization.Composition.LayerTreeNode Child in Group.Children)
					this.CollectLegacyLayers(Child, into, seen);
		} // CollectLegacyLayers

		// Moves the group's children up into its parent at the group's position,
		// then removes the now-empty group.
		private void Ungroup(EVRALIX.Visualization.Composition.LayerGroupNode group)
		{
			// Does nothing before Bind, for a null or already removed group, or for the root.
			if (this._tree == null || group == null || this._tree.Find(group.Id) == null)
				return;

			EVRALIX.Visualization.Composition.LayerGroupNode Parent = group.Parent;
			if (Parent == null)
				return; // the root is unremovable

			// Children take consecutive target positions starting from the group's own index: a
			// group at index 1 with two children moves them to 1 and 2, all in one Apply together
			// with the group's removal.
			int Index = Parent.Children.IndexOf(group);
			System.Collections.Generic.List<EVRALIX.Visualization.Composition.LayerTreeChange> Changes = new();
			// Copied because the moves change group.Children.
			System.Collections.Generic.List<EVRALIX.Visualization.Composition.LayerTreeNode> Children = new(group.Children);

			// A null parent id addresses the tree root.
			EVRALIX.Visualization.Composition.LayerNodeId? ParentId = Parent != this._tree.Root ? (EVRALIX.Visualization.Composition.LayerNodeId?)Parent.Id : null;
			for (int I = 0; I < Children.Count; I++)
				Changes.Add(new EVRALIX.Visualization.Composition.LayerTreeChange.MoveNode(Children[I].Id, ParentId, Index + I));

			// Empty by now, so the removal is a plain node drop.
			Changes.Add(new EVRALIX.Visualization.Composition.LayerTreeChange.RemoveNode(group.Id));

			this._tree.Apply(Changes);
		} // Ungroup

		// Removes the layers inside the group along with the group.
		private void RemoveGroup(EVRALIX.Visualization.Composition.LayerGroupNode group)
		{
			// Removes every layer under the group from the manager without a confirmation prompt,
			// then drops the group node.
			if (this._tree == null || group == null || this._tree.Find(group.Id) == null || this.m_layers == null)
				return;

			// Manager side first, then the tree node.
			System.Collections.Generic.List<EVRALIX.Common.ViewLayers.Layer> Victims = new();
			System.Collections.Generic.HashSet<object> Seen = new(EVRALIX.Common.ViewLayers.ReferenceEqualityComparer.Instance);

			this.CollectLegacyLayers(group, Victims, Seen);
			foreach (EVRALIX.Common.ViewLayers.Layer Victim in Victims)
				this.m_layers.Remove(Victim);

			// Checked again since the manager removals may already have changed the tree.
			if (this._tree.Find(group.Id) != null)
				this._tree.Remove(group.Id);

			this.m_control?.Invalidate();
		} // RemoveGroup

		private void SaveLayout(object sender, System.EventArgs e)
		{
			if (this.Save2DLayoutEvent != null)
				this.Save2DLayoutEvent(sender, e);
			else
				this.Save3DLayoutEvent?.Invoke(sender, e);
		} // SaveLayout

		private void LoadLayout(object sender, System.EventArgs e)
		{
			if (this.Load2DLayoutEvent != null)
				this.Load2DLayoutEvent(sender, e);
			else
				this.Load3DLayoutEvent?.Invoke(sender, e);
		} // LoadLayout

		/// <summary>
		/// Sized from DeviceDpi at construction; for example, 192 DPI gives 32-pixel icons. The
		/// keys "group" and "layer" name the two images.
		/// </summary>
		private void BuildIcons()
		{
			// Tree icons at the DPI-correct pixel size (16px at 100%, 20 at 125%, 24 at 150%).
			int Px = (int)System.Math.Round(16d * this.DeviceDpi / 96d);
			this._icons.ImageSize = new System.Drawing.Size(Px, Px);
			this._icons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this._icons.Images.Add("group", EVRALIX.Common.Graphics.Icons.Render("folder", this._icons.ImageSize));
			this._icons.Images.Add("layer", EVRALIX.Common.Graphics.Icons.Render("layers", this._icons.ImageSize));
		} // BuildIcons

		/// <summary>
		/// Records which parent edges are nearer and the distances to them. For example, in an 800
		/// x 600 client area a 90 x 200 panel at (700, 50) gives DistX 700, DistR 10, DistY 50 and
		/// DistB 350, so it anchors top-right at 50 and 10 pixels.
		/// </summary>
		public void LocateAnchor()
		{
			if (this.Parent == null)
				return;

			System.Drawing.Rectangle Rect = this.Parent.ClientRectangle;
			int DistY = this.Top - Rect.Top;
			int DistX = this.Left - Rect.Left;
			int DistR = Rect.Right - this.Right;
			int DistB = Rect.Bottom - this.Bottom;

			// A tie anchors to the bottom or right edge, since the comparison is strict.
			this.m_top_anchor = System.Math.Abs(DistY) < System.Math.Abs(DistB);
			this.m_left_anchor = System.Math.Abs(DistX) < System.Math.Abs(DistR);
			this.m_vert_dist = m_top_anchor ? DistY : DistB;
			this.m_horz_dist = m_left_anchor ? DistX : DistR;
		} // LocateAnchor

		/// <summary>
		/// Re-places the panel from the stored anchor. With the top-right anchor above and the
		/// parent grown to 1000 wide, Left becomes 1000 - 90 - 10 = 900.
		/// </summary>
		public void AdjustAnchor()
		{
			if (this.Parent == null)
				return;

			System.Drawing.Rectangle Rect = this.Parent.ClientRectangle;

			this.Top = this.m_top_anchor ? Rect.Top + this.m_vert_dist : Rect.Bottom - this.Height - this.m_vert_dist;
			this.Left = this.m_left_anchor ? Rect.Left + this.m_horz_dist : Rect.Right - this.Width - this.m_horz_dist;
		} // AdjustAnchor

		private void Header_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// m_move holds the press point relative to the header or the label.
			this.m_isDragging = true;
			this.m_move = e.Location;
		} // Header_MouseDown

		private void Header_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.m_isDragging)
				return;

			// The panel moves with the header, so the pointer keeps the same offset inside it and
			// the press point stays a valid reference: a move to e.X = 30 after pressing at 10
			// shifts Left by 20.
			int X = this.Left + (e.X - this.m_move.X);
			int Y = this.Top + (e.Y - this.m_move.Y);
			// A move is dropped unless the panel stays inside the parent: left and top above 0,
			// the right edge within the parent's width, and the header plus 10 pixels above the
			// parent's bottom.
			if (this.Parent != null && X > 0 && Y > 0 && X + this.Width < this.Parent.Width && Y + this.pnlHeader.Height + 10 < this.Parent.Height)
			{
				this.Left = X;
				this.Top = Y;
			}

			// Redraws the view on every move while dragging.
			this.m_control?.Invalidate();
		} // Header_MouseMove

		private void Header_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_isDragging = false;
			// The new position becomes the anchor that AdjustAnchor keeps.
			this.LocateAnchor();
		} // Header_MouseUp

		// Resize grip hatch in the bottom-right.
		private void Footer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws three diagonal strokes in the grip area, 4, 8 and 12 pixels in from the
			// bottom-right corner.
			System.Drawing.Rectangle Grip = this.GripBounds;
			using System.Drawing.Pen LinePen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark);
			for (int I = 1; I <= 3; I++)
			{
				int Off = I * 4;
				e.Graphics.DrawLine(LinePen, Grip.Right - Off, Grip.Bottom - 2, Grip.Right - 2, Grip.Bottom - Off);
			}
		} // Footer_Paint

		/// <summary>
		/// The last GripSize pixels of the footer at full footer height; this is the strip the
		/// footer's right padding leaves free.
		/// </summary>
		private System.Drawing.Rectangle GripBounds => new System.Drawing.Rectangle(this.pnlFooter.Width - GripSize, 0, GripSize, this.pnlFooter.Height);

		private void Footer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_isResizing = true;
			this.m_move = e.Location;
		}

		private void Footer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.m_isResizing)
			{
				// The footer is docked to the bottom, so it moves down with each Height change and
				// the pointer's Y inside it returns to the press point. Its left edge stays put,
				// so X must follow the pointer. For example, press at x 100 and move to 110: Width
				// grows by 10 and m_move.X becomes 110, so the next event at 112 adds only 2.
				this.Width += (e.X - this.m_move.X);
				this.Height += (e.Y - this.m_move.Y);
				this.m_move.X = e.X;
			}
		}

		private void Footer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_isResizing = false;
			// Re-anchors using the new size.
			this.LocateAnchor();
		}

		// Given a layer file it will infer the correct type to create and load a layer with the associated data.
		public void LoadLayerFromFile(string fileName, EVRALIX.Common.ViewLayers.LayerType type = EVRALIX.Common.ViewLayers.LayerType.Undefined)
		{
			// Dispatches on the lower-cased extension; .grd, and .asc or .txt without an explicit
			// HDC_DOS_EE type, also look at the first four bytes. Unrecognised extensions load
			// nothing, and nothing happens without a manager.
			if (m_layers == null)
				return;

			// The wait cursor is reset in finally even when a loader throws; the exception still
			// reaches the caller.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				string Name = System.IO.Path.GetFileNameWithoutExtension(fileName);
				string Extension = System.IO.Path.GetExtension(fileName).ToLower();

				switch (Extension)
				{
					case ".gpc":
					case ".cvl":
						this.LoadGridFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Grid_GPC); // Generic point-based grid
						break;
					case ".grd":
						// GRD files can hold several grid formats; dispatch on the file signature.
						string Header = ReadSignature(fileName, 4).ToUpper();
						// The signature is upper-cased, so case does not matter. A file shorter
						// than four bytes gives a shorter string that matches nothing and falls to
						// the last branch.
						if (Header.Equals("NCOL"))
							this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_ESRI);
						else if (Header.Equals("DSAA"))
							this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_SURFER);
						else if (Header.Equals("DSBB"))
							this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_SURFER6);
						else if (Header.Equals("DSRB"))
							this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_SURFER7);
						else if (Header.Equals("HGPC"))
							this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Grid_VersaPLOT);
						else
							this.LoadGridFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Grid_CVL);
						break;
					case ".asc":
					case ".txt":
						// ASCII as well as PLT has no specific signature.
						if (type == EVRALIX.Common.ViewLayers.LayerType.HDC_DOS_EE)
							LoadDataFileADCP(fileName, Name);
						else
						{
							// Here an unmatched signature loads nothing.
							string Signature = ReadSignature(fileName, 4).ToUpper();
							if (Signature.Equals("NCOL")) // ASCII file
								LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_ESRI);
							else if (Signature.Equals("DSAA")) // GridCVL_Surfer_ASCII file
								LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_SURFER);
						}
						break;
					case ".xyz":
						this.LoadScatterFile(fileName, Name);
						break;
					case ".lbl":
						LoadLabelFile(fileName, Name);
						break;
					case ".tb2":
						this.LoadDEMFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_TB2);
						break;
					case ".ldb":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Vector_Polygon);
						break;
					case ".spl":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Vector_Polygon_Z);
						break;
					case ".p2d":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Vector_Polyline);
						break;
					case ".bln":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.Vector_Polyline_Z);
						break;
					case ".shp":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.ESRI_ShapeFile);
						break;
					case ".kml":
					case ".kmz":
						this.LoadVectorFile(fileName, Name, EVRALIX.Common.ViewLayers.LayerType.KML_OGC);
						break;
					case ".geo":
						this.LoadGeoreferencedImages(fileName, Name); // Geo file
						break;
					// World files of georeferenced raster images
					case ".bpw":  // BMP
					case ".sdw":  // MrSID
					case ".j2w":  // JPEG 2000
					case ".jgw":  // JPEG
					case ".pgw":  // PNG
					case ".tfw":  // TIFF
					case ".iwg":
					case ".igw":
					case ".jpgw":
					case ".jgwx":
					case ".tifw":
						this.LoadRasterFile(fileName, Name); // World file
						break;
					case ".plt":
					case ".adcp":
						this.LoadDataFileADCP(fileName, Name);
						break; // ADCP DOS EE files
					// A raster image: load it through its world file, if one exists
					case ".jpg":
					case ".jp2":
					case ".bmp":
					case ".img":
					case ".tif":
					case ".sid":
					case ".png":
					case ".tiff":
					case ".jpeg":
						// Images load through their world file, with the image's own base name as
						// the layer name; an image with no world file loads nothing.
						string WorldFile = FindWorldFile(fileName); // Look for the image's world file
						if (WorldFile != null)
						{
							this.LoadRasterFile(WorldFile, Name);
						}
						break;
				} // switch type
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		} // LoadLayerFromFile ()

		// Generic grid files (.gpc, .cvl, or a .grd without a recognized DEM signature).
		private void LoadGridFile(string fileName, string layerName, EVRALIX.Common.ViewLayers.LayerType type)
		{
			// Every loader creates one layer, names it after the file and adds it through the
			// manager. This one, like the geo-image, ADCP and label loaders, also passes
			// m_layers.Count + 1 to the constructor.
			EVRALIX.Common.Griding.CVL_Grid Grid = new EVRALIX.Common.Griding.CVL_Grid(m_layers.Count + 1, false);

			Grid.Name = layerName;

			Grid.Type = type;
			Grid.LoadFromFile(fileName);
			Grid.OrthogonalDeviation();

			m_layers.AddLayer(Grid);
		} // LoadGridFile (string, string, LayerType)

		// Load a geospatial vector file, shapefile, kml, etc.
		private void LoadVectorFile(string fileName, string layerName, EVRALIX.Common.ViewLayers.LayerType fileType)
		{
			EVRALIX.Common.ViewLayers.OverlayLayer Layer = new EVRALIX.Common.ViewLayers.OverlayLayer();

			Layer.Name = layerName;
			Layer.Type = fileType;
			Layer.LoadFromFile(fileName);

			m_layers.AddLayer(Layer);
		} // LoadVectorFile (string, string, LayerType)

		// Read a scatter-point (xyz) file.
		private void LoadScatterFile(string fileName, string layerName)
		{
			EVRALIX.Common.ViewLayers.ScatterLayer Scatter = new EVRALIX.Common.ViewLayers.ScatterLayer(null);

			Scatter.Name = layerName;
			Scatter.LoadFromFileXYZ(fileName);
			m_layers.AddLayer(Scatter);
		} // LoadScatterFile (string, string)

		// Load a DEM file.
		private void LoadDEMFile(string fileName, string layerName, EVRALIX.Common.ViewLayers.LayerType fileType)
		{
			// The reader is chosen from fileType, and the name is set only after reading.
			EVRALIX.Common.ViewLayers.DemLayer DEM = new EVRALIX.Common.ViewLayers.DemLayer(null, false, null);

			switch (fileType) // load according to format
			{
				case EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_ESRI:
					DEM.ReadGridArcGISAscii(fileName);
					break;
				case EVRALIX.Common.ViewLayers.LayerType.DEM_ASCII_SURFER:
					DEM.ReadGridSurferAscii(fileName);
					break;
				case EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_SURFER6:
					DEM.ReadGridSurfer6(fileName);
					break;
				case EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_SURFER7:
					DEM.ReadGridSurfer7(fileName);
					break;
				case EVRALIX.Common.ViewLayers.LayerType.Grid_VersaPLOT:
					DEM.ReadGridVM(fileName);
					break;
				case EVRALIX.Common.ViewLayers.LayerType.DEM_Binary_TB2:
					DEM.ReadGridTB2(fileName);
					break;
			}

			DEM.Name = layerName;
			m_layers.AddLayer(DEM);
		} // LoadDEMFile (string, string, LayerType)

		// Load a geo referenced raster image (aerial photography, etc.) from a generic world type file.
		private void LoadRasterFile(string fileName, string layerName)
		{
			EVRALIX.Common.ViewLayers.RasterLayer Raster = new EVRALIX.Common.ViewLayers.RasterLayer(null, false);

			Raster.Name = layerName;
			Raster.LoadFromFile(fileName);
			m_layers.AddLayer(Raster);
		} // LoadRasterFile (string, string)

		// Load a XYZ and imagery file denoted with a .geo extension.
		private void LoadGeoreferencedImages(string fileName, string layerName)
		{
			EVRALIX.Common.ViewLayers.GeoImageLayer Image = new EVRALIX.Common.ViewLayers.GeoImageLayer(null, m_layers.Count + 1, false);

			Image.Name = layerName;
			Image.LoadFromFile(fileName);
			m_layers.AddLayer(Image);
		} // LoadGeoreferencedImages (string, string)

		// Load ADCP layer from file.
		private void LoadDataFileADCP(string fileName, string layerName)
		{
			EVRALIX.Common.ViewLayers.ADCPLayer ADCP = new EVRALIX.Common.ViewLayers.ADCPLayer(m_layers.Count + 1, false);

			ADCP.Name = layerName;
			ADCP.LoadFromFile(fileName);

			m_layers.AddLayer(ADCP);
		} // LoadDataFileADCP (string, string )

		// Load label layer from file.
		private void LoadLabelFile(string fileName, string layerName)
		{
			EVRALIX.Common.ViewLayers.LabelLayer Table = new EVRALIX.Common.ViewLayers.LabelLayer(m_layers.Count + 1, false);

			Table.Name = layerName;
			Table.LoadFromFile(fileName);
			m_layers.AddLayer(Table);
		} // LoadLabelFile (string, string)

		/// <summary>
		/// Tries the image's base name with each world-file extension for its type, in order, and
		/// returns the first that exists; site.tif, for example, tries site.tfw, then site.tifw.
		/// Other extensions give an empty list and null.
		/// </summary>
		private static string FindWorldFile(string imageFileName)
		{
			string BaseName = System.IO.Path.ChangeExtension(imageFileName, null);

			string[] Candidates = System.IO.Path.GetExtension(imageFileName).ToLower() switch
			{
				".jpg" or ".jpeg" => new[] { BaseName + ".jgw", BaseName + ".jpgw", BaseName + ".jgwx" },
				".tif" or ".tiff" => new[] { BaseName + ".tfw", BaseName + ".tifw" },
				".png" => new[] { BaseName + ".pgw" },
				".bmp" => new[] { BaseName + ".bpw" },
				".img" => new[] { BaseName + ".igw" },
				".jp2" => new[] { BaseName + ".j2w" },
				".sid" => new[] { BaseName + ".sdw" },
				_ => System.Array.Empty<string>(),
			};

			return System.Array.Find(Candidates, System.IO.File.Exists);
		} // FindWorldFile

		// Read the first portion of the file
		private static string ReadSignature(string fileName, int length)
		{
			// Opens the file read-only, reads at most length bytes from the start and decodes them
			// with Encoding.Default; a missing file throws to the caller.
			using (System.IO.FileStream Stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				using (System.IO.BinaryReader BReader = new System.IO.BinaryReader(Stream))
				{
					BReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
					byte[] Type = BReader.ReadBytes(length);
					return System.Text.Encoding.Default.GetString(Type);
				}
		} // ReadSignature (string,int)

		/// <summary>
		/// Keeps the manager's Parent in step with the form the panel now sits on.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			if (this.m_layers != null)
				this.m_layers.Parent = this.ParentForm;
		} // OnParentChanged (EventArgs)

		/// <summary>
		/// Detaches from the presenter, tree, selection and manager so they stop calling into a
		/// disposed panel, then releases the menus, the image list and the footer bitmaps; child
		/// controls are disposed by the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_presenter != null)
					_presenter.RowsChanged -= this.Presenter_RowsChanged;

				if (_tree != null)
					_tree.Changed -= this.Tree_Changed;

				if (_selection != null)
					_selection.Changed -= this.Selection_Changed;

				if (m_layers != null)
					m_layers.OnChanged -= this.Manager_Changed;

				this.m_menu.Dispose();
				this.m_menuMulti.Dispose();
				this.m_groupMenu.Dispose();
				this._icons.Dispose();

				foreach (System.Drawing.Bitmap Icon in this._footerIcons)
					Icon.Dispose();

				this._footerIcons.Clear();
			}

			base.Dispose(disposing);
		} // Dispose (bool)
	} // ViewLayerPanel (class)
} // EVRALIX.EE (namespace)
