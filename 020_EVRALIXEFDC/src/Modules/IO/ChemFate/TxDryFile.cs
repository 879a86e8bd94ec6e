/*
 * Connects the dry toxic deposition series in TXDRY to the shared data-series reader and writer of
 * DataFileBase, tagged DataSeriesType.ToxDry. Reading happens when any class has a dry deposition
 * option above zero. Writing happens only when chemical fate is enabled and TXDRY holds at least
 * one series.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class TxDryFile : DataFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "txdry.inp";

    public override bool ShouldWrite => _model.ChemFate.Enabled && _model.TXDRY != null && _model.TXDRY.Count > 0;

    public override bool ShouldRead
    {
        get
        {
            for (var i = 0; i < _module.ClassCount; ++i)
            {
                // One class with a positive dry deposition option is enough to require the file.
                if (_module.Classes[i].AtmosphericDeposition.DryDepositionOption > 0) return true;
            }
            return false;
        }
    }

    public TxDryFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    public override string FileHeader(InputFormat format = InputFormat.EEMS10)
    {
        return BuildDataSeriesHeader(_model, FileName, _model.TXDRY, DataSeriesType.ToxDry, format);
    }

    protected override void ReadCore(string filePath)
    {
        // The reader receives 1 where TxSerFile passes KC, and receives the class count m_NC.
        ReadDataSeriesFile(FileName, _model.TXDRY, DataSeriesType.ToxDry, 1, _module.m_NC, filePath);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        WriteDataSeriesFile(_model, FileName, _model.TXDRY, DataSeriesType.ToxDry, filePath, format);
    }
}
