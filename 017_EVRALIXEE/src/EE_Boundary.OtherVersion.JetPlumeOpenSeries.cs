/*
 * Builds chart series that preview a boundary-condition group, choosing the plot by the group's
 * boundary type. The public GetBC_Series sends jetting groups to a flow-versus-time plot, open
 * boundaries to a sampled water-surface stage curve, and hydraulic structures to either recorded
 * output flow or a head/flow rating curve. Flow and withdrawal groups go to other methods of this
 * class. The jetting and open-boundary plots then add water-column constituents on a second axis
 * through LoadPlt_CSeries. Each builder returns false when timing is bad, and otherwise returns
 * its plotted time window through T1 and T2.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {


        /// <summary>Generate a JP Series.</summary> 
        private static bool  
                GetBC_JPSeries(EVRALIX.EFDC.Model   model   ,
                               EFDCChart        chart   ,
                               EFDC.BoundaryConditions.BoundaryGroup group   , 
                               ref double       T1      , 
                               ref double       T2      )
        {
            // TL and TH start as opposite extremes so that the first Math.Min and Math.Max calls
            // below take the series' own times.
            double TL                 = double.MaxValue;
            double TH                 = double.MinValue;
            double duration           =    0;
            string msg                =   "";
            bool   isPlotFlow         = false;
            float  f                  = 0f;
            float  append1            = 0f;
            double[][] discharge2d    = null;
            double q_discharge_total  = 0.0;
            bool[] isVectorActive     = new bool[model.Grid.KC];


            int NQSERJP = 0, NQSERJP_prv = 0;
            int maxRowCnt = 0, maxRowIndex = 0, I = 0, cellIndex = 0;

            // Run length in days: NTC steps times TREF seconds, divided by 86400. For example, NTC
            // = 10 and TREF = 86400 gives 10 days.
            duration = model.Timing.NTC * model.Timing.TREF / 86400.0;
            // Runs shorter than 0.1 day (2.4 hours) pin the window to the model's own span. Longer
            // runs keep the sentinels so that the series times set the window.
            if (duration < 0.1) { TL = model.Timing.TBEGIN; TH = model.Timing.TBEGIN + duration; }
            else { TL = double.MaxValue; TH = double.MinValue; }



            //---DataSeries
            BoundaryConditions.FlowDataSeries dsQser = null;
            // PrimaryId is 1-based, and 0 means no group-level series. In that case dsQser stays
            // null and the title falls back to the group name.
            if (group.PrimaryId > 0) dsQser = model.QSER[group.PrimaryId - 1];

            string plotName = (dsQser == null) ? group.Name : dsQser.Name;


            EFDCSeries SQ = new EFDCSeries(chart);
            SQ.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

            string q_label = EVRALIX.Common.Utilities.GetDescription<Parameters>(Parameters.QJP);
            var q_params = model.GetParameter(Parameters.QJP);
            // Axis units come from the model's QJP parameter when it exists. Otherwise they
            // default to cubic metres and cubic feet per second.
            Units[] unitsQ = (q_params != null) ? q_params.Units : (new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() });

            SQ.YAxis = new ChartAxis(chart, DockStyle.Left, true, q_label, unitsQ);
            SQ.YQuantity = q_params;
            SQ.Title = string.Format("Flow, {0}", plotName);



            //---DataSeries
            
            foreach (BoundaryConditions.BcJetPlumeCell jetCell in group.Cells)
            {
                // Converts the cell's 1-based series index to 0-based. A cell with 0 becomes -1
                // and is ignored by the range check.
                NQSERJP = jetCell.NQSERJP-1;
                if (NQSERJP >= 0 && NQSERJP <= model.NQSER)
                {
                    if (model.QSER[NQSERJP].RowCnt >= 2)
                    {
                        I += ((NQSERJP != NQSERJP_prv) ? 1 : 0);
                    }
                    // Remembers the cell whose series has the most rows. Its position is reused
                    // later to pick the flow series and the withdrawal-return series.
                    if (maxRowCnt < model.QSER[NQSERJP].RowCnt)
                    {
                        maxRowCnt = model.QSER[NQSERJP].RowCnt;
                        maxRowIndex = cellIndex;
                    }
                    NQSERJP_prv = NQSERJP;                   
                    // The first and last Times entries are taken as the series extent, so Times is
                    // expected to be in ascending order.
                    TL = System.Math.Min(TL, model.QSER[NQSERJP].Times[0]);
                    TH = System.Math.Max(TH, model.QSER[NQSERJP].Times[model.QSER[NQSERJP].Times.Length - 1]);

                    if (I == 0)
                    {
                        // With no counted series change, a positive constant flow QQJP still makes
                        // this a single-series plot.
                        I = jetCell.QQJP > 0 ? 1 : 0;
                    }
                    
                }                
                
                cellIndex++;
            }
            


            if (group.Cells.Count > 0)
            {
                GetTimeRange_CSeries(model, group, ref TL, ref TH);
            }

            // A non-empty msg or a NaN bound aborts the plot with false. T1 and T2 are then left
            // unchanged.
            EE_General.CheckTimeModel(model, ref TL, ref TH, ref msg);

            if (msg != "" || double.IsNaN(TL) || double.IsNaN(TH))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
                return false;
            }
            

            // A group with no varying series and no constant flow is still drawn as a single
            // series.
            if (I == 0) I = 1;

            // Single-series branch: flow is the total constant QQJP plus each cell's layer values
            // from one series, scaled by RQSMUL.
            if (I == 1)                  // one series; on the left
            {
                foreach (BoundaryConditions.BcJetPlumeCell jetCell in group.Cells)
                {
                    q_discharge_total += jetCell.QQJP;
                    // isPlotFlow becomes true as soon as the running constant total is positive,
                    // and later code never sets it back to false.
                    isPlotFlow = (q_discharge_total > 0);

                    EFDC.Cell cell = model.Grid.Cell(jetCell.IQJP, jetCell.JQJP);

                    // Under GVC, only layers from the cell's KL - 1 upward are marked. Otherwise
                    // all KC layers are marked. These flags later limit which layers the
                    // constituent plot uses.
                    for (int k = (model.IsEFDC_GVC) ? cell.KL - 1 : 0; k < model.Grid.KC; k++)
                    {
                        isVectorActive[k] = true;
                    }
                }
                // If the longest-series cell has no series, a flat line at the constant total is
                // drawn over TBEGIN to TEND. This also replaces TL and TH.
                NQSERJP = (group.Cells[maxRowIndex] as BoundaryConditions.BcJetPlumeCell).NQSERJP - 1;
                if (NQSERJP < 0)
                {
                    TL = model.Timing.TBEGIN;
                    TH = model.Timing.TEND;

                    SQ.Add(TL, q_discharge_total);
                    SQ.Add(TH, q_discharge_total);
                }
                else
                {
                    // The group's primary series takes precedence. The longest cell series is used
                    // only when the group has none.
                    if (dsQser == null) dsQser = model.QSER[NQSERJP];
                    if (dsQser != null)
                    {

                        for (I = 0; I < dsQser.Times.Length; I++)
                        {
                            // Short runs keep only the samples inside [TL, TH]. Longer runs keep
                            // every sample.
                            if (((duration < 0.1) && (dsQser.Times[I] >= TL) && (dsQser.Times[I] <= TH)) 
                                || duration >= 0.1)
                            {
                                // Each time sample restarts from the constant total. For example,
                                // a total of 2.0, RQSMUL of 0.5 and two layers holding 1 and 3
                                // give 2 + 0.5 + 1.5 = 4.0 for one cell.
                                f = (float)q_discharge_total;

                                foreach (BoundaryConditions.BcJetPlumeCell jetCell in group.Cells)
                                {
                                    EFDC.Cell cell = model.Grid.Cell(jetCell.IQJP, jetCell.JQJP);

                                    append1 = (float)EFDC.BoundaryLayer.RQSMUL(group, cell);

                                    for (int k = (model.IsEFDC_GVC) ? cell.KL - 1 : 0; k < model.Grid.KC; k++)
                                    {
                                        f += append1 * dsQser.Values[I, k];

                                        // A layer first marked inactive becomes active once any
                                        // sample gives it a positive flow.
                                        if ((!isVectorActive[k]) && (dsQser.Values[I, k] > 0))
                                        {
                                            isVectorActive[k] = true;
                                        }
                                    }
                                }
                               
                                if (f > 0) isPlotFlow = true;
                                SQ.Add(dsQser.Times[I], f);                                
                            }
                        }
                    }
                }

                chart.Add(SQ);
            }
            else                            //multiple vectors
            {
                // Multi-vector branch: builds a shared list of times by repeatedly searching the
                // cells' series for the first time at or after the current search time. The 1e-07
                // offset moves each search just past the time already found.
                double time = TL + 1e-07;
                // TLx holds the previous search time. It starts slightly below TL so that the
                // first pass cannot match it.
                double TLx = TL - 1e-05;
                double timeq1 = 0.0;
                int IG = 0;

                System.Collections.Generic.List<double> myTimes = new System.Collections.Generic.List<double>();
                myTimes.Add(TL);
                do
                {
                    foreach (BoundaryConditions.BoundaryCell cellx in group.Cells)
                    {
                        NQSERJP = (cellx as BoundaryConditions.BcJetPlumeCell).NQSERJP - 1;
                        // Index zero is accepted here, as in the first loop. Repeating
                        // the previous index skips the search, so timeq1 keeps the last value
                        // found.
                        if ((NQSERJP >= 0) && (NQSERJP <= model.NQSER) && (NQSERJP != NQSERJP_prv))
                        {
                            
                            NQSERJP_prv = NQSERJP;
                            for (I = 0; I < model.QSER[NQSERJP].Times.Length; I++)
                            {
                                if (model.QSER[NQSERJP].Times[I] >= time)
                                {
                                    timeq1 = model.QSER[NQSERJP].Times[I];
                                    break;
                                }
                            }
                        }
                    }
                    // The appended time is the one found for the last cell that was searched in
                    // this pass, not the earliest time across cells.
                    myTimes.Add(timeq1);

                    IG++;
                    // IG now indexes the entry just appended. The next search starts just after
                    // that time.
                    time = myTimes[IG] + 1e-07;
                    // When the next search time equals the one before it, no later sample was
                    // found and the list has stopped growing. IG then indexes the repeated final
                    // time, which the plot loop below leaves out.
                    if (time == TLx)
                    {
                        break;
                    }

                    TLx = time;
                } while (time < TH);

                

                // Only entries 0 to IG - 1 are plotted, so the last appended time is not drawn.
                // Each flow comes from GetBC_Flow at that time, and discharge2d is passed by ref
                // into every call.
                for (I = 0; I < IG; I++)
                {
                    f = (float)EFDC.BoundaryLayer.GetBC_Flow(model, group, myTimes[I], ref discharge2d, 0, -999.0);
                    if (f > 0) isPlotFlow = true;
                    SQ.Add((float)myTimes[I], f);
                }

                // Every layer is marked active for the constituent plot when several vectors are
                // combined.
                for (int k = 0; k < model.Grid.KC; k++) isVectorActive[k] = true;

            }

            chart.LeftAxis.Title.Text = "Flow";

            // user defined water column constituents...
            if (isPlotFlow)
            {
                // Uses the withdrawal-return series (1-based NQWRSERJP) of the same longest-series
                // cell chosen above.
                NQSERJP = (group.Cells[maxRowIndex] as BoundaryConditions.BcJetPlumeCell).NQWRSERJP - 1;
                if (NQSERJP >= 0)
                {
                    var dsWr = model.QWRSR[NQSERJP];
                    // Columns start at 1. Each remaining column of the series becomes its own
                    // chart series, titled with the column name and its units.
                    for (I = 1; I < dsWr.ColCnt; I++)
                    {
                        EFDCSeries S = new EFDCSeries(chart);
                        S.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
                        S.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Flow", new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() });
                        S.Title = string.Format("{0}, {1} ({2})", dsWr.Columns[I], dsWr.Name, dsWr.Units[I]);

                        for (int K = 0; K < model.QWRSR[NQSERJP].Times.Length; K++)
                        {
                            // This uses the same short-run window filter as the flow samples
                            // above.
                            if (((duration < 0.1) && (dsWr.Times[K] >= TL) 
                                && (dsWr.Times[K] <= TH)) || duration >= 0.1)
                            {
                                
                                foreach (BoundaryConditions.BcWRCell cWr in group.Cells)
                                {
                                    f = (float)dsWr.Values[K, I];
                                }
                                if (f > 0) isPlotFlow = true;
                                S.Add(dsWr.Times[K], f);
                            }
                        }
                        chart.Add(S);
                    }
                }

                // If a series is already on the chart, constituents go on a new right axis.
                // Otherwise they take over the left axis.
                if (chart.Series.Count > 0)
                {
                    chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents", null);
                    // Passes the layer flags built above and the validated window. Only layers
                    // marked true contribute.
                    LoadPlt_CSeries(model, chart, DockStyle.Right, group, 1, isVectorActive, true, TL, TH);
                    chart.RightAxis.Visible = true;
                    chart.RightAxis.Title.Text = "Water Column Constituents";
                    chart.RightAxis.UpdateTicks();

                }
                else
                {
                    chart.LeftAxis =  new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Left, group, 1, isVectorActive, true, TL, TH);
                    chart.LeftAxis.Title.Text = "Water Column Constituents";
                    chart.LeftAxis.Visible = true;
                    chart.LeftAxis.UpdateTicks();
                }
            }

            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            // The bottom axis is fixed to the model run span, whatever TL and TH came to. T1 and
            // T2 still report the data window.
            chart.BottomAxis.MinVal = model.Timing.TBEGIN;
            chart.BottomAxis.MaxVal = model.Timing.TBEGIN + duration;
            chart.BottomAxis.UpdateTicks();
            T1 = TL;
            T2 = TH;

            return true;
        }
        /// <summary>Generate an Open boundary Series.</summary> 
        private static bool  
                GetBC_OpenSeries(EVRALIX.EFDC.Model model,
                             EFDCChart  chart,
                             EFDC.BoundaryConditions.BoundaryGroup   group ,
                             bool         isTSS ,
                             ref double   T1    ,
                             ref double   T2    )
        {
            double TL = double.MaxValue;
            double TH = double.MinValue;
            string msg = "";

            double duration       = 0.0; 
            double header1        = 0.0;
            bool[] isVectorActive = new bool[model.Grid.KC];


            // Replaces the array allocated above with one where every layer is active. Open
            // boundaries plot constituents for all layers.
            isVectorActive = Enumerable.ToArray(Enumerable.Repeat(true, model.Grid.KC));

            //--- Data Series:
            // Type 3 =   Open - Surface
            // Type 4 =   Open - Bottom 
            // Type 5 =   Open - Left 
            // Type 6 =   Open - Right 


            BoundaryConditions.WSELDataSeries datRow = null;
            BoundaryConditions.HarmonicDataSeries datCols = null;
               
            duration = model.Timing.NTC * model.Timing.TREF / 86400.0;

            if (group.PrimaryId > 0)
            {
                // PrimaryId is 1-based into PSER. Its first and last times give an initial window.
                datRow = model.PSER[group.PrimaryId - 1];
                TL = System.Math.Min(TL, datRow.Times[0]);
                TH = System.Math.Max(TH, datRow.Times[datRow.Times.Length - 1]);
            }
            if (group.SecondaryId > 0)
                datCols = model.HARSER[group.SecondaryId - 1];

            EFDCSeries TLA = new EFDCSeries(chart);
            TLA.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });


            string q_Label = EVRALIX.Common.Utilities.GetDescription<Parameters>(Parameters.HP);
          


            var p_Params = model.GetParameter(Parameters.HP);
            Units[] defaultUnits = (p_Params != null) ? p_Params.Units : (new Units[] { new UnitLengthMeter(), new UnitLengthFoot() });
            TLA.YAxis = new ChartAxis(chart, DockStyle.Left, true, q_Label, defaultUnits);
            TLA.YQuantity = model.GetParameter(Parameters.HP);

            // The first cell is cast to BcLevelCell. An empty group gives null, so no title is set
            // and SecondaryId is kept.
            BoundaryConditions.BcLevelCell bwGroup = (group.Cells.Count > 0) ? (BoundaryConditions.BcLevelCell)group.Cells[0] : null;

            if (bwGroup != null) TLA.Title = "Stage @ i,j=" + bwGroup.IBBC.ToString() + "," + bwGroup.JBBC.ToString();
            // The harmonic index is overwritten from the first cell's NPFOR, and this happens
            // after datCols was already read from the earlier SecondaryId. It is skipped when
            // group.Cells is empty.
            if (bwGroup != null) group.SecondaryId = bwGroup.NPFOR;

            // The stage curve is drawn only when the group has cells and either a time series or a
            // harmonic index.
            if ((group.PrimaryId > 0) || (group.SecondaryId > 0))
            {
                if (group.Cells.Count > 0)
                {
                    
                    // The window starts at the model span. A time series can move the start
                    // earlier, but it only shortens the end. For example, TBEGIN = 0, a 30-day run
                    // and series times 1 to 20 give TL = 0 and TH = 20.
                    TL = model.Timing.TBEGIN;
                    TH = model.Timing.TBEGIN + duration;
                    if (group.PrimaryId > 0)
                    {
                        TL = System.Math.Min(TL, datRow.Times[0]);
                        TH = System.Math.Min(TH, datRow.Times[datRow.Times.Length - 1]);
                    }
                    else if (group.SecondaryId > 0 && duration < 0.1)
                    {
                        // A harmonic-only short run reassigns the same model-span window that was
                        // set just above.
                        TL = model.Timing.TBEGIN;
                        TH = model.Timing.TBEGIN + duration;
                    }

                    if (group.Cells.Count > 0)
                    {
                        GetTimeRange_CSeries(model, group, ref TL, ref TH);
                    }

                    // As in the jetting plot, a message or a NaN bound ends with false before any
                    // sampling.
                    EE_General.CheckTimeModel(model, ref TL, ref TH, ref msg);

                    if (msg != "" || double.IsNaN(TL) || double.IsNaN(TH))
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
                        return false;
                    }




                    // DL is the window length in days. Windows longer than 50 days are sampled 24
                    // times per day (hourly), and shorter ones 48 times per day (every half hour).
                    double DL = TH - TL;
                    int NumWL;
                    if (DL > 50) NumWL = 24;
                    else NumWL = 48;
                    float timestep = (float)(1.0 / NumWL);
                    if (timestep < 0)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.CanNotGenerateTideSeries);
                    }
                    else
                    {
                        // Estimated point count. For example, DL = 30 with a half-hour step gives
                        // 1440 points. Above a million points a message is shown.
                        int nu4 = (int) (DL / timestep);
                        if (nu4 > EVRALIX.Common.Utilities.MILLION)
                        {
                            EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.TooManyPointForGeneratingTideSeries);
                        }
                        else if (nu4 < 100)
                        {
                            // Short windows get at least 200 points. For example, DL = 1 day gives
                            // 48 points at the default step, so the step becomes 1/200 day
                            // instead.
                            nu4 = 200;
                            timestep = (float)(DL / nu4);
                        }

                        double cur = TL;
                        // Samples from TL in fixed steps while cur stays below TH, so TH itself is
                        // normally not sampled. Accumulating a float step can shift the last
                        // sample slightly.
                        while (cur < TH)
                        {
                            // Get_CurBCHead evaluates the head at time cur from the time series,
                            // the harmonic series and the numeric boundary type.
                            header1 = BoundaryLayer.Get_CurBCHead(model, group, datRow, datCols, (int) group.Type, cur);
                            TLA.Add(cur, header1);
                            cur += timestep;
                        }
                    }

                    chart.Add(TLA);
                }
            }

            chart.LeftAxis.Title.Text = "Water Surface";

            // user defined water column constituents...
            if (group.Cells.Count > 0)
            {
                // This uses the same axis choice as the jetting plot: the right axis if a stage
                // curve was added, the left axis otherwise.
                if (chart.Series.Count > 0)
                {
                    chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Right, group, 1, isVectorActive, isTSS, TL, TH);
                    chart.RightAxis.Title.Text = "Water Column Constituents";
                    chart.RightAxis.UpdateTicks();
                }
                else
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Left, group, 1, isVectorActive, isTSS, TL, TH);
                    chart.LeftAxis.Title.Text = "Water Column Constituents";
                    chart.LeftAxis.UpdateTicks();
                }
            }

            chart.BottomAxis.Title.Text = "Time";

            chart.BottomAxis.AutoScale = false;
            // T1 and T2 receive the validated window. An empty group still returns the initial
            // PSER window, or the sentinels if there is no PSER.
            T1 = TL;
            T2 = TH;

            return true;

        }

        /// <summary>Generate a Hydraulic Structure Series.</summary>
        private static bool  
                GetBC_StructureSeries(EVRALIX.EFDC.Model model              , 
                                  EFDCChart       chart              ,
                                  EVRALIX.EFDC.BoundaryConditions.BoundaryGroup grp              , 
                                  bool          isTSS              ,
                                  ref double    T1                 ,
                                  ref double    T2                )
        {
            try
            {
                double duration = 0.0;
                duration = model.Timing.NTC * model.Timing.TREF / 86400.0;

                double TL;
                double TH;

                // Same window rule as the jetting plot: a short run uses the model span, and a
                // longer run starts from sentinels.
                if (duration < 0.1)
                {
                    TL = model.Timing.TBEGIN;
                    TH = model.Timing.TBEGIN + duration;
                }
                else
                {
                    TL = double.MaxValue;
                    TH = double.MinValue;
                }

                string msg = "";
                EE_General.CheckTimeModel(model, ref TL, ref TH, ref msg);

                if (msg != "" || double.IsNaN(TL) || double.IsNaN(TH))
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
                    return false;
                }


                chart.BottomAxis.Title.Text = "Time";


                EFDCSeries SB = new EFDCSeries(chart);
                double[] outTimes = null;
                float[,] outHeadAndFlow = null;

                string q_label = EVRALIX.Common.Utilities.GetDescription<Parameters>(Parameters.QJP);
                var q_params = model.GetParameter(Parameters.QJP);
                Units[] unitsQ = (q_params != null) ? q_params.Units : (new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() });


                    // When boundary output results exist, the recorded structure flow is plotted
                    // against time. Otherwise a head/flow rating curve is built from the lookup
                    // table.
                    if (model.Results.IsOutputBcReady)
                    {
                        SB.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });                    
                       SB.YAxis = new ChartAxis(chart, DockStyle.Left, true, q_label, unitsQ);
                        SB.YQuantity = model.GetParameter(Parameters.QJP);

                        model.Results.OutputBC.Open();
                        // grp.ID is 1-based. Column 0 of outHeadAndFlow is the value plotted for
                        // each output time.
                        model.Results.OutputBC.ReadHydStrFlow(grp.ID - 1, ref outTimes, ref outHeadAndFlow);
                        model.Results.OutputBC.Close();
                    SB.Title = string.Concat("US Only,", grp.Name, ", Flow");

                    for (int I = 0; I < outTimes.Length; I++)
                    {
                        SB.Add(outTimes[I], (double)outHeadAndFlow[I, 0]);
                    }
                }
                else
                {
                    // In the rating-curve mode, flow runs along the X axis and head along the Y
                    // axis. Points are therefore added as (flow, head).
                    SB.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, q_label, unitsQ);
                    SB.XQuantity = q_params;

                    
                    q_label = EVRALIX.Common.Utilities.GetDescription<Parameters>(Parameters.QJP);


                    var h_params = model.GetParameter(Parameters.HP2);
                    Units[] h_Units = (h_params != null) ? h_params.Units : (new Units[] { new UnitLengthMeter(), new UnitLengthFoot() });
                    SB.YAxis = new ChartAxis(chart, DockStyle.Left, true, (h_params != null) ? h_params.Name : EVRALIX.Common.Utilities.GetDescription<Parameters>(Parameters.HP2), h_Units);
                    SB.YQuantity = h_params;
                    SB.Title = string.Concat("Head Control/Weir, Group ID: ", grp.Name);

                    double tq1 = 0.0;
                    double tq1x = double.MaxValue;
                    double tq2x = double.MinValue;
                    double dt, yt;

                    float dn1 = float.MaxValue;
                    double dn2 = double.MaxValue;
                    double dn2x = double.MinValue;
                    int I = 0;
                    bool isQ1 = true;
                    // The group's table is looked up by 1-based PrimaryId. It is used for every
                    // cell, while InType and TimeOffset checks read each cell's own table.
                    EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries datFlow = model.FLOWTABLE[grp.PrimaryId - 1];

                    foreach (BoundaryConditions.BcStructCell cell in grp.Cells)
                    {
                        EVRALIX.EFDC.Cell pC = model.Grid.Cell(cell.IQCTLU, cell.JQCTLU);
                        tq1 = 0;

                        // A cell with a negative PrimaryId stops the scan, and any cells after it
                        // are skipped.
                        if (cell.PrimaryId < 0) break;

                        I = 0;
                        do
                        {
                            for (int k = 0; k < model.Grid.KC; k++)
                            {
                                tq1 += datFlow.QCTL[k, I, 0];
                            }
                            I++;
                        } while (tq1 == 0 && I < datFlow.RowCnt);

                        if (tq1 != 0)
                        {
                            yt = datFlow.HU[System.Math.Min(I, datFlow.RowCnt - 1)] * datFlow.TimeScale - datFlow.TimeOffset;
                            if (yt < tq1x)
                            {
                                if (I > 1) I--;
                                tq1x = datFlow.HU[I - 1] * datFlow.TimeScale - datFlow.TimeOffset;
                                dn1 = System.Math.Min(dn1, pC.BELV);
                            }

                            yt = datFlow.HU[datFlow.HU.Length - 1] * datFlow.TimeScale - datFlow.TimeOffset;
                            // tq2x keeps the largest scaled last HU entry across cells. It is the
                            // top of the upstream-head range.
                            tq2x = System.Math.Max(tq2x, yt);
                            // The downstream-head range is collected only for non-culvert control
                            // types whose table InType is at least 2. It follows the same
                            // row-stepping pattern using HD.
                            if ((int)grp.FlowControlType > -1 && grp.FlowControlType != BoundaryConditions.FlowControlType.Culvert
                                && pC != null && model.FLOWTABLE[cell.PrimaryId - 1].InType >= 2 )
                            {
                                yt = datFlow.HD[System.Math.Min(I, datFlow.RowCnt - 1)] * datFlow.TimeScale - datFlow.TimeOffset;
                                if (yt < dn2)
                                {
                                    if (I > 1) I--;
                                    dn2 = datFlow.HD[I - 1] * datFlow.TimeScale - datFlow.TimeOffset;
                                }

                                yt = datFlow.HD[datFlow.HU.Length - 1] * datFlow.TimeScale - datFlow.TimeOffset;
                                dn2x = System.Math.Max(dn2x, yt);
                            }
                        }


                        // The lower head bound dn1 becomes the negated TimeOffset when the cell's
                        // table has a non-zero offset. Otherwise it becomes the upstream cell's
                        // bed elevation, BELV.
                        if (model.FLOWTABLE[cell.PrimaryId - 1].TimeOffset != 0) 
                        {
                            dn1 = System.Math.Min(dn1, (float)(-datFlow.TimeOffset));
                        } else {
                            dn1 = System.Math.Min(dn1, pC.BELV);
                        }
                        // Any table with InType above 1 switches the plot to a family of curves,
                        // one per downstream head.
                        if (datFlow.InType > 1) { isQ1 = false; }
                    }

                    if (tq2x > tq1x)
                    {
                        // Divides the range into 99 steps so that 100 points span it. For example,
                        // tq1x = 10 and tq2x = 20 give dt of about 0.101.
                        dt = (tq2x - tq1x) / 99.0;
                    }
                    else
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Badly formatted Head Control BC: " + model.FLOWTABLE[grp.PrimaryId - 1].Name);
                        return false;
                    }

                    if ( isQ1 ) 
                    {
                        // Starting at dn1 - dt means the first point, after the increment, sits
                        // exactly at dn1. The 100 heads run from dn1 to dn1 + 99 dt.
                        yt = dn1 - dt; 
                        SB.Title = "Hydraulic Structure: " + grp.Name; 

                        double qq = double.MinValue;
                        double q;
                        for (I = 0; I < 100; I++) 
                        {
                            yt += dt;                             
                            // -999.0 is passed in the downstream-head argument for the
                            // single-curve case.
                            q = BoundaryLayer.GetBCGrp_HS_Flow(model,grp, yt, -999.0);

                            // TimeValidInRange receives the previous and current flow plus TL and
                            // TH. Accepted flows outside [TL, TH] are clamped to the nearer bound
                            // on the X axis.
                            if (TimeValidInRange(qq, q, TL, TH))
                            {
                                if (q < TL) SB.Add( TL , yt) ;
                                else if (q > TH) SB.Add(TH, yt);
                                else SB.Add(q, yt);
                            }

                            qq = q;
                        }

                    } 
                    else 
                    {
                        // Draws 12 curves. The downstream head t2 steps from dn2 to dn2x in 11
                        // equal steps, and each curve has 100 upstream heads starting at tq1x. For
                        // example, dn2 = 0 and dn2x = 11 give t2 = 0, 1, ..., 11.
                        double t2 = dn2;
                        double r;
                        double rPrev = double.MinValue;
                        string title;
                        int J;

                        I = 0;

                        while (I < 12)
                        {
                            title = string.Format("DN: {0,6:F3}", t2);
                            // All curves share the single series SB, so each new title replaces
                            // the last. The series ends titled with the final downstream head.
                            SB.Title = title;
                            yt = tq1x - dt;

                            for (J = 0; J < 100; J++)
                            {
                                yt += dt;
                                r = BoundaryLayer.GetBCGrp_HS_Flow(model, grp, yt , t2);
                                if (TimeValidInRange(rPrev, r, TL, TH))
                                {
                                    if (r < TL) SB.Add(TL, yt);
                                    else if (r > TH) SB.Add(TH, yt);                                    
                                    else SB.Add(r, yt);
                                }
                                // rPrev carries over from one curve to the next, so the first
                                // point of each curve is compared with the last flow of the
                                // previous curve.
                                rPrev = r;
                            }

                            t2 += (dn2x - dn2) / 11.0;
                            I++;
                        }
                    }
                }


                chart.Add(SB);
                // The chart's axis titles are copied from whichever axes were chosen above.
                chart.BottomAxis.Title.Text = SB.XAxis.Title.Text;
                chart.LeftAxis.Title.Text = SB.YAxis.Title.Text;
                T1 = TL;
                T2 = TH;
                
                return true;
            }
            catch( Exception ex)
            {
                // Any exception during the build is sent to Sentry, and the method returns false.
                Sentry.SentrySdk.CaptureException(ex);
                return false;
            }
            
        }
        /// <summary>Generate a BC_Flow Series.</summary> 
        public static bool 
            GetBC_Series(EFDC.Model model ,
                         EFDCChart chart, 
                         EFDC.BoundaryConditions.BoundaryGroup group, 
                         bool isTSS,
                         ref double   T1,
                         ref double   T2)
        {
            // The wait cursor is set before dispatching to a builder.
            Cursor.Current = Cursors.WaitCursor;

            if (group != null)
            {
                // Flow and withdrawal groups go to GetBC_FlowSeries and GetBC_WRSeries. Withdrawal
                // and jetting builders take no isTSS argument.
                switch (group.Type)
                {
                    case BoundaryConditions.BoundaryType.Flow:
                        return GetBC_FlowSeries(model, chart, group, isTSS, ref T1, ref T2);
                    case BoundaryConditions.BoundaryType.Structure:
                        return GetBC_StructureSeries(model, chart, group, isTSS, ref T1, ref T2);
                    
                    case BoundaryConditions.BoundaryType.OpenSurface:
                    case BoundaryConditions.BoundaryType.OpenBottom:
                    case BoundaryConditions.BoundaryType.OpenLeft:
                    case BoundaryConditions.BoundaryType.OpenRight:
                        return GetBC_OpenSeries(model, chart, group, isTSS, ref T1, ref T2);
                    
                    case BoundaryConditions.BoundaryType.Withdrawal:
                        return GetBC_WRSeries(model, chart, group, ref T1, ref T2);
                    
                    case BoundaryConditions.BoundaryType.Jetting:
                        return GetBC_JPSeries(model, chart, group, ref T1, ref T2);
                }
            }

            // Reached when group is null or its type matches none of the cases. The cursor is
            // reset and false is returned.
            Cursor.Current = Cursors.Default;
            return false;
        }

    }
}
