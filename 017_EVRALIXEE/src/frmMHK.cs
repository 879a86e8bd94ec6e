using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The marine hydrokinetic devices as the model keeps them: the control flags and turbulence
    /// coefficients and the device types (marine_hydrokinetic of efdcplus.jnp, mhk.inp), and the
    /// cells holding a device, which are the cells of vegetation type 90 + the device type in the
    /// VEG TYPE column of dxdy.inp (MHKModule.CheckQA reads them back from there).
    /// </summary>
    public class frmMHK : frmFieldEditor
    {
        private static readonly string[] DeviceColumns = { "Name", "Width", "BottomOffset", "TopOffset", "Height", "ReferenceElevation", "ThrustCoeff", "CutInVelocity", "CutOutVelocity", "DevicesPerCell",
            "Support Width", "Support BottomOffset", "Support TopOffset", "Support Height", "Support DragCoeff" };

        public frmMHK(Model model, EventHandler refresh) : base("Marine Hydrokinetic Devices", model, refresh)
        {
            MarineHydrokinetic mhk = model.MHK.ControlData;
            AddFields("Control", mhk.Control, false, "PowerCurveFlag", "UpstreamVelocityFlag", "OutputFlag");
            AddFields("Turbulence", mhk.TurbulenceCoefficients, false);
            AddList("Device types (type 1 is the first row)", DeviceColumns, mhk.DeviceTypes.Select(t => new object[] { t.Name, t.Device.Width, t.Device.BottomOffset, t.Device.TopOffset, t.Device.Height,
                t.Device.ReferenceElevation, t.Device.ThrustCoeff, t.Device.CutInVelocity, t.Device.CutOutVelocity, t.Device.DevicesPerCell, t.SupportStructure.Width, t.SupportStructure.BottomOffset,
                t.SupportStructure.TopOffset, t.SupportStructure.Height, t.SupportStructure.DragCoeff }), SetDevices);
            model.MHK.CheckQA();
            AddList("Device cells", new[] { "I", "J", "Type" }, model.MHK.Cells.Select(c => new object[] { c.I, c.J, c.Type }), SetCells);
        }

        private void SetDevices(List<string[]> rows)
        {
            List<MarineHydrokineticDeviceType> types = m_model.MHK.ControlData.DeviceTypes;
            for (int i = 0; i < rows.Count; i++)
            {
                if (i >= types.Count) types.Add(new MarineHydrokineticDeviceType(i + 1));
                MarineHydrokineticDeviceType t = types[i];
                float[] v = rows[i].Skip(1).Select((text, k) => (float)Number(text, Value(t, k))).ToArray();
                t.TypeId = i + 1;
                if (rows[i][0].Length > 0) t.Name = rows[i][0];
                (t.Device.Width, t.Device.BottomOffset, t.Device.TopOffset, t.Device.Height, t.Device.ReferenceElevation) = (v[0], v[1], v[2], v[3], v[4]);
                (t.Device.ThrustCoeff, t.Device.CutInVelocity, t.Device.CutOutVelocity, t.Device.DevicesPerCell) = (v[5], v[6], v[7], v[8]);
                (t.SupportStructure.Width, t.SupportStructure.BottomOffset, t.SupportStructure.TopOffset, t.SupportStructure.Height, t.SupportStructure.DragCoeff) = (v[9], v[10], v[11], v[12], v[13]);
            }
            types.RemoveRange(rows.Count, types.Count - rows.Count);
            m_model.MHK.ControlData.Control.NumberOfTypes = types.Count;
        }

        // The value a device type holds in column k + 1 (an empty cell keeps it).
        private static float Value(MarineHydrokineticDeviceType t, int k) => new[] { t.Device.Width, t.Device.BottomOffset, t.Device.TopOffset, t.Device.Height, t.Device.ReferenceElevation,
            t.Device.ThrustCoeff, t.Device.CutInVelocity, t.Device.CutOutVelocity, t.Device.DevicesPerCell, t.SupportStructure.Width, t.SupportStructure.BottomOffset,
            t.SupportStructure.TopOffset, t.SupportStructure.Height, t.SupportStructure.DragCoeff }[k];

        // The cells listed get vegetation type 90 + their device type, the others lose theirs. The
        // VEG TYPE column is written only while vegetation is on, so cells switch it on.
        private void SetCells(List<string[]> rows)
        {
            foreach (Cell cell in m_model.Grid.Cells.Where(c => c.Veg > 90)) cell.Veg = 0;
            foreach (string[] r in rows)
            {
                Cell cell = m_model.Grid.Cell((int)Number(r[0], 0), (int)Number(r[1], 0));
                int type = (int)Number(r[2], 1);
                if (cell != null && type >= 1 && type <= m_model.MHK.MHKCount) cell.Veg = 90 + type;
            }
            m_model.MHK.CheckQA();
            if (m_model.MHK.Cells.Count > 0 && m_model.HydroModule.ControlData.Vegetation.Option == 0)
                m_model.HydroModule.ControlData.Vegetation.Option = 1;
        }
    }
}
