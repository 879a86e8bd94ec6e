/*
 * Builds the report table rows for one boundary condition group and writes them to a shared
 * StringWriter through WriteTableRow. BCGroup writes the group header, the boundary type, the cell
 * count, the flow or head series and the data time window. For every group type except Struct and
 * WR, it then sums a constant flow over the cells and passes it to the six constituent writers in
 * a fixed order. Each constituent writer does three things. It checks its model switch, then looks
 * up a series through a slot of the first cell's ICSER array, gated by IsQSERUsed. Last, it
 * reports either a flow-weighted constant or, for open boundaries, the first cell's bottom and top
 * values.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
  public static partial class Report
  {

    /// <summary>
    /// Writes the salinity rows for a group. The series row comes from the first cell only. The
    /// constant row comes either from a flow-weighted mean over all cells, when qconst is positive,
    /// or from the first cell's two layer values for North, South, East and West groups.
    /// </summary>
    private static void BcCellSalt(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      if (model.IsSalinityOn)
      {
        // Slot 1 of ICSER holds the 1-based salinity series number for this cell.
        int i = 1;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);
        // The series number is 1-based, so 0 or any number past the end of SSER falls to "Not
        // Used", and a valid number n reads SSER[n - 1].
        if (model.SSER != null && model.SSER.Count > 0 && isUsed &&
            bc.ICSER[i] > 0 && bc.ICSER[i] <= model.SSER.Count)
          WriteTableRow(sw, $"Salinity Series {bc.ICSER[i]}", model.SSER[bc.ICSER[i] - 1].Name);
        else
          WriteTableRow(sw, $"Salinity Series", "Not Used");

        // qconst is positive only for Flow or JetPlume groups whose cell flows sum above zero,
        // because BCGroup adds nothing for other types. For example, two flow cells with QSSE 2
        // and 3 and SAL 10 and 20 give (2·10 + 3·20) / 5 = 16 ppt. If none of the branches apply,
        // the row reads "Not Used".
        if (qconst > 0.0f)
        {
          float sal = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            // The foreach casts every cell to BcFlowCell, so a Flow group must hold only flow
            // cells or the cast throws.
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              sal += subBc.SAL[0] * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              sal += subBc.SAL[0] * (float)subBc.QQJP;
            }
          }
          // The qconst > 0 guard above keeps this division away from zero. The result is the
          // flow-weighted mean of the first-layer values.
          sal /= qconst;
          // Open boundaries report layer index 0 as bottom and index 1 as top, both read from the
          // first cell only.
          WriteTableRow(sw, $"Constant Salinity", sal.ToString() + " ppt");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
          WriteTableRow(sw, $"Constant Bottom / Top Salinity", grpBC.Cells[0].SAL[0].ToString() + " / " + grpBC.Cells[0].SAL[1].ToString() + " ppt");
        else
          WriteTableRow(sw, $"Constant Salinity", "Not Used");

      }
      else
      {
        WriteTableRow(sw, $"Salinity", "Not Used");
      }
    }
    /// <summary>
    /// Writes the temperature rows the same way as the salinity rows, using ICSER slot 2, the TSER
    /// list and the first-layer TEM values weighted by each cell's flow.
    /// </summary>
    private static void BcCellTemp(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      if (model.IsTemperatureOn)
      {
        int i = 2;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);
        if (model.TSER != null && model.TSER.Count > 0 && isUsed &&
            bc.ICSER[i] > 0 && bc.ICSER[i] <= model.TSER.Count)
          WriteTableRow(sw, $"Temperature Series {bc.ICSER[i]}", model.TSER[bc.ICSER[i] - 1].Name);
        else
          WriteTableRow(sw, $"Temperature Series", "Not Used");

        // A flow-weighted mean is used so that cells carrying more flow count for more. For
        // example, QQJP of 1 and 4 with TEM 10 and 20 gives (10 + 80) / 5 = 18 ℃.
        if (qconst > 0.0f)
        {
          float temp = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              temp += subBc.TEM[0] * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              temp += subBc.TEM[0] * (float)subBc.QQJP;
            }
          }
          // qconst is the same cell flow sum that BCGroup built, so the weights here and the
          // divisor stay consistent.
          temp /= qconst;
          WriteTableRow(sw, $"Constant Temperature", temp.ToString() + " ℃");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
          WriteTableRow(sw, $"Constant Bottom / Top Temperature", 
            grpBC.Cells[0].TEM[0].ToString() + " / " + grpBC.Cells[0].TEM[1].ToString() + " ℃");
        else
          WriteTableRow(sw, $"Constant Temperature", "Not Used");
      }
      else
      {
        WriteTableRow(sw, $"Temperature", "Not Used");
      }
    }

    /// <summary>
    /// Writes the dye rows using ICSER slot 3 and DSER. Each constant is the sum across all NDYE
    /// dye classes, so the report shows total dye rather than any single class.
    /// </summary>
    private static void BcCellDye(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      if (model.IsDyeOn)
      {
        int i = 3;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);
        // Unlike the other constituents, the series number is not added to this row label.
        if (model.DSER != null && model.DSER.Count > 0 && isUsed &&
            bc.ICSER[i] > 0 && bc.ICSER[i] <= model.DSER.Count)
          WriteTableRow(sw, $"Dye Series", model.DSER[bc.ICSER[i] - 1].Name);
        else
          WriteTableRow(sw, $"Dye Series", "Not Used");

        if (qconst > 0.0f)
        {
          float dye = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              float tempDye = 0;
              // Sums the first-layer value of each dye class. With NDYE of 0 the total is 0 for
              // every cell.
              for (int j = 0; j < model.NDYE; j++)
              {
                tempDye += subBc.DYE[0, j];
              }
              dye += tempDye * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              float tempDye = 0;
              for (int j = 0; j < model.NDYE; j++)
              {
                tempDye += subBc.DYE[0, j];
              }
              dye += tempDye * (float)subBc.QQJP;
            }
          }
          
          dye /= qconst;
          WriteTableRow(sw, $"Constant Total Dye", dye.ToString() + " mg/L");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
        {
          // For open boundaries, the class totals are built separately for layer 0 (bottom) and
          // layer 1 (top) of the first cell.
          float dye1 = 0;
          float dye2 = 0;
          for (int j = 0; j < model.NDYE; j++)
          {
            dye1 += grpBC.Cells[0].DYE[0, j];
            dye2 += grpBC.Cells[0].DYE[1, j];
          }
         WriteTableRow(sw, $"Constant Bottom / Top Dye", dye1.ToString() + " / " + dye2.ToString() + " mg/L");
        }
        else
          WriteTableRow(sw, $"Constant Dye", "Not Used");
      }
      else
      {
        WriteTableRow(sw, $"Dye", "Not Used");
      }
    }
    /// <summary>
    /// Writes the cohesive and non-cohesive sediment rows. Cohesive rows use ICSER slot 6 and
    /// SDSER, and non-cohesive rows use slot 7 and SNSER. The SedimentModule's IsSedZLJ flag
    /// changes the cohesive labels and the number of classes summed.
    /// </summary>
    private static void BcCellSed(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      SedimentModule sm = model.SedimentModule;
      if (model.IsCohesiveOn)
      {
        int j = 6;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        string strLabel = "";
        // Only the label depends on IsSedZLJ here. The series lookup is the same in both cases.
        if (sm.IsSedZLJ)
          strLabel = "Sediment Series";
        else
          strLabel = "Cohesives Series";
        bool isUsed = IsQSERUsed(sw, model, grpBC);
        if (model.SDSER != null && model.SDSER.Count > 0 && isUsed &&
            bc.ICSER[j] > 0 && bc.ICSER[j] <= model.SDSER.Count)
          WriteTableRow(sw, $"{strLabel} {bc.ICSER[j]}", model.SDSER[bc.ICSER[j] - 1].Name);
        else
          WriteTableRow(sw, $"{strLabel}", "Not Used");


        // c is the number of SED columns summed. It is NSXD when IsSedZLJ is set, reported as TSS,
        // and NSED otherwise.
        int c = 0;
        if (sm.IsSedZLJ)
        {
          strLabel = "TSS";
          c = model.NSXD;
        }
        else
        {
          strLabel = "Cohesives";
          c = model.NSED;
        }
        if (qconst > 0.0f)
        {

          float cohesives = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              float c1 = 0;
              // Each cell's first-layer classes are summed before weighting. For example, c = 2
              // with SED 5 and 7 and a QSSE of 3 adds 36 to the running total.
              for (int k = 0; k < c; k++)
              {
                c1 += subBc.SED[0, k];
              }
              cohesives += c1 * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              float c1 = 0;
              for (int k = 0; k < c; k++)
              {
                c1 += subBc.SED[0, k];
              }
              cohesives += c1 * (float)subBc.QQJP;
            }
          }
          cohesives /= qconst;
          WriteTableRow(sw, $"Constant {strLabel}", cohesives.ToString() + " mg /L");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
        {
          float cohesives1 = 0;
          float cohesives2 = 0;
          for (int k = 0; k < c; k++)
          {
            cohesives1 += grpBC.Cells[0].SED[0, k];
            cohesives2 += grpBC.Cells[0].SED[1, k];
          }
          WriteTableRow(sw, $"Constant Bottom / Top {strLabel}", cohesives1.ToString() + " / " + cohesives2.ToString() + " mg/L");
        }
        else
          WriteTableRow(sw, $"Constant {strLabel}", "Not Used");
      }
      else
      {
        WriteTableRow(sw, $"Cohesives", "Not Used");
      }
      // The non-cohesive block runs independently of the cohesive block, so either set of rows can
      // appear without the other.
      if (model.IsNoncohesiveOn)
      {
        int j = 7;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);

        if (model.SNSER != null && model.SNSER.Count > 0 && isUsed &&
            bc.ICSER[j] > 0 && bc.ICSER[j] <= model.SNSER.Count)
          WriteTableRow(sw, $"Non-Cohesives Series {bc.ICSER[j]}", model.SNSER[bc.ICSER[j] - 1].Name);
        else
          WriteTableRow(sw, $"Non-Cohesives Series", "Not Used");

        if (qconst > 0.0f)
        {

          float noncohesives = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              float c1 = 0;
              for (int k = 0; k < model.NSND; k++)
              {
                // The loop stops at the column count of the first cell's SND array, so when NSND
                // exceeds it the extra classes are skipped rather than read. Every cell is assumed
                // to have at least that many columns.
                if (k < grpBC.Cells[0].SND.GetLength(1))
                {
                  c1 += subBc.SND[0, k];
                }
              }
              noncohesives += c1 * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              float c1 = 0;
              for (int k = 0; k < model.NSND; k++)
              {
                if (k < grpBC.Cells[0].SND.GetLength(1))
                {
                  c1 += subBc.SND[0, k];
                }
              }
              noncohesives += c1 * (float)subBc.QQJP;
            }
          }
          noncohesives /= qconst;
          WriteTableRow(sw, $"Constant Non-Cohesives", noncohesives.ToString() + " mg/L");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
        {
          float noncohesives1 = 0;
          float noncohesives2 = 0;
          // The same first-cell column bound applies to both the bottom and the top layer sums.
          for (int k = 0; k < model.NSND; k++)
          {
            if (k < grpBC.Cells[0].SND.GetLength(1))
            {
              noncohesives1 += grpBC.Cells[0].SND[0, k];
              noncohesives2 += grpBC.Cells[0].SND[1, k];
            }
          }
          
          WriteTableRow(sw, $"Constant Bottom / Top Non-Cohesives", noncohesives1.ToString() + " / " + noncohesives2.ToString() + " mg/L");
        }
        else
          WriteTableRow(sw, $"Constant Non-Cohesives", "Not Used");
      }
      else
      {
        // When IsSedZLJ is set, no "Non-Cohesives" row is written at all while non-cohesives are
        // off.
        if (!sm.IsSedZLJ)
          WriteTableRow(sw, $"Non-Cohesives", "Not Used");
      }
    }

    /// <summary>
    /// Writes the contaminant rows using ICSER slot 5 and TXSER. The constant is the sum over all
    /// NTOX classes, weighted by flow for Flow and JetPlume groups, or given per layer for open
    /// boundaries.
    /// </summary>
    private static void BcCellTox(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      if (model.IsToxicsOn)
      {
        int i = 5;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);
        if (model.TXSER != null && model.TXSER.Count > 0 && isUsed &&
            bc.ICSER[i] > 0 && bc.ICSER[i] <= model.TXSER.Count)
          WriteTableRow(sw, $"Contaminant Series {bc.ICSER[i]}", model.TXSER[bc.ICSER[i] - 1].Name);
        else
          WriteTableRow(sw, $"Contaminant Series", "Not Used");

        if (qconst > 0.0f)
        {
          float tox = 0;
          if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
            {
              float temptox = 0;
              // Sums the first-layer value of every contaminant class before weighting by the
              // cell's flow.
              for (int j = 0; j < model.NTOX; j++)
              {
                temptox += subBc.TOX[0, j];
              }
              tox += temptox * (float)subBc.QSSE;
            }
          }
          else if (grpBC.Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBC.Cells)
            {
              float temptox = 0;
              for (int j = 0; j < model.NTOX; j++)
              {
                temptox += subBc.TOX[0, j];
              }
              tox += temptox * (float)subBc.QQJP;
            }
          }
          tox /= qconst;
          WriteTableRow(sw, $"Constant Chemical Fate and Transport", tox.ToString() + " ug/L");
        }
        else if (grpBC.Type == BoundaryConditions.BoundaryType.North || grpBC.Type == BoundaryConditions.BoundaryType.South
          || grpBC.Type == BoundaryConditions.BoundaryType.East || grpBC.Type == BoundaryConditions.BoundaryType.West)
        {
          float tox1 = 0;
          float tox2 = 0;
          for (int j = 0; j < model.NTOX; j++)
          {
            tox1 += grpBC.Cells[0].TOX[0, j];
            tox2 += grpBC.Cells[0].TOX[1, j];
          }
          WriteTableRow(sw, $"Constant Bottom / Top Total Chemical Fate and Transport", tox1.ToString() + " / " + tox2.ToString() + " ug/L");
        }
        else
        {
          WriteTableRow(sw, $"Constant Chemical Fate and Transport", "Not Used");
        }
      }
      else
      {
        WriteTableRow(sw, $"Chemical Fate and Transport", "Not Used");
      }
    }

    /// <summary>
    /// Writes the water quality rows using ICSER slot 8. Constant values are listed per class from
    /// the first cell's CWQ array, not as weighted means.
    /// </summary>
    private static void BcCellWQ(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC, float qconst = 0.0f)
    {
      if (model.IsWaterQualityOn)
      {
        int i = 8;
        BoundaryConditions.BoundaryCell bc = grpBC.Cells[0];
        bool isUsed = IsQSERUsed(sw, model, grpBC);

        // Flow cells choose between two series lists by IWQPSL: 1 reads PSLSR and 2 reads CWQSR.
        // Any other IWQPSL value, or a number out of range, gives "Not Used". All other cell types
        // read CWQSR.
        if (bc is BoundaryConditions.BcFlowCell)
        {
          if (model.WQModule.IWQPSL == 1 && model.WQModule.PSLSR != null && model.WQModule.PSLSR.Count > 0
          && isUsed && bc.ICSER[i] > 0 && bc.ICSER[i] <= model.WQModule.PSLSR.Count)
            WriteTableRow(sw, $"Water Quality ML Series {bc.ICSER[i]}", model.WQModule.PSLSR[bc.ICSER[i] - 1].Name);
          else if (model.WQModule.IWQPSL == 2 && model.WQModule.CWQSR != null && model.WQModule.CWQSR.Count > 0
          && isUsed && bc.ICSER[i] > 0 && bc.ICSER[i] <= model.WQModule.CWQSR.Count)
            WriteTableRow(sw, $"Water Quality Conc Series {bc.ICSER[i]}", model.WQModule.CWQSR[bc.ICSER[i] - 1].Name);
          else
            WriteTableRow(sw, $"Water Quality Series", "Not Used");
        }
        else
        {
          if (model.WQModule.CWQSR != null && model.WQModule.CWQSR.Count > 0 && isUsed &&
            bc.ICSER[i] > 0 && bc.ICSER[i] <= model.WQModule.CWQSR.Count)
            WriteTableRow(sw, $"Water Quality Conc Series {bc.ICSER[i]}", model.WQModule.CWQSR[bc.ICSER[i] - 1].Name);
          else
            WriteTableRow(sw, $"Water Quality Series", "Not Used");
        }

        // Constants are written only when qconst is positive, one row per active class. Inactive
        // classes write nothing.
        if (qconst > 0.0f)
        {
          // i is reused as a running CWQ column index across the three class lists. For example,
          // with 3 water quality classes, phytoplankton class 0 reads column 3.
          i = 0;
          for (int j = 0; j < model.WQModule.Classes.Count; j++)
          {
            if (j < model.WQModule.Classes.Count)
            {
              if (model.WQModule.Classes[j].ISTRWQ > 0)
                WriteTableRow(sw, $"Const {model.WQModule.Classes[j].ParID}", bc.CWQ[0, j].ToString() + " mg/L");
            }
            i++;
          }

          // The phytoplankton columns follow the water quality columns, and i advances for
          // inactive classes too, so the column positions stay aligned with the class order.
          if (model.PhytoModule != null)
          {
            for (int j = 0; j < model.PhytoModule.Classes.Count; j++)
            {
              if (j < model.PhytoModule.Classes.Count)
              {
                if (model.PhytoModule.Classes[j].IsActive)
                  WriteTableRow(sw, $"Const {model.PhytoModule.Classes[j].Name}", bc.CWQ[0, i].ToString() + " mg/L");
              }
              i++;
            }
          }

          // The zooplankton columns follow the phytoplankton columns in the same CWQ row, and the
          // counter carries on from the earlier loops.
          if (model.ZoopModule != null)
          {
            for (int j = 0; j < model.ZoopModule.Classes.Count; j++)
            {
              if (j < model.ZoopModule.Classes.Count)
              {
                if (model.ZoopModule.Classes[j].IsActive)
                  WriteTableRow(sw, $"Const {model.ZoopModule.Classes[j].Name}", bc.CWQ[0, i].ToString() + " mg/L");
              }
              i++;
            }
          }
        }
        else
        {
          WriteTableRow(sw, $"Constant Water Quality", "Not Used");
        }
      }
      else
      {
        WriteTableRow(sw, $"Water Quality", "Not Used");
      }
    }

    /// <summary>
    /// For Flow groups, the result is decided by the first cell alone, because both branches break.
    /// It is true when that cell's IQSERQ lies in 1..NQSER. Any other group type, or an empty Flow
    /// group, returns true.
    /// </summary>
    private static bool IsQSERUsed(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBC)
    {
      bool isUsed = true;
      if (grpBC.Type== BoundaryConditions.BoundaryType.Flow)
      {
        foreach (BoundaryConditions.BcFlowCell subBc in grpBC.Cells)
        {
          if (subBc.IQSERQ > 0 && subBc.IQSERQ <= model.NQSER)
          {
            isUsed = true;
            break;
          }
          else
          {
            isUsed = false;
            break;
          }
        }
      }

      return isUsed;
    }

    /// <summary>
    /// Writes the whole block for one group: the header, type details, flow or head series, the
    /// clamped data window, and then the constituent rows. A null group writes nothing. A group
    /// with no cells stops after the "# Cells" row.
    /// </summary>
    public static void BCGroup(StringWriter sw, Model model, BoundaryConditions.BoundaryGroup grpBc, bool isDisplayGroupName = true)
    {


      double flowBegin = 0;
      double flowEnd = 0;
      int serFlow = 0;
      int serWR = 0;
      int serStruct = 0;

      if (grpBc != null)
      {
        if (isDisplayGroupName)
          WriteTableCategoryRow(sw, grpBc.Name);

        if (grpBc.Cells.Count > 0)
        {
          // Open boundaries are recognised by the first cell's type. That cell is then cast to
          // BcLevelCell, so open-boundary groups must hold level cells.
          if (grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.East || grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.North ||
              grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.West || grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.South)
          {
            string strOrien = grpBc.Type.GetDescription();
            WriteTableRow(sw, "Boundary Orientation", $"{strOrien}");
            BoundaryConditions.BcLevelCell bclevel = (BoundaryConditions.BcLevelCell)grpBc.Cells[0];
            int ispbc = bclevel.ISPBC;
            // ISPBC values 1 to 5 have their own descriptions. Every other value, including 0,
            // falls to "Elevation Specified, Zero Tangential".
            switch (ispbc)
            {
              case 1: strOrien = "Radiation Separation, Incoming Wave, Zero Tangential"; break;
              case 2: strOrien = "Radiation Separation, Incoming Wave, Free Tangential"; break;
              case 3: strOrien = "Elevation Specified, Free Tangential"; break;
              case 4: strOrien = "Radiation Separation, Anti-Reflection, Zero Tangential"; break;
              case 5: strOrien = "Radiation Separation, Anti-Reflection, Free Tangential"; break;
              default: strOrien = "Elevation Specified, Zero Tangential"; break;
            }
            WriteTableRow(sw, "Boundary Type", $"{strOrien}");
            // The residual flow method applies only to ISPBC 4 and 5. ISPR 0 and 1 are named, and
            // any other value means the running-average option.
            if (bclevel.ISPBC == 4 || bclevel.ISPBC == 5)
            {
              if (bclevel.ISPR == 0)
                strOrien = "No Offset for Residual Flows";
              else if (bclevel.ISPR == 1)
                strOrien = "Residual Flows Based on Sum of All non-OBC Inflows";
              else
                strOrien = "Residual Flows Based on Running Average Over Reference Period";
              WriteTableRow(sw, "Residual Flow Offset Method", $"{strOrien}");
            }
          }
          else
            WriteTableRow(sw, "Boundary Type", $"{grpBc.Type.GetDescription()}");
        }
        else
          WriteTableRow(sw, "Boundary Type", $"{grpBc.Type.GetDescription()}");

        WriteTableRow(sw, "# Cells", $"{grpBc.Cells.Count}");
        // PrimaryId is a 1-based series number, so 0 or less gives a negative index that the
        // switch below treats as no series.
        serFlow = grpBc.PrimaryId - 1;

        if (grpBc.Cells.Count == 0)
          return;

        switch (grpBc.Cells[0].Type)
        {
          case BoundaryConditions.BoundaryType.Flow:
            // An index past the end is clamped to the last series. For example, PrimaryId 7 with 4
            // QSER series uses QSER[3]. The first and last entries of Times give the data window.
            if (model.QSER.Count > 0 && serFlow >= 0)
            {
              if (serFlow > (model.QSER.Count - 1))
                serFlow = model.QSER.Count - 1;
              WriteTableRow(sw, "Flow Table (1st cell)", $"{model.QSER[serFlow].Name}");
              flowBegin = model.QSER[serFlow].Times[0];
              flowEnd = model.QSER[serFlow].Times[model.QSER[serFlow].Times.Length - 1];
            }
            else
              WriteTableRow(sw, "Flow Time Series", "None");
            // This row shows the group's QConstTotal, which is separate from the qconst that is
            // summed from the cells further down.
            float constFlow = grpBc.QConstTotal;
            WriteTableRow(sw, "Constant Flow", String.Format("{0:F3} m³/s", constFlow));
            break;
          case BoundaryConditions.BoundaryType.JetPlume:
            // Jet plumes take their series numbers from the first cell, not from PrimaryId. A flow
            // series wins over a withdrawal/return series, and the withdrawal/return series is
            // used only when no valid flow series exists.
            serFlow = ((BoundaryConditions.BcJetPlumeCell)grpBc.Cells[0]).NQSERJP - 1;
            serWR = ((BoundaryConditions.BcJetPlumeCell)grpBc.Cells[0]).NQWRSERJP - 1;

            if (model.QSER.Count > 0 && serFlow >= 0)
            {
              if (serFlow > (model.QSER.Count - 1))
                serFlow = model.QSER.Count - 1;
              WriteTableRow(sw, "Flow Table (1st cell)", $"{model.QSER[serFlow].Name}");
              flowBegin = model.QSER[serFlow].Times[0];
              flowEnd = model.QSER[serFlow].Times[model.QSER[serFlow].Times.Length - 1];
            }
            else if (model.QWRSR.Count > 0 && serWR >= 0)
            {
              if (serWR > (model.QWRSR.Count - 1))
                serWR = model.QWRSR.Count - 1;
              WriteTableRow(sw, "W/R Table (1st cell)", $"{model.QWRSR[serWR].Name}");
              flowBegin = model.QWRSR[serWR].Times[0];
              flowEnd = model.QWRSR[serWR].Times[model.QWRSR[serWR].Times.Length - 1];
            }
            WriteTableRow(sw, "Constant Flow (1st cell)", String.Format("{0:F3} m³/s", ((BoundaryConditions.BcJetPlumeCell)grpBc.Cells[0]).QQJP));
            break;
          case BoundaryConditions.BoundaryType.WR:
            BoundaryConditions.BcWRCell bcWR = (BoundaryConditions.BcWRCell)grpBc.Cells[0];
            // Without any withdrawal/return series, only the first cell's constant QWRE is shown.
            // Otherwise the control index picks either a series or a control rule.
            if (model.QWRSR.Count > 0)
            {
              int idx = bcWR.Control.Idx;
              if (idx > 0)
              {
                if (bcWR.Control.Type == 0)
                {
                  // serWR is updated only for a time-series control. In every other case it stays
                  // 0, so the data window comes from the first withdrawal/return series.
                  serWR = idx - 1;
                  if (idx - 1 < model.QWRSR.Count)
                    WriteTableRow(sw, "W/R Table (1st cell)", $"{model.QWRSR[idx - 1].Name}");
                }
                else
                {
                  if (idx - 1 < model.QCTRULES.Count)
                  {
                    WriteTableRow(sw, "Control Rule", $"{model.QCTRULES[idx - 1].Name}");
                  }
                }
              }

              // The index and null checks keep the time lookup inside QWRSR. A control rule with
              // no matching series leaves the window at 0.
              if (serWR < model.QWRSR.Count && model.QWRSR[serWR].Times != null)
              {
                flowBegin = model.QWRSR[serWR].Times[0];
                flowEnd = model.QWRSR[serWR].Times[model.QWRSR[serWR].Times.Length - 1];
              }
            }
            else
            {
              WriteTableRow(sw, "Constant Flow (1st cell)", String.Format("{0:F3} m³/s", ((BoundaryConditions.BcWRCell)grpBc.Cells[0]).QWRE));
            }
            WriteTableRow(sw, "Time Control", ((WRControlType)bcWR.Control.Type).GetDescription());
            if (grpBc.Cells.Count > 0)
            {
              BoundaryConditions.BcWRCell bcWR1 = (BoundaryConditions.BcWRCell)grpBc.Cells[0];
              WriteTableRow(sw, "Withdrawal Cell Momentum Options", bcWR1.NQWR_U.GetDescription());
              WriteTableRow(sw, "Return Cell Momemtum Options", bcWR1.NQWR_D.GetDescription());
            }
            break;
          case BoundaryConditions.BoundaryType.Struct:
            if (model.QCTLSER.Count > 0)
            {
              // The control index is clamped to the last QCTLSER entry but is used directly as the
              // index, without the 1-based offset applied to the other series.
              serStruct = ((BoundaryConditions.BcStructCell)grpBc.Cells[0]).Control.Idx;
              if (serStruct > 0)
              {
                if (serStruct > (model.QCTLSER.Count - 1))
                  serStruct = model.QCTLSER.Count - 1;
                 if( model.QCTLSER[serStruct].Times!=null){
                flowBegin = model.QCTLSER[serStruct].Times[0];
                flowEnd = model.QCTLSER[serStruct].Times[model.QCTLSER[serStruct].Times.Length - 1];
               }
              }
            }
            WriteTableRow(sw, "Flow Control Type", grpBc.FlowControlType.GetDescription(), false);
            WriteTableRow(sw, "Time Control", ((ControlType)((BoundaryConditions.BcStructCell)grpBc.Cells[0]).Control.Type).GetDescription());
            // The flow multiplier row is left out for the Culvert, SluiceGate, Weir and Orifice
            // control types.
            if (grpBc.FlowControlType != BoundaryConditions.FlowControlType.Culvert && grpBc.FlowControlType != BoundaryConditions.FlowControlType.SluiceGate &&
              grpBc.FlowControlType != BoundaryConditions.FlowControlType.Weir && grpBc.FlowControlType != BoundaryConditions.FlowControlType.Orifice)
            {
              WriteTableRow(sw, "Flow Multiplier", grpBc.FlowMultiplier.GetDescription(), false);
            }


            break;
          case BoundaryConditions.BoundaryType.South:
          case BoundaryConditions.BoundaryType.East:
          case BoundaryConditions.BoundaryType.West:
          case BoundaryConditions.BoundaryType.North:
            // Open boundaries clamp the head series index at both ends, so a PrimaryId of 0 maps
            // to the first PSER series.
            if (model.PSER.Count > 0)
            {
              if (serFlow < 0)
                serFlow = 0;
              if (serFlow > (model.PSER.Count - 1))
                serFlow = model.PSER.Count - 1;
              WriteTableRow(sw, "Head Table (1st cell)", $"{model.PSER[serFlow].Name}");
              flowBegin = model.PSER[serFlow].Times[0];
              flowEnd = model.PSER[serFlow].Times[model.PSER[serFlow].Times.Length - 1];
            }
            break;
        }

        // Series times are day offsets from DateBase. For example, 1.5 becomes DateBase plus 36
        // hours. With no series found, both offsets stay 0 and give DateBase itself.
        DateTime dateBegin = model.Timing.DateBase.AddDays(flowBegin);
        DateTime dateEnd = model.Timing.DateBase.AddDays(flowEnd);

        // Each end of the window is clamped separately. A date outside the run's range is replaced
        // by the run's own begin or end date.
        if (dateBegin < model.Timing.DateBegin || dateBegin > model.Timing.DateEnd)
          dateBegin = model.Timing.DateBegin;
        if (dateEnd < model.Timing.DateBegin || dateEnd > model.Timing.DateEnd)
          dateEnd = model.Timing.DateEnd;
        WriteTableRow(sw, "Data Begin", String.Format("{0:yyyy-MM-dd HH:mm:ss}", dateBegin));
        WriteTableRow(sw, "Data End", String.Format("{0:yyyy-MM-dd HH:mm:ss}", dateEnd));

        // Struct and WR groups get no constituent rows. Open boundaries do get them, with qconst
        // left at 0, so that they take the bottom/top branches.
        if (grpBc.Cells[0].Type != BoundaryConditions.BoundaryType.Struct && grpBc.Cells[0].Type != BoundaryConditions.BoundaryType.WR)
        {
          // qconst is the total cell flow, QSSE for Flow groups and QQJP for JetPlume groups. The
          // constituent writers use it as the divisor for their flow-weighted means.
          float qconst = 0.0f;
          if (grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.Flow)
          {
            foreach (BoundaryConditions.BcFlowCell subBc in grpBc.Cells)
            {
              qconst += (float)subBc.QSSE;
            }
          }
          else if (grpBc.Cells[0].Type== BoundaryConditions.BoundaryType.JetPlume)
          {
            foreach (BoundaryConditions.BcJetPlumeCell subBc in grpBc.Cells)
            {
              qconst += (float)subBc.QQJP;
            }
          }

          // Each writer appends its rows in turn to the same StringWriter, so this call order sets
          // the row order of the report.
          BcCellSalt(sw, model, grpBc, qconst);
          BcCellTemp(sw, model, grpBc, qconst);
          BcCellDye(sw, model, grpBc, qconst);
          BcCellSed(sw, model, grpBc, qconst);
          BcCellTox(sw, model, grpBc, qconst);
          BcCellWQ(sw, model, grpBc, qconst);
        }
      }

    }

  }
}
