/*
 * Holds file-type filter strings, each a run of description|pattern pairs joined by '|', in the
 * form a .NET file dialog filter takes, with ';' separating several wildcards inside one pattern.
 * The longer filters are built by concatenating the shared pieces AllFiles, EEFiles and Input, so
 * editing one of those pieces changes every filter that embeds it. Every member is const, so the
 * concatenation happens at compile time and assemblies compiled against these values keep their
 * own copy until rebuilt. Any edit must keep an even count of '|'-separated parts, since a dialog
 * rejects an unpaired filter with an ArgumentException when it is assigned.
 */
namespace EVRALIX.EFDC
{
    public static class FilterEE
    {
        /// <summary>
        /// Matches any file; most filters here end with it so a file with an unexpected name or
        /// extension can still be chosen.
        /// </summary>
        public const string AllFiles = "All Files (*.*)|*.*";
        /// <summary>
        /// A single pair, used as the middle entry of the Cal* data and format filters rather than
        /// alone.
        /// </summary>
        public const string EEFiles = "EFDC+ Explorer Files (*.EE)|*.EE";
        /// <summary>
        /// Worked example: this expands to EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All
        /// Files (*.*)|*.*, three pairs; a dialog starts on the first, which matches only the exact
        /// file name, and the other two widen the choice to any .EE file and then to any file.
        /// </summary>
        public const string EFDC = "EFDC.EE|EFDC.EE|" + EEFiles + "|" + AllFiles;
        /// <summary>
        /// Each Cal*_Data and Cal*_Format filter repeats this shape: the exact file name as both
        /// description and pattern, then EEFiles, then AllFiles.
        /// </summary>
        public const string CalTS_Dat = "CalTS_Data.dat|CalTS_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalCP_Dat = "CalCP_Data.dat|CalCP_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalVP_Dat = "CalVP_Data.dat|CalVP_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalLP_Dat = "CalLP_Data.dat|CalLP_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalFX_Dat = "CalFX_Data.dat|CalFX_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalCRP_Dat = "CalCRP_Data.dat|CalCRP_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalCR_Dat = "CalCR_Data.dat|CalCR_Data.dat|" + EEFiles + "|" + AllFiles;
        public const string CalTS_Fmt = "CalTS_Format.EE|CalTS_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalCP_Fmt = "CalCP_Format.EE|CalCP_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalVP_Fmt = "CalVP_Format.EE|CalVP_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalLP_Fmt = "CalLP_Format.EE|CalLP_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalFX_Fmt = "CalFX_Format.EE|CalFX_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalCR_Fmt = "CalCR_Format.EE|CalCR_Format.EE|" + EEFiles + "|" + AllFiles;
        public const string CalCRP_Fmt = "CalCRP_Format.EE|CalCRP_Format.EE|" + EEFiles + "|" + AllFiles;

        /// <summary>
        /// Layout filters in this block hold one pair and no AllFiles entry, so a dialog using one
        /// lists only files with that extension.
        /// </summary>
        public const string CalTS_Lay = "CalTS_Layout (*.cts)|*.cts";
        public const string CalHF_Lay = "CalHF_Layout (*.chf)|*.chf";
        public const string CalCP_Lay = "CalCP_Layout (*.ccp)|*.ccp";
        public const string CalVP_Lay = "CalVP_Layout (*.cvp)|*.cvp";
        public const string CalLP_Lay = "CalLP_Layout (*.clp)|*.clp";
        public const string CalFX_Lay = "CalFX_Layout (*.cfx)|*.cfx";
        public const string CalCR_Lay = "CalCR_Layout (*.crl)|*.crl";
        public const string CalCRP_Lay = "CalCRP_Layout (*.crp)|*.crp";
        public const string Settings = "Project Settings (*.ini)|*.ini|" + AllFiles;
        public const string ProjectSettings = "Project Settings (*.eep)|*.eep|" + AllFiles;
        public const string PlanViewSettings = "2DView Settings (*.2ds)|*.2ds|" + AllFiles;
        public const string LayerSettings = "Layers Settings (*.lys)|*.lys|" + AllFiles;
        public const string Layout2D = "2D Layout (*.2dl)|*.2dl|" + AllFiles;
        public const string Layout3D = "3D Layout (*.3dl)|*.3dl|" + AllFiles;
        public const string Layout2DVSlice = "2DV Layout (*.vsl)|*.vsl|" + AllFiles;
        public const string LayoutVerticalProfile = "Vertical Profile Layout (*.vpl)|*.vpl|" + AllFiles;
        public const string LayoutLongitudinalProfile = "Longitudinal Profile Layout (*.lpl)|*.lpl|" + AllFiles;
        public const string LayoutTimeSeries = "Time Series Layout (*.tsl)|*.tsl|" + AllFiles;
        /// <summary>
        /// Offers three layout types as separate entries with no combined pattern, so a dialog
        /// shows one extension at a time and starts on .tsl.
        /// </summary>
        public const string LayoutBlankPlot = "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|" + AllFiles;

        public const string TSLayoutSettings = "Settings Files (*.tss)|*.tss|" + AllFiles;
        public const string VPLayoutSettings = "Settings Files (*.vps)|*.vps|" + AllFiles;
        public const string _2DVLayoutSettings = "Settings Files (*.2vs)|*.2vs|" + AllFiles;
        public const string LPLayoutSettings = "Settings Files (*.lps)|*.lps|" + AllFiles;

        public const string Selection = "Selection Set (*.sel)|*.sel|" + AllFiles;

        /// <summary>
        /// Its pattern is *.inp alone; the input-file filters below place it between the exact file
        /// name and AllFiles.
        /// </summary>
        public const string Input = "EFDC+ Input Files (*.inp,*.sdf)|*.inp";
        /// <summary>
        /// Like EFDC, each of these starts on the one named input file, then falls back to any .inp
        /// file and then to any file, so a renamed copy can still be opened.
        /// </summary>
        public const string ASER = "Atmospheric Time Series (aser.inp)|aser.inp|" + Input + "|" + AllFiles;
        public const string WSER = "Wind Time Series (wser.inp)|wser.inp|" + Input + "|" + AllFiles;
        public const string PSER = "Pressure Time Series (pser.inp)|pser.inp|" + Input + "|" + AllFiles;
        public const string QSER = "Flow Time Series (qser.inp)|qser.inp|" + Input + "|" + AllFiles;
        public const string QWRS = "Withdrawal/Return Series (qwrs.inp)|qwrs.inp|" + Input + "|" + AllFiles;
        public const string QCTL = "Hydraulic Structure Parameters (qctl.inp)|qctl.inp|" + Input + "|" + AllFiles;
        public const string GWSER = "Groundwater Time Series (gwser.inp)|gwser.inp|" + Input + "|" + AllFiles;
        public const string QCTLSER = "Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|" + Input + "|" + AllFiles;
        public const string QCTRULES = "Control Rules (qctrules.inp)|qctrules.inp|" + Input + "|" + AllFiles;
        public const string SSER = "Salinity Time Series (sser.inp)|sser.inp|" + Input + "|" + AllFiles;
        public const string TSER = "Temperature Time Series (tser.inp)|tser.inp|" + Input + "|" + AllFiles;
        public const string DSER = "Dye Input (dser.inp)|dser.inp|" + Input + "|" + AllFiles;
        public const string ZOOSER = "Zooplankton Time Series (zooser.inp)|zplser.inp|" + Input + "|" + AllFiles;

        public const string TXSER = "Contaminant Time Series (txser.inp)|txser.inp|" + Input + "|" + AllFiles;
        public const string TXDRY = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|" + Input + "|" + AllFiles;
        public const string TXWET = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|" + Input + "|" + AllFiles;

        public const string SDSER = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|" + Input + "|" + AllFiles;
        public const string SNSER = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|" + Input + "|" + AllFiles;
        public const string ZOOPSER = "Zooplankton Series (zoopsl.inp)|zoopsl.inp|" + Input + "|" + AllFiles;
        /// <summary>
        /// The ';' puts two wildcards under one description, so this single entry matches both .dat
        /// and .txt files; like ShipTracks and Object3D it has no AllFiles entry.
        /// </summary>
        public const string BedCore = "Sediment Bed Cores (*.dat)|*.dat;*.txt";
        public const string ShipTracks = "ShipTracks (*.csv,*.json,*.jnp)|*.csv;*.json;*.jnp";    
        public const string Object3D = "3D Overlay Objects|*.dae;*.obj;*.stl;*.ply;*.3mf";
        public const string TSSetting = "Settings Files (*.dsp)|*.dsp|" + AllFiles;

        public const string WAVE = "Wave Data (wave.inp)|wave.inp|" + Input + "|" + AllFiles;
        public const string WAVETIME = "Wave Time Input (wavetime.inp)|wavetime.inp|" + Input + "|" + AllFiles;
        public const string WAVECELLS = "Wave Cells Input (wavecells.inp)|wavecells.inp|" + Input + "|" + AllFiles;
        /// <summary>
        /// The wildcard extensions match any file whose base name is swan_grp or swan_out, whatever
        /// follows the dot.
        /// </summary>
        public const string SWAN_GRP = "SWAN Group Output (swan_grp.out,swan_out.grp)|swan_grp.*;swan_out.*|" + Input + "|" + AllFiles;
        public const string SWAN_LOC = "SWAN Location Input (swan_loc.inp)|swan_loc.inp|" + Input + "|" + AllFiles;
        public const string SWAN_TBL = "SWAN Table Input (swan_tbl.out)|swan_tbl.*|" + Input + "|" + AllFiles;
        public const string GWSEEP = "GWSEEP Files (*.inp)|gwseep.inp|" + Input + "|" + AllFiles;
        public const string BEDPROP = "Bed Property Data (*.cfg)|*.cfg;bedprop.cfg|" + AllFiles;

        /// <summary>
        /// One entry matches either the .inp file or the differently named .jnp file.
        /// </summary>
        public const string WQ3DWC = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp|" + Input + "|" + AllFiles;
        public const string WQPSL = "WQ Point Source Loading File|wqpsl.inp|" + Input + "|" + AllFiles;
        public const string WQPSLC = "WQ Point Source Concentration File|wqpslc.inp|" + Input + "|" + AllFiles;
        /// <summary>
        /// Matches any .inp file whose name begins with wqcsr or cwqsr; unlike its neighbours it
        /// has no Input entry between it and AllFiles.
        /// </summary>
        public const string WQCWQSR = "WQ Concentration Time Series Files|wqcsr*.inp;cwqsr*.inp|" + AllFiles;
        /// <summary>
        /// Offers the concentration series files and the single point source file as separate
        /// entries, the series files first and so selected at the start.
        /// </summary>
        public const string Import_WQCWQSR = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Concentration File |wqpslc.inp|" + AllFiles;
        public const string WQICIFN = "WQ Initial Conditions File (icifn.inp)|icifn.inp|" + Input + "|" + AllFiles;
        public const string WQWCRST = "WQ Initial Conditions File (wq_wcrst.inp)|wq_wcrst.inp|" + Input + "|" + AllFiles;
        public const string WQ3DSD = "Sediment Diagenesis Control File (wq3dsd.*)|wq3dsd.inp;wq_3dsd.jnp|" + Input + "|" + AllFiles;
        public const string WQSDICI = "Sediment Diagenesis IC's (wqsdici.inp)|wqsdici.inp|" + Input + "|" + AllFiles;
        public const string WQSDRST = "Sediment Diagenesis IC's (wqsdrst.inp)|wqsdrst.inp|" + Input + "|" + AllFiles;
        public const string WQRPEMSIC = "WQ RPEM Initial Conditions File (wqrpemsic.inp)|wqrpemsic.inp|" + Input + "|" + AllFiles;
        public const string WQRPEMRST = "WQ RPEM Initial Conditions File (wqrpemrst.inp)|wqrpemrst.inp|" + Input + "|" + AllFiles;
        public const string VEGE = "VEGE File (vege.inp)|vege.inp|" + Input + "|" + AllFiles;

        /// <summary>
        /// Collects many model file extensions under one entry so all show together, with AllFiles
        /// as the only other choice.
        /// </summary>
        public const string EditInputFiles = "EFDC+ files (*.inp,*.jnp,*.out,*.ee,*.sdf,*.log)|*.inp;*.jnp;*.out;*.ee;*.sdf;*.log;*.dia;*.bat|" + AllFiles;

        public const string HSC_Input = "Habitat Criteria (*.hsc)|*.hsc|" + AllFiles;
        public const string HC_Input = "Habitat Criteria (*.hcl)|*.hcl|" + AllFiles;
        public const string HCI_Input = "Channel Index File (*.ci)|*.ci|" + AllFiles;
    }
}
