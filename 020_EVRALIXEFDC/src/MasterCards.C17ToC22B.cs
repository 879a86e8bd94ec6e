/*
 * Builds the fixed comment-and-title header text for input cards C17 through C22B. Each method
 * writes the class's strSeparator line, then descriptive lines that start with "*", then one title
 * line that names the card's columns, and returns the whole text through an out parameter. The
 * text depends on the model only through NPFORT, IsEFDC_GVC and IsEFDC_EVRALIX, and on the
 * requested input format. For the four open-boundary cards C18 to C21, a small dispatcher picks
 * between two layout methods by format. Every method builds its own StringWriter and reads no
 * shared mutable state, so the methods can be called in any order and any number of times.
 */
using System.IO;
using Enums = EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
	public partial class MasterCards
	{
		/// <summary>
		/// Builds the C17 header for the harmonic forcing table. The descriptive lines never
		/// change, and only the last title line depends on the model. For example, NPFORT = 0 gives
		/// the four-column title NPFOR, SYMBOL, AMPLITUDE, PHASE, while NPFORT = 2 gives the same
		/// title plus a trailing PFX column.
		/// </summary>
		public static void CardHeader_C17(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			// A fresh writer per call means the header holds only this card's lines. Each
			// WriteLine appends Environment.NewLine, so the returned text ends with a line break
			// after the title line, and callers can append data rows directly.
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C17 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE BOUNDARY COND. FORCINGS");
			sw.WriteLine("*");
			sw.WriteLine("*  NPFOR:     FORCING NUMBER");
			sw.WriteLine("*  SYMBOL:    FORCING SYMBOL (FOR REFERENCE HERE ONLY)");
			sw.WriteLine("*  AMPLITUDE:  AMPLITUDE IN M (PRESSURE DIVIDED BY RHO*G), NPFORT=0");
			sw.WriteLine("*               COSINE AMPLITUDE IN M, NPFORT.GE.1");
			sw.WriteLine("*  PHASE:      FORCING PHASE RELATIVE TO TBEGIN IN SECONDS, NPFORT=0");
			sw.WriteLine("*               SINE AMPLITUDE IN M, NPFORT.GE.1");
			sw.WriteLine("*  NOTE:  FOR NPFORT=0 SINGLE AMPLITUDE AND PHASE ARE READ, FOR NPFORT=1");
			sw.WriteLine("*         CONST AND LINEAR COS AND SIN AMPS ARE READ FOR EACH FORCING, FOR");
			sw.WriteLine("*         NPFORT=2, CONST, LINEAR, QUAD COS AND SIN AMPS ARE READ FOR EACH");
			sw.WriteLine("*         FOR EACH FORCING");
			sw.WriteLine("*");
			// The test is strict equality with zero. Any other NPFORT value, whether 1, 2 or
			// something outside the range the description names, selects the longer title with
			// PFX.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C17   NPFOR   SYMBOL  AMPLITUDE   PHASE");
			}
			else
			{
				sw.WriteLine("C17   NPFOR   SYMBOL  AMPLITUDE   PHASE     PFX");
			}

			// The out parameter is assigned once, after all lines are written, on the single exit
			// path. Anything written to the writer after this line would not appear in the header.
			header = sw.ToString();
		}

		/// <summary>
		/// Routes the C18 request by format. Only EEMS85 sends the call to
		/// CardHeader_C18_EEMS84Format. Every other value, including the default EEMS10, gets the
		/// EEMS10 layout, so a caller that omits the format gets the longer layout with ISPRS and
		/// GRPID columns.
		/// </summary>
		public static void CardHeader_C18(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			if (fileFormat == Enums.InputFormat.EEMS85)
			{
				CardHeader_C18_EEMS84Format(model, out header);
			}
			else
			{
				CardHeader_C18_EEMS10Format(model, out header);
			}
		}

		/// <summary>
		/// EEMS10 layout for south open boundaries. The ISPBS codes 0 to 2 are always described.
		/// Codes 3 to 5 and the ISPRS residual-flow options are described only when the model is
		/// not a GVC variant. The title line depends on NPFORT alone.
		/// </summary>
		public static void CardHeader_C18_EEMS10Format(Model model, out string header)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C18 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON SOUTH OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBS:     I CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  JPBS:     J CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  ISPBS: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
			// When IsEFDC_GVC is true, the six description lines are skipped and only codes 0 to 2
			// remain. The title line chosen below does not consult this flag, so it lists the
			// ISPRS column in both cases.
			if (!model.IsEFDC_GVC)
			{
				sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
				sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*  ISPRS: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBS > 3 ONLY");
				sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBS > 3 ONLY");
				sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBS > 3 ONLY");
			}
			sw.WriteLine("*  NPFORS:   APPLY HARMONIC FORCING NUMBER NPFORS");
			sw.WriteLine("*  NPSERS:   APPLY TIME SERIES FORCING NUMBER NPSERS");
			sw.WriteLine("*  NPSERS1:  APPLY TIME SERIES FORCING NUMBER NPSERS1 FOR 2ND SERIES (NPFORT.GE.1)");
			sw.WriteLine("*  TPCOORDS: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
			sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
			sw.WriteLine("*");

			// NPFORT = 0 gives seven named columns (IPBS through NPSERS, then GRPID) followed by
			// the "! ID" marker. Any other value inserts NPSERS1 and TPCOORDS before GRPID, for
			// nine columns.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C18    IPBS    JPBS   ISPBS   ISPRS  NPFORS  NPSERS      GRPID ! ID");
			}
			else
			{
				sw.WriteLine("C18    IPBS    JPBS   ISPBS   ISPRS  NPFORS  NPSERS   NPSERS1   TPCOORDS      GRPID ! ID");
			}

			header = sw.ToString();
		}

		/// <summary>
		/// Shorter layout for south boundaries, used by the dispatcher when the format is EEMS85.
		/// It has no blank "*" line after the card name, describes only ISPBS codes 0 to 2, and
		/// never consults IsEFDC_GVC. Its title has no ISPRS or GRPID column and no "! ID" marker.
		/// </summary>
		public static void CardHeader_C18_EEMS84Format(Model model, out string header)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C18 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON SOUTH OPEN BOUNDARIES");
			sw.WriteLine("*  IPBS:     I CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  JPBS:     J CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  ISPBS: 0  FOR ELEVATION SPECIFIED");
			sw.WriteLine("*         1  FOR RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         2  FOR RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
			sw.WriteLine("*  NPFORS:   APPLY HARMONIC FORCING NUMBER NPFORS");
			sw.WriteLine("*  NPSERS:   APPLY TIME SERIES FORCING NUMBER NPSERS");
			sw.WriteLine("*  NPSERS1:  APPLY TIME SERIES FORCING NUMBER NPSERS1 FOR 2ND SERIES (NPFORT.GE.1)");
			sw.WriteLine("*  TPCOORDS: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
			sw.WriteLine("*");
			// The NPFORT test matches the EEMS10 layout. Zero gives five columns ending at NPSERS,
			// and any other value adds NPSERS1 and TPCOORDS for seven.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C18    IPBS    JPBS   ISPBS  NPFORS  NPSERS");
			}
			else
			{
				sw.WriteLine("C18    IPBS    JPBS   ISPBS  NPFORS  NPSERS   NPSERS1   TPCOORDS");
			}

			header = sw.ToString();
		}
		/// <summary>
		/// Same dispatch rule as C18, applied to the west boundary card. Only EEMS85 selects
		/// CardHeader_C19_EEMS84Format, and every other format value selects the EEMS10 layout.
		/// </summary>
		public static void CardHeader_C19(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			if (fileFormat == Enums.InputFormat.EEMS85)
			{
				CardHeader_C19_EEMS84Format(model, out header);
			}
			else
			{
				CardHeader_C19_EEMS10Format(model, out header);
			}
		}

		/// <summary>
		/// Mirrors the C18 EEMS10 layout with W-suffixed field names for west boundaries. The extra
		/// ISPBW codes and ISPRW options are gated on IsEFDC_GVC in the same way, and the title
		/// depends only on NPFORT.
		/// </summary>
		public static void CardHeader_C19_EEMS10Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C19 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON WEST OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBW:     I CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  JPBW:     J CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  ISPBW: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
			if (!model.IsEFDC_GVC)
			{
				sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
				sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*  ISPRW: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBW > 3 ONLY");
				sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBW > 3 ONLY");
				sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBW > 3 ONLY");
			}
			sw.WriteLine("*  NPFORW:   APPLY HARMONIC FORCING NUMBER NPFORW");
			sw.WriteLine("*  NPSERW:   APPLY TIME SERIES FORCING NUMBER NPSERW");
			sw.WriteLine("*  NPSERW1:  APPLY TIME SERIES FORCING NUMBER NPSERW1 FOR 2ND SERIES (NPFORT.GE.1)");
			sw.WriteLine("*  TPCOORDW: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
			sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
			sw.WriteLine("*");

			// Nine columns when NPFORT is nonzero and seven when it is zero. Both variants end
			// with GRPID and the "! ID" marker.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C19    IPBW    JPBW   ISPBW   ISPRW  NPFORW  NPSERW      GRPID ! ID");
			}
			else
			{
				sw.WriteLine("C19    IPBW    JPBW   ISPBW   ISPRW  NPFORW  NPSERW  NPSERW1 TPCOORDW      GRPID ! ID");
			}

			header = sw.ToString();
		}

		/// <summary>
		/// Compact west-boundary layout. Instead of repeating the meanings, it points the reader to
		/// card 18 and lists only the field names, so any change to the C18 EEMS84 description
		/// applies to this card as well.
		/// </summary>
		public static void CardHeader_C19_EEMS84Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C19 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON WEST OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBW: SEE CARD 18");
			sw.WriteLine("*  JPBW:");
			sw.WriteLine("*  ISPBW:");
			sw.WriteLine("*  NPFORW:");
			sw.WriteLine("*  NPSERW:");
			sw.WriteLine("*  TPCOORDW:");
			sw.WriteLine("*");

			// Five columns for NPFORT = 0, and seven with NPSERW1 and TPCOORDW for any other
			// value. There is no ISPRW or GRPID column, matching the C18 EEMS84 title.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C19    IPBW    JPBW   ISPBW  NPFORW  NPSERW");
			}
			else
			{
				sw.WriteLine("C19    IPBW    JPBW   ISPBW  NPFORW  NPSERW  NPSERW1 TPCOORDW");
			}

			header = sw.ToString();
		}
		/// <summary>
		/// Dispatcher for the east boundary card, using the same rule: EEMS85 selects
		/// CardHeader_C20_EEMS84Format, and all other formats select the EEMS10 layout.
		/// </summary>
		public static void CardHeader_C20(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			if (fileFormat == Enums.InputFormat.EEMS85)
			{
				CardHeader_C20_EEMS84Format(model, out header);
			}
			else
			{
				CardHeader_C20_EEMS10Format(model, out header);
			}
		}

		/// <summary>
		/// East-boundary counterpart of the C18 EEMS10 layout, with E-suffixed field names. Codes 3
		/// to 5 and the ISPRE options appear only for non-GVC models.
		/// </summary>
		public static void CardHeader_C20_EEMS10Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C20 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON EAST OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBE:     I CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  JPBE:     J CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  ISPBE: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
			if (!model.IsEFDC_GVC)
			{
				sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
				sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*  ISPRE: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBE > 3 ONLY");
				sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBE > 3 ONLY");
				sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBE > 3 ONLY");
			}
			sw.WriteLine("*  NPFORE:   APPLY HARMONIC FORCING NUMBER NPFORE");
			sw.WriteLine("*  NPSERE:   APPLY TIME SERIES FORCING NUMBER NPSERE");
			sw.WriteLine("*  NPSERE1:  APPLY TIME SERIES FORCING NUMBER NPSERE1 FOR 2ND SERIES (NPFORT.GE.1)");
			sw.WriteLine("*  TPCOORDE: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
			sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
			sw.WriteLine("*");

			// Column choice follows NPFORT exactly as for the other boundary cards: seven columns
			// at zero and nine otherwise, ending in GRPID and "! ID".
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C20    IPBE    JPBE   ISPBE   ISPRE  NPFORE  NPSERE      GRPID ! ID");
			}
			else
			{
				sw.WriteLine("C20    IPBE    JPBE   ISPBE   ISPRE  NPFORE  NPSERE  NPSERE1 TPCOORDE      GRPID ! ID");
			}

			header = sw.ToString();
		}

		/// <summary>
		/// Compact east-boundary layout that refers to card 18 for field meanings and lists only
		/// the names. The title changes with NPFORT, and no flag is read.
		/// </summary>
		public static void CardHeader_C20_EEMS84Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C20 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON EAST OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBE: SEE CARD 18");
			sw.WriteLine("*  JPBE:");
			sw.WriteLine("*  ISPBE:");
			sw.WriteLine("*  NPFORE:");
			sw.WriteLine("*  NPSERE:");
			sw.WriteLine("*  TPCOORDE:");
			sw.WriteLine("*");

			if (model.NPFORT == 0)
			{
				sw.WriteLine("C20    IPBE    JPBE   ISPBE  NPFORE  NPSERE");
			}
			else
			{
				sw.WriteLine("C20    IPBE    JPBE   ISPBE  NPFORE  NPSERE  NPSERE1 TPCOORDE");
			}

			header = sw.ToString();
		}
		/// <summary>
		/// Dispatcher for the north boundary card. EEMS85 selects CardHeader_C21_EEMS84Format, and
		/// any other format falls through to the EEMS10 layout.
		/// </summary>
		public static void CardHeader_C21(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			if (fileFormat == Enums.InputFormat.EEMS85)
			{
				CardHeader_C21_EEMS84Format(model, out header);
			}
			else
			{
				CardHeader_C21_EEMS10Format(model, out header);
			}
		}

		/// <summary>
		/// North-boundary EEMS10 layout with N-suffixed names. The IsEFDC_GVC gate and the NPFORT
		/// title switch behave as in the south, west and east versions.
		/// </summary>
		public static void CardHeader_C21_EEMS10Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C21 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON NORTH OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBN:     I CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  JPBN:     J CELL INDEX OF BOUNDARY CELL");
			sw.WriteLine("*  ISPBN: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
			sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
			if (!model.IsEFDC_GVC)
			{
				sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
				sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
				sw.WriteLine("*  ISPRN: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBN > 3 ONLY");
				sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBN > 3 ONLY");
				sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBN > 3 ONLY");
			}
			sw.WriteLine("*  NPFORN:   APPLY HARMONIC FORCING NUMBER NPFORN");
			sw.WriteLine("*  NPSERN:   APPLY TIME SERIES FORCING NUMBER NPSERN");
			sw.WriteLine("*  NPSERN1:  APPLY TIME SERIES FORCING NUMBER NPSERN1 FOR 2ND SERIES (NPFORT.GE.1)");
			sw.WriteLine("*  TPCOORDN: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
			sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
			sw.WriteLine("*");

			// Zero NPFORT gives the seven-column title. Otherwise NPSERN1 and TPCOORDN are added
			// before GRPID.
			if (model.NPFORT == 0)
			{
				sw.WriteLine("C21    IPBN    JPBN   ISPBN   ISPRN  NPFORN  NPSERN      GRPID ! ID");
			}
			else
			{
				sw.WriteLine("C21    IPBN    JPBN   ISPBN   ISPRN  NPFORN  NPSERN NPSERN1 TPCOORDN      GRPID ! ID");
			}

			header = sw.ToString();
		}

		/// <summary>
		/// Compact north-boundary layout that refers to card 18. It has a five-column or
		/// seven-column title depending only on NPFORT.
		/// </summary>
		public static void CardHeader_C21_EEMS84Format(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C21 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON NORTH OPEN BOUNDARIES");
			sw.WriteLine("*");
			sw.WriteLine("*  IPBN: SEE CARD 18");
			sw.WriteLine("*  JPBN:");
			sw.WriteLine("*  ISPBN:");
			sw.WriteLine("*  NPFORN:");
			sw.WriteLine("*  NPSERN:");
			sw.WriteLine("*  TPCOORDN:");
			sw.WriteLine("*");

			if (model.NPFORT == 0)
			{
				sw.WriteLine("C21    IPBN    JPBN   ISPBN  NPFORN  NPSERN");
			}
			else
			{
				sw.WriteLine("C21    IPBN    JPBN   ISPBN  NPFORN  NPSERN NPSERN1 TPCOORDN");
			}

			header = sw.ToString();
		}
		/// <summary>
		/// C21A header for data assimilation switches and counts. The text is fixed, and neither
		/// the model nor the format changes it, so the five-column title is always the same.
		/// </summary>
		public static void CardHeader_C21A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C21A WATER SURFACE ELEVATION AND VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*");
			sw.WriteLine("*      ISWSEDA:  1 FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
			sw.WriteLine("*      NLWSEDA:    NUMBER OF LOCATIONS FOR WATER SURFACE ELEVATION ASSIMILATION");
			sw.WriteLine("*      ISUVDA:   1 FOR BAROTROPIC VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*                2 FOR LAYERED VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*      NLUVDA:     NUMBER OF LOCATIONS FOR VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*      NUVSER:     NUMBER OF HORIZONTAL VELOCITY VECTOR TIME SERIES");
			sw.WriteLine("*");
			sw.WriteLine("C21A ISWSEDA  NLWSEDA  ISUVDA  NLUVDA  NUVSER");

			header = sw.ToString();
		}

		/// <summary>
		/// C21B header for water surface elevation assimilation points. The output is fixed, with a
		/// four-column title, and nothing in the model or format is read.
		/// </summary>
		public static void CardHeader_C21B(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C21B WATER SURFACE ELEVATION DATA ASSIMILATION  (NO DATA IS ISWESDA=0)");
			sw.WriteLine("*");
			sw.WriteLine("*      IWSEDA:     I CELL INDEX FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
			sw.WriteLine("*      JWSEDA:     J CELL INDEX FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
			sw.WriteLine("*      NWSESERA:     TIME SERIES ID FOR WATER SURFACE ELEVATION ASSIMILATION");
			sw.WriteLine("*      TSWSEA:       WEIGHTING FACTOR, 0. -1., 1. = FULL ASSIMILATION");
			sw.WriteLine("*");
			sw.WriteLine("C21B ICWSEDA   JCWSEDA  NWSESERA  TSWSEDA");

			header = sw.ToString();
		}

		/// <summary>
		/// C21C header for velocity assimilation points. The output is fixed, with a title of eight
		/// columns, ICUVDA through RRUVDA.
		/// </summary>
		public static void CardHeader_C21C(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C21C VELOCITY DATA ASSIMILATION  (NO DATA IF ISUVDA=0)");
			sw.WriteLine("*");
			sw.WriteLine("*      IUVDA:    I CELL INDEX FOR VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*      JUVDA:    J CELL INDEX FOR VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*      NUVSERA:    TIME SERIES ID FOR VELOCITY DATA ASSIMILATION");
			sw.WriteLine("*      TSUVDA:     WEIGHTING FACTOR, 0.- 1., 1. = FULL ASSIMILATION");
			sw.WriteLine("*      FSUVDA:     IMPLICITNESS FACTOR, 0 EXPLICIT, 1 IMPLICIT");
			sw.WriteLine("*      IWUVDA:     0 NO ZONAL, 1 INVERSE ZONE, 2 INVERSE SQUARE ZONE");
			sw.WriteLine("*      IRUVDA:     I,J ZONE RADIUS OF INFLUENCE");
			sw.WriteLine("*      RRUVDA:     DX,DY ZONE RADIUS OF INFLUENCE (NONE ZERO TO USE)");
			sw.WriteLine("*");
			sw.WriteLine("C21C ICUVDA  JCUVDA  NUVSERA  TSUVDA  FSUVDA  IWUVDA  IRUVDA  RRUVDA");

			header = sw.ToString();
		}

		/// <summary>
		/// C22 header for the sediment, toxic and time-series counts, with three possible outputs.
		/// An EVRALIX model in EEMS10 gets the NDYE description, an ISSBAL line marked deprecated,
		/// and a 12-column title. The same model in EEMS85 gets 11 columns without NDYE. A
		/// non-EVRALIX model gets the 11-column title in any format.
		/// </summary>
		public static void CardHeader_C22(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C22 SPECIFY NUM OF SEDIMENT AND TOXICS AND NUM OF CONCENTRATION TIME SERIES");
			sw.WriteLine("*");
			// NDYE is described only for the EVRALIX variant outside EEMS85. That matches the
			// single title-line branch below that includes an NDYE column. The two conditions must
			// change together, or the description and the columns will disagree.
			if (model.IsEFDC_EVRALIX && fileFormat != Enums.InputFormat.EEMS85)
			{
				sw.WriteLine("*  NDYE:   NUMBER OF DYE CLASSES (DEFAULT = 1)");
			}
			sw.WriteLine("*  NTOX:   NUMBER OF TOXIC CONTAMINANTS (DEFAULT = 1)");
			sw.WriteLine("*  NSED:   NUMBER OF COHESIVE SEDIMENT SIZE CLASSES (DEFAULT = 1)");
			sw.WriteLine("*  NSND:   NUMBER OF NON-COHESIVE SEDIMENT SIZE CLASSES (DEFAULT = 1)");
			sw.WriteLine("*  NCSER1: NUMBER OF SALINITY TIME SERIES");
			sw.WriteLine("*  NCSER2: NUMBER OF TEMPERATURE TIME SERIES");
			sw.WriteLine("*  NCSER3: NUMBER OF DYE CONCENTRATION TIME SERIES");
			sw.WriteLine("*  NCSER4: NUMBER OF SHELLFISH LARVAE CONCENTRATION TIME SERIES");
			sw.WriteLine("*  NCSER5: NUMBER OF TOXIC CONTAMINANT CONCENTRATION TIME SERIES");
			sw.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NTOX TOXICANTS");
			sw.WriteLine("*  NCSER6: NUMBER OF COHESIVE SEDIMENT CONCENTRATION TIME SERIES");
			sw.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NSED COHESIVE SEDIMENTS");
			sw.WriteLine("*  NCSER7: NUMBER OF NON-COHESIVE SEDIMENT CONCENTRATION TIME SERIES");
			sw.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NSND NON-COHESIVE SEDIMENTS");
			// EEMS85 is checked before the variant, so even a EVRALIX model writes the column set
			// without NDYE in that format. This agrees with the NDYE description being left out
			// above.
			if (fileFormat == Enums.InputFormat.EEMS85)
			{
				// In the EEMS85 branch, the blank "*" line comes before the ISSBAL description, so
				// the description sits directly above the title line.
				sw.WriteLine("*");
				sw.WriteLine("*  ISSBAL: SET TO 1 FOR SEDIMENT MASS BALANCE");
				sw.WriteLine("C22    NTOX    NSED    NSND  NCSER1  NCSER2  NCSER3  NCSER4  NCSER5  NCSER6  NCSER7  ISSBAL");
			}
			else if (model.IsEFDC_EVRALIX)
			{
				// In the EVRALIX branch, the order is reversed. ISSBAL is described as deprecated
				// first, then a blank "*" line, then the title that starts with NDYE.
				sw.WriteLine("*  ISSBAL: SEDIMENT MASS BALANCE  -  DEPRECATED");
				sw.WriteLine("*");
				sw.WriteLine("C22    NDYE    NTOX    NSED    NSND  NCSER1  NCSER2  NCSER3  NCSER4  NCSER5  NCSER6  NCSER7  ISSBAL");
			}
			else
			{
				// This branch is reached by any non-EVRALIX model outside EEMS85. Its text is
				// identical to the EEMS85 branch, so those two outputs match line for line.
				sw.WriteLine("*");
				sw.WriteLine("*  ISSBAL: SET TO 1 FOR SEDIMENT MASS BALANCE");
				sw.WriteLine("C22    NTOX    NSED    NSND  NCSER1  NCSER2  NCSER3  NCSER4  NCSER5  NCSER6  NCSER7  ISSBAL");
			}

			header = sw.ToString();
		}

		/// <summary>
		/// C22B header for the biological model settings. The text is fixed and depends on neither
		/// the model nor the format. Its title lists NZOOP before IZOOP, while the description
		/// lines give IZOOP first.
		/// </summary>
		public static void CardHeader_C22B(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();

			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C22B BIOLOGICAL MODEL SETTINGS");
			sw.WriteLine("*");
			sw.WriteLine("*  NSF:      NUMBER OF SHELLFISH SPECIES");
			sw.WriteLine("*  ISFFARM:  FLAG TO SIMULATE SHELLFISH FARM (1=ON, 0=OFF, DEFAULT = 0)");
			sw.WriteLine("*  NSFCELLS: NUMBER OF MODEL GRID CELLS FOR AQUA-FARMING");
			sw.WriteLine("*  NALG:     NUMBER OF ALGAE GROUPS");
			sw.WriteLine("*  IZOOP:    FLAG TO SIMULATE ZOOPLANKTON (1=ON, 0=OFF, DEFAULT = 0)");
			sw.WriteLine("*  NZOOP:    NUMBER OF ZOOPLANKTON GROUPS");
			sw.WriteLine("*");
			// The six title columns, in the order written here, are NSF, ISFFARM, NSFCELLS, NALG,
			// NZOOP, IZOOP.
			sw.WriteLine("C22B    NSF ISFFARM NSFCELLS   NALG   NZOOP    IZOOP");

			header = sw.ToString();
		}
	}
}
