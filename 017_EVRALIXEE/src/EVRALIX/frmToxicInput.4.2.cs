namespace EVRALIX;

using DataTable = System.Data.DataTable;
using DataView = System.Data.DataView;
using Label = System.Windows.Forms.Label;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using GroupBox = System.Windows.Forms.GroupBox;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;
using WebBrowser = System.Windows.Forms.WebBrowser;
using CheckBox = System.Windows.Forms.CheckBox;
using @file = System.IO.File;
using directory = System.IO.Directory;
using System.Windows.Forms;

public partial class frmToxicInput : frmBase
{
    private void UpdateToxicsIC(EVRALIX.EFDC.ToxicModule toxmod)
    {
        for (int k = 0; k < m_NTOX; k++)
        {
            // Classes with a nonzero ICFLAG keep their current bed values.
            if (toxmod.Classes[k].ICFLAG == 0)
            {
                for (int l = 0; l < m_model.Grid.LC; l++)
                    for (int kb = 0; kb < m_model.KB; kb++)
                    {
                        toxmod.BedToxicIC[k][l][kb] = (float)toxmod.Classes[k].TOXINTB;
                        // Only unit codes 0 and 1 rescale the bed value; any other ITXBDUT leaves
                        // TOXINTB unscaled.
                        if (toxmod.Classes[k].ITXBDUT == 0)//g/m2
                            toxmod.BedToxicIC[k][l][kb] *= m_model.SedimentModule.ThicknessIC[l][kb];
                        else if (toxmod.Classes[k].ITXBDUT == 1)//g/m3
                        {
                            float sumSediment = 0f;
                            for (int nx = 0; nx < m_model.NSXD; nx++)
                                sumSediment += m_model.SedimentModule.MassIC[nx][l][kb];

                            // Convert the summed sediment concentration to a multiplier by
                            // dividing by 1000, e.g. 2000 summed gives a factor of 2, so TOXINTB
                            // 0.5 becomes 1.0.
                            toxmod.BedToxicIC[k][l][kb] *= (sumSediment / 1000f);
                        }
                    }
            }
        }
        // The bed loop runs to m_NTOX and this one to toxmod.NTOX, so each loop covers only as
        // many classes as its own count allows.
        for (int k = 0; k < toxmod.NTOX; k++)
        {
            if (toxmod.Classes[k].ICFLAG == 0)
                toxmod.SetConstantIC(ref toxmod.ToxWC[k], m_model.Grid.KC, (float)toxmod.Classes[k].TOXINTW);
        }

        // Each carbon field is overwritten only when its flag is 0 and the matching constant
        // option is checked on the form; otherwise the existing values stay.
        if (toxmod.ISTDOCW == 0 && rdbWCDOC_Const.Checked)
            toxmod.SetConstantIC(ref toxmod.DOCW, m_model.Grid.KC, (float)toxmod.STDOCWC);
        if (toxmod.ISTDOCB == 0 && rdbWCDOCB_Const.Checked)
            toxmod.SetConstantIC(ref toxmod.DOCB, m_model.KB, (float)toxmod.STDOCBC);
        if (toxmod.ISTPOCW == 0 && rdbPOCCons.Checked)
            toxmod.SetConstantIC(ref toxmod.POCW, m_model.Grid.KC, (float)toxmod.STPOCWC);
        if (toxmod.ISTPOCB == 0 && rdbPOCBCons.Checked)
            toxmod.SetConstantIC(ref toxmod.POCB, m_model.KB, (float)toxmod.STPOCBC);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
