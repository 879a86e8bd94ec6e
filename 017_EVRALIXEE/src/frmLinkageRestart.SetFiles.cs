/*
 * Links the files of an earlier run to restart the model. A chain of open-file dialogs asks first
 * for the main restart file, then for dry-cell, temperature, sediment-bed hot-start, water-column,
 * diagenesis and user-kinetics files, each only when the model's settings call for it. A chosen
 * file that lies outside the work folder, or has a .out extension, is copied there under a fixed
 * name and, for most kinds, read into the model. After that, module flags are set so the run takes
 * its initial state from restart, the start time moves to the last time in the main file, and a
 * summary is shown. Cancelling any dialog returns at once and skips every later step.
 */
using EVRALIX.EE;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using System;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmLinkageRestart : frmBase
    {
        /// <summary>
        /// Each dialog stage repeats one pattern: pick a file, decide the target name in the work
        /// folder, replace any file already there, copy, then optionally read it. Only a failure in
        /// the main stage ends the handler. Failures in later stages set errorWhileLoading and let
        /// the chain go on.
        /// </summary>
        private void btnSetFiles_Click(object sender, EventArgs e)
        {
            string fileName;
            // Starts at the work folder. After each accepted dialog it becomes the folder of the
            // chosen file, so the next dialog opens where the user last looked.
            string path = m_model.WorkPath;

            string fileExtension;
            // Keeps the user's original path to the main restart file, not the copy. The
            // run-period update and the summary at the end both test and read this path.
            string openFileName = "";
            var restart = m_model.Restart;
            var restartOptions = m_model.JsonInputData.RunControl.RestartOptions;
            // Counts only files actually copied into the work folder. A file picked from inside
            // the work folder with a non-.out extension is used in place and is not counted.
            var nFilesLinked = 0;
            // Set when any stage after the main file throws. It switches the final summary to a
            // warning text and icon.
            var errorWhileLoading = false;

            // Unlike the later stages, an exception here shows the message and ends the handler,
            // because nothing after it makes sense without the main restart.
            try
            {
                //Load main restart Restart.inp (or restart.rst)
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.InitialDirectory = path;
                    openFileDialog.Title = "Load RESTART.INP File. Select Source File:";
                    openFileDialog.Filter = "Restart File RESTART | RESTART.rst; RESTART.inp; RESTART*.out| All Files(*.*) | *.*";
                    openFileDialog.FileName = "";
                    // Makes the dialog restore the process's current directory when it closes, so
                    // browsing does not change it for later relative paths.
                    openFileDialog.RestoreDirectory = true;
                    DialogResult result = openFileDialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // Set as soon as a main file is accepted, before it is read.
                        restartOptions.Read = true;

                        //set each constituent's restart read flag from its active state
                        for (int i = 1; i < 9; i++)
                        {
                            // Constituent slots 1 to 8 are visited. The control is dynamic, so its
                            // Restart and IsActive members are resolved at run time. A slot that
                            // returns null, or has no restart section, is skipped.
                            dynamic control = m_model.GetConstituentControl(i);
                            if (control != null && control.Restart != null)
                            {
                                // An active constituent gets input flag 1 and an inactive one gets
                                // 0. Later stages test these flags, for example the temperature
                                // InFlag.
                                control.Restart.InFlag = control.IsActive ? 1 : 0;
                            }
                        }

                        fileName = openFileDialog.FileName;
                        // fileName may be rewritten to the copy's target path below, while
                        // openFileName keeps the source path.
                        openFileName = openFileDialog.FileName;
                        var fileInfo = new FileInfo(openFileDialog.FileName);
                        fileExtension = fileInfo.Extension;
                        var directoryName = fileInfo.DirectoryName;

                        //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                        if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                        {
                            if (fileExtension.ToUpper() == ".OUT")
                            {
                                // Output files are stored under the input extension. RESTART.out
                                // becomes a .inp target, and .rst or .inp keep their own
                                // extension.
                                fileExtension = ".inp";
                            }
                            //save the file depending on the inp vs rst file type
                            if (fileName.ToUpper().IndexOf("RESTART") != -1)
                            {
                                // The match is on the full upper-cased path, so a folder whose
                                // name contains "restart" also selects this branch. Example:
                                // D:\old\RESTART.out becomes WorkPath\restart.inp.
                                fileName = m_model.WorkPath + "\\restart" + fileExtension;
                            }
                            else
                            {
                                // Any other name keeps its base name with the extension decided
                                // above. Example: D:\old\run5.out becomes WorkPath\run5.inp.
                                fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                            }

                            // File.Copy without the overwrite argument throws if the target
                            // exists, so any previous file of that name is removed first.
                            FileHelpers.DeleteFile(fileName);
                            File.Copy(openFileDialog.FileName, fileName);
                            // The copy, not the source, is parsed. A false result ends the handler
                            // with no flags changed and no summary shown.
                            if (!m_restart.ReadMainRestart(m_model, fileName)) return;

                            // When restarting the armor layer thickness and composition needs to be specified in the bed initial conditions.
                            if (m_model.IsSedimentOn && m_model.SedimentModule.SedOrg != null) m_model.SedimentModule.ControlData.SedOrg.Armoring.IAlStup = 0;

                            // Counted only after a successful read of the copy.
                            nFilesLinked += 1;
                        }
                        else if (!m_restart.ReadMainRestart(m_model, fileName)) return;

                        // Runs for both branches, so the next dialog opens in the main file's
                        // folder.
                        path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                    }
                    else return;
                }
            }
            catch (Exception ex)
            {
                // Covers dialog, copy and read errors of the main stage alike.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Read dry cell file here.
            if (Math.Abs(m_model.HydroModule.ControlData.WettingDrying.Option) > 10 && restartOptions.Version < 1000)
            {
                // Asked for only when the absolute wetting/drying option exceeds 10 and the
                // restart version is below 1000. For example, option -11 with version 900 asks,
                // while option 11 with version 1000 does not. This file is only copied and is
                // never parsed here.
                try
                {
                    //Load dry cell restart
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {
                        // path is now the main file's folder.
                        openFileDialog.InitialDirectory = path;
                        openFileDialog.Title = "Load RSTWD.INP File. Select Source File:";
                        openFileDialog.Filter = "Restart File RSTWD|RSTWD.rst;RSTWD.inp;RSTWD*.out|All Files (*.*)|*.*";
                        openFileDialog.FileName = "";
                        openFileDialog.RestoreDirectory = true;
                        DialogResult result = openFileDialog.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            fileName = openFileDialog.FileName;
                            var fileInfo = new FileInfo(openFileDialog.FileName);
                            fileExtension = fileInfo.Extension;
                            var directoryName = fileInfo.DirectoryName;

                            //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                            if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                            {
                                if (fileExtension.ToUpper() == ".OUT")
                                {
                                    fileExtension = ".inp";
                                }
                                //save the file depending on the inp vs rst file type
                                if (fileName.ToUpper().IndexOf("RSTWD") != -1)
                                {
                                    // Either spelling of the extension ends in WorkPath\RSTWD,
                                    // with .out mapped to .inp.
                                    fileName = m_model.WorkPath + "\\RSTWD" + fileExtension;
                                }
                                else
                                {
                                    fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                }

                                FileHelpers.DeleteFile(fileName);
                                File.Copy(openFileDialog.FileName, fileName);
                                // Counted only when a copy was made.
                                nFilesLinked += 1;
                            }

                            path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                        }
                        else return;
                    }
                }
                catch (Exception ex)
                {
                    // The main restart is already loaded, so the error is recorded and later
                    // stages still run.
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Switches the final summary to its warning form.
                    errorWhileLoading = true;
                }
            }

            // Requires temperature to be on, its restart input flag to be positive, and a restart
            // version below 720. Version 720 or later skips this file.
            if (m_model.IsTemperatureOn && m_model.TempModule.ControlData.Restart.InFlag > 0 && restartOptions.Version < 720)
            {
                try
                {
                    //Load temperature restart
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {
                        // Continues from the folder of the last accepted file.
                        openFileDialog.InitialDirectory = path;
                        openFileDialog.Title = "Load TEMP.RST File. Select Source File:";
                        openFileDialog.Filter = "Restart File TEMP.RST|TEMP.rst;TEMP.out|All Files (*.*)|*.*";
                        openFileDialog.FileName = "";
                        openFileDialog.RestoreDirectory = true;
                        DialogResult result = openFileDialog.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            fileName = openFileDialog.FileName;
                            var fileInfo = new FileInfo(openFileDialog.FileName);
                            fileExtension = fileInfo.Extension;
                            var directoryName = fileInfo.DirectoryName;

                            //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                            if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                            {
                                if (fileExtension.ToUpper() == ".OUT")
                                {
                                    fileExtension = ".inp";
                                }
                                //save the file depending on the inp vs rst file type
                                if (fileName.ToUpper().IndexOf("TEMP") != -1)
                                {
                                    // Any name containing TEMP anywhere in the path maps to
                                    // WorkPath\TEMP plus the extension.
                                    fileName = m_model.WorkPath + "\\TEMP" + fileExtension;
                                }
                                else
                                {
                                    fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                }

                                FileHelpers.DeleteFile(fileName);
                                File.Copy(openFileDialog.FileName, fileName);
                                nFilesLinked += 1;
                                // The temperature restart is read only after a copy. A file picked
                                // from the work folder with a non-.out extension is accepted but
                                // not read here.
                                m_restart.ReadTempRestart(m_model, fileName);
                            }

                            // Updated even when no copy was made.
                            path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                        }
                        else return;
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    errorWhileLoading = true;
                }
            }

            //For cohesive sediment and ZLJ sediment module
            if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                // The hot-start file is asked for only when cohesive or ZLJ sediment is enabled
                // and the bed defines at least one SEDFLUME core.
                if (m_model.SedimentBed.NSEDFLUME > 0)
                {
                    try
                    {
                        //Load surface hot
                        using (OpenFileDialog openFileDialog = new OpenFileDialog())
                        {
                            openFileDialog.InitialDirectory = path;
                            openFileDialog.Title = "Load SEDBED_HOT.OUT File. Select Source File:";
                            // The filter lists SEDBED_HOT with .out, .inp and numbered .out
                            // suffixes.
                            openFileDialog.Filter = "Restart File SEDBED_HOT|SEDBED_HOT.out; SEDBED_HOT.inp; SEDBED_HOT*.out|All Files (*.*)|*.*";
                            openFileDialog.FileName = "";
                            openFileDialog.RestoreDirectory = true;
                            DialogResult result = openFileDialog.ShowDialog();

                            if (result == DialogResult.OK)
                            {
                                fileName = openFileDialog.FileName;
                                var fileInfo = new FileInfo(openFileDialog.FileName);
                                fileExtension = fileInfo.Extension;
                                var directoryName = fileInfo.DirectoryName;

                                //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                                if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                                {
                                    if (fileExtension.ToUpper() == ".OUT")
                                    {
                                        // Unlike the other stages, a .out source here becomes a
                                        // .sdf target.
                                        fileExtension = ".sdf";
                                    }
                                    //save the file depending on the sdf vs rst file type
                                    if (fileName.ToUpper().IndexOf("SEDBED_HOT") != -1)
                                    {
                                        // Example: D:\old\SEDBED_HOT.out becomes
                                        // WorkPath\sedbed_hot.sdf.
                                        fileName = m_model.WorkPath + "\\sedbed_hot" + fileExtension;
                                    }
                                    else
                                    {
                                        fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                    }

                                    FileHelpers.DeleteFile(fileName);
                                    File.Copy(openFileDialog.FileName, fileName);
                                    // The hot-start switch is set only when a copy happened, so a
                                    // file used in place leaves IHTSTRT unchanged.
                                    m_model.SedimentModule.SedZLJ.IHTSTRT = 1;
                                    // Counts the copied bed file.
                                    nFilesLinked += 1;
                                }

                                path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                            }
                            else return;
                        }
                    }
                    catch (Exception ex)
                    {
                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        errorWhileLoading = true;
                    }
                }
            }

            // Version 1300 and above selects the branch that takes eutrophication state from the
            // main restart instead of from separate files.
            var isPostEfdc = restartOptions.Version >= 1300;

            // Both water-quality branches require the Restart radio button to be checked.
            // Otherwise no water-quality restart file is requested.
            if (m_model.IsWaterQualityOn && rdbRestart.Checked && isPostEfdc)
            {
                // This flag on m_restart is consulted right after the main read and decides
                // whether water-quality state can be rebuilt without more files.
                if (m_restart.EutrophicationLoaded)
                {
                    // Rebuild the water quality open boundary conditions from the loaded restart.
                    foreach (OpenBcGroup bcGroup in m_model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        // Each open boundary group's water-quality conditions are re-initialised
                        // from the model after the load.
                        WqBoundaryMethods.Initialize_WQBC_Open(m_model, bcGroup);
                    }

                    if (m_model.WQModule.IWQBEN == 1)
                    {
                        // With benthic diagenesis on, the sediment-diagenesis IC option is set to
                        // 2. This is the same value the older branch sets when a WQSDRST file is
                        // picked.
                        m_model.WQModule.SubModules.SD.iICI = 2;
                    }
                }
                else
                {
                    // The warning leaves water-quality state untouched and does not set
                    // errorWhileLoading, so the summary can still report success.
                    DialogService.Show(
                        "The selected restart file holds no eutrophication data: the run that wrote it did not have Eutrophication " +
                        "selected for restart output.\n\nThe water quality initial conditions were left unchanged.",
                        "Restart", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (m_model.IsWaterQualityOn && rdbRestart.Checked)
            {
                // Label added to the dialog titles below. A positive version, for example 1200,
                // shows that number. Zero or a negative version is described as legacy.
                var versionSuffix = restartOptions.Version > 0
                    ? $" (restart file version {restartOptions.Version}, written before EFDC+ 13)"
                    : " (legacy restart file)";

                //Load water quality restart
                try
                {
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.InitialDirectory = path;
                        openFileDialog.Title = "Load WQ_WCRST.OUT File" + versionSuffix + ". Select Source File:";
                        // Accepts both the WQ_WCRST and WQWCRST spellings, each with rst, inp or
                        // numbered .out files.
                        openFileDialog.Filter = "Restart File WQ_WCRST|WQ_WCRST.rst;WQ_WCRST.inp;WQ_WCRST*.out;WQWCRST.rst;WQWCRST.inp;WQWCRST*.out|All Files (*.*)|*.*";
                        openFileDialog.FileName = "";
                        openFileDialog.RestoreDirectory = true;
                        DialogResult result = openFileDialog.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            fileName = openFileDialog.FileName;
                            var fileInfo = new FileInfo(openFileDialog.FileName);
                            fileExtension = fileInfo.Extension;
                            var directoryName = fileInfo.DirectoryName;

                            //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                            if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                            {
                                if (fileExtension.ToUpper() == ".OUT")
                                {
                                    fileExtension = ".inp";
                                }
                                //save the file depending on the sdf vs rst file type
                                if (fileName.ToUpper().IndexOf("WQWCRST") != -1 || fileName.ToUpper().IndexOf("WQ_WCRST") != -1)
                                {
                                    // Either spelling is normalised to WQ_WCRST and gives IC
                                    // option 2. Any other name keeps its own base name and gives
                                    // option 1.
                                    fileName = m_model.WorkPath + "\\WQ_WCRST" + fileExtension;
                                    m_model.WQModule.IWQICI = 2;
                                }
                                else
                                {
                                    fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                    // Another name means the file is treated as initial conditions
                                    // rather than a restart.
                                    m_model.WQModule.IWQICI = 1;
                                }

                                // Replaces a previous file of the same target name before copying.
                                FileHelpers.DeleteFile(fileName);
                                File.Copy(openFileDialog.FileName, fileName);
                                // Only the work folder is passed, not fileName. The reader is
                                // called after the copy and after IWQICI has been chosen.
                                m_model.WQModule.Read_WQ_InitialConditions(m_model.WorkPath);
                                // Boundary conditions are rebuilt after the new initial conditions
                                // are read.
                                foreach (OpenBcGroup bcGroup in m_model.BoundaryConditionRepository.BcGroupLevel)
                                {
                                    if (m_model.IsWaterQualityOn) WqBoundaryMethods.Initialize_WQBC_Open(m_model, bcGroup);
                                }
                                // The read and boundary updates above run only when a copy was
                                // made.
                                nFilesLinked += 1;
                            }
                            path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                        }
                        else return;
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    errorWhileLoading = true;
                }

                //For diagenesis
                if (m_model.IsWaterQualityOn && m_model.WQModule.IWQBEN == 1 && rdbRestart.Checked)
                {
                    // Asked for only when benthic diagenesis is on (IWQBEN equals 1).
                    try
                    {
                        //Load diagenesis restart
                        using (OpenFileDialog openFileDialog = new OpenFileDialog())
                        {
                            openFileDialog.InitialDirectory = path;
                            // The title carries the same version label as the water-column stage.
                            openFileDialog.Title = "Load WQSDRST.OUT File" + versionSuffix + ". Select Source File:";
                            openFileDialog.Filter = "Restart File WQSDRST|WQSDRST.rst;WQSDRST.inp;WQSDRST*.out|All Files (*.*)|*.*";
                            openFileDialog.FileName = "";
                            openFileDialog.RestoreDirectory = true;
                            DialogResult result = openFileDialog.ShowDialog();

                            if (result == DialogResult.OK)
                            {
                                fileName = openFileDialog.FileName;
                                var fileInfo = new FileInfo(openFileDialog.FileName);
                                fileExtension = fileInfo.Extension;
                                var directoryName = fileInfo.DirectoryName;

                                // Checked on the full lower-cased path before the copy decision,
                                // so iICI is set even for a file used in place. A name with
                                // neither "wqsdrst" nor "wqsdici" leaves iICI as it was.
                                if (fileName.ToLower().IndexOf("wqsdrst") != -1)
                                {
                                    m_model.WQModule.SubModules.SD.iICI = 2;
                                }
                                else if (fileName.ToLower().IndexOf("wqsdici") != -1)
                                {
                                    // A diagenesis initial-conditions file gets option 1.
                                    m_model.WQModule.SubModules.SD.iICI = 1;
                                }

                                //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                                if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                                {
                                    if (fileExtension.ToUpper() == ".OUT")
                                    {
                                        fileExtension = ".inp";
                                    }
                                    //save the file depending on the sdf vs rst file type
                                    if (fileName.ToUpper().IndexOf("WQSDRST") != -1)
                                    {
                                        // Only WQSDRST names are renamed. A wqsdici file keeps its
                                        // base name in the work folder.
                                        fileName = m_model.WorkPath + "\\WQSDRST" + fileExtension;
                                    }
                                    else
                                    {
                                        fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                    }

                                    FileHelpers.DeleteFile(fileName);
                                    File.Copy(openFileDialog.FileName, fileName);
                                    // Reads the copy with the iICI chosen from the file name.
                                    m_model.WQModule.SubModules.SD.Read_WQ_DiagenICI(fileName, m_model.WQModule.SubModules.SD.iICI);
                                    nFilesLinked += 1;
                                }

                                path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                            }
                            else return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Diagenesis errors are flagged without stopping the user-kinetics stage.
                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        errorWhileLoading = true;
                    }
                }

                // The user kinetics file is asked for only when ISRPEM is positive.
                if (m_model.IsWaterQualityOn && m_model.WQModule.ISRPEM > 0 && rdbRestart.Checked)
                {
                    try
                    {
                        //Load user water column kinetics restart
                        using (OpenFileDialog openFileDialog = new OpenFileDialog())
                        {
                            openFileDialog.InitialDirectory = path;
                            openFileDialog.Title = "Load WQRPEMRST.OUT File" + versionSuffix + ". Select Source File:";
                            openFileDialog.Filter = "Restart File WQRPEMRST|WQRPEMRST.rst;WQRPEMRST.inp;WQRPEMRST*.out|All Files (*.*)|*.*";
                            openFileDialog.FileName = "";
                            openFileDialog.RestoreDirectory = true;
                            DialogResult result = openFileDialog.ShowDialog();

                            if (result == DialogResult.OK)
                            {
                                fileName = openFileDialog.FileName;
                                var fileInfo = new FileInfo(openFileDialog.FileName);
                                fileExtension = fileInfo.Extension;
                                var directoryName = fileInfo.DirectoryName;

                                //Check if file is from a file dialog window or file with the .out extension. Then save the file to the work folder.
                                if ((directoryName?.ToUpper() != m_model.WorkPath.ToUpper() || fileExtension.ToUpper() == ".OUT"))
                                {
                                    if (fileExtension.ToUpper() == ".OUT")
                                    {
                                        fileExtension = ".inp";
                                    }
                                    //save the file depending on the sdf vs rst file type
                                    if (fileName.ToLower().IndexOf("wqrpemrst") != -1)
                                    {
                                        // A wqrpemrst name gives INITRPEM 2 and wqrpemsic gives 1.
                                        // Any other name keeps its base name and leaves INITRPEM
                                        // unchanged.
                                        fileName = m_model.WorkPath + "\\wqrpemrst" + fileExtension;
                                        m_model.WQModule.SubModules.RPEM.INITRPEM = 2;
                                    }
                                    else if (fileName.ToLower().IndexOf("wqrpemsic") != -1)
                                    {
                                        fileName = m_model.WorkPath + "\\wqrpemsic" + fileExtension;
                                        // Normalised to WorkPath\wqrpemsic plus the extension.
                                        m_model.WQModule.SubModules.RPEM.INITRPEM = 1;
                                    }
                                    else
                                    {
                                        // INITRPEM keeps its previous value for this name.
                                        fileName = m_model.WorkPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name) + fileExtension;
                                    }

                                    FileHelpers.DeleteFile(fileName);
                                    File.Copy(openFileDialog.FileName, fileName);
                                    // Reads the copy using the INITRPEM value chosen above.
                                    InputWQRPEM.ReadFromICFile(m_model, m_model.WQModule.SubModules.RPEM, m_model.WorkPath, fileName, m_model.WQModule.SubModules.RPEM.INITRPEM);
                                    nFilesLinked += 1;
                                }

                                // The last dialog in the chain. The steps below run without user
                                // input.
                                path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                            }
                            else return;
                        }
                    }
                    catch (Exception ex)
                    {
                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        errorWhileLoading = true;
                    }
                }
            }

            // Runs only after the dialog chain completes. A salinity restart needs transport, so a
            // transport option below 1 is raised to 1 while higher values are kept.
            if (m_model.IsSalinityOn && m_model.SaltModule.ControlData.Restart.InFlag > 0 && m_model.SaltModule.ControlData.TransportOption < 1)
            {
                m_model.SaltModule.ControlData.TransportOption = 1;
            }

            // The same rule applied to temperature.
            if (m_model.IsTemperatureOn && m_model.TempModule.ControlData.Restart.InFlag > 0 && m_model.TempModule.ControlData.TransportOption < 1)
            {
                m_model.TempModule.ControlData.TransportOption = 1;
            }

            if (m_model.TracerModule.Enabled && m_model.TracerModule.ControlData.Restart.InFlag > 0)
            {
                // Unlike salinity and temperature, the tracer option is set to 1 whatever its
                // current value.
                m_model.TracerModule.ControlData.TransportOption = 1;
            }

            // With a chemical-fate restart, the class IC flags are cleared so the classes do not
            // take initial values from their own inputs.
            if (m_model.ChemFate.Enabled && m_model.ChemFate.ControlData.Restart.InFlag > 0)
            {
                // Have to turn off water and bed ic flags
                for (int i = 1; i < m_model.ChemFate.ClassCount; i++)
                {
                    // The loop runs from index 1 to ClassCount-1. With ClassCount 3, classes 1 and
                    // 2 are cleared and index 0 is left as it was.
                    m_model.ChemFate.Classes[i].InitialConditionsBed.Icflag = 0;
                    m_model.ChemFate.Classes[i].InitialConditionsWater.Icflag = 0;
                }
            }

            // Sets the IC flag for Cohesive/noncohesive module so it reads from restart.
            if ((m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled) && m_model.SedimentModule.ControlData.Restart.InFlag > 0 ||
                (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && m_model.SedimentModule.ControlData.Restart.InFlag > 0))
            {
                // Reached when any of ZLJ, cohesive or non-cohesive sediment is enabled and the
                // sediment restart flag is positive. The class IC flag becomes 3 and the bed input
                // units become 1.
                m_model.SedimentModule.ClassesIcFlag = 3;
                m_model.SedimentModule.ControlData.BedInputUnits = 1;
            }

            //WC kinetics only
            if (m_model.IsWaterQualityOn && m_model.WQModule.IWQICI < 1)
            {
                // If no water-column file set an IC option, as in the post-1300 branch or when the
                // stage failed, the option below 1 is raised to 2.
                m_model.WQModule.IWQICI = 2;
            }

            // Update the run period so the run starts at the last time written to the main restart file.
            var timing = m_model.JsonInputData.RunControl.Timing;

            // Tests the source path chosen in the first dialog, which is only reached after the
            // main read succeeded.
            if (File.Exists(openFileName))
            {
                var endTime = timing.EndTime;
                // The last time is read from the original source file, not from the copy in the
                // work folder.
                var lastRestartTime = restart.GetLastDate(openFileName);

                // The value is treated as days. For example, last 10.5 with TimeConversion 86400
                // gives StartTime 10.5, and with TimeConversion 3600 it gives 252.
                timing.StartTime = lastRestartTime * 86400 / timing.TimeConversion;
                // For example, EndTime 12, last 10.5 and RefTimePeriod 86400 give round(1.5) = 2
                // periods. EndTime 10.5 with last 10 gives round(0.5) = 0 under banker's rounding,
                // which Math.Max lifts to 1.
                timing.NumberRefPeriods = Math.Max(1, (int)Math.Round((endTime - lastRestartTime) * 86400 / timing.RefTimePeriod));
                // Shows the new start time in the form's own units.
                txtRestartFileDate.Text = timing.StartTime.ToString();
            }

            // The summary is shown only when the chain ran to the end.
            if (File.Exists(openFileName))
            {
                // Errors come only from the optional stages, since a main-stage error has already
                // returned.
                var summary = errorWhileLoading
                    ? "The restart file was loaded, but one or more of the other restart files failed to load (see the previous " +
                      "error messages). The initial conditions from those files were left unchanged."
                    : "Successfully loaded the restart file and updated the initial conditions.";

                // Dates are read from timing after StartTime and NumberRefPeriods were updated.
                summary += $"\n\nStart time: {timing.DateBegin.ToString(StringConstants.FormatDateTime)}" +
                           $"\nEnd time: {timing.DateEnd.ToString(StringConstants.FormatDateTime)}";

                if (nFilesLinked > 0)
                {
                    // Example: 1 gives "1 restart file was copied" and 3 gives "3 restart files
                    // were copied". Nothing is added when no copy was made.
                    summary += $"\n\n{nFilesLinked} restart {(nFilesLinked == 1 ? "file was" : "files were")} copied to the project folder.";
                }

                // The icon follows errorWhileLoading, so water-quality warnings shown earlier do
                // not change it.
                DialogService.Show(summary, "Restart", MessageBoxButtons.OK,
                    errorWhileLoading ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            }
        }
    }
}
