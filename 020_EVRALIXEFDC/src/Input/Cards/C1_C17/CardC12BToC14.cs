namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
	using System.IO;
	using EVRALIX.Common;
	using EVRALIX.Data.InputDataModels.BoundaryConditions;

	/// <summary>
	/// C12b card Gotm Turbulence Closure
	/// </summary>
	public class CardC12B : EfdcCard
	{
		/// <summary>
		/// Returns the fixed id "C12B", which is also the first token of the column-name line that
		/// GetHeader writes.
		/// </summary>
		public override string CardId
		{
			get
			{
				return "C12B";
			}
		}

		/// <summary>
		/// Builds the comment block that goes above the C12B data line. It holds a separator, the
		/// title, "*" legend lines for each option value, and a closing column-name line. Its six
		/// names are in the same order that Read parses and Write emits the values.
		/// </summary>
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var sw = new StringWriter();
			sw.WriteLine(strSeparator);
			sw.WriteLine("C12B GOTM TURBULENCE CLOSURE");
			sw.WriteLine("*");
			sw.WriteLine("*      GOTM:   \tUSING GOTM TURBULENCE CLOSURES");
			sw.WriteLine("*                0 ORIGINAL EFDC+ TURBULENCE MODEL (MELLOR - YAMADA)");
			sw.WriteLine("*                1 MELLOR - YAMADA");
			sw.WriteLine("*                2 K - EPSILON");
			sw.WriteLine("*                3 K - OMEGA");
			sw.WriteLine("*                4 GENERIC");
			sw.WriteLine("*   IFRICTION:   BOTTOM ROUGHNESS HEIGHT AND BOTTOM FRICTION VELOCITY METHOD");
			sw.WriteLine("*                0 EFDC+ METHOD");
			sw.WriteLine("*                1 GOTM METHOD");
			sw.WriteLine("*   ICALNN:      BUOYANCY FREQUENCY SQUARED CALCULATION METHOD");
			sw.WriteLine("*                0 ORIGINAL GOTM METHOD");
			sw.WriteLine("*                1 HANS BURCHARD, 2002 (IMRPOVING THE STABILITY)");
			sw.WriteLine("*   ICALSS:      SHEAR FREQUENCY SQUARED CALCULATION METHOD");
			sw.WriteLine("*                0 ORIGINAL GOTM METHOD");
			sw.WriteLine("*                1 HANS BURCHARD, 2002 (IMRPOVING THE STABILITY)");
			sw.WriteLine("*   CHARNOCK:    CALCULATE SURFACE ROUGHNESS BASED ON CHARNOCK'S FORMULA");
			sw.WriteLine("*                0 CONSTANT SURFACE ROUGHNESS");
			sw.WriteLine("*                1 USING CHARNOCK'S FORMULA FROM GOTM");
			sw.WriteLine("*                2 USING CHARNOCK'S FORMULA FROM COARE 3.6");
			sw.WriteLine("*   CUSTOM:      0 DISABLE");
			sw.WriteLine("*                1 ENABLE");
			sw.WriteLine("*");
			sw.WriteLine("C12B     GOTM IFRICTION ICALNN ICALSS CHARNOCK  CUSTOM");
			return sw.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			var m = ctx.Model;

			var errorCount = 0;
			string sValue = "";
			var headerLine = ctx.Lines[ctx.Index];
			// On entry ctx.Index points at the header line. The pre-increment moves it to the data
			// line, so the header is captured first and the index is left on the data line when
			// Read returns.
			int nItems = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] items, out sValue);

			// With fewer than six tokens, an error is logged with code 1 and every closure field
			// stays as it was. With six or more, the tokens are taken by position and any extra
			// tokens are ignored.
			if (nItems >= 6)
			{
				try
				{
					// Each field hands its current value to Parse.ParseInt along with its token.
					// An exception from any of the six lands in the catch, which logs code 2
					// instead of the code 1 used for a short line.
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.Option = Parse.ParseInt(items[0], m.HydroModule.ControlData.Turbulence.Vertical.Closure.Option);
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction = Parse.ParseInt(items[1], m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction);
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq = Parse.ParseInt(items[2], m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq);
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq = Parse.ParseInt(items[3], m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq);
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness = Parse.ParseInt(items[4], m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness);
					m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.Custom = Parse.ParseInt(items[5], m.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.Custom);

					// The GOTM object is rebuilt from the closure option only after all six fields
					// are read. A throw earlier in the block skips this line, so the previous GOTM
					// instance stays while the fields parsed before the throw keep their new
					// values.
					m.HydroModule.GOTM = new GOTM(m.HydroModule.ControlData.Turbulence.Vertical.Closure.Option);
				}
				catch
				{
					errorCount++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
				}
			}
			else
			{
				errorCount++;
				InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
			}
			// Only a read with no error registers the card through AddToCheckin. Both error paths
			// increment errorCount and so skip it.
			if (errorCount == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		/// <summary>
		/// Writes the six values on one line, in header-column order. The first value gets the
		/// indent plus the format from MasterWrite.FormatInt(7), and each later value uses that
		/// format alone.
		/// </summary>
		public override void Write(CardWriteContext ctx)
		{
			var sw = ctx.Writer;
			var hydro = ctx.Model.HydroModule;
			int padding = 7;
			string pad = MasterWrite.FormatInt(padding);
			string padp = MasterWrite.FormatExpG(padding);

			sw.Write(MasterWrite.formatIndent + pad, hydro.ControlData.Turbulence.Vertical.Closure.Option);
			sw.Write(pad, hydro.ControlData.Turbulence.Vertical.Closure.GOTM.BottomFriction);
			sw.Write(pad, hydro.ControlData.Turbulence.Vertical.Closure.GOTM.BuoyancyFreq);
			sw.Write(pad, hydro.ControlData.Turbulence.Vertical.Closure.GOTM.ShearFreq);
			sw.Write(pad, hydro.ControlData.Turbulence.Vertical.Closure.GOTM.SurfaceRoughness);
			sw.Write(pad, hydro.ControlData.Turbulence.Vertical.Closure.GOTM.Custom);
			sw.WriteLine();
		}
	}

	/// <summary>
	/// Handles two layouts of the C13 constants line, a twelve-column form and a nine-column form.
	/// Both PreScan and Read tell them apart by looking for column names in the header line.
	/// </summary>
	public class CardC13 : EfdcCard
	{
		public override string CardId
		{
			get
			{
				return "C13";
			}
		}

		/// <summary>
		/// The closing column line starts with "C13" and holds VKC and CTE4 after position 0. A
		/// file written with this header is therefore seen by PreScan as the newer layout when it
		/// is read back.
		/// </summary>
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var sw = new StringWriter();
			sw.WriteLine(strSeparator);
			sw.WriteLine("C13 TURBULENCE CLOSURE PARAMETERS");
			sw.WriteLine("*");
			sw.WriteLine("*  VKC:    VON KARMAN CONSTANT");
			sw.WriteLine("*  CTURB1: TURBULENT CONSTANT (UNIVERSAL)");
			sw.WriteLine("*  CTURB2: TURBULENT CONSTANT (UNIVERSAL)");
			sw.WriteLine("*  CTE1:   TURBULENT CONSTANT (UNIVERSAL)");
			sw.WriteLine("*  CTE2:   TURBULENT CONSTANT (UNIVERSAL)");
			sw.WriteLine("*  CTE3:   TURBULENT CONSTANT (UNIVERSAL)");
			sw.WriteLine("*  CTE4:   TURBULENCE CONSTANT E4 (SOMETIMES CALL E3) WALL FUNCTION IN Q*Q*L EQUATION");
			sw.WriteLine("*  CTE5:   TURBULENCE CONSTANT E5 - 2ND OPEN CHANNEL WALL FUNCTION IN Q*Q*L EQUATION");
			sw.WriteLine("*  RIQMAX: MAXIMUM TURBULENT INTENSITY RICHARDSON NUMBER FOR STABLE CONDITIONS");
			sw.WriteLine("*  QQMIN:  MINIMUM TURBULENT INTENSITY SQUARED");
			sw.WriteLine("*  QQLMIN: MINIMUM TURBULENT INTENSITY SQUARED * LENGTH-SCALE");
			sw.WriteLine("*  DMLMIN: MINIMUM DIMENSIONLESS LENGTH SCALE");
			sw.WriteLine("*");
			sw.WriteLine("C13     VKC  CTURB1  CTURB2    CTE1    CTE2    CTE3    CTE4    CTE5  RIQMAX   QQMIN  QQLMIN  DMLMIN");
			return sw.ToString();
		}

		/// <summary>
		/// The test is IndexOf &gt; 0 rather than &gt;= 0 because the header line begins with the
		/// card id, so a column name never sits at position 0. Finding both VKC and CTE4 marks the
		/// newer layout and sets GenEVRALIX to 3, which CardC14.Read later tests before reading
		/// ISPNHYDS.
		/// </summary>
		public override void PreScan(string headerLine, PreScanContext ctx)
		{
			if (headerLine.IndexOf("VKC") > 0 && headerLine.IndexOf("CTE4") > 0)
			{
				ctx.IsNewEFDC_EVRALIX = true;
				ctx.Model.GenEVRALIX = 3;
			}
		}

		public override void Read(CardReadContext ctx)
		{
			var m = ctx.Model;

			var errorCount = 0;
			string sValue = "";
			var headerLine = ctx.Lines[ctx.Index];
			int nItems = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] items, out sValue);
			// CardHelpers.isNew is set true only when the header names neither VKC nor CTE4. It is
			// assigned before the token count is checked, so it is updated even when the data line
			// is too short.
			CardHelpers.isNew = (!headerLine.Contains("VKC") && !headerLine.Contains("CTE4"));

			// Nine tokens are enough to pass this check, which matches the nine-column layout.
			if (nItems >= 9)
			{
				try
				{
					var tc = m.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.Constants;
					// The header, not the token count, picks the layout. A CTE5 column found after
					// position 0 selects the twelve-column order, VKC through DMLMIN. Otherwise
					// the nine-column order without CTE4, CTE5 and RIQMAX is used.
					if (headerLine.IndexOf("CTE5") > 0)
					{
						tc.VKC = Parse.ParseDblSafe(items[0], tc.VKC);        //VON KARMAN CONSTANT
						tc.CTURB1 = Parse.ParseDblSafe(items[1], tc.CTURB1);   //TURBULENT CONSTANT (UNIVERSAL)
						tc.CTURB2 = Parse.ParseDblSafe(items[2], tc.CTURB2);   //TURBULENT CONSTANT (UNIVERSAL)
						tc.CTE1 = Parse.ParseDblSafe(items[3], tc.CTE1);     //TURBULENT CONSTANT (UNIVERSAL) - SHEAR (ERROR IF SET TO ZERO OR LESS IN MYSED)
						tc.CTE2 = Parse.ParseDblSafe(items[4], tc.CTE2);     //TURBULENT CONSTANT (UNIVERSAL) - DISSIPATION (ERROR IF SET TO ZERO OR LESS IN MYSED)
						tc.CTE3 = Parse.ParseDblSafe(items[5], tc.CTE3);     //TURBULENT CONSTANT (UNIVERSAL) - BUOYANCY
						tc.CTE4 = Parse.ParseDblSafe(items[6], tc.CTE4);     //TURBULENT CONSTANT (UNIVERSAL)
						tc.CTE5 = Parse.ParseDblSafe(items[7], tc.CTE5);     //TURBULENT CONSTANT (UNIVERSAL)
						tc.RIQMAX = Parse.ParseDblSafe(items[8], tc.RIQMAX);   //Ri max
						tc.QQMIN = Parse.ParseDblSafe(items[9], tc.QQMIN);    //qq min
						tc.QQLMIN = Parse.ParseDblSafe(items[10], tc.QQLMIN);  //qq * l^2 min
						tc.DMLMIN = Parse.ParseDblSafe(items[11], tc.DMLMIN);  //l min
					}
					else
					{
						tc.VKC = Parse.ParseDblSafe(items[0], tc.VKC);        //VON KARMAN CONSTANT
						tc.CTURB1 = Parse.ParseDblSafe(items[1], tc.CTURB1);   //TURBULENT CONSTANT (UNIVERSAL)
						tc.CTURB2 = Parse.ParseDblSafe(items[2], tc.CTURB2);   //TURBULENT CONSTANT (UNIVERSAL)
						tc.CTE1 = Parse.ParseDblSafe(items[3], tc.CTE1);     //TURBULENT CONSTANT (UNIVERSAL) - SHEAR (ERROR IF SET TO ZERO OR LESS IN MYSED)
						tc.CTE2 = Parse.ParseDblSafe(items[4], tc.CTE2);     //TURBULENT CONSTANT (UNIVERSAL) - DISSIPATION (ERROR IF SET TO ZERO OR LESS IN MYSED)
						tc.CTE3 = Parse.ParseDblSafe(items[5], tc.CTE3);     //TURBULENT CONSTANT (UNIVERSAL) - BUOYANCY
						tc.QQMIN = Parse.ParseDblSafe(items[6], tc.QQMIN);    //qq min
						tc.QQLMIN = Parse.ParseDblSafe(items[7], tc.QQLMIN);  //qq * l^2 min
						tc.DMLMIN = Parse.ParseDblSafe(items[8], tc.DMLMIN);  //l min (form EFDC.ECE version 9.9.8)
						// From here on, every constant except CTURB1 and CTURB2 is reset to a
						// fixed value, replacing what the tokens above set. For example, a VKC of
						// 0.41 in the file ends up as 0.4.
						tc.VKC = 0.4;
						tc.CTE1 = 1.8;
						tc.CTE2 = 1.0;
						tc.CTE3 = 1.8;
						tc.CTE4 = 1.33;
						tc.CTE5 = 0.25;
						tc.RIQMAX = 0.28;
						tc.QQMIN = 1E-8;
						tc.QQLMIN = 1E-12;
						tc.DMLMIN = 0.0001;
					}

					// The bottom drag option is adjusted by model type and grid, apart from the
					// constants just read. For GVC models, a single-layer grid (KC == 1) is forced
					// to xyLog. A multi-layer grid has xyLog changed to xyz and keeps any other
					// option.
					if (m.IsEFDC_GVC)
					{
						if (m.Grid.KC == 1)
						{
							m.HydroModule.ControlData.BottomDrag.Option = (int)Constants.Enums.BottomDragOption.xyLog;                           //xyLog, as of 2/26/2019
						}
						else
						{
							if (m.HydroModule.ControlData.BottomDrag.Option == (int)Constants.Enums.BottomDragOption.xyLog) { m.HydroModule.ControlData.BottomDrag.Option = (int)Constants.Enums.BottomDragOption.xyz; }  //upgrade from previous methods
						}
					}
					else
					{
						// For other models, projects older than V20190611 are forced to xyz
						// whatever was stored. Newer projects keep any option from xyLog to
						// xyLogadhoc inclusive and fall back to xyLog outside that span. This test
						// relies on the integer order of the enum values.
						if (m.ProjVersion < Versions.V20190611)                                     //Bottom drag option
                        {
							m.HydroModule.ControlData.BottomDrag.Option = (int)Constants.Enums.BottomDragOption.xyz;  //Old files
						}
                        else               //New files
                        {
							if ((m.HydroModule.ControlData.BottomDrag.Option < (int)Constants.Enums.BottomDragOption.xyLog) || (m.HydroModule.ControlData.BottomDrag.Option > (int)Constants.Enums.BottomDragOption.xyLogadhoc))
								m.HydroModule.ControlData.BottomDrag.Option = (int)Constants.Enums.BottomDragOption.xyLog;
						}
					}

					// In both layouts, each constant outside its accepted range is replaced by its
					// default. For example, a VKC of 0.1 is below 0.2 and becomes 0.4, while 0.41
					// is kept. The tests are strict, so a value of exactly 0.7 is also kept.
					tc.VKC = (tc.VKC < 0.2 || tc.VKC > 0.7) ? 0.4 : tc.VKC;						//VON KARMAN CONSTANT
					tc.CTURB1 = (tc.CTURB1 < 10.0 || tc.CTURB1 > 20.0) ? 16.6 : tc.CTURB1;		//TURBULENT CONSTANT (UNIVERSAL)
					tc.CTURB2 = (tc.CTURB2 < 1.0 || tc.CTURB2 > 20.0) ? 10.10 : tc.CTURB2;		//TURBULENT CONSTANT (UNIVERSAL)
					tc.CTE1 = (tc.CTE1 < 0.01 || tc.CTE1 > 10.0) ? 1.8 : tc.CTE1;				//TURBULENT CONSTANT (UNIVERSAL) - SHEAR (ERROR IF SET TO ZERO OR LESS IN MYSED)
					tc.CTE2 = (tc.CTE2 < 0.01 || tc.CTE2 > 10.0) ? 1.0 : tc.CTE2;				//TURBULENT CONSTANT (UNIVERSAL) - DISSIPATION (ERROR IF SET TO ZERO OR LESS IN MYSED)
					tc.CTE3 = (tc.CTE3 < 0.01 || tc.CTE3 > 10.0) ? 1.8 : tc.CTE3;				//TURBULENT CONSTANT (UNIVERSAL) - BUOYANCY
					tc.CTE4 = (tc.CTE4 < 0.01 || tc.CTE4 > 10.0) ? 1.33 : tc.CTE4;				//TURBULENT CONSTANT (UNIVERSAL)
					tc.CTE5 = (tc.CTE5 < 0.01 || tc.CTE5 > 1.0) ? 0.25 : tc.CTE5;				//TURBULENT CONSTANT (UNIVERSAL)
					tc.RIQMAX = (tc.RIQMAX < 0.01 || tc.RIQMAX > 10.0) ? 0.28 : tc.RIQMAX;		//Ri max
					// Constants.EPSILON6 is the upper bound for QQMIN and the lower bound for
					// DMLMIN. For example, a QQMIN of 1E-11 is below 1E-10 and is reset to 1E-8.
					tc.QQMIN = (tc.QQMIN < 1.0E-10 || tc.QQMIN > Constants.EPSILON6) ? 1E-8 : tc.QQMIN;	//qq min
					tc.QQLMIN = (tc.QQLMIN < 1.0E-14 || tc.QQLMIN > 1.0E-10) ? 1E-12 : tc.QQLMIN;	//qq * l^2 min
					tc.DMLMIN = (tc.DMLMIN < Constants.EPSILON6 || tc.DMLMIN > 0.01) ? 0.0001 : tc.DMLMIN;	//l min (form EFDC.ECE version 9.9.8)

					InputMaster.AddToCheckin(ctx.CardId);
				}
				catch
				{
					errorCount++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
				}
			}
			else
			{
				errorCount++;
				InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
			}

			if (errorCount == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		/// <summary>
		/// Writes all twelve constants in the twelve-column order, using the format from
		/// MasterWrite.FormatExpG(7). Together with the header's CTE5 column, this means the line
		/// is read back through the twelve-column branch of Read.
		/// </summary>
		public override void Write(CardWriteContext ctx)
		{
			var sw = ctx.Writer;
			var m = ctx.Model;
			int padding = 7;
			string padp = MasterWrite.FormatExpG(padding);

			var tc = m.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada.Constants;

			sw.Write(MasterWrite.formatIndent + padp, tc.VKC);  //VON KARMAN CONSTANT
			sw.Write(padp, tc.CTURB1);  //TURBULENT CONSTANT (UNIVERSAL)
			sw.Write(padp, tc.CTURB2);  //TURBULENT CONSTANT (UNIVERSAL)
			sw.Write(padp, tc.CTE1);    //TURBULENT CONSTANT (UNIVERSAL) - SHEAR (ERROR IF SET TO ZERO OR LESS IN MYSED)
			sw.Write(padp, tc.CTE2);    //TURBULENT CONSTANT (UNIVERSAL) - DISSIPATION (ERROR IF SET TO ZERO OR LESS IN MYSED)
			sw.Write(padp, tc.CTE3);    //TURBULENT CONSTANT (UNIVERSAL) - BUOYANCY
			sw.Write(padp, tc.CTE4);    //TURBULENT CONSTANT (UNIVERSAL)
			sw.Write(padp, tc.CTE5);    //TURBULENT CONSTANT (UNIVERSAL)
			sw.Write(padp, tc.RIQMAX);    //Ri max
			sw.Write(padp, tc.QQMIN);    //qq min
			sw.Write(padp, tc.QQLMIN);    //qq * l^2 min
			sw.Write(padp, tc.DMLMIN);    //l min (form EFDC.ECE version 9.9.8)
			sw.WriteLine();
		}
	}

	/// <summary>
	/// Maps the C14 option line onto several modules: open boundaries, wind, atmosphere,
	/// groundwater, grid, hydro and prop wash. A throw partway through leaves the fields read
	/// before it already updated.
	/// </summary>
	public class CardC14 : EfdcCard
	{
		public override string CardId
		{
			get
			{
				return "C14";
			}
		}

		/// <summary>
		/// The closing column line lists eleven names. Read and Write map values to them by
		/// position only, so the order here must match both.
		/// </summary>
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var sw = new StringWriter();
			sw.WriteLine(strSeparator);
			sw.WriteLine("C14 TIDAL & ATMOSPHERIC FORCING, GROUND WATER AND SUBGRID CHANNEL PARAMETERS");
			sw.WriteLine("*");
			sw.WriteLine("*   MTIDE:     NUMBER OF PERIOD (TIDAL) FORCING CONSTITUENTS");
			sw.WriteLine("*   NWSER:     NUMBER OF WIND TIME SERIES (0 SETS WIND TO ZERO)");
			sw.WriteLine("*   NASER:     NUMBER OF ATMOSPHERIC CONDITION TIME SERIES (0 SETS ALL  ZERO)");
			sw.WriteLine("*  ISGWIT:     0 DISABLE GROUND WATER");
			sw.WriteLine("*              1 TO ACTIVATE SOIL MOISTURE BALANCE WITH DRYING AND WETTING");
			sw.WriteLine("*              2 TO ACTIVATE GROUNDWATER INTERACTION WITH BED AND WATER COLUMN (GWMAP & GWSER)");
			sw.WriteLine("*              3 TO ZONED TEMPORALLY CONSTANT IN(+)/OUT(-) SEEPAGE RATE (M/S)  (GWSEEP & GWMAP)");
			sw.WriteLine("*  ISCHAN:    >0 ACTIVATE SUBGRID CHANNEL MODEL AND READ MODCHAN.INP");
			sw.WriteLine("*  ISWAVE:     1 FOR BOUNDARY LAYER IMPACTS ONLY (WAVEBL.INP),");
			sw.WriteLine("*              2 FOR BOUNDARY LAYER & CURRENT IMPACTS (WVnnn.INP)");
			sw.WriteLine("*              3 FOR INTERNALLY COMPUTED WIND WAVE BOUNDARY LAYER IMPACTS (EVRALIX)");
			sw.WriteLine("*              4 FOR INTERNALLY COMPUTED WIND WAVE BOUNDARY LAYER AND CURRENT IMPACTS (EVRALIX)");
			sw.WriteLine("* ITIDASM:     1 FOR TIDAL ELEVATION ASSIMILATION (NOT ACTIVE)");
			sw.WriteLine("*  ISPERC:     1 TO PERCOLATE OR ELIMINATE EXCESS WATER IN DRY CELLS");
			sw.WriteLine("* ISBODYF:     TO INCLUDE EXTERNAL MODE BODY FORCES FROM FBODY.INP");
			sw.WriteLine("*              1 FOR UNIFORM OVER DEPTH, 2 FOR SURFACE LAYER ONLY");
			sw.WriteLine("* ISPNHYDS:    1 FOR QUASI-NONHYDROSTATIC OPTION");
			sw.WriteLine("* ISPROPWASH:  1 TO ACTIVATE PROPELLER WASH CALCULATIONS.  REQUIRES PROPWASH_*.INP FILES.");
			sw.WriteLine("*              2 TO ACTIVATE PROPELLER WASH CALCULATIONS AND ADD PROPELLER EFFLUX MOMENTUM TO EFDC+ FLOW FIELD.");
			sw.WriteLine("*");
			sw.WriteLine("C14   MTIDE   NWSER   NASER  ISGWIT  ISCHAN  ISWAVE ITIDASM  ISPERC ISBODYF ISPNHYDS ISPROPWASH");
			return sw.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			var m = ctx.Model;

			var errorCount = 0;
			string sValue = "";

			var headerLine = ctx.Lines[ctx.Index];
			int nItems = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] items, out sValue);

			// Nine tokens pass this check. The seventh token (ITIDASM, items[6]) is never stored.
			// Positions after index 8 are read only under the conditions further down.
			if (nItems >= 9)
			{
				try
				{
					m.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents = Parse.ParseInt(items[0], m.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents);
					// Each series count is parsed with the module's current NWSER or NASER as the
					// second argument and is stored in that module's ControlData. For the
					// atmosphere, ControlData is cast to TwoDBoundariesSeries to reach
					// NumberOfSeries.
					m.WindModule.ControlData.NumberOfSeries = Parse.ParseInt(items[1], m.WindModule.NWSER);
					((TwoDBoundariesSeries)m.AtmModule.ControlData).NumberOfSeries = Parse.ParseInt(items[2], m.AtmModule.NASER);
					GroundwaterOptions gw = m.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater;
					gw.Option = Parse.ParseInt(items[3], gw.Option);
					m.Grid.ControlData.UseChannels = Parse.ParseInt(items[4], m.Grid.ControlData.UseChannels);
					m.HydroModule.ControlData.Waves.Option = Parse.ParseInt(items[5], m.HydroModule.ControlData.Waves.Option);

					m.HydroModule.ControlData.WettingDrying.Percolation = Parse.ParseInt(items[7], m.HydroModule.ControlData.WettingDrying.Percolation);
					m.HydroModule.ControlData.Miscellaneous.BodyForce = Parse.ParseInt(items[8], m.HydroModule.ControlData.Miscellaneous.BodyForce);

					// A module is enabled exactly when its parsed series count is positive. For
					// example, an NWSER of 0 disables wind, and Write then emits 0 for wind
					// instead of NWSER.
					m.AtmModule.Enabled = (((TwoDBoundariesSeries)m.AtmModule.ControlData).NumberOfSeries > 0);
					m.WindModule.Enabled = (m.WindModule.ControlData.NumberOfSeries > 0);
					// ISPNHYDS is read only for TT files, when GenEVRALIX is above 1 (set by the
					// C13 PreScan), or when the header names the column. All other files get 0.
					if (m.IsEFDC_TT || m.GenEVRALIX > 1 || headerLine.Contains("ISPNHYDS"))
					{
						//NonHydrostatic
						m.HydroModule.ControlData.Miscellaneous.NonHydrostatic = Parse.ParseInt(items[9], m.HydroModule.ControlData.Miscellaneous.NonHydrostatic);
					}
					else
					{
						m.HydroModule.ControlData.Miscellaneous.NonHydrostatic = 0;
					}

					// Groundwater and percolation are tied together. An ISGWIT above 2, or any
					// positive ISPERC, forces ISGWIT to 3; otherwise ISPERC is set to 0. For
					// example, ISGWIT 1 with ISPERC 1 becomes 3 and 1, while ISGWIT 2 with ISPERC
					// -1 becomes 2 and 0.
					if (gw.Option > 2 || m.HydroModule.ControlData.WettingDrying.Percolation > 0)
						gw.Option = 3;
					else
						m.HydroModule.ControlData.WettingDrying.Percolation = 0;

					// External-mode atmospheric pressure is turned off when NASER is below 2, that
					// is, with zero or one atmospheric series. The test reads NASER, not the
					// NumberOfSeries value parsed above.
					if (m.AtmModule.NASER < 2)
						m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure = 0;

					// ISPROPWASH needs at least eleven tokens. With ten or fewer, the option is
					// reset to 0 instead of keeping its earlier value.
					if (nItems > 10)
					{
						//PropWash Option
						m.PropWash.ControlData.Option = Parse.ParseInt(items[10], m.PropWash.ControlData.Option);
					}
					else
					{
						m.PropWash.ControlData.Option = 0;
					}
				}
				catch
				{
					errorCount++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
				}
			}
			else
			{
				errorCount++;
				InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
			}

			if (errorCount == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		/// <summary>
		/// Writes eleven integers in header order using the format from MasterWrite.FormatInt(7).
		/// The ITIDASM slot is always 0, because Read does not keep that token. NWSER and NASER are
		/// written as 0 whenever their module is disabled, so a disabled module reads back with a
		/// zero count.
		/// </summary>
		public override void Write(CardWriteContext ctx)
		{
			var sw = ctx.Writer;
			var m = ctx.Model;
			int padding = 7;
			string padp = MasterWrite.FormatInt(padding);

			sw.Write(MasterWrite.formatIndent + padp, m.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents);   //MTIDE
			sw.Write(padp, m.WindModule.Enabled ? m.WindModule.NWSER : 0);    //NWSER
			sw.Write(padp, m.AtmModule.Enabled ? m.AtmModule.NASER : 0);       //NASER
			sw.Write(padp, m.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option);  //ISGWIT
			sw.Write(padp, m.Grid.ControlData.UseChannels); //ISCHAN

			sw.Write(padp, m.HydroModule.ControlData.Waves.Option);    //ISWAVE
			// ITIDASM placeholder: a constant 0 keeps the later columns in their header positions.
			sw.Write(padp, 0);
			sw.Write(padp, m.HydroModule.ControlData.WettingDrying.Percolation);   //ISPERC
			sw.Write(padp, m.HydroModule.ControlData.Miscellaneous.BodyForce); //ISBODYF
			// Writing ISPNHYDS here makes it the tenth token. On reload it is read only under the
			// conditions tested in Read; otherwise it is reset to 0.
			sw.Write(padp, m.HydroModule.ControlData.Miscellaneous.NonHydrostatic);    //ISPNHYDS
			sw.Write(padp, m.PropWash.ControlData.Option);    //ISPROPWASH
			sw.WriteLine();
		}
	}
}
