namespace EVRALIX.EFDC
{
    /// <summary>
    /// ISWAVE of card C14 (HydroModule.ControlData.Waves.Option): 1 and 2 read an external wave
    /// field, 3 and 4 compute wind waves internally; 1 and 3 act on the boundary layer only, 2
    /// and 4 also on the currents.
    /// </summary>
    public enum WaveOption
    {
        ExternalTransfer = 1,
        ExternalOverWrite = 2,
        ExternalForcesCurrents = 3,
        Both = 4,

        // The names WaveModule gives the two external options, by the files it reads for them:
        // wavebl.inp and WVnnn.INP for 1, wave.inp for 2.
        LinearWave = ExternalTransfer,
        NormalWave = ExternalOverWrite,
    }

    /// <summary>
    /// ISWVSD of card C14B (Waves.Parameters.StokesDrift): 1 includes the wave Stokes drift in
    /// the mass transport.
    /// </summary>
    public enum MovTransOption
    {
        None = 0,
    }

    /// <summary>
    /// ISPROPWASH of card C14 (PropWash.ControlData.Option): 2 also adds the propeller efflux
    /// momentum to the flow field.
    /// </summary>
    public enum PWOption
    {
        PWModel = 2,
    }
}
