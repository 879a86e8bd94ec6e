/*
 * Gathers the shared fixed names of the program: file names the model reads, writes and logs to,
 * file-dialog filter strings, and enumerations whose members carry display text. Nothing here
 * holds state or runs logic, so every member is a compile-time constant or an enum value that
 * callers read directly. Changing a string here changes which file every caller opens, writes or
 * offers in a dialog. Several constants name the same file in different roles; for example,
 * FileInp.ASER and the exact-match pattern in FilterEE.ASER both spell out aser.inp, so the two
 * must be kept in step by hand.
 */
using System;

namespace EVRALIX.EFDC;

/// <summary>
/// Holds bare file names with no directory part, so each one must be joined to a folder before it
/// can be opened. Most end in .inp, but some end in .jnp, .wsp, .sdf or .rst, and the binary field
/// names further down have no extension at all.
/// </summary>
public static class FileInp
{
    // EFDC
    public const string EFDC = "efdc.inp";
    public const string EFDCWIN = "efdcwin.inp";
    public const string EFDCWASP8 = "efdc.wsp";

    /// <summary>
    /// This name ends in .jnp even though it sits in the input class, as do SHELLFISH, SHFFARM,
    /// Cyclone and the propwash names, so code that selects inputs by a .inp ending will miss them.
    /// </summary>
    public const string decomp = "decomp.jnp";

    public const string CELL = "cell.inp";
    public const string CELLLT = "celllt.inp";
    public const string DXDY = "dxdy.inp";
    public const string LXLY = "lxly.inp";
    public const string CORNERC = "cornerc.inp";
    public const string MAPPGEW = "mappgew.inp";
    public const string MAPPGNS = "mappgns.inp";

    public const string LAYMASK = "layermask.inp";
    public const string CORNERS = "corners.inp";
    public const string SGZLAYER = "sgzlayer.inp";
    /// <summary>
    /// Shares its stem with SGZLAYER but ends in .dia; the EditInputFiles filter lists *.dia, so
    /// this file appears in that dialog.
    /// </summary>
    public const string SGZLAYERDIA = "sgzlayer.dia";

    public const string MASK = "mask.inp";
    public const string MODCHAN = "modchan.inp";
    public const string MODDXDY = "moddxdy.inp";
    public const string SHOW = "show.inp";

    public const string AHMAP = "ahmap.inp";
    public const string MAPHMD = "maphmd.inp";

    public const string FBODY = "fbody.inp";

    public const string FLDANG = "fldang.inp";
    public const string MHK = "mhk.inp";

    public const string AVMAP = "avmap.inp";
    /// <summary>
    /// FilterEE.ASER and FilterEE.WSER repeat these names as literal patterns rather than referring
    /// to these constants, so a rename here needs a matching edit there.
    /// </summary>
    public const string ASER = "aser.inp";
    public const string WSER = "wser.inp";

    public const string ATMMAP = "atmmap.inp";
    public const string WNDMAP = "wndmap.inp";
    public const string PSHADE = "pshade.inp";

    public const string VEGE = "vege.inp";
    public const string VEGSER = "vegser.inp";

    public const string GWATER = "gwater.inp";
    public const string GWMAP = "gwmap.inp";
    public const string GWSEEP = "gwseep.inp";
    public const string GWSER = "gwser.inp";

    public const string TEMB = "temb.inp";
    public const string TEMPB = "tempb.inp";
    public const string PSER = "pser.inp";
    public const string QSER = "qser.inp";
    public const string QCTL = "qctl.inp";
    public const string QWRS = "qwrs.inp";
    public const string HARCONST = "harconst.inp";
    public const string QCTLSER = "qctlser.inp";
    public const string QCTRULES = "qctrules.inp";

    public const string SSER = "sser.inp";
    public const string TSER = "tser.inp";
    public const string DSER = "dser.inp";
    public const string SFSER = "sfser.inp";
    public const string SFBSER = "sfbser.inp";
    public const string PHYSER = "physer.inp";
    public const string ZPLSER = "zplser.inp";

    /// <summary>
    /// Initial-condition names (.inp) sit next to restart names (.rst) with the same stem, such as
    /// salt.inp and salt.rst, so the member chosen, not the stem, decides whether a run starts
    /// fresh or restarts.
    /// </summary>
    public const string SALT_IC = "salt.inp";
    public const string TEMP_IC = "temp.inp";
    public const string SALT_RST = "salt.rst";
    public const string TEMP_RST = "temp.rst";
    public const string TEMPB_RST = "tempb.rst";
    public const string DYE_IC = "dye.inp";
    public const string SFL_IC = "sfl.inp";
    public const string PHY_IC = "phyto.inp";
    public const string ZOO_IC = "zoop.inp";
    public const string SEDW_IC = "sedw.inp";
    public const string SEDB_IC = "sedb.inp";
    public const string SNDW_IC = "sndw.inp";
    public const string SNDB_IC = "sndb.inp";

    public const string RESTART = "restart.inp";
    public const string RSTWD = "rstwd.inp";

    public const string SUBSET = "subset.inp";
    public const string SNAPSHOTS = "snapshots.inp";

    // Cohesive Sediment Transport
    public const string BEDMAP = "bedmap.inp";
    public const string SDSER = "sdser.inp";
    public const string SNSER = "snser.inp";
    public const string SEDBLBC = "sedblbc.inp";
    public const string BEDBDN = "bedbdn.inp";
    public const string BEDDDN = "bedddn.inp";
    public const string BEDLAY = "bedlay.inp";
    public const string BEMAP = "bemap.inp";
    public const string BESER = "beser.inp";

    public const string CONSOLMAP = "consolmap.inp";
    public const string TAU_CRIT_COH = "tau_crit_coh.inp";

    public const string PARTMIX = "partmix.inp";
    public const string PMXMAP = "pmxmap.inp";

    // toxics
    public const string TXSER = "txser.inp";
    public const string TOXB = "toxb.inp";
    public const string TOXW = "toxw.inp";
    public const string DOCB = "docb.inp";
    public const string DOCW = "docw.inp";
    public const string FOCB = "focb.inp";
    public const string FPOCB = "fpocb.inp";
    public const string FPOCW = "fpocw.inp";
    public const string POCB = "pocb.inp";
    public const string POCW = "pocw.inp";
    public const string PARTITIONB = "partitionb.inp";
    public const string PARTITIONW = "partitionw.inp";
    public const string PSEUDO_FOCB = "pseudo_focb.inp";
    // spatial deposition
    public const string TXDRY = "txdry.inp";
    public const string TXWET = "txwet.inp";

    // ice
    public const string ICEMAP = "icemap.inp";
    public const string ISER = "iser.inp";
    public const string ISTAT = "istat.inp";
    public const string ICECOVER = "icecover.inp";
    public const string ICE = "ice.inp";

    public const string WAVEBL = "wavebl.inp";

    // SWAN
    public const string WAVE = "wave.inp";
    public const string WAVETIME = "wavetime.inp";
    public const string SWAN_GRP = "swan_grp.inp";
    public const string SWAN_LOC = "swan_loc.inp";
    public const string SWAN_TBL = "swan_tbl.inp";
    public const string WAVECELLS = "wavecells.inp";

    // binary hydro fields
    public const string BATHYFLD = "bathfld";
    public const string ROUGHFLD = "roughfld";
    public const string VEGEFLD = "vegefld";
    public const string GWSPFLD = "gwspfld";
    public const string WINDFLD = "windfld";
    public const string PRESFLD = "presfld";
    public const string RAINFLD = "rainfld";
    public const string EVAPFLD = "evapfld";
    public const string SHELFLD = "shelfld";
    public const string SHADFLD = "shadfld";
    public const string SNOWFLD = "snowfld";
    public const string ICEFLD = "icefld";
    public const string ZLJFLD = "sedzljfld";

    // WQ modules
    // sediment diagenesis control file
    public const string WQ3DSD = "wq3dsd.inp";

    // new water column control file
    public const string WQ3DWC = "wq3dwc.inp";

    // rpem control file
    public const string WQRPEM = "wqrpem.inp";

    // new point source loading
    public const string WQPSL = "wqpsl.inp";

    // water column sediment bed flux calcualtion restart file
    public const string WQWCRST = "wq_wcrst.inp";

    // user defined water column kinetics
    public const string WQALGG = "wqalgg.inp";

    // setting velocity adjustment factor
    public const string WQSETL = "wqsetl.inp";

    // water column ICs
    public const string WQICI = "wqici.inp";

    // diagenesis ICs
    public const string WQSDICI = "wqsdici.inp";
    public const string WQSDRST = "wqsdrst.inp";

    // diagenesis maps
    public const string WQSDMAP = "wqsdmap.inp";

    // output maps
    public const string WQWCMAP = "wqwcmap.inp";

    // benthic calculation flx
    public const string WQBENFLX = "wqbenflx.inp";

    // benthic calculation flx
    public const string WQBENMAP = "wqbenmap.inp";

    // benthic ICs
    public const string WQBENICI = "wqbed_ici.inp";

    // kinetic rates
    public const string KINETICS = "kinetics.inp";

    // macroalgae maps
    public const string MACALGMP = "macalgmp.inp";

    public const string SUNDAY = "sunday.inp";

    // Restart info for rpem model
    public const string RPEMSIC = "rpemsic.inp";
    public const string RPEMRST = "rpemrst.inp";

    public const string WQRPEMRST = "wqrpemrst.inp";
    public const string WQRPEMSIC = "wqrpemsic.inp";

    // time-variable concentrations for boundaries
    public const string WQCWQSR = "cwqsr*.inp";

    // source/sink concentrations
    public const string WQCSR = "wqcsr*.inp";

    // initial concentrations for open boundaries
    public const string WQICIFN = "icifn.inp";

    public const string SHELLFISH = "shellfish.jnp";
    public const string SHFFARM = "shffarm.jnp";
    public const string ALGAE = "algae.inp";
    public const string ALGAEPSL = "algaepsl.inp";
    public const string ZOOPSL = "zoopsl.inp";
    public const string FOODCHAIN = "foodchain.inp";
    public const string DRIFTER = "drifter.inp";

    // ZLJ's sediment transport file constants
    public const string SEDZLJ_BED = "bed.sdf";
    public const string SEDZLJ_CORE_FIELD = "core_field.sdf";
    /// <summary>
    /// Writing uses core_field.inp, while SEDZLJ_CORE_FIELD reads core_field.sdf, so a file written
    /// under this name will not be found under the read name unless it is renamed.
    /// </summary>
    public const string SEDZLJ_CORE_FIELD_WRITE = "core_field.inp";
    public const string SEDZLJ_ERATE = "erate.sdf";
    public const string SEDZLJ_BEDHOT = "sedbed_hot.sdf";

    // ice and heat params
    public const string SVHTFACT = "svhtfact.inp";

    public const string Cyclone = "cyclones.jnp";
    public const string propwash_tracks = "propwash_tracks.jnp";
    public const string propwash_ships = "propwash_ships.jnp";
    public const string propwash_config = "propwash_config.jnp";
}

/// <summary>
/// Holds .jnp names. WQ3DSD, WQ3DWC, WQRPEM and ALGAE reuse member names from FileInp but point to
/// different files, so code must always write out the class prefix to reach the right one.
/// </summary>
public static class FileJnp
{
    public const string WQ3DSD = "wq_3dsd.jnp";
    public const string WQ3DWC = "wq_3dwc.jnp";
    public const string WQRPEM = "wq_rpem.jnp";
    public const string ALGAE = "wq_biota.jnp";
    public const string WQBIOZN = "wq_bio_zones.jnp";
    public const string WQKINZN = "wq_kin_zones.jnp";
    public const string WQBIOZOOZN = "wq_bio_zoo_zn.jnp";
    public const string ZOOPLANKTON = "wq_zooplankton.jnp";

    public const string GOTM_TURBULENCE = "gotm_turb.jnp";
}

/// <summary>
/// Log names are in upper case, unlike the inputs; on a case-sensitive file system, a lookup must
/// use this exact casing.
/// </summary>
public static class FileLog
{
    public const string EFDC = "EFDCLOG.OUT";
    public const string TIME = "TIME.LOG";
    public const string WQ3DNC = "WQ3DNC.LOG";
}

/// <summary>
/// Each member is named Out_ plus a tag. Every value except EFDC.OUT and WQWCRST.OUT carries an EE_
/// prefix before that tag, so these two cannot be built from a shared prefix rule.
/// </summary>
public static class FileOut
{
    public const string Out_EFDC = "EFDC.OUT";
    public const string Out_WS = "EE_WS.OUT";
    public const string Out_BC = "EE_BC.OUT";
    public const string Out_VEL = "EE_VEL.OUT";
    public const string Out_WC = "EE_WC.OUT";
    public const string Out_WQ = "EE_WQ.OUT";
    public const string Out_BED = "EE_BED.OUT";
    public const string Out_SD = "EE_SD.OUT";
    public const string Out_RPEM = "EE_RPEM.OUT";
    public const string Out_SEDZLJ = "EE_SEDZLJ.OUT";
    public const string Out_WQWCRST = "WQWCRST.OUT";
    public const string Out_DRIFTER = "EE_DRIFTER.OUT";
    public const string Out_ARRAYS = "EE_ARRAYS.OUT";
    public const string Out_SHF = "EE_SHF.OUT";
}

/// <summary>
/// Each string is a run of label|pattern pairs separated by '|', which is the form a file dialog's
/// Filter property takes. The label is only shown to the user, while the pattern decides what
/// matches, and one pattern can join several masks with ';'. An odd number of '|'-separated parts
/// breaks the pairing, so an addition must always bring a label and its pattern together.
/// </summary>
public static class FilterEE
{
    public const string AllFiles = "All Files (*.*)|*.*";
    public const string EEFiles = "EFDC+ Explorer Files (*.EE)|*.EE";

    /// <summary>
    /// The first pair matches only the exact name EFDC.EE, so with the first filter selected a
    /// dialog lists just that file. The next pair widens the choice to every .EE file, and the last
    /// pair to all files.
    /// </summary>
    public const string EFDC = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";

    /// <summary>
    /// These follow the same three-tier shape as EFDC, but the exact name ends in .dat while the
    /// second tier still shows *.EE, so any other .dat file appears only under All Files.
    /// </summary>
    public const string CalTS_Dat = "CalTS_Data.dat|CalTS_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCP_Dat = "CalCP_Data.dat|CalCP_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalVP_Dat = "CalVP_Data.dat|CalVP_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalLP_Dat = "CalLP_Data.dat|CalLP_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalFX_Dat = "CalFX_Data.dat|CalFX_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCRP_Dat = "CalCRP_Data.dat|CalCRP_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCR_Dat = "CalCR_Data.dat|CalCR_Data.dat|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";

    public const string CalTS_Fmt = "CalTS_Format.EE|CalTS_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCP_Fmt = "CalCP_Format.EE|CalCP_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalVP_Fmt = "CalVP_Format.EE|CalVP_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalLP_Fmt = "CalLP_Format.EE|CalLP_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalFX_Fmt = "CalFX_Format.EE|CalFX_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCR_Fmt = "CalCR_Format.EE|CalCR_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
    public const string CalCRP_Fmt = "CalCRP_Format.EE|CalCRP_Format.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";

    /// <summary>
    /// Each layout filter holds a single pair with no All Files fallback, so only files with that
    /// one extension can be chosen.
    /// </summary>
    public const string CalTS_Lay = "CalTS_Layout (*.cts)|*.cts";
    public const string CalHF_Lay = "CalHF_Layout (*.chf)|*.chf";
    public const string CalCP_Lay = "CalCP_Layout (*.ccp)|*.ccp";
    public const string CalVP_Lay = "CalVP_Layout (*.cvp)|*.cvp";
    public const string CalLP_Lay = "CalLP_Layout (*.clp)|*.clp";
    public const string CalFX_Lay = "CalFX_Layout (*.cfx)|*.cfx";
    public const string CalCR_Lay = "CalCR_Layout (*.crl)|*.crl";
    public const string CalCRP_Lay = "CalCRP_Layout (*.crp)|*.crp";

    public const string Settings = "Project Settings (*.ini)|*.ini|All Files (*.*)|*.*";
    public const string ProjectSettings = "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*";
    public const string PlanViewSettings = "2DView Settings (*.2ds)|*.2ds|All Files (*.*)|*.*";
    public const string LayerSettings = "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*";

    public const string Layout2D = "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*";
    public const string Layout3D = "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*";
    public const string Layout2DVSlice = "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*";
    public const string LayoutVerticalProfile = "Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*";
    public const string LayoutLongitudinalProfile = "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
    public const string LayoutTimeSeries = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
    /// <summary>
    /// Joins three layout types, each as its own pair, in the order time series, vertical profile,
    /// then longitudinal profile, followed by All Files. The first pair is the one selected by
    /// default.
    /// </summary>
    public const string LayoutBlankPlot = "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";

    public const string TSLayoutSettings = "Settings Files (*.tss)|*.tss|All Files (*.*)|*.*";
    public const string VPLayoutSettings = "Settings Files (*.vps)|*.vps|All Files (*.*)|*.*";
    public const string _2DVLayoutSettings = "Settings Files (*.2vs)|*.2vs|All Files (*.*)|*.*";
    public const string LPLayoutSettings = "Settings Files (*.lps)|*.lps|All Files (*.*)|*.*";

    public const string Selection = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";

    public const string Input = "EFDC+ Input Files (*.inp,*.sdf)|*.inp";

    /// <summary>
    /// The input-series filters share one shape: the exact file name first, then every *.inp, then
    /// all files. The exact-name pattern repeats, as a literal, the FileInp constant with the same
    /// member name.
    /// </summary>
    public const string ASER = "Atmospheric Time Series (aser.inp)|aser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WSER = "Wind Time Series (wser.inp)|wser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string PSER = "Pressure Time Series (pser.inp)|pser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string QSER = "Flow Time Series (qser.inp)|qser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string QWRS = "Widthdrawal/Return Series (qwrs.inp)|qwrs.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string QCTL = "Hydraulic Structure Parameters (qctl.inp)|qctl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string GWSER = "Groundwater Time Series (gwser.inp)|gwser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string QCTLSER = "Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string QCTRULES = "Control Rules (qctrules.inp)|qctrules.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string SSER = "Salinity Time Series (sser.inp)|sser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string TSER = "Temperature Time Series (tser.inp)|tser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string DSER = "Tracer Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string ZOOSER = "Zooplankton Time Series (zooser.inp)|zplser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string TXSER = "Contaminant Time Series (txser.inp)|txser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string TXDRY = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string TXWET = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string SDSER = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string SNSER = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string ZOOPSER = "Zooplankton Series (zoopsl.inp)|zoopsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";

    /// <summary>
    /// One label covers two masks joined by ';', so .dat and .txt files are listed together under a
    /// single choice.
    /// </summary>
    public const string BedCore = "Sediment Bed Cores (*.dat)|*.dat;*.txt";
    public const string ShipTracks = "ShipTracks (*.csv,*.json,*.jnp)|*.csv;*.json;*.jnp";
    /// <summary>
    /// This filter has no All Files pair, so only the five listed 3D formats can be chosen.
    /// </summary>
    public const string Object3D = "3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf";
    public const string TSSetting = "Settings Files (*.dsp)|*.dsp|All Files (*.*)|*.*";

    public const string WAVE = "Wave Data (wave.inp)|wave.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WAVETIME = "Wave Time Input (wavetime.inp)|wavetime.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WAVECELLS = "Wave Cells Input (wavecells.inp)|wavecells.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    /// <summary>
    /// The stem wildcards swan_grp.* and swan_out.* match any extension on either stem, while
    /// FileInp.SWAN_GRP fixes the name to swan_grp.inp.
    /// </summary>
    public const string SWAN_GRP = "SWAN Group Output (swan_grp.out,swan_out.grp)|swan_grp.*;swan_out.*|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string SWAN_LOC = "SWAN Location Input (swan_loc.inp)|swan_loc.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string SWAN_TBL = "SWAN Table Input (swan_tbl.out)|swan_tbl.*|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";

    public const string GWSEEP = "GWSEEP Files (*.inp)|gwseep.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";

    public const string BEDPROP = "Bed Property Data (*.cfg)|*.cfg;bedprop.cfg|All Files (*.*)|*.*";

    /// <summary>
    /// The single pattern matches both the .inp name from FileInp and the .jnp name from FileJnp,
    /// so either form of the control file can be opened from one choice.
    /// </summary>
    public const string WQ3DWC = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQPSL = "WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQCWQSR = "WQ Concentration Time Series Files|wqcsr*.inp;cwqsr*.inp|All Files (*.*)|*.*";
    public const string Import_WQCWQSR = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|All Files (*.*)|*.*";
    /// <summary>
    /// Offers two specific pairs before the generic ones: the numbered series files, then the point
    /// source file. Import_WQSR and WQSR hold the same text.
    /// </summary>
    public const string Import_WQSR = "WQ Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQSR = "WQ Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQICIFN = "WQ Initial Conditions File (icifn.inp)|icifn.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQWCRST = "WQ Initial Conditions File (wq_wcrst.inp)|wq_wcrst.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQ3DSD = "Sediment Diagenesis Control File (wq3dsd.*)|wq3dsd.inp;wq_3dsd.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQSDICI = "Sediment Diagenesis IC's (wqsdici.inp)|wqsdici.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQSDRST = "Sediment Diagenesis IC's (wqsdrst.inp)|wqsdrst.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQRPEMSIC = "WQ RPEM Initial Conditions File (wqrpemsic.inp)|wqrpemsic.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    public const string WQRPEMRST = "WQ RPEM Initial Conditions File (wqrpemrst.inp)|wqrpemrst.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
    
    public const string VEGE = "VEGE File (vege.inp)|vege.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";

    /// <summary>
    /// Only the masks decide what matches, so *.dia and *.bat files are listed even though the
    /// label does not name them.
    /// </summary>
    public const string EditInputFiles = "EFDC+ files (*.inp,*.jnp,*.out,*.ee,*.sdf,*.log)|*.inp;*.jnp;*.out;*.ee;*.sdf;*.log;*.dia;*.bat|All Files (*.*)|*.*";

    public const string HSC_Input = "Habitat Criteria (*.hsc)|*.hsc|All Files (*.*)|*.*";
    /// <summary>
    /// HSC_Input and HC_Input share the label Habitat Criteria but match different extensions, .hsc
    /// and .hcl, so a user sees the same label in both dialogs.
    /// </summary>
    public const string HC_Input = "Habitat Criteria (*.hcl)|*.hcl|All Files (*.*)|*.*";
    public const string HCI_Input = "Channel Index File (*.ci)|*.ci|All Files (*.*)|*.*";
}

/// <summary>
/// The explicit values 0 to 3 tie each member to a fixed number, so casting from an int or storing
/// the number stays stable even if members are reordered in the source.
/// </summary>
public enum FluxType
{
    Dominant = 0,
    DirectionI = 1,
    DirectionJ = 2,
    Total = 3
}

/// <summary>
/// The values run from 0 to 4 without gaps, in declaration order. Inserting a member in the middle
/// would need the later ones renumbered to keep existing stored numbers valid.
/// </summary>
public enum FolderIndex
{
    PLOTS = 0,
    EXPORT = 1,
    STATS = 2,
    DataImport = 3,
    Layout = 4
}

/// <summary>
/// Each member's DescriptionAttribute text can be read through reflection for display. The values
/// are explicit and skip numbers: None is -999, WSEL is -1, and 4 and 7 to 9 have no member. A cast
/// from an unlisted int still compiles and yields a value with no name.
/// </summary>
[Flags]
public enum GroupParams
{
    [System.ComponentModel.Description(@"Disabled")]
    None = -999,
    [System.ComponentModel.Description(@"Water Surface Elevation")]
    WSEL = -1,
    [System.ComponentModel.Description(@"Water Depth")]
    WaterDepth = 0,
    [System.ComponentModel.Description(@"Salinity")]
    Salinity = 1,
    [System.ComponentModel.Description(@"Temperature")]
    Temperature = 2,
    [System.ComponentModel.Description(@"Tracer")]
    Dye = 3,
    [System.ComponentModel.Description(@"Chemical Fate and Transport")]
    Toxics = 5,
    [System.ComponentModel.Description(@"Solids")]
    Solids = 6,
    [System.ComponentModel.Description(@"Velocities")]
    Velocities = 10,

    [System.ComponentModel.Description(@"Eutrophication")]
    WaterQuality = 800,

    [System.ComponentModel.Description(@"Other Parameters")]
    OtherParameters = 900,
}

/// <summary>
/// A target method must return its header through the out parameter, so it has to assign that
/// parameter on every path. A call through this delegate that leaves out fileFormat gets EEMS10
/// from this declaration, whatever default the target method declares for itself.
/// </summary>
public delegate void HeaderFunction(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10);

/// <summary>
/// The values are explicit, 0 to 4. The Description text is what a display shows, so Coare_36
/// appears as COARE 3.6.
/// </summary>
public enum HeatExchange
{
    [System.ComponentModel.Description(@"No Atmospheric Linkage")]
    NoAtmosphericLinkage = 0,
    [System.ComponentModel.Description(@"Full Heat Balance")]
    Full_heat_balance = 1,
    [System.ComponentModel.Description(@"COARE 3.6")]
    Coare_36 = 2,
    [System.ComponentModel.Description(@"Equilibrium Temp (CE-QUAL-W2 Method)")]
    W2_equilibrium_temp = 3,
    [System.ComponentModel.Description(@"External Equilibrium Temperature")]
    ExternalEquilibriumTemperature = 4
}

/// <summary>
/// None = 0 is also default(LPTColorBy), so a field that was never set means no colouring.
/// </summary>
public enum LPTColorBy
{
    [System.ComponentModel.Description(@"None")]
    None = 0,
    [System.ComponentModel.Description(@"By Elevation")]
    byElev = 1,
    [System.ComponentModel.Description(@"By Depth")]
    byDepth = 2,
    [System.ComponentModel.Description(@"By Layer")]
    byLayer = 3,
    [System.ComponentModel.Description(@"By Time")]
    byTime = 4,
    [System.ComponentModel.Description(@"By Group")]
    byGrp = 5
}

/// <summary>
/// currPos = 0 is the default value of this type, so an unset field shows only each particle's
/// current position.
/// </summary>
public enum LPT_TimeHistory
{
    [System.ComponentModel.Description(@"Current Position of Particle Only")]
    currPos = 0,
    [System.ComponentModel.Description(@"Display Recent History")]
    recentHistory = 1,
    [System.ComponentModel.Description(@"Display Entire Track")]
    entireTrack = 2,
    [System.ComponentModel.Description(@"Display Entire Track to Current Time")]
    entireTracktoCurTime = 3
}

/// <summary>
/// The values 0 to 15 follow the AIS navigational status table and fill every number a 4-bit field
/// can hold, so any received status casts to a named member. Numbers 9, 10 and 13 are Reserved1 to
/// Reserved3, and all three share the description reserved.
/// </summary>
public enum NavigationStatus
{
    [System.ComponentModel.Description(@"under way using engine")]
    UnderWayUsingEngine = 0,
    [System.ComponentModel.Description(@"at anchor")]
    Anchor = 1,
    [System.ComponentModel.Description(@"not under command")]
    NotUnderCommand = 2,
    [System.ComponentModel.Description(@"restricted maneuverability")]
    RestrictedNaneuverability = 3,
    [System.ComponentModel.Description(@"constrained by her draught")]
    ConstrainedByDraught = 4,
    [System.ComponentModel.Description(@"moored")]
    Moored = 5,
    [System.ComponentModel.Description(@"aground")]
    Aground = 6,
    [System.ComponentModel.Description(@"engaged in fishing")]
    EngagedInFishing = 7,
    [System.ComponentModel.Description(@"under way sailing")]
    UnderWaySailing = 8,
    [System.ComponentModel.Description(@"reserved")]
    Reserved1 = 9,
    [System.ComponentModel.Description(@"reserved")]
    Reserved2 = 10,
    [System.ComponentModel.Description(@"power-driven vessel towing astern")]
    TowingAstern = 11,
    [System.ComponentModel.Description(@"power-driven vessel pushing ahead or towing alongside")]
    PushingAheadOrTowingAlongside = 12,
    [System.ComponentModel.Description(@"reserved")]
    Reserved3 = 13,
    [System.ComponentModel.Description(@"AIS-SART, MOB-AIS, EPIRB-AIS")]
    AIS = 14,
    [System.ComponentModel.Description(@"undefined")]
    Undefined = 15
}

/// <summary>
/// No values are given, so members take 0 to 12 in declaration order: None is 0, WQ is 4 and Wave
/// is 12. Inserting or moving a member renumbers every member after it, which changes any number
/// that was stored or cast.
/// </summary>
public enum OutputType
{
    [System.ComponentModel.Description(@"None")]
    None,
    [System.ComponentModel.Description(@"Water Level")]
    WS,
    [System.ComponentModel.Description(@"Velocity")]
    VEL,
    [System.ComponentModel.Description(@"Water Column")]
    WC,
    [System.ComponentModel.Description(@"Eutrophication")]
    WQ,
    [System.ComponentModel.Description(@"Sediment Bed")]
    Bed,
    [System.ComponentModel.Description(@"SedZLJ")]
    SEDZLJ,
    [System.ComponentModel.Description(@"Sediment Diagenesis")]
    SD,
    [System.ComponentModel.Description(@"RPEM")]
    RPEM,
    [System.ComponentModel.Description(@"LPT")]
    LPT,
    /// <summary>
    /// Because it comes right after LPT, which is 9, this member gets the value 10; its display
    /// name, Derived WQ, comes from the Description.
    /// </summary>
    [System.ComponentModel.Description(@"Derived WQ")]
    WQDP,
    [System.ComponentModel.Description(@"Sediment Flux")]
    SF,
    [System.ComponentModel.Description(@"Wave Parameters")]
    Wave
}
