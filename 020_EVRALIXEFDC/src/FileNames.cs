using System.Text;
using EVRALIX;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The names are in lower case; on a case-sensitive file system they have to match the model
    /// files exactly.
    /// </summary>
    public static class FileInp
    {
        public const string EFDC = "efdc.inp";      // Main Fortran model input file
        public const string EFDCWIN = "efdcwin.inp";  // Windows Input File 
        public const string EFDCWASP8 = "efdc.wsp";    // Wasp Standard WQ File

        public const string decomp = "decomp.jnp";    // Main Jnp file

        /// <summary>
        /// The comment after each grid file lists the columns on one line of that file, in order.
        /// </summary>
        public const string CELL = "cell.inp";     // i j jmin jmax imin imax west south extern active
        public const string CELLLT = "celllt.inp";   // i j north east jmina jmaxa imina imaxa active
        public const string DXDY = "dxdy.inp";     // i j dx dy
        public const string LXLY = "lxly.inp";     // i j lx ly
        public const string CORNERC = "cornerc.inp";  // i j east north west south
        public const string MAPPGEW = "mappgew.inp";  // i j north east west south
        public const string MAPPGNS = "mappgns.inp";  // i j north east west south
        public const string LAYMASK = "layermask.inp"; // i j kfmin kfmax
        public const string CORNERS = "corners.inp";         //model domain boundary
        public const string SGZLAYER = "sgzlayer.inp";        //layer setting file
        public const string SGZLAYERDIA = "sgzlayer.dia";     //    sigma-z layer thickness diagnosis file
        /// <summary>
        /// The meaning of each mask value is given in the comments that follow.
        /// </summary>
        public const string MASK = "mask.inp";         //mask = 0 : normal, mask = 1 : cells to be forced in flowing direction
                                                       //     = -1 : cells to be forced in opposite direction
                                                       //     = -2 : externally supplied (i.e. fluxes in flowin, flowout)

        //For Directional Mask Files
        //      N Direction 1, edgex+hmod , edgey
        //      S Direction 2, edgex+hmod , edgey
        //      E Direction 3, edgex      , edgey+hmod
        //      W Direction 4, edgex      , edgey+hmod

        public const string MODCHAN = "modchan.inp";  // man made channel modifications file, added to dxdy, hydro and mapping
        public const string MODDXDY = "moddxdy.inp";  // DX and DY man made modifications used for man made channels

        /// <summary>
        /// In this file the value is displayed, not run.
        /// </summary>
        public const string SHOW = "show.inp";      // Variables in this file will be displayed rather than executed. Special strings (no quotes).

                                                    //-Horizontal surface heat exchange coefficient multiplier inputs J_SHEARR  local coefficients to be multiplied by heat exchange rate
                                                    //                  Read if ISTRAN(2) >=1. See purpose 11. Came from amap12dh(6) in ecotest1.for
                                                    //- OR -
                                                    //-SFL(I,J) NPSL SFL inputs for phyt. growth limit, read if ISTRAN(3) == 2.or 3., see purpose 11
                                                    //         This is a WQM phytoplankton limiting factor multiplier purpose 11
        public const string AHMAP = "ahmap.inp";    // -JSHARR(I,J) SHARR local heat exchange rate coefficients  Seems arbitrary

        public const string MAPHMD = "maphmd.inp";    // -SAVHMD(I,J) VAR_HMD Newly added dens layer thickness mapping input to convert old model which does not have SAVHMD

        //-JBODY(I,J,L) MFBOD FNBOD (6I5.0) Not Found in Testbed
        //                  fractional block to flow: 0.0 - 1.0, -1.0 (full opening to block)
        //                   *** This has been obsoleted only used if ISMASK = 0;
        //                       set it to other than 1 if it is used
        //                       fractional block at E and N of pressure cell (I,J,L)
        public const string FBODY = "fbody.inp";      // Fractional Blocking

        public const string FLDANG = "fldang.inp";    //-   ANGLEC(I, J) ANGLEC
        public const string MHK = "mhk.inp";      //-    AO(I,J)  SOAP             (8E10.0)
                                                  //-    AO(I,J) SOA(NHMAX)
        public const string AVMAP = "avmap.inp";    // -   ABZSV(I,J) ABZSV            (8E10.0)

        public const string ASER = "aser.inp";     // STESS(I,J) LC-1, *F10.3,9X,A80
                                                   //-IAOPT JAOPT KAOPT Atmospheric Pressure Control Read in amap12dh based on IASPC
        public const string WSER = "wser.inp";     //WND(N), WNDDIR(N), WKECAY(N), WESSTR(N), WNSSTR(N)    (F10.4,1X,F10.4,1X,F7.3,1X,F7.3,1X,F7.3,1X,A80)

                                                   //-CDEN(I,J) CDEN              (10F8.2) Cloud cover, fractional cloud cover, variable in time and space
        public const string ATMMAP = "atmmap.inp";    //-CLDTMP(I,J) CLDTMP  (8E10.0)
                                                      // These are optional variables IACLDTMP, IACDEN. done via amap12dh.
        public const string WNDMAP = "wndmap.inp";    //-   TIDALP(I,J) TIDALP Residual Tide Stuff, optional, only read if ISTIDE == 2
                                                      //-IWAP JWAP KWAP called in amap12dh based on IWAPC spatially distributed wind
        public const string PSHADE = "pshade.inp";     // - PSHADE(I,J) PSHADE  Variable shade factor file
        public const string VEGE = "vege.inp";        // -ISVEG vegetation mapping from map1 file  
        public const string VEGSER = "vegser.inp";     //-NVEGSERIES, NTSTVEG, ITVEGCON, TIMESVEG, NVEGSERM, (NVGSE(M), M=1,NWVI)

        public const string GWATER = "gwater.inp";     //-ISGWIT Mapping, called in amap12dh based on IASPC

        public const string GWMAP = "gwmap.inp";      // -GWELI Time series infiltration/exfiltration rate at model base, written for completeness, called in amap12dh based on IASPC

        public const string GWSEEP = "gwseep.inp";     //-Mostly coded, no reference to this file in amap12dh

        public const string GWSER = "gwser.inp";      // -NGWSER, NTSMMGW, IGWSURGECON, TIMESGW, LC,(NGWSE(M), M = 1, NGWSER)

        public const string TEMB = "temb.inp";       //Not Found, no reference to this file in amap12dh, called in amap12dh based on ISSPH and ISHAL 
        public const string TEMPB = "tempb.inp";      //-NSERTM is referenced in amap12dh to continue reading TEMPB

        public const string PSER = "pser.inp";       // -NPSER, NTSMMP, IPCON_TYPE, TIMEP, LC, (NPSERS(M), M=1, NPSERS)

        // Localized Hydraulic structures related files
        public const string QSER = "qser.inp";       // - naturalistic inflows time series
        public const string QCTL = "qctl.inp";       // - controled structures
        public const string QWRS = "qwrs.inp";       // - uncontroled structures
        public const string HARCONST = "harconst.inp";  // - constants for estuarine controlled structures
        public const string QCTLSER = "qctlser.inp";   // - time-series for generic control, called in amap12dh based on ICTLC
        public const string QCTRULES = "qctrules.inp";  // - temporary file for setting ilink for jport based on ICTLC

        public const string SSER = "sser.inp";      // called in amap12dh based on IASPC and ISTRAN(6)
        public const string TSER = "tser.inp";      // called in amap12dh based on IASPC and ISTRAN(2)
        public const string DSER = "dser.inp";      // called in amap12dh based on IASPC and ISTRAN(1)

        public const string SFSER = "sfser.inp";     // SFLSERIES, NTSMMSPI, ISFLCON, TIMESSPI, SFLC,(NSERSFL(M), M=1, NSFLSER)
        public const string SFBSER = "sfbser.inp";    // USCBDS(L), L=1, KBS) called in amap12dh based on IASPC and ISTRAN(5)
        public const string PHYSER = "physer.inp";    // C3 series
        public const string ZPLSER = "zplser.inp";    // ZPLPC 

        // Initial Condition dump and restart files
        public const string SALT_IC = "salt.inp";     //-SALINITIES(L), L=1, KC, called in amap12dh based on ISRESTI
        /// <summary>
        /// Each *_IC input has a matching .rst restart file where one exists; phyto and zoo have
        /// none.
        /// </summary>
        public const string TEMP_IC = "temp.inp";     //-TEMPERATUREC KC, called in amap12dh based on ISRESTI

        /// <summary>
        /// The restart headers hold the time units, days and the dimensions kc and ic.
        /// </summary>
        public const string SALT_RST = "salt.rst";    // -timeunits, days, and dims: kc, ic
        public const string TEMP_RST = "temp.rst";    // -timeunits, days, and dims: kc, ic
        public const string TEMPB_RST = "tempb.rst";   // * TEMBST: T(L,K)(L=1,lc)

        public const string DYE_IC = "dye.inp";   //-GDYE
        public const string SFL_IC = "sfl.inp";   //-CSSED
        public const string PHY_IC = "phyto.inp";   // p15, p19, p27 line Cyanobacteria Nitrogen Fixers (PHYN) 1-4 ONLY!  CPHY 
        public const string ZOO_IC = "zoop.inp";   //-NOTE: Phyto Zoo Do not yet have restarts...

        public const string SEDW_IC = "sedw.inp";    // CDFMUD, NDFCM 
        public const string SEDB_IC = "sedb.inp";   // Debug ONLY
        public const string SNDW_IC = "sndw.inp";    // CDFSND, NDFST
        public const string SNDB_IC = "sndb.inp";   // Debug ONLY

        public const string RESTART = "restart.inp";  // -IRESTI, NTC, (CTCI(NT), NT=1, NTC), (VARNUM(NF), NF=1, NTC)
        public const string RSTWD = "rstwd.inp";   // -CDFWD, NDFWD  called in amap12dh based on ISRESTI, JSRESTI, KSRESTI written in czm2006.cpp

        // FIRST -> Ascii based version
        public const string SUBSET = "subset.inp";              //-called in outqc.for, called in amap12dh based on ISPPH, IAOPT 
                                                                //-ISCNTR(LC)         CNTR iter location
                                                                //-TS                 TSCNTR iter time
                                                                //-LC                 
                                                                //-ISOBCCELL(LC)      OBCELL not implemented here 
                                                                //-TP                 TPCNTR not implemented here

        public const string SNAPSHOTS = "snapshots.inp";        // -'(A10,I5,F10.3,7I5)' IOUTYP,ITMP,TMP,(IVARID(MV),MV=1,NS) outqc.for optional file
                                                                //                             if not done get DEFAULT from dumpl

        /////////////////////////////////////////////////////
        ////  Read In Mapping Rather Than Just one value ////
        ////  One value: IBEDMP (0 or 1) read in as part ////
        ////  of the pinp array and used in crit.cpp    ////
        /////////////////////////////////////////////////////
        public const string BEDMAP = "bedmap.inp";      // CBEDMP file needed Pre-VARNUM Change, Never Found
        public const string SDSER = "sdser.inp";        // CSDSE file needed Pre-VARNUM Change, Never Found 
        public const string SNSER = "snser.inp";        // CSNSE file needed Pre-VARNUM Change, Never Found 

        ////////////////////////////////////////////////////
        ////  Read In Mapping Rather Than Just one value //// 
        ////  One value: IBEDMP (0 or 1) read in as part //// 
        ////  of the pinp array and used in crit.cpp    //// 
        ////////////////////////////////////////////////////
        public const string SEDBLBC = "sedblbc.inp";    // CSEDBLBC, for BENTHIC_LAYER_WRITE = 2  
        public const string SEDROUGH = "sedrough.inp";    // map for Ksbn
        public const string SSCOHSEDPMAP = "sscohsedpmap.inp";    // map for csseddep -> HGM -> rewrote zbrw
        public const string SSCOHSEDPROP = "sscohsedprop.inp";    // map for SCOSEDPARMS(0,ISCOSEDPTYP,L) -> Ws_vp
        public const string BEDBDN = "bedbdn.inp";   //We should not be loading in these Erosion rates, but rather decouple and limit these to just serve as initial-time IC's
        public const string BEDDDN = "bedddn.inp";   // Zje RATEDPM BDUDZM
        public const string BEDLAY = "bedlay.inp";   //we should not be able to initialize bed/core deposition of a given bed along with Zje values, but rather it should be inferred from Web, Hdis_ice etc.
        public const string BEMAP = "bemap.inp";     // Portion1 of BETOT -> Wc_vp1 assignment;  Dont see this as an option in wqbeninp
        public const string BESER = "beser.inp";     // Portion2 of BETOT -> Wc_vp2 assignment
        public const string CONSOLMAP = "consolmap.inp";  // CWQGC's -> GC_Cs_o,   Read if IWQGCcpt == 1
        public const string TAU_CRIT_COH = "tau_crit_coh.inp";  // bottom shear stress -> compared to tau_cs (in bspc, using tau_d_vp array)

        /////////////////////////////////////////////
        ////// For cohtox.cpp particle mixing ///////
        /////////////////////////////////////////////
        public const string PARTMIX = "partmix.inp";   //this should have been from RAN setup, not due to some assumptiong made as to when RAN's is written? (RANXY.OUT, LAGTXZD.OUT). (A10,10F10.3)                   tcntfto, (tcntfqo(M),M=1,8)

        public const string PMXMAP = "pmxmap.inp";    // FilePARTMIX may not be used to input sediment and toxic transport mixing coefficients, only read if ISPMXC=0, use XMIXLE,ZMIXLE if ISPMXC =1


        /////////////////////////////////////////////////
        //////// For SSEDTOX.CPP Sediment Sorbed Toxics//
        /////////////////////////////////////////////////
        // NST, ((S1SED(L,N,NT),S2SED(L,N,NT),L=2,LA),N=1,NACTIVELY)
        // There are supposed to be Two Layers associated with this...
        public const string TXSER = "txser.inp";      // PATH+'TXSER.INP'
        public const string TOXB = "toxb.inp";       //PATH2+'TOXB.INP' ???   
        public const string TOXW = "toxw.inp";

        public const string DOCB = "docb.inp";   //CONF 
        public const string DOCW = "docw.inp";   //CONF 
        public const string FOCB = "focb.inp";   // FOCBIC   ???
        public const string FPOCB = "fpocb.inp"; //(CONSTFPOCB)
        public const string FPOCW = "fpocw.inp"; //(CONSTFPOCW)
        public const string POCB = "pocb.inp"; //'POCB.INP'  
        public const string POCW = "pocw.inp"; //'POCW.INP' 

        //////////////////////////////////////////////////
        ////// For WQ3DNC.CPP Sediment Sorbed Toxics//////
        //////////////////////////////////////////////////
        public const string PARTITIONB = "partitionb.inp";   // #1 READ(60,*) (PARTITIONB(K,L),K=1,NDM2D[KC])
        public const string PARTITIONW = "partitionw.inp";   // #1 READ(60,*) (PARTITIONW(K,L),K=1,NDM2D[KC])
        public const string PSEUDO_FOCB = "pseudo_focb.inp";   // #1 READ(60,*) (FOCB_PSEUDO(K,L),K=1,NDM2D[KC])
        public const string TXDRY = "txdry.inp";   // #2 READ(60,*) NST, (TOXBEDINIT(NT),NT=1,NST)
        public const string TXWET = "txwet.inp";   // #3 READ(60,*) ((TXBND(K,N,NT),K=1,KC),NT=1,NST)


        ////////////////
        ////  ICE   ////
        ////////////////
        //-IICECOVER I J IJ IXICE JYICE CHUDEICE VSOLIDICE SNOWICE

        public const string ICEMAP = "icemap.inp";   // -ICECOVER called in amap12dh based on ISICE 
        // -REC 10, MIXLDICE,EVAPICE
        // -IICE J IJ ICEDIS CHUID IJVISUAL
        public const string ISER = "iser.inp";    // -NICE, NTSMMI, IIQCON TIMESICE LC, (NICE(M),M=1,NWII)  from icewaler.for
        public const string ISTAT = "istat.inp";   //***-Not Accounted For, from icewaler.for
        public const string ICECOVER = "icecover.inp";   // -HADMWICE(I,J)
        public const string ICE = "ice.inp";    // ICE "fice.out" ICE COVER IN PERCENT AND THICKNESS IN CENTIMETER(F10.6, 1X, XF8.3))

        /////////////////////
        // Real-Time WAVES //
        /////////////////////
        public const string WAVEBL = "wavebl.inp";   // (220I3);
        public const string WAVE = "wave.inp";    // (420I3) LL, HH, TT, WDD
        public const string WAVETIME = "wavetime.inp";  // (F10.3, F10.6)  TIMEWVS, PERIODMWV
        public const string SWAN_GRP = "swan_grp.inp";   // SWAN wave input
        public const string SWAN_LOC = "swan_loc.inp";   // SWAN wave input
        public const string SWAN_TBL = "swan_tbl.inp";   // SWAN wave input
        public const string WAVECELLS = "wavecells.inp";   // SWAN wave to EFDC cel mapping

        /////////////////////
        // New Added Fields// New Added Fields // New Added Fields // New Added Fields // New Added Fields // New Added Fields
        /////////////////////
        // Old Model Looks these up with fixed file names from the old PATHMAP
        public const string BATHYFLD = "bathfld";   // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string ROUGHFLD = "roughfld";   // real fltarr(im-4, jm-4) // makeefdc/makewave.pro
        public const string VEGEFLD = "vegefld";    // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string GWSPFLD = "gwspfld";    // real fltarr(im-4, jm-4) // makeefdc/makering.pro
        public const string WINDFLD = "windfld";    // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string PRESFLD = "presfld";    // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string RAINFLD = "rainfld";    // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string EVAPFLD = "evapfld";    // real fltarr(im-4, jm-4) // makeefdc/mapmak.pro
        public const string SHELFLD = "shelfld";    // real fltarr(im-4, jm-4) // Old Model makeefdc/maketest.pro
        public const string SHADFLD = "shadfld";    // real fltarr(im-4, jm-4) // Old Model makeefdc/maketest.pro
        public const string SNOWFLD = "snowfld";    // real fltarr(im-4, jm-4) // Old Model ADDED Field
        public const string ICEFLD = "icefld";     // real fltarr(im-4, jm-4) // Old Model makeefdc/maketest.pro

        public const string ZLJFLD = "sedzljfld";   // New added SEDZLJ field file

        /////////////////
        ///// WQ3D //////
        /////////////////
        public const string WQ3DSD = "wq3dsd.inp";   // 18 "wq3dsd.inp"  //       
        public const string WQ3DWC = "wq3dwc.inp";   // (48) "wq3dwc.inp"

        public const string WQRPEM = "wqrpem.inp";   // "wqrpem.inp"
        public const string WQPSL = "wqpsl.inp";   // (1-5,) "wqpslX.inp"
        public const string WQPSLC = "wqpslc.inp";   // (5,) "wqpslXc.inp"
        public const string WQWCRST = "wq_wcrst.inp";   // (141) 'TWQPM.INP' 'WC' water column for restart
        public const string WQALGG = "wqalgg.inp";   // (141) 'TWQPM.INP' 'WC' water column for restart

        public const string WQSETL = "wqsetl.inp";   // (131) "wqsetl.inp"
        public const string WQICI = "wqici.inp";   //  (142) "wqici.inp" or "wqwcici.inp" 'TWQPM.INP' 'WC' ALL  
        public const string WQSDICI = "wqsdici.inp";  // (142) "wqsdici.inp"  'TWQPM.INP' 'SD' ALL 
        public const string WQSDRST = "wqsdrst.inp";  // (141) "wqsdrst.inp" for restart

        public const string WQSDMAP = "wqsdmap.inp";   // (2) "wqsdmap.inp"
        public const string WQWCMAP = "wqwcmap.inp";   // (2) "wqwcmap.inp"
        public const string WQBENFLX = "wqbenflx.inp";   // (9)  "wqbenflx.inp"
        public const string WQBENMAP = "wqbenmap.inp";   // (9)  "wqbenmap.inp"

        //Following files are obsolete with the wqm model.
        public const string KINETICS = "kinetics.inp";   // (10) "kinetics.inp"
        public const string MACALGMP = "macalgmp.inp";   // (11) "macalgmp.inp
        public const string SUNDAY = "sunday.inp";    // (15) "sunday.inp"

        //for Binary input files used in WQ RPEM (Benthic model) 
        public const string RPEMSIC = "rpemsic.inp";   // (75) Affects RPEMINP  RPEM rpemsic.inp for SIC and SID
        public const string RPEMRST = "rpemrst.inp";   // (82) Affects WQ3DWC special init option: ISTOPT(7)=6  TWQPM.INP 'RPEM'  BeginDate  0.0 1 7 rpemrst.inp 'rpem (SIC)'

        //The following  are used in WQRPEM2D module for WW2 model.
        public const string WQRPEMRST = "wqrpemrst.inp";   // (141) Affects RPEMINP  RPEM wqrpemsic.inp for SIC and SID
        public const string WQRPEMSIC = "wqrpemsic.inp";   // (131) Affects WQ3DWC special init option: ISTOPT(7)=6  TWQPM.INP 'RPEM'  BeginDate  0.0 1 7 wqrpemrst.inp 'rpem (SIC)'

        /// <summary>
        /// This name holds a * wildcard, so it is a search pattern for several numbered files, not
        /// one file name.
        /// </summary>
        public const string WQCWQSR = "cwqsr*.inp";
        public const string WQCSR = "wqcsr*.inp";
        public const string WQICIFN = "icifn.inp";
        public const string SHELLFISH = "shellfish.jnp";
        public const string SHFFARM = "shffarm.jnp";
        public const string ALGAE = "algae.inp";
        public const string ALGAEPSL = "algaepsl.inp";
        public const string ZOOPSL = "zoopsl.inp";
        public const string FOODCHAIN = "foodchain.inp";
        public const string DRIFTER = "drifter.inp";

        /// <summary>
        /// The SEDZLJ bed files use the .sdf extension, not .inp.
        /// </summary>
        public const string SEDZLJ_BED = "bed.sdf";          // "bed" SZMAP@2007-08-19=>io_sedzlj.inp
        public const string SEDZLJ_CORE_FIELD = "core_field.sdf";  // "core_field" SZCOREFILE.IDX
        public const string SEDZLJ_ERATE = "erate.sdf";
        public const string SEDZLJ_BEDHOT = "sedbed_hot.sdf";   // for history output @2007-08-17

        public const string SVHTFACT = "svhtfact.inp";                             // "SVHTFACT.INP"   temp salt surface temperature factor (ISKINTEMP or ISHAL

        // from EstTS
        public const string Cyclone = "cyclones.jnp";   // Cyclone Info
        public const string propwash_tracks = "propwash_tracks.jnp";  // Track info
        public const string propwash_ships = "propwash_ships.jnp";  // Ship Settings Info
        public const string propwash_config = "propwash_config.jnp";  // config
    }

    /// <summary>
    /// Water-quality settings files in the .jnp format; several share a constant name with a
    /// FileInp entry but have a different file name, for example WQ3DSD.
    /// </summary>
    public static class FileJnp
    {
        // WQM JNP Files
        public const string WQ3DSD = "wq_3dsd.jnp";  // Sediment
        public const string WQ3DWC = "wq_3dwc.jnp";  // Water Column
        public const string WQRPEM = "wq_rpem.jnp";   // Benthic Model
        public const string ALGAE = "wq_biota.jnp";  // Biota model
        public const string WQBIOZN = "wq_bio_zones.jnp";   //Biozone Settings
        public const string WQKINZN = "wq_kin_zones.jnp";   //KineticsZone Settings
        public const string WQBIOZOOZN = "wq_bio_zoo_zn.jnp";  // Biozone Zooplankton
        public const string ZOOPLANKTON = "wq_zooplankton.jnp";  // Zooplankton
        public const string GOTM_TURBULENCE = "gotm_turb.jnp"; //  Local description of parameters for GOTM turbulence model
    }

    /// <summary>
    /// Log names are upper case, unlike the input names.
    /// </summary>
    public static class FileLog
    {
        public const string EFDC = "EFDCLOG.OUT";        // contains many error strings
        public const string TIME = "TIME.LOG";           // timing of model calls
        public const string WQ3DNC = "WQ3DNC.LOG";         // tox log file
    }

    public static class FileOut
    {
        /// <summary>
        /// Out_EFDC is EFDC.OUT; the other EE_ outputs are kept by category.
        /// </summary>
        public const string Out_EFDC = "EFDC.OUT";
        public const string Out_WS = "EE_WS.OUT";
        public const string Out_BC = "EE_BC.OUT";
        public const string Out_VEL = "EE_VEL.OUT";        // Uncoupled with new VarNum, only reflects u,v,w
        public const string Out_WC = "EE_WC.OUT";          // Uncoupled with new VarNum, merged with other WQ readings
        public const string Out_WQ = "EE_WQ.OUT";          // Temp/Salt + Below
        public const string Out_BED = "EE_BED.OUT";        // ptbot, hbedmin, BottomSS, hbedavgdt....etc???
        public const string Out_SD = "EE_SD.OUT";
        public const string Out_RPEM = "EE_RPEM.OUT";
        public const string Out_SEDZLJ = "EE_SEDZLJ.OUT";    // Not in VarNum, only via RunAllOut and nowhere/when else?
        public const string Out_WQWCRST = "WQWCRST.OUT";
        public const string Out_DRIFTER = "EE_DRIFTER.OUT";
        public const string Out_ARRAYS = "EE_ARRAYS.OUT";
        public const string Out_SHF = "EE_SHF.OUT";

    }
}
