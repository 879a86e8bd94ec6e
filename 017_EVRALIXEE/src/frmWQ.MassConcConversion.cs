/*
 * Event handlers on the water quality form import concentration time series from file, convert
 * between mass loading and concentration series, and open the mass loading series editor. The
 * import handler temporarily overwrites the model's IsWQ102 flag based on the chosen file name,
 * then restores it after reading. Both conversion handlers build a new list and replace wq.CWQSR
 * only when the conversion call returns true. Each handler then updates the matching series count
 * text box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
        private void btnImportConcFile_Click(object sender, EventArgs e)
        {
            /// user should select wqcsr*.inp for old EFDC+ input format
            /// user should select any file for new EFDC+ input format

            var ofd = new OpenFileDialog
            {
                Filter = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|All Files (*.*)|*.*",
                Title = @"WQ Concentration Time Series Files",
                InitialDirectory = FolderSettings.ModelFolder
            };
            if (ofd.ShowDialog(this) != DialogResult.OK) return;
            // Answering No discards the existing wq.CWQSR before reading, while Yes keeps it so
            // the new series are appended at the end.
            if (DialogService.Show("Import WQ Concentration Time Seriesg from file. Append (Yes), Override (No)?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                wq.CWQSR = new List<ConcentrationDataSeries>();
            }
            var pathName = Path.GetDirectoryName(ofd.FileName);
            var dataSeries = new List<ConcentrationDataSeries>();
            // The model flag is saved here because the next line overwrites it from the file name,
            // and it is restored after reading.
            var isWQ102 = m_model.WQModule.IsWQ102;
            string validFileName = Path.GetFileName(ofd.FileName);
            // For example, "CWQSR01.inp" sets the flag true, but "wqcsr01.inp" sets it false
            // because only the CWQSR prefix is tested.
            m_model.WQModule.IsWQ102 = Path.GetFileNameWithoutExtension(ofd.FileName).ToUpper().StartsWith("CWQSR", StringComparison.Ordinal);
            // A name containing cwqsr or wqcsr, in any case, makes the reader load "allfiles"
            // instead of the single chosen file, and sets wq.IsWQ102, which is not restored
            // afterwards.
            if (validFileName.ToLower().Contains("cwqsr") || validFileName.ToLower().Contains("wqcsr"))
            {
                validFileName = "allfiles";
                wq.IsWQ102 = true;
            }
            // The reader fills dataSeries and returns a value that is compared with 10.3. At or
            // above 10.3, phytoplankton and zooplankton series are read as well; below it, the old
            // algae update runs instead.
            if (new CwqsrFile(m_model).ReadFromFile(dataSeries, DataSeriesType.WaterQuality, m_model.Grid.KC, wq.NWQV + 1, pathName, validFileName, true) >= 10.3)
            {
                // For cwqsr or wqcsr names, the flag set above skips this branch.
                if (m_model.NALGAE > 0 && !wq.IsWQ102)
                {
                    m_model.WQModule.SubModules.Phyto.ReadTimeSeries(m_model, dataSeries, pathName, "allfiles", true);
                }

                if (m_model.IsZooplanktonOn)
                {
                    new ZoopSrFile(m_model).ReadFromFile(dataSeries, DataSeriesType.WaterQuality, m_model.Grid.KC, wq.NWQV, pathName, true);
                }



            }
            else
            {
                // Old WQ module structure
                WaterQualityData.UpdateAlgaeDataSeries(m_model, dataSeries);


            }

            // All series read above are added in one step.
            wq.CWQSR.AddRange(dataSeries);
            m_model.WQModule.IsWQ102 = isWQ102;

            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();



        }

        private void btnConvertMLtoConc_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Convert Mass Loading to Concentration data series.", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

            Cursor.Current = Cursors.WaitCursor;
            LimitedLogger.Log("Calculating Concentrations from Mass Loading");
            // The conversion writes into cwqsr by ref; false selects mass loading to
            // concentration. A false return leaves the existing wq.CWQSR unchanged.
            var cwqsr = new List<ConcentrationDataSeries>();
            // calc from mass loading to concentration
            if (WaterQualityData.ConvertWQMassLoadingsDataSeriesBC(m_model, wq, false, ref cwqsr, wq.CWQSR))
            {
                wq.CWQSR = cwqsr;
            }

            Cursor.Current = Cursors.Default;
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            refreshMainMenu = true;

        }

        private void btnWQTimeSerieML_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            // The level is saved here and written back at the end, so it is the same after the
            // edit as before.
            int iwqlvl = wq.IWQLVL;
            ApplyChangeNWQV();
            UpdateWQParamStatus();
            // A copy of the phytoplankton module is detached from the mediator and assigned back
            // to the model after the editor closes.
            var newPhytoPlankton = new PhytoplanktonModule(m_model);
            newPhytoPlankton.ReleaseFromMediator();
            newPhytoPlankton.GetDataFrom(m_model.WQModule.SubModules.Phyto);

            // The out argument overwrites the refreshMainMenu value set at the start.
            EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.PSLSR,
                                                            DataSeriesType.WaterQuality, 1, out refreshMainMenu);

            //***Reset CWQSR name used

            wq.NWQCSR = wq.NWQCSR.DeepClone();

            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();

            wq.IWQLVL = iwqlvl;
            m_model.WQModule.SubModules.Phyto = newPhytoPlankton;
        }

        private void btnConvertConctoML_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Convert Concentration to Mass Loading data series", EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

            Cursor.Current = Cursors.WaitCursor;
            // The true argument reverses the conversion, and the result is also stored in
            // wq.CWQSR.
            var cwqsr = new List<ConcentrationDataSeries>();


            ///reverse calculation from concentration to mass loadings (23)
            if (WaterQualityData.ConvertWQMassLoadingsDataSeriesBC(m_model, wq, true, ref cwqsr, wq.CWQSR))
            {
                wq.CWQSR = cwqsr;
            }
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            Cursor.Current = Cursors.Default;
            refreshMainMenu = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
