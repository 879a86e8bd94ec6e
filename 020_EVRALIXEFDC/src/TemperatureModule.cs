/*
 * Sets up the temperature transport module and loads its input. The constructor names the
 * initial-condition and series files and adds one Celsius class. The ControlData and Enabled
 * setters adjust the assigned settings. ReadInputTemperature reads temp.inp and then tser.inp into
 * the model.
 */
namespace EVRALIX.EFDC
{
    /// <summary>
    /// Temperature Module
    /// </summary>
    public class TemperatureModule : WCTransportModule<EVRALIX.Data.InputDataModels.WaterColumn.WaterColumnClass, EVRALIX.Data.InputDataModels.Temperature.Temperature>
    {
        /// <summary>
        /// Starts with one class named Temperature in Celsius.
        /// </summary>
        public TemperatureModule(Model model) : base(model, BoundaryConditions.ConstituentType.Temperature)
        {
            FileIC = "temp.inp";
            FileBC = "tser.inp";
            m_prec = 3;
            var atemp = new EVRALIX.Data.InputDataModels.WaterColumn.WaterColumnClass(1);
            atemp.Name = "Temperature";
            atemp.Unit = new Common.UnitConversion.UnitTemperatureCelsius();
            Classes.Add(atemp);
        }

        public int ActiveSubModel { get; set; }

        public override EVRALIX.Data.InputDataModels.Temperature.Temperature ControlData
        {
            get { return base.ControlData; }
            set
            {
                base.ControlData = value;
                if (value != null)
                {
                    // Control data that arrives with no classes gets a Celsius class added to it,
                    // taking its constant initial value from the control data's own initial
                    // conditions.
                    if (value.Classes.Count == 0)
                    {
                        var atemp = new EVRALIX.Data.InputDataModels.WaterColumn.WaterColumnClass(1);
                        atemp.Name = "Temperature";
                        atemp.Unit = new Common.UnitConversion.UnitTemperatureCelsius();
                        atemp.InitialConditions.IcConstant = value.InitialConditions.IcConstant;
                        value.Classes.Add(atemp);
                    }
                }
            }
        }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                // ControlData must be set before Enabled, since both branches write through it;
                // only disabling clears the ice option.
                if (value)
                {
                    ControlData.Restart.InFlag = 1;
                    ControlData.Restart.OutFlag = 1;
                    ResizeIcArrays();
                }
                else
                {
                    ControlData.Ice.IceOption = 0;
                    ControlData.Restart.InFlag = 0;
                    ControlData.Restart.OutFlag = 0;
                }
            }
        }

        public override void InitializeHeaderArray()
        {
            // Clearing first leaves temp.inp as the only header entry.
            header.Clear();
            header.Add("temp.inp", "");
        }

        public void ReadInputTemperature(string folder, string msg, Model model)
        {
            // Acts on model.TempModule, not on this instance, and creates it if missing; arrays
            // are resized before the file read fills them.
            if (model.TempModule == null) { model.TempModule = new TemperatureModule(model); }
            model.TempModule.ResizeIcArrays();
            model.TempModule.ReadFromFiles(model, folder);
            model.MoveForward("temp.inp");

            var ioSer = new EVRALIX.EFDC.BoundaryConditions.IO.Transport.TransportSerFile(model, EVRALIX.Common.Enums.DataSeriesType.TEMP);
            ioSer.ReadFromFile(model.TSER, model.Grid.KC, folder, model.TempModule.ControlData.NumberOfTimeSeries);

            // The series count read from tser.inp wins over the count stored on the card: if 3 are
            // declared but 2 are read, it becomes 2 and a warning is logged.
            if (model.TempModule.ControlData.NumberOfTimeSeries != model.TSER.Count)
            {
                model.TempModule.ControlData.NumberOfTimeSeries = model.TSER.Count;                
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning!  NCSER2 entered on Card 22 does not match number of series in TSER.  Resetting to TSER: {0}", model.TempModule.ControlData.NumberOfTimeSeries);
            }
            model.MoveForward("tser.inp");
        }
    }
}
