/*
 * Supplies the read and write steps shared by view-layout serializers: form and layer-panel
 * placement, view settings, time frames and time format, each working through the host interface.
 * Subclasses decide the order of these steps and supply viewer-bounds handling, the error prefix,
 * and the withdrawal/return binding rule. Time frames are stored as numbered subsections, starting
 * at 1, under the caller's section. On load the existing frames are discarded and rebuilt from
 * those subsections. Each frame is bound to its data source, either a boundary-condition group
 * with its series or a wind or atmospheric series, and all frames are then updated to the current
 * time.
 */
using System;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using BoundaryType = EVRALIX.EFDC.BoundaryConditions.BoundaryType;

namespace EVRALIX.EE
{
    /// <summary>
    /// Shared INI (de)serialization of one "view layout" control block.
    /// </summary>
    /// <typeparam name="THost">
    /// Any form implementing <see cref="IViewLayoutHost"/>.
    /// </typeparam>
    public abstract class ViewLayoutSerializer<THost> where THost : IViewLayoutHost
    {
        /// <summary>Owning view host.</summary>
        protected readonly THost Host;

        /// <summary>Writes graphics bounds under <c>section</c>.</summary>
        protected abstract void WriteViewerBounds(StreamWriter fo, string section);

        /// <summary>Reads graphics bounds under <c>section</c>.</summary>
        protected abstract void ReadViewerBounds(IniFile fi, string section);

        /// <summary>
        /// Rejects a null host; every helper reads from and writes to this one host.
        /// </summary>
        protected ViewLayoutSerializer(THost host)
        {
            Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        // ------------------------------------------------------------- write

        protected void WriteFormCtl(StreamWriter fo)
        {
            IniWriter.WriteControl(fo, "Form", Host.Window);
            // Stored as an integer; ReadFormCtl casts it back, defaulting to 0 (Normal) when the
            // key is missing.
            fo.WriteLine("Form.WindowState={0}", (int)Host.Window.WindowState);
            IniWriter.WriteControl(fo, "LayerControl", Host.LayerControl);
        }

        protected void WriteLayerPanelState(StreamWriter fo)
        {
            IniWriter.WriteControl(fo, "Layers", Host.LayerControl);
            fo.WriteLine("Layers.Count={0}", Host.Layers.Count);
        }

        protected void WriteViewBlock(StreamWriter fo, string section)
        {
            // With no viewer, neither view settings nor bounds are written, so reading falls back
            // to whatever defaults those readers use.
            if (Host.Viewer != null)
            {
                Host.ViewSettings.WriteIni(fo, Host.Viewer);
                WriteViewerBounds(fo, section);
            }
        }

        protected void WriteLayerList(StreamWriter fo, string section)
        {
            Host.LayerControl.Layers.WriteIniFile(fo, section);
        }

        protected void WriteTimeFrames(StreamWriter fo, string section)
        {
            for (int i = 0; i < Host.TimeFrames.Count; i++)
            {
                // Subsections are 1-based, so the third frame under "Main" is written as
                // "Main.TimeFrame_3", matching LoadIniTimeFrame.
                Host.TimeFrames[i].WriteIniFile(fo, section + string.Format(".TimeFrame_{0}", i + 1));
                // The frame's placement follows its own entries; LoadIniTimeFrame reads it back
                // under key "CTL" in that frame's subsection.
                IniWriter.WriteControl(fo, "", Host.TimeFrames[i]);
            }
        }

        protected void WriteTimeFormat(StreamWriter fo, string section)
        {
            Host.TimeControl.TimeArray.WriteIniFile(fo, string.Format("{0}.TimeFormat", section));
        }

        // -------------------------------------------------------------- read

        protected void ReadFormCtl(IniFile fi, string section, bool isLocation, bool isShow)
        {
            fi.ReadControl(Host.Window, section, "Form.CTL", isLocation, isShow);
            Host.Window.WindowState = (FormWindowState)fi.ReadInteger(section, "Form.WindowState", 0);
        }

        protected void ReadLayerControlCtl(IniFile fi, string section)
        {
            fi.ReadControl(Host.LayerControl, section, "LayerControl.CTL", true, true);
        }

        protected void ReadTimeFormat(IniFile fi, string section)
        {
            Host.TimeControl.TimeArray.ReadIniFile(fi, string.Format("{0}.TimeFormat", section), "");
        }

        /// <summary>
        /// Whether <see cref="BindFrameSource"/> attaches a <see cref="WithdrawalReturnBcGroup"/>
        /// that has no valid series.
        /// </summary>
        protected virtual bool BindWrGroupWithoutSeries
        {
            // When true, a matching withdrawal/return group with no valid series is still
            // attached, with null data.
            get { return true; }
        }

        /// <summary>Prefix for <see cref="IODiagnostic.SetText"/> on timeframe load failure.</summary>
        protected virtual string TimeFrameLoadErrorPrefix
        {
            get { return "Loading Timming Frame... "; }
        }

        /// <summary>
        /// Loads every persisted <see cref="TimeFrame"/> from a section, restoring its source
        /// group, data series, and source type.
        /// </summary>
        protected void LoadIniTimeFrame(IniFile fi, string Section)
        {
            try
            {
                // A missing or zero count returns at once, so the frames already on the view are
                // kept rather than cleared.
                int frameCount = fi.ReadInteger(Section, "TimeFrameCount", 0);
                if (frameCount == 0)
                {
                    return;
                }
                // Old frames come off the view surface and out of the list before rebuilding, so
                // reloading does not stack duplicates.
                foreach (TimeFrame t in Host.TimeFrames)
                {
                    Host.ViewSurface.Controls.Remove(t);
                }
                Host.TimeFrames.Clear();

                EFDC.Model model = Host.Model;
                for (int i = 0; i < frameCount; i++)
                {
                    // Each frame starts empty and takes all of its state, including Type, SourceID
                    // and SourceType, from its own subsection.
                    TimeFrame timeFrame = new TimeFrame(model, 0f);
                    string subsection = string.Format("TimeFrame_{0}", i + 1);
                    string sect = Section + "." + subsection;
                    timeFrame.ReadIniFile(fi, sect, "");

                    // A SourceID of -1 means no source; such a frame keeps only its own settings
                    // and placement.
                    if (timeFrame.SourceID != -1)
                    {
                        switch (timeFrame.Type)
                        {
                            case FrameType.OpenBCTS:
                            case FrameType.TimeSeries:
                                BindFrameSource(timeFrame, model);
                                break;

                            case FrameType.Wind:
                                {
                                    // Wind and atmospheric series are indexed directly by
                                    // SourceID, whereas boundary groups are found by matching
                                    // their Index.
                                    WindDataSeries wser = model.WindModule.WSER[timeFrame.SourceID];
                                    timeFrame.Source = wser;
                                    if (string.IsNullOrEmpty(timeFrame.ID))
                                    {
                                        timeFrame.ID = wser.Name;
                                    }
                                    timeFrame.AssignData(wser);
                                }
                                break;

                            case FrameType.ATM:
                                {
                                    AtmosphericDataSeries aser = model.AtmModule.ASER[timeFrame.SourceID];
                                    timeFrame.Source = aser;
                                    if (string.IsNullOrEmpty(timeFrame.ID))
                                    {
                                        timeFrame.ID = aser.Name;
                                    }
                                    // For atmospheric frames, SourceType is also copied into ATM
                                    // before data is assigned.
                                    timeFrame.ATM = timeFrame.SourceType;
                                    timeFrame.AssignData(aser);
                                }
                                break;
                        }
                    }

                    fi.ReadControl(timeFrame, sect, "CTL", true, true);
                    // Brought to front so the frame draws above the other controls on the view
                    // surface.
                    timeFrame.BringToFront();
                    Host.TimeFrames.Add(timeFrame);
                }

                // Once every frame is loaded, the current time is taken from the time control
                // relative to the model's base date, and all frames are updated to it at once.
                double timeValue = Host.TimeControl.GetTime(model.JsonInputData.RunControl.Timing.BaseDate);
                Host.UpdateTimeFrames(true, timeValue);
            }
            catch (Exception ex)
            {
                // Any exception stops the loop. Frames added before it stay, the frame being built
                // is dropped, and the final time update is skipped; only the prefixed message is
                // reported.
                IODiagnostic.Instance.SetText(TimeFrameLoadErrorPrefix + ex.Message, true);
            }
        }

        /// <summary>
        /// Maps the frame's Type and SourceType to a boundary kind, then scans that kind's group
        /// list for the first group whose Index equals SourceID. Each case returns after its scan;
        /// if nothing matches, or the kind is not handled, Source and data stay unset.
        /// </summary>
        private void BindFrameSource(TimeFrame timeFrame, EFDC.Model model)
        {
            BoundaryType boundaryType = TimeFrame.ResolveSourceBoundaryType(timeFrame.Type, timeFrame.SourceType);

            switch (boundaryType)
            {
                case BoundaryType.OpenBoundary:
                    foreach (OpenBcGroup openbcgroup in model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        if (openbcgroup.Index != timeFrame.SourceID)
                        {
                            continue;
                        }
                        timeFrame.Source = openbcgroup;
                        if (string.IsNullOrEmpty(timeFrame.ID))
                        {
                            timeFrame.ID = openbcgroup.Name;
                        }
                        // PrimaryId is 1-based: PrimaryId 3 selects PSER[2] and is used only when
                        // 2 is below NumberOfTimeSeries. A value of 0 or below, or one out of
                        // range, falls through to null data.
                        if (openbcgroup.PrimaryId > 0 && openbcgroup.PrimaryId - 1 < (int)model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries)
                        {
                            timeFrame.AssignData(model.PSER[openbcgroup.PrimaryId - 1]);
                            break;
                        }
                        // Source and ID are still set even though the group has no usable series.
                        timeFrame.AssignData(null);
                        break;
                    }
                    return;

                case BoundaryType.PointSource:
                    foreach (PointSourceBcGroup pointSourceBcGroup in model.BoundaryConditionRepository.BcGroupPointSource)
                    {
                        if (pointSourceBcGroup.Index != timeFrame.SourceID)
                        {
                            continue;
                        }
                        timeFrame.Source = pointSourceBcGroup;
                        if (string.IsNullOrEmpty(timeFrame.ID))
                        {
                            timeFrame.ID = pointSourceBcGroup.Name;
                        }
                        if (pointSourceBcGroup.PrimaryId > 0 && pointSourceBcGroup.PrimaryId - 1 < (int)model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries)
                        {
                            timeFrame.AssignData(model.QSER[pointSourceBcGroup.PrimaryId - 1]);
                            break;
                        }
                        timeFrame.AssignData(null);
                        break;
                    }
                    return;

                case BoundaryType.WithdrawalReturn:
                    foreach (WithdrawalReturnBcGroup withdrawalReturnBcGroup in model.BoundaryConditionRepository.BcGroupWR)
                    {
                        if (withdrawalReturnBcGroup.Index != timeFrame.SourceID)
                        {
                            continue;
                        }
                        // Computed before binding so the subclass rule can reject the group before
                        // any frame field changes.
                        bool hasSeriesRef = withdrawalReturnBcGroup.PrimaryId > 0
                            && withdrawalReturnBcGroup.PrimaryId - 1 < (int)model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries;
                        // Continue, not break: a later group with the same Index can still bind.
                        if (!hasSeriesRef && !BindWrGroupWithoutSeries)
                        {
                            continue;
                        }
                        timeFrame.Source = withdrawalReturnBcGroup;
                        if (string.IsNullOrEmpty(timeFrame.ID))
                        {
                            timeFrame.ID = withdrawalReturnBcGroup.Name;
                        }
                        if (hasSeriesRef)
                        {
                            timeFrame.AssignData(model.QWRSR[withdrawalReturnBcGroup.PrimaryId - 1]);
                            break;
                        }
                        timeFrame.AssignData(null);
                        break;
                    }
                    return;

                case BoundaryType.Structure:
                    foreach (StructureBcGroup structureBcGroup in model.BoundaryConditionRepository.BcGroupStruct)
                    {
                        if (structureBcGroup.Index != timeFrame.SourceID)
                        {
                            continue;
                        }
                        timeFrame.Source = structureBcGroup;
                        if (string.IsNullOrEmpty(timeFrame.ID))
                        {
                            timeFrame.ID = structureBcGroup.Name;
                        }
                        // Structures are range-checked against the loaded FLOWTABLE count, not a
                        // count stored in the input data.
                        if (structureBcGroup.PrimaryId > 0 && structureBcGroup.PrimaryId - 1 < model.FLOWTABLE.Count)
                        {
                            timeFrame.AssignData(model.FLOWTABLE[structureBcGroup.PrimaryId - 1]);
                            break;
                        }
                        timeFrame.AssignData(null);
                        break;
                    }
                    return;

                case BoundaryType.JetPlume:
                    foreach (JetPlumeBcGroup jetPlumeBcGroup in model.BoundaryConditionRepository.BcGroupJet)
                    {
                        if (jetPlumeBcGroup.Index != timeFrame.SourceID)
                        {
                            continue;
                        }
                        timeFrame.Source = jetPlumeBcGroup;
                        if (string.IsNullOrEmpty(timeFrame.ID))
                        {
                            timeFrame.ID = jetPlumeBcGroup.Name;
                        }
                        // Tries QWRSR first, then QSER. For example, PrimaryId 4 with QWRSR.Count
                        // 2 and QSER.Count 5 fails the first check (3 is not below 2) and assigns
                        // QSER[3].
                        if (jetPlumeBcGroup.PrimaryId > 0)
                        {
                            if (jetPlumeBcGroup.PrimaryId != -1 && jetPlumeBcGroup.PrimaryId - 1 < model.QWRSR.Count && model.QWRSR.Count > 0)
                            {
                                timeFrame.AssignData(model.QWRSR[jetPlumeBcGroup.PrimaryId - 1]);
                                break;
                            }
                            if (jetPlumeBcGroup.PrimaryId != -1 && jetPlumeBcGroup.PrimaryId - 1 < model.QSER.Count && model.QSER.Count > 0)
                            {
                                timeFrame.AssignData(model.QSER[jetPlumeBcGroup.PrimaryId - 1]);
                            }
                            // When neither list covers the index, the loop exits without calling
                            // AssignData at all. This differs from the null assignment made when
                            // PrimaryId is not positive.
                            break;
                        }
                        timeFrame.AssignData(null);
                        break;
                    }
                    return;
            }
        }
    }
}
