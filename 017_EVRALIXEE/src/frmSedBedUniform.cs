using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The uniform sediment bed: its layers, one row a layer (thickness, porosity, the mass fraction
    /// of each class), and the class counts. OK makes the rows the model's bed layers (KB) and the
    /// bed's uniform layers (MaxUniformLayers, LayerData), which frmIC_SedBed then lays on the cells.
    /// </summary>
    public class frmSedBedUniform : frmFieldEditor
    {
        public frmSedBedUniform(Form parent, Model model) : base("Uniform Sediment Bed", model, null)
        {
            AddFields("Classes", model, true, "NSED", "NSND");
            SedimentBed bed = model.SedimentBed;
            string[] columns = new[] { "Thickness (m)", "Porosity" }.Concat(model.SedimentModule.Classes.Take(model.NSXD).Select(c => "Fraction " + c.Name)).ToArray();
            // A bed with no layers yet is offered one layer of the defaults.
            BedLayer[] layers = model.KB > 0 ? bed.LayerData.Take(model.KB).ToArray() : new[] { new BedLayer(model.NSXD) };
            AddList("Bed layers (layer 1 first)", columns, layers.Select(l => new object[] { l.Thickness, l.Porosity }.Concat(l.MassFrac.Cast<object>()).ToArray()), rows =>
            {
                if (rows.Count == 0) return;
                model.KB = rows.Count; // resizes the bed's arrays and its uniform layers
                if (model.ChemFate.Enabled) model.ChemFate.ResizeArrays();
                bed.MaxUniformLayers = rows.Count;
                for (int k = 0; k < rows.Count; k++)
                {
                    BedLayer layer = bed.LayerData[k];
                    layer.Thickness = (float)Number(rows[k][0], layer.Thickness);
                    layer.Porosity = (float)Number(rows[k][1], layer.Porosity);
                    for (int s = 0; s < layer.MassFrac.Length && s + 2 < rows[k].Length; s++)
                        layer.MassFrac[s] = (float)Number(rows[k][s + 2], layer.MassFrac[s]);
                }
            });
        }
    }
}
