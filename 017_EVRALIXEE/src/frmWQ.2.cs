using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Extensions;

using EVRALIX.EFDC;

using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;

using EVRALIX.EFDC.Modules;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.Components;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Common.Enums;


namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {

        private void AlgaeSetControls()
        {
            this.grbAlgaeClasses.Visible = true;

            int cnt = 0;

            if (phyto != null)
            {
                // Only active phytoplankton classes are counted. The shellfish count below
                // includes every class.
                foreach (PhytoplanktonClass p in phyto.Classes)
                {
                    if (p.IsActive) cnt++;
                }
                this.txtNC.Text = cnt.ToString();
            }

            if (zooph != null)
            {
                cnt = 0;
                foreach (ZooplanktonClass p in zooph.Classes)
                {
                    if (p.IsActive) cnt++;
                }
                this.txtNCZoo.Text = cnt.ToString();
            }

            if (m_model.SFLModule != null)
            {
                this.txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
            }

            // IWQSTOX is kept to 0 or 1. Any value other than 1 becomes 0.
            if (wq.IWQSTOX != 1)
            {
                wq.IWQSTOX = 0;
            }
            // IWQSI is kept to 0 or 1. Any nonzero value becomes 1.
            if (wq.IWQSI != 0)
            {
                wq.IWQSI = 1;
            }
            // The items must exist before SelectedIndex is set. An IWQSUN outside 0..3 throws, and
            // the empty catch leaves the previous selection in place.
            BindcboSource();
            try { this.cboSource.SelectedIndex = wq.IWQSUN; }
            catch { }

            // A typed daily average is used only by the "Constant" source, which is index 0.
            this.txtDailyAvg.Enabled = (this.cboSource.SelectedIndex == 0);
            this.txtDailyAvg.Text = wq.I0.ToString();
            this.txtFracSR.Text = wq.PARadj.ToString();
        }

        private void BindcboSource()
        {
            this.cboSource.Items.Clear();
            this.cboSource.Items.Add("Constant");
            this.cboSource.Items.Add("Read Daily Avg (SUNDAY.INP)");
            this.cboSource.Items.Add("Use Solar Rad. in ASER.INP");
            this.cboSource.Items.Add("Compute Daily Avg From ASER.INP");
        }

        private void AggaeGetControls()
        {
            wq.IWQSUN = this.cboSource.SelectedIndex;
            float.TryParse(this.txtDailyAvg.Text, out wq.I0);
            float.TryParse(this.txtFracSR.Text, out wq.PARadj);
        }

        private void ApplyChangeNWQV()
        {
            // Reassignment is needed when the variable count, IWQLVL, or the phytoplankton or
            // zooplankton class counts differ from the model module.
            if ((wq.NWQV != m_model.WQModule.NWQV) ||
                (wq.IWQLVL != m_model.WQModule.IWQLVL)  ||
                (phyto.Classes.Count != m_model.WQModule.SubModules.Phyto.Classes.Count) ||
                (zooph.Classes.Count != m_model.WQModule.SubModules.Zoop.Classes.Count)
                )
            {
                // Cancel returns before anything is changed, so both wq and the model module stay
                // as they were.
                if (DialogService.Show("You have made a change in the number of water "
                    + "quality water column variables. Attempting to reassign "
                    + "water quality boundary conditions and settings!  Continue?", "",
                    MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

                int nPhyto = 0;
                int nZoo = 0;
                if (this.phyto != null)
                {
                    if (this.MPhytoEntities != null)
                    {
                        // The classes are replaced before ResizeIcArrays so the initial-condition
                        // arrays are sized to the new class list.
                        this.phyto.Classes = this.MPhytoEntities;
                        this.phyto.ResizeIcArrays();
                    }
                }
                if (this.zooph != null)
                {
                    if (this.MZooEntities != null)
                    {
                        this.zooph.Classes = this.MZooEntities;
                        this.zooph.ResizeIcArrays();
                    }
                }
                // The submodules are handed to the model before wq is resized.
                m_model.WQModule.SubModules.Phyto = this.phyto;
                m_model.WQModule.SubModules.Zoop = this.zooph;
                
                // A missing submodule counts as zero classes in the resize.
                nPhyto = this.phyto?.Classes.Count ?? 0;
                nZoo = this.zooph?.Classes.Count ?? 0;

                // wq must be resized to the new phytoplankton and zooplankton counts before
                // GetDataFrom copies it into the model module.
                wq.Resize(ResizeKind.Fixed, wq.NWQV, nPhyto, nZoo);
                m_model.WQModule.GetDataFrom(wq);
                // IWQLVL is set on the module explicitly after the copy.
                m_model.WQModule.IWQLVL = wq.IWQLVL;
            }
        }

        /// <summary>
        /// Returns true at the first difference in IsActive or ISTRWQ between the form's lists and
        /// the model module. Only indices present in both lists are compared, so a difference in
        /// list length alone returns false. Count changes are handled in ApplyChangeNWQV.
        /// </summary>
        private bool CheckWQParamActiveStatus()
        {
            if (MPhytoEntities != null)
                for (int i = 0; i < MPhytoEntities.Count && i < m_model.WQModule.SubModules.Phyto.Classes.Count; i++) // Checking the number allowed in GUI from those in the model module
                    if (m_model.WQModule.SubModules.Phyto.Classes[i].IsActive != MPhytoEntities[i].IsActive)
                        return true;

            if (wq.Classes != null)
            {
                for (int i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    if (m_model.WQModule.Classes[i].ISTRWQ != wq.Classes[i].ISTRWQ) return true;
                    if (m_model.WQModule.Classes[i].IsActive != wq.Classes[i].IsActive) return true;
                }
            }

            // Zooplankton active flags are compared only when zooplankton is switched on in the
            // model.
            if (zooph != null && m_model.IsZooplanktonOn)
                for (int i = 0; i < MZooEntities.Count && i < m_model.WQModule.SubModules.Zoop.Classes.Count; i++)
                    if (m_model.WQModule.SubModules.Zoop.Classes[i].IsActive != MZooEntities[i].IsActive)
                        return true;

            return false;
        }


    }
}
