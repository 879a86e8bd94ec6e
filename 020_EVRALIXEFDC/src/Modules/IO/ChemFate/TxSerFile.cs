/*
 * Connects the toxic concentration time series in TXSER to the shared data-series routines, tagged
 * DataSeriesType.Toxics and sized by KC layers and m_NC classes. After reading, the control data's
 * NumberOfTimeSeries is made to agree with the number of series actually loaded.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class TxSerFile : DataFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "txser.inp";

    /// <summary>
    /// Reading depends on the declared series count, while writing depends on what TXSER actually
    /// holds.
    /// </summary>
    public override bool ShouldRead => _model.ChemFate.ControlData.NumberOfTimeSeries > 0;

    public override bool ShouldWrite => _model.TXSER != null && _model.TXSER.Count > 0;

    public TxSerFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    public override string FileHeader(InputFormat format = InputFormat.EEMS10)
    {
        return BuildDataSeriesHeader(_model, FileName, _model.TXSER, DataSeriesType.Toxics, format);
    }

    protected override void ReadCore(string filePath)
    {
        // The declared count is passed to the reader along with the layer and class counts.
        ReadDataSeriesFile(FileName, _model.TXSER, DataSeriesType.Toxics, _model.Grid.KC, _module.m_NC, filePath, _model.ChemFate.ControlData.NumberOfTimeSeries);

        // A mismatch makes the loaded count win. For example, 4 declared but 3 read sets
        // NumberOfTimeSeries to 3 and logs a warning.
        if (_model.ChemFate.ControlData.NumberOfTimeSeries != _model.TXSER.Count)
        {
            _model.ChemFate.ControlData.NumberOfTimeSeries = _model.TXSER.Count;
            LimitedLogger.Log("Warning!  NCSER5 entered on Card 22 does not match number of series in TXSER.  Resetting to TXSER: {0}", _model.ChemFate.ControlData.NumberOfTimeSeries);
        }
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        WriteDataSeriesFile(_model, FileName, _model.TXSER, DataSeriesType.Toxics, filePath, format);
    }
}
