/*
 * Edits one SwanModel in a dialog. The constructor keeps the model and SetControl copies its
 * fields into the controls. Only the OK button's handler runs GetControl, which writes the
 * controls back into that same object, so closing with Cancel leaves the model as it was. The
 * check box and combo box handlers enable, hide or retitle the inputs that depend on them.
 * txtCoef1/txtCoef2 and txtBotCoef are shared by several model fields, and the selected index
 * decides which field is read or written.
 */
using System;
using System.Windows.Forms;

using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmSWANSettings : frmBase
    {
        private Model m_model = null;
        private SwanModel m_swan = null;
        public frmSWANSettings(SwanModel swan)
        {
            // The controls exist only after InitializeComponent, so SetControl must come after it.
            // Its assignments raise the handlers wired there, but only when a value actually
            // changes.
            InitializeComponent();
            m_swan = swan;
            SetControl();
        }
        private void SetControl()
        {
            //m_swan.GenMode requires license rude but not easy to setup. For simplicity
            //temporarily disable it and hard-code for Third Generation. Added Modes
            //to the UI for future implementation if required.
            cbxGenMode.Enabled = false;
            // Index 2 is "3rd-Generation". The next assignment raises
            // cbxGenType_SelectedIndexChanged, which hides the coefficient boxes when GenType is
            // 2. A GenType outside -1..2 makes the ComboBox throw ArgumentOutOfRangeException.
            cbxGenMode.SelectedIndex = 2;
            //m_swan.Mode0 station, 1-nonstation
            cbxGenType.SelectedIndex = m_swan.GenType;
            // Only 0 and 1 are mapped. With Mode 2, for example, neither radio button ends up
            // checked, and GetControl later saves it back as 1 because rdbStation is unchecked.
            rdbStation.Checked = (m_swan.Mode == 0);
            rdbNonStation.Checked = (m_swan.Mode == 1);
            rdb1D.Checked = (m_swan.Dimention == 0);
            rdb2D.Checked = (m_swan.Dimention == 1);
            chkAGrow.Checked = m_swan.IsAGROW;
            chkQuad.Checked = m_swan.IsQuadruplet;
            chkBotFriction.Checked = m_swan.IsFriction;
            // Only Cartesian is set. When it is false, Nautical keeps its designer default and
            // stays checked. When it is true, Nautical is unchecked because both buttons share one
            // group.
            rdbCartesian.Checked = m_swan.IsCartesian;
            chkWhiteCapping.Checked = m_swan.IsWhitecapping;
            cbxWCAPType.SelectedIndex = m_swan.WCAPType;
            chkNonlinear.Checked = m_swan.IsTriad;
            // ToString and the later TryParse both use the current culture, so values round-trip
            // under the same culture.
            txtagrow.Text = m_swan.AGROW.ToString();
            txtnFreq.Text = m_swan.NFreq.ToString();
            txtLowFreq.Text = m_swan.MinFreq.ToString();
            txtHiFreq.Text = m_swan.MaxFreq.ToString();
            txtRTm01.Text = m_swan.RelTol.ToString();
            txtHsTol.Text = m_swan.HsTol.ToString();
            txtTm01tol.Text = m_swan.Tm01Tol.ToString();
            txtWetP.Text = m_swan.Convergence.ToString();
            txtMaxIteraction.Text = m_swan.MaxIterations.ToString();
            txtDensity.Text = m_swan.RHO.ToString();
            txtGrav.Text = m_swan.Grav.ToString();
            txtMinDepth.Text = m_swan.MinDepth.ToString();
            txtNorth.Text = m_swan.North.ToString();
            // For index 2 (Westhuysen) neither branch runs. The coefficient boxes keep "0" but are
            // hidden.
            if (cbxGenType.SelectedIndex == 0)//Janssen
            {
                txtCoef1.Text = m_swan.cds1.ToString();
                txtCoef2.Text = m_swan.delta.ToString();
            }
            else if (cbxGenType.SelectedIndex == 1)//Komen
            {
                txtCoef1.Text = m_swan.cds2.ToString();
                txtCoef2.Text = m_swan.stpm.ToString();
            }
            // This assignment raises cbxBotFriction_SelectedIndexChanged, which shows the diameter
            // box only for index 3. The valid range is 0..3.
            cbxBotFriction.SelectedIndex = m_swan.BotFricType;
            if (m_swan.BotFricType == 0)//jonswap
            {
                txtBotCoef.Text = m_swan.cfjon.ToString();
            }
            else if (m_swan.BotFricType == 1)//collins
            {
                txtBotCoef.Text = m_swan.cfw.ToString();
            }
            else if (m_swan.BotFricType == 2)//madsen
            {
                txtBotCoef.Text = m_swan.kn.ToString();
            }
            else if (m_swan.BotFricType == 3)//ripples
            {
                txtBotCoef.Text = m_swan.ripS.ToString();
                txtBotDiam.Text = m_swan.diameter.ToString();
            }
        }
        private void GetControl()
        {
            // Indices and check states are copied directly. Text boxes go through TryParse
            // straight into the model's fields.
            m_swan.GenType = cbxGenType.SelectedIndex;
            m_swan.Mode = rdbStation.Checked ? 0 : 1;
            m_swan.Dimention = rdb1D.Checked ? 0 : 1;
            m_swan.IsAGROW = chkAGrow.Checked;
            m_swan.IsQuadruplet = chkQuad.Checked;
            m_swan.IsFriction = chkBotFriction.Checked;
            m_swan.IsCartesian = rdbCartesian.Checked;
            m_swan.IsWhitecapping = chkWhiteCapping.Checked;
            m_swan.WCAPType = cbxWCAPType.SelectedIndex;
            m_swan.IsTriad = chkNonlinear.Checked;
            // On failure TryParse writes 0 into the field. Entering "abc" therefore stores 0
            // instead of keeping the old value.
            Single.TryParse(txtagrow.Text, out m_swan.AGROW);
            // NFreq and MaxIterations are parsed as Int32, so an entry such as "12.5" fails and
            // stores 0.
            Int32.TryParse(txtnFreq.Text, out m_swan.NFreq);
            Single.TryParse(txtLowFreq.Text, out m_swan.MinFreq);
            Single.TryParse(txtHiFreq.Text, out m_swan.MaxFreq);
            Single.TryParse(txtRTm01.Text, out m_swan.RelTol);
            Single.TryParse(txtHsTol.Text, out m_swan.HsTol);
            Single.TryParse(txtTm01tol.Text, out m_swan.Tm01Tol);
            Single.TryParse(txtWetP.Text, out m_swan.Convergence);
            Int32.TryParse(txtMaxIteraction.Text, out m_swan.MaxIterations);
            Single.TryParse(txtDensity.Text, out m_swan.RHO);
            Single.TryParse(txtGrav.Text, out m_swan.Grav);
            Single.TryParse(txtMinDepth.Text, out m_swan.MinDepth);
            Single.TryParse(txtNorth.Text, out m_swan.North); 
            // When Westhuysen (index 2) is selected, no coefficient is written, so cds1, delta,
            // cds2 and stpm keep their earlier values.
            if (cbxGenType.SelectedIndex == 0)//Janssen
            {
                Single.TryParse(txtCoef1.Text, out m_swan.cds1);
                Single.TryParse(txtCoef2.Text, out m_swan.delta);
            }
            else if (cbxGenType.SelectedIndex == 1)//Komen
            {
                Single.TryParse(txtCoef1.Text, out m_swan.cds2);
                Single.TryParse(txtCoef2.Text, out m_swan.stpm);
            }
            // When bottom friction is unchecked, BotFricType and its coefficients are left as they
            // were. IsFriction has already been stored as false above.
            if (chkBotFriction.Checked)
            {
                m_swan.BotFricType = cbxBotFriction.SelectedIndex;
                if (m_swan.BotFricType == 0)//jonswap
                {
                    Single.TryParse(txtBotCoef.Text, out m_swan.cfjon);
                }
                else if (m_swan.BotFricType == 1)//collins
                {
                    Single.TryParse(txtBotCoef.Text, out m_swan.cfw);
                }
                else if (m_swan.BotFricType == 2)//madsen
                {
                    Single.TryParse(txtBotCoef.Text, out m_swan.kn);
                }
                else if (m_swan.BotFricType == 3)//ripples
                {
                    Single.TryParse(txtBotCoef.Text, out m_swan.ripS);
                    Single.TryParse(txtBotDiam.Text, out m_swan.diameter);
                }
            }
        }
        /// <summary>
        /// Creates a ToolTip on each call. Both generation types use the same txtCoef1 text but a
        /// different txtCoef2 text. The visibility of the coefficient inputs is then set from
        /// whether the type is Westhuysen.
        /// </summary>
        private void SetTooltip()
        {
            ToolTip tooltip = new ToolTip();
            if (cbxGenType.SelectedIndex == 0)
            {
                tooltip.SetToolTip(txtCoef1, "coefficient for determining the rate of whitecapping dissipation.");
                tooltip.SetToolTip(txtCoef2, "coefficient which determines the dependency of the whitecapping on wave number (mix with Komen et al.formulation).");
            }
            else if (cbxGenType.SelectedIndex == 1)
            {
                tooltip.SetToolTip(txtCoef1, "coefficient for determining the rate of whitecapping dissipation.");
                tooltip.SetToolTip(txtCoef2, "value of the wave steepness for a Pierson-Moskowitz spectrum.");
            }
            GenType3(cbxGenType.SelectedIndex != 2);
        }
        /// <summary>
        /// Shows or hides the two coefficient boxes together with their labels. It receives false
        /// only for index 2.
        /// </summary>
        private void GenType3(bool isshow)
        {
            txtCoef1.Visible = isshow;
            txtCoef2.Visible = isshow;
            label11.Visible = isshow;
            label15.Visible = isshow;
        }
        private void chkAGrow_CheckedChanged(object sender, EventArgs e)
        {
            txtagrow.Enabled = chkAGrow.Checked;
        }

        private void txtWhiteCapping_CheckedChanged(object sender, EventArgs e)
        {
            cbxWCAPType.Enabled = chkWhiteCapping.Checked;
        }

        /// <summary>
        /// btnOK has DialogResult.OK, so the form closes after this handler returns. The model is
        /// updated just before that.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControl();
        }

        private void cbxBotFriction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The diameter input is hidden first so that only the ripples case shows it again. An
            // index of -1 leaves it hidden and sets no tooltip.
            ToolTip tooltip = new ToolTip();
            txtBotDiam.Visible = false;
            label19.Visible = false;
            switch (cbxBotFriction.SelectedIndex)
            {
                case 0://jonswap
                    tooltip.SetToolTip(txtBotCoef, "Coefficient of the JONSWAP formulation.");
                    break;
                case 1://collins
                    tooltip.SetToolTip(txtBotCoef, "Collins bottom friction coefficient.");
                    break;
                case 2://madsen
                    tooltip.SetToolTip(txtBotCoef, "Equivalent roughness length scale of the bottom");
                    break;
                case 3://ripples
                    tooltip.SetToolTip(txtBotCoef, "The specific gravity of the sediment.");
                    txtBotDiam.Visible = true;
                    label19.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Enables or disables all three friction inputs together. Whether the diameter box is
        /// visible is handled separately by the combo box handler.
        /// </summary>
        private void chkBotFriction_CheckedChanged(object sender, EventArgs e)
        {
            cbxBotFriction.Enabled = chkBotFriction.Checked;
            txtBotCoef.Enabled = chkBotFriction.Checked;
            txtBotDiam.Enabled = chkBotFriction.Checked;
        }

        /// <summary>
        /// Runs when SetControl loads GenType and on every later user change, keeping the tooltips
        /// and coefficient visibility in step with the selection.
        /// </summary>
        private void cbxGenType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTooltip();
        }

    }
}
