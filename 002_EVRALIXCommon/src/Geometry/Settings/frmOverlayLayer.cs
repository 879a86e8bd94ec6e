/*
 * Provides a properties dialog for an overlay layer: the constructor copies the layer's flags,
 * styles and coordinate system into the controls, and the OK handler writes them back and pushes
 * line style and smoothing onto every Polyline3D in the layer. A distance-labeling tab turns a
 * unit choice into a conversion factor and an interval, keeps them in persisted settings, and
 * creates distance labels on each polyline. Two label buttons gather labels from the layer's
 * objects into one list, open a shared label editor and copy the edits back. The coordinate-system
 * buttons call the layer and then re-read its coordinate system so OK applies the same value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.Common.Graphics.Controls;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common.Geometry.Settings
{
    public class frmOverlayLayer : Form
    {
        /// <summary>
        /// Layer being edited. When null the constructor fills nothing and OK changes nothing, but
        /// the other handlers use it without a check.
        /// </summary>
        private OverlayLayer _layer;
        /// <summary>
        /// Copy of the layer's coordinate system; the Define and Convert buttons refresh it and OK
        /// applies it only when it is not null.
        /// </summary>
        private CoordinateSystem _coordSys;
        private string _coordSysInfo;
        private Pen _pen;
        private SymbolObject _marker;
        /// <summary>
        /// Scratch reference that each loop over the layer's objects reassigns; after a loop it
        /// holds the last Polyline3D visited, not a chosen line.
        /// </summary>
        protected Polyline3D _line;
        /// <summary>
        /// Index of the selected unit in cbxUnits, stamped onto each polyline's RMUnit on OK.
        /// </summary>
        protected int _idx;
        /// <summary>
        /// Setting goes through BindUnits, so an index the combo box rejects leaves the old value
        /// in place.
        /// </summary>
        public int Index
        {
            get { return _idx; }
            set { BindUnits(value); }
        }
        /// <summary>
        /// Current unit text and its factor. Factor is how many of that unit make one meter, so a
        /// distance in meters times Factor gives the chosen unit, e.g. 1500 m × 0.001 = 1.5 km. The
        /// starting pair matches list entry 0.
        /// </summary>
        public string Units = "km";
        public double Factor = 0.001;
        public double Offset = 0;
        /// <summary>
        /// Spacing between distance labels in the chosen unit; parsed from txtInterval on OK.
        /// </summary>
        public double Interval = 1;

        private IContainer components;
        private TextBox txtName;
        private Label label1;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabPolylineProperties;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private CheckBox chkShowPoints;
        private TabPage tabPage4;
        private CheckBox chkVisible;
        private CheckBox chkSeletable;
        private CheckBox chkEditable;
        private LineSettings PolylineSetting;
        private MarkerSettings PolyLineMarkerSettings;
        private CheckBox chkLabels;
        private TabPage tabPage5;
        private CheckBox chkRiverMiles;
        private GroupBox groupBox1;
        private Button btnCreate;
        private Label lblIncUnit;
        private TextBox txtInterval;
        private ComboBox cbxUnits;
        private Label label2;
        private Label label3;
        private TextBox txtLabels;
        private Label label12;
        private Button btnLabelOpt;
        private CheckBox chkShowLegend;
        private Button btnLabelLineOpt;
        private CheckBox chkClose;
        private CheckBox chkSmooth;
        private CheckBox chkLine;
        private TabPage tabPage1;
        private Button btnConvert;
        private Button btnChange;
        private GroupBox groupBox2;
        private TextBox txtCoordSys;
        private Button btnChangeFields;
        private ToolTip toolTip1;
        private CheckBox chkReverse;

        public frmOverlayLayer(OverlayLayer layer)
        {
            InitializeComponent();

            this.ShowIcon = false;
            _layer = layer;
            this.btnChangeFields.Visible = false;
            // Each control is filled only when a layer is given; otherwise it keeps its designer
            // default.
            if (_layer != null)
            {
                // The attribute button only makes sense for layers loaded with shapefile attribute
                // data.
                this.btnChangeFields.Visible = layer.ShapeAttributes != null;
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                this.txtCoordSys.Text = _coordSysInfo;

                this.txtName.Text = _layer.Name;
                this.chkSmooth.Checked = _layer.IsSmooth;
                this.chkVisible.Checked = _layer.IsVisible;
                this.chkShowLegend.Checked = _layer.IsLegendOn;
                this.chkShowPoints.Checked = _layer.IsShowMarkers;
                this.chkLine.Checked = _layer.IsShowLines;
                this.chkSeletable.Checked = _layer.IsSelectable;
                this.chkEditable.Checked = _layer.IsEditable;
                this.chkClose.Checked = _layer.IsClose;
                this.chkLabels.Checked = _layer.IsLabeled;
                this.chkRiverMiles.Checked = _layer.IsShowRM;
                _pen = _layer.LineStyle;
                this.PolylineSetting.Style = _layer.LineStyle;
                this.PolyLineMarkerSettings.Symbol = _layer.MarkerStyle;

                int count = 0;
                // In a 3D viewer the marker settings take their 3D mode, and
                // chkMarkers_CheckedChanged then leaves their enabled state alone.
                if (layer.Viewer is View3D)
                {
                    this.PolyLineMarkerSettings.Show3DViewer(true);
                }

                // Adds up existing distance labels across all polylines for the count box. Each
                // polyline resets Index, so the last polyline's unit wins.
                foreach (object obj in _layer.Objects)
                {
                    if (obj is Polyline3D)
                    {
                        _line = obj as Polyline3D;
                        if (_line != null)
                        {
                            count += _line.RiverMiles.Count;
                            this.Index = _line.RMUnit;
                        }

                    }
                }
                this.txtLabels.Text = count.ToString();
                // Runs after the loop, so a saved unit index in range overrides the unit read from
                // the polylines.
                GetSettings();
            }
        }

        public void BindUnits(int idx)
        {
            // Setting SelectedIndex raises cbxUnits_SelectedIndexChanged, which updates _idx,
            // Units and Factor. An index out of range throws before _idx is assigned, and the
            // catch swallows it.
            try
            {
                cbxUnits.SelectedIndex = idx;
                _idx = idx;
            }
            catch
            { }
        }

        private void cbxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            _idx = cbxUnits.SelectedIndex;
            // Index 3 (meters) is the identity with factor 1. An index outside 0–7, such as -1
            // when nothing is selected, keeps the previous Units and Factor but still rewrites the
            // unit label.
            switch (_idx)
            {
                case 0:
                    Units = "km";
                    Factor = 0.001;
                    break;
                case 1:
                    Units = "nmi";
                    Factor = 0.0005399568034557236;
                    break;
                case 2:
                    Units = "mi";
                    Factor = 0.0006213711922373339;
                    break;
                case 3:
                    Units = "m";
                    Factor = 1.0;
                    break;
                case 4:
                    Units = "yd";
                    Factor = 1.0936132983377076;
                    break;
                case 5:
                    Units = "ft";
                    Factor = 3.280839895013123;
                    break;
                case 6:
                    Units = "in";
                    Factor = 39.37007874015748;
                    break;
                case 7:
                    Units = "cm";
                    Factor = 100.0;
                    break;

            }
            lblIncUnit.Text = "(" + Units + ")";
        }

        private void btnLineStyle_Click(object sender, EventArgs e)
        {
            frmLineOptions form = new frmLineOptions(_pen, _layer.IsVisible);
            Utilities.SetControlCenter(this, form);
            form.ShowDialog(this);
        }

        private void btnMarkerSymbol_Click(object sender, EventArgs e)
        {
            frmSymbolOptions form = new frmSymbolOptions(_marker);
            Utilities.SetControlCenter(this, form);
            form.ShowDialog(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The OK button's DialogResult closes the form after this handler, so every change to
            // the layer happens here.
            if(_layer!=null)
            {
                _layer.Name = this.txtName.Text;
                _layer.IsVisible = this.chkVisible.Checked;
                _layer.IsLegendOn = this.chkShowLegend.Checked;
                _layer.IsEditable = this.chkEditable.Checked;
                _layer.IsShowMarkers = this.chkShowPoints.Checked;
                _layer.IsShowLines = this.chkLine.Checked; 
                _layer.IsLabeled = this.chkLabels.Checked;
                _layer.IsShowRM = this.chkRiverMiles.Checked;
                _layer.IsClose = this.chkClose.Checked;
                _layer.IsSmooth = this.chkSmooth.Checked;
                _layer.LineStyle = this.PolylineSetting.Style;

                // Each polyline takes the layer's pen and the straight or smooth type chosen by
                // the Smooth box.
                foreach (object obj in _layer.Objects)
                {
                    if (obj is Polyline3D)
                    {
                        Polyline3D line = (Polyline3D)obj;
                        line.Style = _layer.LineStyle;
                        line.Type = _layer.IsSmooth ? PolylineType.Smooth : PolylineType.Straight;
                    }
                }

                _layer.MarkerStyle = this.PolyLineMarkerSettings.Symbol;
                _layer.IsShowRM = this.chkRiverMiles.Checked;
                // Recomputes Units, Factor and _idx from the combo box's current selection before
                // they are written to the polylines and used by btnCreate_Click.
                cbxUnits_SelectedIndexChanged(sender, e);
                foreach (object obj in _layer.Objects)
                {
                    if (obj is Polyline3D)
                    {
                        _line = obj as Polyline3D;
                        if (_line != null)
                            _line.RMUnit = _idx;
                    }
                }
                // When the text does not parse, TryParse sets Interval to 0. The raw text, not the
                // parsed number, is what SaveSettings stores.
                double.TryParse(txtInterval.Text, out Interval);
                SaveSettings();

                if (_coordSys != null)
                {
                    _layer.SetCoordSys(_coordSys, false);
                    _layer.CoordSysInfo = _coordSysInfo;
                }
            }

        }

        private void GetSettings()
        {
            // Stored settings have defaults of interval 1, unit index 0 and not reversed. A stored
            // unit index outside the combo box's list is ignored.
            txtInterval.Text = CommonLib.GetSetting("RiverMile_Interval", 1).ToString();
            int idx = CommonLib.GetSetting("RiverMile_UnitIndex", 0);
            if (idx >= 0 && idx < cbxUnits.Items.Count)
                cbxUnits.SelectedIndex = idx;
            int reverse = CommonLib.GetSetting("RiverMile_Reverse", 0);
            chkReverse.Checked = reverse == 1;
        }

        private void SaveSettings()
        {
            CommonLib.SaveSetting("RiverMile_Interval", txtInterval.Text);
            CommonLib.SaveSetting("RiverMile_UnitIndex", cbxUnits.SelectedIndex.ToString());
            // The reverse flag is stored as "1" or "0", matching the equality test in GetSettings.
            CommonLib.SaveSetting("RiverMile_Reverse", chkReverse.Checked ? "1" : "0");
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            int count = 0;
            // Runs the OK logic first so the layer, Interval and Factor reflect the current
            // controls before labels are built. This button has no DialogResult, so the form stays
            // open.
            btnOK_Click(sender, e);
            foreach (object obj in _layer.Objects)
            {
                if (obj is Polyline3D)
                {
                    _line = obj as Polyline3D;
                    if (_line != null)
                    {
                        // Creates labels along each polyline every Interval units, with Factor
                        // turning the line's meter lengths into those units. With Reverse checked
                        // they run in the opposite direction along the points.
                        _line.CreateRiverMiles(_line.Parent, null, Interval, Factor, chkReverse.Checked);
                        count += _line.RiverMiles.Count;
                    }

                }
            }
            this.txtLabels.Text = count.ToString();
            EVRALIX.Common.SystemHelpers.DialogService.Show("Created " + count.ToString() + " labels.");
        }

        /// <summary>
        /// In a 2D viewer the marker settings can be edited only while Show Points is checked.
        /// </summary>
        private void chkMarkers_CheckedChanged(object sender, EventArgs e)
        {
            if (!(_layer.Viewer is View3D))
                this.PolyLineMarkerSettings.Enabled = this.chkShowPoints.Checked;

        }

        private void btnLabelOpt_Click(object sender, EventArgs e)
        {
            LabelList list = new LabelList();
            int id = 0;

            for (int i = 0; i < _layer.Objects.Count; i++)
            {
                if (_layer.Objects[i] is Polyline3D)
                {
                    _line = (Polyline3D)_layer.Objects[i];

                    for (int j = 0; j < _line.RiverMiles.Labels.Count; j++)
                    {
                        TextLabel label = _line.RiverMiles.Labels[j];
                        // Label IDs encode where a label came from: object index i and label index
                        // j. For example, the first label of the object at index 2 gets 3 ×
                        // Utilities.MILLION + 1. i counts all layer objects, not only polylines.
                        // The ID is written onto the layer's own label objects.
                        label.ID = (i + 1) * Utilities.MILLION + (j + 1);
                        list.Add(label);
                    }
                }
            }
            frmLabelOptions form = new frmLabelOptions(list, null, null);
            // Coordinate units are "deg." only when the layer's WKT equals the WGS84 WKT. A null or
            // any other coordinate system gives "m".
            form.CoordUnits = _coordSys != null && _coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT ? "deg." : "m";
            Utilities.SetControlCenter(_layer.Manager.Parent, form);
            // Opens the editor centered on the layer manager's parent rather than on this dialog.
            if (form.ShowDialog(_layer.Manager.Parent) == System.Windows.Forms.DialogResult.OK)
            {
                list = form.Labels;
                for (int i = 0; i < _layer.Objects.Count; i++)
                {
                    if (_layer.Objects[i] is Polyline3D)
                    {
                        _line = (Polyline3D)_layer.Objects[i];

                        for (int j = 0; j < _line.RiverMiles.Labels.Count; j++)
                        {
                            // Rebuilds the same ID for each slot and swaps in the edited label
                            // carrying it. A slot with no matching ID keeps its current label.
                            id = (i + 1) * Utilities.MILLION + (j + 1);
                            var query = from lbl in list
                                        where lbl.ID == id
                                        select lbl;
                            TextLabel updatedLabel = query.FirstOrDefault();
                            if (updatedLabel != null)
                            {
                                _line.RiverMiles.Labels[j] = updatedLabel;
                            }
                        }
                    }
                }

            }
        }

        private void btnLabelLineOpt_Click(object sender, EventArgs e)
        {
            int count = 0;
            EVRALIX.Common.ViewLayers.LabelList LblList = new EVRALIX.Common.ViewLayers.LabelList();

            // Collects labels in layer-object order: a polyline's own labels, or a LabelList's
            // labels. The write-back below depends on that exact order.
            for (int i = 0; i < _layer.Objects.Count; i++)
            {
                if (_layer.Objects[i] is Polyline3D)
                {
                    _line = (Polyline3D)_layer.Objects[i];

                    for (int j = 0; j < _line.Labels.Count; j++)
                    {
                        TextLabel label = _line.Labels[j];
                        LblList.Add(label);
                    }
                }
                if (_layer.Objects[i] is LabelList)
                {
                    for (int j = 0; j < ((LabelList)_layer.Objects[i]).Labels.Count; j++)
                    {
                        TextLabel label = ((LabelList)_layer.Objects[i]).Labels[j];
                        LblList.Add(label);
                    }
                }
            }

            frmLabelOptions form = new frmLabelOptions(LblList, null, null);
            form.CoordUnits = _coordSys != null && _coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT ? "deg." : "m";
            Utilities.SetControlCenter(_layer.Manager.Parent, form);
            if (form.ShowDialog(_layer.Manager.Parent) == System.Windows.Forms.DialogResult.OK)
            {
                LblList = form.Labels;
                if (LblList != null)
                {
                    count = 0;
                    // Edited labels are matched to the originals by position alone, using one
                    // running counter across all objects. If the returned list is shorter, the
                    // remaining labels stay unchanged, and null entries are skipped. Properties
                    // are copied onto the existing labels instead of replacing them.
                    for (int i = 0; i < _layer.Objects.Count; i++)
                    {
                        if (_layer.Objects[i] is Polyline3D)
                        {
                            _line = (Polyline3D)_layer.Objects[i];

                            for (int j = 0; j < _line.Labels.Count; j++)
                            {
                                if (count < LblList.Labels.Count)
                                {
                                    TextLabel label = LblList.Labels[count++];
                                    if (label != null)
                                    {
                                        _line.Labels[j].UpdateProperties(label);
                                    }
                                }
                            }
                        }
                        if (_layer.Objects[i] is LabelList)
                        {
                            for (int j = 0; j < ((LabelList)_layer.Objects[i]).Labels.Count; j++)
                            {
                                if (count < LblList.Labels.Count)
                                {
                                    TextLabel label = LblList.Labels[count++];
                                    if (label != null)
                                    {
                                        ((LabelList)_layer.Objects[i]).Labels[j].UpdateProperties(label);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void chkSmooth_CheckedChanged(object sender, EventArgs e)
        {
            // Reacts only to the user clicking the box. The constructor sets Checked while the box
            // has no focus, so loading does not disable Close.
            if (this.chkSmooth.Focused)
            {
                // A smooth line cannot be closed. Checking Smooth disables and clears Close.
                // Unchecking it enables Close again but leaves it unchecked.
                this.chkClose.Enabled = !chkSmooth.Checked;
                this.chkClose.Checked = !chkSmooth.Checked && this.chkClose.Checked;
            }

        }

        private void btnDefine_Click(object sender, EventArgs e)
        {
            // The layer method returns true only when it succeeds. The form then reads the layer's
            // coordinate system back so OK re-applies the value the layer now has.
            if (_layer.DefineCoordinateSystemClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                this.txtCoordSys.Text = _coordSysInfo;
            }
        }

        /// <summary>
        /// Follows the same pattern as btnDefine_Click, but for converting the layer's coordinates.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            if (_layer.ConvertCoordinatesClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                this.txtCoordSys.Text = _coordSysInfo;
            }

        }

        private void btnChangeFields_Click(object sender, EventArgs e)
        {
            // The attribute table is the same one whose presence made this button visible in the
            // constructor.
            var dt = _layer.ShapeAttributes;
            var form = new frmShapeAttributes(dt);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.FieldIdx != null && form.FieldIdx.Length > 0 && this._layer.Objects != null)
                {
                    // Only the first chosen field is used. The index is one-based into the table's
                    // columns, so a value of 3 reads column 2.
                    int idxLabel = form.FieldIdx[0];
                    // Each line takes the row of the shapefile record it was read from; a line
                    // read from no record takes the row at its position. Lines with no row are skipped.
                    for (int i = 0; i < this._layer.Objects.Count; i++)
                    {
                        Polyline3D obj = this._layer.Objects[i] as Polyline3D;
                        int row = obj == null ? -1 : obj.Record < 0 ? i : obj.Record;
                        if (row >= 0 && row < dt.Rows.Count)
                        {
                            // The line's name becomes the field value, and its labels are replaced
                            // by a single label showing that name at the line's centroid.
                            obj.Name = dt.Rows[row][idxLabel - 1].ToString();
                            obj.Labels.Clear();
                            obj.Labels.Add(new EVRALIX.Common.ViewLayers.TextLabel(obj.Centroid.X, obj.Centroid.Y, obj.Centroid.Z, obj.Name));
                        }
                    }
                }

            }
        }
        #region "Disposal"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the tooltip, before the base
            // form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOverlayLayer));
            SymbolObject symbolObject1 = new SymbolObject();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabPolylineProperties = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.chkLine = new System.Windows.Forms.CheckBox();
            this.chkClose = new System.Windows.Forms.CheckBox();
            this.chkSmooth = new System.Windows.Forms.CheckBox();
            this.PolylineSetting = new Graphics.Controls.LineSettings();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.PolyLineMarkerSettings = new Graphics.Controls.MarkerSettings();
            this.chkShowPoints = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnChangeFields = new System.Windows.Forms.Button();
            this.btnLabelLineOpt = new System.Windows.Forms.Button();
            this.chkLabels = new System.Windows.Forms.CheckBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.txtLabels = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.lblIncUnit = new System.Windows.Forms.Label();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.cbxUnits = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnLabelOpt = new System.Windows.Forms.Button();
            this.chkRiverMiles = new System.Windows.Forms.CheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtCoordSys = new System.Windows.Forms.TextBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkSeletable = new System.Windows.Forms.CheckBox();
            this.chkEditable = new System.Windows.Forms.CheckBox();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabPolylineProperties.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(109, 13);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(410, 23);
            this.txtName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(399, 347);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 27);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(259, 347);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 27);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabPolylineProperties
            // 
            this.tabPolylineProperties.Controls.Add(this.tabPage2);
            this.tabPolylineProperties.Controls.Add(this.tabPage3);
            this.tabPolylineProperties.Controls.Add(this.tabPage4);
            this.tabPolylineProperties.Controls.Add(this.tabPage5);
            this.tabPolylineProperties.Controls.Add(this.tabPage1);
            this.tabPolylineProperties.Location = new System.Drawing.Point(11, 70);
            this.tabPolylineProperties.Margin = new System.Windows.Forms.Padding(2);
            this.tabPolylineProperties.Name = "tabPolylineProperties";
            this.tabPolylineProperties.SelectedIndex = 0;
            this.tabPolylineProperties.Size = new System.Drawing.Size(522, 270);
            this.tabPolylineProperties.TabIndex = 7;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.chkLine);
            this.tabPage2.Controls.Add(this.chkClose);
            this.tabPage2.Controls.Add(this.chkSmooth);
            this.tabPage2.Controls.Add(this.PolylineSetting);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(514, 242);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Line Style";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // chkLine
            // 
            this.chkLine.AutoSize = true;
            this.chkLine.Checked = true;
            this.chkLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLine.Location = new System.Drawing.Point(15, 16);
            this.chkLine.Name = "chkLine";
            this.chkLine.Size = new System.Drawing.Size(80, 19);
            this.chkLine.TabIndex = 5;
            this.chkLine.Text = "Show Line";
            this.chkLine.UseVisualStyleBackColor = true;
            // 
            // chkClose
            // 
            this.chkClose.AutoSize = true;
            this.chkClose.Location = new System.Drawing.Point(15, 136);
            this.chkClose.Name = "chkClose";
            this.chkClose.Size = new System.Drawing.Size(102, 19);
            this.chkClose.TabIndex = 3;
            this.chkClose.Text = "Close Polygon";
            this.chkClose.UseVisualStyleBackColor = true;
            // 
            // chkSmooth
            // 
            this.chkSmooth.AutoSize = true;
            this.chkSmooth.Location = new System.Drawing.Point(15, 162);
            this.chkSmooth.Name = "chkSmooth";
            this.chkSmooth.Size = new System.Drawing.Size(68, 19);
            this.chkSmooth.TabIndex = 4;
            this.chkSmooth.Text = "Smooth";
            this.chkSmooth.UseVisualStyleBackColor = true;
            this.chkSmooth.CheckedChanged += new System.EventHandler(this.chkSmooth_CheckedChanged);
            // 
            // PolylineSetting
            // 
            this.PolylineSetting.Caption = "Line Options";
            this.PolylineSetting.Location = new System.Drawing.Point(28, 40);
            this.PolylineSetting.Margin = new System.Windows.Forms.Padding(5);
            this.PolylineSetting.Name = "PolylineSetting";
            this.PolylineSetting.SelectedIndex = -1;
            this.PolylineSetting.Size = new System.Drawing.Size(306, 88);
            this.PolylineSetting.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.PolyLineMarkerSettings);
            this.tabPage3.Controls.Add(this.chkShowPoints);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage3.Size = new System.Drawing.Size(514, 242);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Data Points";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // PolyLineMarkerSettings
            // 
            this.PolyLineMarkerSettings.Location = new System.Drawing.Point(5, 28);
            this.PolyLineMarkerSettings.Margin = new System.Windows.Forms.Padding(2);
            this.PolyLineMarkerSettings.Name = "PolyLineMarkerSettings";
            this.PolyLineMarkerSettings.Size = new System.Drawing.Size(499, 207);
            symbolObject1.FillColor = System.Drawing.Color.White;
            symbolObject1.IsOutline = true;
            symbolObject1.IsPixels = true;
            symbolObject1.NoStyle = false;
            symbolObject1.Size = 10F;
            symbolObject1.Style = EVRALIX.Common.Geometry.SymbolStyle.Circle;
            this.PolyLineMarkerSettings.Symbol = symbolObject1;
            this.PolyLineMarkerSettings.TabIndex = 2;
            // 
            // chkShowPoints
            // 
            this.chkShowPoints.AutoSize = true;
            this.chkShowPoints.Checked = true;
            this.chkShowPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowPoints.Location = new System.Drawing.Point(6, 7);
            this.chkShowPoints.Name = "chkShowPoints";
            this.chkShowPoints.Size = new System.Drawing.Size(91, 19);
            this.chkShowPoints.TabIndex = 1;
            this.chkShowPoints.Text = "Show Points";
            this.chkShowPoints.UseVisualStyleBackColor = true;
            this.chkShowPoints.CheckedChanged += new System.EventHandler(this.chkMarkers_CheckedChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnChangeFields);
            this.tabPage4.Controls.Add(this.btnLabelLineOpt);
            this.tabPage4.Controls.Add(this.chkLabels);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage4.Size = new System.Drawing.Size(514, 242);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Labels";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnChangeFields
            // 
            this.btnChangeFields.Location = new System.Drawing.Point(283, 13);
            this.btnChangeFields.Name = "btnChangeFields";
            this.btnChangeFields.Size = new System.Drawing.Size(156, 27);
            this.btnChangeFields.TabIndex = 3;
            this.btnChangeFields.Text = "Shape file attributes";
            this.toolTip1.SetToolTip(this.btnChangeFields, "Shape file attribute data and object IDs");
            this.btnChangeFields.UseVisualStyleBackColor = true;
            this.btnChangeFields.Click += new System.EventHandler(this.btnChangeFields_Click);
            // 
            // btnLabelLineOpt
            // 
            this.btnLabelLineOpt.Location = new System.Drawing.Point(162, 13);
            this.btnLabelLineOpt.Name = "btnLabelLineOpt";
            this.btnLabelLineOpt.Size = new System.Drawing.Size(103, 27);
            this.btnLabelLineOpt.TabIndex = 2;
            this.btnLabelLineOpt.Text = "Label Options";
            this.btnLabelLineOpt.UseVisualStyleBackColor = true;
            this.btnLabelLineOpt.Click += new System.EventHandler(this.btnLabelLineOpt_Click);
            // 
            // chkLabels
            // 
            this.chkLabels.AutoSize = true;
            this.chkLabels.Location = new System.Drawing.Point(16, 17);
            this.chkLabels.Name = "chkLabels";
            this.chkLabels.Size = new System.Drawing.Size(91, 19);
            this.chkLabels.TabIndex = 1;
            this.chkLabels.Text = "Show Labels";
            this.chkLabels.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox1);
            this.tabPage5.Controls.Add(this.btnLabelOpt);
            this.tabPage5.Controls.Add(this.chkRiverMiles);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage5.Size = new System.Drawing.Size(514, 242);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Distance Labeling";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkReverse);
            this.groupBox1.Controls.Add(this.txtLabels);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.btnCreate);
            this.groupBox1.Controls.Add(this.lblIncUnit);
            this.groupBox1.Controls.Add(this.txtInterval);
            this.groupBox1.Controls.Add(this.cbxUnits);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(16, 47);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(475, 107);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "River Mile Options";
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(384, 28);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.Size = new System.Drawing.Size(71, 20);
            this.chkReverse.TabIndex = 11;
            this.chkReverse.Text = "Reverse";
            this.toolTip1.SetToolTip(this.chkReverse, "Reverse label generation direction along points.");
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // txtLabels
            // 
            this.txtLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtLabels.Location = new System.Drawing.Point(401, 61);
            this.txtLabels.Name = "txtLabels";
            this.txtLabels.ReadOnly = true;
            this.txtLabels.Size = new System.Drawing.Size(43, 20);
            this.txtLabels.TabIndex = 3;
            this.txtLabels.Text = "0";
            this.txtLabels.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(223, 60);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(174, 23);
            this.label12.TabIndex = 2;
            this.label12.Text = "Number of Labels:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(28, 58);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(141, 27);
            this.btnCreate.TabIndex = 3;
            this.btnCreate.Text = "Generate Labels";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // lblIncUnit
            // 
            this.lblIncUnit.AutoSize = true;
            this.lblIncUnit.Location = new System.Drawing.Point(329, 31);
            this.lblIncUnit.Name = "lblIncUnit";
            this.lblIncUnit.Size = new System.Drawing.Size(26, 15);
            this.lblIncUnit.TabIndex = 6;
            this.lblIncUnit.Text = "(m)";
            // 
            // txtInterval
            // 
            this.txtInterval.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtInterval.Location = new System.Drawing.Point(245, 27);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(62, 23);
            this.txtInterval.TabIndex = 5;
            this.txtInterval.Text = "1";
            this.txtInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbxUnits
            // 
            this.cbxUnits.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxUnits.FormattingEnabled = true;
            this.cbxUnits.Items.AddRange(new object[] {
            "Kilometers",
            "Nautical Miles",
            "Miles",
            "Meters",
            "Yards",
            "Feet",
            "Inches",
            "Centimeters"});
            this.cbxUnits.Location = new System.Drawing.Point(65, 27);
            this.cbxUnits.Name = "cbxUnits";
            this.cbxUnits.Size = new System.Drawing.Size(104, 23);
            this.cbxUnits.TabIndex = 2;
            this.cbxUnits.SelectedIndexChanged += new System.EventHandler(this.cbxUnits_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(175, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Interval:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(19, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Units:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLabelOpt
            // 
            this.btnLabelOpt.Location = new System.Drawing.Point(16, 170);
            this.btnLabelOpt.Name = "btnLabelOpt";
            this.btnLabelOpt.Size = new System.Drawing.Size(103, 27);
            this.btnLabelOpt.TabIndex = 11;
            this.btnLabelOpt.Text = "Label Options";
            this.btnLabelOpt.UseVisualStyleBackColor = true;
            this.btnLabelOpt.Click += new System.EventHandler(this.btnLabelOpt_Click);
            // 
            // chkRiverMiles
            // 
            this.chkRiverMiles.AutoSize = true;
            this.chkRiverMiles.Location = new System.Drawing.Point(16, 17);
            this.chkRiverMiles.Name = "chkRiverMiles";
            this.chkRiverMiles.Size = new System.Drawing.Size(139, 19);
            this.chkRiverMiles.TabIndex = 1;
            this.chkRiverMiles.Text = "Show Distance Labels";
            this.chkRiverMiles.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnConvert);
            this.tabPage1.Controls.Add(this.btnChange);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(514, 242);
            this.tabPage1.TabIndex = 5;
            this.tabPage1.Text = "Coordinate System";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(245, 207);
            this.btnConvert.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(87, 27);
            this.btnConvert.TabIndex = 11;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(89, 207);
            this.btnChange.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(87, 27);
            this.btnChange.TabIndex = 10;
            this.btnChange.Text = "Define";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnDefine_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtCoordSys);
            this.groupBox2.Location = new System.Drawing.Point(5, 5);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(504, 197);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Spatial Reference";
            // 
            // txtCoordSys
            // 
            this.txtCoordSys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCoordSys.Location = new System.Drawing.Point(2, 18);
            this.txtCoordSys.Margin = new System.Windows.Forms.Padding(2);
            this.txtCoordSys.Multiline = true;
            this.txtCoordSys.Name = "txtCoordSys";
            this.txtCoordSys.ReadOnly = true;
            this.txtCoordSys.Size = new System.Drawing.Size(500, 177);
            this.txtCoordSys.TabIndex = 0;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(107, 45);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(84, 20);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkSeletable
            // 
            this.chkSeletable.Location = new System.Drawing.Point(324, 45);
            this.chkSeletable.Name = "chkSeletable";
            this.chkSeletable.Size = new System.Drawing.Size(101, 20);
            this.chkSeletable.TabIndex = 5;
            this.chkSeletable.Text = "Selectable";
            this.chkSeletable.UseVisualStyleBackColor = true;
            // 
            // chkEditable
            // 
            this.chkEditable.Location = new System.Drawing.Point(432, 45);
            this.chkEditable.Name = "chkEditable";
            this.chkEditable.Size = new System.Drawing.Size(110, 20);
            this.chkEditable.TabIndex = 6;
            this.chkEditable.Text = "Editable";
            this.chkEditable.UseVisualStyleBackColor = true;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(198, 45);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.Size = new System.Drawing.Size(110, 20);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // frmOverlayLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 382);
            this.Controls.Add(this.chkShowLegend);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.tabPolylineProperties);
            this.Controls.Add(this.chkSeletable);
            this.Controls.Add(this.chkEditable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOverlayLayer";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Overlay Properties";
            this.tabPolylineProperties.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion
    }
}
