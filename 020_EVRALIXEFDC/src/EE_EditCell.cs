/*
 * Shows one grid cell's properties, and its initial-condition values for the active field layer,
 * in a two-column DataGridView. It then writes edited grid text, or a scale-and-offset change,
 * back into the model arrays. BindCell fills the grid and records in instance fields the row index
 * of each fixed property and of the last fixed row. The parameter rows follow that last row, and
 * the row-reading update methods depend on both that position and the row order the AddRows
 * helpers produced. The UpdateCell overloads first copy the fixed properties back onto the cell,
 * then dispatch on the parameter to parse, store and refresh the cell's display value.
 * UpdateCellValue applies value * scale + offset to one cell without the grid, and IsEditable
 * tells which parameters allow editing.
 */
using OpenTK.Mathematics;
using System;
using System.Windows.Forms;

using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC;

/// <summary>
/// Keeps per-grid state between calls, so BindCell and the UpdateCell that follows must use the
/// same table. Binding another cell or layer in between reassigns the row indexes that the pending
/// update relies on.
/// </summary>
public class EE_EditCell
{
    /// <summary>
    /// Each of these fields holds the grid row index where BindCell placed the matching property,
    /// or -1 when that row is absent. UpdateCell reads a property's row only when its index is not
    /// -1, so an absent row leaves that property unchanged.
    /// </summary>
    private int m_Elev = -1;
    private int m_DX = -1;
    private int m_DY = -1;
    /// <summary>
    /// Each bind sets exactly one of m_Depth and m_Wsel, and the other is -1. Which one is set
    /// depends on whether the layer shows water surface elevation.
    /// </summary>
    private int m_Depth = -1;
    private int m_Roughtness = -1;
    private int m_Xc = -1;
    private int m_Yc = -1;
    private int m_Angle = -1;
    private int m_Code = -1;
    private int m_Wsel = -1;
    private int m_VegClass = -1;
    /// <summary>
    /// Index of the last fixed-property row. Parameter rows start at m_LastRow + 1, and every
    /// row-reading update method counts its rows from there.
    /// </summary>
    private int m_LastRow = -1;
    /// <summary>
    /// Copied from the model's sediment module in BindCell, after the dry-cell check. When true,
    /// bed layers are listed from layer 1 upward. Otherwise they run from the top layer kb down to
    /// layer 1. The bed update methods read rows in the same order.
    /// </summary>
    private bool sedflume;
     
    /// <summary>
    /// Rebuilds the grid for one cell. It adds a read-only header row, then the fixed property
    /// rows, recording each row's index, then the rows for the layer's parameter. For a dry cell it
    /// stops after the fixed rows. A null cell leaves the table untouched.
    /// </summary>
    public void BindCell(DataGridView table, Cell cell, IFieldLayer layer, Model model, float[] data)
    {
        if (cell == null)
        {
            return;
        }
        // Cell IDs are 1-based and the model arrays are 0-based, so ID 1 reads index 0. The same
        // conversion appears in every method here.
        var cellIdx = cell.ID - 1;

        table.MultiSelect = true;
        // Clearing first makes the indexes that Rows.Add returns start again at 0, which keeps the
        // stored row indexes valid for this bind only.
        table.Rows.Clear();
        // The header row shows ID + 1, the column and the row. It is made read-only and
        // highlighted, and it takes index 0.
        table.Rows.Add("L - I - J", string.Format("{0} - {1} - {2}", cell.ID + 1, cell.Col, cell.Row));
        table.Rows[0].ReadOnly = true;
        table[1, 0].Style.BackColor = System.Drawing.Color.LightBlue;

        // Rows.Add returns the new row's index. Example: after the header at 0, Bottom Elevation
        // gets 1, Delta X 2, Delta Y 3, depth or surface 4, Roughness 5, Angle 6 and Cell Type 7.
        m_Elev = table.Rows.Add("Bottom Elevation", cell.BELV.ToString("F3"));
        m_DX = table.Rows.Add("Delta X", cell.DX.ToString("F4"));
        m_DY = table.Rows.Add("Delta Y", cell.DY.ToString("F4"));
        // The property pattern matches only a non-null layer whose parameter is Pwsel or
        // WaterElevation. That case shows surface = BELV + Depth instead of depth, e.g. 2.000 +
        // 1.500 shows 3.500.
        if (layer is { Parameter.ID: Parameters.Pwsel or Parameters.WaterElevation })
        {
            m_Depth = -1;
            m_Wsel = table.Rows.Add("Water Surface", (cell.BELV + cell.Depth).ToString("F3"));
        }
        else
        {
            m_Wsel = -1;
            m_Depth = table.Rows.Add("Water Depth", cell.Depth.ToString("F3"));
        }
        m_Roughtness = table.Rows.Add("Roughness", cell.Rough.ToString("F5"));
        m_Angle = table.Rows.Add("Angle", cell.Angle.ToString("F3"));
        m_Code = table.Rows.Add("Cell Type", cell.Code);
        // The tooltip goes on the row just added, which is the Cell Type row.
        table.Rows[table.RowCount - 1].Cells[1].ToolTipText = "1: North East, 2: South East, 3: South West, 4: North West, 5: Quadrilateral";
        // The parameter block begins after the Cell Type row. With vegetation on, it begins after
        // the Vegetation Class row instead. Example: Cell Type at 7 and vegetation at 8 put the
        // first parameter row at 9.
        m_LastRow = m_Code;
        if (model.IsVegetationOn)
        {
            m_VegClass = table.Rows.Add("Vegetation Class", cell.Veg);
            m_LastRow = m_VegClass;
        }
        // A cell whose depth is at or below HOFF gets no parameter rows, and the method returns
        // before making the parent visible. For such cells the row-count guards in the update
        // methods return early.
        if (cell.Depth <= model.HOFF)
        {
            return;
        }

        // Layer and class counts size the row blocks below. The update side recomputes its own
        // counts from the same model properties.
        var nLayers = model.Grid.KC;
        var bedLayers = model.KB;
        var nSedClass = model.NSXD;
        var nToxClass = model.ChemFate.ClassCount;
        sedflume = model.SedimentModule.IsSedZLJ;

        // Each case appends rows in the layout that the matching case in the data-taking
        // UpdateCell reads back, counting from m_LastRow + 1.
        if (layer is not null && model is not null)
        {
            var wq = model.WQModule;
            var wave = model.WaveModule;
            var sed = model.SedimentModule;
            var bed = model.SedimentBed;
            var par = layer.Parameter;
            switch (par.ID)
            {
                case Parameters.Psalt:
                    AddRows(table, par, model.SaltModule.GetIC(cellIdx), nLayers, 1);
                    break;
                case Parameters.Ptemp:
                    AddRows(table, par, model.TempModule.GetIC(cellIdx), nLayers, 1);
                    break;
                case Parameters.Pdye:
                    AddRowsDye(table, cellIdx, layer.ClassOption, model);
                    break;
                case Parameters.PinterPhase:
                    // Interphase is a single row holding the cell's current display value, which
                    // the update reads back from the first parameter row.
                    table.Rows.Add(par.Name, data[cellIdx]);
                    break;
                case Parameters.Pbedthk: //bed depth
                    AddRowsBed(table, par, sed.ThicknessIC[cellIdx], bedLayers, 1);
                    break;
                case Parameters.Pbedwd: //bed density
                    AddRowsBed(table, par, sed.WetDensityIC[cellIdx], bedLayers, 1);
                    break;
                case Parameters.Pbedmass: //Bed Mass
                    // ClassOption 0 means all classes. Any other value is a 1-based class number,
                    // so ClassOption 2 reads MassIC[1].
                    if (layer.ClassOption == 0)
                    {
                        // Stored masses are multiplied by 0.001 for display, and UpdateRowsBedMass
                        // multiplies the edited text by 1000. Example: a stored 2500 shows as
                        // 2.5000.
                        AddRowsBed(table, par, bed.MassByCell(cellIdx), bedLayers, nSedClass, 0.001f);
                    }
                    else
                    {
                        AddRowsBed(table, par, sed.MassIC[layer.ClassOption - 1][cellIdx], bedLayers, 0.001f);
                    }
                    break;
                case Parameters.Pbedfrac: //Bed Mass Fractional Composition

                    if (layer.ClassOption == 0)
                    {
                        // The all-class fraction view passes nSedClass, so one bed block is listed
                        // per sediment class.
                        AddRowsBed(table, par, bed.FracByCell(cellIdx), bedLayers, nSedClass , 1f);
                    }
                    else
                    {
                        AddRowsBed(table, par, sed.FractionIC[layer.ClassOption - 1][cellIdx], bedLayers, 1);
                    }
                    break;
                case Parameters.Pbedpor: //bed porosity
                    AddRowsBed(table, par, sed.PorosityIC[cellIdx], bedLayers, 1);
                    break;
                case Parameters.Pbedtox: //bed toxics
                    if (layer.ClassOption == 0)//ALL
                    {
                        // All toxic classes are listed in the bed, one block of bed layers per
                        // class.
                        AddRowsBed(table, par, model.ChemFate.ToxBedByCell(cellIdx), bedLayers, nToxClass);
                    }
                    else
                    {
                        AddRowsBed(table, par,   model.ChemFate.ICBed[layer.ClassOption-1][cellIdx], bedLayers, 1);
                    }
                    break;
                case Parameters.Pch:
                    if (layer.ClassOption == 0)
                    {
                        // All toxic classes are listed in the water column, class by class, each
                        // class from the top layer down.
                        AddRows(table, par, model.ChemFate.ToxWCByCell(cellIdx), nLayers, nToxClass);
                    }
                    else
                    {
                        AddRows(table, par,  model.ChemFate.ICWater[layer.ClassOption - 1][cellIdx], nLayers);
                    }
                    break;
                case Parameters.Psas:
                // Psas and Pssc share sed.IC. GetIC returns every class for the cell, while the
                // single-class branch reads class ClassOption - 1.
                case Parameters.Pssc:
                    if (layer.ClassOption == 0)
                    {
                        AddRows(table, par, sed.GetIC(cellIdx), nLayers, nSedClass);
                    }
                    else
                    {
                        AddRows(table, par, sed.IC[layer.ClassOption - 1][cellIdx], nLayers);
                    }
                    break;
                case Parameters.Pfl0:
                case Parameters.Pfl8:
                case Parameters.Pfl28:
                    // All three flux parameters show the same three rows, and only when the
                    // benthic flux conditions in AddRowsFlux hold.
                    AddRowsFlux(table, cellIdx, model);
                    break;
                case Parameters.Pbedcore:
                    // The core number is shown as one row straight from the ZLJ sediment data.
                    table.Rows.Add(par.Name, model.SedimentModule.SedZLJ.LCORENO[cellIdx]);
                    break;
                case Parameters.Pch1:
                    // Each Pch n case lists water quality component n - 1 through GetWQIC, one row
                    // per layer.
                    AddRows(table, par, wq.GetWQIC(cellIdx, 0), nLayers);
                    break;
                case Parameters.Pch2:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 1), nLayers);
                    break;
                case Parameters.Pch3:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 2), nLayers);
                    break;
                case Parameters.Pch4:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 3), nLayers);
                    break;
                case Parameters.Pch5:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 4), nLayers);
                    break;
                case Parameters.Pch6:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 5), nLayers);
                    break;
                case Parameters.Pch7:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 6), nLayers);
                    break;
                case Parameters.Pch8:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 7), nLayers);
                    break;
                case Parameters.Pch9:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 8), nLayers);
                    break;
                case Parameters.Pch10:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 9), nLayers);
                    break;
                case Parameters.Pch11:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 10), nLayers);
                    break;
                case Parameters.Pch12:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 11), nLayers);
                    break;
                case Parameters.Pch13:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 12), nLayers);
                    break;
                case Parameters.Pch14:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 13), nLayers);
                    break;
                case Parameters.Pch15:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 14), nLayers);
                    break;
                case Parameters.Pch16:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 15), nLayers);
                    break;
                case Parameters.Pch17:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 16), nLayers);
                    break;
                case Parameters.Pch18:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 17), nLayers);
                    break;
                case Parameters.Pch19:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 18), nLayers);
                    break;
                case Parameters.Pch20:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 19), nLayers);
                    break;
                case Parameters.Pch21:
                    AddRows(table, par, wq.GetWQIC(cellIdx, 20), nLayers);
                    break;
                case Parameters.Pwqzone:
                    // Zone numbers are integers, so they are converted to float for display. The
                    // int[][] UpdateRowsWC reads them back.
                    AddRows(table, par, Array.ConvertAll(wq.WQZone[cellIdx], Convert.ToSingle), nLayers);
                    break;
                case Parameters.Pwsh:
                case Parameters.Pwdir:
                case Parameters.Pwper:
                case Parameters.Pwsxx:
                case Parameters.Pwsxy:
                case Parameters.Pwsyy:
                case Parameters.Pwlen:
                case Parameters.Pwulc:
                case Parameters.Pwdiss:
                case Parameters.Pwuorb:
                    // Every wave parameter shows the same six wave rows, whatever the chosen one.
                    AddRowsWave(table, par, wave.GetWaveIC(cellIdx));
                    break;
                    
            }
        }

        // Shown only for wet cells, because dry cells returned earlier.
        table.Parent.Visible = true;
    }

    /// <summary>
    /// Lists a single profile from the top layer kl - 1 down to layer 1, one row per layer. A unit
    /// abbreviation is added when the parameter has display units. Example: kl = 3 gives Lyr3,
    /// Lyr2, Lyr1, so row m_LastRow + 1 holds index 2. Null data adds nothing.
    /// </summary>
    private void AddRows(DataGridView table, Parameter.Parameter par, float[] data, int kl)
    {
        if (data == null)
        {
            return;
        }

        for (var k = kl - 1; k >= 0; k--)
        {
            if (par.DisplayUnits is null)
            {
                table.Rows.Add(string.Format("{0} Lyr{1}", par.Name, k + 1), data[k].ToString("F4"));
            }
            else
            {
                table.Rows.Add(string.Format("{0} ({1}) Lyr{2}", par.Name, par.DisplayUnits.Abbr, k + 1), data[k].ToString("F4"));
            }
        }
    }
    /// <summary>
    /// With one class this delegates to data[0]. Otherwise it lists class blocks in order, each
    /// from the top layer down. Example: two classes and two layers give Cls1-Lyr2, Cls1-Lyr1,
    /// Cls2-Lyr2, Cls2-Lyr1, the order the all-class UpdateRowsWC reads.
    /// </summary>
    private void AddRows(DataGridView table, Parameter.Parameter par, float[][] data, int kl, int nClass)
    {
        if (data == null)
        {
            return;
        }
        if (nClass == 1)
        {
            AddRows(table, par, data[0], kl);
        }
        else
        {
            for (var i = 0; i < nClass; i++)
            {
                for (var k = kl - 1; k >= 0; k--)
                {
                    table.Rows.Add(string.Format("{0} ({1}) Cls{2}-Lyr{3}", par.Name, par.DisplayUnits.Abbr, i + 1, k + 1), data[i][k].ToString("F4"));
                }
            }
        }
    }

    /// <summary>
    /// Lists one bed profile, scaled by ratio for display only; the stored array is not changed.
    /// The sedflume flag picks bottom-up or top-down order, and UpdateRowsBed walks rows in the
    /// same direction.
    /// </summary>
    private void AddRowsBed(DataGridView table, Parameter.Parameter par, float[] data, int kb, float ratio = 1f)
    {
        if (data == null)
        {
            return;
        }

        // In sedflume mode Lyr1 comes first. Example: kb = 3 gives Lyr1, Lyr2, Lyr3.
        if (sedflume)
        {
            for (var k = 0; k < kb; k++)
            {
                table.Rows.Add(string.Format("{0} ({1}) Lyr{2}", par.Name, par.DisplayUnits.Abbr, k + 1), (ratio * data[k]).ToString("F4"));
            }
            return;
        }

        // Outside sedflume mode the top layer comes first. Example: kb = 3 gives Lyr3, Lyr2, Lyr1.
        for (var k = kb - 1; k >= 0; k--)
        {
            table.Rows.Add(string.Format("{0} ({1}) Lyr{2}", par.Name, par.DisplayUnits.Abbr, k + 1), (ratio * data[k]).ToString("F4"));
        }

    }
    /// <summary>
    /// Lists one bed block per class, each in the sedflume-dependent order and scaled by ratio.
    /// UpdateRowsBEDClass and UpdateRowsBedMass rely on class-major blocks of exactly kb rows.
    /// </summary>
    private void AddRowsBed(DataGridView table, Parameter.Parameter par, float[][] data, int kb, int nClass, float ratio = 1f)
    {
        if (data == null)
        {
            return;
        }

        if (nClass == 1)
        {
            AddRowsBed(table, par, data[0], kb, ratio);
        }
        else
        {
            for (var i = 0; i < nClass; i++)
            {
                if (sedflume)
                {
                    for (var k = 0; k < kb; k++)
                    {
                        table.Rows.Add(string.Format("{0} ({1}) Cls{2}-Lyr{3}", par.Name, par.DisplayUnits.Abbr, i + 1, k + 1), (data[i][k] * ratio).ToString("F4"));
                    }
                }
                else
                {
                    for (var k = kb - 1; k >= 0; k--)
                    {
                        table.Rows.Add(string.Format("{0} ({1}) Cls{2}-Lyr{3}", par.Name, par.DisplayUnits.Abbr, i + 1, k + 1), (data[i][k] * ratio).ToString("F4"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lists tracer values per layer, labelled with each class's NameWithID. clsIdx 0 lists every
    /// tracer class, each from the top layer down, matching the all-class branch of UpdateRowsWC.
    /// Any other value lists class clsIdx - 1 only.
    /// </summary>
    private void AddRowsDye(DataGridView table, int cellIdx, int clsIdx, Model model)
    {
        if (clsIdx == 0)//ALL
        {
            var ss = model.TracerModule.GetIC(cellIdx);
            for (var i = 0; i < model.TracerModule.ClassCount; i++)
            {
                for (var k = model.Grid.KC - 1; k >= 0; k--)
                {
                    table.Rows.Add(string.Format("{0} - Lyr{1}", model.TracerModule.Classes[i].NameWithID(), k + 1), ss[i][k].ToString("F4"));
                }
            }
        }
        else
        {
            var data = model.TracerModule.IC[clsIdx - 1][cellIdx];
            for (var k = model.Grid.KC - 1; k >= 0; k--)
            {
                table.Rows.Add(string.Format("{0} - Lyr{1}", model.TracerModule.Classes[clsIdx-1].NameWithID(), k + 1), data[k].ToString("F4"));
            }
        }
    }
   
    /// <summary>
    /// Adds three rows only when the water quality module and its SD submodule exist and IWQBEN is
    /// 2. They show the mud and sand flux zones and the mud percentage. UpdateFlux applies the same
    /// checks and reads rows m_LastRow + 1 to + 3 in this order.
    /// </summary>
    private void AddRowsFlux(DataGridView table, int cellIdx, Model model)
    {
        var wq = model.WQModule;
        if (wq == null)
        {
            return;
        }
        var sd = wq.SubModules.SD;
        if (sd == null)
        {
            return;
        }

        if (wq.IWQBEN != 2)
        {
            return;
        }

        table.Rows.Add("Flux Zone: Mud", sd.IBENMAP[0][cellIdx].ToString());
        table.Rows.Add("Flux Zone: Sand", sd.IBENMAP[1][cellIdx].ToString());
        table.Rows.Add("% Mud", sd.XBENMUD[cellIdx].ToString("F4"));

    }
    /// <summary>
    /// Lists six wave values from data[0] to data[5] in a fixed order. UpdateWave maps rows
    /// m_LastRow + 1 to + 6 onto Height, Sxx, Syy, Sxy, Dissipation and Direction, so both methods
    /// must keep the same order.
    /// </summary>
    private void AddRowsWave(DataGridView table, Parameter.Parameter par, float[] data)
    {
        if (data == null)
        {
            return;
        }

        table.Rows.Add("Wave Height (m)", data[0].ToString("F4"));
        table.Rows.Add("Wave Sxx (kg/s²)", data[1].ToString("F4"));
        table.Rows.Add("Wave Syy (kg/s²)", data[2].ToString("F4"));
        table.Rows.Add("Wave Sxy (kg/s²)", data[3].ToString("F4"));
        table.Rows.Add("Wave Dissip (m/s³)", data[4].ToString("F4"));
        table.Rows.Add("Wave Angle (deg)", data[5].ToString("F4"));
    }

    /// <summary>
    /// Copies the fixed property rows back onto the cell. Each row is parsed with the current value
    /// as the fallback. Bottom elevation and depth are gathered first and applied together at the
    /// end. The other UpdateCell overloads call this before handling their parameter rows.
    /// </summary>
    public void UpdateCell(DataGridView table, Cell cell, Model model)
    {
        // Starting from the cell's own values means an absent row keeps the current elevation and
        // depth.
        var bottomElev = cell.BELV;
        var depth = cell.Depth;
        var cellIdx = cell.ID - 1;

        // Bottom elevation is held in a local and only applied through UpdateBottomDepth at the
        // end, together with the depth.
        if (m_Elev != -1)
        {
            bottomElev = Parse.ParseFltSafe(table.Rows[m_Elev].Cells[1].Value.ToString(), bottomElev);
        }
        if (m_DX != -1)
        {
            cell.DX = Parse.ParseFltSafe(table.Rows[m_DX].Cells[1].Value.ToString(), cell.DX);
        }
        if (m_DY != -1)
        {
            cell.DY = Parse.ParseFltSafe(table.Rows[m_DY].Cells[1].Value.ToString(), cell.DY);
        }
        if (m_Depth != -1)
        {
            depth = Parse.ParseFltSafe(table.Rows[m_Depth].Cells[1].Value.ToString(), depth);
        }
        if (m_Roughtness != -1)
        {
            cell.Rough = Parse.ParseFltSafe(table.Rows[m_Roughtness].Cells[1].Value.ToString(), cell.Rough);
        }
        if (m_Xc != -1)
        {
            cell.Xc = Parse.ParseDblSafe(table.Rows[m_Xc].Cells[1].Value.ToString(), cell.Xc);
        }
        if (m_Yc != -1)
        {
            cell.Yc = Parse.ParseDblSafe(table.Rows[m_Yc].Cells[1].Value.ToString(), cell.Yc);
        }
        if (m_Angle != -1)
        {
            cell.Angle = Parse.ParseDblSafe(table.Rows[m_Angle].Cells[1].Value.ToString(), cell.Angle);
        }
        if (m_Code != -1)
        {
            cell.Code = Parse.ParseInt(table.Rows[m_Code].Cells[1].Value.ToString(), cell.Code);
        }
        // A water surface row overrides depth. It is read after bottomElev, so the edited bottom
        // is used. Example: bottom edited to 1.0 and surface 4.0 give depth 3.0.
        if (m_Wsel != -1)
        {
            var wsel = Parse.ParseFltSafe(table.Rows[m_Wsel].Cells[1].Value.ToString());
            depth = wsel - bottomElev;
        }
        if (m_VegClass != -1)
        {
           var vegValue = Parse.ParseInt(table.Rows[m_VegClass].Cells[1].Value.ToString(), cell.Veg);
            cell.Veg = vegValue;
        }
        // Applies the new bottom and depth together with the model's HOFF threshold.
        cell.UpdateBottomDepth(bottomElev, depth, model.HOFF);
    }

    /// <summary>
    /// Used when there is no display array to refresh. It applies the fixed property rows, then
    /// redraws the layer for grid geometry parameters. Exceptions from parsing, indexing or the
    /// Layer cast are shown in an error dialog instead of propagating.
    /// </summary>
    public void UpdateCell(DataGridView table, Cell cell, Parameters parId, Model model, IFieldLayer layer)
    {
        if (table == null || cell == null)
        {
            return;
        }
        var cellIdx = cell.ID - 1;
        try
        {
            UpdateCell(table, cell, model);

            var data = new float[model.Grid.KC];
            if (model is not null)
            {
                switch (parId)
                {
                    case Parameters.PCrAng:
                    case Parameters.PCrSc:
                    case Parameters.Pgrid:
                        ((Layer)layer).ReDraw();
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            Common.SystemHelpers.DialogService.Show(ex.Message, "Error",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// For integer arrays the scaled value is clamped by the parameter's range, then truncated by
    /// the int cast. Example: 3 * 1 + 0.7 = 3.7 stores 3 if 3.7 is in range.
    /// </summary>
    private void UpdateCellValue(Cell cell, float scale, float offset, IFieldLayer layer, int[] IC, float[] data)
    {
        var cellIdx = cell.ID - 1;
        var v = IC[cellIdx] * scale + offset;
        IC[cellIdx] = (int)layer.Parameter.ValueInRange(v);
        data[cellIdx] = IC[cellIdx];
    }
    /// <summary>
    /// Scales one cell of a per-cell float array, clamps it to the parameter's range and mirrors it
    /// into the display array.
    /// </summary>
    private void UpdateCellValue(Cell cell, float scale, float offset, IFieldLayer layer, float[] IC, float[] data)
    {
        var cellIdx = cell.ID - 1;
        var v = IC[cellIdx] * scale + offset;
        IC[cellIdx] = layer.Parameter.ValueInRange(v);
        data[cellIdx] = IC[cellIdx];
    }
    /// <summary>
    /// The array is indexed [cell][layer]. LayerOption 0 uses layer index 0, otherwise LayerOption
    /// - 1. Example: LayerOption 3 edits IC[cellIdx][2].
    /// </summary>
    private void UpdateCellValue(Cell cell, float scale, float offset, IFieldLayer layer, float[][] IC, float[] data)
    {
        var cellIdx = cell.ID - 1;
        var lay = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;
        var v = IC[cellIdx][lay] * scale + offset;
        IC[cellIdx][lay] = layer.Parameter.ValueInRange(v);
        data[cellIdx] = IC[cellIdx][lay];
    }


    /// <summary>
    /// The first SD index is pos + class offset + layer offset, and only element [cellIdx][0] is
    /// scaled. Example: pos 3, ClassOption 2, LayerOption 0 give iidx = 3 + 1 + 0 = 4.
    /// </summary>
    private void UpdateCellValue4SD(Cell cell, float scale, float offset, int pos, IFieldLayer layer, float[] data)
    {
        if (layer.Model.WQModule.SubModules.SD.SD == null)
        {
            return;
        }
        float[][][] SD = layer.Model.WQModule.SubModules.SD.SD;
        var cls = layer.ClassOption > 0 ? layer.ClassOption - 1 : 0;
        var lay = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;
        var cellIdx = cell.ID - 1;
        var iidx = pos + cls + lay;
        var v = SD[iidx][cellIdx][0] * scale + offset;
        SD[iidx][cellIdx][0] = layer.Parameter.ValueInRange(v);
        data[cellIdx] = SD[iidx][cellIdx][0];
    }

    /// <summary>
    /// Acts only when the SD array exists and IWQBEN is 0. WQC47[pos, 0, 0] has no cell index, so
    /// one entry is scaled and the cell's display slot mirrors it.
    /// </summary>
    private void UpdateCellValue4SF(Cell cell, float scale, float offset, int pos, Model model, float[] data)
    {
        if (model.WQModule.SubModules.SD.SD == null)
        {
            return;
        }

        if (model.WQModule.IWQBEN != 0)
        {
            return;
        }

        var cellIdx = cell.ID - 1;
        model.WQModule.SubModules.SD.WQC47[pos, 0, 0] = model.WQModule.SubModules.SD.WQC47[pos, 0, 0] * scale + offset;
        data[cellIdx] = model.WQModule.SubModules.SD.WQC47[pos, 0, 0];
    }

    /// <summary>
    /// The array is indexed [class][cell][layer]. ClassOption 0 maps to class 0, otherwise
    /// ClassOption - 1.
    /// </summary>
    private void UpdateCellValue(Cell cell, float scale, float offset, IFieldLayer layer, float[][][] IC, float[] data)
    {
        var cellIdx = cell.ID - 1;
        var cls = layer.ClassOption > 0 ? layer.ClassOption - 1 : 0;
        if (layer.Parameter.ID == Parameters.Pssc)
        {
            // For Pssc the class index is shifted by model.NSED. Example: NSED = 2 and ClassOption
            // 1 give IC[2].
            cls = layer.Model.NSED + (layer.ClassOption - 1);
        }

        var lay = layer.LayerOption > 0 ? layer.LayerOption - 1 : 0;
        var v = IC[cls][cellIdx][lay] * scale + offset;

        // LayerOption 0 means all layers. Each layer then gets v, which is scaled from the layer
        // at index 0. Otherwise only the chosen layer is scaled and clamped.
        if (layer.LayerOption == 0)
        {
            var nLayers = IC[0][0].Length;
            for (var i = 0; i < nLayers; i++)
            {
                IC[cls][cellIdx][i] = v;
            }
        }
        else
        {
            IC[cls][cellIdx][lay] = layer.Parameter.ValueInRange(v);
        }

        data[cellIdx] = IC[cls][cellIdx][lay];
    }

    /// <summary>
    /// Reads kb bed rows starting at m_LastRow + 1, in the same direction AddRowsBed wrote them.
    /// Each value is clamped into IC[cellIdx][k]. The cell's display value is then recomputed from
    /// the edited profile. If no parameter rows follow m_LastRow, nothing changes.
    /// </summary>
    private void UpdateRowsBed(Model model, IFieldLayer layer, Cell cell, DataGridView table, int kb, float[][] IC, float[] data)
    {
        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var cellIdx = cell.ID - 1;
        var valIdx = 0;

        float v;
        float cellValue;

        if (sedflume)
        {
            for (var k = 0; k < kb; k++)
            {
                v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                IC[cellIdx][k] = layer.Parameter.ValueInRange(v);
                valIdx++;
            }
        }
        else
        {
            // valIdx counts rows down the grid while k goes from the top layer down. Example: kb =
            // 3 maps row + 1 to k = 2, row + 2 to k = 1 and row + 3 to k = 0.
            for (var k = kb - 1; k >= 0; k--)
            {
                v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                IC[cellIdx][k] = layer.Parameter.ValueInRange(v);
                valIdx++;
            }
        }
        //Re - Calculates the bed property amount in the cell 
        cellValue = VerticalAggregation.AggregationBedCell(cellIdx, layer.LayerOption, model.SedimentModule.TopLayerIC, kb, model.SedimentModule.ThicknessIC, IC);
        data[cellIdx] = cellValue;
    }
    /// <summary>
    /// Reads per-class bed rows back into IC[class][cell][layer]. The display value is then
    /// aggregated from the per-layer sum over all classes, or from the single class's own profile.
    /// </summary>
    private void UpdateRowsBEDClass(Model model, IFieldLayer layer, Cell cell, DataGridView table, int nClass, int kb, float[][][] IC, float[] data)
    {
        if (data == null)
        {
            return;
        }
        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var lay = new float[kb];
        var cellIdx = cell.ID - 1;
        var valIdx = 0;
        var chg = layer.ClassOption - 1;

        float v;

        if (layer.ClassOption == 0) //ALL
        {
            for (var n = 0; n < nClass; n++)
            {
                for (var k = kb - 1; k >= 0; k--)
                {
                    // The row index is computed from n and k rather than from valIdx. Example: kb
                    // = 3, n = 1, k = 0, not sedflume give m_LastRow + 3 + 2 + 1, the last row of
                    // class 2's block.
                    v = Parse.ParseFltSafe(table.Rows[m_LastRow + n * kb + (sedflume ? k : kb - 1 - k) + 1].Cells[1].Value.ToString());
                    IC[n][cellIdx][k] = layer.Parameter.ValueInRange(v);
                    valIdx++;
                }
            }
            // Sums every class per layer, so the aggregate reflects the whole bed at that layer.
            for (var k = kb - 1; k >= 0; k--)
            {
                lay[k] = 0;
                for (var n = 0; n < nClass; n++)
                {
                    lay[k] += IC[n][cellIdx][k];
                }
            }
        }
        else
        {
            for (var k = kb - 1; k >= 0; k--)
            {
                v = Parse.ParseFltSafe(table.Rows[m_LastRow + (sedflume ? k : kb - 1 - k) + 1].Cells[1].Value.ToString());
                IC[layer.ClassOption - 1][cellIdx][k] = layer.Parameter.ValueInRange(v);
                lay[k] = IC[layer.ClassOption - 1][cellIdx][k];
                valIdx++;
            }
        }
        //Re - Calculates the bed property amount in the cell 
        var bedIC = new float[cellIdx + 1][];
        bedIC[cellIdx] = lay;
        data[cellIdx] = VerticalAggregation.AggregationBedCell(cellIdx, layer.LayerOption, model.SedimentModule.TopLayerIC, kb, model.SedimentModule.ThicknessIC, bedIC);
    }
    /// <summary>
    /// Reads bed mass rows for all classes or for one class. Display units are converted back by
    /// multiplying by 1000 before clamping. The cell's aggregate mass is then recomputed over every
    /// sediment class.
    /// </summary>
    private void UpdateRowsBedMass(Model model, IFieldLayer layer, Cell cell, DataGridView table, int kb, float[][][] IC, float[] data)
    {
        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var cellIdx = cell.ID - 1;
        var valIdx = 0;
        float v;
        float cellValue;

        // ClassOption 0 covers classes 0 to NSXD - 1. Otherwise only one class is read. Example:
        // ClassOption 2 runs n = 1 only.
        var firstClass = layer.ClassOption == 0 ? 0 : layer.ClassOption - 1;
        var endClass = layer.ClassOption == 0 ? model.NSXD : layer.ClassOption;
        for (var n = firstClass; n < endClass; n++)
        {
            if (sedflume)
            {
                for (var k = 0; k < kb; k++)
                {
                    v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                    // Undoes the 0.001 display factor. Example: text 2.5 stores 2500 before the
                    // range clamp.
                    IC[n][cellIdx][k] = layer.Parameter.ValueInRange(v * 1000);
                    valIdx++;
                }
            }
            else
            {
                for (var k = kb - 1; k >= 0; k--)
                {
                    v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                    IC[n][cellIdx][k] = layer.Parameter.ValueInRange(v * 1000);
                    valIdx++;
                }
            }

        }
        //Re - Calculates the bed property amount in the cell 
        cellValue = VerticalAggregation.AggregationBedCell(model, cellIdx, 1, model.SedimentModule.SedOrg.TotalClassCount, layer.LayerOption, model.SedimentModule.TopLayerIC, kb, model.SedimentModule.ThicknessIC, IC);
        // Converts the aggregate back to display units, so 2500 shows as 2.5.
        data[cellIdx] = cellValue * 0.001f;
    }
    /// <summary>
    /// Reads kl water-column rows top-down into IC[cellIdx][k] and clamps each value. The layer's
    /// display value is then recomputed by vertical aggregation over the cell's depth and bottom
    /// elevation at the layer's level.
    /// </summary>
    private void UpdateRowsWC(Model model, IFieldLayer layer, Cell cell, DataGridView table, int kl, float[][] IC, float[] data)
    {
        if (data == null)
        {
            return;
        }

        //Check before update data.
        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var lay = new float[kl];
        var cellIdx = cell.ID - 1;
        var valIdx = 0;

        float v;
        float[] cellValue;

        for (var k = kl - 1; k >= 0; k--)
        {
            v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
            IC[cellIdx][k] = layer.Parameter.ValueInRange(v);
            lay[k] = IC[cellIdx][k];
            valIdx++;
        }
        //Re - Calculates the vertical aggregation value of the cell 
        cellValue = VerticalAggregation.AggregationWCbyCell(model, cell, layer.LayerOption, lay, cell.Depth, cell.BELV, layer.Level);
        data[cellIdx] = cellValue[0];
    }
    /// <summary>
    /// Same row layout as the float version, for integer arrays such as water quality zones.
    /// </summary>
    private void UpdateRowsWC(Model model, IFieldLayer layer, Cell cell, DataGridView table, int kl, int[][] IC, float[] data)
    {
        if (data == null)
        {
            return;
        }

        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var lay = new float[kl];
        var cellIdx = cell.ID - 1;
        var valIdx = 0;

        int v;
        float[] cellValue;

        for (var k = kl - 1; k >= 0; k--)
        {
            // Zone text is parsed as a number and rounded, and text that cannot be parsed keeps
            // the current zone number before the range clamp.
            v = (int)Math.Round(Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString(), IC[cellIdx][k]));
            IC[cellIdx][k] = (int)layer.Parameter.ValueInRange(v);

            lay[k] = IC[cellIdx][k];
            valIdx++;
        }

        //Re - Calculates the vertical aggregation value of the cell 
        cellValue = VerticalAggregation.AggregationWCbyCell(model, cell, layer.LayerOption, lay, cell.Depth, cell.BELV, layer.Level);
        data[cellIdx] = cellValue[0];
    }
    /// <summary>
    /// Reads class-major blocks of kl rows when ClassOption is 0, or a single class otherwise. It
    /// then aggregates the per-layer sum over classes, or the single profile, into the display
    /// value. The row order matches AddRows and AddRowsDye.
    /// </summary>
    private void UpdateRowsWC(Model model, IFieldLayer layer, Cell cell, DataGridView table, int nClass, int kl, float[][][] IC, float[] data)
    {
        if (data == null)
        {
            return;
        }

        if (table.Rows.Count <= m_LastRow + 1)
        {
            return;
        }

        var lay = new float[kl];
        var cellIdx = cell.ID - 1;
        var valIdx = 0;
        var chg = layer.ClassOption - 1;

        if (layer.Parameter.ID == Parameters.Pssc)
        {
            chg = model.NSED + (layer.ClassOption - 1);
        }

        float v;
        float[] cellValue;

        if (layer.ClassOption == 0) //ALL
        {
            for (var n = 0; n < nClass; n++)
            {
                for (var k = kl - 1; k >= 0; k--)
                {
                    v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                    IC[n][cellIdx][k] = layer.Parameter.ValueInRange(v);
                    valIdx++;
                }
            }
            // Sums every class at each layer before aggregation. Example: two classes with 3 and 4
            // at a layer give 7.
            for (var k = kl - 1; k >= 0; k--)
            {
                lay[k] = 0;
                for (var n = 0; n < nClass; n++)
                {
                    lay[k] += IC[n][cellIdx][k];
                }
            }
        }
        else
        {
            for (var k = kl - 1; k >= 0; k--)
            {
                v = Parse.ParseFltSafe(table.Rows[m_LastRow + valIdx + 1].Cells[1].Value.ToString());
                IC[layer.ClassOption - 1][cellIdx][k] = layer.Parameter.ValueInRange(v);
                lay[k] = IC[layer.ClassOption - 1][cellIdx][k];
                valIdx++;
            }
        }
        //Re - Calculates the vertical aggregation value of the cell 
        cellValue = VerticalAggregation.AggregationWCbyCell(model, cell, layer.LayerOption, lay, cell.Depth, cell.BELV, layer.Level);
        data[cellIdx] = cellValue[0];
    }
    /// <summary>
    /// Applies the fixed property rows, then writes the parameter rows and refreshes data[cellIdx]
    /// for the given parameter. The cases mirror BindCell's layout. Errors are shown in a dialog
    /// rather than thrown.
    /// </summary>
    public void UpdateCell(DataGridView table, Cell cell, Parameters parId, Model model, float[] data, IFieldLayer layer)
    {
        if (table == null || cell == null)
        {
            return;
        }
        var cellIdx = cell.ID - 1;
        var nl = model.Grid.KC;
        var bl = model.KB;
        // Class counts drop to 0 when a module is off. The all-class loops then read no rows, and
        // the per-layer sums stay 0.
        var ns = model.IsSedimentOn ? model.NSXD : 0;
        var nx = model.ChemFate.Enabled ? model.ChemFate.ClassCount : 0;
        var nf = model.TracerModule.Enabled ? model.TracerModule.ClassCount : 0;
        try
        {
            UpdateCell(table, cell, model);

            if (model is not null)
            {
                var wq = model.WQModule;
                var sed = model.SedimentModule;
                var bed = model.SedimentBed;

                switch (parId)
                {
                    case Parameters.PCrAng:
                    case Parameters.PCrSc:
                    case Parameters.Pgrid:
                        ((Layer)layer).ReDraw();
                        break;
                    // The cell was already updated by the fixed-row pass, so these cases only copy
                    // the result into the display array.
                    case Parameters.Pbedelvbound:
                    case Parameters.Bottom_Elevation:
                        if (data == null)
                        {
                            break;
                        }
                        data[cellIdx] = cell.BELV;
                        break;
                    case Parameters.Pdepavg:
                    case Parameters.WaterDepth:
                        if (data == null)
                        {
                            break;
                        }
                        data[cellIdx] = cell.Depth;
                        break;
                    case Parameters.Pwsel:
                    case Parameters.WaterElevation:
                        if (data == null)
                        {
                            break;
                        }
                        data[cellIdx] = cell.BELV + cell.Depth;
                        break;
                    // Roughness is also copied onto the model grid's cell at the same index.
                    case Parameters.Pvegrough:
                    case Parameters.BotRough:
                        if (data == null)
                        {
                            return;
                        }
                        data[cellIdx] = cell.Rough;
                        model.Grid.Cells[cellIdx].Rough = cell.Rough;
                        break;
                    case Parameters.Psalt:
                        // Salt and temperature are read as a single class through the class-array
                        // overload.
                        UpdateRowsWC(model, layer, cell, table, 1, nl, model.SaltModule.IC, data);
                        break;
                    case Parameters.Ptemp:
                        UpdateRowsWC(model, layer, cell, table, 1, nl, model.TempModule.IC, data);
                        break;
                    case Parameters.Pdye:
                        UpdateRowsWC(model, layer, cell, table, nf, nl, model.TracerModule.IC, data);
                        break;
                    case Parameters.Pch:
                        UpdateRowsWC(model, layer, cell, table, nx, nl,  model.ChemFate.ICWater, data);
                        break;
                    // Reads the first parameter row, clamps it and stores it as an integer in the
                    // bed map.
                    case Parameters.PinterPhase:
                        if (table.Rows.Count <= m_LastRow + 1)
                        {
                            break;
                        }

                        var v = Convert.ToSingle(table.Rows[m_LastRow + 1].Cells[1].Value);
                        model.SedimentBed.BedMap[cellIdx] = (int)layer.Parameter.ValueInRange(v);
                        data[cellIdx] = model.SedimentBed.BedMap[cellIdx];
                        break;
                    case Parameters.Pbedthk: //bed depth
                        // After editing thickness, each layer's class masses are recomputed from
                        // its new thickness. The first ns entries are copied into MassIC so mass
                        // and thickness stay consistent.
                        UpdateRowsBed(model, layer, cell, table, bl, sed.ThicknessIC, data);
                        // Update EFDC Bed Mass implentation, will not have the layering information passed back.
                        // This is stop gap measure to compute the proper layering
                        for (var j = bl - 1; j >= 0; j--)
                        {
                            var thickness = sed.ThicknessIC[cellIdx][j];
                            var masses = bed.SetBedMass(0, cellIdx, j, thickness);
                            for (var k = 0; k < ns; k++)
                            {
                                sed.MassIC[k][cellIdx][j] = masses[k];
                            }
                        }
                        break;
                    case Parameters.Pbedwd: //bed density
                        UpdateRowsBed(model, layer, cell, table, bl, sed.WetDensityIC, data);
                        break;
                    case Parameters.Pbedmass: //bed mass
                        // After editing mass, each layer's thickness is recomputed from the total
                        // mass over the ns classes, with that layer's wet density and porosity.
                        UpdateRowsBedMass(model, layer, cell, table, bl, sed.MassIC, data);
                        // Update EFDC Bed Thickness implentation, will not have the layering information passed back.
                        // This is stop gap measure to compute the proper layering
                        for (var j = 0; j < bl; j++)
                        {
                            var totalMass = 0f;
                            for (var k = 0; k < ns; k++)
                            {
                                totalMass += sed.MassIC[k][cellIdx][j];
                            }
                            sed.ThicknessIC[cellIdx][j] = bed.SetBedThickness(totalMass, sed.WetDensityIC[cellIdx][j], sed.PorosityIC[cellIdx][j]);
                        }
                        break;
                    case Parameters.Pbedfrac: //bed mass fraction composition
                        UpdateRowsBEDClass(model, layer, cell, table, ns, bl, sed.FractionIC, data);
                        break;
                    case Parameters.Pbedpor: //bed porosity
                        UpdateRowsBed(model, layer, cell, table, bl, sed.PorosityIC, data);
                        break;
                    case Parameters.Pbedtox: //bed toxics
                        UpdateRowsBEDClass(model, layer, cell, table, nx, bl, model.ChemFate.ICBed,  data);
                        break;
                    case Parameters.Psas:
                    case Parameters.Pssc:
                        UpdateRowsWC(model, layer, cell, table, ns, nl, sed.IC, data);
                        break;
                    case Parameters.Pfl0:
                    case Parameters.Pfl8:
                    case Parameters.Pfl28:
                        UpdateFlux(cellIdx, model, table, data, layer);
                        break;
                    case Parameters.Pch1:
                        // Each Pch n case writes wq.IC[n]. The display side reads GetWQIC(cellIdx,
                        // n - 1).
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[1], data);
                        break;
                    case Parameters.Pch2:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[2], data);
                        break;
                    case Parameters.Pch3:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[3], data);
                        break;
                    case Parameters.Pch4:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[4], data);
                        break;
                    case Parameters.Pch5:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[5], data);
                        break;
                    case Parameters.Pch6:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[6], data);
                        break;
                    case Parameters.Pch7:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[7], data);
                        break;
                    case Parameters.Pch8:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[8], data);
                        break;
                    case Parameters.Pch9:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[9], data);
                        break;
                    case Parameters.Pch10:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[10], data);
                        break;
                    case Parameters.Pch11:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[11], data);
                        break;
                    case Parameters.Pch12:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[12], data);
                        break;
                    case Parameters.Pch13:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[13], data);
                        break;
                    case Parameters.Pch14:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[14], data);
                        break;
                    case Parameters.Pch15:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[15], data);
                        break;
                    case Parameters.Pch16:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[16], data);
                        break;
                    case Parameters.Pch17:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[17], data);
                        break;
                    case Parameters.Pch18:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[18], data);
                        break;
                    case Parameters.Pch19:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[19], data);
                        break;
                    case Parameters.Pch20:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[20], data);
                        break;
                    case Parameters.Pch21:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.IC[21], data);
                        break;
                    case Parameters.Pwqzone:
                        UpdateRowsWC(model, layer, cell, table, nl, wq.WQZone, data);
                        break;
                    case Parameters.Pwsh:
                    case Parameters.Pwdir:
                    case Parameters.Pwper:
                    case Parameters.Pwsxx:
                    case Parameters.Pwsxy:
                    case Parameters.Pwsyy:
                    case Parameters.Pwlen:
                    case Parameters.Pwulc:
                    case Parameters.Pwdiss:
                    case Parameters.Pwuorb:
                        // Dry cells have no wave rows, because BindCell returned before adding
                        // them, so they are skipped.
                        if (data == null || cell.Depth <= model.HOFF)
                        {
                            break;
                        }
                        UpdateWave(cellIdx, model, table, data, layer);
                        break;
                    // cell.Veg was already set from the grid by the fixed-row pass. The allowed
                    // range is 0 to the class count inclusive, so with 5 classes, 6 is rejected. A
                    // rejected value restores Veg from data[cellIdx] and returns without changing
                    // data.
                    case Parameters.Pvegden: //vegetation class
                        var vegClass = cell.Veg;
                        if (vegClass < 0 || vegClass > model.HydroModule.ControlData.Vegetation.Classes.Count)
                        {
                            cell.Veg = (int)data[cellIdx];
                            Common.SystemHelpers.DialogService.Show("Vegetation class out of range!");
                            return;
                        }
                        data[cellIdx] = vegClass;
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            Common.SystemHelpers.DialogService.Show(ex.Message, "Error",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Tells which parameters may be edited. Many are always editable. For layered water-column,
    /// bed and some SF parameters, a copy-cell edit needs layers and a LayerOption of at least 0.
    /// Parameters not listed return false.
    /// </summary>
    public static bool IsEditable(IFieldLayer layer, bool isCopyCell)
    {
        var model = layer.Model;
        switch (layer.Parameter.ID)
        {
            case Parameters.PmapIC:
            case Parameters.Pbedelvbound:
            case Parameters.Bottom_Elevation:
            case Parameters.BotRough:

                return true;
            case Parameters.Pdepavg:
            case Parameters.Pwsel:
            case Parameters.WaterDepth:
            case Parameters.WaterElevation:
                return true;
            case Parameters.Pvkv:
                return true;
            case Parameters.Pz0b:
                return true;
            case Parameters.Pvegrough:
            case Parameters.Pvegden:
                return true;
            case Parameters.Paminhd:
                return true;
            case Parameters.Psmagoff:
            case Parameters.Psmagmul:
            case Parameters.Psmagvel:
                return true;
            case Parameters.Psmaggor:
                return true;
            case Parameters.PzMinWQ:
                return true;
            case Parameters.Psalt:
            case Parameters.Ptemp:
            case Parameters.Pdye:
            case Parameters.Pvegfrict:
            case Parameters.Psas:
            case Parameters.Pssc:
            case Parameters.Pch:
                // Outside copy mode these are always editable. In copy mode KC >= 1 is required,
                // so a single-layer grid still passes when LayerOption >= 0.
                if (!isCopyCell)
                {
                    return true;
                }
                if (model.Grid.KC >= 1)
                {
                    return layer.LayerOption >= 0;
                }
                return false;
            case Parameters.PinterPhase:
            case Parameters.Pbedcore:
                return true;
            case Parameters.Pbedtox:
            case Parameters.Pbedthk:
            case Parameters.Pbedmass:
            case Parameters.Pbedfrac:
            case Parameters.Pbedpor:
            case Parameters.Pbedwd:
                if (!isCopyCell)
                {
                    return true;
                }
                // Bed parameters in copy mode need more than one bed layer. Example: KB = 1
                // returns false.
                if (model.KB > 1)
                {
                    return layer.LayerOption >= 0;
                }
                return false;
            case Parameters.Ptatm:
                return true;
            case Parameters.Pch1:
            case Parameters.Pch2:
            case Parameters.Pch3:
            case Parameters.Pch4:
            case Parameters.Pch5:
            case Parameters.Pch6:
            case Parameters.Pch7:
            case Parameters.Pch8:
            case Parameters.Pch9:
            case Parameters.Pch10:
            case Parameters.Pch11:
            case Parameters.Pch12:
            case Parameters.Pch13:
            case Parameters.Pch14:
            case Parameters.Pch15:
            case Parameters.Pch16:
            case Parameters.Pch17:
            case Parameters.Pch18:
            case Parameters.Pch19:
            case Parameters.Pch20:
            case Parameters.Pch21:
                return true;
            case Parameters.Prpemdet:
            case Parameters.Prpemepi:
            case Parameters.Prpemroot:
            case Parameters.Prpemshot:
                return true;
            case Parameters.Pwsh:
            case Parameters.Pwdir:
            case Parameters.Pwper:
            case Parameters.Pwsxx:
            case Parameters.Pwsxy:
            case Parameters.Pwsyy:
            case Parameters.Pwlen:
            case Parameters.Pwdiss:
            case Parameters.Pwuorb:
                return true;
            case Parameters.Pbed14:
            case Parameters.Pbed19:
            case Parameters.Pbed20:
            case Parameters.Pbed21:
            case Parameters.Pbed22:
            case Parameters.Pbed23:
            case Parameters.Pbed25:
            case Parameters.Pbed26:
            case Parameters.Pbed28:
                // These bed parameters ignore isCopyCell and always need KB > 1 and LayerOption >=
                // 0.
                if (model.KB > 1)
                {
                    return layer.LayerOption >= 0;
                }
                return false;
            case Parameters.Psd01:
            case Parameters.Psd05:
            case Parameters.Psd09:
            case Parameters.Psd13:
            case Parameters.Psd16:
            case Parameters.Psd19:
            case Parameters.Psd22:
            case Parameters.Psd25:
            case Parameters.Psd29:
            case Parameters.Psd30:
            case Parameters.Psd31:
            case Parameters.Psd34:
            case Parameters.Psd35:
            case Parameters.Psd36:
            case Parameters.Psd37:
            case Parameters.Psd38:
            case Parameters.Psd39:
            case Parameters.Psd40:
            case Parameters.Psd41:
            case Parameters.Psd42:
            case Parameters.Psdzone:
                return true;
            case Parameters.Psf04:
            case Parameters.Psf05:
            case Parameters.Psf06:
            case Parameters.Psf07:
            case Parameters.Psf08:
            case Parameters.Psf09:
                if (!isCopyCell)
                {
                    return true;
                }
                // SF parameters in copy mode need more than one water-column layer.
                if (model.Grid.KC > 1)
                {
                    return layer.LayerOption >= 0;
                }
                return false;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Applies new = old * scale + offset to one cell of the array selected by the parameter, and
    /// mirrors the result into data[cellIdx]. Null cell, model or data returns at once. Example:
    /// roughness 0.02 with scale 1.5 and offset 0 becomes 0.03.
    /// </summary>
    public void UpdateCellValue(Cell cell, float scale, float offset, Parameters parId, Model model, IFieldLayer layer, float[] data)
    {
        if (cell == null || model == null || data == null)
        {
            return;
        }

        var cellIdx = cell.ID - 1;
        var nl = model.Grid.KC;
        var bl = model.KB;
        var ns = model.IsSedimentOn ? model.NSXD : 0;
        var nx = model.ChemFate.Enabled ? model.ChemFate.ClassCount : 0;
        var nf = model.TracerModule.Enabled ? model.TracerModule.ClassCount : 0;
        var wq = model.WQModule;
        var wave = model.WaveModule;
        var sed = model.SedimentModule;


        switch (parId)
        {
            case Parameters.PmapIC: // Active layer
                // Scale and offset are truncated to int first. Example: KL 3, scale 1.9 and offset
                // 0.5 give 3 * 1 + 0 = 3.
                cell.KL = cell.KL * (int)scale + (int)offset;
                data[cellIdx] = cell.KL;
                break;
            case Parameters.Pvegrough:
            case Parameters.BotRough:
                cell.Rough = cell.Rough * scale + offset;
                data[cellIdx] = cell.Rough;
                break;
            case Parameters.Pbedelvbound: //Bottom elevation
            case Parameters.Bottom_Elevation:
                // The new bottom goes through UpdateBottomDepth with the current depth and HOFF,
                // and data takes the resulting BELV.
                cell.UpdateBottomDepth(cell.BELV * scale + offset, cell.Depth, model.HOFF);
                data[cellIdx] = cell.BELV;
                break;
            case Parameters.Pdepavg: //Initial depth
            case Parameters.WaterDepth:
                // The depth is set first, then reapplied through UpdateBottomDepth so the HOFF
                // rule runs on it.
                cell.Depth = cell.Depth * scale + offset;
                cell.UpdateBottomDepth(cell.BELV, cell.Depth, model.HOFF);
                data[cellIdx] = cell.Depth;
                break;
            case Parameters.Pwsel: //Water surface elevation
            case Parameters.WaterElevation:
                // Scales the surface, then stores depth as surface minus bottom. Example: BELV 2,
                // depth 3, scale 1 and offset 0.5 give surface 5.5 and depth 3.5.
                var wsel = cell.BELV + cell.Depth;
                wsel = wsel * scale + offset;
                cell.UpdateBottomDepth(cell.BELV, wsel - cell.BELV, model.HOFF);
                data[cellIdx] = wsel;
                break;
            case Parameters.Pvegden:
                // The scaled class is truncated. The allowed range is 0 to the class count
                // inclusive, and an out-of-range value leaves the cell and data unchanged.
                var cv = (int)(cell.Veg * scale + offset);
                if (cv < 0 || cv > model.HydroModule.ControlData.Vegetation.Classes.Count)
                {
                    DialogService.Show("Vegetation class out of range!");
                    return;
                }
                cell.Veg = cv;
                data[cellIdx] = cv;
                break;
            case Parameters.Psalt:
                // Layered and class arrays go through the overload that matches their shape, which
                // handles the ClassOption and LayerOption indexing.
                UpdateCellValue(cell, scale, offset, layer, model.SaltModule.IC, data);
                break;
            case Parameters.Ptemp:
                UpdateCellValue(cell, scale, offset, layer, model.TempModule.IC, data);
                break;
            case Parameters.Pdye:
                UpdateCellValue(cell, scale, offset, layer, model.TracerModule.IC, data);
                break;
            case Parameters.Pch:
                UpdateCellValue(cell, scale, offset, layer, model.ChemFate.ICWater, data);
                break;
            case Parameters.Pvegfrict:
                UpdateCellValue(cell, scale, offset, layer, model.SFLModule.IC, data);
                break;
            case Parameters.Psas:
            case Parameters.Pssc:
                UpdateCellValue(cell, scale, offset, layer, sed.IC, data);
                break;
            case Parameters.Prpemdet:
                // Without the RPEM submodule these cases return without change.
                if (model.WQModule.SubModules.RPEM == null)
                {
                    return;
                }
                UpdateCellValue(cell, scale, offset, layer, model.WQModule.SubModules.RPEM.RP_Detritus, data);
                break;//vengetation detri
            case Parameters.Prpemepi:
                if (model.WQModule.SubModules.RPEM == null)
                {
                    return;
                }
                UpdateCellValue(cell, scale, offset, layer, model.WQModule.SubModules.RPEM.RP_Epiphyte, data);
                break;//vengetation Epiphy
            case Parameters.Prpemroot:
                if (model.WQModule.SubModules.RPEM == null)
                {
                    return;
                }
                UpdateCellValue(cell, scale, offset, layer, model.WQModule.SubModules.RPEM.RP_Root, data);
                break;//vengetation root
            case Parameters.Prpemshot:
                if (model.WQModule.SubModules.RPEM == null)
                {
                    return;
                }
                UpdateCellValue(cell, scale, offset, layer, model.WQModule.SubModules.RPEM.RP_Shoot, data);
                break;//vengetation shoot
            case Parameters.Pbedthk: //bed depth
                UpdateCellValue(cell, scale, offset, layer, sed.ThicknessIC, data);
                break;
            case Parameters.Pbedwd: //bed density
                UpdateCellValue(cell, scale, offset, layer, sed.WetDensityIC, data);
                break;
            case Parameters.Pbedmass: //bed mass
                UpdateCellValue(cell, scale, offset, layer, sed.MassIC, data);
                break;
            case Parameters.Pbedfrac: //bed mass fraction composition
                UpdateCellValue(cell, scale, offset, layer, sed.FractionIC, data);
                break;
            case Parameters.Pbedpor: //bed porosity
                UpdateCellValue(cell, scale, offset, layer, sed.PorosityIC, data);
                break;
            case Parameters.Pbedtox: //bed toxics
                UpdateCellValue(cell, scale, offset, layer, model.ChemFate.ICBed, data);
                break;
            case Parameters.PinterPhase:
                // The bed map is forced to 0 or 1 at a 0.5 threshold. Example: value 1 with scale
                // 0.3 gives 0.3, which stores 0.
                var BedMap = model.SedimentBed?.BedMap;
                if(BedMap == null || cellIdx >= BedMap.Length)
                    return;
                BedMap[cellIdx] = BedMap[cellIdx] * scale + offset < 0.5f ? 0 : 1;
                data[cellIdx] = BedMap[cellIdx];
                break;
            case Parameters.Pbedcore:
                // The scaled core number is truncated. It is accepted from 0 up to the core count
                // inclusive, otherwise a message is shown and nothing changes.
                var v = (int)(model.SedimentModule.SedZLJ.LCORENO[cellIdx] * scale + offset);
                if (v < 0 || v > model.SedimentModule.SedZLJ.ControlData.Cores.Count)
                {
                    DialogService.Show("Core ID out of range!");
                    return;
                }
                model.SedimentModule.SedZLJ.LCORENO[cellIdx] = v;
                data[cellIdx] = v;
                break;
            case Parameters.Ptatm: //Atm Tbed
                // A missing or short thickness array leaves the cell unchanged.
                if (model.AtmModule.TBedThk == null || cellIdx >= model.AtmModule.TBedThk.Length)
                {
                    return;
                }
                model.AtmModule.TBedThk[cellIdx] = model.AtmModule.TBedThk[cellIdx] * scale + offset;
                data[cellIdx] = model.AtmModule.TBedThk[cellIdx];
                break;
            case Parameters.Pch1:
                // As in the grid update, Pch n scales wq.IC[n].
                UpdateCellValue(cell, scale, offset, layer, wq.IC[1], data);
                break;
            case Parameters.Pch2:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[2], data);
                break;
            case Parameters.Pch3:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[3], data);
                break;
            case Parameters.Pch4:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[4], data);
                break;
            case Parameters.Pch5:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[5], data);
                break;
            case Parameters.Pch6:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[6], data);
                break;
            case Parameters.Pch7:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[7], data);
                break;
            case Parameters.Pch8:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[8], data);
                break;
            case Parameters.Pch9:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[9], data);
                break;
            case Parameters.Pch10:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[10], data);
                break;
            case Parameters.Pch11:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[11], data);
                break;
            case Parameters.Pch12:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[12], data);
                break;
            case Parameters.Pch13:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[13], data);
                break;
            case Parameters.Pch14:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[14], data);
                break;
            case Parameters.Pch15:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[15], data);
                break;
            case Parameters.Pch16:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[16], data);
                break;
            case Parameters.Pch17:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[17], data);
                break;
            case Parameters.Pch18:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[18], data);
                break;
            case Parameters.Pch19:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[19], data);
                break;
            case Parameters.Pch20:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[20], data);
                break;
            case Parameters.Pch21:
                UpdateCellValue(cell, scale, offset, layer, wq.IC[21], data);
                break;
            case Parameters.Pwdir:
                // The wave arrays are scaled at their first entry, index [0][cellIdx].
                wave.Direction[0][cellIdx] = wave.Direction[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Direction[0][cellIdx];
                break;
            case Parameters.Pwdiss:
                wave.Dissipation[0][cellIdx] = wave.Dissipation[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Dissipation[0][cellIdx];
                break;
            case Parameters.Pwsh:
                wave.Height[0][cellIdx] = wave.Height[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Height[0][cellIdx];
                break;
            case Parameters.Pwsxx:
                wave.Sxx[0][cellIdx] = wave.Sxx[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Sxx[0][cellIdx];
                break;
            case Parameters.Pwsxy:
                wave.Sxy[0][cellIdx] = wave.Sxy[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Sxy[0][cellIdx];
                break;
            case Parameters.Pwsyy:
                wave.Syy[0][cellIdx] = wave.Syy[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Syy[0][cellIdx];
                break;
            case Parameters.Pwlen:
                wave.Length[0][cellIdx] = wave.Length[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Length[0][cellIdx];
                break;
            case Parameters.Pwper:
                wave.Period[0][cellIdx] = wave.Period[0][cellIdx] * scale + offset;
                data[cellIdx] = wave.Period[0][cellIdx];
                break;
            case Parameters.Pwuorb: //New wave scenario
                // Only the sign of offset matters here, and scale is ignored. Example: offset 1
                // marks the cell 1, offset 0 marks it 0.
                if (model.WaveModule.WaveCells == null)
                {
                    return;
                }
                model.WaveModule.WaveCells[cellIdx] = offset > 0;
                data[cellIdx] = model.WaveModule.WaveCells[cellIdx] ? 1 : 0;
                break;
            case Parameters.Psd01:
                // Each SD parameter passes its own base position into the first SD dimension, and
                // the class and layer offsets are added to it.
                UpdateCellValue4SD(cell, scale, offset, 0, layer, data);
                break;
            case Parameters.Psd05:
                UpdateCellValue4SD(cell, scale, offset, 3, layer, data);
                break;
            case Parameters.Psd09:
                UpdateCellValue4SD(cell, scale, offset, 6, layer, data);
                break;
            case Parameters.Psd34:
                UpdateCellValue4SD(cell, scale, offset, 9, layer, data);
                break;
            case Parameters.Psd35:
                UpdateCellValue4SD(cell, scale, offset, 12, layer, data);
                break;
            case Parameters.Psd36:
                UpdateCellValue4SD(cell, scale, offset, 15, layer, data);
                break;
            case Parameters.Psd13:
                UpdateCellValue4SD(cell, scale, offset, 18, layer, data);
                break;
            case Parameters.Psd16:
                UpdateCellValue4SD(cell, scale, offset, 20, layer, data);
                break;
            case Parameters.Psd19:
                UpdateCellValue4SD(cell, scale, offset, 22, layer, data);
                break;
            case Parameters.Psd22:
                UpdateCellValue4SD(cell, scale, offset, 24, layer, data);
                break;
            case Parameters.Psd25:
                UpdateCellValue4SD(cell, scale, offset, 26, layer, data);
                break;
            case Parameters.Psd31:
                UpdateCellValue4SD(cell, scale, offset, 31, layer, data);
                break;
            case Parameters.Psd29:
                UpdateCellValue4SD(cell, scale, offset, 29, layer, data);
                break;
            case Parameters.Psd30:
                UpdateCellValue4SD(cell, scale, offset, 30, layer, data);
                break;
            case Parameters.Psd37:
                UpdateCellValue4SD(cell, scale, offset, 33, layer, data);
                break;
            case Parameters.Psd38:
                UpdateCellValue4SD(cell, scale, offset, 34, layer, data);
                break;
            case Parameters.Psd39:
                UpdateCellValue4SD(cell, scale, offset, 35, layer, data);
                break;
            case Parameters.Psd40:
                UpdateCellValue4SD(cell, scale, offset, 36, layer, data);
                break;
            case Parameters.Psd41:
                UpdateCellValue4SD(cell, scale, offset, 37, layer, data);
                break;
            case Parameters.Psd42:
                UpdateCellValue4SD(cell, scale, offset, 38, layer, data);
                break;
            case Parameters.Psdzone:
                if (model.WQModule.SubModules.SD.WQSedZn == null)
                {
                    return;
                }
                UpdateCellValue(cell, scale, offset, layer, model.WQModule.SubModules.SD.WQSedZn, data);
                break;
            case Parameters.Psf04:
                // The SF parameters map to WQC47 positions in reverse order: Psf04 to 5 down to
                // Psf09 to 0.
                UpdateCellValue4SF(cell, scale, offset, 5, model, data);
                break;
            case Parameters.Psf05:
                UpdateCellValue4SF(cell, scale, offset, 4, model, data);
                break;
            case Parameters.Psf06:
                UpdateCellValue4SF(cell, scale, offset, 3, model, data);
                break;
            case Parameters.Psf07:
                UpdateCellValue4SF(cell, scale, offset, 2, model, data);
                break;
            case Parameters.Psf08:
                UpdateCellValue4SF(cell, scale, offset, 1, model, data);
                break;
            case Parameters.Psf09:
                UpdateCellValue4SF(cell, scale, offset, 0, model, data);
                break;
            case Parameters.Psmagoff:
                // The old value is kept so that a real change can turn on spatial variation. The
                // new value is also pushed through SetAHO for this cell.
                var save = model.HydroModule.MapAHO[cell.ID - 1];
                UpdateCellValue(cell, scale, offset, layer, model.HydroModule.MapAHO, data);
                model.HydroModule.SetAHO(cell, model.HydroModule.MapAHO[cell.ID - 1]);

                if (save != model.HydroModule.MapAHO[cell.ID - 1])
                {
                    model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky.SpatiallyVary = 1;
                }
                break;
            case Parameters.Psmagmul:
                // Same pattern for the multiplier: store, scale, push through SetAHOMultiplier,
                // and turn on spatial variation if it changed.
                var AHOMF = model.HydroModule.AHOMF[cell.ID - 1];
                UpdateCellValue(cell, scale, offset, layer, model.HydroModule.AHOMF, data);
                model.HydroModule.SetAHOMultiplier(cell, model.HydroModule.AHOMF[cell.ID - 1]);

                if (AHOMF != model.HydroModule.AHOMF[cell.ID - 1])
                {
                    model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky.SpatiallyVary = 1;
                }
                break;
            case Parameters.Paminhd:
                // Same change check, with no setter call after the update.
                var AHD = model.HydroModule.MapAHD[cell.ID - 1];
                UpdateCellValue(cell, scale, offset, layer, model.HydroModule.MapAHD, data);

                if (AHD != model.HydroModule.MapAHD[cell.ID - 1])
                {
                    model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky.SpatiallyVary = 1;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads the three flux rows under the same conditions that AddRowsFlux used to list them. Each
    /// value is parsed with the current one as fallback. data then takes the value that matches the
    /// layer's parameter: mud zone, sand zone or mud percentage.
    /// </summary>
    private void UpdateFlux(int cellIdx, Model model, DataGridView table, float[] data, IFieldLayer layer)
    {
        var wq = model.WQModule;
        if (wq == null)
        {
            return;
        }
        var sd = wq.SubModules.SD;
        if (sd == null)
        {
            return;
        }
        if (wq.IWQBEN != 2)
        {
            return;
        }

        sd.IBENMAP[0][cellIdx] = Parse.ParseInt(table.Rows[m_LastRow + 1].Cells[1].Value.ToString(), sd.IBENMAP[0][cellIdx]);
        sd.IBENMAP[1][cellIdx] = Parse.ParseInt(table.Rows[m_LastRow + 2].Cells[1].Value.ToString(), sd.IBENMAP[1][cellIdx]);
        sd.XBENMUD[cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 3].Cells[1].Value.ToString(), sd.XBENMUD[cellIdx]);

        if (layer.Parameter.ID == Parameters.Pfl0)
        {
            data[cellIdx] = sd.IBENMAP[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pfl8)
        {
            data[cellIdx] = sd.IBENMAP[1][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pfl28)
        {
            data[cellIdx] = sd.XBENMUD[cellIdx];
        }
    }
    /// <summary>
    /// Reads rows m_LastRow + 1 to + 6 into the first entry of six wave arrays, in AddRowsWave's
    /// order. It refreshes data only for parameters that have one of those rows. The caller runs it
    /// only for wet cells with a non-null data array.
    /// </summary>
    private void UpdateWave(int cellIdx, Model model, DataGridView table, float[] data, IFieldLayer layer)
    {
        var wave = model.WaveModule;

        wave.Height[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 1].Cells[1].Value.ToString(), wave.Height[0][cellIdx]);
        wave.Sxx[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 2].Cells[1].Value.ToString(), wave.Sxx[0][cellIdx]);
        wave.Syy[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 3].Cells[1].Value.ToString(), wave.Syy[0][cellIdx]);
        wave.Sxy[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 4].Cells[1].Value.ToString(), wave.Sxy[0][cellIdx]);
        wave.Dissipation[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 5].Cells[1].Value.ToString(), wave.Dissipation[0][cellIdx]);
        wave.Direction[0][cellIdx] = Parse.ParseFltSafe(table.Rows[m_LastRow + 6].Cells[1].Value.ToString(), wave.Direction[0][cellIdx]);

        if (layer.Parameter.ID == Parameters.Pwsh)
        {
            data[cellIdx] = wave.Height[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pwsxx)
        {
            data[cellIdx] = wave.Sxx[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pwsyy)
        {
            data[cellIdx] = wave.Syy[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pwsxy)
        {
            data[cellIdx] = wave.Sxy[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pwdiss)
        {
            data[cellIdx] = wave.Dissipation[0][cellIdx];
        }
        else if (layer.Parameter.ID == Parameters.Pwdir)
        {
            data[cellIdx] = wave.Direction[0][cellIdx];
        }
    }
}
