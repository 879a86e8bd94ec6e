/*
 * Adapts a model's boundary time series, layered initial conditions and layer-indexed boundary
 * settings to a new vertical layering: newKC layers, per-cell bottom layers newKL, and layer
 * thickness fractions newDZC and cellDZC. Each of the three public entry points catches and prints
 * its own exceptions, so a failure part-way leaves earlier changes in place. When cellIdx is null
 * every grid cell is handled in grid order. Otherwise cellIdx lists the zero-based grid indices of
 * the kept cells, newKL and cellDZC are indexed by position in that list, and GetValidCell
 * translates grid indices to those positions. Series are converted by their own
 * RedistributeBCSeries, while initial conditions are re-sampled by InterpolateVerticalProfile and
 * rescaled to keep their thickness-weighted total.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.BoundaryConditions
{
  public static class RedistributeLayers
  {

    /// <summary>
    /// moved from TransportData.cs EFDC_DataSet
    /// </summary>
    /// <param name="model"></param>
    /// <param name="newKC"></param>
    /// <param name="newKL"></param>
    /// <param name="newDZC"></param>
    /// <param name="cellDZC"></param>
    public static void RedistributeBcDataSeries( Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {
      // Each collection is walked in turn and a series' position in its list is passed on, because
      // boundary cells refer to a series by that position plus one.
      try
      {
        // Flow Series
        for (int seriesID = 0; seriesID < model.QSER.Count; seriesID++)
        {
          RedistributeFlowSeries(model, model.QSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Salinity Series
        for (int seriesID = 0; seriesID < model.SSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.Salinity, model.SSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Temperature Series
        for (int seriesID = 0; seriesID < model.TSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.Temperature, model.TSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Dye Series
        for (int seriesID = 0; seriesID < model.DSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.Dye, model.DSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Sediment Flux Series
        for (int seriesID = 0; seriesID < model.SFLSR.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.SFL, model.SFLSR[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Toxics Series
        for (int seriesID = 0; seriesID < model.TXSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.Toxic, model.TXSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Cohesive Solids Series
        for (int seriesID = 0; seriesID < model.SDSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.Cohesive, model.SDSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Non-Cohesive Solids Series
        for (int seriesID = 0; seriesID < model.SNSER.Count; seriesID++)
        {
          RedistributeTransportSeries(model, ConstituentType.NonCohesive, model.SNSER[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        // Water quality series are handled only when the module is loaded; both the concentration
        // list and the point-load list go through RedistributeWQSeries, which matches cells on the
        // first IWQOB entry for either list.
        if (model.WQModule != null)
        {
          // Water Quality Series
          for (int seriesID = 0; seriesID < model.WQModule.CWQSR.Count; seriesID++)
          {
            RedistributeWQSeries(model, model.WQModule.CWQSR[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
          }

          // Sediment Flux Series
          for (int seriesID = 0; seriesID < model.WQModule.PSLSRC.Count; seriesID++)
          {
            RedistributeWQSeries(model, model.WQModule.PSLSRC[seriesID], seriesID, newKC, newKL, newDZC, cellDZC, cellIdx);
          }
        }
      }
      catch (Exception ex)
      {
        // The error is only written to the console, so callers get no signal, and series handled
        // before the failure stay redistributed.
        Console.WriteLine("Error in Redistributing the BC DataSeries: " + ex.Message);
      }
    }

    /// <summary>
    /// Maps a zero-based grid cell index to its position among the kept cells. With no cellIdx the
    /// index maps to itself and always succeeds; otherwise a linear search returns the first
    /// matching position, or false with idx 0. For example, cellIdx {3, 7, 9} maps id 7 to 1, and
    /// id 5 to false.
    /// </summary>
    private static bool GetValidCell(int[] cellIdx, int id, out int idx)
    {
      idx = 0;
      if (cellIdx == null)
      {
        idx = id;
        return true;
      }
      else
      {
        for (int i = 0; i < cellIdx.Length; i++)
        {
          if (id == cellIdx[i])
          {
            idx = i;
            return true;
          }
        }

      }

      return false;

    }

    /// <summary>
    /// Finds the grid cells that use this flow series through IQSERQ, decides whether the series is
    /// redistributed, and picks the old and new layer thickness arrays to pass to the series.
    /// </summary>
    private static void RedistributeFlowSeries(Model model, FlowDataSeries ser, int series_index, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {
      // With no cellIdx every series is redistributed; with one, GetMaxKL sets the flag only when
      // some cell referencing the series is among the kept cells, so series used only by removed
      // cells keep their layers.
      var redistImethods = false;
      if (cellIdx == null) redistImethods = true;
      int idx = 0;

      Cell maxKLCell = null;
      int maxKL = newKC;
      foreach (BoundaryGroup bcgrp in model.BcGroupFlow)
      {
        foreach (BcFlowCell bccell in bcgrp.Cells)
        {
          // IQSERQ is one-based, so series 0 in QSER matches IQSERQ 1.
          if (bccell.IQSERQ == series_index + 1)
          {
            if (bccell != null)
            {
              Cell c = model.Grid.Cell(bccell.IPS, bccell.JPS);
              // Each call replaces maxKLCell, maxKL and idx with the result for this cell alone;
              // idx becomes the cell's position in cellIdx, or its grid index when there is no
              // cellIdx.
              maxKLCell = GetMaxKL(c, ref redistImethods, newKL, cellIdx, ref idx, out maxKL);
            } // bcgrp != null
          } // right series
        } // each bccell
      } // each bcgrp

      // no cells associated with series then just assign to surface layer
      float[] cellDZC_Arr;
      // When no referencing cell gave a positive new bottom layer, the last grid cell supplies the
      // old thicknesses and the uniform newDZC supplies the new ones.
      if (maxKL < 1 || maxKLCell == null) 
      {
        maxKLCell = model.Grid.Cells[model.Grid.LC - 1]; // Last cell should also be KC 
        cellDZC_Arr = newDZC;
      }
      else if (maxKLCell != null) { cellDZC_Arr = cellDZC[idx]; }
      else { cellDZC_Arr = cellDZC[model.Grid.LC - 1]; }

      // Old thicknesses come from the chosen cell when it has its own DZC, else from the grid-wide
      // DZC.
      float[] dzc_arr = maxKLCell != null && maxKLCell.DZC != null ? maxKLCell.DZC : model.Grid.DZC;
      if (redistImethods)
      {
        // The series is converted from the current model.Grid.KC layers to newKC layers.
        ser.RedistributeBCSeries(model.Grid.KC, dzc_arr, newKC, cellDZC_Arr);
      }
    }

    /// <summary>
    /// Applies the same selection as for flow series to a constituent series of type T; cells are
    /// searched in both flow and level boundary groups.
    /// </summary>
    private static void RedistributeTransportSeries<T>(Model model, ConstituentType constituent_index, T ser, int series_index, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
      where T : EFDC_DataSeries
    {
      int idx = 0;
      // The enum value of the constituent picks which ICSER slot holds the one-based series
      // number.
      int index = (int)constituent_index;
      var redistImethods = false;
      Cell maxKLCell = null;
      int maxKL = newKC;
      if (cellIdx == null) redistImethods = true;

      foreach (BoundaryGroup bcgrp in model.BcGroupFlow)
      {
        foreach (BcFlowCell bccell in bcgrp.Cells)
        {
          if (bccell.ICSER[index] == series_index + 1)
          {
            if (bccell != null)
            {
              Cell c = model.Grid.Cell(bccell.IPS, bccell.JPS);
              maxKLCell = GetMaxKL(c, ref redistImethods, newKL, cellIdx, ref idx, out maxKL);

            } // bcgrp != null
          } // right series
        } // each bccell
      } // each bcgrp

      // Level boundary cells are located through IBBC/JBBC rather than IPS/JPS, and a match here
      // replaces any result from the flow groups.
      foreach (BoundaryGroup bcgrp in model.BcGroupLevel)
      {
        foreach (BcLevelCell bccell in bcgrp.Cells)
        {
          if (bccell.ICSER[index] == series_index + 1)
          {
            if (bccell != null)
            {
              Cell c = model.Grid.Cell(bccell.IBBC, bccell.JBBC);
              maxKLCell = GetMaxKL(c, ref redistImethods, newKL, cellIdx, ref idx, out maxKL);
            } // bcgrp != null
          } // right series
        } // each bccell
      } // each bcgrp

      if (redistImethods)
      {
        // no cells associated with series then just assign to surface layer
        float[] cellDZC_Arr = maxKL >= 1 && maxKLCell != null ? cellDZC[idx] : newDZC;

        float[] dzc_arr = maxKLCell != null && maxKLCell.DZC != null ? maxKLCell.DZC : model.Grid.DZC;
        ser.RedistributeBCSeries(model.Grid.KC, dzc_arr, newKC, cellDZC_Arr);
      }
    }

    /// <summary>
    /// Looks up cell c among the kept cells and returns it, with its new bottom layer as maxKL,
    /// when that layer is above zero; otherwise it returns null with maxKL 0. l receives the cell's
    /// position from GetValidCell, which callers later use to index cellDZC; a cell missing from
    /// cellIdx sets l to 0. A null c leaves validcell and l untouched.
    /// </summary>
    private static Cell GetMaxKL(Cell c, ref bool validcell, int[] newKL, int[] cellIdx, ref int l, out int maxKL)
    {
      Cell maxklcell = null;
      maxKL = 0;
      if (c != null)
      {

        int id = c.ID - 1; // cellIdx is zero based and cell IDs are 1 based
        if (GetValidCell(cellIdx, id, out l))
        {
          // get max KL of these selected cells
          if (newKL != null && newKL[l] > maxKL)
          {
            maxKL = newKL[l];
            maxklcell = c;
          }

          if (!validcell && cellIdx != null) // this signifies that there is a valid cell in the selection of there is one, RedistributeBCs is called
            validcell = true;
        }
      } // bcgrp != null

      return maxklcell;
    }

    /// <summary>
    /// Series distribution along vertical layers just like Flow
    /// </summary>
    /// <param name="model"></param>
    /// <param name="ser"></param>
    /// <param name="series_index"></param>
    /// <param name="newKC"></param>
    /// <param name="newKL"></param>
    /// <param name="newDZC"></param>
    /// <param name="cellDZC"></param>
    /// <param name="cellIdx">Used for cell deletions so need a mapping back to original model</param>
    private static void RedistributeWQSeries(Model model, WaterQualityDataSeries ser, int series_index, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {

      // Works like RedistributeFlowSeries for water quality boundary cells, which are listed
      // directly in bcCells and located by IWQCB/JWQCB; only the first IWQOB entry is compared
      // with the one-based series number.
      int idx = 0;
      int maxKL = newKC;
      Cell maxKLCell = null;
      bool redistImethods = false;
      if (cellIdx == null) redistImethods = true;
      foreach (WQ_Boundary bccell in model.WQModule.bcCells)
      {
        if (bccell.IWQOB[0] == series_index + 1)
        {
          if (bccell != null)
          {
            Cell c = model.Grid.Cell(bccell.IWQCB, bccell.JWQCB);
            maxKLCell = GetMaxKL(c, ref redistImethods, newKL, cellIdx, ref idx, out maxKL);
          } // bcgrp != null
        } // right series
      } // each bccell

      if (redistImethods)
      {
        // no cells associated with series then just assign to surface layer

        float[] cellDZC_Arr;

        // Falling back to the last grid cell also guarantees that maxKLCell is non-null for the
        // DZC lookup below.
        if (maxKL < 1 || maxKLCell == null)
        {
          maxKLCell = model.Grid.Cells[model.Grid.LC - 1]; // Last cell should also be KC 
          cellDZC_Arr = newDZC;
        }
        else if (maxKLCell != null) { cellDZC_Arr = cellDZC[idx]; }
        else { cellDZC_Arr = cellDZC[model.Grid.LC - 1]; }


        float[] dzc_arr = maxKLCell.DZC != null ? maxKLCell.DZC : model.Grid.DZC;
        ser.RedistributeBCSeries(model.Grid.KC, dzc_arr, newKC, cellDZC_Arr);
      }

    }


    /// <summary>
    /// Important that the DZC arrays be simple numeric arrays and not null at all cells
    /// </summary>
    /// <param name="model"></param>
    /// <param name="newKC"></param>
    /// <param name="newKL"></param>
    /// <param name="newDZC"></param>
    /// <param name="cellDZC"></param>
    public static void RedistributeModelIC(Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {
      // Each module with classes has its IC array rebuilt for the new layering: salinity and
      // temperature use one class, the others one per entry in Classes. Modules that are null or
      // have null Classes are skipped.
      try
      {

        if (model.SaltModule != null && model.SaltModule.Classes != null)
        {
          //SAL_A -> S_CB -> Sal.InitialConc
          RedistributeModuleIC(model, ref model.SaltModule.IC, 1, newKC, newKL, newDZC, cellDZC, cellIdx);

        }
        if (model.TempModule != null && model.TempModule.Classes != null)
        {
          //TEM_A -> T_CB -> Temp.InitialConc
          RedistributeModuleIC(model, ref model.TempModule.IC, 1, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.DyeModule != null && model.DyeModule.Classes != null)
        {
          //D1_B -> DYE_B -> Dye[ID].InitialConc
          RedistributeModuleIC(model, ref model.DyeModule.IC, model.DyeModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.SFLModule != null && model.SFLModule.Classes != null)
        {
          //SFL_B -> SFL_B -> SFL[ID].InitialConc
          RedistributeModuleIC(model, ref model.SFLModule.IC, model.SFLModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.ZoopModule != null && model.ZoopModule.Classes != null)
        {
          //ZO_A -> ZO_C
          RedistributeModuleIC(model, ref model.ZoopModule.IC, model.ZoopModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.PhytoModule != null && model.PhytoModule.Classes != null)
        {
          //WQ_B1 -> PC_D -> Phyto[ID].InitialConc
          RedistributeModuleIC(model, ref model.PhytoModule.IC, model.PhytoModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.SedimentModule != null && model.SedimentModule.Classes != null)
        {
          //SD_D6S -> SED_E -> Sed[ID].InitialConc
          RedistributeModuleIC(model, ref model.SedimentModule.IC, model.SedimentModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
        }

        if (model.ToxicModule != null && model.ToxicModule.Classes != null)
        {
          //TOX_E -> TOX_CB -> Toxic[ID].InitialConc
          RedistributeModuleIC(model, ref model.ToxicModule.IC, model.ToxicModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);

        }

        if (model.WQModule != null && model.WQModule.Classes != null)
        {
          // WQ_B -> WQ_C -> WQ[ID].InitialConc
          RedistributeModuleIC(model, ref model.WQModule.IC, model.WQModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);


          // Zones are adjusted only when they are defined. The zone array is resized to LC by
          // newKC, and every layer from the cell's current grid KL up to newKC-1 takes the zone of
          // layer 0.
          if(model.WQModule.NWQZ >= 1 && model.WQModule.IWQZONES > 0)
          {
            ArrayResize.Resize2D(ref model.WQModule.WQZone, model.Grid.LC, newKC);
            // With cellIdx only the kept cells are visited, addressed by their grid index.
            int cnt = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            int c_id;

            for (int c = 0; c < cnt; c++)
            {
              c_id = cellIdx == null ? c : cellIdx[c];           
              for (int k = model.Grid.Cells[c_id].KL; k < newKC; k++)
              {
                model.WQModule.WQZone[c_id][k] = model.WQModule.WQZone[c_id][0];
              }
            }

          }

        }


      }
      catch (Exception ex)
      {
        Console.WriteLine("Error in Redistribute Model IC: " + ex.Message);
      }
    }


    /// <summary>
    /// Rebuilds one module's initial concentrations IC[class][cell][layer] on the new layers. For
    /// each class and cell it builds a depth profile from the old layers, samples it at the new
    /// layer midpoints, and rescales the new column so its thickness-weighted sum matches the old
    /// one.
    /// </summary>
    private static void RedistributeModuleIC(Model model, ref float[][][] IC, int NC, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {

      int cnt = cellIdx == null ? model.Grid.LC : cellIdx.Length;

      // LC here holds the current layer count model.Grid.KC, not the cell count.
      int LC = model.Grid.KC;
      float[][][] myNewIC = null;

      if (IC != null)
      {

        // The new array is sized by the kept-cell count cnt, so it is indexed by position lc while
        // IC is indexed by grid index c.
        ArrayResize.Resize3D(ref myNewIC, NC, cnt, newKC);

        int c = 0;
       

        for (int n = 0; n < NC; n++)
        {
          for (int lc = 0; lc < cnt; lc++)
          {

            c = cellIdx == null ? lc : cellIdx[lc];

            Cell cell = model.Grid.Cells[c];

            List<float> depths = new List<float>();
            List<double> values = new List<double>();

            float lastVal = 0;
            float masstot = 0;
            float cmass;
            float dsum = 0;
            // Depths are fractions of the water column, counted down from the surface at 1; the
            // top layer's value is pinned at the surface.
            dsum = 1f;
            lastVal = IC[n][c][LC - 1];
            depths.Add(dsum);
            values.Add(lastVal);

            // Walking from the top layer down, each layer adds a point at its midpoint and adds
            // thickness times value to masstot; layers whose DZCK is NaN are left out. Example:
            // two layers of 0.5 with bottom value 10 and top value 20 give points (1,20),
            // (0.75,20) and (0.25,10), then (0,10) once the bottom point is added, and masstot is
            // 15.
            for (int k = LC - 1; k >= 0; k--)
            {
              cmass = model.Grid.DZCK(c, k);
              // float.Equals treats NaN as equal to NaN, so this test catches NaN thicknesses that
              // an == comparison would not.
              if ((!cmass.Equals(float.NaN)))
              {
                dsum -= cmass / 2.0f;
                depths.Add(dsum);
                lastVal = IC[n][c][k];
                values.Add(lastVal);
                masstot += cmass * IC[n][c][k];

                dsum -= cmass / 2.0f;
              }
            }
            // The last valid layer's value is repeated at the bed so the profile spans the whole
            // column.
            depths.Add(dsum);
            values.Add(lastVal);

            // The lists are reversed so depths ascend from the bed, as InterpolateVerticalProfile
            // requires.
            depths.Reverse();
            values.Reverse();

            float newmasstot = 0;
            float curmasstot = 0;

            dsum = 0f;

            // Cells without new thicknesses, or a null newKL, get no values written here.
            if (cellDZC[lc] != null && newKL != null)
            {

              // New layers start at the cell's one-based bottom layer newKL[lc] and are sampled at
              // their midpoints, measured from the bottom of that layer. Continuing the example
              // with one new layer of thickness 1, the sample at 0.5 interpolates between 10 and
              // 20 to 15, so curmasstot is 15 and equals masstot.
              for (int k = newKL[lc]-1; k < newKC; k++)
              {

                myNewIC[n][lc][k] = (float)InterpolateVerticalProfile(depths, values, dsum + 0.5f * cellDZC[lc][k]);
                newmasstot += myNewIC[n][lc][k];
                dsum += cellDZC[lc][k];

                curmasstot += cellDZC[lc][k] * myNewIC[n][lc][k];

              }

              // A relative mismatch above one in a million scales every new layer by
              // masstot/curmasstot; for example, old 15 and new 12 multiply each value by 1.25. A
              // new total near zero sets the whole column to zero.
              if (Math.Abs(curmasstot - masstot) > masstot * 1e-6)
              {
                lastVal = Math.Abs(curmasstot) > 1e-6 ? masstot / curmasstot : 0;
                curmasstot = 0;
                for (int k = 0; k < newKC; k++)
                {
                  myNewIC[n][lc][k] = myNewIC[n][lc][k] * lastVal;
                  curmasstot += cellDZC[lc][k] * myNewIC[n][lc][k];
                }
              }
            }
          }
        }

        // With every cell kept, the new array replaces IC outright; otherwise IC is resized to the
        // full grid and only the kept cells' rows are replaced by the new ones.
        if (cellIdx == null)
        {
          IC = myNewIC;
        }
        else
        {
          ArrayResize.Resize3D(ref IC, NC, model.Grid.LC, newKC);
          for (int n = 0; n < NC; n++)
          {
            for (int lc = 0; lc < cnt; lc++)
            {
              c = cellIdx == null ? lc : cellIdx[lc];
              IC[n][c] = myNewIC[n][lc];
            }
          }
        }

      }
      else
      {
        // A module with no IC still gets an array of the new shape.
        ArrayResize.Resize3D(ref IC, NC, model.Grid.LC, newKC);

      } // else add arrays to satisfy potential requirement of module (can test later through model.Validate)

    }




    // Modified from: GridIOWork.vert_grid_trans
    public static double InterpolateVerticalProfile(List<float> depths, List<double> values, float depth, double tol = 1e-6)
    {

      // Linearly interpolates a value at depth from points with ascending depths. Depths outside
      // the range take the nearest end value, an empty list gives 0, and an interval of near-zero
      // width returns the mean of its two values. Example: depths {0, 0.25, 0.75, 1} and values
      // {10, 10, 20, 20} at depth 0.5 give z = 0.25/0.5 = 0.5, so the result is 10 + 10*0.5 = 15.
      double z;
      double vout = 0;

      int cnt = depths.Count;

      if (cnt < 1) return 0;
      if (depth <= depths[0]) return values[0];
      if (depth >= depths[cnt - 1]) return values[cnt - 1];

      for (int l = 0; l < cnt - 1; l++)
      {
        if (depth >= depths[l] && depth <= depths[l + 1])
        {
          z = depths[l + 1] - depths[l];

          z = Math.Abs(z) < tol ? 0.5f : (depth - depths[l]) / z;

          return values[l] + (values[l + 1] - values[l]) * z;
        }
      }

      // Reached when no interval matches, for example with a NaN depth or depths not in ascending
      // order; the result is then 0.
      return vout;

    }


    /// <summary>
    /// Moves the layer indices stored on jet/plume and withdrawal-return boundary cells to the new
    /// layering by elevation. Each old index is turned into an elevation in the cell, and the new
    /// index is the first new layer whose top reaches that elevation, kept between the cell's new
    /// bottom layer and newKC. Cells that are not among the kept cells are left unchanged.
    /// </summary>
    public static void RedistributeBCconfiguration(Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
    {
      try
      {
        #region --- BcGroupJet
        foreach (BoundaryGroup bcgrp in model.BcGroupJet)
        {
          foreach (BcJetPlumeCell bccell in bcgrp.Cells)
          {
            float zstop;
            int k;
            // Only a positive KQJP is converted.
            if (bccell.KQJP > 0)
            {
              Cell c = bccell.GetGridCell();

              int l = c.ID - 1; // cellIdx is zero based and cell IDs are 1 based

              // GetValidCell replaces l with the cell's position in cellIdx, which is the index
              // into cellDZC and newKL.
              if (GetValidCell(cellIdx, c.ID - 1, out l))
              {

                // Convert relative depth to actual for current cell
                float zmax = (model.Grid.ZZ( c, bccell.KQJP - 1) * c.Depth) + c.BELV;

                // Checks:
                // zmax < c.BELV;
                // zmax > c.BELV + c.Depth;
                if (zmax < c.BELV) zmax = c.BELV;
                // zmax is clamped between the bed elevation BELV and the water surface BELV +
                // Depth.
                if (zmax > c.BELV + c.Depth) zmax = c.BELV + c.Depth;

                // Cumulative thickness fractions give each new layer's top elevation. For example,
                // thicknesses {0.25, 0.25, 0.5} in a 10 m column with the bed at 0 put the tops at
                // 2.5, 5 and 10, so zmax 4 stops the loop at k = 1 and the new index is 2.
                zstop = 0.0f;

                // Find z_top within new configuration
                for (k = 0; k < newKC; k++)
                {
                  // With no thickness array for the cell, ztop stays at the bed, so the loop ends
                  // at k = 0 only when zmax is at the bed and otherwise runs through every layer.
                  if (cellDZC[l] != null)
                  {
                    zstop += cellDZC[l][k];
                  }
                  float ztop = (zstop * c.Depth) + c.BELV;

                  if (ztop >= zmax) 
                    break;
                }

                // If no layer top reached zmax, k equals newKC and the upper clamp brings the
                // index back to newKC.
                bccell.KQJP = k + 1;
                if (bccell.KQJP < newKL[l])
                    bccell.KQJP = newKL[l];
                else if (bccell.KQJP > newKC)
                    bccell.KQJP = newKC;
              }
            }

            // Find interface depth of upper plume boundary
            if (bccell.ICAL == 2)
            {
              // For ICAL 2 the upper plume boundary KUPJP is converted the same way, using the
              // cell from GetGridCell(1); unlike KQJP, its elevation is not clamped to the water
              // column.
              Cell c = bccell.GetGridCell(1);
              int l = c.ID - 1; // cellIdx is zero based and cell IDs are 1 based

              if (GetValidCell(cellIdx, c.ID - 1, out l))
              {

                // Convert relative depth to actual for current cell
                float zmax = (model.Grid.ZZ( c, bccell.KUPJP - 1) * c.Depth) + c.BELV;

                zstop = 0.0f;

                // Find z_top within new configuration
                for (k = 0; k < newKC; k++)
                {
                  if (cellDZC[l] != null)
                  {
                    zstop += cellDZC[l][k];
                  }
                  float ztop = (zstop * c.Depth) + c.BELV;

                  if (ztop >= zmax) 
                    break;
                }

                bccell.KUPJP = k + 1;
                if (bccell.KUPJP < newKL[l])
                    bccell.KUPJP = newKL[l];
                else if (bccell.KUPJP > newKC)
                    bccell.KUPJP = newKC;
              }
            }

          } // each bccell

        } // each bcgrp

        #endregion


        #region --- BcGroupWR

        // Withdrawal-return cells hold two layer indices: KWRU for the cell from GetGridCell() and
        // KWRD for the one from GetGridCell(1). Each positive index is converted as for jet cells,
        // without clamping the elevation.
        foreach (BoundaryGroup bcgrp in model.BcGroupWR)
        {
          foreach (BcWRCell bccell in bcgrp.Cells)
          {
            float zstop;
            int k;
            if (bccell.KWRU > 0)
            {
              Cell c = bccell.GetGridCell();

              int l = c.ID - 1; // cellIdx is zero based and cell IDs are 1 based

              if (GetValidCell(cellIdx, c.ID - 1, out l))
              {

                // Convert relative depth to actual for current cell
                float zmax = (model.Grid.ZZ(c, bccell.KWRU - 1) * c.Depth) + c.BELV;

                zstop = 0.0f;

                // Find z_top within new configuration
                for (k = 0; k < newKC; k++)
                {
                  if (cellDZC[l] != null)
                  {
                    zstop += cellDZC[l][k];
                  }
                  float ztop = (zstop * c.Depth) + c.BELV;

                  if (ztop >= zmax) break;
                }

                  bccell.KWRU = k + 1;
                if (bccell.KWRU < newKL[l])
                  bccell.KWRU = newKL[l];
                else if (bccell.KWRU > newKC)
                  bccell.KWRU = newKC;
              }
            }

            if (bccell.KWRD > 0)
            {
              Cell c = bccell.GetGridCell(1);
              int l = c.ID - 1; // cellIdx is zero based and cell IDs are 1 based

              if (GetValidCell(cellIdx, c.ID - 1, out l))
              {

                // Convert relative depth to actual for current cell
                float zmax = (model.Grid.ZZ( c, bccell.KWRD - 1) * c.Depth) + c.BELV;

                zstop = 0.0f;

                // Find z_top within new configuration
                for (k = 0; k < newKC; k++)
                {
                  if (cellDZC[l] != null)
                  {
                    zstop += cellDZC[l][k];
                  }
                  float ztop = (zstop * c.Depth) + c.BELV;

                  if (ztop >= zmax) break;
                }

                bccell.KWRD = k + 1;
                if (bccell.KWRD < newKL[l])
                  bccell.KWRD = newKL[l];
                else if (bccell.KWRD > newKC)
                  bccell.KWRD = newKC;
              }
            }

          } // each bccell

        } // each bcgrp
        #endregion

      }
      catch (Exception ex)
      {
        // As elsewhere, the error is only printed, and cells handled earlier keep their new
        // indices.
        Console.WriteLine("Error in Redistributing the BC Configuration: " + ex.Message);
      }
    }

  }


}
