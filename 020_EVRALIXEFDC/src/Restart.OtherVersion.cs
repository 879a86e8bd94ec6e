/*
 * Reads the state an EFDC run saved for restarting into the model's initial-condition arrays, and
 * writes a per-cell wet/dry file from computed depths. ReadMainRestart walks the main restart file
 * one cell record at a time, consuming every line in order and storing salinity, temperature, dye,
 * toxic, sediment and velocity values. It also sets RSTVer from the header. ReadTempbRestart and
 * ReadTempRestart test RSTVer, so whether they read anything depends on an earlier ReadMainRestart
 * call on the same instance. ReadSalilityRestart checks only the salinity switch. GetLastDate
 * returns the second number on a file's first data line.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class Restart
    {
        /// <summary>
        /// Chooses which of the two depth fields at the start of each cell record ReadMainRestart
        /// takes first; an absent main restart file sets it to 0.
        /// </summary>
        public int ISRESTI;
        /// <summary>
        /// When 0, ReadMainRestart expects and consumes a block of extra hydrodynamic lines after
        /// each cell's depth line and takes the two velocity profiles from it; any other value
        /// means the file has no such lines.
        /// </summary>
        public int ISRESTIOPT;
        /// <summary>WRITE RESTART FILE by EFDC+</summary>
        public int ISRESTR;
        public int ISGREGOR;
        /// <summary>WRITE CONFORMING LOG FILE</summary>
        public int ISLOG;
        public int ISDIVEX;
        public int ISNEGH;
        public int ISMMC;
        public int ISBAL;

        public int ICONTINUE;
        public string RSTFile;
        /// <summary>
        /// Set by ReadMainRestart only when the header has exactly two fields; otherwise it keeps
        /// its previous value.
        /// </summary>
        public double RSTDate;

        /// <summary>
        /// Reset to 0 by every ReadMainRestart call and then taken from the third header field. It
        /// decides which optional lines the main file holds, and the separate temperature files are
        /// read only while it is below 720.
        /// </summary>
        public double RSTVer;

        //Velocity Restart only for 1D cols and top layer
        public float[][][] ICVel;

        /// <summary>
        /// Skips blank lines and lines whose first character is in Utilities.Comments, splits the
        /// first data line on runs of whitespace or commas, and returns its second field as a
        /// double. For a first data line "12  3650.25  1200" the result is 3650.25. An absent file
        /// or a line with a single field gives 0.
        /// </summary>
        public double GetLastDate(string fileName)
        {
            string[] arrDataLine;
            string lineRead = "";

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return 0;
            }

            try
            {
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        // The loop also stops at end of file, so a file holding only comments has
                        // its last comment line parsed below.
                        lineRead = sr.ReadLine().Trim();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(lineRead) || Utilities.Comments.Contains(lineRead[0])));
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            arrDataLine = Regex.Split(lineRead, "[\\s,]+");
            if (arrDataLine.Length >= 2)
                return Utilities.ParseDblSafe(arrDataLine[1], 0);

            return 0;
        }

        public int ISRESTO = 1;
        public int ISHOW = 1;
        /// <summary>
        /// Nine flags, one per Nmk slot in ReadMainRestart; they act as those flags when the
        /// restart header gives a version below 720, because such files have no flag line.
        /// </summary>
        public int[] ISCI = new int[9];
        public int[] ISCO = new int[9];
        public double HREST = 24.0;

        public void CreateRSTWD(Model model, string fileName, double time, int timeIdx)
        {
            // Every value after the first is written as four spaces and then right-aligned in
            // Settings.ValueLength characters; with a length of 8, each such field takes 12
            // characters.
            string cs_format = "   " + string.Format(" {{0,{0}:D}}", Settings.ValueLength);       // 8 and 3 spaces before the digits

            // Cells are looked up one-based with NSR + 1 and absent ones are skipped, while the
            // depth array is indexed zero-based with NSR, so both must list cells in the same
            // order.
            int numCells = model.Grid.LC;
            float[] WSEL = model.Results.GetWaterDepth(time, timeIdx);
            int MASK1, MASK2, acol, arow;

            // No exception handling here: failures opening or writing the file reach the caller.
            using (var sw = new StreamWriter(fileName))
            {
                for (int NSR = 0; NSR <numCells; NSR++)
                {
                    Cell cell = model.Grid.Cell(NSR + 1);
                    if (cell == null)
                        continue;
                    acol = cell.Col; arow = cell.Row;
                    // A cell whose depth is at or below HOFF gets a dry row: after its column and
                    // row come 1, NDRYSTP + 1, 2 and two zeros.
                    if (WSEL[NSR] <= model.HOFF)
                    { 
                        // The leading index is NSR + 2, one more than the cell's own index, and it
                        // is written unpadded.
                        sw.Write(NSR + 2);
                        sw.Write(cs_format, acol);
                        sw.Write(cs_format, arow);
                        sw.Write(cs_format, 1);
                        sw.Write(cs_format, model.Timing.NDRYSTP + 1);
                        sw.Write(cs_format, 2);
                        sw.Write(cs_format, 0);
                        sw.WriteLine(cs_format, 0);

                    }
                    else
                    { 
                        // A wet row carries three zeros and two masks. MASK1 is 0 when the cell at
                        // the preceding index is absent or the west face is masked. MASK2 is 0
                        // when there is no south neighbour or either the west or south face is
                        // masked. Otherwise each mask is 1.
                        MASK1 = 1;
                        if (model.Grid.Cell(NSR) == null)
                            MASK1 = 0;
                        if (cell.MaskedWest) 
                            MASK1 = 0;
                        MASK2 = 1;
                        if (cell.South == null)
                            MASK2 = 0;
                        if (cell.MaskedWest || cell.MaskedSouth)
                            MASK2 = 0;

                        sw.Write(NSR + 2);
                        sw.Write(cs_format, acol);
                        sw.Write(cs_format, arow);
                        sw.Write(cs_format, 0);
                        sw.Write(cs_format, 0);
                        sw.Write(cs_format, 0);
                        sw.Write(cs_format, MASK1);
                        sw.WriteLine(cs_format, MASK2);
                    }                
                }         
            }

        }
        public void ReadMainRestart(Model model, string fileName, IODiagnostic diag)
        {
            // A null model changes nothing; an absent file sets ISRESTI to 0, writes a warning to
            // diag and returns.
            if (model == null) return;
            if (!File.Exists(fileName))
            {
                diag.Text = "Warning: The file <" + fileName + "> does not exist! Setting ISRESTI = 0.";
                ISRESTI = 0;
                return;
            }
            string line_read = "";
            string[] arrDataLine;
            long numRecords;
            int[] Nmk = new int[9];
            float HP, Wind_Vel_X, Wind_Vel_Y, P, Ta, RHEVA, CLOUD, SOLRAD, QVOL, QVAPR, QWIND, QHEAT;
            int KTI, JW, IUPW;
            float TDRAIN, TRAIN;
            int numCells = 0;
            int ErrorCount = 0;

            // ICVel is sized to three components by LC cells by KC layers; only components 0 and 1
            // are filled below, and only when ISRESTIOPT is 0.
            ArrayResize.Resize3D(ref ICVel, 3, model.Grid.LC, model.Grid.KC);

            try
            {
                diag.Text = "Reading Restart Files";

                using(var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //Line 1: 	   5 Date 2002-01-01 00:00:00
                    line_read = sr.ReadLine().Trim();
                    // The first header field goes into numRecords, which is not used afterwards.
                    // With exactly two fields the second becomes RSTDate; with three or more the
                    // third becomes RSTVer and RSTDate is left alone. "241 36525.0" gives RSTDate
                    // 36525.0 and RSTVer 0, while "241 36525.0 1200" gives RSTVer 1200.
                    arrDataLine = Regex.Split(line_read, "[\\s,]+");
                    long.TryParse(arrDataLine[0], out numRecords);
                    RSTVer = 0;
                    // Changed to parse out the timestamp which is the second value read. Old codes simply read in the second number thats being read in the next line.
                    if (arrDataLine.Length == 2)        
                        RSTDate = Utilities.ParseDblSafe(arrDataLine[1], RSTDate);     
                    if (arrDataLine.Length > 2)
                        RSTVer = Utilities.ParseDblSafe(arrDataLine[2], RSTVer);
                    //Line 2: 11    1    0    0    0    0    0    0    0
                    if (RSTVer >=720)
                    { 
                        // From version 720 the file carries a line of nine flags, read into Nmk;
                        // older files lack it and take the flags from ISCI. The flags decide which
                        // per-cell blocks follow, so a flag set that differs from the file's
                        // layout shifts every later read.
                        line_read = sr.ReadLine();
                        arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");

                        for (int ii = 0; ii < 9; ii++)
                            Nmk[ii] = Utilities.ParseInt(arrDataLine[ii], Nmk[ii]);
                    }
                    else
                    {
                        for (int ii = 0; ii < 9; ii++)
                            Nmk[ii] = ISCI[ii];
                    }

                    // The sediment classes read under flag 7 number NSED, plus NSND when IsSedZLJ
                    // is set; sedCnt starts at that total and may be raised by the extra line read
                    // under IsPropWashOn.
                    int totalSed = model.NSED;
                    if (model.SedimentModule.IsSedZLJ)
                        totalSed += model.NSND;
                    int sedCnt = totalSed; 

                    // Each pass consumes exactly one cell's record. Every ReadLine below keeps the
                    // reader aligned, including those whose values are discarded, so dropping one
                    // would shift all later cells.
                    for (int l = 0; l < model.Grid.LC; l++)
                    {
                    //122,	-1.367997760E-5,	0.02067451924,	-0.001339829713,	6.86241370670323E-7,	-1.1983203383914E-6
                        line_read = sr.ReadLine();
                        arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                        float h2 = 0, h1;
                        // ISRESTI sets the column order of the two depths: with 0 the first field
                        // is h2, otherwise it is h1. Neither value is stored; both are only
                        // checked for being negative.
                        if (ISRESTI == 0)
                        {
                            h2 = Utilities.ParseFltSafe(arrDataLine[0], model.Grid.Cells[l].Depth);              // HP
                            h1 = Utilities.ParseFltSafe(arrDataLine[1], (float)0);
                        }
                        else
                        {
                            h1 = Utilities.ParseFltSafe(arrDataLine[0], model.Grid.Cells[l].Depth);
                            h2 = Utilities.ParseFltSafe(arrDataLine[1], (float)0);
                        }
                        // Only the first negative depth asks the user. Answering No stops reading,
                        // with earlier cells already loaded; later negative depths are counted
                        // without asking.
                        if (h1 < 0 || h2 < 0)
                        {
                            ErrorCount++;
                            if (ErrorCount == 1)
                            {
                                DialogResult dlg1 = DialogService.Show("Bad RESTART:  Water Depth is < 0 at L = " + l.ToString() + "  Continue Loading Restart File?", "", MessageBoxButtons.YesNo);
                                if (dlg1 == DialogResult.No)
                                    return;
                            }
                        }
                        
                        // This block consumes one forcing line, plus one more when RSTVer is above
                        // 1000, then the V profile line, a skipped line, the U profile line and
                        // eight discarded lines. From version 1200 come one or two more lines,
                        // depending on ProjVersion, and three more when IGOTM is above 0. From 720
                        // on there is one ice line when ISICE exceeds 2.
                        if (ISRESTIOPT == 0)
                        { 

                            //	Ssx		Ssy		Tmass-Cu	TauW		Tau~		gradSAL
                            //1.89866302370348E-7	-2.67549141860156E-8	1.84973589706451E-8	1.25738831701862E-8	0.000308901960625316	0.0234369154489647	0
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            Wind_Vel_X = Utilities.ParseFltSafe(arrDataLine[0], 0);
                            Wind_Vel_Y = Utilities.ParseFltSafe(arrDataLine[1], 0);
                            P = Utilities.ParseFltSafe(arrDataLine[2], 0);
                            Ta = Utilities.ParseFltSafe(arrDataLine[3], 0);

                            if (RSTVer > 1000)
                            {
                                //	RHEVA	CLOUD	SOLRAD	QVOL	QVAPR	QWIND	QHEAT
                                //3	0	28.046459197998	0	-0.00210905657149763	0	3.01908074016102
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                KTI = Utilities.ParseInt(arrDataLine[0], 0);
                                JW = Utilities.ParseInt(arrDataLine[1], 0);
                                IUPW = Utilities.ParseInt(arrDataLine[2], 0);
                                Ta = Utilities.ParseFltSafe(arrDataLine[3], 0);
                                HP = Utilities.ParseFltSafe(arrDataLine[4], 0);
                            }
                            //	T/S/Dye index	V1	V2	V3	V4	V5	V6	V7
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            // The V profile fills ICVel[0] for layers 0..KC-1 from fields 0..KC-1;
                            // a line with fewer than KC fields throws, and the catch below ends
                            // the read.
                            for (int k = 0; k < model.Grid.KC; k++)
                                ICVel[0][l][k] = Utilities.ParseFltSafe(arrDataLine[k], ICVel[0][l][k]);

                            //	T/S/Dye index	U1	U2	U3	U4	U5	U6	U7
                            line_read = sr.ReadLine();
                            // The U profile is on the second of these two lines and fills
                            // ICVel[1].
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            for (int k = 0; k < model.Grid.KC; k++)
                                ICVel[1][l][k] = Utilities.ParseFltSafe(arrDataLine[k], ICVel[1][l][k]);

                            //STESUM, KCWAL, TMWAL, SMWAL, DMWAL, TMWAL2
                            //0.00527161261011003	7	0.0787679877718895	0.000185843035366522	0.00666270791612899	0.00112528239783129	0	0
                            line_read = sr.ReadLine();	// File Hydrostatic and nonhydrostatic maping Numbers
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            //STEOLD	STMAX	KCWOLD	JWCNT1	Tmass-Hydrostatic	Tmass-Binternal
                            //241	1	5	0	-5.40101980420325E-7	-289232.58384933
                            line_read = sr.ReadLine();
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            //JKLOLD, JULOLD, dUOLD, HPTMP, USAVG, BHAVG

                            line_read = sr.ReadLine();
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            //ISPLML, SPLM00, NFLIP
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");

                            //Total Lines added Bug Fix
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");

                            if (RSTVer >= 1200)
                            {
                                if (model.ProjVersion<Versions.V20240408)
                                {
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                }
                                else
                                {
                                    line_read = sr.ReadLine(); //GEOM model: AREA0,FZU00,FZV00,DZNZU	
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                    //FMORPHCU,FMORPHDZUS,FMORPHDZUF,FMORPHCS,FMORPHCD,XYZBMORPH
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                }
                                if (model.HydroModule.IGOTM > 0)
                                {
                                    //DENSITY CALCULATION
                                    //SGG, SBBX, SBBY, SBB2, CG, CM, CTT, CSS, CD, TIM, SLX, SLY, SLXF, SLYF, SSSS, XMSS, YMSS
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                    //BHBIOT, BHBIOM, SLIP
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                    //NNTMD
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                }
                            }
                            if (RSTVer >= 720 && model.ISICE > 2)
                            {
                                line_read = sr.ReadLine();	// Ice coverage
                            }
                        }
                        // if ISRESTO(1) = 1
                        if (Nmk[0] == 1)
                        {
                            // Salinity is read only when the first flag is exactly 1, whereas the
                            // other flags need only be above 0. The KC layer values go into
                            // SaltModule.IC[0] and the following line is skipped.
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            for (int k = 0; k < model.Grid.KC; k++)
                                model.SaltModule.IC[0][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.SaltModule.IC[0][l][k]);

                            line_read = sr.ReadLine();  // Bottom layer salinity tau
                        }
                        // if ISRESTO(2) = 1
                        if (Nmk[1] > 0)
                        {
                            // From version 720 the temperature line starts with the bed
                            // temperature, stored in TBed[0] when that array exists, and the KC
                            // water values follow one field later; older files hold only the KC
                            // values.
                            if (RSTVer >= 720)
                            {
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                if (model.AtmModule.TBed != null)
                                    model.AtmModule.TBed[0][l] = Utilities.ParseFltSafe(arrDataLine[0], model.AtmModule.TBed[0][l]);
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.TempModule.IC[0][l][k] = Utilities.ParseFltSafe(arrDataLine[k + 1], model.TempModule.IC[0][l][k]);
                            }
                            else
                            {
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.TempModule.IC[0][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.TempModule.IC[0][l][k]);
                            }
                            line_read = sr.ReadLine();  // Bottom layer heat tau
                        }
                        //if ISRESTO(3) = 1
                        if (Nmk[2] > 0)
                        {
                            // Each dye class takes two lines per cell: the KC concentrations and a
                            // skipped line.
                            for (int NT = 0; NT < model.NDYE; NT++)
                            { 
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.DyeModule.IC[NT][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.DyeModule.IC[NT][l][k]);

                                line_read = sr.ReadLine();  // Bottom layer dye tau
                            }
                        }

                        // if ISRESTO(4) = 1, the lines are skipped
                        if (Nmk[3] > 0)
                        {
                            line_read = sr.ReadLine();
                            line_read = sr.ReadLine();  // Bottom layer dye tau
                        }
                        // if ISRESTO(5) = 1
                        if (Nmk[4] > 0)
                        {
                            // Each toxic takes four lines per cell: KB bed values into BedToxicIC,
                            // KC water values into IC, and two skipped lines.
                            for (int NT = 0; NT < model.NTOX; NT++)
                            {
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int KB = 0; KB < model.KB; KB++)
                                    model.ToxicModule.BedToxicIC[NT][l][KB] = Utilities.ParseFltSafe(arrDataLine[KB], model.ToxicModule.BedToxicIC[NT][l][KB]);

                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.ToxicModule.IC[NT][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.ToxicModule.IC[NT][l][k]);

                                line_read = sr.ReadLine();  // Bottom layer toxic tau
                                line_read = sr.ReadLine();  // Bottom layer toxic tau
                            }
                        }
                        // if ISRESTO(7) = 1
                        if (Nmk[6] > 0)
                        {
                            // Each of the totalSed classes takes four lines per cell: KB bed
                            // masses into MassIC, KC water values into IC, and two skipped lines.
                            for (int NS = 0; NS < totalSed; NS++)
                            {
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int KB = 0; KB < model.KB; KB++)
                                    model.SedimentModule.MassIC[NS][l][KB] = Utilities.ParseFltSafe(arrDataLine[KB], model.SedimentModule.MassIC[NS][l][KB]);

                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.SedimentModule.IC[NS][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.SedimentModule.IC[NS][l][k]);

                                line_read = sr.ReadLine();  // Bottom layer sediment tau
                                line_read = sr.ReadLine();  // Bottom layer sediment tau
                            }

                            // With IsPropWashOn set and positive fast_multiplier and
                            // fraction_fast, the first cell's record carries one extra line whose
                            // second field replaces sedCnt. Every cell then skips two lines for
                            // each class from totalSed up to sedCnt; totalSed 3 and a field of 5
                            // skip four lines per cell.
                            if(model.IsPropWashOn && model.PropWash.parms.fast_multiplier > 0 && model.PropWash.parms.fraction_fast > 0)
                            { 
                                if (l == 0)
                                {
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                    sedCnt = Utilities.ParseInt(arrDataLine[1], sedCnt);
                                }
                                for (int NS = totalSed; NS < sedCnt; NS++)
                                {
                                    line_read = sr.ReadLine();
                                    arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");

                                    line_read = sr.ReadLine();  // Bottom layer sediment tau
                                }
                            }
                        }
                        // if ISRESTO(8) = 1
                        if (Nmk[7] > 0)
                        {
                            // These classes are stored after the first NSED slots, at index NSED +
                            // NS, in both MassIC and IC.
                            for (int NS = 0; NS < model.NSND; NS++)
                            {
                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int KB = 0; KB < model.KB; KB++)
                                    model.SedimentModule.MassIC[model.NSED + NS][l][KB] = Utilities.ParseFltSafe(arrDataLine[KB], model.SedimentModule.MassIC[model.NSED + NS][l][KB]);

                                line_read = sr.ReadLine();
                                arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                                for (int k = 0; k < model.Grid.KC; k++)
                                    model.SedimentModule.IC[model.NSED + NS][l][k] = Utilities.ParseFltSafe(arrDataLine[k], model.SedimentModule.IC[model.NSED + NS][l][k]);

                                line_read = sr.ReadLine();  // Bottom layer sediment tau
                                line_read = sr.ReadLine();  // Bottom layer sediment tau
                            }
                        }
                        // if ISRESTO(7) > 0 and ISRESTO(8) > 0
                        if (Nmk[6] > 0 || Nmk[7] > 0)
                        {
                            // When either sediment flag is set, a bed block follows: KB
                            // thicknesses, then two lines of which only the second is parsed as KB
                            // void ratios, then one skipped line.
                            line_read = sr.ReadLine();
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            for (int KB = 0; KB < model.KB; KB++)
                            { 
                                model.SedimentModule.ThicknessIC[l][KB] = Utilities.ParseFltSafe(arrDataLine[KB], model.SedimentModule.ThicknessIC[l][KB]);
                                // TopLayerIC ends as the one-based index of the highest layer with
                                // positive thickness, so thicknesses 0.1, 0, 0.3, 0 give 3; if no
                                // layer is positive it keeps its earlier value.
                                if(model.SedimentModule.ThicknessIC[l][KB] > 0)
                                    model.SedimentModule.TopLayerIC[l] = KB + 1;
                            }

                            line_read = sr.ReadLine();  // Num Layers
                            line_read = sr.ReadLine();  // Num Layers
                            arrDataLine = Regex.Split(line_read.Trim(), "[\\s,]+");
                            for (int KB = 0; KB < model.KB; KB++)
                                model.SedimentModule.VoidRatioIC[l][KB] = Utilities.ParseFltSafe(arrDataLine[KB], model.SedimentModule.VoidRatioIC[l][KB]);

                            line_read = sr.ReadLine();  // Bottom layer sediment thickness
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a line with too few fields or an early end of file,
                // stops the read; cells already read keep their loaded values.
                diag.Text = "Error when reading the file <" + fileName + ">. " + ex.Message;
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
        //TEMPB.INP
        public void ReadTempbRestart(Model model, string fileName, IODiagnostic diag)
        {
            if (model == null) return;
            // Skipped when temperature is off or when RSTVer is 720 or more, because
            // ReadMainRestart then reads bed temperature from its temperature line; RSTVer is
            // whatever the last ReadMainRestart call on this instance left.
            if (!model.IsTemperatureOn || RSTVer >= 720)     //no surface heat exchange without temp
                return;

            if (!File.Exists(fileName))
            {
                diag.Text = "Warning: The file <" + fileName + "> does not exist! Skipping.";
                return;
            }
            string lineRead = "";
            string[] arrDataLine;

            try
            {
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Reads one line per cell in grid order; a file with fewer than LC lines ends
                    // in an exception reported below, and cells already read keep their values.
                    for (int l = 0; l < model.Grid.LC; l++)
                    {
                        lineRead = sr.ReadLine();
                        arrDataLine = Regex.Split(lineRead.Trim(), "[\\s,]+");
                        // The first three fields of each line are skipped, and up to KBH bed
                        // values follow, limited by the fields present. A line of five fields with
                        // KBH = 4 fills layers 0 and 1 only; the rest keep their values.
                        for (int k = 0; k < model.KBH && k < (arrDataLine.Length - 3); k++)
                        {
                            model.AtmModule.TBed[k][l] = Utilities.ParseFltSafe(arrDataLine[3+k], model.AtmModule.TBed[k][l]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {   
                diag.Text = "Error when reading the file <" + fileName + ">. " + ex.Message;
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
        //TEMP3D.INP
        public void ReadTempRestart(Model model, string fileName, IODiagnostic diag)
        {
            if (model == null) return;
            // Gated the same way as ReadTempbRestart; here the values go into the KC water layers
            // of TempModule.IC[0].
            if (!model.IsTemperatureOn || RSTVer >= 720)     //no surface heat exchange without temp
                return;

            if (!File.Exists(fileName))
            {
                diag.Text = "Warning: The file <" + fileName + "> does not exist! Skipping.";
                return;
            }
            string lineRead = "";
            string[] arrDataLine;

            try
            {
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    for (int l = 0; l < model.Grid.LC; l++)
                    {
                        lineRead = sr.ReadLine();
                        arrDataLine = Regex.Split(lineRead.Trim(), "[\\s,]+");
                        // Fields from the fourth on are layer values; a line with fewer than KC +
                        // 3 fields leaves the higher layer indices unchanged.
                        for (int k = 0; k < model.Grid.KC && k < (arrDataLine.Length-3); k++)
                        {
                            model.TempModule.IC[0][l][k] = Utilities.ParseFltSafe(arrDataLine[3+k], model.TempModule.IC[0][l][k]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                diag.Text = "Error when reading the file <" + fileName + ">. " + ex.Message;
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        //SALTB.INP
        public void ReadSalilityRestart(Model model, string fileName, IODiagnostic diag)
        {
            if (model == null) return;
            // Unlike the temperature readers it does not check RSTVer, so if called after
            // ReadMainRestart it overwrites that method's salinity for every layer the file
            // supplies.
            if (!model.IsSalinityOn)
                return;

            if (!File.Exists(fileName))
            {
                diag.Text = "Warning: The file <" + fileName + "> does not exist! Skipping.";
                return;
            }
            string lineRead = "";
            string[] arrDataLine;

            try
            {
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    for (int l = 0; l < model.Grid.LC; l++)
                    {
                        lineRead = sr.ReadLine();
                        arrDataLine = Regex.Split(lineRead.Trim(), "[\\s,]+");
                        // Same layout as the temperature files: three leading fields are skipped,
                        // then up to KC layer values go into SaltModule.IC[0].
                        for (int k = 0; k < model.Grid.KC && k < (arrDataLine.Length - 3); k++)
                        {
                            model.SaltModule.IC[0][l][k] = Utilities.ParseFltSafe(arrDataLine[3 + k], model.SaltModule.IC[0][l][k]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                diag.Text = "Error when reading the file <" + fileName + ">. " + ex.Message;
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }



    }
}
