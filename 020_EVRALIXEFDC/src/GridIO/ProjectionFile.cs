/*
 * Reads and writes the project's horizontal coordinate system as well-known text in model.prj.
 * Reading parses the file into the grid's CoordSys. Only when the JSON input still says Cartesian
 * does it then choose a coordinate option from the parsed type. Writing prefers the parsed
 * CoordSys, falls back to the WKT kept in the JSON input, and writes nothing when neither yields
 * text.
 */
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.GridIO
{
    public class ProjectionFile : ModuleFileBase
    {
        #region Constructors

        public ProjectionFile(Grid grid, Model model)
        {
            _grid = grid;
            _model = model;
        }

        #endregion

        #region Properties

        public override string FileName => PrjFileName;

        /// <summary>
        /// Only projects whose ProjEEVer is below 13 read this file.
        /// </summary>
        public override bool ShouldRead => _model.ProjEEVer < 13;

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, the file is written when a CoordSys exists, or
        /// when the option is UserDefined and WKT text is stored.
        /// </summary>
        public override bool ShouldWrite => _grid.CoordSys != null || 
                                            _model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UserDefined && !string.IsNullOrEmpty(_model.JsonInputData.CoordinateSystems.Horizontal.Wkt);

        #endregion

        #region Methods

        /// <summary>
        /// Read this module from the provided file path.  The base decides what to do between
        /// reading v13 and v13='legacy' formats
        /// </summary>
        /// <param name="filePath"></param>
        protected override void ReadCore(string filePath)
        {
            var ci = System.IO.File.ReadAllText(filePath);
            _grid.CoordSys = Cartography.GetCoordSys(ci);

            CoordinateSystem hCS = _model.JsonInputData.CoordinateSystems.Horizontal;
            // The raw text is kept only when it could not be parsed; a parsed system clears the
            // stored WKT, so a later write takes its text from CoordSys.
            hCS.Wkt = _grid.CoordSys == null ? ci : "";

            if (hCS.Option != CoordSysOpt.Cartesian)
            {
                return; // We already know which data to load. Don't overwrite anything.
            }

            if (_grid.CoordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem)
            {
                hCS.Option = CoordSysOpt.Geographic;
            }
            else if (_grid.CoordSys is ProjNet.CoordinateSystems.ProjectedCoordinateSystem)
            {
                hCS.Option = CoordSysOpt.UTM;
                hCS.UtmZone = Cartography.GetUtmZone(hCS.UtmZone, _grid.CoordSys);
            }
            else
            {
                // This branch is also taken when GetCoordSys returned null, so unparsable text
                // ends as UserDefined with that text kept in Wkt.
                hCS.Option = CoordSysOpt.UserDefined;
            }
        }

        /// <summary>
        /// Write this module to the provided file path the the provided format
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="format"></param>
        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            if (_grid.CoordSys == null && !string.IsNullOrEmpty(_model.JsonInputData.CoordinateSystems.Horizontal.Wkt))
            {
                // Parsing here also sets the grid's CoordSys as a side effect of writing.
                _grid.CoordSys = Cartography.GetCoordSys(_model.JsonInputData.CoordinateSystems.Horizontal.Wkt);
            }

            string wkt = _grid.CoordSys?.WKT ?? _model.JsonInputData.CoordinateSystems.Horizontal.Wkt;
            if (string.IsNullOrEmpty(wkt))
                return;

            File.WriteAllText(filePath, wkt);
        }

        #endregion

        #region Fields

        private const string PrjFileName = "model.prj";
        readonly Grid  _grid;
        readonly Model _model;

        #endregion
    }
}
