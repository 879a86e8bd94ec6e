/*
 * Edits one hydraulic structure record of the model's HYDSTR list through a dialog that shows only
 * the fields for the chosen structure type and cross-section shape. The constructor fills the
 * shape list and calls SetControls, which copies the current structure into the text boxes;
 * changing the type or shape combo then toggles visibility, labels, pictures and default
 * coefficients. On OK, ValidateData and CheckBottomElevation gate the save, and GetControls writes
 * the parsed values back into m_str, creating and appending a new record first when there is none.
 * Add New, Delete and the equation combo switch m_str among the list's records, saving or
 * reloading the controls around each switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.EFDC;
using System.Windows.Forms;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using CrossSectionType = EVRALIX.EFDC.BoundaryConditions.CrossSectionType;


namespace EVRALIX.EE
{
    public partial class frmHydStr : frmBase
    {
        #region Variables
        /// <summary>
        /// Model whose HYDSTR list this dialog adds to, deletes from and selects from.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Structure being edited; null means no record yet, and the first save or Add New creates
        /// one and appends it to the model.
        /// </summary>
        protected HydraulicStructure m_str;
        /// <summary>
        /// Exposes the edited or newly created structure to the caller after the dialog closes.
        /// </summary>
        public HydraulicStructure Result { get { return m_str; } }


        #endregion

        #region Constructor

        string m_groupname = "";


        /// <summary>
        /// When not None, StrType(true) uses this in place of the structure's own StructureType to
        /// pick the type combo entry.
        /// </summary>
        private FlowControlType m_flowControlType;
        /// <summary>
        /// Set only by user typing in the name box, so addNewHydEquation keeps a typed name instead
        /// of generating "Equation N".
        /// </summary>
        private bool isNameChanged;
        /// <summary>
        /// Lowest allowed upstream invert or crest elevation; CheckBottomElevation compares against
        /// it, and the constructor overwrites the float.MinValue start value.
        /// </summary>
        float GroupUpstreamBottomElev = float.MinValue;
        float GroupDownstreamBottomElev = float.MinValue;


        public frmHydStr(Model model, FlowControlType flowControlType, string groupname, HydraulicStructure str, float UpstreamBottomElev, float DownstreamBottomElev)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            m_flowControlType = flowControlType;

            m_str = str;
            m_model = model;
            m_groupname = groupname;

            // The shape list must be bound before SetControls, because SetControls picks a shape
            // by index.
            cbxXsShape.DataSource = Utilities.GetDescriptionOfType(typeof(CrossSectionType));

            GroupDownstreamBottomElev = DownstreamBottomElev;
            GroupUpstreamBottomElev = UpstreamBottomElev;


            SetControls();
        }

        #endregion


        #region Function

        /// <summary>
        /// Copies m_str into the controls, or zero and blank defaults when it is null. Selecting
        /// the type first fires cbxStrType_SelectedIndexChanged, which writes default coefficients;
        /// the text assignments that follow then overwrite those defaults with the stored values,
        /// so this order must be kept.
        /// </summary>
        public void SetControls()
        {
            // StrType(false) uses its default setvalue=true, so it maps the stored StructureType
            // code to a combo index.
            cbxStrType.SelectedIndex = (m_str == null) ? -1 : StrType(false);
            txtName.Text = (m_str == null) ? string.Empty : m_str.ControlData.Name;
            // BiDirectionalFlow is stored as a number; any positive value shows as checked.
            chkReverse.Checked = (m_str == null) ? false : (m_str.ControlData.BiDirectionalFlow > 0);
            txtUSElev.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.UpstreamInvertElev.ToString("F3");
            txtDSElev.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.DownstreamInvertElev.ToString("F3");
            txtLength.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.Length.ToString("F4");
            txtManning.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.ManningsRoughnessFactor.ToString("g6");
            txtCd1.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.HydraulicCoefficient[0].ToString("g6");
            txtCd2.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.HydraulicCoefficient[1].ToString("g6");
            txtCd3.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.HydraulicCoefficient[2].ToString("g6");
            txtCd4.Text = (m_str == null) ? "0" : m_str.ControlData.StructureParams.HydraulicCoefficient[3].ToString("g6");
            txtWidth.Text = (m_str == null) ? "0" : m_str.ControlData.CrossSection.Width.ToString("F3");
            txtHeight.Text = (m_str == null) ? "0" : m_str.ControlData.CrossSection.Height.ToString("F3");
            txtAngle.Text = (m_str == null) ? "0" : m_str.ControlData.CrossSection.VNotchAngle.ToString("g6");

            // The broad-crested weir (index 4) always uses shape index 4 and the shape combo is
            // locked for it.
            if (cbxStrType.SelectedIndex == 4)
            {
                cbxXsShape.SelectedIndex = 4;
            }
            else
            {
                // CrossSection.Type is stored one-based, so Type 3 selects shape index 2; a
                // missing structure or Type 0 or below falls back to index 4.
                cbxXsShape.SelectedIndex = (m_str == null || m_str.ControlData.CrossSection.Type <= 0) ? 4 : m_str.ControlData.CrossSection.Type - 1;
            }

            cbxXsShape.Enabled = cbxStrType.SelectedIndex == 4 ? false : true;
        }

        #region VALIDATION METHODS

        /// <summary>
        /// Each validate method below follows one pattern: blank text passes, unparsable text (and
        /// for most, a value of zero or below) sets an error marker, logs, moves focus to the box
        /// and returns false, and a good value clears the marker.
        /// </summary>
        private bool validateUSElev()
        {
            double outdouble = 0;
            if (txtUSElev.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtUSElev.Text, out outdouble) == false)
                {
                    errorProviderEquation.SetError(txtUSElev, Constants.UpstreamElevationInvalid);
                    LimitedLogger.Log("Error: " + Constants.UpstreamElevationInvalid);
                    txtUSElev.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtUSElev, "");
                }
            }

            return true;
        }
        private bool validateDSElev()
        {
            double outdouble = 0;
            if (txtDSElev.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtDSElev.Text, out outdouble) == false)
                {
                    errorProviderEquation.SetError(txtDSElev, Constants.DownstreamElevationInvalid);
                    LimitedLogger.Log("Error: " + Constants.DownstreamElevationInvalid);
                    txtDSElev.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtDSElev, "");
                }
            }

            return true;
        }
        private bool validateLengthOfCulvert()
        {
            double outdouble = 0;
            if (txtLength.Text.Trim() != string.Empty)
            {


                // Length must parse and be strictly positive, so "0" fails as well as text such as
                // "abc".
                if (double.TryParse(txtLength.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtLength, Constants.LengthOfCulvertInvalid);
                    LimitedLogger.Log("Error: " + Constants.LengthOfCulvertInvalid);
                    txtLength.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtLength, "");
                }
            }

            return true;
        }
        private bool validateManningRoughnessFactor()
        {
            double outdouble = 0;
            if (txtManning.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtManning.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtManning, Constants.ManningsRoughnessFactorInvalid);
                    LimitedLogger.Log("Error: " + Constants.ManningsRoughnessFactorInvalid);
                    txtManning.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtManning, "");
                }
            }

            return true;
        }
        private bool validateSuperCriticalDischargeCoef()
        {
            double outdouble = 0;
            if (txtCd1.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtCd1.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtCd1, Constants.SuperCriticalDischargeCoefInvalid);
                    LimitedLogger.Log("Error: " + Constants.SuperCriticalDischargeCoefInvalid);
                    txtCd1.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtCd1, "");
                }
            }

            return true;
        }
        private bool validateSubCriticalDischargeCoef()
        {
            double outdouble = 0;
            if (txtCd2.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtCd2.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtCd2, Constants.SubCriticalDischargeCoefInvalid);
                    LimitedLogger.Log("Error: " + Constants.SubCriticalDischargeCoefInvalid);
                    txtCd2.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtCd2, "");
                }
            }

            return true;
        }

        private bool validateFreeFlowCoef()
        {
            double outdouble = 0;
            if (txtCd3.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtCd3.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtCd3, Constants.FreeFlowCoefInvalid);
                    LimitedLogger.Log("Error: " + Constants.FreeFlowCoefInvalid);
                    txtCd3.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtCd3, "");
                }
            }

            return true;
        }

        private bool validateWidth()
        {
            double outdouble = 0;
            if (txtWidth.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtWidth.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtWidth, Constants.DiameterCircleOrWidthEllipseInvalid);

                    LimitedLogger.Log("Error: " + Constants.DiameterCircleOrWidthEllipseInvalid);

                    txtWidth.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtWidth, "");
                }
            }

            return true;
        }

        private bool validateHeight()
        {
            double outdouble = 0;
            // Height is checked only while its box is shown; for example a rectangle on a weir
            // hides it, so its value is not checked there.
            if (txtHeight.Visible && txtHeight.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtHeight.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtHeight, Constants.HeightHydraulicStructureInvalid);
                    LimitedLogger.Log("Error: " + Constants.HeightHydraulicStructureInvalid);
                    txtHeight.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtHeight, "");
                }
            }

            return true;
        }

        private bool validateSubmergedDischargeCoef()
        {
            double outdouble = 0;
            if (txtCd4.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtCd4.Text, out outdouble) == false || outdouble <= 0)
                {
                    errorProviderEquation.SetError(txtCd4, Constants.SubmergedDischargeCoefInvalid);
                    LimitedLogger.Log("Error: " + Constants.SubmergedDischargeCoefInvalid);
                    txtCd4.Focus();
                    return false;
                }
                else
                {
                    errorProviderEquation.SetError(txtCd4, "");
                }
            }

            return true;
        }

        /// <summary>
        /// The angle must parse for every shape, but a value of zero or below is rejected only when
        /// shape index 5 (V-notch) is selected.
        /// </summary>
        private bool validateAngle()
        {
            double outdouble = 0;
            if (txtAngle.Text.Trim() != string.Empty)
            {


                if (double.TryParse(txtAngle.Text, out outdouble) == false)
                {
                    errorProviderEquation.SetError(txtAngle, Constants.AngleIsNotValid);
                    LimitedLogger.Log("Error: " + Constants.AngleIsNotValid);
                    txtAngle.Focus();
                    return false;
                }
                else
                {
                    // For other shapes a zero or negative angle is accepted and the marker is
                    // cleared.
                    if (cbxXsShape.SelectedIndex == 5) //V Notch
                    {
                        if (outdouble <= 0)
                        {
                            errorProviderEquation.SetError(txtAngle, Constants.AngleIsNotValid);
                            LimitedLogger.Log("Error: " + Constants.AngleIsNotValid);
                            txtAngle.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        errorProviderEquation.SetError(txtAngle, "");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the checks that fit the selected structure type and shape.
        /// </summary>
        bool ValidateData()
        {
            // The checks are joined with the non-short-circuit & so every relevant field is
            // validated and marked in one pass, not just the first bad one.
            bool returnvalue = true;


            switch (cbxStrType.SelectedIndex)
            {
                case 0: //Culvert
                    returnvalue = validateUSElev()
                                    & validateDSElev()
                                    & validateLengthOfCulvert()
                                    & validateManningRoughnessFactor();
                    break;
                case 1: //Orifice
                    returnvalue = validateUSElev()
                                    & validateSuperCriticalDischargeCoef()
                                    & validateSubCriticalDischargeCoef();
                    break;
                case 2: //Sluice Gate
                    returnvalue = validateUSElev()
                                    & validateSuperCriticalDischargeCoef()
                                    & validateSubCriticalDischargeCoef()
                                    & validateFreeFlowCoef()
                                    & validateSubmergedDischargeCoef();
                    break;
                case 3: //Sharp-Crested Weir
                case 4: //Broad-Crested Weir
                    returnvalue = validateUSElev()
                                    & validateSubCriticalDischargeCoef();
                    break;
                case 5:
                    break;
            }

            // Weirs may only use shape index 4 or above; a lower index stops validation with a
            // warning dialog and no field markers.
            if (cbxStrType.SelectedIndex == 3 || cbxStrType.SelectedIndex == 4)
            {
                if (cbxXsShape.SelectedIndex < 4)
                {
                    DialogService.Show("Shape is not valid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // The shape checks are combined into the type result with &=, so a failure in either
            // group makes the whole result false; for example a trapezoid needs positive height
            // and width plus a parsable angle.
            switch (cbxXsShape.SelectedIndex)
            {
                case 0: //Circle
                    returnvalue &= validateWidth();
                    break;
                case 1: //Semi-Circle
                    returnvalue &= validateWidth();
                    break;
                case 2: //Ellipse
                    returnvalue &= validateWidth()
                                    & validateHeight();
                    break;
                case 3: //Semi-Ellipse
                    returnvalue &= validateWidth()
                                    & validateHeight();
                    break;
                case 4: //Rectangle
                    returnvalue &= validateWidth()
                                    & validateHeight();
                    break;
                case 5: //V-Notch
                    returnvalue &= validateHeight()
                                    & validateAngle();
                    break;
                case 6: //Trapezoidal
                    returnvalue &= validateHeight()
                                    & validateWidth()
                                    & validateAngle();
                    break;
                case 7: //Parabolic
                    returnvalue &= validateHeight()
                                    & validateWidth();
                    break;
            }

            return returnvalue;
        }
        #endregion
        /// <summary>
        /// Writes the control values into m_str, creating and adding a new record first if none
        /// exists.
        /// </summary>
        public void GetControls()
        {
            if (m_str == null)
                addNewHydEquation();

            if (m_str != null)
            {
                m_str.ControlData.Name = txtName.Text;
                m_str.ControlData.BiDirectionalFlow = (chkReverse.Checked == true) ? 1 : 0;
                // Every numeric field is read with ParseTo(0f), whether or not its box is visible
                // for the current type.
                m_str.ControlData.StructureParams.UpstreamInvertElev = txtUSElev.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.DownstreamInvertElev = txtDSElev.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.Length = txtLength.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.ManningsRoughnessFactor = txtManning.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.HydraulicCoefficient[0] = txtCd1.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.HydraulicCoefficient[1] = txtCd2.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.HydraulicCoefficient[2] = txtCd3.Text.ParseTo(0f);
                m_str.ControlData.StructureParams.HydraulicCoefficient[3] = txtCd4.Text.ParseTo(0f);
                m_str.ControlData.CrossSection.Width = txtWidth.Text.ParseTo(0f);
                m_str.ControlData.CrossSection.Height = txtHeight.Text.ParseTo(0f);
                m_str.ControlData.CrossSection.VNotchAngle = txtAngle.Text.ParseTo(0f);
                // Broad-crested weirs store Type 8; other selections store the one-based shape
                // index, the inverse of the mapping in SetControls.
                if (cbxStrType.SelectedIndex == 4)
                    m_str.ControlData.CrossSection.Type = 8;
                else
                    m_str.ControlData.CrossSection.Type = cbxXsShape.SelectedIndex + 1;
                // setvalue=false makes StrType map the type combo index back to the stored
                // structure type code.
                m_str.ControlData.StructureType = StrType(false, false);
            }
        }



        /// <summary>
        /// Refills the equation combo with the list's names, in list order, so a combo index
        /// matches the same index in HYDSTR.
        /// </summary>
        public void BindToDataSeriesComboBox<T>(List<T> DataSeriesTemp, T selectedDataSeries) where T : EVRALIX.EFDC.BoundaryConditions.HydraulicStructure
        {
            this.cbxDataSeries.Items.Clear();

            foreach (var item in DataSeriesTemp)
            {
                HydraulicStructure DataSet = (HydraulicStructure)item;
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = DataSet.ControlData.Name;
                cbxItem.Value = DataSet.ControlData.Name;
                this.cbxDataSeries.Items.Add(cbxItem);
            }
            if (selectedDataSeries != null)
            {
                // Selection is made by name text, so with duplicate names the combo may point at a
                // different record with the same name.
                this.cbxDataSeries.Text = selectedDataSeries.ControlData.Name;
            }


            // Passing true lets a non-None flow control type override the structure's own type
            // when choosing the combo entry.
            cbxStrType.SelectedIndex = StrType(true);

            // A stored cross-section Type of 6 forces the sharp-crested weir entry regardless of
            // the mapping above.
            if (m_str != null && m_str.ControlData.CrossSection.Type == 6)
            {
                cbxStrType.SelectedIndex = 3;
            }
        }

        /// <summary>
        /// Converts between stored structure type codes and type combo indexes; with no structure
        /// it returns 0 in both directions.
        /// </summary>
        public int StrType(bool isBoundaryGroup, bool setvalue = true)
        {
            if (m_str == null) return 0;
            int strtype = ((isBoundaryGroup) && (m_flowControlType != FlowControlType.None)) ? (int)m_flowControlType : m_str.ControlData.StructureType;
            if (setvalue)
            {
                // Code to index: 5 gives 0, 8 gives 1, 6 gives 2, 10 gives 5, and 7 gives 4 for a
                // rectangular cross-section or 3 otherwise; any other code falls through to 0.
                switch (strtype)
                {
                    case 5: return 0;
                    case 8: return 1;
                    case 6: return 2;
                    case 7: {
                            if (m_str.ControlData.CrossSection.Type == (int)CrossSectionType.Rectangle
                                )
                                return 4;
                            else return 3;
                        }

                    case 10: return 5;
                    default: break;
                }
            }
            else
            {
                // Index to code, the reverse direction: sharp- and broad-crested weirs both give
                // 7, and they are told apart later by the cross-section type.
                switch (cbxStrType.SelectedIndex)
                {
                    case 0: return 5; //Culvert
                    case 1: return 8; //Orifice
                    case 2: return 6; //Sluice Gate
                    case 3: return 7; //Sharp-Crested Weir
                    case 4: return 7; //Broad-Crested Weir
                    case 5: return 10;
                    default: break;
                }
            }
            return 0;
        }
        #endregion

        #region UI

        private void frm_HydStr_Load(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Hides every parameter field, then shows and relabels only those used by the selected
        /// type and loads its default values into the boxes.
        /// </summary>
        private void cbxStrType_SelectedIndexChanged(object sender, EventArgs e)
        {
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

            switch (cbxStrType.SelectedIndex)
            {
                case 0: //Culvert
                    // The type combo index doubles as the index into imageList1, whose images are
                    // in the same order as the combo entries.
                    pctStr.Image = imageList1.Images[cbxStrType.SelectedIndex];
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

                    // Culverts get a default Manning's n of 0.025 and zero for all four
                    // coefficients.
                    txtManning.Text = "0.025";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case 1: //Orifice
                    pctStr.Image = imageList1.Images[cbxStrType.SelectedIndex];
                    txtUSElev.Visible = true;
                    txtCd1.Visible = true;
                    txtCd2.Visible = true;
                    lblUSElev.Visible = true;
                    lblCd1.Visible = true;
                    lblCd2.Visible = true;

                    lblUSElev.Text = "Sill Elev(m):";
                    lblCd1.Text = "Weir Discharge Coeff:";
                    lblCd2.Text = "Orifice Discharge Coeff:";

                    txtManning.Text = "0";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0.62";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case 2: //Sluice Gate
                    pctStr.Image = imageList1.Images[cbxStrType.SelectedIndex];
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

                    // A sluice gate shows all four coefficients, with defaults 1.45, 0.61, 0.6 and
                    // 0.5 for coefficients 1 to 4.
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
                case 3: //Sharp-Crested Weir
                case 4: //Broad-Crested Weir
                    pctStr.Image = imageList1.Images[cbxStrType.SelectedIndex];
                    txtUSElev.Visible = true;
                    txtCd2.Visible = true;
                    lblUSElev.Visible = true;
                    lblCd2.Visible = true;

                    lblUSElev.Text = "Crest Elev (m):";
                    lblCd2.Text = "Discharge Coeff:";

                    txtManning.Text = "0";
                    txtCd1.Text = "0";
                    txtCd2.Text = "0.6";
                    txtCd3.Text = "0";
                    txtCd4.Text = "0";
                    break;
                case 5:
                    break;
            }

            // The shape handler runs from here so the shape fields and picture follow the new
            // type, as the rectangle case depends on the type index.
            cbxXsShape.Enabled = (cbxStrType.SelectedIndex == 4) ? false : true;
            cbxXsShape_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Hides the width, height and angle fields, then shows the ones the selected shape uses,
        /// sets its picture and writes a hint line.
        /// </summary>
        private void cbxXsShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtWidth.Visible = false;
            txtHeight.Visible = false;
            txtAngle.Visible = false;
            lblWidth.Visible = false;
            lblHeight.Visible = false;
            lblAngle.Visible = false;

            int strType = cbxStrType.SelectedIndex;
            int XsShape = cbxXsShape.SelectedIndex;

            switch (XsShape)
            {
                case 0: //Circle
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    lblWidth.Visible = true;
                    lblHint.Text = "Circular cross-section: Width and Height are the same as Diameter.";
                    break;
                case 1: //Semi-Circle
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    lblWidth.Visible = true;
                    lblHint.Text = "Semi-Circular cross-section: Width is Diameter.";
                    break;
                case 2: //Ellipse
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;
                    lblWidth.Text = "Width (m):";
                    lblHeight.Text = "Height (m):";

                    lblHint.Text = "Elliptic cross-section: Width and Height are Major and Minor Axes.";
                    break;
                case 3: //Semi-Ellipse
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;
                    lblWidth.Text = "Width (m):";
                    lblHeight.Text = "Height (m):";

                    lblHint.Text = "Semi-Elliptic cross-section: Width is Major Axis and Height is Semi-Minor Axis.";
                    break;
                case 4: //Rectangle
                    // Culvert, orifice and sluice gate (indexes below 3) show a rectangle with
                    // height and the box picture at imageList2 index 8; weirs show width only.
                    if (strType < 3)
                    {
                        pctShape.Image = imageList2.Images[8];
                        txtHeight.Visible = true;
                        lblHeight.Visible = true;
                        lblHint.Text = "Rectangular cross-section: Width and Height are as indicated.";
                    }
                    else
                    {
                        pctShape.Image = imageList2.Images[XsShape];
                        txtHeight.Visible = false;
                        lblHeight.Visible = false;
                        lblHint.Text = "Rectangular cross-section: Width is as indicated.";
                    }
                    txtWidth.Visible = true;
                    lblWidth.Visible = true;
                    lblWidth.Text = "Width (m):";
                    lblHeight.Text = "Height (m):";
                    break;
                case 5: //V-Notch
                    pctShape.Image = imageList2.Images[XsShape];
                    txtHeight.Visible = true;
                    txtAngle.Visible = true;
                    lblHeight.Visible = true;
                    lblAngle.Visible = true;
                    lblHeight.Text = "Height (m):";
                    lblAngle.Text = "Angle (°):";

                    lblHint.Text = "V-Notch cross-section: θ is the apex angle.";
                    break;
                case 6: //Trapezoidal
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    txtAngle.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;
                    lblAngle.Visible = true;
                    lblWidth.Text = "Width (m):";
                    lblHeight.Text = "Height (m):";
                    lblAngle.Text = "Side Slope m:";

                    lblHint.Text = "Trapezoidal cross-section: Side Slope m = cotα.";
                    break;
                case 7: //Parabolic
                    pctShape.Image = imageList2.Images[XsShape];
                    txtWidth.Visible = true;
                    txtHeight.Visible = true;
                    lblWidth.Visible = true;
                    lblHeight.Visible = true;
                    lblWidth.Text = "Width (m):";
                    lblHeight.Text = "Height (m):";

                    lblHint.Text = "Parabolic cross-section: Width and Height are as indicated.";
                    break;
            }


            // Validation runs only when the user changed the shape, not when code changed the
            // selection.
            if (cbxXsShape.Focused)
            {
                ValidateData();
            }


        }

        /// <summary>
        /// Rejects a culvert whose upstream or downstream invert, or a weir whose crest, lies below
        /// the group bottom elevation. Text that fails to parse counts as 0 here; for example, a
        /// bottom of 10.0 and a crest of 9.5 fails.
        /// </summary>
        private bool CheckBottomElevation()
        {
            float USElev = 0;
            float DSElev = 0;
            float.TryParse(txtDSElev.Text, out DSElev);
            float.TryParse(txtUSElev.Text, out USElev);
            if (cbxStrType.SelectedIndex == 0) //Culvert

            {
                if (USElev < GroupUpstreamBottomElev)
                {
                    errorProviderEquation.SetError(txtUSElev, Constants.SillIsLowerThanBottomElevation);
                    LimitedLogger.Log("Error: " + Constants.SillIsLowerThanBottomElevation);
                    txtUSElev.Focus();
                    return false;
                }
                if (DSElev < GroupDownstreamBottomElev)
                {
                    errorProviderEquation.SetError(txtDSElev, Constants.SillIsLowerThanBottomElevation);
                    LimitedLogger.Log("Error: " + Constants.SillIsLowerThanBottomElevation);
                    txtDSElev.Focus();
                    return false;
                }

            }

            if (cbxStrType.SelectedIndex == 3 || cbxStrType.SelectedIndex == 4) //Sharp-Crested or Broad-Crested Weir

            {
                // The weir error is placed on the empty label beside the elevation box rather than
                // the box itself.
                if (USElev < GroupUpstreamBottomElev)
                {
                    errorProviderEquation.SetError(lblUSElevEP, Constants.SillIsLowerThanBottomElevation);
                    LimitedLogger.Log("Error: " + Constants.SillIsLowerThanBottomElevation);
                    txtUSElev.Focus();
                    return false;
                }
            }
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Bottom elevations are checked only after ValidateData passes, because || stops at
            // the first failure.
            if (!ValidateData() || !CheckBottomElevation())
            {
                return;
            }
            if (m_str == null)
                addNewHydEquation();

            GetControls();
            // Setting DialogResult closes the modal dialog and reports OK to the caller, who can
            // then read Result.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Removes every record that has the edited record's ID, then shows the first remaining
        /// record, or clears the combo and blanks the form when none is left.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (m_str == null)
                return;

            // Deletion acts on the model list at once, so pressing Cancel afterward does not
            // restore the record.
            m_model.HYDSTR.RemoveAll(item => item.ControlData.ID == m_str.ControlData.ID);
            if (m_model.HYDSTR.Count > 0)
            {
                m_str = m_model.HYDSTR[0];
                if (m_model.HYDSTR.Count > 0)
                {
                    this.BindToDataSeriesComboBox(m_model.HYDSTR, m_model.HYDSTR[0]);
                    m_str = m_model.HYDSTR[0];
                }
                else
                { this.cbxDataSeries.DataSource = null; }
            }
            else
            {
                m_str = null;
                this.cbxDataSeries.SelectedIndex = -1;
                this.cbxDataSeries.Items.Clear();
            }
            this.SetControls();
        }

        void addNewHydEquation()
        {
            // DefaultIfEmpty yields one null item for an empty list, which maps to 0, so the first
            // record gets ID 1; with IDs 2 and 5 present, the new ID is 6.
            int maxid = m_model.HYDSTR.DefaultIfEmpty().Max(item => (item == null) ? 0 : item.ControlData.ID);
            m_str = new HydraulicStructure(maxid + 1);
            // A name typed by the user is kept; otherwise the name is built from the new ID, such
            // as "Equation 6". The flag is then reset for the next record.
            m_str.ControlData.Name = isNameChanged == true ? txtName.Text : $"{"Equation"} {maxid + 1}";
            isNameChanged = false;
            m_model.HYDSTR.Add(m_str);


        }
        /// <summary>
        /// Adds a new record to the model, provided the name box is not blank, then makes it the
        /// current one.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == string.Empty)
            {
                DialogService.Show("Name is blank", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            addNewHydEquation();

            // SetControls loads the fresh record, then the combo is rebound with it selected.
            SetControls();

            this.BindToDataSeriesComboBox(m_model.HYDSTR, m_str);

            // Rerunning the type handler refreshes visibility and puts that type's default
            // coefficients back into the boxes.
            cbxStrType_SelectedIndexChanged(sender, e);

        }



        /// <summary>
        /// Acts only on a user pick, so the combo filling up from code does not trigger saving or
        /// switching.
        /// </summary>
        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxDataSeries.Focused)
            {
                // The record being left is saved first, so switching equations keeps edits; if
                // m_str is null this creates a new record.
                this.GetControls();

                // The combo index is used directly as a list index, which relies on
                // BindToDataSeriesComboBox having added the names in list order.
                if (m_model.HYDSTR.Count > 0 && cbxDataSeries.SelectedIndex >= 0 && cbxDataSeries.SelectedIndex < m_model.HYDSTR.Count)
                {
                    m_str = m_model.HYDSTR[cbxDataSeries.SelectedIndex];

                }

                // The shape list is rebound before SetControls selects a shape by index, as in the
                // constructor.
                cbxXsShape.DataSource = Utilities.GetDescriptionOfType(typeof(CrossSectionType));



                this.SetControls();
            }



        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
        #endregion

        private void frmHydStr_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmHydStr_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Both help events open the same help for this form; the event is marked handled so it
            // is not passed on.
            Control ctl = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Only typing by the user counts; SetControls assigning the name does not set the
            // flag.
            if (txtName.Focused)
            {
                isNameChanged = true;
            }
        }
    }
}
