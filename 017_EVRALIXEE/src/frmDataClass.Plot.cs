/*
 * Builds a time-series chart from the selected boundary data series, classes and layers, and
 * writes grid edits back when the series index spinner changes. PlotTS finds the common time span
 * of the chosen series, checks it against the model time with EE_General.CheckTimeModel and picks
 * the y units. It then walks m_data and, for each combination of ClsOpt and LyrOpt, adds one or
 * more EFDCSeries to the chart of a new frmPlotTS. GetClassName reads class labels from cbxClass,
 * and a class with no entry there is skipped in every branch. The spinner handler copies the grid
 * into m_active, stores it in m_data and moves m_active and m_index to the newly selected series.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;


using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Properties;

using GridPlus;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmDataClass : frmBase
    {
        /// <summary>
        /// isClasses, isSeries and isLayer are selection masks indexed by class, by position in
        /// m_data and by layer, so isSeries needs at least m_data.Count entries. ClsOpt 0 sums the
        /// selected classes, 1 averages them and 2 plots each class separately. LyrOpt 0 sums the
        /// selected layers, 1 takes a layer-thickness-weighted mean and 2 plots each layer
        /// separately. The plot window opens only if at least one series reaches the chart.
        /// </summary>
        public void PlotTS(System.Windows.Forms.Form parent, bool[] isClasses, bool[] isSeries, bool[] isLayer, bool bclass = false, int ClsOpt = 0, int LyrOpt = 0)
        {
            // cont records whether any stored value passed the selection and InvalidFlag filters.
            // A chart series is added only when cont is true, except in the per-class-per-layer
            // branch.
            bool cont = false;
            frmPlotTS ts = new frmPlotTS(parent, m_model);
            // The new plot window is passed to frmMain.SetEventPlotEEChart only when m_parent is
            // the main form.
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(ts);
            // Every series below is built against this chart, and each one gets a bottom axis in
            // days.
            var chart = ts.EFDC_Chart;
            chart.BottomAxis.Title.Text = "Time";

            // When bclass is set, BindDataToCbxClass runs before anything reads cbxClass, so the
            // class names used below come after that call.
            if (bclass)
                BindDataToCbxClass();
            // start_jday starts at double.MaxValue and end_jday at double.MinValue, so the first
            // qualifying series sets both. The result is the earliest first time and the latest
            // last time among selected series with more than one time. Example: spans 10–40 and
            // 25–60 give 10 to 60.
            double g, start_jday = double.MaxValue, end_jday = double.MinValue;
            for (int i = 0; i < m_data.Count; i++)
                if (isSeries[i] && m_data[i].Times.Length > 1)
                {
                    g = m_data[i].Times[0];
                    double h = m_data[i].Times[m_data[i].RowCnt - 1];
                    start_jday = Math.Min(g, start_jday);
                    end_jday = Math.Max(h, end_jday);
                }
            string jDaytitle = "", yQuantitytitle="", titleS = "";
            // isMPN holds only when isClasses has more than 17 entries, entry 17 is selected and
            // it is the only selected entry. It selects MPN per 100 ml units below.
            bool isMPN = (isClasses != null && isClasses.Length > 17 && isClasses[17] && isClasses.Count(b => b) == 1);

            // Only NaN bounds end the call here; bounds still at their starting extremes go on to
            // CheckTimeModel.
            if (double.IsNaN(start_jday) || double.IsNaN(end_jday))
                return;
            // Check to ensure lower and upper bounds of the plot time are equal to or wholly within the model time
            EE_General.CheckTimeModel(m_model, ref start_jday, ref end_jday, ref jDaytitle);
            // The current class can be restored in the combo box only once it has items.
            if (cbxClass.Items.Count > 0)
                cbxClass.SelectedValue = m_class;
            float yVal = 0;
            // Units are chosen in order. Sediment fluxes with IWQPSL equal to 1 get kilograms per
            // day, other sediment fluxes with isMPN get MPN per 100 ml, and anything else asks
            // EFDC_DataSeries.SeriesQuantity, which returns the parameter and can fill the title
            // and units by reference. In the first two cases m_par keeps the value it already had.
            if (m_type == DataSeriesType.SedimentFluxes && IWQPSL == 1)
                m_units = new Units[] { new UnitMassFluxKgPerDay(), new UnitMassFluxKgPerDay() };
            else if (m_type == DataSeriesType.SedimentFluxes & isMPN)
            {
                m_units = new Units[] { new UnitMPNPer100ml(), new UnitMPNPer100ml() };
            }
            else
                m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_active.Type, ref yQuantitytitle, ref m_units);

            EFDCSeries s;
            // A known parameter's name replaces any title written by SeriesQuantity, and that
            // title then labels both the y axis and the series.
            yQuantitytitle = m_par != null ? m_par.Name : yQuantitytitle;
            // Each selected data series is handled by exactly one of four branches, chosen by
            // LyrOpt and ClsOpt.
            for (int j = 0; j < m_data.Count; j++)
                if (isSeries[j])
                {
                    // cont is cleared once per data series, before any of that series' chart
                    // series are built.
                    cont = false;
                    // This branch handles LyrOpt 0 or 1 with ClsOpt 0 or 1. It builds one chart
                    // series per data series, and each point combines all selected classes and
                    // layers.
                    if ((LyrOpt < 2 && ClsOpt < 2))
                    {
                        s = new EFDCSeries
                        {
                            XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", [new UnitTimeDay(), new UnitTimeDay()]),
                        };
                        // For sediment flux data with IWQPSL equal to 1, class 16 switches m_units
                        // to kilomoles per day and class 17 to MPN per day. The change stays in
                        // m_units for later series. The axis is titled mass loading when IWQPSL is
                        // 1 and concentration otherwise.
                        if (m_data[j].Type == Common.Enums.DataSeriesType.SedimentFluxes)
                        {
                            if (m_type == DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 16)
                                m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                            else if (m_type == Common.Enums.DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 17)
                                m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };

                            if (IWQPSL == 1)
                                s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Mass Loading", m_units);
                            else
                                s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Concentration", m_units);
                        }
                        else
                            s.YAxis = new ChartAxis(chart, DockStyle.Left, true, yQuantitytitle, m_units);
                        s.YQuantity = m_par;

                        // Titles say how classes and layers were combined, and cohesive and
                        // non-cohesive sediment never include the quantity title. Example: ClsOpt
                        // 1, LyrOpt 0, quantity Salinity, series S1 gives "Averaged Class,
                        // Salinity, S1, Total Layers".
                        titleS = (ClsOpt == 0) ? "Total Classes" : "Averaged Class";
                        s.Title = "";
                        if (m_data[j].Type == Common.Enums.DataSeriesType.CohesiveSediment)
                        {
                            titleS = (ClsOpt == 0) ? "Total Cohesive Classes" : "Averaged Cohesive Class";
                            s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);
                        }
                        else if (m_data[j].Type == Common.Enums.DataSeriesType.NonCohesiveSediment)
                        {
                            titleS = (ClsOpt == 0) ? "Total Non-Cohesive Classes" : "Averaged Non-Cohesive Class";
                            s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);
                        }
                        else if (!string.IsNullOrEmpty(yQuantitytitle))
                            s.Title = string.Format("{0}, {1}, {2}", titleS, yQuantitytitle, m_data[j].Name);
                        else
                            s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);

                        s.Title += (LyrOpt == 0) ? ", Total Layers" : ", Averaged Layer";
                        for (int i = 0; i < m_data[j].RowCnt; i++)
                        {

                            // Only rows that ConcentrationDataSeries.TimeValidInRange accepts for
                            // the span become points.
                            if (ConcentrationDataSeries.TimeValidInRange(m_data[j].Times, i, m_data[j].RowCnt, start_jday, end_jday))
                            {
                                yVal = 0;
                                int classcnt = 0;
                                // Each selected class with a name in cbxClass has its selected
                                // layers combined into yt, and yt is then added to yVal.
                                for (int k = 0; k < isClasses.Length; k++)
                                {
                                    if (isClasses[k] && GetClassName(k) != "Unknown")
                                    {
                                        int layercnt = 0;
                                        float yt = 0, GridZcopen = 0;
                                        // The loop stops at whichever is shorter, the stored
                                        // column count or isLayer, so neither is read past its
                                        // end.
                                        for (int l = 0; (l < m_data[j].ColCnt && l < isLayer.Length); l++)
                                        {
                                            // Values equal to the series' InvalidFlag are skipped,
                                            // and they add nothing to the summed thickness either.
                                            if (isLayer[l] && m_data[j].Values[k, i, l] != m_data[j].InvalidFlag)
                                            {
                                                cont = true;
                                                // With LyrOpt 1 each value is weighted by its layer
                                                // thickness DZC, and the thicknesses of valid layers
                                                // are summed. Example: values 10 and 20 in layers
                                                // 0.2 and 0.8 thick give (2 + 16) / 1.0 = 18.
                                                if (LyrOpt == 1)
                                                { 
                                                    float valxdz = m_data[j].Values[k, i, l] * m_model.Grid.DZC[l];
                                                    GridZcopen = GridZcopen + m_model.Grid.DZC[l]; // keep track of depth avg time series weighting
                                                    yt += valxdz;
                                                } 
                                                else
                                                    yt += (float)m_data[j].Values[k, i, l];
                                                    layercnt++;
                                            }
                                        }
                                        // Dividing only when some thickness was summed leaves a
                                        // class with no valid layers at 0 rather than dividing by
                                        // zero.
                                        if(LyrOpt==1 && (GridZcopen>0f)) // depth avg time series need to normalize total because surface clue in some areas
                                        {
                                             yt = yt/ GridZcopen; 
                                        }
                                        yVal += yt;
                                        // classcnt counts every selected named class, including
                                        // one whose layers were all invalid, and it is the divisor
                                        // for ClsOpt 1.
                                        classcnt++;
                                    }
                                }

                                // Example: with ClsOpt 1, class results of 6 and 10 give 8.
                                if (ClsOpt == 1)
                                    yVal /= classcnt;

                                // An accepted row whose time lies outside the span is drawn at the
                                // nearest bound, so every point stays inside the plotted range.
                                if (m_data[j].Times[i] < start_jday)
                                    s.Add(start_jday, yVal);
                                else if (m_data[j].Times[i] > end_jday)
                                    s.Add(end_jday, yVal);
                                else
                                    s.Add(m_data[j].Times[i], yVal);
                            }
                        }
                        if (cont)
                            chart.Add(s);
                    }
                    else if (LyrOpt == 2 && ClsOpt < 2)
                    {
                        // This branch handles LyrOpt 2 with ClsOpt 0 or 1. It builds one chart
                        // series per selected layer, and each point combines the selected classes
                        // within that layer.
                        for (int l = 0; (l < m_data[j].ColCnt && l < isLayer.Length); l++)
                        {
                            if (isLayer[l])
                            {
                                s = new EFDCSeries
                                {
                                    XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", [new UnitTimeDay(), new UnitTimeDay()]),
                                };
                                // The sediment flux unit and axis-title rules are the same as in
                                // the first branch.
                                if (m_data[j].Type == Common.Enums.DataSeriesType.SedimentFluxes)
                                {
                                    if (m_type == DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 16)
                                        m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                                    else if (m_type == Common.Enums.DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 17)
                                        m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };

                                    if (IWQPSL == 1)
                                        s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Mass Loading", m_units);
                                    else
                                        s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Concentration", m_units);
                                }
                                else
                                    s.YAxis = new ChartAxis(chart, DockStyle.Left, true, yQuantitytitle, m_units);
                                s.YQuantity = m_par;

                                titleS = (ClsOpt == 0) ? "Total Classes" : "Averaged Class";
                                s.Title = "";
                                if (m_data[j].Type == Common.Enums.DataSeriesType.CohesiveSediment)
                                {
                                    titleS = (ClsOpt == 0) ? "Total Cohesive Classes" : "Averaged Cohesive Class";
                                    s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);
                                }
                                else if (m_data[j].Type == Common.Enums.DataSeriesType.NonCohesiveSediment)
                                {
                                    titleS = (ClsOpt == 0) ? "Total Non-Cohesive Classes" : "Averaged Non-Cohesive Class";
                                    s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);
                                }
                                else if (!string.IsNullOrEmpty(yQuantitytitle))
                                    s.Title = string.Format("{0}, {1}, {2}", titleS, yQuantitytitle, m_data[j].Name);
                                else
                                    s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);

                                // Layers are numbered from 1 in titles, so data column 0 appears
                                // as Layer 1.
                                s.Title += ", Layer " + (l+1).ToString();
                                for (int i = 0; i < m_data[j].RowCnt; i++)
                                {

                                    if (ConcentrationDataSeries.TimeValidInRange(m_data[j].Times, i, m_data[j].RowCnt, start_jday, end_jday))
                                    {
                                        yVal = 0;
                                        // GridZcopen is reset for every row, so thickness weights
                                        // never carry across time steps.
                                        float GridZcopen = 0;
                                        int classcnt = 0;
                                        for (int k = 0; k < isClasses.Length; k++)
                                            if (isClasses[k] && GetClassName(k) != "Unknown" && m_data[j].Values[k, i, l] != m_data[j].InvalidFlag)
                                            {
                                                cont = true;
                                                // Within one layer every class shares the same
                                                // thickness DZC[l], so dividing this weighted sum by
                                                // the summed thickness gives the plain mean of the
                                                // valid classes. Example: classes at 2 and 4 with
                                                // DZC 0.5 give (1 + 2) / 1.0 = 3. With ClsOpt 0 they
                                                // sum to 6.
                                                if (ClsOpt == 1) // class and layer averaged
                                                {
                                                    // if class averaged depth averaged, need to increment all classes depth averaged first 
                                                    float valxdz = m_data[j].Values[k, i, l] * m_model.Grid.DZC[l];
                                                    yVal += valxdz;
                                                    GridZcopen = GridZcopen + m_model.Grid.DZC[l]; // keep track of depth avg time series weighting
                                                }
                                                else  // class averaged hydrodynamic layers
                                                    yVal += (float)m_data[j].Values[k, i,l];
                                                classcnt++;
                                            }
                                        if (ClsOpt == 1 && (GridZcopen > 0f)) // depth avg time series need to normalize total because surface clue in some areas
                                        {
                                            yVal = yVal / GridZcopen;
                                        }
                                        if (m_data[j].Times[i] < start_jday)
                                            s.Add(start_jday, yVal);
                                        else if (m_data[j].Times[i] > end_jday)
                                            s.Add(end_jday, yVal);
                                        else
                                            s.Add(m_data[j].Times[i], yVal);
                                    }
                                }
                                // cont is shared by all layers of this data series, so a layer is
                                // added once this or any earlier layer had a valid value.
                                if (cont)
                                    chart.Add(s);
                            }
                        }
                    }
                    else if (LyrOpt < 2 && ClsOpt == 2)
                    {
                        // This branch handles ClsOpt 2 with LyrOpt 0 or 1. It builds one chart
                        // series per selected named class, and each point combines that class's
                        // selected layers.
                        for (int k = 0; k < isClasses.Length; k++)
                            if (isClasses[k] && GetClassName(k) != "Unknown")
                            {
                                s = new EFDCSeries
                                {
                                    XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", [new UnitTimeDay(), new UnitTimeDay()]),
                                };
                                // The sediment flux unit and axis-title rules are the same as in
                                // the first branch.
                                if (m_data[j].Type == Common.Enums.DataSeriesType.SedimentFluxes)
                                {
                                    if (m_type == DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 16)
                                        m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                                    else if (m_type == Common.Enums.DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 17)
                                        m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };

                                    if (IWQPSL == 1)
                                        s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Mass Loading", m_units);
                                    else
                                        s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Concentration", m_units);
                                }
                                else
                                    s.YAxis = new ChartAxis(chart, DockStyle.Left, true, yQuantitytitle, m_units);
                                s.YQuantity = m_par;

                                // Sediment titles number the class from 1, while other data use
                                // the class name from cbxClass. Example: class index 2 of cohesive
                                // series S1 with LyrOpt 1 gives "Cohesive Class 3, S1, Averaged
                                // Layer".
                                titleS = "Class " + (k+1).ToString();
                                s.Title = "";
                                if (m_data[j].Type == Common.Enums.DataSeriesType.CohesiveSediment)
                                {
                                    s.Title = string.Format("Cohesive Class {0}, {1}", k + 1, m_data[j].Name);
                                }
                                else if (m_data[j].Type == Common.Enums.DataSeriesType.NonCohesiveSediment)
                                {
                                    s.Title = string.Format("Non-Cohesive Class {0}, {1}", k + 1, m_data[j].Name);
                                }
                                else 
                                {
                                    titleS = GetClassName(k);
                                    if (!string.IsNullOrEmpty(yQuantitytitle))
                                    {
                                            if (j < m_data.Count)
                                                s.Title = string.Format("{0}, {1}, {2}", titleS, yQuantitytitle, m_data[j].Name);
                                    }
                                    else
                                    {
                                            if (j < m_data.Count)
                                                s.Title = string.Format("{0}, {1}", titleS, m_data[j].Name);
                                    }
                                }
                                s.Title += (LyrOpt == 0) ? ", All Layers" : ", Averaged Layer";
                                for (int i = 0; i < m_data[j].RowCnt; i++)
                                {
                                    if (ConcentrationDataSeries.TimeValidInRange(m_data[j].Times, i, m_data[j].RowCnt, start_jday, end_jday))
                                    {
                                        yVal = 0;
                                        float GridZcopen = 0;
                                        int classcnt = 0;
                                        // Layers are combined as in the first branch, but for one
                                        // class at a time: LyrOpt 0 sums them and LyrOpt 1 takes
                                        // the thickness-weighted mean of the valid ones.
                                        for (int l = 0; (l < m_data[j].ColCnt && l < isLayer.Length); l++)
                                            if (isLayer[l] && m_data[j].Values[k, i, l] != m_data[j].InvalidFlag)
                                            {
                                                cont = true;
                                                if (LyrOpt == 1)
                                                {
                                                    float valxdz = m_data[j].Values[k, i, l] * m_model.Grid.DZC[l];
                                                    yVal += valxdz;
                                                    GridZcopen = GridZcopen + m_model.Grid.DZC[l]; // keep track of depth avg time series weighting
                                                }
                                                else
                                                    yVal += (float)m_data[j].Values[k, i, l];
                                                classcnt++;
                                            }
                                        if (LyrOpt == 1 && (GridZcopen > 0f)) // depth avg time series need to normalize total because surface clue in some areas
                                        {
                                            yVal = yVal / GridZcopen;
                                        }
                                        if (m_data[j].Times[i] < start_jday)
                                            s.Add(start_jday, yVal);
                                        else if (m_data[j].Times[i] > end_jday)
                                            s.Add(end_jday, yVal);
                                        else
                                            s.Add(m_data[j].Times[i], yVal);
                                    }
                                }
                                // As in the per-layer branch, cont is shared by all classes of
                                // this data series.
                                if (cont)
                                    chart.Add(s);
                            }
                    }
                    else // (LyrOpt == 2 && ClsOpt == 2)
                    {
                        // convert classOpt + lyropt to class of lyropt
                        for (int k = 0; k < isClasses.Length; k++)
                            if (isClasses[k] && GetClassName(k) != "Unknown")
                            {
                                for (int l = 0; (l < m_data[j].ColCnt && l < isLayer.Length); l++) // each class & layer combination plotted as a separate series
                                {
                                    if (isLayer[l])
                                    {
                                        s = new EFDCSeries
                                        {
                                            XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", [new UnitTimeDay(), new UnitTimeDay()]),
                                        };
                                        // The sediment flux unit and axis-title rules are the same
                                        // as in the first branch.
                                        if (m_data[j].Type == Common.Enums.DataSeriesType.SedimentFluxes)
                                        {
                                            if (m_type == DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 16)
                                                m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                                            else if (m_type == Common.Enums.DataSeriesType.SedimentFluxes && IWQPSL == 1 && m_class == 17)
                                                m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };

                                            if (IWQPSL == 1)
                                                s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Mass Loading", m_units);
                                            else
                                                s.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Concentration", m_units);
                                        }
                                        else
                                            s.YAxis = new ChartAxis(chart, DockStyle.Left, true, yQuantitytitle, m_units);
                                        s.YQuantity = m_par;


                                        // Titles carry the class number or name plus the layer
                                        // number. Example: class index 0 and layer index 1 of
                                        // non-cohesive series S1 give "Non-Cohesive Class 1,
                                        // Series S1, Layer 2".
                                        if (m_data[j].Type == Common.Enums.DataSeriesType.CohesiveSediment)
                                        {
                                            s.Title = string.Format("Cohesive Class {0}, Series {1}, Layer {2}", k + 1, m_data[j].Name, (l + 1));
                                        }
                                        else if (m_data[j].Type == Common.Enums.DataSeriesType.NonCohesiveSediment)
                                        {
                                            s.Title = string.Format("Non-Cohesive Class {0}, Series {1}, Layer {2}", k + 1, m_data[j].Name, (l + 1));
                                        }
                                        else
                                        {
                                            titleS = GetClassName(k);
                                            if (!string.IsNullOrEmpty(yQuantitytitle))
                                            {
                                                if (j < m_data.Count)
                                                    s.Title = string.Format("{0}, {1}, {2}, Layer {3}", titleS, yQuantitytitle, m_data[j].Name, (l + 1).ToString());
                                            }
                                            else
                                            {
                                                if (j < m_data.Count)
                                                    s.Title = string.Format("{0}, {1}, Layer {2}", titleS, m_data[j].Name, (l + 1).ToString());
                                            }
                                        }
                                        // Points use the stored values as they are, with no
                                        // InvalidFlag check and no combining. The series is added
                                        // even if no row produced a point.
                                        for (int i = 0; i < m_data[j].RowCnt; i++)
                                        {
                                            if (ConcentrationDataSeries.TimeValidInRange(m_data[j].Times, i, m_data[j].RowCnt, start_jday, end_jday))
                                            {
                                                if (m_data[j].Times[i] < start_jday)
                                                    s.Add(start_jday, m_data[j].Values[k, i, l]);
                                                else if (m_data[j].Times[i] > end_jday)
                                                    s.Add(end_jday, m_data[j].Values[k, i, l]);
                                                else
                                                    s.Add(m_data[j].Times[i], m_data[j].Values[k, i, l]);
                                            }
                                        }

                                        chart.Add(s);

                                    }
                                }
                                
                            }
                    }
                }
            // The options, span, masks, boundary index and series type are copied to the plot
            // window only when at least one series was added.
            if (chart.Series.Count > 0)
            {
                ts.clsOpt = ClsOpt;
                ts.LyrOpt = LyrOpt;
                foreach (EFDCSeries s1 in chart.Series)
                {
                    // Every series on the chart is marked as boundary-condition time-series data.
                    s1.isBcTSData = true;
                }
                ts.TSPlotType = TimeSeriesPlotType.wqSeriesTime;
                ts.TimeStart = start_jday;
                ts.TimeEnd = end_jday;
                ts.idxBC = m_index;
                ts.isClasses = isClasses;
                ts.isSeries = isSeries;
                ts.isLayer = isLayer;
                ts.bcSeriesGrpType = m_type;
                ts.EFDC_Chart.MainTitle.Text = m_model.Title;
                ts.EFDC_Chart.SubTitle.Text = EFDC.Constants.BoundaryConditionTimeSeries;

                // This form is centred over parent before the plot window appears.
                Utilities.SetControlCenter(parent, this);

                ts.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                ts.UpdateAxis(true, false, false);
                // A frmDataClass parent gets a modal plot window and any other parent a modeless
                // one. The cursor is reset and the window activated afterwards.
                if (parent is frmDataClass)
                    ts.ShowDialog(parent);
                else
                    ts.Show();
                this.Cursor = Cursors.Default;
                ts.Activate();

            }
        }
        /// <summary>
        /// Looks up the class index among the cbxClass items stored as KeyValuePair&lt;int,
        /// string&gt; and returns their text, ignoring items of any other type. It returns
        /// "Unknown" when no item matches or the matched text is null, and PlotTS relies on that
        /// value to skip a class.
        /// </summary>
        private string GetClassName(int cls)
        {
            string res = "Unknown";
            foreach (var item in cbxClass.Items)
                if (item is KeyValuePair<int, string> pair)
                    if (pair.Key == cls)
                        return pair.Value ?? res;
            return res;
        }
        /// <summary>
        /// Acts only while the spinner has focus, so value changes made in code do nothing. It sets
        /// the combo box from the spinner, calls ShowValues on m_active and copies the grid into
        /// m_active. It then stores m_active at the combo box's index in m_data and makes that
        /// index's series current.
        /// </summary>
        private void numericUpDownSeriesIndexSearch_ValueChanged(object sender, EventArgs e)
        {
            if (nudSeriesIndex.Focused)
            {
                // The spinner counts from 1 and the combo box from 0, so spinner value 3 selects
                // index 2.
                cbxDataSeries.SelectedIndex = (int)nudSeriesIndex.Value - 1;
                ShowValues(m_active);

                if (m_active != null)
                {
                    // iCol walks the grid rows, one per time step, and iRow walks the value
                    // columns. Column 0 holds the time, so values start at cell 1.
                    for (int iCol = 0; iCol < m_active.RowCnt; iCol++)
                    {
                        if (dgvData.DataSource != null)
                        {
                            // An empty time cell is read as "0" before Utilities.ParseDblSafe
                            // parses it.
                            m_active.Times[iCol] = Utilities.ParseDblSafe(dgvData.Rows[iCol].Cells[0].Value ?.ToString() ?? "0");
                            // The inner loop stops at whichever runs out first, ColCnt or the
                            // row's remaining cells, so a short grid row leaves the later values
                            // unchanged.
                            for (int iRow = 0; (iRow < m_active.ColCnt && iRow + 1 < dgvData.Rows[iCol].Cells.Count); iRow++)
                            {
                                // Values are written into the slice of the current class m_class.
                                // An empty cell is read as "0", and text that float.TryParse
                                // rejects stores 0, because the out argument is set to its default
                                // on failure.
                                float.TryParse(dgvData.Rows[iCol].Cells[iRow + 1].Value?.ToString() ?? "0", out m_active.Values[m_class,iCol, iRow]);
                            }
                        }
                    }
                    // The edited m_active is stored at the combo box's current index, which needs
                    // m_data to be non-empty.
                    if (m_data.Count > 0)
                    {
                        m_data[cbxDataSeries.SelectedIndex] = m_active;
                    }
                }
                if (m_data.Count > 0)
                {
                    // ShowValues runs only for an index inside m_data. m_index and m_active then
                    // follow the combo box selection.
                    if (cbxDataSeries.SelectedIndex < m_data.Count)
                        ShowValues(m_data[cbxDataSeries.SelectedIndex]);
                    m_index = cbxDataSeries.SelectedIndex;
                    m_active = m_data[cbxDataSeries.SelectedIndex];
                }
            }
        }
    }
}
