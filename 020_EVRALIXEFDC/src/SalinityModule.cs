/*
 * Sets up salinity as a water-column transport constituent with one class in parts per thousand,
 * naming salt.inp for initial conditions and sser.inp for boundary series. Enabling it switches
 * the restart read and write flags on and resizes the initial-condition arrays; disabling switches
 * the flags off. ReadInputSalinity loads both files into the model's salinity module and keeps the
 * declared series count in line with what was read.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.Transport;

namespace EVRALIX.EFDC
{
    public class SalinityModule : WCTransportModule<WaterColumnClass, Salinity>
    {
        #region Fields

        #endregion Fields

        #region Instantiation
        
        public SalinityModule(Model model) : base(model, ConstituentType.Salinity)
        {
            FileIC = "salt.inp";
            FileBC = "sser.inp";
            m_prec = 5;

            var wc = new WaterColumnClass(1)
            {
                Name = "Salinity",
                Unit = new UnitSalinityPPT()
            };
            Classes.Add(wc);
        }

        #endregion Instantiation

        #region Properties

        public override Salinity ControlData
        {
            get { return base.ControlData; }
            set {
                // Control data arriving without classes gets one salinity class whose constant
                // initial value comes from the control data's own initial conditions, so later
                // code can rely on at least one class.
                base.ControlData = value;

                // reset classes - make sure there is at least 1 class
                if (value != null && value.Classes.Count == 0)
                {
                    var wc = new WaterColumnClass(1)
                    {
                        Name = @"Salinity",
                        Unit = new UnitSalinityPPT()
                    };
                    wc.InitialConditions.IcConstant = value.InitialConditions.IcConstant;
                    value.Classes.Add(wc);
                }
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set {
                base.Enabled = value;

                if (value)
                {
                    // The restart flags follow the enabled state, 1 when on and 0 when off, so
                    // ControlData has to be set before Enabled is changed.
                    ControlData.Restart.InFlag = 1;
                    ControlData.Restart.OutFlag = 1;

                    ResizeIcArrays();
                }
                else
                {
                    ControlData.Restart.InFlag = 0;
                    ControlData.Restart.OutFlag = 0;
                }
            }
        }

        #endregion Properties

        #region Methods - Public

        public override void InitializeHeaderArray()
        {
            var msg = "";

            header.Clear(); 
            header.Add("salt.inp", msg);
        }

        #endregion Methods - Public

        public void ReadInputSalinity(string folder, string msg, Model model)
        {
            // Works on model.SaltModule, which need not be this instance, and creates it when
            // missing; the IC arrays are sized before reading so they match the grid.
            if (model.SaltModule == null)
                model.SaltModule = new SalinityModule(model);

            model.SaltModule.ResizeIcArrays();
            model.SaltModule.ReadFromFiles(model, folder);
            model.MoveForward(new string[] { "salt.inp" });

            // Open boundary time series
            var saltSer = new TransportSerFile(model, DataSeriesType.Salinity);
            saltSer.ReadFromFile(model.SSER, model.Grid.KC, folder, model.SaltModule.ControlData.NumberOfTimeSeries);
            // The count actually read wins, e.g. a declared 3 with 2 series read from sser.inp
            // becomes 2 and a warning is logged.
            if (model.SaltModule.ControlData.NumberOfTimeSeries != model.SSER.Count)
            {
                model.SaltModule.ControlData.NumberOfTimeSeries = model.SSER.Count;
                LimitedLogger.Log("Warning!  NCSER1 entered on Card 22 does not match number of series in SSER.  Resetting to SSER: {0}", model.SaltModule.ControlData.NumberOfTimeSeries);
            }
            model.MoveForward(new string[] { "sser.inp" });
        }
    }
}
