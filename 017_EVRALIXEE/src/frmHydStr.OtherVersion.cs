/*
 * Runs a modal dialog for editing the hydraulic structures held in the model's HYDSTR list: the
 * user picks a structure, its type and its cross-section shape, and enters elevations,
 * coefficients and dimensions. The constructor stores the model, the structure being edited and
 * the group's bottom elevations, then SetControls copies that structure into the text boxes.
 * Changing the type or shape combo shows only the fields that type or shape uses, and the type
 * handler also writes default coefficients. On OK, ValidateData and CheckBottomElevation must both
 * pass before GetControls parses the boxes back into m_str, which callers then read through
 * Result. Switching, adding or deleting structures changes m_str in place and rebinds the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmHydStr : frmBase
    {
        #region Public Member Vars

        private string m_groupname = "";

        /// <summary>
        /// Bottom elevations of the boundary group; CheckBottomElevation rejects culvert or weir
        /// elevations below them. They hold float.MinValue only until the constructor assigns the
        /// caller's values.
        /// </summary>
        float GroupUpstreamBottomElev = float.MinValue;
        float GroupDownstreamBottomElev = float.MinValue;
        /// <summary>
        /// The structure being edited, or null when there is none; callers read it after the dialog
        /// closes with OK.
        /// </summary>
        public HydraulicStructure Result => m_str;

        protected Model m_model;
        /// <summary>
        /// Shared by every method here: SetControls reads it, GetControls writes it, and the
        /// data-series, new and delete handlers replace it.
        /// </summary>
        protected HydraulicStructure m_str;
        #endregion Public Member Vars

        #region Private Member Vars

        /// <summary>
        /// Used by StrType when it is asked for the boundary group's type: any value other than
        /// FlowGageObs replaces the structure's own TYPE code.
        /// </summary>
        private EVRALIX.EFDC.BoundaryConditions.FlowControlType
            m_flowControlType;

        /// <summary>
        /// Set only by keyboard edits to the name box, so addNewHydEquation keeps the typed name
        /// instead of generating one.
        /// </summary>
        private bool isNameChanged;

        #endregion Private Member Var

        /// <summary>
        ///     Constructor
        /// </summary>
        public frmHydStr(Model model, FlowControlType flowControlType, string groupname, HydraulicStructure str,
            float UpstreamBottomElev, float DownstreamBottomElev)
        {
            InitializeComponent();

            // Gives the dialog the icon of the running executable.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_flowControlType = flowControlType;
            m_str = str;
            m_model = model;
            m_groupname = groupname;
            // The shape list must be bound before SetControls runs, because SetControls assigns
            // cbxXsShape.SelectedIndex and that index has to exist among the items.
            cbxXsShape.DataSource =
                Utilities.GetDescriptionOfType(typeof(CrossSectionType));

            GroupDownstreamBottomElev = DownstreamBottomElev;
            GroupUpstreamBottomElev = UpstreamBottomElev;

            SetControls();
        }

        /// <summary>
        ///     Set Controls
        ///     In this function, DataSeries is the hydraulic structures
        /// </summary>
        public void SetControls()
        {
            // The type index is set first because, when it changes,
            // cbxStrType_SelectedIndexChanged overwrites txtManning and the coefficient boxes with
            // per-type defaults; the lines below then restore the stored values. A null structure
            // gives index -1, which clears the type combo.
            cbxStrType.SelectedIndex = m_str != null ? StrType(false) : -1;
            txtName.Text = m_str != null ? m_str.Name : string.Empty;
            chkReverse.Checked = m_str != null && m_str.REVERSE > 0;
            // F3 keeps three decimals, so 12.3456 shows as "12.346"; g6 keeps six significant
            // digits, so a coefficient of 0.6123456 shows as "0.612346".
            txtUSElev.Text = m_str != null ? m_str.USELEV.ToString("F3") : "0";
            txtDSElev.Text = m_str != null ? m_str.DSELEV.ToString("F3") : "0";
            txtLength.Text = m_str != null ? m_str.LENGTH.ToString("F4") : "0";
            txtManning.Text = m_str != null ? m_str.MANN.ToString("g6") : "0";
            txtCd1.Text = m_str != null ? m_str.Coeff1.ToString("g6") : "0";
            txtCd2.Text = m_str != null ? m_str.Coeff2.ToString("g6") : "0";
            txtCd3.Text = m_str != null ? m_str.Coeff3.ToString("g6") : "0";
            txtCd4.Text = m_str != null ? m_str.Coeff4.ToString("g6") : "0";
            txtWidth.Text = m_str != null ? m_str.WIDTH.ToString("F3") : "0";
            txtHeight.Text = m_str != null ? m_str.HEIGHT.ToString("F3") : "0";
            txtAngle.Text = m_str != null ? m_str.ANGLE.ToString("g6") : "0";

            // A broad weir always displays the rectangle shape. For other types the stored XSTYPE
            // is one-based, so XSTYPE 5 selects index 4; zero or a missing structure falls back to
            // the rectangle.
            if (cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirBroad)
                cbxXsShape.SelectedIndex = (int)CrossSectionType.RECT;
            else
                cbxXsShape.SelectedIndex = m_str != null && m_str.XSTYPE > 0 ? m_str.XSTYPE - 1 : (int)CrossSectionType.RECT;

            // Locking the shape combo for broad weirs keeps the user from picking a shape that
            // GetControls would replace with XSTYPE 8 anyway.
            cbxXsShape.Enabled = !(cbxStrType.SelectedIndex ==
                                   (int)HydraulicStrType.WeirBroad); //Weir
        }

        /// <summary>
        /// Each validator follows the same pattern: a blank box passes, text that does not parse
        /// puts an error icon on the box, moves focus to it and returns false, and a valid value
        /// clears that box's icon. Upstream elevation accepts any number, including negatives.
        /// </summary>
        private bool validateUSElev()
        {
            double val = 0;
            if (txtUSElev.Text.Trim() != string.Empty)
                if (!double.TryParse(txtUSElev.Text, out val))
                {
                    errorProviderEquation.SetError(txtUSElev, Constants.UpstreamElevationInvalid);
                    Console.WriteLine("Error: " + Constants.UpstreamElevationInvalid);
					txtUSElev.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtUSElev, "");
            return true;
        }

        /// <summary>
        /// Downstream elevation, like upstream, accepts any parsable number, including negatives.
        /// </summary>
        private bool validateDSElev()
        {
            double val = 0;
            if (txtDSElev.Text.Trim() != string.Empty)
                if (!double.TryParse(txtDSElev.Text, out val))
                {
                    errorProviderEquation.SetError(txtDSElev, Constants.DownstreamElevationInvalid);
                    Console.WriteLine("Error: " + Constants.DownstreamElevationInvalid);
					txtDSElev.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtDSElev, "");
            return true;
        }

        /// <summary>
        /// Length must parse and be strictly positive; "0" and "-2" both fail.
        /// </summary>
        private bool validateLengthOfCulvert()
        {
            double val = 0;
            if (txtLength.Text.Trim() != string.Empty)
                if (!double.TryParse(txtLength.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtLength, Constants.LengthOfCulvertInvalid);
                    Console.WriteLine("Error: " + Constants.LengthOfCulvertInvalid);
					txtLength.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtLength, "");
            return true;
        }

        /// <summary>
        /// Manning's n must be strictly positive. The form starts this box at "0", so it fails
        /// until the user or the culvert defaults set a value.
        /// </summary>
        private bool validateManningRoughnessFactor()
        {
            double val = 0;
            if (txtManning.Text.Trim() != string.Empty)
                if (!double.TryParse(txtManning.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtManning, Constants.ManningsRoughnessFactorInvalid);
                    Console.WriteLine("Error: " + Constants.ManningsRoughnessFactorInvalid);
					txtManning.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtManning, "");
            return true;
        }

        /// <summary>
        /// The four coefficient validators each require a strictly positive value in their own box.
        /// </summary>
        private bool validateSuperCriticalDischargeCoef()
        {
            double val = 0;
            if (txtCd1.Text.Trim() != string.Empty)
                if (!double.TryParse(txtCd1.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtCd1, Constants.SuperCriticalDischargeCoefInvalid);
                    Console.WriteLine("Error: " + Constants.SuperCriticalDischargeCoefInvalid);
					txtCd1.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtCd1, "");
            return true;
        }

        private bool validateSubCriticalDischargeCoef()
        {
            double val = 0;
            if (txtCd2.Text.Trim() != string.Empty)
                if (!double.TryParse(txtCd2.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtCd2, Constants.SubCriticalDischargeCoefInvalid);
                    Console.WriteLine("Error: " + Constants.SubCriticalDischargeCoefInvalid);
					txtCd2.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtCd2, "");
            return true;
        }

        private bool validateFreeFlowCoef()
        {
            double val = 0;
            if (txtCd3.Text.Trim() != string.Empty)
                if (!double.TryParse(txtCd3.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtCd3, Constants.FreeFlowCoefInvalid);
                    Console.WriteLine("Error: " + Constants.FreeFlowCoefInvalid);
					txtCd3.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtCd3, "");
            return true;
        }

        /// <summary>
        /// Width must be strictly positive for every shape that uses it.
        /// </summary>
        private bool validateWidth()
        {
            double val = 0;
            if (txtWidth.Text.Trim() != string.Empty)
                if (!double.TryParse(txtWidth.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtWidth, Constants.DiameterCircleOrWidthEllipseInvalid);
                    Console.WriteLine("Error: " + Constants.DiameterCircleOrWidthEllipseInvalid);
					txtWidth.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtWidth, "");
            return true;
        }

        /// <summary>
        /// Skipped entirely while the height box is hidden, as it is for weirs with a rectangular
        /// shape, so stale text in an invisible box cannot block OK.
        /// </summary>
        private bool validateHeight()
        {
            double val = 0;
            if (txtHeight.Visible)
                if (txtHeight.Text.Trim() != string.Empty)
                    if (!double.TryParse(txtHeight.Text, out val) || val <= 0)
                    {
                        errorProviderEquation.SetError(txtHeight, Constants.HeightHydraulicStructureInvalid);
                        Console.WriteLine("Error: " + Constants.HeightHydraulicStructureInvalid);
						txtHeight.Focus();
						return false;
                    }
                    else
                        errorProviderEquation.SetError(txtHeight, "");
            return true;
        }

        private bool validateSubmergedDischargeCoef()
        {
            double val = 0;
            if (txtCd4.Text.Trim() != string.Empty)
                if (!double.TryParse(txtCd4.Text, out val) || val <= 0)
                {
                    errorProviderEquation.SetError(txtCd4, Constants.SubmergedDischargeCoefInvalid);
                    Console.WriteLine("Error: " + Constants.SubmergedDischargeCoefInvalid);
					txtCd4.Focus();
					return false;
                }
                else
                    errorProviderEquation.SetError(txtCd4, "");
            return true;
        }

        /// <summary>
        /// Any number parses as valid here. For the V-notch shape a value of zero or less puts the
        /// error icon on the box, and for other shapes the icon is cleared.
        /// </summary>
        private bool validateAngle()
        {
            double val = 0;
            if (txtAngle.Text.Trim() != string.Empty)
                if (!double.TryParse(txtAngle.Text, out val))
                {
                    errorProviderEquation.SetError(txtAngle, Constants.AngleIsNotValid);
                    Console.WriteLine("Error: " + Constants.AngleIsNotValid);
					txtAngle.Focus();
					return false;
                }
                else
                {
                    if (cbxXsShape.SelectedIndex == (int)CrossSectionType.VNOTCH)
                    {
                        if (val <= 0)
                        {
                            errorProviderEquation.SetError(txtAngle, Constants.AngleIsNotValid);
                            Console.WriteLine("Error: " + Constants.AngleIsNotValid);
							txtAngle.Focus();
                        }
					}
                    else
                        errorProviderEquation.SetError(txtAngle, "");
				}
            return true;
        }

        /// <summary>
        /// Combines the checks for the selected structure type with the checks for the selected
        /// shape. The non-short-circuit &amp; runs every validator, so every bad box gets its own
        /// icon; with &amp;&amp; the first failure would hide the rest. Focus ends on the last
        /// failing box checked.
        /// </summary>
        private bool ValidateData()
        {
            bool isValid = true;
            switch (cbxStrType.SelectedIndex)
            {
                // Culverts check both elevations, length and Manning's n; the types below check
                // only the boxes their layout shows.
                case (int)HydraulicStrType.Culvert: //Culvert
                    isValid = validateUSElev() & validateDSElev() & validateLengthOfCulvert() &
                        validateManningRoughnessFactor();
                    break;
                case (int)HydraulicStrType.Orifice: // Orifice
                    isValid = validateUSElev() & validateSuperCriticalDischargeCoef() &
                        validateSubCriticalDischargeCoef();
                    break;
                case (int)HydraulicStrType.Sluice: // Sluice
                    isValid = validateUSElev() & validateSuperCriticalDischargeCoef() &
                              validateSubCriticalDischargeCoef() & validateFreeFlowCoef() &
                              validateSubmergedDischargeCoef();
                    break;
                case (int)HydraulicStrType.WeirSharp: // Weir
                case (int)HydraulicStrType.WeirBroad: // Weir
                    isValid = validateUSElev() & validateSubCriticalDischargeCoef();
                    break;
                // A power weir adds no type checks and leaves isValid true, so only the shape
                // checks below decide its result.
                case (int)HydraulicStrType.WeirPower: // Weir
                    break;
            }

            // For both weir types any shape ordered before the rectangle is rejected outright with
            // a warning dialog, without running the shape checks.
            if (cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirSharp ||
                cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirBroad) //weir
                if (cbxXsShape.SelectedIndex < (int)CrossSectionType.RECT)
                {
                    DialogService.Show("Shape is not valid", EE_Config.ApplicationName(), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }

            // This switch combines the shape checks with the structure checks above, so both
            // decide the result.
            switch (cbxXsShape.SelectedIndex)
            {
                case (int)CrossSectionType.CIRCLE: // circle
                case (int)CrossSectionType.SEMICIR: // semi-circle
                    // For example, a rectangle with width 2 and a blank height passes, because
                    // blank boxes pass; with height "-1" validateHeight fails and isValid becomes
                    // false.
                    isValid &= validateWidth();
                    break;
                case (int)CrossSectionType.ELLIPSE: // ellipse
                case (int)CrossSectionType.SEMIELLIPSE: // s-ellipse
                    isValid &= validateWidth() & validateHeight();
                    break;
                case (int)CrossSectionType.RECT: // rectangle
                    isValid &= validateWidth() & validateHeight();
                    break;
                case (int)CrossSectionType.VNOTCH: // V-notch
                    isValid &= validateHeight() & validateAngle();
                    break;
                case (int)CrossSectionType.TRAPEZOID: // trapezoid
                    isValid &= validateHeight() & validateWidth() & validateAngle();
                    break;
                case (int)CrossSectionType.PARABOLAHORZ: // parabolic
                    isValid &= validateHeight() & validateWidth();
                    break;
            }

            return isValid;
        }

        /// <summary>
        ///     Set parameter based on the values of text box
        /// </summary>
        public void GetControls()
        {
            // Makes sure there is a target structure, creating and appending one to the model when
            // none is selected.
            if (m_str == null) addNewHydEquation();
            if (m_str == null) return;
            {
                m_str.Name = txtName.Text;
                m_str.REVERSE = chkReverse.Checked ? 1 : 0;
                // TryParse writes straight into the structure's fields; when a box is blank or
                // unparsable the field is set to 0 rather than kept.
                double.TryParse(txtUSElev.Text, out m_str.USELEV);
                double.TryParse(txtDSElev.Text, out m_str.DSELEV);
                double.TryParse(txtLength.Text, out m_str.LENGTH);
                double.TryParse(txtManning.Text, out m_str.MANN);
                double.TryParse(txtCd1.Text, out m_str.Coeff1);
                double.TryParse(txtCd2.Text, out m_str.Coeff2);
                double.TryParse(txtCd3.Text, out m_str.Coeff3);
                double.TryParse(txtCd4.Text, out m_str.Coeff4);
                // Width and height are parsed as float, unlike the double fields above.
                float.TryParse(txtWidth.Text, out m_str.WIDTH);
                float.TryParse(txtHeight.Text, out m_str.HEIGHT);
                double.TryParse(txtAngle.Text, out m_str.ANGLE);
                // Broad weirs are marked by XSTYPE 8; every other type stores the one-based shape
                // index, so shape index 3 becomes XSTYPE 4. StrType and SetControls read these
                // values back.
                if (cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirBroad)
                    m_str.XSTYPE = 8;
                else
                    m_str.XSTYPE = cbxXsShape.SelectedIndex + 1;

                // With setvalue false, StrType converts the selected combo index into the stored
                // type code, for example Sluice to 6.
                m_str.TYPE = StrType(false, false);
            }
        }


        /// <summary>
        /// Fills the selector with one item per structure in list order, each showing the name.
        /// cbxDataSeries_SelectedIndexChanged later uses the selected index to pick from
        /// m_model.HYDSTR, so callers must pass that list in its own order.
        /// </summary>
        public void BindToDataSeriesComboBox<T>(List<T> DataSeriesTemp, T selectedDataSeries)
            where T : HydraulicStructure
        {
            cbxDataSeries.Items.Clear();

            foreach (var DataSerieyItem in DataSeriesTemp)
            {
                var dataSerie = DataSerieyItem;
                var dataSeriesItem = new ComboboxItem();
                dataSeriesItem.Text = dataSerie.Name;
                dataSeriesItem.Value = dataSerie.Name;
                cbxDataSeries.Items.Add(dataSeriesItem);
            }

            // Setting Text on a drop-down list selects the item whose text matches the name; a
            // null selection leaves the selector as it is.
            if (selectedDataSeries != null) cbxDataSeries.Text = selectedDataSeries.Name;
            // Uses the boundary group's flow control type when it is set, then forces sharp weir
            // when the current structure's XSTYPE is 6.
            cbxStrType.SelectedIndex = StrType(true);
            if (m_str != null)
                if (m_str.XSTYPE == 6)
                    cbxStrType.SelectedIndex = (int)HydraulicStrType.WeirSharp;
        }

        /// <summary>
        ///     set Structure Type
        /// </summary>
        /// <returns></returns>
        public int StrType(bool isBoundaryGroup, bool setvalue = true)
        {
            // Converts between stored TYPE codes and combo indices. With setvalue true it maps a
            // code to an index: 5 culvert, 8 orifice, 6 sluice, 7 weir, 10 power weir. With
            // setvalue false it maps the selected index back to a code. A missing structure, or
            // any value with no case, falls to the culvert result.
            if (m_str == null) return (int)HydraulicStrType.Culvert;
            // With isBoundaryGroup true and a flow control type of, say, 6, the code is 6 whatever
            // the structure's TYPE holds; FlowGageObs defers to the structure's TYPE.
            var controltype = isBoundaryGroup ?
                                            m_flowControlType != FlowControlType.FlowGageObs ? (int)m_flowControlType : m_str.TYPE
                                            : m_str.TYPE;
            if (setvalue)
            {
                switch (controltype)
                {
                    case 5:
                        return (int)HydraulicStrType.Culvert;
                    case 8:
                        return (int)HydraulicStrType.Orifice;
                    case 6:
                        return (int)HydraulicStrType.Sluice;
                    case 7:
                        // Both weir types share code 7, so XSTYPE 8, written by GetControls for
                        // broad weirs, is what separates them on reload.
                        if (m_str.XSTYPE == 8)
                            return (int)HydraulicStrType.WeirBroad;
                        return (int)HydraulicStrType.WeirSharp;
                    case 10:
                        return (int)HydraulicStrType.WeirPower;
                }
            }
            else
            {
                switch (cbxStrType.SelectedIndex)
                {
                    case (int)HydraulicStrType.Culvert:
                        return 5;
                    case (int)HydraulicStrType.Orifice:
                        return 8;
                    case (int)HydraulicStrType.Sluice:
                        return 6;
                    case (int)HydraulicStrType.WeirSharp:
                        return 7;
                    case (int)HydraulicStrType.WeirBroad:
                        // Code 7 is returned for both weirs; GetControls keeps them apart through
                        // XSTYPE.
                        return 7;
                    case (int)HydraulicStrType.WeirPower:
                        return 10;
                }
            }

            return (int)HydraulicStrType.Culvert;
        }

        #region EventHandler

        private void frm_HydStr_Load(object sender, EventArgs e) { }

        /// <summary>
        ///     Modify control format based on equation type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxStrType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every parameter box and label is hidden first, so each case only has to show the
            // fields its type uses, and index -1 leaves them all hidden.
            errorProviderEquation.Clear();
            txtUSElev.Visible = false;
            txtDSElev.Visible = false;
            txtLength.Visible = false;
            txtManning.Visible = false;
            txtCd1.Visible = false;
            txtCd2.Visible = false;
            txtCd3.Visible = false;
            txtCd4.Visible = false;
            lblUSElev.Visible = false;
            lblDSElev.Visible = false;
            lblLength.Visible = false;
            lblManning.Visible = false;
            lblCd1.Visible = false;
            lblCd2.Visible = false;
            lblCd3.Visible = false;
            lblCd4.Visible = false;

            var selIdx = cbxStrType.SelectedIndex;
            switch (selIdx)
            {
                case (int)HydraulicStrType.Culvert: //Culvert
                    // imageList1 holds one picture per combo item in the same order, so the type
                    // index doubles as the image index.
                    pctStr.Image = imageList1.Images[selIdx];
                    txtUSElev.Visible = true;
                    txtDSElev.Visible = true;
                    txtLength.Visible = true;
                    txtManning.Visible = true;

                    lblUSElev.Visible = true;
                    lblDSElev.Visible = true;
                    lblLength.Visible = true;
                    lblManning.Visible = true;

                    lblUSElev.Text = "US Elev (m):";
                    lblDSElev.Text = "DS Elev (m):";
                    lblLength.Text = "Length (m):";
                    lblManning.Text = "Manning's n:";

                    // These defaults overwrite whatever the user had typed; SetControls writes the
                    // stored values after this handler runs, so a reload keeps the saved numbers.
                    txtManning.Text = "0.025";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case (int)HydraulicStrType.Orifice: // Orifice
                    pctStr.Image = imageList1.Images[selIdx];
                    txtUSElev.Visible = true;
                    txtCd1.Visible = true;
                    txtCd2.Visible = true;

                    lblUSElev.Visible = true;
                    lblCd1.Visible = true;
                    lblCd2.Visible = true;

                    // The same box and labels are reused with new captions: for an orifice
                    // txtUSElev holds the sill elevation.
                    lblUSElev.Text = "Sill Elev(m):";
                    lblCd1.Text = "Weir Discharge Coeff:";
                    lblCd2.Text = "Orifice Discharge Coeff:";

                    txtManning.Text = "0";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0.62";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case (int)HydraulicStrType.Sluice: // Sluice
                    pctStr.Image = imageList1.Images[selIdx];
                    txtUSElev.Visible = true;
                    txtCd1.Visible = true;
                    txtCd2.Visible = true;
                    txtCd3.Visible = true;
                    txtCd4.Visible = true;
                    lblUSElev.Visible = true;
                    lblCd1.Visible = true;
                    lblCd2.Visible = true;
                    lblCd3.Visible = true;
                    lblCd4.Visible = true;

                    lblUSElev.Text = "Sill Elev. (m):";
                    lblCd1.Text = "Super-Critical Discharge Coeff:";
                    lblCd2.Text = "Sub-Critical Discharge Coeff:";
                    lblCd3.Text = "Free Flow Coeff:";
                    lblCd4.Text = "Submerged Discharge Coeff:";

                    txtCd1.Text = "1.45";
                    txtCd2.Text = "0.61";
                    txtCd3.Text = "0.6";
                    txtCd4.Text = "0.5";
                    break;
                case (int)HydraulicStrType.WeirSharp: // sharp weir
                case (int)HydraulicStrType.WeirBroad: // broad weir
                    pctStr.Image = imageList1.Images[selIdx];
                    txtUSElev.Visible = true;
                    txtCd2.Visible = true;

                    lblUSElev.Visible = true;
                    lblCd2.Visible = true;

                    // Both weirs use txtUSElev as the crest elevation and txtCd2 as the single
                    // discharge coefficient.
                    lblUSElev.Text = $"Crest Elev (m):";
                    lblCd2.Text = $"Discharge Coeff:";

                    txtManning.Text = "0";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0.6";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case (int)HydraulicStrType.WeirPower:
                    break;
            }

            cbxXsShape.Enabled = !(selIdx == (int)HydraulicStrType.WeirBroad); //broad weir
            // Refreshes the shape fields, because whether the rectangle shows a height depends on
            // the structure type just chosen.
            cbxXsShape_SelectedIndexChanged(sender, e);
        }

        private void cbxXsShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shape fields are hidden first and then shown per shape; validateHeight relies on
            // this visibility to skip the height box.
            txtWidth.Visible = false;
            txtHeight.Visible = false;
            txtAngle.Visible = false;

            lblWidth.Visible = false;
            lblHeight.Visible = false;
            lblAngle.Visible = false;

            var controlIdx = cbxStrType.SelectedIndex;
            var selIdx = cbxXsShape.SelectedIndex;
            switch (selIdx)
            {
                case (int)CrossSectionType.CIRCLE: // circle
                    // imageList2 follows the shape combo order, so the shape index selects the
                    // picture, except for the rectangle case below.
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;

                    lblWidth.Visible = true;

                    lblHint.Text = @"Circular cross-section: Width and Height are the same as Diameter.";
                    break;
                case (int)CrossSectionType.SEMICIR: // semi-circle
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;

                    lblWidth.Visible = true;

                    lblHint.Text = @"Semi-Circular cross-section: Width is Diameter.";
                    break;
                case (int)CrossSectionType.ELLIPSE: // ellipse
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;

                    lblWidth.Text = @"Width (m):";
                    lblHeight.Text = @"Height (m):";

                    lblHint.Text = @"Elliptic cross-section: Width and Height are Major and Minor Axes.";
                    break;
                case (int)CrossSectionType.SEMIELLIPSE: // s-ellipse
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;

                    lblWidth.Text = @"Width (m):";
                    lblHeight.Text = @"Height (m):";

                    lblHint.Text = @"Semi-Elliptic cross-section: Width is Major Axis and Height is Semi-Minor Axis.";
                    break;
                case (int)CrossSectionType.RECT: // rectangle
                    // The first three type items (culvert, orifice, sluice gate) treat the
                    // rectangle as a box with a height and show imageList2 image 8; the weirs use
                    // only a width.
                    if (controlIdx < 3)
                    {
                        pctShape.Image = imageList2.Images[8];
                        txtHeight.Visible = true;
                        lblHeight.Visible = true;
                        lblHint.Text =
                            @"Rectangular cross-section: Width and Height are as indicated.";
                    }
                    else
                    {
                        pctShape.Image = imageList2.Images[selIdx];
                        txtHeight.Visible = false;
                        lblHeight.Visible = false;
                        lblHint.Text = @"Rectangular cross-section: Width is as indicated.";
                    }

                    txtWidth.Visible = true;
                    lblWidth.Visible = true;
                    lblWidth.Text = @"Width (m):";
                    lblHeight.Text = @"Height (m):";

                    break;
                case (int)CrossSectionType.VNOTCH: // V-notch
                    pctShape.Image = imageList2.Images[selIdx];

                    txtHeight.Visible = true;
                    txtAngle.Visible = true;
                    lblHeight.Visible = true;
                    lblAngle.Visible = true;

                    lblHeight.Text = @"Height (m):";
                    lblAngle.Text = @"Angle (°):";

                    lblHint.Text = "V-Notch cross-section: θ is the apex angle.";
                    break;
                case (int)CrossSectionType.TRAPEZOID: // trapezoid
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    txtAngle.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;
                    lblAngle.Visible = true;

                    lblWidth.Text = @"Width (m):";
                    lblHeight.Text = @"Height (m):";
                    lblAngle.Text = @"Side Slope m:";

                    lblHint.Text = (@"Trapezoidal cross-section: Side Slope m = cotα.");
                    break;
                case (int)CrossSectionType.PARABOLAHORZ: // parabolic
                    pctShape.Image = imageList2.Images[selIdx];

                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;

                    lblWidth.Text = @"Width (m):";
                    lblHeight.Text = @"Height (m):";

                    lblHint.Text = @"Parabolic cross-section: Width and Height are as indicated.";
                    break;
            }

            // Only a shape change made by the user revalidates at once; changes made by code are
            // checked when OK is pressed.
            if (cbxXsShape.Focused)
                ValidateData(); // Revalidate data if weir crest shape changes for weirType
        }

        /// <summary>
        /// Checks the entered elevations against the group's bottom elevations. Unparsable text
        /// counts as 0, so with a group upstream bottom of 10.0 a culvert upstream elevation of
        /// 9.5, or an invalid one, fails. Types other than culvert and the weirs always pass.
        /// </summary>
        private bool CheckBottomElevation()
        {
            float DS_Elv = 0.0f;
            float US_Elv = 0.0f;

            float.TryParse(txtDSElev.Text, out DS_Elv);
            float.TryParse(txtUSElev.Text, out US_Elv);

            if (cbxStrType.SelectedIndex == (int)HydraulicStrType.Culvert) // Culvert
            {
                if (US_Elv < GroupUpstreamBottomElev)
                {
                    errorProviderEquation.SetError(txtUSElev, Constants.SillIsLowerThanBottomElevation);
                    Console.WriteLine("Error: " + Constants.SillIsLowerThanBottomElevation);
					txtUSElev.Focus();
					return false;
                }
                
                // Only culverts compare the downstream elevation.
                if (DS_Elv < GroupDownstreamBottomElev)
                {
                    errorProviderEquation.SetError(txtDSElev, Constants.SillIsLowerThanBottomElevation);
                    Console.WriteLine("Error: " + Constants.SillIsLowerThanBottomElevation);
					txtDSElev.Focus();
					return false;
                }
			}

            if (cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirSharp || cbxStrType.SelectedIndex == (int)HydraulicStrType.WeirBroad) //weir
                if (US_Elv < GroupUpstreamBottomElev)
                {
                    // For weirs the icon goes on the empty label beside the upstream box, because
                    // the upstream box itself belongs to the validators' icons.
                    errorProviderEquation.SetError(lblUSElevEP, Constants.SillIsLowerThanBottomElevation);
                    Console.WriteLine("Error: " + Constants.SillIsLowerThanBottomElevation);

					txtDSElev.Focus();
					return false;
                }
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Validation runs first, so an invalid form keeps the dialog open and leaves m_str
            // unchanged.
            if (!ValidateData() || !CheckBottomElevation()) return;

            if (m_str == null) addNewHydEquation();
            GetControls();
            // Setting DialogResult closes the modal dialog and reports OK to the caller, who then
            // reads Result.
            DialogResult = DialogResult.OK;
        }


        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Removes every structure with the current ID, then selects the first remaining one
            // and rebinds the selector, or clears the selector when the list is empty; SetControls
            // then reloads the boxes.
            m_model.HYDSTR.RemoveAll(item => item.ID == m_str.ID);
            if (m_model.HYDSTR.Count > 0)
            {
                m_str = m_model.HYDSTR[0];
                if (m_model.HYDSTR.Count > 0)
                {
                    BindToDataSeriesComboBox(m_model.HYDSTR, m_model.HYDSTR[0]);
                    m_str = m_model.HYDSTR[0];
                }
                else
                {
                    cbxDataSeries.DataSource = null;
                }
            }
            else
            {
                m_str = null;
                cbxDataSeries.SelectedIndex = -1;
                cbxDataSeries.Items.Clear();
            }

            SetControls();
        }


        private void addNewHydEquation()
        {
            // DefaultIfEmpty supplies one null for an empty list, which maps to 0, so the first
            // structure gets ID 1. With IDs 1 and 4 present, the new one gets 5 and the name
            // "Equation 5" unless the user typed a name.
            var id = m_model.HYDSTR.DefaultIfEmpty().Max(item => item == null ? 0 : item.ID);
            m_str = new HydraulicStructure(id + 1);

            m_str.Name = isNameChanged ? txtName.Text : $"{"Equation"} {id + 1}";
            // Cleared so the next structure added without a typed name gets a generated name.
            isNameChanged = false;
            m_model.HYDSTR.Add(m_str);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // A blank name is refused before anything is added.
            if (txtName.Text.Trim() == string.Empty)
            {
				DialogService.Show("Name is blank", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            addNewHydEquation();
            SetControls();

            BindToDataSeriesComboBox(m_model.HYDSTR, m_str);
            
			// Called directly because the type index may not have changed, in which case the event
			// would not fire and the new structure would not get the per-type defaults and layout.
			cbxStrType_SelectedIndexChanged(sender, e);
		}

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
             
                // Only user changes switch structures; programmatic changes from binding or
                // deleting fire this event too and are ignored.
                if (cbxDataSeries.Focused)
                {
                    // The current boxes are saved into the outgoing structure before m_str is
                    // replaced, so edits are not lost when switching.
                    GetControls();
                    // The selector index maps straight into HYDSTR, which holds because
                    // BindToDataSeriesComboBox fills the selector from that list in order.
                    if (m_model.HYDSTR.Count > 0 && cbxDataSeries.SelectedIndex >= 0 && cbxDataSeries.SelectedIndex < m_model.HYDSTR.Count)
                        m_str = m_model.HYDSTR[cbxDataSeries.SelectedIndex];

                    // Rebinding the shape list resets it before SetControls selects the new
                    // structure's shape.
                    cbxXsShape.DataSource =
                        Utilities.GetDescriptionOfType(typeof(CrossSectionType));
                    SetControls();
                }
        }

        /// <summary>
        /// Nothing is needed here: the designer sets this button's DialogResult to Cancel, which
        /// closes the dialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) { }

        private void frmHydStr_HelpButtonClicked(object sender, CancelEventArgs e) { CommonLib.ShowHelp(this); }

        private void frmHydStr_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var ctl = (Control)sender;
            // Both help paths open the same help for the whole form and mark the request handled,
            // so no default help runs.
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

		#endregion Events
		private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Programmatic text changes, such as SetControls loading a name, happen without focus
            // and so do not set the flag.
            if (txtName.Focused)
                isNameChanged = true;
        }
	}
}
