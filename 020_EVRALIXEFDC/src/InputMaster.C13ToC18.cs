/*
 * Parses cards C13 through C18 of the model input text into a Model: turbulence constants, run
 * switches, wave and time-varying flags, cyclone settings, tidal constituents, boundary counts,
 * harmonic series and south open-boundary cells. Each reader takes the card header at
 * strLines[idx], advances idx by reference past the data lines it consumes, and splits each line
 * with InputUtilities.ParseDataLine, passing the current Model value as the fallback argument to
 * the Utilities parsers. Problems go to AddToErrorLog with the card, a 1-based row and a code (1
 * too few fields, 2 exception, 3 repeated boundary cell), and a clean read calls AddToCheckin. The
 * readers must run in card order because later ones size or gate their reads by earlier values:
 * MTIDE and ISWAVE from C14, model.Tides from C15, NPFOR, NPFORT, NPSER and NPBS from C16, and
 * model.HARSER from C17.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC
{
	public partial class InputMaster : IDisposable
	{
		/// <summary>
		/// Static, so it is shared by every caller and rewritten on every C13 read: true when the
		/// C13 header names neither VKC nor CTE4, false otherwise.
		/// </summary>
		public static bool isNew;

		#region C13...C18_methods

		/// <summary>
		/// Reads the turbulence-closure constants from the line after the header, then forces each
		/// one into a fixed range. On return idx points at the consumed data line, so the caller
		/// resumes after it. Fewer than 9 fields logs code 1, and any exception while parsing logs
		/// code 2.
		/// </summary>
		public static void ReadCard_C13(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			string strLine = strLines[idx];
			// strLines[idx] is the card header and is kept to detect the column layout; ++idx
			// moves to the data line.
			int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
			int errorType = 0;
			isNew = !strLine.Contains("VKC") && !strLine.Contains("CTE4");
			if (n >= 9)
			{
				try
				{
					// IndexOf > 0 rather than >= 0, so a header that starts with CTE5 is treated
					// as the shorter layout. The twelve-column layout reads fields 0 to 11 in
					// order.
					if (strLine.IndexOf("CTE5") > 0)
					{
						model.HydroModule.VKC = Utilities.ParseDblSafe(strArray[0], model.HydroModule.VKC, "");
						model.HydroModule.CTURB1 = Utilities.ParseDblSafe(strArray[1], model.HydroModule.CTURB1, "");
						model.HydroModule.CTURB2 = Utilities.ParseDblSafe(strArray[2], model.HydroModule.CTURB2, "");
						model.HydroModule.CTE1 = Utilities.ParseDblSafe(strArray[3], model.HydroModule.CTE1, "");
						model.HydroModule.CTE2 = Utilities.ParseDblSafe(strArray[4], model.HydroModule.CTE2, "");
						model.HydroModule.CTE3 = Utilities.ParseDblSafe(strArray[5], model.HydroModule.CTE3, "");
						model.HydroModule.CTE4 = Utilities.ParseDblSafe(strArray[6], model.HydroModule.CTE4, "");
						model.HydroModule.CTE5 = Utilities.ParseDblSafe(strArray[7], model.HydroModule.CTE5, "");
						model.HydroModule.RIQMAX = Utilities.ParseDblSafe(strArray[8], model.HydroModule.RIQMAX, "");
						model.HydroModule.QQMIN = Utilities.ParseDblSafe(strArray[9], model.HydroModule.QQMIN, "");
						model.HydroModule.QQLMIN = Utilities.ParseDblSafe(strArray[10], model.HydroModule.QQLMIN, "");
						model.HydroModule.DMLMIN = Utilities.ParseDblSafe(strArray[11], model.HydroModule.DMLMIN, "");
					}
					else
					{
						// Shorter layout: nine columns with no CTE4, CTE5 or RIQMAX.
						model.HydroModule.VKC = Utilities.ParseDblSafe(strArray[0], model.HydroModule.VKC, "");          //1
						model.HydroModule.CTURB1 = Utilities.ParseDblSafe(strArray[1], model.HydroModule.CTURB1, "");    //2
						model.HydroModule.CTURB2 = Utilities.ParseDblSafe(strArray[2], model.HydroModule.CTURB2, "");    //3
						model.HydroModule.CTE1 = Utilities.ParseDblSafe(strArray[3], model.HydroModule.CTE1, "");        //4
						model.HydroModule.CTE2 = Utilities.ParseDblSafe(strArray[4], model.HydroModule.CTE2, "");        //5
						model.HydroModule.CTE3 = Utilities.ParseDblSafe(strArray[5], model.HydroModule.CTE3, "");        //6
						model.HydroModule.QQMIN = Utilities.ParseDblSafe(strArray[6], model.HydroModule.QQMIN, "");      //7

						model.HydroModule.QQLMIN = Utilities.ParseDblSafe(strArray[7], model.HydroModule.QQLMIN, "");    //8
						model.HydroModule.DMLMIN = Utilities.ParseDblSafe(strArray[8], model.HydroModule.DMLMIN, "");    //9

						// After parsing, every value except CTURB1 and CTURB2 is replaced by a
						// fixed value, so only those two columns of the shorter layout survive.
						model.HydroModule.VKC = 0.4;
						model.HydroModule.CTE1 = 1.8;
						model.HydroModule.CTE2 = 1.0;
						model.HydroModule.CTE3 = 1.8;
						model.HydroModule.CTE4 = 1.33;
						model.HydroModule.CTE5 = 0.25;
						model.HydroModule.RIQMAX = 0.28;
						model.HydroModule.QQMIN = 0.00000001;
						model.HydroModule.QQLMIN = 0.000000000001;
						model.HydroModule.DMLMIN = 0.0001;
					}
					// When Grid.KC is 1, ICALTB and ISTOPT[0] are both zeroed; otherwise an ICALTB
					// of 0 is raised to 1 together with ISTOPT[0], and a nonzero ICALTB is left as
					// read.
					if (model.IsEFDC_GVC)
					{
						if(model.Grid.KC == 1)
						{
							model.ISTOPT[0] = 0;
							model.HydroModule.ICALTB = 0;
						}
						else if(model.HydroModule.ICALTB == 0)
						{
							model.HydroModule.ICALTB = 1;
							model.ISTOPT[0] = 1;
						}
					}
					else
					{
						if (model.Grid.KC == 1)
						{
							model.ISTOPT[0] = 0;
						}
						// Projects older than V20190611 always use ICALTB 1; newer ones keep a
						// value from 0 to 2 and reset anything else to 0, e.g. 5 becomes 0.
						if (model.ProjVersion < Versions.V20190611)
						{ model.HydroModule.ICALTB = 1; }
						else if (model.HydroModule.ICALTB < 0 || model.HydroModule.ICALTB > 2)
						{ model.HydroModule.ICALTB = 0; }
					}
					// Each constant outside its accepted range, bounds inclusive, is replaced by
					// its default. Example: VKC 0.1 becomes 0.4, VKC 0.41 is kept, CTURB1 25
					// becomes 16.6.
					model.HydroModule.VKC = (model.HydroModule.VKC < 0.2 || model.HydroModule.VKC > 0.7) ? 0.4 : model.HydroModule.VKC;
					model.HydroModule.CTURB1 = (model.HydroModule.CTURB1 < 10 || model.HydroModule.CTURB1 > 20) ? 16.6 : model.HydroModule.CTURB1;
					model.HydroModule.CTURB2 = (model.HydroModule.CTURB2 < 1 || model.HydroModule.CTURB2 > 20) ? 10.1 : model.HydroModule.CTURB2;
					model.HydroModule.CTE1 = (model.HydroModule.CTE1 < 0.01 || model.HydroModule.CTE1 > 10.0) ? 1.8 : model.HydroModule.CTE1;
					model.HydroModule.CTE2 = (model.HydroModule.CTE2 < 0.01 || model.HydroModule.CTE2 > 10.0) ? 1.0 : model.HydroModule.CTE2;
					model.HydroModule.CTE3 = (model.HydroModule.CTE3 < 0.01 || model.HydroModule.CTE3 > 10.0) ? 1.8 : model.HydroModule.CTE3;
					model.HydroModule.CTE4 = (model.HydroModule.CTE4 < 0.01 || model.HydroModule.CTE4 > 10.0) ? 1.33 : model.HydroModule.CTE4;
					model.HydroModule.CTE5 = (model.HydroModule.CTE5 < 0.01 || model.HydroModule.CTE5 > 1.0) ? 0.25 : model.HydroModule.CTE5;
					model.HydroModule.RIQMAX = (model.HydroModule.RIQMAX < 0.01 || model.HydroModule.RIQMAX > 10.0) ? 0.28 : model.HydroModule.RIQMAX;
					// QQMIN must lie between 1e-10 and Constants.EPSILON6, and DMLMIN between
					// EPSILON6 and 0.01; values outside fall back to 1e-8 and 1e-4.
					model.HydroModule.QQMIN = (model.HydroModule.QQMIN < 0.0000000001 || model.HydroModule.QQMIN > Constants.EPSILON6) ? 0.00000001 : model.HydroModule.QQMIN;
					model.HydroModule.QQLMIN = (model.HydroModule.QQLMIN < 0.00000000000001 || model.HydroModule.QQLMIN > 0.0000000001) ? 0.000000000001 : model.HydroModule.QQLMIN;
					model.HydroModule.DMLMIN = (model.HydroModule.DMLMIN < Constants.EPSILON6 || model.HydroModule.DMLMIN > 0.01) ? 0.0001 : model.HydroModule.DMLMIN;
					AddToCheckin(CardNo);
				}
				catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
			}
			else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads the run switches. Later cards depend on them: C14A and C14B read only when ISWAVE
		/// is at least 1, and C15 and C17 read one line or block per MTIDE. At least 9 fields are
		/// required.
		/// </summary>
		public static void ReadCard_C14(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			string strLine = strLines[idx];
			int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
			int errorType = 0;
			if (n >= 9)
			{
				try
				{
					model.MTIDE = Utilities.ParseInt(strArray[0], model.MTIDE, "");                          //1 -- for tides and currents
					model.NWSER = Utilities.ParseInt(strArray[1], model.NWSER, "");                          //2
					model.NASER = Utilities.ParseInt(strArray[2], model.NASER, "");                          //3
					model.ISGWIT = Utilities.ParseInt(strArray[3], model.ISGWIT, "");                        //4
					model.ISCHAN = Utilities.ParseInt(strArray[4], model.ISCHAN, "");                        //5
					model.ISWAVE = Utilities.ParseInt(strArray[5], model.ISWAVE, "");                        //6
					model.ITIDASM = Utilities.ParseInt(strArray[6], model.ITIDASM, "");                      //7
					model.ISPERC = Utilities.ParseInt(strArray[7], model.ISPERC, "");                        //8
					model.ISBODYF = Utilities.ParseInt(strArray[8], model.ISBODYF, "");                      //9 
					// The tenth column ISPNHYDS is read for EFDC_TT, for any GenEVRALIX above
					// None, or when the header names it; otherwise it is forced to 0.
					if (model.IsEFDC_TT || model.GenEVRALIX > GenEvralixTypes.None || strLine.Contains("ISPNHYDS"))    //10th
					{
						model.ISPNHYDS = Utilities.ParseInt(strArray[9], model.ISPNHYDS, "");
					}
					else
					{
						model.ISPNHYDS = 0;
					}

					// ISGWIT above 2 or any positive ISPERC forces ISGWIT to 3; e.g. ISGWIT 1 with
					// ISPERC 2 gives ISGWIT 3. Otherwise ISPERC is set to 0, which also clears
					// negative values.
					if (model.ISGWIT > 2 || model.ISPERC > 0)
					{
						model.ISGWIT = 3;
					}
					else
					{
						model.ISPERC = 0;
					}

					// With fewer than two atmospheric series (NASER 0 or 1), IATMP is set to 0.
					if (model.NASER < 2) { model.HydroModule.IATMP = 0; }
					// The propwash switch is an optional eleventh field; a line of 10 fields
					// leaves it 0.
					if (n > 10)
					{
						model.ISPROPWASH = Utilities.ParseInt(strArray[10], model.ISPROPWASH, "");
					}
					else model.ISPROPWASH = 0;
				}
				catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
			}
			else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads wave roughness and options only when ISWAVE is at least 1; otherwise no line is
		/// consumed, idx stays on the header, and the card is neither logged nor checked in. Fields
		/// after the first are optional and read in steps.
		/// </summary>
		public static void ReadCard_C14A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			int iSWRCT = 0;
			if (model.ISWAVE >= 1)
			{
				string[] strArray;
				string commentStr = "";
				string strLine = strLines[idx];
				int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
				int errorType = 0;
				if (n >= 1)
				{
					try
					{
						model.WaveModule.KS_Rough = Utilities.ParseDblSafe(strArray[0], model.WaveModule.KS_Rough, "");                          //1
						// Any nonzero second field turns on UseWaveCells; e.g. 2 gives true, 0
						// gives false.
						if (n >= 2)
						{
							iSWRCT = Utilities.ParseInt(strArray[1], iSWRCT, "");                        //2
							if (iSWRCT == 0)
							{
								model.UseWaveCells = false;
							}
							else
							{
								model.UseWaveCells = true;
							}

							// IFWAVE and SWANGRP are read only as a pair; a three-field line keeps
							// both at their current values.
							if (n >= 4)
							{
								model.WaveModule.IFWAVE = Utilities.ParseInt(strArray[2], model.WaveModule.IFWAVE, "");
								model.WaveModule.SWANGRP = Utilities.ParseInt(strArray[3], model.WaveModule.SWANGRP, "");

								if (n >= 5)
								{
									model.WaveModule.ISSTEAD = Utilities.ParseInt(strArray[4], model.WaveModule.ISSTEAD, "");
								}
							}
						}
					}
					catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
				}
				else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
				if (errorType == 0) { AddToCheckin(CardNo); }
			}
		}


		/// <summary>
		/// Reads wave settings only when ISWAVE is 1 or more and not 3, so ISWAVE 3 skips this card
		/// without consuming a line. Nine fields are required; ISDZBR is an optional tenth.
		/// </summary>
		public static void ReadCard_C14B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			if (model.ISWAVE >= 1 && model.ISWAVE != 3)
			{
				string[] strArray;
				string commentStr = "";
				string strLine = strLines[idx];
				int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
				int errorType = 0;
				if (n >= 9)
				{
					try
					{
						model.WaveModule.ISWRSR = Utilities.ParseInt(strArray[0], model.WaveModule.ISWRSR, "");                          //1
						model.WaveModule.ISWRSI = Utilities.ParseInt(strArray[1], model.WaveModule.ISWRSI, "");                          //2
						model.WaveModule.WVDISV = Utilities.ParseDblSafe(strArray[2], model.WaveModule.WVDISV, "");                      //3
						model.WaveModule.WVLSH = Utilities.ParseDblSafe(strArray[3], model.WaveModule.WVLSH, "");                        //4
						model.WaveModule.WVLSX = Utilities.ParseDblSafe(strArray[4], model.WaveModule.WVLSX, "");                        //5
						model.WaveModule.ISWVSD = Utilities.ParseInt(strArray[5], model.WaveModule.ISWVSD, "");                          //6
						model.WaveModule.WVLCAL = Utilities.ParseInt(strArray[6], model.WaveModule.WVLCAL, "");                          //7
						model.WaveModule.NTSWV = Utilities.ParseInt(strArray[7], model.WaveModule.NTSWV, "");                            //8
						model.WaveModule.ISWCBL = Utilities.ParseInt(strArray[8], model.WaveModule.ISWCBL, "");
						if (n > 9)
						{
							model.WaveModule.ISDZBR = Utilities.ParseInt(strArray[9], model.WaveModule.ISDZBR, "");
						}
						// Records whether the header names ISWRSR; set only after all fields
						// parse.
						model.WaveModule.bWaveNewF = strLine.Contains("ISWRSR");
					}
					catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }

				}
				else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
				if (errorType == 0) { AddToCheckin(CardNo); }
			}
		}

		/// <summary>
		/// Reads twelve integer flags in fixed column order, with an optional thirteenth for
		/// SedZLJ_ERateFlag; fewer than twelve fields logs code 1 and leaves every flag unchanged.
		/// </summary>
		public static void ReadCard_C14C(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			string strLine = strLines[idx];
			int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
			int errorType = 0;
			if (n >= 12)
			{
				try
				{
					model.TopoFlag = Utilities.ParseInt(strArray[0], model.TopoFlag, "");                          //1
					model.RoughnessFlag = Utilities.ParseInt(strArray[1], model.RoughnessFlag, "");                          //2
					model.VegetationFlag = Utilities.ParseInt(strArray[2], model.VegetationFlag, "");                    //3
					model.SeepageFlag = Utilities.ParseInt(strArray[3], model.SeepageFlag, "");                        //4
					model.WindFlag = Utilities.ParseInt(strArray[4], model.WindFlag, "");                        //5
					model.PressureFlag = Utilities.ParseInt(strArray[5], model.PressureFlag, "");                          //6
					model.RainfallFlag = Utilities.ParseInt(strArray[6], model.RainfallFlag, "");                          //7
					model.EvaporationFlag = Utilities.ParseInt(strArray[7], model.EvaporationFlag, "");                          //8
					model.WindShelterFlag = Utilities.ParseInt(strArray[8], model.WindShelterFlag, "");
					model.AtmShadingFlag = Utilities.ParseInt(strArray[9], model.AtmShadingFlag, "");
					model.SnowFlag = Utilities.ParseInt(strArray[10], model.SnowFlag, "");
					model.IceThicknessFlag = Utilities.ParseInt(strArray[11], model.IceThicknessFlag, "");
					if (n > 12)
					{
						model.SedZLJ_ERateFlag = Utilities.ParseInt(strArray[12], model.SedZLJ_ERateFlag, "");
					}
				}
				catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
			}
			else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads the cyclone model selector and its parameters. Cyclone is created only for a
		/// positive selector; an existing Cyclone is still updated when the selector is 0, while a
		/// model with no Cyclone and selector 0 ignores the rest of the line.
		/// </summary>
		public static void ReadCard_C14D(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			string strLine = strLines[idx]; ;
			int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
			int errorType = 0;
			if (n >= 1)
			{
				try
				{
					int cyc = Utilities.ParseInt(strArray[0], 0, "");
					if(cyc > 0 && model.Cyclone == null)
					{
						model.Cyclone = new EVRALIX.EFDC.CycloneModule(model);
					}
					if(model.Cyclone != null)
					{
						model.Cyclone.CycloneModel = cyc;
						// Called once CycloneModel holds the new selector and before any parameter
						// field is assigned.
						model.Cyclone.ActiveParameters();
						if (n > 1)
						{
							model.Cyclone.Rhoa = Utilities.ParseFltSafe(strArray[1], model.Cyclone.Rhoa, "");
							model.Cyclone.Pinf = Utilities.ParseFltSafe(strArray[2], model.Cyclone.Pinf, "");
							model.Cyclone.ThetaMax = Utilities.ParseFltSafe(strArray[3], model.Cyclone.ThetaMax, "");
							// Stored as a magnitude: -30 becomes 30.
							model.Cyclone.ThetaMax = Math.Abs(model.Cyclone.ThetaMax);
							if (n >= 7)
							{
								// Fields five to eight go to the model's drag coefficients when
								// IWDRAG is 4, otherwise to the cyclone's Km, Kf, Cswp and Nramps;
								// in both cases the eighth is optional.
								if (model.HydroModule.IWDRAG == 4)
								{
									model.WDRAG1 = Utilities.ParseDblSafe(strArray[4], model.WDRAG1, "");
									model.WDRAG2 = Utilities.ParseDblSafe(strArray[5], model.WDRAG2, "");
									model.CDRAG1 = Utilities.ParseDblSafe(strArray[6], model.CDRAG1, "");
									if (n > 7)
									{
										model.CDRAG2 = Utilities.ParseDblSafe(strArray[7], model.CDRAG2, "");
									}
								}
								else
								{
									model.Cyclone.Km = Utilities.ParseFltSafe(strArray[4], model.Cyclone.Km, "");     
									model.Cyclone.Kf = Utilities.ParseFltSafe(strArray[5], model.Cyclone.Kf, "");    
									model.Cyclone.Cswp = Utilities.ParseFltSafe(strArray[6], model.Cyclone.Cswp, "");      
									if (n > 7)
									{
										model.Cyclone.Nramps = Utilities.ParseFltSafe(strArray[7], model.Cyclone.Nramps, "");      
									}
								}
							}
						}
					}
				}
				catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
			}
			else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads one line per tidal constituent, MTIDE in all, appending a Harmonics with a 1-based
		/// ID to model.Tides. A bad line is logged with its 1-based row and skipped, so model.Tides
		/// can hold fewer than MTIDE entries. With MTIDE 0 no line is consumed and the card is
		/// checked in.
		/// </summary>
		public static void ReadCard_C15(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			int n;
			int errorType = 0;
			string strLine = strLines[idx];
			if (model.MTIDE > 0)
			{
				for (int l = 0; l < model.MTIDE; l++)
				{
					n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, false);
					if (n >= 2)
					{
						try
						{
							// The symbol is the first run of letters, digits and hyphens in the
							// first field, so quotes drop out: 'M2' gives M2.
							Match m = Regex.Match(strArray[0], @"[A-Za-z0-9\-]+");
							Harmonics h = new Harmonics(l + 1);
							h.SYMBOL = m.Value;   
							h.PERIOD = Utilities.ParseDblSafe(strArray[1], h.PERIOD, ""); 
							// A period under 2.0 is replaced by 3600.0, e.g. 0 becomes 3600.
							if(h.PERIOD < 2.0) { h.PERIOD = 3600.0; }
							model.Tides.Add(h);
						}
						catch { errorType++; AddToErrorLog(CardNo, l + 1, 2, diag); }
					}
					else { errorType++; AddToErrorLog(CardNo, l + 1, 1, diag); }
				}
			}
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads boundary-cell counts per side (NPBS, NPBW, NPBE, NPBN) and forcing counts, which
		/// size the reads of C17 and C18. At least 8 fields are required in both layouts.
		/// </summary>
		public static void ReadCard_C16(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			string strLine = strLines[idx];
			int n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
			int errorType = 0;
			if (n >= 8)
			{
				try
				{
					model.NPBS = Utilities.ParseInt(strArray[0], model.NPBS, "");                          //1
					model.NPBW = Utilities.ParseInt(strArray[1], model.NPBW, "");                          //2
					model.NPBE = Utilities.ParseInt(strArray[2], model.NPBE, "");                          //3
					model.NPBN = Utilities.ParseInt(strArray[3], model.NPBN, "");                          //4
					model.NPFOR = Utilities.ParseInt(strArray[4], model.NPFOR, "");                       //5
					// A header naming NPFORT past position 0 selects the layout with NPFORT as the
					// sixth field; otherwise NPSER and PDGINIT sit one column earlier and NPFORT
					// is 0.
					if(strLine.IndexOf("NPFORT") > 0)
					{
						model.NPFORT = Utilities.ParseInt(strArray[5], model.NPFORT, "");
						model.NPSER = Utilities.ParseInt(strArray[6], model.NPSER, "");
						model.PDGINIT = Utilities.ParseDblSafe(strArray[7], model.PDGINIT, "");
					}
					else
					{
						model.NPSER = Utilities.ParseInt(strArray[5], model.NPSER, "");
						model.PDGINIT = Utilities.ParseDblSafe(strArray[6], model.PDGINIT, "");
						model.NPFORT = 0;						
					}
					// Whatever was read, PDGINIT ends as 0.0.
					if(model.PDGINIT != 0) { model.PDGINIT = 0.0; }
				}
				catch { errorType++; AddToErrorLog(CardNo, 1, 2, diag); }
			}
			else { errorType++; AddToErrorLog(CardNo, 1, 1, diag); }
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads NPFOR harmonic series of MTIDE constituent blocks each and appends them to
		/// model.HARSER in order, so series k is HARSER[k-1]. A block is one line for AMP1/PHA1,
		/// one more for AMP2/PHA2 when NPFORT &gt; 0 and another for AMP3/PHA3 when NPFORT &gt; 1;
		/// e.g. MTIDE 2 and NPFORT 2 consume 6 lines per series. Short lines are not logged, they
		/// only block the check-in. Nothing is read when MTIDE is 0.
		/// </summary>
		public static void ReadCard_C17(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) 
		{
			string[] strArray;
			string commentStr = "";
			int nLenAdjust, i;
			int errorType = 0;
			string strLine = strLines[idx];
			if (model.MTIDE > 0)
			{
				for (int ns = 0; ns < model.NPFOR; ns++)
				{
					// The series is built from model.Tides and its constituents are indexed by the
					// same position i, so the lines must follow the C15 constituent order.
					HarmonicDataSeries hSeries = new HarmonicDataSeries(ns + 1, model.Tides);
					for (i = 0; i < model.MTIDE; i++)
					{
						nLenAdjust = model.Tides[i].ID;
						//symbol amplitude phase
						nLenAdjust = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, false);
						if (nLenAdjust >= 4)
						{
							// Field 0 is not used; the symbol is field 1 with apostrophes removed,
							// and each later line of the block overwrites it.
							hSeries.Tides[i].SYMBOL = strArray[1].ToString().Replace("'", string.Empty);
							hSeries.Tides[i].AMP1 = Utilities.ParseDblSafe(strArray[2], hSeries.Tides[i].AMP1, "");
							hSeries.Tides[i].PHA1 = Utilities.ParseDblSafe(strArray[3], hSeries.Tides[i].PHA1, "");
						}
						else { errorType++; }
						if (model.NPFORT > 0)
						{
							nLenAdjust = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, false);
							if (nLenAdjust >= 4)
							{
								hSeries.Tides[i].SYMBOL = strArray[1].ToString().Replace("'", string.Empty);
								hSeries.Tides[i].AMP2 = Utilities.ParseDblSafe(strArray[2], hSeries.Tides[i].AMP2, "");
								hSeries.Tides[i].PHA2 = Utilities.ParseDblSafe(strArray[3], hSeries.Tides[i].PHA2, "");
							}
							else { errorType++; }

							if (model.NPFORT > 1)
							{
								nLenAdjust = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, false);
								if (nLenAdjust >= 4)
								{
									hSeries.Tides[i].SYMBOL = strArray[1].ToString().Replace("'", string.Empty);
									hSeries.Tides[i].AMP3 = Utilities.ParseDblSafe(strArray[2], hSeries.Tides[i].AMP3, "");
									hSeries.Tides[i].PHA3 = Utilities.ParseDblSafe(strArray[3], hSeries.Tides[i].PHA3, "");
									// PFX comes only from an optional fifth field of the third
									// line, so it is set only when NPFORT > 1; ReadOpenBoundary
									// uses it for the phase.
									if (nLenAdjust >= 5)
									{
										hSeries.Tides[i].PFX = Utilities.ParseDblSafe(strArray[4], hSeries.Tides[i].PFX, "");
									}
								}
								else { errorType++; }
							}
						}
					}
					model.HARSER.Add(hSeries);
				}

			}
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads Length boundary-cell rows for one side, puts each cell in a BoundaryGroup keyed by
		/// the row's trailing comment, and precomputes its harmonic cosine and sine parts. Depends
		/// on NPFOR, NPSER and NPFORT from C16, model.Tides from C15 and model.HARSER from C17.
		/// </summary>
		public static void ReadOpenBoundary(ref Model model, ref int idx, List<string> strLines, int Length, BoundaryType Type, string CardNo, IODiagnostic diag)
		{
			string[] strArray;
			string commentStr = "";
			int n, m;
			int errorType = 0;
			string strLine = strLines[idx];
			// Limits the bad-series console message to one per call, whichever of the two checks
			// fires first.
			bool badSeriesReported = false;
			if (Length > 0)
			{
				for (int r = 0; r < Length; r++)
				{
					n = InputUtilities.ParseDataLine(strLines[++idx], out strArray, out commentStr, true);
					if (n >= 5)
					{
						try
						{
							BoundaryGroup group = null;
							BcLevelCell cell = null;
							bool cellCompleted = false;
							bool groupComplete = false;
							int ibbc = Utilities.ParseInt(strArray[0], 0, "");    //1, IBBC
							int jbbc = Utilities.ParseInt(strArray[1], 0, "");    //2, JBBC
							// First search: a group with the same name (the row's comment,
							// possibly empty, so unnamed rows of a side share one group) and the
							// same Type; a cell in it with the same IBBC/JBBC is reused and the
							// row is marked as repeated.
							foreach(var g in model.BcGroupLevel)
							{
								if(g.Name.Equals(commentStr) && g.Type == Type)
								{
									group = g;
									foreach(var b in g.Cells)
									{
										if(b.IBBC == ibbc && b.JBBC == jbbc)
										{
											cellCompleted = true;
											cell = b;
											groupComplete = true;
											break;
										}
									}
									if(groupComplete)
									{
										break;
									}
								}
							}
							cell = (cell == null) ? new BcLevelCell(model) : cell;
							cell.Type = Type;
							cell.Index = r;
							cell.SetCellIndices(model, Utilities.ParseInt(strArray[0], 0, ""), Utilities.ParseInt(strArray[1], 0, ""));     //1, 2, JBBC
							cell.ISPBC = Utilities.ParseInt(strArray[2], cell.ISPBC, "");       //3, ISPBC
							// Column layout depends on the header: without ISPR at position 1 or
							// later, NPFOR and NPSER are fields 3 and 4 (0-based); with it they
							// move to 4 and 5. m then walks the remaining columns.
							if (strLine.IndexOf("ISPR") < 1)
							{
								m = 3;
							}
							else
							{
								cell.ISPR = Utilities.ParseInt(strArray[3], cell.ISPR, "");       //4, ISPR
								m = 4;
							}
							cell.NPFOR = Utilities.ParseInt(strArray[m++], cell.NPFOR, "");                               //5(4) NPFOR: Specify 0 for constant boundary and positive integers for harmonic and/or time-variable boundary
							cell.NPSER[0] = Utilities.ParseInt(strArray[m++], cell.NPSER[0], "");                         //6(5) NPSER: Positive integers for time-variable boundary (time series number in C22)
							cell.TPCOORDS = 0.0f;
							// GVC and ParallelEFDC read a second NPSER and TPCOORDS only when
							// NPFORT is nonzero; other variants read TPCOORDS only if the header
							// names TPCOORD, and TryParse leaves 0 for an unparsable value.
							if (model.IsEFDC_GVC || model.GenEVRALIX == GenEvralixTypes.ParallelEFDC)	//EFDC_GVC specific open boundary card in C18
							{
								if (model.NPFORT != 0)
								{
									cell.NPSER[1] = Utilities.ParseInt(strArray[m++], cell.NPSER[1], "");                     //7(6) NPSER: Positive integers for time-variable boundary (time series number in C22)
									cell.TPCOORDS = Utilities.ParseFltSafe(strArray[m++], cell.TPCOORDS, "");                          //8(7) TPCOORDS: phase orientation of either: x axis in the I direction or local velocity direction for tidal phase
								}
							}
							else if (strLine.IndexOf("TPCOORD") > 0)
							{
								float.TryParse(strArray[m++], out cell.TPCOORDS);                         //phase orientation of either: x axis in the I direction or local velocity direction for tidal phase
							}
							else
							{
								cell.TPCOORDS = 0.0f;
							}

							// Series numbers above the model counts are reset to 0: with
							// model.NPFOR 2, a cell NPFOR of 3 becomes 0. NPSER[0] is checked only
							// when NPFOR passes.
							if (cell.NPFOR > model.NPFOR)
							{
								if (!badSeriesReported)
								{
									Console.WriteLine(String.Format(Constants.IgnoringBadSeries, Type.GetDescription()));
								}
								badSeriesReported = true;
								cell.NPFOR = 0;
							}
							else if (cell.NPSER[0] > model.NPSER)
							{
								if (!badSeriesReported)
								{
									Console.WriteLine(String.Format(Constants.IgnoringBadSeries, Type.GetDescription()));
								}
								badSeriesReported = true;
								cell.NPSER[0] = 0;
							}
							//--compute constant ansd tidal boundary cdata for constants and harmonics
							cell.PCB = new float[model.MTIDE];
							cell.PSB = new float[model.MTIDE];
							// A constant boundary (NPFOR 0) still reads series 0.
							int ns = (cell.NPFOR >= 1) ? cell.NPFOR - 1 : 0;
							if (model.HARSER.Count > 0)
							{
								for (int mm = 0; mm < model.MTIDE; mm++)
								{
									// The phase uses PFX, not PHA1: phs = 2π·PFX/PERIOD. Example:
									// PERIOD 44712 and PFX 11178 give π/2, so PCB ≈ 0 and PSB =
									// AMP1; PFX 0 gives PCB = AMP1 and PSB = 0. With HARSER empty
									// both arrays stay all zeros.
									double phs = 2.0 * Math.PI * model.HARSER[ns].Tides[mm].PFX / model.Tides[mm].PERIOD;
									double amp = model.HARSER[ns].Tides[mm].AMP1;
									cell.PCB[mm] = (float)(amp * Math.Cos(phs));
									cell.PSB[mm] = (float)(amp * Math.Sin(phs));
								}
							}
							// Second search, by name alone across all types, for a named row that
							// matched no group of its own type.
							if(!string.IsNullOrEmpty(commentStr) && group == null)
							{
								for (int g = 0; g < model.BcGroupLevel.Count; g++)
								{
									if(model.BcGroupLevel[g].Name == commentStr)
									{
										group = model.BcGroupLevel[g];
										break;
									}
								}
							}
							// A new group gets ID Count+1 and takes its series ids and open
							// boundary type from the cell that creates it.
							if (group == null)
							{
								int bcGroupId = model.BcGroupLevel.Count + 1;
								group = new BoundaryGroup(model, bcGroupId);
								group.Name = commentStr;
								model.BcGroupLevel.Add(group);
								group.Type = cell.Type;
								group.PrimaryId = cell.NPSER[0];
								group.SecondaryId = cell.NPFOR;
								group.OpenBcType = (OpenBCType)cell.ISPBC;
							}
							cell.Group = group;
							cell.GroupID = group.ID;
							group.Cells.Add(cell);
							// A reused cell has already been added to the group's list once more
							// at this point; the row is logged with code 3.
							if (cellCompleted == true)
							{
								errorType++;
								AddToErrorLog(CardNo, r + 1, 3, diag);
							}
						}
						catch { errorType++; AddToErrorLog(CardNo, r + 1, 2, diag); }
					}
					else { errorType++; AddToErrorLog(CardNo, r + 1, 1, diag); }
				}
			}
			if (errorType == 0) { AddToCheckin(CardNo); }
		}

		/// <summary>
		/// Reads the NPBS south-side rows, then sets NPBS to the sum of Cells.Count over every
		/// South group in BcGroupLevel, which includes groups present before this call and repeated
		/// cells.
		/// </summary>
		public static void ReadCard_C18(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) // Open boundaries
		{
			ReadOpenBoundary(ref model, ref idx, strLines, model.NPBS, BoundaryType.South, CardNo, diag);
			int bcNum = 0;
			foreach(var g in model.BcGroupLevel)
			{
				if(g.Type == BoundaryType.South)
				{
					bcNum += g.Cells.Count;
				}
			}
			model.NPBS = bcNum;
		}

		#endregion






	}
}
