using System.Runtime.Versioning;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.EE;
namespace EVRALIX
{
    public partial class frmToxicInput
    {

        #region Private methods
        private void rdbSorpOpt_CheckedChanged(object sender, EventArgs e)
        {
            Set_SorptionModel();
        }

        private void rdbBedMass_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var v in this.grbBedSpec.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Checked)
                    {
                        m_Classes[iTox].ITXBDUT = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), m_Classes[iTox].ITXBDUT, "");
                        break;
                    }
                }
            }
        }

        private void GetICTab()
        {
            if (this.chkConstantWC.Checked && this.chkConstantBed.Checked)
            {
                m_toxClass.ICFLAG = 0;
            }
            else if ((!this.chkConstantWC.Checked) && this.chkConstantBed.Checked)
            {
                m_toxClass.ICFLAG = 1;
            }
            else if (this.chkConstantWC.Checked && (!this.chkConstantBed.Checked))
            {
                m_toxClass.ICFLAG = 2;
            }
            else if ((!this.chkConstantWC.Checked) && (!this.chkConstantBed.Checked))
            {
                m_toxClass.ICFLAG = 3;
            }
            foreach (var v in this.grbBedSpec.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Tag != null)
                    {
                        if ((v as RadioButton).Checked)
                        {
                            m_toxClass.ITXBDUT = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), m_toxClass.ITXBDUT, "");
                            break;
                        }
                    }
                }
            }

            double.TryParse(this.tbxBedIC.Text, out m_toxClass.TOXINTB);
            double.TryParse(this.tbxWCIC.Text, out m_toxClass.TOXINTW);
        }

        private void dgvToxic_1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_Loading)
            {
                return;
            }

            for (int i = 0; i < m_NSED; i++)
            {
                m_Classes[iTox].FPOCWC[i] = EVRALIX.Common.Utilities.ParseDblSafe(dgvToxic_1.Rows[0].Cells[i + 1].Value.ToString(), m_Classes[iTox].FPOCWC[i], "");
                m_Classes[iTox].FPOCSB[i] = EVRALIX.Common.Utilities.ParseDblSafe(dgvToxic_1.Rows[1].Cells[i + 1].Value.ToString(), m_Classes[iTox].FPOCSB[i], "");
            }
        }

        private void dgvToxic_1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void GetValues(ToxicModule toxmod)
        {
            bool DataLoaded = false;
            //Get the number of classes
            int newCnt = 0;
            int.TryParse(this.tbxnToxics.Text, out newCnt);
            if (m_model.ISTRAN[5] == 0 && chkActivate.Checked && m_NTOX == newCnt)
            {
                if (m_model.ISTRAN[6] > 0 || m_model.ISTRAN[7] > 0)
                {
                    if (EVRALIX.Common.SystemHelpers.DialogService.Show("Do you want to load an existing contaminant data files?", "Contaminant Options", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        DataLoaded = true;
                    }
                }
            }
            if (newCnt != m_model.NTOX)
            {
                if (EVRALIX.Common.SystemHelpers.DialogService.Show("You have made a change in the number of contaminants. Attempting to reassign toxic boundary conditions and settings!  Continue?", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
                else
                {
                    //Resize ToxWC and SLayTox
                    m_NTOX = newCnt;
                    m_model.NTOX = m_NTOX;
                    toxmod.ResizeArrays();
                    m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_NTOX);
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref ToxWC, m_NTOX, m_LC, m_KC);
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref SLayTox, m_NTOX, m_LC, m_model.KB);
                }
            }
            int cbxSelectedIndex = this.cbxToxic.SelectedIndex;
            GetToxClasses();
            if (cbxSelectedIndex >= 0 && cbxSelectedIndex < toxmod.Classes.Count)
            {
                m_toxClass = toxmod.Classes[cbxSelectedIndex];
                GetToxic();
            }


            m_model.ISTRAN[5] = (this.chkActivate.Checked) ? 1 : 0;
            toxmod.ISTDOCW = (this.rdbWCDOC_Const.Checked) ? 0 : 1;
            foreach (var v in this.grbPOCwc.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Checked)
                    {
                        toxmod.ISTPOCW = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), toxmod.ISTPOCW, "");
                        break;
                    }
                }
            }
            toxmod.ISTDOCB = (this.rdbWCDOCB_Const.Checked) ? 0 : 1;
            foreach (var v in this.grbPOCbed.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Checked)
                    {
                        toxmod.ISTPOCB = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), toxmod.ISTPOCB, "");
                        break;
                    }
                }
            }

            double.TryParse(this.tbxSTDOCWC.Text, out toxmod.STDOCWC);
            double.TryParse(this.tbxSTDOCSedB.Text, out toxmod.STDOCBC);
            double.TryParse(this.tbxSTPOCWC.Text, out toxmod.STPOCWC);
            double.TryParse(this.tbxSTPOCSedB.Text, out toxmod.STPOCBC);
            float.TryParse(this.tbxTOXSTEPW.Text, out toxmod.TOXSTEPW);
            float.TryParse(this.tbxTOXSTEPB.Text, out toxmod.TOXSTEPB);

            m_model.TEMFlag = (this.cbxTemp.SelectedIndex) + 1;
            double.TryParse(this.txtTemp.Text, out m_model.TEMO);
            double.TryParse(this.txtVEL_MAX.Text, out m_model.volVEL_MAX);
            double.TryParse(this.txtDEP_MIN.Text, out m_model.volDEP_MIN);

            GetIC_DOC_POC();
            UpdateToxicsIC(toxmod);

            if (DataLoaded)
            {
                if (EVRALIX.Common.SystemHelpers.DialogService.Show("You have changed the major contaminant parameters, which reset the Contaminant. Do you want to reinitialize Toxics based on an exiting data set?", "Contaminant Options", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    try
                    {
                        OpenFileDialog dlgupload = new OpenFileDialog();
                        dlgupload.Title = "Point to ANY Contaminant File";
                        dlgupload.FileName = "";
                        dlgupload.Filter = "Chemical Fate and Transport Files (*.inp)|*.inp|All Files (*.*)|*.*";
                        dlgupload.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                        dlgupload.ShowDialog(this);

                        if (!string.IsNullOrWhiteSpace(dlgupload.FileName))
                        {
                            if (System.IO.File.Exists(dlgupload.FileName))
                            {
                                toxmod.ReadFromFiles(m_model, System.IO.Path.GetFullPath(dlgupload.FileName), null);
                                EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlgupload.FileName));
                            }
                        }
                    }
                    catch (Exception exError)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show(exError.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void btnAssignWCIC_Click(object sender, EventArgs e)
        {
            List<string> classifier = new List<string>();
            foreach (ToxicClass v in m_Classes)
            {
                classifier.Add(v.ToString());
            }
            EVRALIX.EE.frmInterpClass<string> frmt = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, ToxWC, classifier, iTox, 0);
            frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
            if (frmt.ShowDialog(this) == DialogResult.OK)
            {
                ToxWC = frmt.Results;
                isAssignedTOXWC = true;
                float[] tmp = m_ToxMod.WCAverage(ToxWC[iTox], -1, null, null);
                this.txtAvgIC_WC.Text = string.Format("{0:G6}", tmp[0]);
            }
        }

        private void btnAssignBedIC_Click(object sender, EventArgs e)
        {
            List<string> classifier = new List<string>();
            foreach (ToxicClass v in m_Classes)
            {
                classifier.Add(v.ToString());
            }

            EVRALIX.EE.frmInterpClass<string> frmt = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, SLayTox, classifier, iTox, m_model.ToxicModule, m_Classes);
            frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            frmt.LyrCnt = m_model.KB;
            EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
            if (frmt.ShowDialog(this) == DialogResult.OK)
            {
                SLayTox = frmt.Results;
                foreach (var v in this.grbBedSpec.Controls)
                {
                    if (v is RadioButton)
                    {
                        if ((v as RadioButton).Tag != null)
                        {
                            if (m_toxClass.ITXBDUT == EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), 0, ""))
                            {
                                (v as RadioButton).Checked = true;
                                break;
                            }
                        }
                    }
                }

                isAssignedTOXB = true;
                this.txtAvg.Text = string.Format("{0:G6}", ToxicIC_AVG(SLayTox[iTox], false));
            }
        }

        private void btnAssignDOCW_Click(object sender, EventArgs e)
        {
            EVRALIX.EE.frmInterpLayer frmt = new EVRALIX.EE.frmInterpLayer(m_model.Grid, DOCW);
            frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
            if (frmt.ShowDialog(this) == DialogResult.OK)
            {
                this.DOCW = frmt.Results;
                isAssignedDOCWC = true;
                float[] tmp = m_ToxMod.WCAverage(DOCW, -1, null, null);
                this.txtAvgDOCWC.Text = Math.Round(tmp[0], 6).ToString();
            }
        }

        private void btnAssignDOCB_Click(object sender, EventArgs e)
        {
            EVRALIX.EE.frmInterpLayer frmt = new EVRALIX.EE.frmInterpLayer(m_model.Grid, DOCB);
            frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
            EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
            if (frmt.ShowDialog(this) == DialogResult.OK)
            {
                DOCB = frmt.Results;
                isAssignedDOCB = true;
                this.txtAvgDOCB.Text = Math.Round(ToxicIC_AVG(DOCB, false), 6).ToString();
            }
        }

        private void btnAssignPOCW_Click(object sender, EventArgs e)
        {
            foreach (var v in this.grbPOCwc.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Checked)
                    {
                        m_ToxMod.ISTPOCW = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), m_ToxMod.ISTPOCW, "");
                        break;
                    }
                }
            }

            if (m_ToxMod.ISTPOCW == 2 || m_ToxMod.ISTPOCW == 3)
            {
                List<string> classifier = new List<string>();
                for (int i = 0; i < m_NTOX; i++)
                {
                    classifier.Add("Contaminant " + (i + 1).ToString());
                }
                EVRALIX.EE.frmInterpClass<string> frmt = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, FPOCW, classifier, iTox, 0);
                frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
                EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
                if (frmt.ShowDialog(this) == DialogResult.OK)
                {
                    FPOCW = frmt.Results;
                    float[] tmp = m_ToxMod.WCAverage(FPOCW[iTox], -1, null, null);
                    this.txtAvgPOCWC.Text = string.Format("{0:G6}", tmp[0]);
                }
            }
            else if (m_ToxMod.ISTPOCW == 1)
            {
                EVRALIX.EE.frmInterpLayer frmt = new EVRALIX.EE.frmInterpLayer(m_model.Grid, POCW);
                frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
                EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
                if (frmt.ShowDialog(this) == DialogResult.OK)
                {
                    POCW = frmt.Results;
                    isAssignedPOCWC = true;
                    float[] tmp = m_ToxMod.WCAverage(POCW, -1, null, null);
                    this.txtAvgPOCWC.Text = string.Format("{0:G6}", tmp[0]);
                }
            }
        }

        private void btnAssignPOCB_Click(object sender, EventArgs e)
        {
            foreach (var v in this.grbPOCbed.Controls)
            {
                if (v is RadioButton)
                {
                    if ((v as RadioButton).Checked)
                    {
                        m_ToxMod.ISTPOCB = EVRALIX.Common.Utilities.ParseInt((v as RadioButton).Tag.ToString(), m_ToxMod.ISTPOCB, "");
                        break;
                    }
                }
            }

            if (m_ToxMod.ISTPOCB == 3 || m_ToxMod.ISTPOCB == 2)
            {
                List<string> classifier = new List<string>();
                for (int i = 0; i < m_NTOX; i++)
                {
                    classifier.Add("Contaminant " + (i + 1).ToString());
                }
                EVRALIX.EE.frmInterpClass<string> frmt = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, FPOCB, classifier, iTox, 0);
                frmt.LyrCnt = m_model.KB;
                frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
                EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
                if (frmt.ShowDialog(this) == DialogResult.OK)
                {
                    this.FPOCB = frmt.Results;
                    this.txtAvgPOCB.Text = string.Format("{0:G6}", ToxicIC_AVG(FPOCB[iTox], false));
                }
            }
            else if (m_ToxMod.ISTPOCB == 4)
            {
                //Use FOCB
                List<string> classifier = new List<string>();
                classifier.Add("FOCB");
                classifier.Add("PSEUDO_FOCB");
                int ClassNumberd = 1;
                EVRALIX.EE.frmInterpClass<string> frmt = new EVRALIX.EE.frmInterpClass<string>(m_model.Grid, FOCB, classifier, ClassNumberd, 0);
                frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
                frmt.LyrCnt = m_model.KB;
                if (frmt.ShowDialog() == DialogResult.OK)
                {
                    this.FOCB = frmt.Results;
                    this.txtAvgPOCB.Text = string.Format("{0:G6}", ToxicIC_AVG(FOCB[iTox], false));
                }
            }
            else if (m_ToxMod.ISTPOCB == 1)
            {
                EVRALIX.EE.frmInterpLayer frmt = new EVRALIX.EE.frmInterpLayer(m_model.Grid, POCB);
                frmt.Text = string.Format("{0}: {1}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Chemical Fate and Transport");
                EVRALIX.Common.Utilities.SetControlCenter(this, frmt);
                if (frmt.ShowDialog(this) == DialogResult.OK)
                {
                    POCB = frmt.Results;
                    isAssignedPOCB = true;
                    this.txtAvgPOCB.Text = string.Format("{0:G6}", ToxicIC_AVG(POCB, false));
                }
            }

        }

        #endregion


        #region Nothing

        private void dgvToxic_0_MouseDown(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }
}
