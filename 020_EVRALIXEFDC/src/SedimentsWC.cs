/*
 * Fills and reads water column sediment concentrations for a model. Open attaches the model's
 * water column output reader to an output file under the work path, but only if that file already
 * exists. Close releases the reader only if Open attached one. Generate_Uniform_WC writes each
 * class's SEDO value into the active layers of every cell.
 */
namespace EVRALIX.EFDC;

public class SedimentsWC
{
    #region fields
    protected Model m_model;
    protected OutputWC m_output = null;
    public string ErrorMessage = "";

    #endregion
    #region ctor
    public SedimentsWC(Model model)
    {
        if (model == null) return;
        this.m_model = model;
        Results results = model.Results;
    }
    #endregion

    #region public
    public void Open()
    {
        if (string.IsNullOrEmpty(m_model.WorkPath)) return;

        {
            var fPath = System.IO.Path.Combine(m_model.WorkPath, @"#output\EE_WC.OUT");
            if (System.IO.File.Exists(fPath))
            {
                m_output = m_model.Results.OutputWC;
                if (m_output == null) return;
                m_output.Open(fPath, false);
            }
        }
    }

    public void Close()
    {
        if (m_output != null) m_output.Close();
    }

    #region generate
    public void Generate_Uniform_WC()
    {
        var sed = m_model.SedimentModule;
        int LCM = m_model.Grid.LC;
        int KCM = m_model.Grid.KC;
        for (int classId = 0; classId < m_model.NSXD; classId++)
        {
            for (int n = 0; n < LCM; n++)
            {
                var cel = m_model.Grid.Cells[n];
                // KL is turned into a zero-based start layer, so KL 3 with KC 5 fills layers 2, 3
                // and 4.
                for (int k = cel.KL - 1; k < KCM; k++)
                {
                    sed.IC[classId][n][k] = (float)sed.Classes[classId].SEDO;
                }
            }
        }
    }
    #endregion
    #endregion
}
