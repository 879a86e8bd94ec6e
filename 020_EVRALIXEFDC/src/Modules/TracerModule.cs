/*
 * Wraps the tracer (dye) input data as a model module. It exposes the tracer classes, switches the
 * module on or off, keeps the boundary concentration series sized to the class count, builds an
 * HTML summary and reads or writes the module's two input files. The file handlers are built once
 * a Model has been stored by ReadFromFiles, WriteToFiles or ReadDataSeries, and are then cached.
 * Class add and remove events rename default-named classes, clear links to removed classes and
 * resize every data series. ReadInputDye reads the initial-condition file, then the series file,
 * advancing the model past each file name in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.GenCon;
using Newtonsoft.Json;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;

namespace EVRALIX.EFDC.Modules
{
    public class TracerModule : BaseModule<TracerClass, EVRALIX.Data.InputDataModels.Tracers.Tracer>, ICloneable
    {

        #region Fields
        #endregion

        #region Properties

        public EntityRepository<TracerClass> Repository => ControlData.Classes;
        
        [JsonProperty(PropertyName = "enabled")]
        [JsonConverter(typeof(IntBooleanConverter))]
        public override bool Enabled
        {
            get => ControlData?.IsActive == true;
            set
            {
                // With no control data the set is ignored, so Enabled keeps returning false.
                if (ControlData != null)
                {
                    ControlData.IsActive = value;
                    
                    // Reset restart flags when disabled
                    if (!value)
                    {
                        ControlData.Restart.InFlag = 0;
                        ControlData.Restart.OutFlag = 0;
                    }
                }
            }
        }

        private Model _model;
        private List<IModuleFile> _files;
        /// <summary>
        /// While _model is null, _files stays null and each access returns a new empty list. Once
        /// the handlers are built, the list is cached and reused even if a different model is
        /// passed later.
        /// </summary>
        public override IReadOnlyList<IModuleFile> Files => (_files ??= _model is null ? null : CreateFiles()) ?? new List<IModuleFile>();
        #endregion

        //=========================================================================
        //=========================================================================

        #region Constructors

        public string FileIC = "dye.inp";
        public string FileBC = "dser.inp";
        /// <summary>
        /// Each entry's ClassCnt is kept equal to the module's class count by ResizeDataseries.
        /// </summary>
        public List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries> DataSeries = new List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries>();

        #endregion
        public TracerModule() { FileIC = "dye.inp"; FileBC = "dser.inp"; }
        public TracerModule(GridMediator mediator, EVRALIX.Data.InputDataModels.Tracers.Tracer inputData = null) : base(mediator, inputData) { FileIC = "dye.inp"; FileBC = "dser.inp"; }

        //=========================================================================
        //=========================================================================
        #region Public Methods

        private List<IModuleFile> CreateFiles()
        {
            // ReadFromFiles and WriteToFiles go through the handlers in this order: initial
            // conditions first, then the series file.
            return new List<IModuleFile>
            {
                new GenConICFile(this, _model),
                new DyeSerFile(this, _model)
            };
        }

        public object Clone()
        {
            // The clone gets cloned control data, a null mediator and copies of every series, but
            // not _model or _files, so its Files list is empty until a model is supplied.
            var cData = ControlData.Clone() as EVRALIX.Data.InputDataModels.Tracers.Tracer;
            var ret = new TracerModule(null, cData);

            foreach (var dataSeries in this.DataSeries)
            {
                ret.DataSeries.Add((EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries)dataSeries.Clone());
            }
            
            return ret;
        }

        protected override void OnClassAdded(object sender, EntityEventArgs<TracerClass> e)
        {
            base.OnClassAdded(sender, e);

            // A class still carrying the default name gets the repository count appended: with a
            // count of 3 it becomes "Tracer 3".
            if (e.Entity.Name == @"Tracer") e.Entity.Name = (@"Tracer " + Repository.Count);

            // Keeps every boundary series' class count in step with the repository after an
            // addition.
            ResizeDataseries(ClassCount);
        }

        protected override void OnClassRemoved(object sender, EntityEventArgs<TracerClass> e)
        {
            base.OnClassRemoved(sender, e);
            // The removed ID is used to clear both the benthic and the water-column link on the
            // remaining classes, so that no tracer keeps pointing at the deleted class.
            var removedEntityGuid = e.Entity.ID;

            //clear all associtions
            foreach (var activeTracer in Repository.GetAll())
            {
                if (activeTracer.LinkedBenthicClassId == removedEntityGuid) activeTracer.LinkedBenthicClassId = null;
                if (activeTracer.LinkedWcClassId == removedEntityGuid) activeTracer.LinkedWcClassId = null;
            }
            
            ResizeDataseries(ClassCount);
        }

        private void ResizeDataseries(int classCnt)
        {
            foreach (var dataseries in this.DataSeries)
            {
                dataseries.ClassCnt = classCnt;
            }
        }
        #endregion

        public string GenerateHtmlReport(bool isSeparated)
        {
            var sw = new System.IO.StringWriter();

            sw.Write(ReportGenerator.WriteReportHeader("Tracer/Age", isSeparated));
            sw.WriteLine("<table>");

            sw.WriteLine(ReportGenerator.WriteCategoryRow("General Information"));
            sw.WriteLine(ReportGenerator.CreateTableRow("Number of Tracer Classes", Classes.Count.ToString(), true));

            // consCount covers conservative and non-conservative classes, and agingCount covers
            // every other type except benthic. For example, classes of types Conservative,
            // NonConservative, Benthic and one age type give consCount 2, agingCount 1 and a
            // benthic row of 1.
            var consCount  = this.Classes.Count(cls => cls.Type is DyeType.Conservative or DyeType.NonConservative);
            var agingCount = this.Classes.Count(cls => cls.Type != DyeType.Conservative && cls.Type != DyeType.NonConservative && cls.Type != DyeType.Benthic);

            if (consCount > 0)
            {
                // These two rows appear only when consCount is positive, while the benthic row
                // below is always written, even when it is 0.
                sw.WriteLine(ReportGenerator.CreateTableRow("Tracer Conservative", this.Classes.Count(cls => cls.Type == DyeType.Conservative).ToString(), true));
                sw.WriteLine(ReportGenerator.CreateTableRow("Tracer Non-Conservative", this.Classes.Count(cls => cls.Type == DyeType.NonConservative).ToString(), true));
            }

            if (agingCount > 0)
            {
                sw.WriteLine(ReportGenerator.CreateTableRow("Age (Use the Tracer for Age of Water)", agingCount.ToString(), true));
            }

            sw.WriteLine(ReportGenerator.CreateTableRow("Benthic Tracer", this.Classes.Count(cls => cls.Type == DyeType.Benthic).ToString(), true));

            sw.WriteLine(ReportGenerator.WriteCategoryRow("Initial Conditions"));
            for (int i = 0; i < Classes.Count; i++)
            {
                var cls = Classes[i];
                // A null InitialConditions or Provider gives a null method, which differs from the
                // default DataSource value, so such a class is reported as Spatially Varying.
                bool isVarying = cls.InitialConditions?.Provider?.Method != default(DataSource);
                string source = isVarying ? "Spatially Varying" : "Constant";
                sw.WriteLine(ReportGenerator.CreateTableRow($@"[{i + 1}] {cls.Name}", source, isVarying));
            }

            // The kinetics section lists only non-conservative and benthic classes, and settling
            // and volatilization apply to non-conservative classes alone.
            var hasTracerKinetics = this.Classes.Any(cls => cls.Type == DyeType.NonConservative || cls.Type == DyeType.Benthic);
            if (hasTracerKinetics)
            {
                sw.WriteLine(ReportGenerator.WriteCategoryRow("Tracer Kinetics"));
                for (int i = 0; i < Classes.Count; i++)
                {
                    var cls = Classes[i];
                    if (cls.Type == DyeType.NonConservative || cls.Type == DyeType.Benthic)
                    {
                        sw.WriteLine(ReportGenerator.WriteCategoryRow($"[{i + 1}] {cls.Name}"));
                        // The third argument is true only when the rate is nonzero, and values are
                        // formatted with six significant digits.
                        sw.WriteLine(ReportGenerator.CreateTableRow("Zero Order Decay Rate (1/day)", cls.ZeroOrderDecayRate.ToString("G6"), cls.ZeroOrderDecayRate != 0.0f));
                        sw.WriteLine(ReportGenerator.CreateTableRow("First Order Decay Rate (1/day)", cls.FirstOrderDecayRate.ToString("G6"), cls.FirstOrderDecayRate != 0.0f));
                        if (cls.Type == DyeType.NonConservative)
                        {
                            sw.WriteLine(ReportGenerator.CreateTableRow("Settling Velocity (m/day)", cls.SettlingVelocity.ToString("G6"), cls.SettlingVelocity > 0.0f));
                            bool vol = cls.Volatil?.IsActive ?? false;
                            sw.WriteLine(ReportGenerator.CreateTableRow("Volatilization", vol ? "Yes" : "No", vol));
                        }
                    }
                }
            }

            sw.WriteLine(ReportGenerator.WriteCategoryRow("Boundary Time Series Data"));
            // A null DataSeries list is reported as "0".
            sw.WriteLine(ReportGenerator.CreateTableRow("Number of Tracer Series", this.DataSeries?.Count.ToString() ?? "0", true));

            sw.WriteLine("</table>");
            
            // A standalone report is closed with the footer, and an embedded one ends with a
            // horizontal rule instead.
            if (isSeparated)
            {
                sw.Write(ReportGenerator.WriteReportFooter());
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        //=========================================================================
        //=========================================================================
        #region From model
        public void ReadFromFiles(Model model, string strPath)
        {
            // An empty path returns before the model is stored, so Files stays unbuilt.
            if (string.IsNullOrEmpty(strPath)) return;
            _model = model;

            foreach (var file in Files)
            {
                // Each handler decides for itself whether it has anything to read.
                if (file.ShouldRead) file.Read(strPath);
            }
        }

        public void WriteToFiles(Model model, string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Unlike ReadFromFiles, there is no path check here, and the format defaults to
            // EEMS10.
            _model = model;

            foreach (var file in Files)
            {
                if (file.ShouldWrite) file.Write(strPath, fileFormat);
            }
        }

        public void ReadInputDye(string folder, string msg, Model model)
        {
            // The order matters: the initial conditions are read, the model moves past dye.inp,
            // and only then are the series read.
            this.ReadFromFiles(model, folder);
            model.MoveForward("dye.inp");
            this.ReadDataSeries(model, folder);
        }

        public void ReadDataSeries(Model model, string folder)
        {
            _model = model;
            // The series file is read only when the control data declares at least one time
            // series, but the model is advanced past dser.inp in either case.
            Files.ReadIf<DyeSerFile>(ControlData.NumberOfTimeSeries > 0, folder);
            model.MoveForward("dser.inp");
        }

        #endregion
        //=========================================================================
        //=========================================================================
        #region IO Methods

        #endregion
    }
}
