/*
 * Writes the bedload boundary file, listing each structure and open-boundary cell with a direction
 * code: 1 for east/west exiting flow or 2 for north/south. It is never read. It is written only
 * when sediment is on, with bedload option 1 when IsSedZLJ is false or option 2 and above when it
 * is true. Structure rows come first, with their code derived from which neighbours remain free.
 * Open-boundary rows follow, grouped by face.
 */
using System;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SedBlbcFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "sedblbc.inp";
        public override bool ShouldRead => false;
        public override bool ShouldWrite
        {
            get
            {
                if (_model.IsSedimentOn)
                {
                    if (!_model.SedimentModule.IsSedZLJ)
                    {
                        return _model.SedimentModule.ControlData.BedloadOption == 1;
                    }
                    else
                    {
                        return _model.SedimentModule.ControlData.BedloadOption >= 2;
                    }
                }

                return false;
            }
        }

        public SedBlbcFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        #region IDataFile Members

        protected override void ReadCore(string filePath) { }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            int iSW = 0;
            int IQSER;

            using (StreamWriter outUnit = new StreamWriter(filePath))
            {
                outUnit.WriteLine("*  {0} - SEDIMENT DATA - Version: {1}", "sedblbc.inp", BoundaryConditions.EFDC_Data.Version);
                outUnit.WriteLine("*  Project: " + _model.ProjectTitle);
                outUnit.WriteLine("* ");
                outUnit.WriteLine("*  FREE FORMAT ACROSS LINE");
                outUnit.WriteLine("* ");
                outUnit.WriteLine("* ");
                outUnit.WriteLine("* ");
                outUnit.WriteLine("*     IDIR:  1 - EAST/WEST EXITING FLOW");
                outUnit.WriteLine("*            2 - NORTH/SOUTH EXITING FLOW");
                outUnit.WriteLine("* ");
                outUnit.WriteLine("*  IQCTLU   JQCTLU   JQCTLD   JQCTLD   IDIR");
                outUnit.WriteLine("* ");

                boundary_conditions boundaryConditions = _model.JsonInputData.boundary_conditions;
                OpenBoundaries openBoundaries = boundaryConditions.openbc;
                // The count line sums structure cells and open-boundary cells on all four faces.
                // When the sum is below 1, only the header and the count are written and the
                // method returns, with the using block closing the file.
                IQSER = boundaryConditions.structurebc.CellCount +
                    openBoundaries.CellCount(FaceType.East) + openBoundaries.CellCount(FaceType.West) +
                    openBoundaries.CellCount(FaceType.North) + openBoundaries.CellCount(FaceType.South);

                outUnit.WriteLine("{0,6:D}", IQSER);
                if (IQSER < 1) { return; }

                foreach (StructureBcGroup bcGroup in _model.BoundaryConditionRepository.BcGroupStruct)
                {
                    foreach (BcStructCell cell in bcGroup.Cells)
                    {
                        var cell1 = _model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                        // Cells not found on the grid or inactive get no row.
                        if (cell1 == null || !cell1.IsActive) { continue; }
                        

                        // The four neighbours are candidate flow directions and are cleared below
                        // when excluded.
                        var next = cell1.East;
                        var last = cell1.West;
                        var far = cell1.North;
                        var bow = cell1.South;

                        // A neighbour that is itself a cell of the same structure group is
                        // cleared, so only neighbours outside the group count.
                        foreach (BcStructCell cell2 in bcGroup.Cells)
                        {
                            if (cell2.ID == cell.ID) { continue; }
                            if (next?.ID == _model.Grid.Cell(cell2.Options.column_idx, cell2.Options.row_idx)?.ID) {
                                next = null;
                            }
                            if (last?.ID == _model.Grid.Cell(cell2.Options.column_idx, cell2.Options.row_idx)?.ID) {
                                last = null;
                            }
                            if (far?.ID == _model.Grid.Cell(cell2.Options.column_idx, cell2.Options.row_idx)?.ID) {
                                far = null;
                            }
                            if (bow?.ID == _model.Grid.Cell(cell2.Options.column_idx, cell2.Options.row_idx)?.ID) {
                                bow = null;
                            }
                        }

                        // Masks 1 closes a west face and Masks 2 a south face, as the trailing
                        // notes state. On this cell they clear west or south. On the neighbours,
                        // east or west is cleared when its Masks is 1, and north or south when its
                        // Masks is 2.
                        if (cell1.Masks == 1) { last = null;  }// Don't print West if west cell is closed
                        if (cell1.Masks == 2) { bow = null; } // Don't print South if south cell is closed
                        if (next != null && next.Masks == 1) { next = null; }
                        if (last != null && last.Masks == 1) { last = null; }
                        if (far != null && far.Masks == 2) { far = null; }
                        if (bow != null && bow.Masks == 2) { bow = null; }

                        // Code 1 is chosen only when an east or west neighbour remains and both
                        // north and south are cleared; every other case gives 2, including all
                        // four cleared. Example: east open with west, north and south cleared
                        // gives 1, while east and north both open gives 2.
                        if (next != null || last != null)
                        {
                            if (bow == null && far == null)
                            {
                                iSW = 1;
                            }
                            else
                            {
                                iSW = 2;
                            }
                        }
                        else
                        {
                            iSW = 2;
                        }

                        // Each row gives the structure cell's column and row, its downstream
                        // cell's column and row, and the code.
                        outUnit.WriteLine(" {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D}",
                            cell.Options.column_idx, cell.Options.row_idx,
                            cell.Options.Downstream.Column, cell.Options.Downstream.Row, iSW);
                    }
                }
                // Open boundary rows follow the structure rows in the order East, South, West,
                // North; East and West are written with 1, South and North with 2.
                iSW = 1;
                var openBC = openBoundaries;
                if (openBC.CellCount(FaceType.East) > 0)
                {
                    WriteLevelBcGroup(outUnit, FaceType.East, iSW, format);
                }
                iSW = 2;
                if (openBC.CellCount(FaceType.South) > 0)
                {
                    WriteLevelBcGroup(outUnit, FaceType.South, iSW, format);
                }
                iSW = 1;
                if (openBC.CellCount(FaceType.West) > 0)
                {
                    WriteLevelBcGroup(outUnit, FaceType.West, iSW, format);
                }
                iSW = 2;
                if (openBC.CellCount(FaceType.North) > 0)
                {
                    WriteLevelBcGroup(outUnit, FaceType.North, iSW, format);
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes one row per cell of every level boundary group on the given face, with zeros for
        /// the downstream column and row followed by the code passed in.
        /// </summary>
        private void WriteLevelBcGroup(StreamWriter fo, FaceType face, int iSW, InputFormat fileFormat = InputFormat.EEMS10)
        {            
            foreach (OpenBcGroup bcGroup in _model.BoundaryConditionRepository.BcGroupLevel)
            {
                if (bcGroup.Options.Face == face)
                {
                    foreach (BcLevelCell cell in bcGroup.Cells)
                    {
                        fo.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4,5:D}", cell.Options.column_idx, cell.Options.row_idx,
                            0, 0, iSW);
                    }
                }
            }
        }
   }
}
