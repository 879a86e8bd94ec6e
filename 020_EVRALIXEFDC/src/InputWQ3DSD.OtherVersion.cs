/*
 * Reads and writes the benthic sediment flux input for the sediment diagenesis part of the water
 * quality model, in two formats: a card-based text file and a JSON file. ReadFromFile scans the
 * text file for card labels and passes the open stream to the matching ReadCard method. That
 * method skips comment lines, splits the next data line into tokens and parses them into wq.SD,
 * passing each field's current value to the parse helper. WriteToFile walks the card list from
 * WaterQualityCards and writes each card's CardHeader text followed by its data rows. C02 sets the
 * zone count that C19 and C20 loop over, and C03 sets the location count that C04 uses, so those
 * cards must come earlier in the file. ReadFromFileJSON and WriteToFileJSON map the same fields,
 * plus the phytoplankton death fractions, onto nested JSON sections.
 */
#pragma warning disable CA1303

using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    ///  InputWQ3DSD is the reader and writer class for the Benthic Sediment Flux input text file(s).  The Benthic Sediment Flux is a required file for Water Quality models.
    /// </summary>
    public class InputWQ3DSD : IDisposable
    {
        #region Private-Fields

        ///<summary>Holds the static character string for a separator character.</summary>
        private static string strSeparator = "C----------------------------------------------------------------------------";

        #endregion

        /// <summary>
        /// Returns the card names paired with their header writers, in the order WriteToFile emits
        /// them.
        /// </summary>
        public static List<InputCard> WaterQualityCards()
        {
            // A new list is built on every call, so a caller that edits the returned list does not
            // change what later callers or WriteToFile receive.
            List<InputCard> cardList = new List<InputCard>();
            // Each entry pairs a label with a CardHeader method. WriteToFile compares these
            // zero-padded labels ("C01", not "C1") to decide which data rows follow the header, so
            // a label changed here must also change in its branch there.
            InputCard.AddCard(cardList, "C01", CardHeader_C1);
            InputCard.AddCard(cardList, "C02", CardHeader_C2);
            InputCard.AddCard(cardList, "C03", CardHeader_C3);
            InputCard.AddCard(cardList, "C04", CardHeader_C4);
            InputCard.AddCard(cardList, "C05", CardHeader_C5);
            InputCard.AddCard(cardList, "C06", CardHeader_C6);
            InputCard.AddCard(cardList, "C07", CardHeader_C7);
            InputCard.AddCard(cardList, "C08", CardHeader_C8);
            InputCard.AddCard(cardList, "C09", CardHeader_C9);
            InputCard.AddCard(cardList, "C10", CardHeader_C10);
            InputCard.AddCard(cardList, "C11", CardHeader_C11);
            InputCard.AddCard(cardList, "C12", CardHeader_C12);
            InputCard.AddCard(cardList, "C13", CardHeader_C13);
            InputCard.AddCard(cardList, "C14", CardHeader_C14);
            InputCard.AddCard(cardList, "C15", CardHeader_C15);
            InputCard.AddCard(cardList, "C16", CardHeader_C16);
            InputCard.AddCard(cardList, "C17", CardHeader_C17);
            InputCard.AddCard(cardList, "C18", CardHeader_C18);
            InputCard.AddCard(cardList, "C19", CardHeader_C19);
            InputCard.AddCard(cardList, "C20", CardHeader_C20);
            // The list holds twenty cards, C01 to C20, in ascending order, and WriteToFile writes
            // them in exactly this order.
            return cardList;
        }

        public static void AddToCheckin(String CardNo)
		{
		}
		/////C02----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C02(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Every ReadCard method follows the same pattern. It skips to the next data line,
			// splits it into tokens, checks the token count, parses the tokens into fields of
			// wq.SD, and counts failures in errC.
			String[] _buffer_parts;
			// _buffer is always assigned by the first ReadLine in the loop below, so this initial
			// value is never parsed.
			String _buffer = "";
			// errC counts failures for this card only, so a failure here does not affect the next
			// card read.
			int errC = 0;
			// The loop keeps reading while the stream has more data and the line starts with C, E,
			// !, * or $. It stops at the first line starting with anything else, including a blank
			// line or a leading space. If the stream runs out first, the last line read is used as
			// the data line even if it is a comment. For example, a file ending just after a label
			// line hands that label line to the tokenizer.
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The line is split on runs of whitespace and commas, so "0.1, 0.8  0.1" gives three
			// tokens. A blank line gives one empty token.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			// An indented comment such as " C note" is not skipped by the loop, because the prefix
			// test runs on the untrimmed line. It reaches the tokenizer and gives the tokens "C"
			// and "note".
			int _buffer_len = _buffer_parts.Length;
			// Five tokens match the five columns WriteToFile writes for C02. A sixth or later
			// token is ignored. A blank line gives a count of 1 and is logged with code 1.
			if (_buffer_len >= 5) {
				// Any exception from a parse call jumps to the catch. Fields assigned before the
				// token that threw keep their new values, so a failed card can leave SD partly
				// updated.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// The first token sets both SD.iSMZ and wq.NSMZ. C19 and C20 loop over
					// wq.NSMZ, so this card has to come before them in the file, or those loops
					// use whatever zone count was set earlier.
					SD.iSMZ = Utilities.ParseInt(_buffer_parts[0], SD.iSMZ); wq.NSMZ = Utilities.ParseInt(_buffer_parts[0], wq.NSMZ);
					// Token 1 goes to iICI, the initial-conditions switch described in the C02
					// header.
					SD.iICI = Utilities.ParseInt(_buffer_parts[1], SD.iICI);
					// Token 2 is not stored here. WriteToFile fills that column from
					// model.Restart.ISRESTO, so a value read from the file never reaches SD
					// through this card.
					SD.iHyst = Utilities.ParseInt(_buffer_parts[3], SD.iHyst);
					// Token 4 is the last column read, the diagnostic output switch, which
					// WriteToFile writes as the fifth value.
					SD.iZB = Utilities.ParseInt(_buffer_parts[4], SD.iZB);
				} catch {
					errC++;
					// Code 2 is logged when a parse throws, and code 1 in the else branch when the
					// line has too few tokens.
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				// A short line logs code 1 and leaves every C02 field unchanged, because no parse
				// call runs.
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			// The check-in call is made only when neither the parse branch nor the token-count
			// branch has logged an error.
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C03----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C03(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same read pattern as ReadCard_C02, with five C03 columns: ISMTS, TSMTSB, TSMTSE,
			// SMTSDT and ISSDBIN.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The same tokenizer as C02. A data line "0 10.0 15.0 24.8412 0" gives five tokens,
			// which is exactly the minimum checked next.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// With fewer than five tokens, ISMTS keeps its earlier value, and ReadCard_C04 sizes
			// its arrays from that value.
			if (_buffer_len >= 5) {
				// Two of the five values are integers (ISMTS, ISSDBIN) and three are floats. A
				// float-looking token such as "2.0" in the ISMTS column goes through ParseInt.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// ISMTS sizes the location arrays in C04, so this card has to be read before
					// C04.
					SD.ISMTS = Utilities.ParseInt(_buffer_parts[0], SD.ISMTS);
					// TSMTSB and TSMTSE are day values, and SMTSDT is the interval in hours, as
					// listed in the C03 header.
					SD.TSMTSB = Utilities.ParseFltSafe(_buffer_parts[1], SD.TSMTSB);
					SD.TSMTSE = Utilities.ParseFltSafe(_buffer_parts[2], SD.TSMTSE);
					SD.SMTSDT = Utilities.ParseFltSafe(_buffer_parts[3], SD.SMTSDT);
					// ISSDBIN is read as an integer. The header documents negative values as an EE
					// write interval.
					SD.ISSDBIN = Utilities.ParseInt(_buffer_parts[4], SD.ISSDBIN);
				} catch {
					// A parse exception logs code 2, but tokens parsed before it stay assigned.
					// For example, ISMTS can be updated even if TSMTSB then fails.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				// Code 1 marks a line with too few tokens, the same code every reader uses for
				// that case.
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			// C03 is checked in only when its single data line was read without error.
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C04----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C04(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// _buffer_parts and _buffer are filled only inside the ISMTS > 0 branch, so nothing is
			// read from the stream when there are no output locations.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			// This card reads both SD.ISMTS and wq.NTSSMV, so it depends on state set before it is
			// called.
			SedimentDiagenesisModule SD = wq.SD;
			// ISMTS comes from C03, and wq.NTSSMV must already be set, because both size the
			// arrays below. When ISMTS is zero or negative no line is consumed and the location
			// arrays keep whatever they held.
			if (SD.ISMTS > 0)
			{
				// Same skip loop as the other cards. It finds the first location row after the C04
				// header lines, including the "$" column label line.
				do {
					_buffer = fi.ReadLine();
				} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
				// The first row is tokenized here. Later rows come from
				// InputUtilities.ReadDataLine at the end of each pass.
				_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
				// _buffer_len is compared against 2 + NTSSMV for every row, and each pass after
				// the first replaces it with the count for the newly read row.
				int _buffer_len = _buffer_parts.Length;
				// All three arrays are replaced, so locations from an earlier read are dropped.
				// Each row is I, J and then NTSSMV flags. With NTSSMV = 3 a row has five tokens,
				// such as "12 40 1 0 1".
				SD.ISMTSI = new int[SD.ISMTS];
				SD.ISMTSJ = new int[SD.ISMTS];
				// wq.NTSSMV must already be set when this card is read. A negative value makes
				// this allocation throw, and nothing in this method catches it.
				SD.ICSMTS = new int[SD.ISMTS, wq.NTSSMV];
				// Trace with ISMTS = 2 and NTSSMV = 3. Pass 0 parses the row found by the skip
				// loop, then reads the second row. Pass 1 parses that row and reads nothing more.
				for (int i = 0; i < SD.ISMTS; i++)
				{
					// A short row logs code 1, and that location stays at the zeros of the new
					// arrays. The loop still moves on, so later rows can succeed.
					if (_buffer_len >= 2 + wq.NTSSMV) {
						// Parse calls here are not inside a try block. An exception from one
						// leaves this method and, under ReadFromFile, ends the whole file read
						// through its catch.
						SD.ISMTSI[i] = Utilities.ParseInt(_buffer_parts[0], SD.ISMTSI[i]);
						SD.ISMTSJ[i] = Utilities.ParseInt(_buffer_parts[1], SD.ISMTSJ[i]);
						for (int ii = 0; ii < wq.NTSSMV; ii++)
						{
							SD.ICSMTS[i, ii] =  Utilities.ParseInt(_buffer_parts[ii + 2], SD.ICSMTS[i, ii]);
						}
					}  else {
						// Each short row adds one to errC, so two short rows give errC = 2 and two
						// log entries.
						errC++;
						InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
					}
					// No line is read after the last row, so the next card's lines stay in the
					// stream for the scan in ReadFromFile.
					if (i < (SD.ISMTS - 1))
					{
						// The count returned here replaces the token count that is checked at the
						// top of the next pass.
						_buffer_len = InputUtilities.ReadDataLine(fi, out _buffer_parts, out _buffer);
					}
				}
			}
			// The check-in call also runs when ISMTS is zero or negative, because no line was read
			// and errC stayed at zero.
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C05----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C05(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern with a single float. Only the first token is used, and any further
			// tokens on the line are ignored.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			// Because the loop stops at the first line that does not start with C, E, !, * or $,
			// the "C05  DifT" label line is passed over and the value line below it is used.
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// A value such as "1.500E-6", as written by WriteToFile, is one token, because the
			// split pattern only breaks on whitespace and commas.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// One token is enough, because DifT is the only value on this card.
			if (_buffer_len >= 1) {
				// Even a blank line passes the count check with its single empty token, so the
				// parse call decides the outcome in that case.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// The current DifT is passed in as the second argument, so the field is only
					// ever assigned the helper's return value.
					SD.DifT = Utilities.ParseFltSafe(_buffer_parts[0], SD.DifT);
				} catch {
					// A parse exception logs code 2 and leaves DifT as it was, because the
					// assignment never completes.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C06----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C06(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the nine PON routing fractions, three per algae group.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			// Skips the "$ C06 ..." title line and the "C06    FNBc1 ..." column label line, both
			// of which start with a skipped character.
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// WriteToFile writes nine values on this line, so a round trip gives nine tokens.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// The count check gates the whole block. A line that fails it leaves all nine FNB
			// fields unchanged.
			if (_buffer_len > 7) {
				// Fields are assigned one by one, so an exception partway through leaves the
				// fields before it updated and the fields after it unchanged.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// Tokens 0 to 2 are the cyanobacteria fractions for G1 to G3. The header asks
					// for them to sum to 1.0, but nothing here checks that.
					SD.FNBc1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.FNBc1);
					SD.FNBc2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.FNBc2);
					SD.FNBc3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.FNBc3);
					// Tokens 3 to 5 are the diatom fractions for G1 to G3.
					SD.FNBd1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.FNBd1);
					SD.FNBd2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.FNBd2);
					SD.FNBd3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.FNBd3);
					// Tokens 6 to 8 are the green algae fractions for G1 to G3.
					SD.FNBg1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.FNBg1);
					SD.FNBg2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.FNBg2);
					SD.FNBg3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.FNBg3);
				} catch {
					// Code 2 here means a parse call threw after the count check passed.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C07----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C07(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the POP routing fractions, three per algae group.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch happens on the "C07    FPBc1 ..." column label line, so the next line
			// not skipped is the data line itself.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// The token order is cyanobacteria G1 to G3, diatoms G1 to G3, then greens G1 to G3,
			// as in the C07 header.
			if (_buffer_len >= 9) {
				// The nine fields are assigned in token order, so a failure at token k leaves
				// tokens 0 to k-1 applied.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// The current field value is passed to each parse call, so the helper receives
					// the value to fall back on.
					SD.FPBc1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.FPBc1);
					SD.FPBc2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.FPBc2);
					SD.FPBc3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.FPBc3);
					SD.FPBd1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.FPBd1);
					SD.FPBd2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.FPBd2);
					SD.FPBd3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.FPBd3);
					SD.FPBg1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.FPBg1);
					SD.FPBg2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.FPBg2);
					SD.FPBg3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.FPBg3);
				} catch {
					// A parse exception logs code 2 and skips the remaining assignments in the try
					// block.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C08----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C08(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the POC routing fractions, mirroring C07.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// As with C07, the dispatch comes from the column label line, so the data line follows
			// directly.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// The token order matches C07, for POC instead of POP.
			if (_buffer_len >= 9) {
				// All nine FCB values come from one data line, and nothing checks that each
				// group's values sum to 1.0.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// Token 0 is the cyanobacteria G1 fraction of POC, and tokens 1 to 8 continue
					// in the header order.
					SD.FCBc1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.FCBc1);
					SD.FCBc2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.FCBc2);
					SD.FCBc3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.FCBc3);
					SD.FCBd1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.FCBd1);
					SD.FCBd2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.FCBd2);
					SD.FCBd3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.FCBd3);
					SD.FCBg1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.FCBg1);
					SD.FCBg2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.FCBg2);
					SD.FCBg3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.FCBg3);
				} catch {
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C09----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C09(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the nine G-class decay rates at 20 degC.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The data line follows "$ C09 ..." and the "C09    KPON1 ..." label, both skipped by
			// the loop above.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// The token order is KPON1 to KPON3, KPOP1 to KPOP3, then KPOC1 to KPOC3. WriteToFile
			// writes the same order.
			if (_buffer_len >= 9) {
				// Values are taken in header order, with no range checks, so a negative rate is
				// stored as given.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					SD.KPON1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.KPON1);
					SD.KPON2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.KPON2);
					SD.KPON3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.KPON3);
					SD.KPOP1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.KPOP1);
					// KPOP2 is written with four significant digits by WriteToFile, so after a
					// write and read it comes back rounded.
					SD.KPOP2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.KPOP2);
					SD.KPOP3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.KPOP3);
					SD.KPOC1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.KPOC1);
					SD.KPOC2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.KPOC2);
					SD.KPOC3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.KPOC3);
				} catch {
					// Code 2 marks a parse exception on this card's data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C10----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C10(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the nine temperature adjustment constants.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch comes from the "C10    ThKN1 ..." label line, which is the last header
			// line of the card.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// These are the temperature constants for the nine rates of C09, in the same order.
			if (_buffer_len >= 9) {
				// Nine tokens are required, in the same order as the rates on C09.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// ThKN1 pairs with KPON1, ThKP1 with KPOP1 and ThKC1 with KPOC1. The same
					// pairing holds for the G2 and G3 classes.
					SD.ThKN1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.ThKN1);
					SD.ThKN2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.ThKN2);
					SD.ThKN3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.ThKN3);
					SD.ThKP1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.ThKP1);
					SD.ThKP2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.ThKP2);
					SD.ThKP3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.ThKP3);
					SD.ThKC1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.ThKC1);
					SD.ThKC2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.ThKC2);
					SD.ThKC3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.ThKC3);
				} catch {
					// A parse exception logs code 2, and the ThK values not yet reached keep their
					// earlier values.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C11----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C11(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the spatially constant sediment flux parameters.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch comes from "C11 ONE TITLE CARD FOLLOWS:". The "$" title line, the bare
			// "C11" line, the descriptions and the column label line are then skipped.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// The nine tokens map in header order, from rM1 to RBIBT.
			if (_buffer_len >= 9) {
				// All nine tokens must be present. A short line leaves every C11 field at its
				// earlier value.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// rM1 and rM2 are the layer 1 and layer 2 solid concentrations.
					// ReadFromFileJSON files them under layer_1 and layer_2.
					SD.rM1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.rM1);
					SD.rM2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.rM2);
					// ThDd and ThDp are the temperature constants for Dd and Dp, which are
					// per-zone arrays read on card C19.
					SD.ThDd = Utilities.ParseFltSafe(_buffer_parts[2], SD.ThDd);
					SD.ThDp = Utilities.ParseFltSafe(_buffer_parts[3], SD.ThDp);
					SD.GPOCr = Utilities.ParseFltSafe(_buffer_parts[4], SD.GPOCr);
					SD.KMDp = Utilities.ParseFltSafe(_buffer_parts[5], SD.KMDp);
					SD.KST = Utilities.ParseFltSafe(_buffer_parts[6], SD.KST);
					SD.DpMIN = Utilities.ParseFltSafe(_buffer_parts[7], SD.DpMIN);
					SD.RBIBT = Utilities.ParseFltSafe(_buffer_parts[8], SD.RBIBT);
				} catch {
					// Code 2 marks a parse exception on the C11 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C12----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C12(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the three hysteresis settings.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch comes from the "C12    O2BSc ..." label line, so the data line follows
			// it directly.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Three tokens: O2BSc, TDMBS, TCMBS.
			if (_buffer_len >= 3) {
				// Three tokens are enough, and any further tokens on the line are ignored.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// O2BSc is a DO threshold in mg/L, while TDMBS and TCMBS are durations in
					// days.
					SD.O2BSc = Utilities.ParseFltSafe(_buffer_parts[0], SD.O2BSc);
					SD.TDMBS = Utilities.ParseFltSafe(_buffer_parts[1], SD.TDMBS);
					SD.TCMBS = Utilities.ParseFltSafe(_buffer_parts[2], SD.TCMBS);
				} catch {
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C13----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C13(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the NH4, NO3 and PO4 flux parameters.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// Eight tokens are expected, one fewer than most of the nine-value cards.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Eight tokens, from P1NH4 to DOcPO4.
			if (_buffer_len >= 8) {
				// The count check uses the same eight as the number of columns WriteToFile writes
				// for C13.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// P1NH4 and P2NH4 are the layer 1 and layer 2 partition coefficients. KMNH4
					// and KMNH4O2 are the nitrification half-saturation constants.
					SD.P1NH4 = Utilities.ParseFltSafe(_buffer_parts[0], SD.P1NH4);
					SD.P2NH4 = Utilities.ParseFltSafe(_buffer_parts[1], SD.P2NH4);
					SD.KMNH4 = Utilities.ParseFltSafe(_buffer_parts[2], SD.KMNH4);
					SD.KMNH4O2 = Utilities.ParseFltSafe(_buffer_parts[3], SD.KMNH4O2);
					SD.ThNH4 = Utilities.ParseFltSafe(_buffer_parts[4], SD.ThNH4);
					SD.ThNO3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.ThNO3);
					SD.P2PO4 = Utilities.ParseFltSafe(_buffer_parts[6], SD.P2PO4);
					SD.DOcPO4 = Utilities.ParseFltSafe(_buffer_parts[7], SD.DOcPO4); 
				} catch {
					// A parse exception logs code 2 for C13.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				// A short line logs code 1 for C13 and leaves all eight fields unchanged.
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
		}
		/////C14----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C14(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the H2S and CH4 flux and SOD parameters.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The data line comes after "$ C14 ..." and the "C14    P1H2S ..." label line, both
			// skipped.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Nine tokens, from P1H2S to cSHSCH.
			if (_buffer_len >= 9) {
				// Nine tokens are required. A line with only eight leaves cSHSCH and all the other
				// C14 fields unchanged.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// P1H2S and P2H2S are the layer 1 and layer 2 partition coefficients.
					// ReadFromFileJSON stores them under layer_1 and layer_2 as
					// "partition_coef_for_H2S".
					SD.P1H2S = Utilities.ParseFltSafe(_buffer_parts[0], SD.P1H2S);
					SD.P2H2S = Utilities.ParseFltSafe(_buffer_parts[1], SD.P2H2S);
					SD.KH2Sd1 = Utilities.ParseFltSafe(_buffer_parts[2], SD.KH2Sd1);
					SD.KH2Sp1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.KH2Sp1);
					SD.ThH2S = Utilities.ParseFltSafe(_buffer_parts[4], SD.ThH2S);
					SD.KMH2S = Utilities.ParseFltSafe(_buffer_parts[5], SD.KMH2S);
					// KCH4 and ThCH4 are the methane oxidation velocity and its temperature
					// constant.
					SD.KCH4 = Utilities.ParseFltSafe(_buffer_parts[6], SD.KCH4);
					SD.ThCH4 = Utilities.ParseFltSafe(_buffer_parts[7], SD.ThCH4);
					SD.cSHSCH = Utilities.ParseFltSafe(_buffer_parts[8], SD.cSHSCH);
				} catch {
					// Code 2 marks a parse exception on the C14 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C15----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C15(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the three stoichiometric coefficients.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch comes from "C15    aO2C ...", so the data line is the next line read.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Three tokens, in the order aO2C, aO2NO3, aO2NH4.
			if (_buffer_len >= 3) {
				// Three tokens are needed. ReadFromFileJSON reads the same three fields by key,
				// not by position.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// In the JSON format, aO2C is "H2S_oxidation", aO2NO3 is "denitritrification"
					// and aO2NH4 is "nitrification".
					SD.aO2C = Utilities.ParseFltSafe(_buffer_parts[0], SD.aO2C);
					SD.aO2NO3 = Utilities.ParseFltSafe(_buffer_parts[1], SD.aO2NO3);
					SD.aO2NH4 = Utilities.ParseFltSafe(_buffer_parts[2], SD.aO2NH4);
				} catch {
					// Code 2 marks a parse exception on the C15 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C16----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C16(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the silica parameters.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The data line comes after "$ C16 ..." and the "C16    KSi ..." label line.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Eight tokens, from KSi to DetFPSi.
			if (_buffer_len >= 8) {
				// Eight tokens are required. Any ninth token is ignored.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// KSi, ThSi, KMPSi, SiSat and P2Si fall under the JSON dissolution object.
					// DP1Si and DOcSi go under silica_sorption in layer_1.
					SD.KSi = Utilities.ParseFltSafe(_buffer_parts[0], SD.KSi);
					SD.ThSi = Utilities.ParseFltSafe(_buffer_parts[1], SD.ThSi);
					SD.KMPSi = Utilities.ParseFltSafe(_buffer_parts[2], SD.KMPSi);
					SD.SiSat = Utilities.ParseFltSafe(_buffer_parts[3], SD.SiSat);
					SD.P2Si = Utilities.ParseFltSafe(_buffer_parts[4], SD.P2Si);
					SD.DP1Si = Utilities.ParseFltSafe(_buffer_parts[5], SD.DP1Si);
					SD.DOcSi = Utilities.ParseFltSafe(_buffer_parts[6], SD.DOcSi);
					SD.DetFPSi = Utilities.ParseFltSafe(_buffer_parts[7], SD.DetFPSi);
				} catch {
					// Code 2 marks a parse exception on the C16 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C17----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C17(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the spatially constant initial concentrations.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The label line, the "$" column line and the repeated "C17 ONE TITLE CARD FOLLOWS:"
			// line are all skipped before the data line.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Nine initial concentrations: PON, POP and POC, each for G-classes 1 to 3.
			if (_buffer_len >= 9) {
				// Nine tokens are required: three G-classes for each of PON, POP and POC.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// These nine values map to the PON, POP and POC arrays of
					// spatially_constant_initial_conditions in the JSON format.
					SD.CPON1 = Utilities.ParseFltSafe(_buffer_parts[0], SD.CPON1);
					SD.CPON2 = Utilities.ParseFltSafe(_buffer_parts[1], SD.CPON2);
					SD.CPON3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.CPON3);
					SD.CPOP1 = Utilities.ParseFltSafe(_buffer_parts[3], SD.CPOP1);
					SD.CPOP2 = Utilities.ParseFltSafe(_buffer_parts[4], SD.CPOP2);
					SD.CPOP3 = Utilities.ParseFltSafe(_buffer_parts[5], SD.CPOP3);
					SD.CPOC1 = Utilities.ParseFltSafe(_buffer_parts[6], SD.CPOC1);
					SD.CPOC2 = Utilities.ParseFltSafe(_buffer_parts[7], SD.CPOC2);
					SD.CPOC3 = Utilities.ParseFltSafe(_buffer_parts[8], SD.CPOC3);
				} catch {
					// Code 2 marks a parse exception on the C17 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C18----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C18(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Same pattern for the remaining spatially constant initial conditions.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The dispatch comes from "C18 Spatially constant initial conditions", and every later
			// header line of the card is skipped.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			int _buffer_len = _buffer_parts.Length;
			// Nine tokens, from C1NH4 to GT.
			if (_buffer_len >= 9) {
				// A short line leaves all nine initial values unchanged, including GT, the initial
				// sediment temperature.
				try {
					SedimentDiagenesisModule SD = wq.SD;
					// C1NH4 is the only layer 1 value. The rest are layer 2 values, except CBSt
					// and GT.
					SD.C1NH4 = Utilities.ParseFltSafe(_buffer_parts[0], SD.C1NH4);
					SD.C2NH4 = Utilities.ParseFltSafe(_buffer_parts[1], SD.C2NH4);
					SD.C2NO3 = Utilities.ParseFltSafe(_buffer_parts[2], SD.C2NO3);
					SD.C2PO4 = Utilities.ParseFltSafe(_buffer_parts[3], SD.C2PO4);
					SD.C2H2S = Utilities.ParseFltSafe(_buffer_parts[4], SD.C2H2S);
					SD.CPSi = Utilities.ParseFltSafe(_buffer_parts[5], SD.CPSi);
					SD.C2Si = Utilities.ParseFltSafe(_buffer_parts[6], SD.C2Si);
					// CBSt is the initial accumulated benthic stress in days, which the C12
					// durations also measure.
					SD.CBSt = Utilities.ParseFltSafe(_buffer_parts[7], SD.CBSt);
					SD.GT = Utilities.ParseFltSafe(_buffer_parts[8], SD.GT);
				} catch {
					// Code 2 marks a parse exception on the C18 data line.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				errC++;
				InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
			}
			if (errC == 0)
			{
				AddToCheckin(CardNo);
			}
		}
		/////C19----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C19(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Reads one row per sediment zone: IZ followed by nine zone values.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// The skip loop above always consumes a line, even when wq.NSMZ is zero and neither
			// loop below runs. That line is then lost to the scan in ReadFromFile.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			// This count covers only the first row. Each later row's count comes from
			// ReadDataLinev3 at the end of the previous pass.
			int _buffer_len = _buffer_parts.Length;
			// Zone arrays are indexed directly through SD, so every array used below must already
			// have at least wq.NSMZ entries.
			SedimentDiagenesisModule SD = wq.SD;
			// Defaults are written only into arrays that already exist. This card does not
			// allocate them, so they come from elsewhere and are indexed up to NSMZ - 1.
			for (int i = 0; i < wq.NSMZ; i++)
			{
				// Each array is checked for null on its own, so the arrays that do exist still get
				// defaults when others are null.
				if (SD.IZ != null)
					SD.IZ[i] = 1;
				if (SD.Hsed != null)
					SD.Hsed[i] = 0.1F;
				if (SD.W2 != null)
					SD.W2[i] = 0.25F;
				if (SD.Dd != null)
					SD.Dd[i] = 0.0025F;
				if (SD.Dp != null)
					SD.Dp[i] = 0.00006F;
				if (SD.KNH4 != null)
					SD.KNH4[i] = 0.131F;
				if (SD.KNO31 != null)
					SD.KNO31[i] = 0.1F;
				if (SD.KNO32 != null)
					SD.KNO32[i] = 0.25F;
				if (SD.DP1PO4 != null)
					SD.DP1PO4[i] = 20F;
				if (SD.SODmult != null)
					SD.SODmult[i] = 2F;
			}
			// Trace with NSMZ = 2. Pass 0 parses the row found by the skip loop, then reads the
			// next row. Pass 1 parses it and reads nothing more.
			for (int i = 0; i < wq.NSMZ; i++)
			{
				// A row needs at least ten tokens: IZ followed by nine values. A short row logs
				// code 1 and leaves that zone on the defaults set above.
				if (_buffer_len > 9) {
					// The arrays are not null-checked here. A null array throws inside the try,
					// and that zone is logged with code 2.
					try {
						// The row "1 0.1 0.25 0.0025 0.00006 0.131 0.1 0.25 20 2" has ten tokens
						// and sets IZ to 1. The next nine values match the defaults written above.
						SD.IZ[i] = Utilities.ParseInt(_buffer_parts[0], SD.IZ[i]);
						SD.Hsed[i] = Utilities.ParseFltSafe(_buffer_parts[1], SD.Hsed[i]);
						SD.W2[i] = Utilities.ParseFltSafe(_buffer_parts[2], SD.W2[i]);
						SD.Dd[i] = Utilities.ParseFltSafe(_buffer_parts[3], SD.Dd[i]);
						SD.Dp[i] = Utilities.ParseFltSafe(_buffer_parts[4], SD.Dp[i]);
						SD.KNH4[i] = Utilities.ParseFltSafe(_buffer_parts[5], SD.KNH4[i]);
						SD.KNO31[i] = Utilities.ParseFltSafe(_buffer_parts[6], SD.KNO31[i]);
						SD.KNO32[i] = Utilities.ParseFltSafe(_buffer_parts[7], SD.KNO32[i]);
						SD.DP1PO4[i] = Utilities.ParseFltSafe(_buffer_parts[8], SD.DP1PO4[i]);
						SD.SODmult[i] = Utilities.ParseFltSafe(_buffer_parts[9], SD.SODmult[i]);
					} catch {
						// A failed zone keeps whatever was assigned before the failing token, and
						// the defaults for the rest.
						errC++;
						InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
					}
				} else {
					// Each short row is logged separately, so three short zones give three code 1
					// entries.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
				}
				// As in C04, reading stops after the last zone row so the following card stays in
				// the stream.
				if (i < (wq.NSMZ - 1))
				{
					// The new token count replaces _buffer_len, so each row's length check applies
					// to that row alone.
					_buffer_len = InputUtilities.ReadDataLinev3(fi, out _buffer_parts, out _buffer);
				}
			}
		}
		/////C20----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5----*----6----*----7----*----8----*----9----*----0----*----1----*----2----*----3----*----4----*----5
		public static void ReadCard_C20(ref WaterQualityModule wq, StreamReader fi, String CardNo, IODiagnostic diag)
		{
			// Reads one row per zone of refractory routing fractions.
			String[] _buffer_parts;
			String _buffer = "";
			int errC = 0;
			do {
				_buffer = fi.ReadLine();
			} while (!(fi.EndOfStream || !(_buffer.StartsWith("C") || _buffer.StartsWith("E") || _buffer.StartsWith("!") || _buffer.StartsWith("*") || _buffer.StartsWith("$"))));
			// As in C19, this line is consumed even when NSMZ is zero.
			_buffer_parts = Regex.Split(_buffer.Trim(), "[\\s,]+");
			// The first row's token count. Later rows replace it through ReadDataLinev3.
			int _buffer_len = _buffer_parts.Length;
			// _NSMZ is captured once and used only to size the nine arrays. The loops below read
			// wq.NSMZ.
			int _NSMZ = wq.NSMZ;

			// The arrays are written through SD, so the new arrays replace the old ones on the
			// module.
			SedimentDiagenesisModule SD = wq.SD;
			// These nine arrays are allocated here, sized by wq.NSMZ, and any earlier contents are
			// discarded.
			SD.FNRP1 = new float[_NSMZ];
			SD.FNRP2 = new float[_NSMZ];
			SD.FNRP3 = new float[_NSMZ];
			SD.FPRP1 = new float[_NSMZ];
			SD.FPRP2 = new float[_NSMZ];
			SD.FPRP3 = new float[_NSMZ];
			SD.FCRP1 = new float[_NSMZ];
			SD.FCRP2 = new float[_NSMZ];
			SD.FCRP3 = new float[_NSMZ];
			// Every zone gets defaults first, so a zone whose row fails keeps valid fractions
			// rather than zeros.
			for (int i = 0; i < wq.NSMZ; i++)
			{
				// The defaults in each triple sum to 1.0, as the C20 header requires. PON and POC
				// use 0.1 + 0.8 + 0.1, and POP uses 0.1 + 0.7 + 0.2.
				SD.FNRP1[i] = 0.1F;
				SD.FNRP2[i] = 0.8F;
				SD.FNRP3[i] = 0.1F;
				SD.FPRP1[i] = 0.1F;
				SD.FPRP2[i] = 0.7F;
				SD.FPRP3[i] = 0.2F;
				SD.FCRP1[i] = 0.1F;
				SD.FCRP2[i] = 0.8F;
				SD.FCRP3[i] = 0.1F;
			}
			// Trace with NSMZ = 1. One row is parsed from the skip loop's line, and no further
			// line is read.
			for (int i = 0; i < wq.NSMZ; i++)
			{
				// Ten tokens are needed: the zone index plus nine fractions. The row "1 0.1 0.8
				// 0.1 0.1 0.7 0.2 0.1 0.8 0.1" passes.
				if (_buffer_len > 9) {
					// A parse exception partway through a row leaves the earlier fractions of that
					// zone updated and the rest at their defaults.
					try {
						// Token 0 is the zone index and is not stored, so the fractions start at
						// token 1. WriteToFile puts sd.IZ[i] in that column.
						SD.FNRP1[i] = Utilities.ParseFltSafe(_buffer_parts[1], SD.FNRP1[i]);
						SD.FNRP2[i] = Utilities.ParseFltSafe(_buffer_parts[2], SD.FNRP2[i]);
						SD.FNRP3[i] = Utilities.ParseFltSafe(_buffer_parts[3], SD.FNRP3[i]);
						SD.FPRP1[i] = Utilities.ParseFltSafe(_buffer_parts[4], SD.FPRP1[i]);
						SD.FPRP2[i] = Utilities.ParseFltSafe(_buffer_parts[5], SD.FPRP2[i]);
						SD.FPRP3[i] = Utilities.ParseFltSafe(_buffer_parts[6], SD.FPRP3[i]);
						SD.FCRP1[i] = Utilities.ParseFltSafe(_buffer_parts[7], SD.FCRP1[i]);
						SD.FCRP2[i] = Utilities.ParseFltSafe(_buffer_parts[8], SD.FCRP2[i]);
						SD.FCRP3[i] = Utilities.ParseFltSafe(_buffer_parts[9], SD.FCRP3[i]);
					} catch {
						// Code 2 marks a parse exception in one zone row. The loop still reads the
						// following zone rows.
						errC++;
						InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
					}
				} else {
					// A short row keeps that zone at its defaults and logs code 1.
					errC++;
					InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
				}
				// No line is read after the last zone, so the next card stays in the stream.
				if (i < (wq.NSMZ - 1))
				{
					// Each zone row is read only after the previous one is handled, so rows must
					// appear in zone order with no other lines between them except skipped ones.
					_buffer_len = InputUtilities.ReadDataLinev3(fi, out _buffer_parts, out _buffer);
				}
			}
		}

		/// <summary>
		/// Reads the file wq3dsd.inp and store all information in passed reference of WaterQualityModule wq.
		/// </summary>
		/// <param name="wq">Reference to WaterQualityModule object that is being populated </param>
		/// <param name="strWorkPath">string path to folder with EFDC input files</param>
        public static void ReadFromFile(WaterQualityModule wq, string strWorkPath, string fileName, IODiagnostic diag)
		{
            // The working file reported through diag is always wq3dsd.inp, whatever name is passed
            // in.
            diag.WorkingFile = "wq3dsd.inp";
            // When strWorkPath itself names an existing file, that file is opened and fileName is
            // used only in messages.
            string strFilePath = Path.Combine(strWorkPath, fileName);
            // The check of strWorkPath comes first. If a directory of that name holds fileName, it
            // is still the combined path that is used, because File.Exists is false for
            // directories.
            if ( File.Exists(strWorkPath) ) strFilePath = strWorkPath; // allow explicit path and name 
            else if (!File.Exists(strFilePath)) { Console.WriteLine("Error: File {0} does not exist!", fileName); return; }

            // This message is printed only when a file was found. The missing-file branch above
            // returns before it.
            Console.WriteLine("Reading " + fileName);

			// buffer holds only the scan line. Each ReadCard method keeps its own line buffer.
			String buffer = "";
			// The try covers opening the stream and every card read, so one exception ends the
			// whole read.
			try
			{
                // FileShare.ReadWrite lets the file be opened while another process still has it
                // open for writing.
                using (StreamReader fi = new StreamReader(new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					// Cards are found by scanning for their labels, so the order of cards in the
					// file is free except where one card reads a count set by another. C03 sets
					// ISMTS, which C04 uses, and C02 sets NSMZ, which C19 and C20 use. A label
					// that appears twice is read twice, and the later values win.
					while (!fi.EndOfStream)
					{
						// EndOfStream is tested before each ReadLine here, so buffer is never null
						// at this point.
						buffer = fi.ReadLine();
						// A line starting with "--" also discards the line after it, so that
						// second line is never checked for a card label.
						if (buffer.StartsWith("--"))
						{
							// The skipped line is read but never tested. A card label directly
							// after a "--" line is therefore missed.
							buffer = fi.ReadLine();
						}
						else if (buffer.StartsWith("C01 "))
						{
						}
						else if (buffer.StartsWith("C02 "))
						{
							// Each ReadCard call moves the shared stream forward past its own data
							// rows. The scan then resumes at the line after the card's last row.
							// The string passed is the label written to error log entries.
							ReadCard_C02(ref wq, fi, "C02 ", diag);
						}
						else if (buffer.StartsWith("C03 "))
						{
							// A label needs the trailing space. A bare "C03" line does not match
							// any branch and is passed over by the scan.
							ReadCard_C03(ref wq, fi, "C03", diag);
						}
						else if (buffer.StartsWith("C04 "))
						{
							// C04 reads no line when ISMTS is not positive. The scan then
							// continues through the C04 header lines itself and may dispatch again
							// on "C04 ONE TITLE CARD FOLLOWS:", which again reads nothing.
							ReadCard_C04(ref wq, fi, "C04", diag);
						}
						else if (buffer.StartsWith("C05 "))
						{
							// The C05 header has the label at the start of its second line, so
							// dispatch happens before the description lines.
							ReadCard_C05(ref wq, fi, "C05", diag);
						}
						else if (buffer.StartsWith("C06 "))
						{
							// Lines that match no branch, such as a data line left unread by a
							// failed card, are ignored by the scan.
							ReadCard_C06(ref wq, fi, "C06", diag);
						}
						else if (buffer.StartsWith("C07 "))
						{
							// C07 is dispatched on its column label line. The bare "C07" line
							// earlier in its header matches nothing.
							ReadCard_C07(ref wq, fi, "C07", diag);
						}
						else if (buffer.StartsWith("C08 "))
						{
							// C08 works the same way as C07.
							ReadCard_C08(ref wq, fi, "C08", diag);
						}
						else if (buffer.StartsWith("C09 "))
						{
							// C09 is dispatched on its "ONE TITLE CARD FOLLOWS:" line.
							ReadCard_C09(ref wq, fi, "C09", diag);
						}
						else if (buffer.StartsWith("C10 "))
						{
							// C10 is dispatched on its column label line.
							ReadCard_C10(ref wq, fi, "C10", diag);
						}
						else if (buffer.StartsWith("C11 "))
						{
							// C11 is dispatched on its first labelled line.
							ReadCard_C11(ref wq, fi, "C11", diag);
						}
						else if (buffer.StartsWith("C12 "))
						{
							// C12 is dispatched on its column label line.
							ReadCard_C12(ref wq, fi, "C12", diag);
						}
						else if (buffer.StartsWith("C13 "))
						{
							// C13 is read through the same dispatch, with its own token count.
							ReadCard_C13(ref wq, fi, "C13", diag);
						}
						else if (buffer.StartsWith("C14 "))
						{
							// C14 is dispatched on its "ONE TITLE CARD FOLLOWS:" line.
							ReadCard_C14(ref wq, fi, "C14", diag);
						}
						else if (buffer.StartsWith("C15 "))
						{
							// C15 is dispatched on its column label line.
							ReadCard_C15(ref wq, fi, "C15", diag);
						}
						else if (buffer.StartsWith("C16 "))
						{
							// C16 is dispatched on its first labelled line.
							ReadCard_C16(ref wq, fi, "C16", diag);
						}
						else if (buffer.StartsWith("C17 "))
						{
							// C17 is dispatched on its first "C17 " line. The reader skips the
							// second one.
							ReadCard_C17(ref wq, fi, "C17", diag);
						}
						else if (buffer.StartsWith("C18 "))
						{
							// C18 is dispatched on its first labelled line.
							ReadCard_C18(ref wq, fi, "C18", diag);
						}
						else if (buffer.StartsWith("C19 "))
						{
							// C19 depends on wq.NSMZ and the existing zone arrays, both of which
							// must be ready when this line is reached.
							ReadCard_C19(ref wq, fi, "C19", diag);
						}
						else if (buffer.StartsWith("C20 "))
						{
							// C20 allocates its own arrays from wq.NSMZ, so only the zone count
							// has to be set before it.
							ReadCard_C20(ref wq, fi, "C20", diag);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the read. Cards already read keep the values they set on wq.
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C1(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Every line this and the other CardHeader methods write after the first starts with C
            // or $, so the card readers skip it on the way to the data line. A header line
            // starting with any other character would be parsed as data if it followed a card
            // label line.
            StringWriter text = new StringWriter();
            // This line starts with '#', which the card readers do not skip. It comes before the
            // first card label, so the scan in ReadFromFile never hands it to a card reader.
            text.WriteLine("# <-- first character '#' signifies this is an extended annotation file");
            // The separator starts with "C", so the card readers skip it when it falls between a
            // label line and a data line.
            text.WriteLine(strSeparator);
            // This line starts with "C01 ", so ReadFromFile's C01 branch matches it and does
            // nothing. The title lines written after it are then scanned like any other line, and
            // a title starting with a card label such as "C05 " would be dispatched as that card.
            text.WriteLine("C01  MAIN TITLE CARDS");
            // Lines holding only "C" keep the header readable. They match no label and are skipped
            // by the card readers.
            text.WriteLine("C");
            text.WriteLine("C  TITLE(M), M=1,3");
            text.WriteLine("C");
            // WriteToFile follows this with two title lines and one fixed line. ReadFromFile does
            // not read any of them back.
            text.WriteLine("C01 THREE TITLE CARDS FOLLOW:");
            // The returned text ends with a line break, so WriteToFile can write the data rows
            // straight after it.
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
        public static void CardHeader_C2(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Each CardHeader method builds its text in a fresh StringWriter and returns it
            // through the out parameter. The model and format arguments are not read.
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // ReadFromFile dispatches on this line. ReadCard_C02 then skips the lines below down
            // to the data line.
            text.WriteLine("C02 PROGRAM CONTROL SWITCHES");
            text.WriteLine("C");
            text.WriteLine("C   ONE TITLE CARD FOLLOWS:");
            // Lines starting with "$" are skipped by the card readers and match no label in the
            // scan.
            text.WriteLine("$ C02  I/O control variables $");
            // A bare "C02" line has no trailing space, so it never triggers a second dispatch.
            text.WriteLine("C02");
            text.WriteLine("C    NSMZ = number of zones for spatially varying parameters in sediment");
            text.WriteLine("C           processes model");
            text.WriteLine("C  ISMICi = initial conditions switch");
            text.WriteLine("C           =0, constant ICs specified on Cards 17 and 18 below");
            text.WriteLine("C           =1, ICs read from file WQSDICI.INP");
            text.WriteLine("C           =2, ICs read from restart file WQSDRST.INP");
            text.WriteLine("C  ISMRST = write final spatial distributions to restart file WQSDRST.OUT");
            text.WriteLine("C           =0, do not write to restart file");
            text.WriteLine("C           =1, write to restart file");
            text.WriteLine("C ISMHYST = activate hysteresis in benthic mixing");
            text.WriteLine("C           =0, not activated");
            text.WriteLine("C           =1, activated");
            text.WriteLine("C   ISMZB = activate diagnostic output for FUNCTION ZBRENT to file ZBRENT.LOG");
            text.WriteLine("C           =0, not activated");
            text.WriteLine("C           =1, activated");
            text.WriteLine("C");
            // This column label starts with "C02 " but is consumed by the skip loop in
            // ReadCard_C02, because the dispatch already happened on an earlier line.
            text.WriteLine("C02     NSMZ     ISMICi     ISMRST    ISMHYST      ISMZB");
            // WriteToFile writes this header and then a single C02 data line.
            header = text.ToString();
     
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
        public static void CardHeader_C3(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C03. The later label line starting with "C03 " is
            // skipped as a comment.
            text.WriteLine("C03  OUTPUT CONTROL VARIABLES");
            // The description lines all start with "C", so they are never parsed as data.
            text.WriteLine("C   ISMTS = number of time series output locations; ISMTS should be");
            text.WriteLine("C           less than or equal to NWQTS on Card C02 in file WQ3DWC.INP.");
            text.WriteLine("C  TSMTSB = begin writing output time-series data on this day");
            text.WriteLine("C  TSMTSE = end writing output time-series data on this day");
            text.WriteLine("C  SMTSDT = write to output time-series file at this interval (hours)");
            text.WriteLine("C           =24.0 for daily averages (solar day)");
            text.WriteLine("C           =24.8412 for average over M2 tide (lunar day)");
            text.WriteLine("C isSDBIN = switch to activate writing benthic flux rates to a binary output");
            text.WriteLine("C           file WQSDTS.BIN.  All cells in model domain are saved to this file.");
            text.WriteLine("C           =0, not activated");
            text.WriteLine("C           =1, activated");
            text.WriteLine("C           < 0 EE Linkage activated.  ABS(isSDBIN) is EE write interval.");
            // This column order must match the token indices in ReadCard_C03: ISMTS, TSMTSB,
            // TSMTSE, SMTSDT, isSDBIN.
            text.WriteLine("C03    ISMTS     TSMTSB     TSMTSE     SMTSDT     isSDBIN");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
        public static void CardHeader_C4(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C04, which reads no line at all when ISMTS is not
            // positive.
            text.WriteLine("C04  LOCATIONS OF OUTPUT CELLS");
            // The C04 header description lines start with "C", so the skip loop passes over all of
            // them.
            text.WriteLine("C  These cells will be written to the ASCII files WQSDTS1.OUT and WQSDTS2.OUT");
            text.WriteLine("C  ISMTSI = I-cell indes number");
            text.WriteLine("C  JSMTSJ = J-cell index number");
            text.WriteLine("C    ");
            text.WriteLine("C  Followed by a flag (0 or 1) for every NTSSMV variable");
            text.WriteLine("C    ");
            text.WriteLine("C");
            // When ISMTS is positive, this line is consumed by ReadCard_C04's skip loop. Otherwise
            // the scan sees it and dispatches C04 again.
            text.WriteLine("C04 ONE TITLE CARD FOLLOWS:");
            // This label starts with $ so the skip loop in ReadCard_C04 passes over it.
            text.WriteLine("$     ISMTSI     ISMTSJ     (ICSMTS(NW,M),NW=1,NTSSMV) ");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C5(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C05. The label line "C05  DifT" below is skipped as a
            // comment.
            text.WriteLine("C05  DIFFUSION COEFFICIENT");
            text.WriteLine("C    DifT = diffusion coefficient for sediment temperature (m2/sec)");
            text.WriteLine("C");
            // The label line names the single value on the card.
            text.WriteLine("C05  DifT");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C6(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C06. Every later header line of the card starts with C
            // or $.
            text.WriteLine("C06  ONE TITLE CARD FOLLOWS:");
            // The title line starts with "$", so both the scan and the card reader ignore it.
            text.WriteLine("$ C06 Spatially constant parameters to split depositional fluxes to Gi classes $");
            text.WriteLine("C06");
            text.WriteLine("C   FNBc1 = fraction of PON from Cyanobacteria routed to G1 class");
            text.WriteLine("C   FNBc2 = fraction of PON from Cyanobacteria routed to G2 class");
            text.WriteLine("C   FNBc3 = fraction of PON from Cyanobacteria routed to G3 class");
            text.WriteLine("C           Note:  FNBc1 + FNBc2 + FNBc3 = 1.0");
            text.WriteLine("C   FNBd1 = fraction of PON from diatom algae group routed to G1 class");
            text.WriteLine("C   FNBd2 = fraction of PON from diatom algae group routed to G2 class");
            text.WriteLine("C   FNBd3 = fraction of PON from diatom algae group routed to G3 class");
            text.WriteLine("C           Note:  FNBd1 + FNBd2 + FNBd3 = 1.0");
            text.WriteLine("C   FNBg1 = fraction of PON from green algae group routed to G1 class");
            text.WriteLine("C   FNBg2 = fraction of PON from green algae group routed to G2 class");
            text.WriteLine("C   FNBg3 = fraction of PON from green algae group routed to G3 class");
            text.WriteLine("C           Note:  FNBg1 + FNBg2 + FNBg3 = 1.0");
            text.WriteLine("C");
            // This label line begins with "C06 " but comes after the dispatch, so the skip loop in
            // ReadCard_C06 consumes it.
            text.WriteLine("C06    FNBc1     FNBc2     FNBc3     FNBd1     FNBd2     FNBd3     FNBg1     FNBg2     FNBg3");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C7(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // A line holding only "C07" does not match the "C07 " label, so the read is triggered
            // by the column label line at the end of this header.
            text.WriteLine("C07");
            text.WriteLine("C   FPBc1 = fraction of POP from Cyanobacteria routed to G1 class");
            text.WriteLine("C   FPBc2 = fraction of POP from Cyanobacteria routed to G2 class");
            text.WriteLine("C   FPBc3 = fraction of POP from Cyanobacteria routed to G3 class");
            text.WriteLine("C           Note:  FPBc1 + FPBc2 + FPBc3 = 1.0");
            text.WriteLine("C   FPBd1 = fraction of POP from diatom algae group routed to G1 class");
            text.WriteLine("C   FPBd2 = fraction of POP from diatom algae group routed to G2 class");
            text.WriteLine("C   FPBd3 = fraction of POP from diatom algae group routed to G3 class");
            text.WriteLine("C           Note:  FPBd1 + FPBd2 + FPBd3 = 1.0");
            text.WriteLine("C   FPBg1 = fraction of POP from green algae group routed to G1 class");
            text.WriteLine("C   FPBg2 = fraction of POP from green algae group routed to G2 class");
            text.WriteLine("C   FPBg3 = fraction of POP from green algae group routed to G3 class");
            text.WriteLine("C           Note:  FPBd1 + FPBd2 + FPBd3 = 1.0");
            text.WriteLine("C");
            // This is the line ReadFromFile dispatches on. The data line written after it is the
            // next line ReadCard_C07 does not skip.
            text.WriteLine("C07    FPBc1     FPBc2     FPBc3     FPBd1     FPBd2     FPBd3     FPBg1     FPBg2     FPBg3");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C8(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // As with C07, the bare "C08" line does not trigger the read. The column label line
            // does.
            text.WriteLine("C08");
            text.WriteLine("C   FCBc1 = fraction of POC from Cyanobacteria routed to G1 class");
            text.WriteLine("C   FCBc2 = fraction of POC from Cyanobacteria routed to G2 class");
            text.WriteLine("C   FCBc3 = fraction of POC from Cyanobacteria routed to G3 class");
            text.WriteLine("C           Note:  FCBc1 + FCBc2 + FCBc3 = 1.0");
            text.WriteLine("C   FCBd1 = fraction of POC from diatom algae group routed to G1 class");
            text.WriteLine("C   FCBd2 = fraction of POC from diatom algae group routed to G2 class");
            text.WriteLine("C   FCBd3 = fraction of POC from diatom algae group routed to G3 class");
            text.WriteLine("C           Note:  FCBd1 + FCBd2 + FCBd3 = 1.0");
            text.WriteLine("C   FCBg1 = fraction of POC from green algae group routed to G1 class");
            text.WriteLine("C   FCBg2 = fraction of POC from green algae group routed to G2 class");
            text.WriteLine("C   FCBg3 = fraction of POC from green algae group routed to G3 class");
            text.WriteLine("C           Note:  FCBd1 + FCBd2 + FCBd3 = 1.0");
            text.WriteLine("C");
            text.WriteLine("C08    FCBc1     FCBc2     FCBc3     FCBd1     FCBd2     FCBd3     FCBg1     FCBg2     FCBg3");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C9(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This is the line ReadFromFile dispatches on for C09.
            text.WriteLine("C09 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C09 Spatially constant parameters for diagenesis $");
            text.WriteLine("C09");
            text.WriteLine("C   KPON1 = Decay rate of PON at 20 degC in Layer 2 for G1 class (1/day)");
            text.WriteLine("C   KPON2 = Decay rate of PON at 20 degC in Layer 2 for G2 class (1/day)");
            text.WriteLine("C   KPON3 = Decay rate of PON at 20 degC in Layer 2 for G3 class (1/day)");
            text.WriteLine("C   KPOP1 = Decay rate of POP at 20 degC in Layer 2 for G1 class (1/day)");
            text.WriteLine("C   KPOP2 = Decay rate of POP at 20 degC in Layer 2 for G2 class (1/day)");
            text.WriteLine("C   KPOP3 = Decay rate of POP at 20 degC in Layer 2 for G3 class (1/day)");
            text.WriteLine("C   KPOC1 = Decay rate of POC at 20 degC in Layer 2 for G1 class (1/day)");
            text.WriteLine("C   KPOC2 = Decay rate of POC at 20 degC in Layer 2 for G2 class (1/day)");
            text.WriteLine("C   KPOC3 = Decay rate of POC at 20 degC in Layer 2 for G3 class (1/day)");
            text.WriteLine("C");
            // The skip loop in ReadCard_C09 consumes this label line, and the data line follows.
            text.WriteLine("C09    KPON1     KPON2     KPON3     KPOP1     KPOP2     KPOP3     KPOC1     KPOC2     KPOC3");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C10(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // The bare "C10" line does not match "C10 ". The read is triggered by the column label
            // line below.
            text.WriteLine("C10");
            text.WriteLine("C   ThKN1 = Constant for temperature adjustment for KPON1 (unitless)");
            text.WriteLine("C   ThKN2 = Constant for temperature adjustment for KPON2 (unitless)");
            text.WriteLine("C   ThKN3 = Constant for temperature adjustment for KPON3 (unitless)");
            text.WriteLine("C   ThKP1 = Constant for temperature adjustment for KPOP1 (unitless)");
            text.WriteLine("C   ThKP2 = Constant for temperature adjustment for KPOP2 (unitless)");
            text.WriteLine("C   ThKP3 = Constant for temperature adjustment for KPOP3 (unitless)");
            text.WriteLine("C   ThKC1 = Constant for temperature adjustment for KPOC1 (unitless)");
            text.WriteLine("C   ThKC2 = Constant for temperature adjustment for KPOC2 (unitless)");
            text.WriteLine("C   ThKC3 = Constant for temperature adjustment for KPOC3 (unitless)");
            text.WriteLine("C");
            // This column label line is the one that triggers ReadCard_C10.
            text.WriteLine("C10    ThKN1     ThKN2     ThKN3     ThKP1     ThKP2     ThKP3     ThKC1     ThKC2     ThKC3");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C11(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C11. The later "C11" and "C11     rM1 ..." lines are
            // consumed by its skip loop.
            text.WriteLine("C11 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C11 Spatially constant parameters common to sediment flux $");
            text.WriteLine("C11");
            text.WriteLine("C     rM1 = Solid concentrations in Layer 1 (Kg/L)");
            text.WriteLine("C     rM2 = Solid concentrations in Layer 2 (Kg/L)");
            text.WriteLine("C    ThDd = Constant for temperature adjustment for Dd (unitless)");
            text.WriteLine("C    ThDp = Constant for temperature adjustment for Dp (unitless)");
            text.WriteLine("C   GPOCr = Reference concentration for GPOC(1) (gC/m^3)");
            text.WriteLine("C    KMDp = Particle mixing half-saturation constant for oxygen (mg/L)");
            text.WriteLine("C     KST = First-order decay rate for accumulated benthic stress (1/day)");
            text.WriteLine("C   DpMIN = Minimum diffusion coefficient for particle mixing (m^2/d)");
            text.WriteLine("C   RBIBT = Ratio of bio-irrigation to bioturbation (unitless)");
            text.WriteLine("C");
            // The column order here matches the token indices in ReadCard_C11.
            text.WriteLine("C11     rM1      rM2      ThDd     ThDp     GPOCr    KMDp     KST     DpMIN    RBIBT");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C12(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // The bare "C12" line does not match. ReadCard_C12 is triggered by the "C12    O2BSc"
            // label line.
            text.WriteLine("C12");
            text.WriteLine("C   O2BSc = Critical overlying oxygen concentration below which benthic");
            text.WriteLine("C           hysteresis occurs (mg/L)");
            text.WriteLine("C   TDMBS = Time duration for which the maximum or minimum stress is");
            text.WriteLine("C           retained (days)");
            text.WriteLine("C   TCMBS = Critical hypoxia duration; if less than this value, no");
            text.WriteLine("C           hysteresis occurs (days)");
            text.WriteLine("C");
            // This column label line triggers ReadCard_C12, and the data line follows it.
            text.WriteLine("C12    O2BSc     TDMBS     TCMBS");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C13(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C13.
            text.WriteLine("C13 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C13 Spatially constant parameters for NH4, NO3 & PO4 flux $");
            text.WriteLine("C13");
            text.WriteLine("C   P1NH4 = Partition coefficient, ratio of particulate to dissolved NH4");
            text.WriteLine("C           in layer 1 (L/Kg)");
            text.WriteLine("C   P2NH4 = Partition coefficient, ratio of particulate to dissolved NH4");
            text.WriteLine("C           in layer 2 (L/Kg)");
            text.WriteLine("C   KMNH4 = Nitrification half-sat. constant for ammonium (gN/m^3)");
            text.WriteLine("C KMNH4O2 = Nitrification half-sat. constant for dissolved oxygen (gO2/m^3)");
            text.WriteLine("C   ThNH4 = Constant for temperature adjustment for KNH4 (unitless)");
            text.WriteLine("C   ThNO3 = Constant for temperature adjustment for KNO31 and KNO32 (unitless)");
            text.WriteLine("C   P2PO4 = Partition coefficient, ratio of particulate to dissolved PO4");
            text.WriteLine("C            in layer 2 (L/Kg)");
            text.WriteLine("C  DOcPO4 = Critical dissolved oxygen for PO4 sorption (mg/L)");
            text.WriteLine("C");
            // This label lists eight columns, matching the eight tokens ReadCard_C13 expects.
            text.WriteLine("C13    P1NH4     P2NH4     KMNH4     KMNH4O2     ThNH4     ThNO3     P2PO4     DOcPO4");
            header = text.ToString();
        }

        /// <summary>
        /// Passes back the header for the given CardNo. 
        /// </summary>
        public static void CardHeader_C14(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C14.
            text.WriteLine("C14 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C14 Spatially constant parameters for H2S/CH4 flux and SOD $");
            text.WriteLine("C14");
            text.WriteLine("C   P1H2S = Partition coefficient for H2S in Layer 1 (L/kg)");
            text.WriteLine("C   P2H2S = Partition coefficient for H2S in Layer 2 (L/kg)");
            text.WriteLine("C  KH2Sd1 = Reaction velocity for dissolved sulfide oxidation in");
            text.WriteLine("C           Layer 1 at 20 degC (m/day)");
            text.WriteLine("C  KH2Sp1 = Reaction velocity for particulate sulfide oxidation in");
            text.WriteLine("C           Layer 1 at 20 degC (m/day)");
            text.WriteLine("C   ThH2S = Constant for temperature adjustment for KH2Sd1 and KH2Sp1 (unitless)");
            text.WriteLine("C   KMH2S = Constant to normalize the sulfide oxidation rate for oxygen (mgO2/L)");
            text.WriteLine("C    KCH4 = Reaction velocity for methane oxidation in layer 1 at 20 degC (m/day)");
            text.WriteLine("C   ThCH4 = Constant for temperature adjustment for KCH4 (unitless)");
            text.WriteLine("C  cSHSCH = Critical salinity; less than this value CH4 is produced,");
            text.WriteLine("C           above this value H2S is produced (g/L)");
            text.WriteLine("C");
            text.WriteLine("C14    P1H2S    P2H2S    KH2Sd1   KH2Sp1   ThH2S    KMH2S    KCH4     ThCH4    cSHSCH");
            header = text.ToString();
        }

        /// <summary>
        /// Passes back the header for the given CardNo. 
        /// </summary>
        public static void CardHeader_C15(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // The bare "C15" line does not match. The column label line triggers ReadCard_C15.
            text.WriteLine("C15");
            text.WriteLine("C    aO2C = Stoichiometric coefficient for carbon diagenesis consumed");
            text.WriteLine("C           by H2S oxidation (gO2/gC)");
            text.WriteLine("C  aO2NO3 = Stoichiometric coefficient for carbon diagenesis consumed");
            text.WriteLine("C           by denitritrification (gO2/gN)");
            text.WriteLine("C  aO2NH4 = Stoichiometric coefficient for carbon diagenesis consumed");
            text.WriteLine("C           by nitrification (gO2/gN)");
            text.WriteLine("C");
            // This column label line triggers ReadCard_C15.
            text.WriteLine("C15    aO2C     aO2NO3     aO2NH4");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C16(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C16.
            text.WriteLine("C16 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C16 Spatially constant parameters for SILICA $");
            text.WriteLine("C16");
            text.WriteLine("C     KSi = First order dissolution rate for particulate biogenic silica");
            text.WriteLine("C           (PSi) at 20 degC in layer 2 (1/day)");
            text.WriteLine("C    ThSi = Constant for temperature adjustment of KSi (unitless)");
            text.WriteLine("C   KMPSi = Silica dissolution half-saturation constant for PSi (g Si/m^3)");
            text.WriteLine("C   SiSat = Saturation concentration of silica in pore water (g Si/m^3)");
            text.WriteLine("C    P2Si = Partition coefficient for Si in Layer 2, controls sorption");
            text.WriteLine("C           of dissolved silica to solids (L/Kg)");
            text.WriteLine("C   DP1Si = factor that enhances sorption of silica in layer 1 when D.O.");
            text.WriteLine("C           exceeds DOcSi (unitless)");
            text.WriteLine("C   DOcSi = Critical dissolved oxygen for silica sorption in layer 1 (mg/L)");
            text.WriteLine("C DetFPSi = Detrital flux of particulate biogenic silica from sources");
            text.WriteLine("C           other than diatom algae (gSi/m^2/d)");
            text.WriteLine("C");
            text.WriteLine("C16    KSi     ThSi     KMPSi     SiSat     P2Si     DP1Si     DOcSi     DetFPSi");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C17(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This first "C17 " line is the one ReadFromFile dispatches on.
            text.WriteLine("C17 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C17 Spatially constant ICs $");
            text.WriteLine("C17");
            text.WriteLine("C   CPON1 = Conc. Particulate Org. Nitrogen in G-class 1 (g/m^3)");
            text.WriteLine("C   CPON2 = Conc. Particulate Org. Nitrogen in G-class 2 (g/m^3)");
            text.WriteLine("C   CPON3 = Conc. Particulate Org. Nitrogen in G-class 3 (g/m^3)");
            text.WriteLine("C   CPOP1 = Conc. Particulate Org. Phosphorus in G-class 1 (g/m^3)");
            text.WriteLine("C   CPOP2 = Conc. Particulate Org. Phosphorus in G-class 2 (g/m^3)");
            text.WriteLine("C   CPOP3 = Conc. Particulate Org. Phosphorus in G-class 3 (g/m^3)");
            text.WriteLine("C   CPOC1 = Conc. Particulate Org. Carbon in G-class 1 (g/m^3)");
            text.WriteLine("C   CPOC2 = Conc. Particulate Org. Carbon in G-class 2 (g/m^3)");
            text.WriteLine("C   CPOC3 = Conc. Particulate Org. Carbon in G-class 3 (g/m^3)");
            text.WriteLine("C");
            // This is the second line starting with "C17 ". Dispatch already happened on the first
            // one, so the card reader skips this line.
            text.WriteLine("C17 ONE TITLE CARD FOLLOWS:");
            // The "$" column label line is skipped by ReadCard_C17's loop, so the data line comes
            // next.
            text.WriteLine("$    CPON1     CPON2     CPON3     CPOP1     CPOP2     CPOP3     CPOC1     CPOC2     CPOC3");
            header = text.ToString();
        }

        /// <summary>
        /// Passes back the header for the given CardNo.
        /// </summary>
        public static void CardHeader_C18(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C18. The later "C18 ONE TITLE CARD FOLLOWS:" line is
            // skipped by the card reader.
            text.WriteLine("C18 Spatially constant initial conditions");
            text.WriteLine("C   C1NH4 = Conc. NH4-N in layer 1 (g/m^3)");
            text.WriteLine("C   C2NH4 = Conc. NH4-N in layer 2 (g/m^3)");
            text.WriteLine("C   C2NO3 = Conc. NO3-N in layer 2 (g/m^3)");
            text.WriteLine("C   C2PO4 = Conc. PO4-P in layer 2 (g/m^3)");
            text.WriteLine("C   C2H2S = Conc. Sulfide (H2S) in layer 2 (g/m^3)");
            text.WriteLine("C    CPSi = Conc. Particulate biogenic silica in layer 2 (g/m^3)");
            text.WriteLine("C    C2Si = Conc. Dissolved available silica in layer 2 (g/m^3)");
            text.WriteLine("C    CBSt = Initial accumulated benthic stress (days)");
            text.WriteLine("C      GT = Initial sediment temperature (degC)");
            text.WriteLine("C");
            // This is the second line starting with "C18 ". By now the card reader is already
            // skipping toward the data.
            text.WriteLine("C18 ONE TITLE CARD FOLLOWS:");
            // The "$" line is skipped, and the C18 data line follows it.
            text.WriteLine("$    C1NH4     C2NH4     C2NO3     C2PO4     C2H2S     CPSi     C2Si     CBSt     GT");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C19(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C19, which then reads one data row per zone.
            text.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C19 Spatially varying parameters: physical and rate velocity $");
            text.WriteLine("C19");
            text.WriteLine("C      IZ = zone for spatially variable parameters in SPM");
            text.WriteLine("C    Hsed = total diagenesis sediment thickness (meters)");
            text.WriteLine("C      W2 = sediment burial rate (cm/year)");
            text.WriteLine("C      Dd = diffusion coefficient in pore water (m2/day)");
            text.WriteLine("C      Dp = apparent diffusion coefficient for particle mixing (m2/day)");
            text.WriteLine("C    KNH4 = optimal reaction velocity for nitrification at 20 degC (m/day)");
            text.WriteLine("C   KNO31 = reaction velocity for denitrification in layer 1 at 20 degC (m/day)");
            text.WriteLine("C   KNO32 = reaction velocity for denitrification in layer 2 at 20 degC (m/day)");
            text.WriteLine("C  DP1PO4 = factor to enhance sorption of PO4 in layer 1 when DO is");
            text.WriteLine("C           less than DOcPO4 (unitless)");
            text.WriteLine("C SODmult = factor to enhance magnitude of sediment oxygen demand (unitless)");
            text.WriteLine("C");
            // This second "C19 " line falls inside ReadCard_C19's skip loop and does not dispatch
            // again.
            text.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            // After this "$" line come the NSMZ zone rows, with no header lines between them.
            text.WriteLine("$    IZ     Hsed     W2     Dd     Dp     KNH4     KNO31     KNO32     DP1PO4     SODmult");
            header = text.ToString();
        }

		/// <summary>
		/// Passes back the header for the given CardNo. 
		/// </summary>
		public static void CardHeader_C20(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter text = new StringWriter();
            text.WriteLine(strSeparator);
            // This line triggers ReadCard_C20. The zone index in column 0 of each row is not
            // stored on read.
            text.WriteLine("C20 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$ C20 Spatially varying parameters: distribution coefficients for RPOM $");
            text.WriteLine("C20");
            text.WriteLine("C      IZ = zone index for spatially variable parameters");
            text.WriteLine("C   FNRP1 = fraction of water column refractory PON routed to G-class 1");
            text.WriteLine("C   FNRP2 = fraction of water column refractory PON routed to G-class 2");
            text.WriteLine("C   FNRP3 = fraction of water column refractory PON routed to G-class 3");
            text.WriteLine("C           Note:  FNRP1 + FNRP2 + FNRP3 = 1.0");
            text.WriteLine("C   FPRP1 = fraction of water column refractory POP routed to G-class 1");
            text.WriteLine("C   FPRP2 = fraction of water column refractory POP routed to G-class 2");
            text.WriteLine("C   FPRP3 = fraction of water column refractory POP routed to G-class 3");
            text.WriteLine("C           Note:  FPRP1 + FPRP2 + FPRP3 = 1.0");
            text.WriteLine("C   FCRP1 = fraction of water column refractory POC routed to G-class 1");
            text.WriteLine("C   FCRP2 = fraction of water column refractory POC routed to G-class 2");
            text.WriteLine("C   FCRP3 = fraction of water column refractory POC routed to G-class 3");
            text.WriteLine("C           Note:  FCRP1 + FCRP2 + FCRP3 = 1.0");
            text.WriteLine("C");
            // This repeated label line is consumed by ReadCard_C20's skip loop.
            text.WriteLine("C20 ONE TITLE CARD FOLLOWS:");
            text.WriteLine("$    IZ     FNRP1     FNRP2     FNRP3     FPRP1     FPRP2     FPRP3     FCRP1     FCRP2     FCRP3");
            header = text.ToString();
        }

		/// <summary>
		/// Writes the file wq3dsd.inp using the data in the passed Model, to strPath.
		/// </summary>
		public static void WriteToFile(Model model, string strPath, string strFileMDB)
        {
            String _StringFormatValue;
            String _StringFormatHeader;
            Int32 _ValueLength = Settings.ValueLength;
            Int32 _HeightPrec = Settings.HeightPrec;
            String _strValLength = _ValueLength.ToString();
            String ValLenFlt = " {0," + _strValLength + "}";
            String ValLenE = " {0," + _strValLength + ":D}";
            _StringFormatValue = "   " + ValLenE;
            _StringFormatHeader = "   " + ValLenFlt;

            // The module is read from model.WQModule. The reader takes a WaterQualityModule
            // directly, so both paths act on the same kind of object.
            WaterQualityModule wqSD = model.WQModule;
            SedimentDiagenesisModule sd = wqSD.SD;

            // Cards are written in list order, C01 to C20. That puts C02 before C19 and C20, and
            // C03 before C04, which is what the reader needs.
            List<InputCard> Cards = WaterQualityCards();
            try
            {
                // The whole path is lowercased, including directory names, so "Run/WQ3DSD.INP" is
                // written as "run/wq3dsd.inp". On a case-sensitive file system that can be a
                // different directory. An existing file is overwritten.
                using (StreamWriter fo = new StreamWriter(strPath.ToLower()))
                {
                    // Each pass writes one card: its header text first, then its data rows.
                    for (int c = 0; c < Cards.Count; c++)
                    {
                        // cli is the card's zero-padded label from WaterQualityCards, used to
                        // choose the data branch below.
                        String cli = Cards[c].Name;
                        // footer receives the header text built by the card's CardHeader method.
                        String footer = "";
                        // A card with no header function leaves footer as the empty string, so
                        // only its data lines are written.
                        Cards[c].Function?.Invoke(model, out footer, InputFormat.EEMS10);  // write header section
                        // Write is used instead of WriteLine because the header text already ends
                        // with a line break.
                        fo.Write(footer);

                        if (cli == "C01") {
                            // Title must hold at least two entries. The third title line is fixed
                            // text.
                            fo.WriteLine(wqSD.Title[0]);
                            fo.WriteLine(wqSD.Title[1]);
                            // This fixed line starts with "O", which matches no card label, so
                            // ReadFromFile passes over it.
                            fo.WriteLine("Opened and used only when IWQBEN=1");
                        } 
                        else if (cli == "C02")
                        { // C02
                            // The third column is model.Restart.ISRESTO. ReadCard_C02 does not
                            // store it back.
                            fo.WriteLine(" {0,11:D} {1,10:D} {2,10:D} {3,10:D} {4,10:D}", sd.iSMZ, sd.iICI, model.Restart.ISRESTO, sd.iHyst, sd.iZB);
                        }
                        else if (cli == "C03")
                        {
                            // The leading literal space makes every data line start with a blank,
                            // which the card readers' skip loop does not treat as a comment. Only
                            // ISMTS uses D. The other four use G, so SMTSDT = 24.8412 is written
                            // as "24.8412".
                            fo.WriteLine(" {0,11:D} {1,10:G} {2,10:G} {3,10:G} {4,11:G}", sd.ISMTS, sd.TSMTSB, sd.TSMTSE, sd.SMTSDT, sd.ISSDBIN);
                        }
                        else if (cli == "C04")
                        {
                            // If any of the three location arrays is null, only the C04 header is
                            // written, with no rows.
                            if (sd.ISMTSI != null && sd.ISMTSJ != null && sd.ICSMTS != null)
                            {
                                // Each row is I, J and then NTSSMV flags, in the order
                                // ReadCard_C04 reads them. The row count comes from ISMTS, so the
                                // arrays must hold at least that many locations.
                                for (int i = 0; i < sd.ISMTS; i++)
                                {
                                    // Values use a width of 5 with no literal separator, so I = 12
                                    // and J = 40 give "   12   40".
                                    fo.Write("{0,5:D}", sd.ISMTSI[i]);
                                    fo.Write("{0,5:D}", sd.ISMTSJ[i]);
                                    for (int ii = 0; ii < wqSD.NTSSMV; ii++)
                                    {
                                        fo.Write("{0,5:D}", sd.ICSMTS[i, ii]);
                                    }

                                    fo.WriteLine();
                                }
                            }
                        }
                        else if (cli == "C05")
                        {
                            // The custom format gives a four-digit mantissa and a minus sign only
                            // on negative exponents. For example, 0.0000015 is written as 1.500E-6
                            // and 40 as 4.000E1.
                            fo.WriteLine("{0,7:0.000E-0}", sd.DifT);
                        }
                        else if (cli == "C06")
                        {
                            // The literal spaces between placeholders keep tokens apart even when
                            // a value is wider than its field, because the reader splits on
                            // whitespace, not on columns.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.FNBc1, sd.FNBc2, sd.FNBc3, sd.FNBd1, sd.FNBd2, sd.FNBd3, sd.FNBg1, sd.FNBg2, sd.FNBg3);
                        }
                        else if (cli == "C07")
                        {
                            // The layout is the same nine columns as C06, in the order
                            // ReadCard_C07 reads them.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.FPBc1, sd.FPBc2, sd.FPBc3, sd.FPBd1, sd.FPBd2, sd.FPBd3, sd.FPBg1, sd.FPBg2, sd.FPBg3);
                        }
                        else if (cli == "C08")
                        {
                            // The layout is the same nine columns as C06, in the order
                            // ReadCard_C08 reads them.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.FCBc1, sd.FCBc2, sd.FCBc3, sd.FCBd1, sd.FCBd2, sd.FCBd3, sd.FCBg1, sd.FCBg2, sd.FCBg3);
                        }
                        else if (cli == "C09")
                        {
                            // KPOP2 alone uses four significant digits, so 0.0018567 is written as
                            // 0.001857 and reads back rounded.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G4} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.KPON1, sd.KPON2, sd.KPON3, sd.KPOP1, sd.KPOP2, sd.KPOP3, sd.KPOC1, sd.KPOC2, sd.KPOC3);
                        }
                        else if (cli == "C10")
                        {
                            // The nine ThK constants are written in the same order as the C09
                            // rates, matching ReadCard_C10.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.ThKN1, sd.ThKN2, sd.ThKN3, sd.ThKP1, sd.ThKP2, sd.ThKP3, sd.ThKC1, sd.ThKC2, sd.ThKC3);
                        }
                        else if (cli == "C11")
                        {
                            // The column order here must match the token indices in ReadCard_C11:
                            // rM1, rM2, ThDd, ThDp, GPOCr, KMDp, KST, DpMIN, RBIBT.
                            fo.WriteLine(" {0,10:G} {1,8:G} {2,9:G} {3,8:G} {4,9:G} {5,7:G} {6,7:G} {7,9:G} {8,8:G}",
                                sd.rM1, sd.rM2, sd.ThDd, sd.ThDp, sd.GPOCr, sd.KMDp, sd.KST, sd.DpMIN, sd.RBIBT);
                        }
                        else if (cli == "C12")
                        {
                            // The three hysteresis values are written in the order ReadCard_C12
                            // reads them: O2BSc, TDMBS, TCMBS.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G}", sd.O2BSc, sd.TDMBS, sd.TCMBS);
                        }
                        else if (cli == "C13")
                        {
                            // There are eight columns, matching the eight tokens ReadCard_C13
                            // reads.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,11:G} {4,9:G} {5,9:G} {6,9:G} {7,10:G}",
                                sd.P1NH4, sd.P2NH4, sd.KMNH4, sd.KMNH4O2, sd.ThNH4, sd.ThNO3, sd.P2PO4, sd.DOcPO4);
                        }
                        else if (cli == "C14")
                        {
                            // The column order matches ReadCard_C14, from P1H2S to cSHSCH.
                            fo.WriteLine(" {0,11:G} {1,9:G} {2,8:G} {3,8:G} {4,7:G} {5,8:G} {6,7:G} {7,9:G} {8,9:G}",
                                sd.P1H2S, sd.P2H2S, sd.KH2Sd1, sd.KH2Sp1, sd.ThH2S, sd.KMH2S, sd.KCH4, sd.ThCH4, sd.cSHSCH);
                        }
                        else if (cli == "C15")
                        {
                            // The order is aO2C, aO2NO3, aO2NH4, as in ReadCard_C15. The JSON
                            // layout lists them the other way round.
                            fo.WriteLine(" {0,10:G} {1,10:G} {2,10:G}",
                                sd.aO2C, sd.aO2NO3, sd.aO2NH4);
                        }
                        else if (cli == "C16")
                        {
                            // There are eight columns, matching the eight tokens ReadCard_C16
                            // reads.
                            fo.WriteLine(" {0,9:G} {1,8:G} {2,9:G} {3,9:G} {4,8:G} {5,9:G} {6,9:G} {7,11:G}",
                                sd.KSi, sd.ThSi, sd.KMPSi, sd.SiSat, sd.P2Si, sd.DP1Si, sd.DOcSi, sd.DetFPSi);
                        }
                        else if (cli == "C17")
                        {
                            // The nine initial concentrations are written in PON, POP, POC order,
                            // each for G1 to G3.
                            fo.WriteLine(" {0,9:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                                sd.CPON1, sd.CPON2, sd.CPON3, sd.CPOP1, sd.CPOP2, sd.CPOP3, sd.CPOC1, sd.CPOC2, sd.CPOC3);
                        }
                        else if (cli == "C18")
                        {
                            // The column order must match ReadCard_C18: C1NH4, C2NH4, C2NO3,
                            // C2PO4, C2H2S, CPSi, C2Si, CBSt, GT.
                            fo.WriteLine(" {0,9:G} {1,9:G} {2,9:G} {3,9:G} {4,8:G} {5,9:G} {6,8:G} {7,8:G} {8,9:G}",
                                sd.C1NH4, sd.C2NH4, sd.C2NO3, sd.C2PO4, sd.C2H2S, sd.CPSi, sd.C2Si, sd.CBSt, sd.GT);
                        }
                        else if (cli == "C19")
                        {
                            // There is one row per zone. Every per-zone array must hold at least
                            // NSMZ entries.
                            for (int i = 0; i < wqSD.NSMZ; i++)
                            {
                                // IZ comes first, as token 0 for ReadCard_C19, followed by the
                                // nine zone values.
                                fo.WriteLine(" {0,6:G0} {1,8:G} {2,6:G} {3,6:G} {4,6:G} {5,8:G} {6,9:G} {7,9:G} {8,10:G} {9,11:G}",
                                    sd.IZ[i], sd.Hsed[i], sd.W2[i], sd.Dd[i], sd.Dp[i], sd.KNH4[i], sd.KNO31[i], sd.KNO32[i], sd.DP1PO4[i], sd.SODmult[i]
                                    );
                            }
                        }
                        else if (cli == "C20")
                        {
                            // There is one row per zone, and each of the ten arrays must hold at
                            // least NSMZ entries.
                            for (int i = 0; i < wqSD.NSMZ; i++)
                            {
                                // IZ is repeated in column 0, which ReadCard_C20 skips. The
                                // fractions follow from column 1.
                                fo.WriteLine(" {0,6:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G} {9,9:G}",
                                    sd.IZ[i], sd.FNRP1[i], sd.FNRP2[i], sd.FNRP3[i], sd.FPRP1[i], sd.FPRP2[i], sd.FPRP3[i], sd.FCRP1[i], sd.FCRP2[i], sd.FCRP3[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends writing. Lines already written stay in the file, because the
                // using block disposes the writer.
                CommonLib.ShowReadWriteFileError(strPath, ex, true);
            }
        }


        /// <summary>
        /// Reads the JSON form of the same settings into model.WQModule.SD and into the
        /// phytoplankton classes' death fractions. Every key is optional, and a missing key leaves
        /// its field unchanged.
        /// </summary>
        public static void ReadFromFileJSON(Model model, string fileName, IODiagnostic diag)
        {
            // A missing file returns with no message, whereas ReadFromFile prints one.
            if (!File.Exists(fileName))
                return;

            // wqsd supplies NSMZ and NTSSMV, which size and bound the zone and location sections
            // below.
            WaterQualityModule wqsd = model.WQModule;
            // phytoModule is needed only for the fraction_from_algae section, which writes into
            // each active class.
            PhytoplanktonModule phytoModule = model.PhytoModule;
            SedimentDiagenesisModule sd = wqsd.SD;

            // The whole file is read into memory before parsing, and a read failure is not caught
            // here.
            string json = File.ReadAllText(fileName);
            // JObject.Parse throws on malformed JSON, and nothing in this method catches it, so
            // the exception reaches the caller.
            Newtonsoft.Json.Linq.JObject jsonObj=  Newtonsoft.Json.Linq.JObject.Parse(json);

            // "initial_condition_option":0
            JSON.ToInt(jsonObj, "initial_condition_option", ref sd.iICI);

            // "number_of_spatial_zones":1
            JSON.ToInt(jsonObj, "number_of_spatial_zones", ref sd.iSMZ);

            // "sediment_temperature_diffusion_coef":40.0
            JSON.ToFlt(jsonObj, "sediment_temperature_diffusion_coef", ref sd.DifT);

            // "stoichiometric_coef_for_carbon_diagenesis":{}
            if (jsonObj.ContainsKey("stoichiometric_coef_for_carbon_diagenesis"))
            {
                // Every section is optional. When a section key is absent, the fields it would set
                // are not touched.
                Newtonsoft.Json.Linq.JObject scCD = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["stoichiometric_coef_for_carbon_diagenesis"].ToString());
                // "nitrification":1.333
                JSON.ToFlt(scCD, "nitrification", ref sd.aO2NH4);
                // "denitritrification":0.4
                JSON.ToFlt(scCD, "denitritrification", ref sd.aO2NO3);
                // H2S_oxidation":2.67
                JSON.ToFlt(scCD, "H2S_oxidation", ref sd.aO2C);
            }
            // "fraction_from_algae":{}
            if (jsonObj.ContainsKey("fraction_from_algae"))
            {
                // Each section is re-parsed from its own text. A section whose value is not a JSON
                // object makes JObject.Parse throw, and the exception reaches the caller.
                Newtonsoft.Json.Linq.JObject fromAlgae = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["fraction_from_algae"].ToString());

                // Row n of PON goes to the n-th active class in phytoModule.Classes. Rows past the
                // active class count are ignored, and only the first three values of a row are used.
                if(fromAlgae.ContainsKey("PON"))
                {
                    // PON must be an array of arrays, one inner array per active class, in class
                    // order.
                    Newtonsoft.Json.Linq.JArray PON = Newtonsoft.Json.Linq.JArray.Parse(fromAlgae["PON"].ToString());
                    // row counts active classes only. It starts at -1 so the first active class
                    // uses row 0.
                    int row = -1;
                    // For example, with classes A (active), B (inactive) and C (active) and PON =
                    // [[0.1,0.8,0.1],[0.2,0.7,0.1]], A gets row 0, B is skipped, and C gets row 1.
                    for(int i=0; i<phytoModule.Classes.Count; i++)
                    {
                        if (!phytoModule.Classes[i].IsActive) continue;
                        row++;
                        // A row shorter than three values leaves the later G-class fractions of
                        // that class as they were.
                        if(row<PON.Count)
                        {
                            Newtonsoft.Json.Linq.JArray PON_int = Newtonsoft.Json.Linq.JArray.Parse(PON[row].ToString());
                            // Each inner value is converted to text and parsed, with the class's
                            // current fraction passed as the second argument.
                            if (PON_int.Count > 0)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[0] = Utilities.ParseFlt(PON_int[0].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[0]);
                            if (PON_int.Count > 1)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[1] = Utilities.ParseFlt(PON_int[1].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[1]);
                            if (PON_int.Count > 2)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[2] = Utilities.ParseFlt(PON_int[2].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.PON[2]);
                        }
                    }
                }

                // POP rows map to active classes in the same way as PON.
                if (fromAlgae.ContainsKey("POP"))
                {
                    Newtonsoft.Json.Linq.JArray POP = Newtonsoft.Json.Linq.JArray.Parse(fromAlgae["POP"].ToString());
                    int row = -1;
                    for (int i = 0; i < phytoModule.Classes.Count; i++)
                    {
                        if (!phytoModule.Classes[i].IsActive) continue;
                        row++;
                        if (row < POP.Count)
                        {
                            Newtonsoft.Json.Linq.JArray POP_int = Newtonsoft.Json.Linq.JArray.Parse(POP[row].ToString());
                            if (POP_int.Count > 0)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[0] = Utilities.ParseFltSafe(POP_int[0].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[0]);
                            if (POP_int.Count > 1)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[1] = Utilities.ParseFltSafe(POP_int[1].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[1]);
                            if (POP_int.Count > 2)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[2] = Utilities.ParseFltSafe(POP_int[2].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POP[2]);
                        }
                    }
                }

                // POC rows map to active classes in the same way as PON.
                if (fromAlgae.ContainsKey("POC"))
                {
                    Newtonsoft.Json.Linq.JArray POC = Newtonsoft.Json.Linq.JArray.Parse(fromAlgae["POC"].ToString());
                    int row = -1;
                    for (int i = 0; i < phytoModule.Classes.Count; i++)
                    {
                        if (!phytoModule.Classes[i].IsActive) continue;
                        row++;
                        if (row < POC.Count)
                        {
                            Newtonsoft.Json.Linq.JArray POC_int = Newtonsoft.Json.Linq.JArray.Parse(POC[row].ToString());
                            if (POC_int.Count > 0)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[0] = Utilities.ParseFltSafe(POC_int[0].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[0]);
                            if (POC_int.Count > 1)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[1] = Utilities.ParseFltSafe(POC_int[1].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[1]);
                            if (POC_int.Count > 2)
                                phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[2] = Utilities.ParseFltSafe(POC_int[2].ToString(), phytoModule.Classes[i].death.fraction_to_sediment_diagenesis.POC[2]);
                        }
                    }
                }
            }
            // "particle_mixing":{}
            if (jsonObj.ContainsKey("particle_mixing"))
            {
                // These keys correspond to ThDp, GPOCr, KMDp and DpMIN from card C11.
                Newtonsoft.Json.Linq.JObject particleMix = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["particle_mixing"].ToString());

                // "temperature_adjustment_for_particle_mixing_diffusion":1.140
                JSON.ToFlt(particleMix, "temperature_adjustment_for_particle_mixing_diffusion", ref sd.ThDp);

                // "reference_concentration_for_GPOC1":0.7
                JSON.ToFlt(particleMix, "reference_concentration_for_GPOC1", ref sd.GPOCr);

                // "half_sat_const_for_oxygen":1,
                JSON.ToFlt(particleMix, "half_sat_const_for_oxygen", ref sd.KMDp);

                // "min_diffusion_coef_for_particle_mixing":0.0024
                JSON.ToFlt(particleMix, "min_diffusion_coef_for_particle_mixing", ref sd.DpMIN);
            }

            // "diffusion":{}
            if (jsonObj.ContainsKey("diffusion"))
            {
                // ThDd and RBIBT also come from card C11 in the text format.
                Newtonsoft.Json.Linq.JObject diff = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["diffusion"].ToString());

                // "temperature_adjustment_for_diffusion":1.080,
                JSON.ToFlt(diff, "temperature_adjustment_for_diffusion", ref sd.ThDd);

                // "ratio_of_bioirrigation_to_bioturbation":10
                JSON.ToFlt(diff, "ratio_of_bioirrigation_to_bioturbation", ref sd.RBIBT);
            }

            // "benthic_stress":{}
            if (jsonObj.ContainsKey("benthic_stress"))
            {
                // iHyst comes from card C02 in the text format. The other four come from C11 and
                // C12.
                Newtonsoft.Json.Linq.JObject stress = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["benthic_stress"].ToString());

                // "activate_hysteresis_in_benthic_mixing":0
                JSON.ToInt(stress, "activate_hysteresis_in_benthic_mixing", ref sd.iHyst);

                // "first_order_decay_rate_for_accumulated_benthic_stress":0.1
                JSON.ToFlt(stress, "first_order_decay_rate_for_accumulated_benthic_stress", ref sd.KST);

                // "critical_overlying_oxygen_conc_for_benthic_hysteresis":0.5
                JSON.ToFlt(stress, "critical_overlying_oxygen_conc_for_benthic_hysteresis", ref sd.O2BSc);

                // "duration_the_max_or_min_stress_retained":1.4
                JSON.ToFlt(stress, "duration_the_max_or_min_stress_retained", ref sd.TDMBS);

                // "critical_hypoxia_duration":0.07
                JSON.ToFlt(stress, "critical_hypoxia_duration", ref sd.TCMBS);
            }

            // "layer_1":{}
            if (jsonObj.ContainsKey("layer_1"))
            {
                // Layer 1 gathers values that are spread over cards C11, C13, C14 and C16 in the
                // text format.
                Newtonsoft.Json.Linq.JObject layer1 = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["layer_1"].ToString());

                // "solid_concentration":0.025
                JSON.ToFlt(layer1, "solid_concentration", ref sd.rM1);

                // "partition_coef_for_particulate_to_dissolved_NH4":10
                JSON.ToFlt(layer1, "partition_coef_for_particulate_to_dissolved_NH4", ref sd.P1NH4);

                // "partition_coef_for_H2S":50.0,
                JSON.ToFlt(layer1, "partition_coef_for_H2S", ref sd.P1H2S);

                // "nitrification":{}
                if (layer1.ContainsKey("nitrification"))
                {
                    // Each nested object in layer_1 is optional on its own, so nitrification can
                    // be present while sulfide_methane_oxidation is absent.
                    Newtonsoft.Json.Linq.JObject nitrification1 = Newtonsoft.Json.Linq.JObject.Parse(layer1["nitrification"].ToString());

                    // "half_sat_const_for_ammonium":0.200
                    JSON.ToFlt(nitrification1, "half_sat_const_for_ammonium", ref sd.KMNH4);

                    // "half_sat_const_for_DO":0.1,
                    JSON.ToFlt(nitrification1, "half_sat_const_for_DO", ref sd.KMNH4O2);

                    // "temperature_adjustment_for_KNH4":6.930,
                    JSON.ToFlt(nitrification1, "temperature_adjustment_for_KNH4", ref sd.ThNH4);

                    // "temperature_adjustment_for_KNO3":1.080,
                    JSON.ToFlt(nitrification1, "temperature_adjustment_for_KNO3", ref sd.ThNO3);
                }

                // "sulfide_methane_oxidation":{}
                if (layer1.ContainsKey("sulfide_methane_oxidation"))
                {
                    // These seven keys hold the C14 values other than the two partition
                    // coefficients.
                    Newtonsoft.Json.Linq.JObject sulfide1 = Newtonsoft.Json.Linq.JObject.Parse(layer1["sulfide_methane_oxidation"].ToString());

                    // "reaction_velocity_for_dissolved_sulfide_oxidation_at_20_degC":1.42,
                    JSON.ToFlt(sulfide1, "reaction_velocity_for_dissolved_sulfide_oxidation_at_20_degC", ref sd.KH2Sd1);

                    // "reaction_velocity_for_particulate_sulfide_oxidation_at_20_degC":1.12,
                    JSON.ToFlt(sulfide1, "reaction_velocity_for_particulate_sulfide_oxidation_at_20_degC", ref sd.KH2Sp1);

                    // "temperature_adjustment_for_sulfide_oxidation":1.08,
                    JSON.ToFlt(sulfide1, "temperature_adjustment_for_sulfide_oxidation", ref sd.ThH2S);

                    // "const_to_normalize_sulfide_oxidation_rate_for_oxygen":0.5,
                    JSON.ToFlt(sulfide1, "const_to_normalize_sulfide_oxidation_rate_for_oxygen", ref sd.KMH2S);

                    // "reaction_velocity_for_methane_at_20_degC":5e-05,
                    JSON.ToFlt(sulfide1, "reaction_velocity_for_methane_at_20_degC", ref sd.KCH4);

                    // "temperature_adjustment_for_methane_oxidation":1.08,
                    JSON.ToFlt(sulfide1, "temperature_adjustment_for_methane_oxidation", ref sd.ThCH4);

                    // "critical_salinity_for_producing_CH4_or_H2S":0.09
                    JSON.ToFlt(sulfide1, "critical_salinity_for_producing_CH4_or_H2S", ref sd.cSHSCH);
                }

                // "PO4_sorption":{}
                if (layer1.ContainsKey("PO4_sorption"))
                {
                    // The key "critical_DO" appears in two sibling objects. Lookups are scoped to
                    // the object passed, so this one sets DOcPO4 and the silica one sets DOcSi.
                    Newtonsoft.Json.Linq.JObject po4s = Newtonsoft.Json.Linq.JObject.Parse(layer1["PO4_sorption"].ToString());

                    // "critical_DO":1.0
                    JSON.ToFlt(po4s, "critical_DO", ref sd.DOcPO4);
                }

                // "silica_sorption":{}
                if (layer1.ContainsKey("silica_sorption"))
                {
                    // DP1Si and DOcSi are read here. The other silica values are read under
                    // layer_2.
                    Newtonsoft.Json.Linq.JObject si = Newtonsoft.Json.Linq.JObject.Parse(layer1["silica_sorption"].ToString());

                    // "enhancement_factor":2.0
                    JSON.ToFlt(si, "enhancement_factor", ref sd.DP1Si);

                    // "critical_DO":1.0
                    JSON.ToFlt(si, "critical_DO", ref sd.DOcSi);
                }
            }

            // "layer_2":{}
            if (jsonObj.ContainsKey("layer_2"))
            {
                // Layer 2 gathers rM2, P2NH4, P2PO4, P2H2S and the G-class decay rates.
                Newtonsoft.Json.Linq.JObject layer2 = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["layer_2"].ToString());

                // "solid_concentration":0.025
                JSON.ToFlt(layer2, "solid_concentration", ref sd.rM2);

                // "partition_coef_for_particulate_to_dissolved_NH4":8.82,
                JSON.ToFlt(layer2, "partition_coef_for_particulate_to_dissolved_NH4", ref sd.P2NH4);

                // "partition_coef_for_particulate_to_dissolved_PO4":7.75,
                JSON.ToFlt(layer2, "partition_coef_for_particulate_to_dissolved_PO4", ref sd.P2PO4);

                // "partition_coef_for_H2S":40.33,
                JSON.ToFlt(layer2, "partition_coef_for_H2S", ref sd.P2H2S);

                // "decay_rate":{}
                if (layer2.ContainsKey("decay_rate"))
                {
                    // decay_rate holds PON, POP and POC objects, each with a decay array and a
                    // temperature array of three G-class entries.
                    Newtonsoft.Json.Linq.JObject decayR = Newtonsoft.Json.Linq.JObject.Parse(layer2["decay_rate"].ToString());
                    // "PON":{}
                    if (decayR.ContainsKey("PON"))
                    {
                        Newtonsoft.Json.Linq.JObject PON = Newtonsoft.Json.Linq.JObject.Parse(decayR["PON"].ToString());

                        // "decay_rate_at_20_degC":[0.0010,  0.0015,   0.0010]
                        if(PON.ContainsKey("decay_rate_at_20_degC"))
                        {
                            // Array entries 0, 1 and 2 map to G-classes 1, 2 and 3. Missing
                            // entries keep their values, and extra entries are ignored.
                            Newtonsoft.Json.Linq.JArray decay_rate = Newtonsoft.Json.Linq.JArray.Parse(PON["decay_rate_at_20_degC"].ToString());
                            if (decay_rate.Count > 0)
                                sd.KPON1 = Utilities.ParseFltSafe(decay_rate[0].ToString(), sd.KPON1);
                            if (decay_rate.Count > 1)
                                sd.KPON2 = Utilities.ParseFltSafe(decay_rate[1].ToString(), sd.KPON2);
                            if (decay_rate.Count > 2)
                                sd.KPON3 = Utilities.ParseFltSafe(decay_rate[2].ToString(), sd.KPON3);
                        }

                        // "temperature_adjustment":[ 1.08,  1.08,  1.08]
                        if(PON.ContainsKey("temperature_adjustment"))
                        {
                            // These are the temperature adjustment constants ThKN1 to ThKN3, in
                            // the same G-class order as the decay rates.
                            Newtonsoft.Json.Linq.JArray ta = Newtonsoft.Json.Linq.JArray.Parse(PON["temperature_adjustment"].ToString());

                            if (ta.Count > 0)
                                sd.ThKN1 = Utilities.ParseFltSafe(ta[0].ToString(), sd.ThKN1);
                            if (ta.Count > 1)
                                sd.ThKN2 = Utilities.ParseFltSafe(ta[1].ToString(), sd.ThKN2);
                            if (ta.Count > 2)
                                sd.ThKN3 = Utilities.ParseFltSafe(ta[2].ToString(), sd.ThKN3);
                        }
                    }

                    // "POP":{}
                    if(decayR.ContainsKey("POP"))
                    {
                        Newtonsoft.Json.Linq.JObject POP = Newtonsoft.Json.Linq.JObject.Parse(decayR["POP"].ToString());

                        // "decay_rate_at_20_degC":[ 0.0013,  0.0019,   0.0013]
                        if (POP.ContainsKey("decay_rate_at_20_degC"))
                        {
                            Newtonsoft.Json.Linq.JArray decay_rate = Newtonsoft.Json.Linq.JArray.Parse(POP["decay_rate_at_20_degC"].ToString());
                            if (decay_rate.Count > 0)
                                sd.KPOP1 = Utilities.ParseFltSafe(decay_rate[0].ToString(), sd.KPOP1);
                            if (decay_rate.Count > 1)
                                sd.KPOP2 = Utilities.ParseFltSafe(decay_rate[1].ToString(), sd.KPOP2);
                            if (decay_rate.Count > 2)
                                sd.KPOP3 = Utilities.ParseFltSafe(decay_rate[2].ToString(), sd.KPOP3);
                        }

                        // "temperature_adjustment":[ 1.08,  1.08,  1.08]
                        if (POP.ContainsKey("temperature_adjustment"))
                        {
                            Newtonsoft.Json.Linq.JArray ta = Newtonsoft.Json.Linq.JArray.Parse(POP["temperature_adjustment"].ToString());

                            if (ta.Count > 0)
                                sd.ThKP1 = Utilities.ParseFltSafe(ta[0].ToString(), sd.ThKP1);
                            if (ta.Count > 1)
                                sd.ThKP2 = Utilities.ParseFltSafe(ta[1].ToString(), sd.ThKP2);
                            if (ta.Count > 2)
                                sd.ThKP3 = Utilities.ParseFltSafe(ta[2].ToString(), sd.ThKP3);
                        }
                    }

                    // "POC":{}
                    if(decayR.ContainsKey("POC"))
                    {
                        Newtonsoft.Json.Linq.JObject POC = Newtonsoft.Json.Linq.JObject.Parse(decayR["POC"].ToString());

                        // "decay_rate_at_20_degC":[0.0020, 0.0030, 0.0020]
                        if (POC.ContainsKey("decay_rate_at_20_degC"))
                        {
                            Newtonsoft.Json.Linq.JArray decay_rate = Newtonsoft.Json.Linq.JArray.Parse(POC["decay_rate_at_20_degC"].ToString());
                            if (decay_rate.Count > 0)
                                sd.KPOC1 = Utilities.ParseFltSafe(decay_rate[0].ToString(), sd.KPOC1);
                            if (decay_rate.Count > 1)
                                sd.KPOC2 = Utilities.ParseFltSafe(decay_rate[1].ToString(), sd.KPOC2);
                            if (decay_rate.Count > 2)
                                sd.KPOC3 = Utilities.ParseFltSafe(decay_rate[2].ToString(), sd.KPOC3);
                        }

                        // "temperature_adjustment":[ 1.08,  1.08,  1.08]
                        if (POC.ContainsKey("temperature_adjustment"))
                        {
                            Newtonsoft.Json.Linq.JArray ta = Newtonsoft.Json.Linq.JArray.Parse(POC["temperature_adjustment"].ToString());

                            if (ta.Count > 0)
                                sd.ThKC1 = Utilities.ParseFltSafe(ta[0].ToString(), sd.ThKC1);
                            if (ta.Count > 1)
                                sd.ThKC2 = Utilities.ParseFltSafe(ta[1].ToString(), sd.ThKC2);
                            if (ta.Count > 2)
                                sd.ThKC3 = Utilities.ParseFltSafe(ta[2].ToString(), sd.ThKC3);
                        }
                    }
                }

                // "particulate_biogenic_silica":{}
                if(layer2.ContainsKey("particulate_biogenic_silica"))
                {
                    // DetFPSi sits outside the dissolution object, but both belong to card C16.
                    Newtonsoft.Json.Linq.JObject BioSil = Newtonsoft.Json.Linq.JObject.Parse(layer2["particulate_biogenic_silica"].ToString());

                    // "detrital_flux_from_sources_other_than_algae":0.00,
                    JSON.ToFlt(BioSil, "detrital_flux_from_sources_other_than_algae", ref sd.DetFPSi);

                    // "dissolution_of_particulate_biogenic_silica":{}
                    if (BioSil.ContainsKey("dissolution_of_particulate_biogenic_silica"))
                    {
                        Newtonsoft.Json.Linq.JObject dissol = Newtonsoft.Json.Linq.JObject.Parse(BioSil["dissolution_of_particulate_biogenic_silica"].ToString());

                        // "first_order_dissolution_rate_at_20_degC":0.06,
                        JSON.ToFlt(dissol, "first_order_dissolution_rate_at_20_degC", ref sd.KSi);

                        // "temperature_adjustment":1.23,
                        JSON.ToFlt(dissol, "temperature_adjustment", ref sd.ThSi);

                        // "half_sat_const":100.0,
                        JSON.ToFlt(dissol, "half_sat_const", ref sd.KMPSi);

                        // "silica_saturation_concentration_in_pore_water":100.0,
                        JSON.ToFlt(dissol, "silica_saturation_concentration_in_pore_water", ref sd.SiSat);

                        // "partition_coefficient_for_silica":1000
                        JSON.ToFlt(dissol, "partition_coefficient_for_silica", ref sd.P2Si);
                    }
                }                
            }
            // "spatially_constant_initial_conditions":{}
            if (jsonObj.ContainsKey("spatially_constant_initial_conditions"))
            {
                // These are the values of cards C17 and C18.
                Newtonsoft.Json.Linq.JObject ic = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["spatially_constant_initial_conditions"].ToString());

                // "initial_accumulated_benthic_stress":0.0,
                JSON.ToFlt(ic, "initial_accumulated_benthic_stress", ref sd.CBSt);
                // "initial_sediment_temperature":19.0

                JSON.ToFlt(ic, "initial_sediment_temperature", ref sd.GT);
                // Initial PON, POP and POC are three-element arrays. Element 0 maps to CPON1, and
                // so on.
                if(ic.ContainsKey("PON"))
                {
                    Newtonsoft.Json.Linq.JArray PON = Newtonsoft.Json.Linq.JArray.Parse(ic["PON"].ToString());
                    if (PON.Count > 0)
                        sd.CPON1 = Utilities.ParseFltSafe(PON[0].ToString(), sd.CPON1);
                    if (PON.Count > 1)
                        sd.CPON2 = Utilities.ParseFltSafe(PON[1].ToString(), sd.CPON2);
                    if (PON.Count > 2)
                        sd.CPON3 = Utilities.ParseFltSafe(PON[2].ToString(), sd.CPON3);
                }
                if (ic.ContainsKey("POP"))
                {
                    Newtonsoft.Json.Linq.JArray POP = Newtonsoft.Json.Linq.JArray.Parse(ic["POP"].ToString());
                    if (POP.Count > 0)
                        sd.CPOP1 = Utilities.ParseFltSafe(POP[0].ToString(), sd.CPOP1);
                    if (POP.Count > 1)
                        sd.CPOP2 = Utilities.ParseFltSafe(POP[1].ToString(), sd.CPOP2);
                    if (POP.Count > 2)
                        sd.CPOP3 = Utilities.ParseFltSafe(POP[2].ToString(), sd.CPOP3);
                }

                if (ic.ContainsKey("POC"))
                {
                    Newtonsoft.Json.Linq.JArray POC = Newtonsoft.Json.Linq.JArray.Parse(ic["POC"].ToString());
                    if (POC.Count > 0)
                        sd.CPOC1 = Utilities.ParseFltSafe(POC[0].ToString(), sd.CPOC1);
                    if (POC.Count > 1)
                        sd.CPOC2 = Utilities.ParseFltSafe(POC[1].ToString(), sd.CPOC2);
                    if (POC.Count > 2)
                        sd.CPOC3 = Utilities.ParseFltSafe(POC[2].ToString(), sd.CPOC3);
                }

                // "layer_1":{}
                if (ic.ContainsKey("layer_1"))
                {
                    // Only NH4 is read for layer 1 initial conditions.
                    Newtonsoft.Json.Linq.JObject layer1 = Newtonsoft.Json.Linq.JObject.Parse(ic["layer_1"].ToString());

                    // "NH4":0.0
                    JSON.ToFlt(layer1, "NH4", ref sd.C1NH4);
                }

                // "layer_2":{}
                if(ic.ContainsKey("layer_2"))
                {
                    // Layer 2 initial conditions cover six concentrations. Any key not present
                    // keeps its field's current value.
                    Newtonsoft.Json.Linq.JObject layer2 = Newtonsoft.Json.Linq.JObject.Parse(ic["layer_2"].ToString());

                    JSON.ToFlt(layer2, "NH4", ref sd.C2NH4);
                    JSON.ToFlt(layer2, "NO3", ref sd.C2NO3);
                    JSON.ToFlt(layer2, "PO4", ref sd.C2PO4);
                    JSON.ToFlt(layer2, "H2S", ref sd.C2H2S);
                    // The key names SUU and SAA are taken as they stand and hold CPSi and C2Si.
                    // WriteToFileJSON uses the same names.
                    JSON.ToFlt(layer2, "SUU", ref sd.CPSi);
                    JSON.ToFlt(layer2, "SAA", ref sd.C2Si);
                }
            }

            // "spatially_zones":[]
            if(jsonObj.ContainsKey("spatially_zones"))
            {
                // The zone count comes from wqsd.NSMZ. number_of_spatial_zones above only sets
                // sd.iSMZ. The loop that follows indexes the per-zone arrays up to wqsd.NSMZ - 1.
                sd.ResizeNSMZArrays(wqsd.NSMZ);

                // Each element of spatially_zones must be a JSON object. A non-object element
                // makes JObject.Parse below throw.
                Newtonsoft.Json.Linq.JArray spatialZones = Newtonsoft.Json.Linq.JArray.Parse(jsonObj["spatially_zones"].ToString());
                // Zones past NSMZ in the file are ignored. Zones the file does not list keep their
                // current values.
                for(int i=0; i<wqsd.NSMZ && i<spatialZones.Count; i++)
                {
                    // With NSMZ = 3 and two zones listed, this runs for i = 0 and 1 only.
                    Newtonsoft.Json.Linq.JObject jObj_zones = Newtonsoft.Json.Linq.JObject.Parse(spatialZones[i].ToString());

                    // "zone_id":0
                    JSON.ToInt(jObj_zones, "zone_id", ref sd.IZ[i]);

                    // "total_diagenesis_sediment_thickness":0.1
                    JSON.ToFlt(jObj_zones, "total_diagenesis_sediment_thickness", ref sd.Hsed[i]);

                    // "sediment_burial_rate":0.25
                    JSON.ToFlt(jObj_zones, "sediment_burial_rate", ref sd.W2[i]);

                    // "diffusion_coef_in_pore_water":0.0025,
                    JSON.ToFlt(jObj_zones, "diffusion_coef_in_pore_water", ref sd.Dd[i]);

                    // "apparent_diffusion_coef_for_particle_mixing":0.00006,
                    JSON.ToFlt(jObj_zones, "apparent_diffusion_coef_for_particle_mixing", ref sd.Dp[i]);

                    // "optimal_reaction_velocity_for_nitrification_at_20_degC":0.131,
                    JSON.ToFlt(jObj_zones, "optimal_reaction_velocity_for_nitrification_at_20_degC", ref sd.KNH4[i]);
                    
                    // "factor_to_enhance_magnitude_of_SOD":1.25
                    JSON.ToFlt(jObj_zones, "factor_to_enhance_magnitude_of_SOD", ref sd.SODmult[i]);

                    //"fraction_of_water_column_refractory":{}
                    if (jObj_zones.ContainsKey("fraction_of_water_column_refractory"))
                    {
                        // The three fractions in each array are G-classes 1 to 3. The C20 header
                        // expects each triple to sum to 1.0.
                        Newtonsoft.Json.Linq.JObject fwcr = Newtonsoft.Json.Linq.JObject.Parse(jObj_zones["fraction_of_water_column_refractory"].ToString());
                        if(fwcr.ContainsKey("PON"))
                        {
                            Newtonsoft.Json.Linq.JArray PON = Newtonsoft.Json.Linq.JArray.Parse(fwcr["PON"].ToString());
                            if (PON.Count > 0)
                                sd.FNRP1[i] = Utilities.ParseFltSafe(PON[0].ToString(), sd.FNRP1[i]);
                            if (PON.Count > 1)
                                sd.FNRP2[i] = Utilities.ParseFltSafe(PON[1].ToString(), sd.FNRP2[i]);
                            if (PON.Count > 2)
                                sd.FNRP3[i] = Utilities.ParseFltSafe(PON[2].ToString(), sd.FNRP3[i]);
                        }
                        if (fwcr.ContainsKey("POP"))
                        {
                            Newtonsoft.Json.Linq.JArray POP = Newtonsoft.Json.Linq.JArray.Parse(fwcr["POP"].ToString());
                            if (POP.Count > 0)
                                sd.FPRP1[i] = Utilities.ParseFltSafe(POP[0].ToString(), sd.FPRP1[i]);
                            if (POP.Count > 1)
                                sd.FPRP2[i] = Utilities.ParseFltSafe(POP[1].ToString(), sd.FPRP2[i]);
                            if (POP.Count > 2)
                                sd.FPRP3[i] = Utilities.ParseFltSafe(POP[2].ToString(), sd.FPRP3[i]);
                        }
                        if (fwcr.ContainsKey("POC"))
                        {
                            Newtonsoft.Json.Linq.JArray POC = Newtonsoft.Json.Linq.JArray.Parse(fwcr["POC"].ToString());
                            if (POC.Count > 0)
                                sd.FCRP1[i] = Utilities.ParseFltSafe(POC[0].ToString(), sd.FCRP1[i]);
                            if (POC.Count > 1)
                                sd.FCRP2[i] = Utilities.ParseFltSafe(POC[1].ToString(), sd.FCRP2[i]);
                            if (POC.Count > 2)
                                sd.FCRP3[i] = Utilities.ParseFltSafe(POC[2].ToString(), sd.FCRP3[i]);
                        }
                    }

                    // "layer_1":{}
                    if(jObj_zones.ContainsKey("layer_1"))
                    {
                        Newtonsoft.Json.Linq.JObject layer1 = Newtonsoft.Json.Linq.JObject.Parse(jObj_zones["layer_1"].ToString());

                        // "reaction_velocity_for_denitrification_at_20_degC":0.05,
                        JSON.ToFlt(layer1, "reaction_velocity_for_denitrification_at_20_degC", ref sd.KNO31[i]);
                        
                        // "factor_to_enhance_sorption_of_PO4_when_DO_less_than_critical":20.0
                        JSON.ToFlt(layer1, "factor_to_enhance_sorption_of_PO4_when_DO_less_than_critical", ref sd.DP1PO4[i]);
                    }

                    // "layer_2":{}
                    if(jObj_zones.ContainsKey("layer_2"))
                    {
                        Newtonsoft.Json.Linq.JObject layer2 = Newtonsoft.Json.Linq.JObject.Parse(jObj_zones["layer_2"].ToString());

                        // "reaction_velocity_for_denitrification_at_20_degC":0.2
                        JSON.ToFlt(layer2, "reaction_velocity_for_denitrification_at_20_degC", ref sd.KNO32[i]);
                    }
                }
     
            }
            //"writing_binary_benthic_flux_rates_output":0,
            JSON.ToInt(jsonObj, "writing_binary_benthic_flux_rates_output", ref sd.ISSDBIN);

            // "activate_diagnostic_output":0,
            JSON.ToInt(jsonObj, "activate_diagnostic_output", ref sd.iZB);

            // "time_series_output":{}
            if (jsonObj.ContainsKey("time_series_output"))
            {
                // ISSDBIN and iZB are read from the top level, not from this object, although card
                // C03 carries ISSDBIN next to these settings.
                Newtonsoft.Json.Linq.JObject tsOutput = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["time_series_output"].ToString());

                // "number_of_locations"
                JSON.ToInt(tsOutput, "number_of_locations", ref sd.ISMTS);

                // "writing_begin":10.0,
                JSON.ToFlt(tsOutput, "writing_begin", ref sd.TSMTSB);

                // "writing_end":15.0,
                JSON.ToFlt(tsOutput, "writing_end", ref sd.TSMTSE);

                // "writing_interval":24.8412,
                JSON.ToFlt(tsOutput, "writing_interval", ref sd.SMTSDT);

                // "locations":[]
                if (tsOutput.ContainsKey("locations"))
                {
                    // The arrays are replaced whenever "locations" is present. They are sized from
                    // ISMTS, which number_of_locations has just set if it was given, and otherwise
                    // keeps its prior value.
                    sd.ISMTSI = new int[sd.ISMTS];
                    // A negative ISMTS makes these allocations throw, and nothing in this method
                    // catches it.
                    sd.ISMTSJ = new int[sd.ISMTS];
                    sd.ICSMTS = new int[sd.ISMTS, wqsd.NTSSMV];

                    // locations must be an array of arrays, each holding I, J and then the flags.
                    Newtonsoft.Json.Linq.JArray locations = Newtonsoft.Json.Linq.JArray.Parse(tsOutput["locations"].ToString());
                    // Listed locations past ISMTS are ignored. Locations the file does not list
                    // stay zero in the new arrays.
                    for (int i = 0; i < sd.ISMTS && i < locations.Count; i++)
                    {
                        Newtonsoft.Json.Linq.JArray points = Newtonsoft.Json.Linq.JArray.Parse(locations[i].ToString());
                        // A row must hold I, J and all NTSSMV flags. With NTSSMV = 3 that is five
                        // entries, and a shorter row is left at zero.
                        if (points.Count >= (2 + wqsd.NTSSMV))
                        {
                            // I, J and the flags are parsed from each entry's text, with zero as
                            // the fallback because the arrays were just created.
                            sd.ISMTSI[i] = Utilities.ParseInt(points[0].ToString(), sd.ISMTSI[i]);
                            sd.ISMTSJ[i] = Utilities.ParseInt(points[1].ToString(), sd.ISMTSJ[i]);
                            for (int j = 0; j < wqsd.NTSSMV; j++)
                            {
                                sd.ICSMTS[i, j] = Utilities.ParseInt(points[j + 2].ToString(), sd.ICSMTS[i, j]);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes the same settings as JSON by building the text line by line with format strings.
        /// Nothing here catches exceptions, so a failure while writing reaches the caller.
        /// </summary>
        public static void WriteToFileJSON(Model model, string fileName, IODiagnostic diag)
        {
            WaterQualityModule wqsd = model.WQModule;
            PhytoplanktonModule phytoModule = model.PhytoModule;
            SedimentDiagenesisModule sd = wqsd.SD;

            // The extension becomes .jnp and the whole path is lowercased, so "Run/WQ3DSD.INP"
            // becomes "run/wq3dsd.jnp".
            fileName = Path.ChangeExtension(fileName, ".jnp").ToLower();
            // The using block disposes the writer on any exit, so a failure partway through leaves
            // a truncated file.
            using (StreamWriter fo = new StreamWriter(fileName))
            {
                // Keys are written in a fixed order, but ReadFromFileJSON looks each one up by
                // name, so the order in the file does not matter to it.
                fo.WriteLine("{");
                // Title must hold three entries, and each is written as an escaped JSON string.
                fo.WriteLine("\"title\":[{0},{1},{2}],", Newtonsoft.Json.JsonConvert.ToString(wqsd.Title[0]), Newtonsoft.Json.JsonConvert.ToString(wqsd.Title[1]), Newtonsoft.Json.JsonConvert.ToString(wqsd.Title[2]));
                // Values are written with plain {0} formatting, so numbers use the current
                // culture's default ToString form.
                fo.WriteLine("\"initial_condition_option\":{0},", sd.iICI);
                fo.WriteLine("\"number_of_spatial_zones\":{0},", sd.iSMZ);
                fo.WriteLine("\"sediment_temperature_diffusion_coef\":{0},", sd.DifT);
                fo.WriteLine("\"stoichiometric_coef_for_carbon_diagenesis\":{");
                fo.WriteLine("\"nitrification\":{0},", sd.aO2NH4);
                // The key spelling "denitritrification" is the one ReadFromFileJSON looks up.
                // Changing it on one side only makes the reader skip aO2NO3.
                fo.WriteLine("\"denitritrification\":{0},", sd.aO2NO3);
                fo.WriteLine("\"H2S_oxidation\":{0}", sd.aO2C);
                fo.WriteLine("},");

                fo.WriteLine("\"fraction_from_algae\":{");
                fo.Write("\"PON\":[");
                // nActive is counted first so the last active class's row can be written without a
                // trailing comma.
                int nActive = 0;
                foreach (PhytoplanktonClass pc in phytoModule.Classes)
                    if (pc.IsActive) nActive++;
                int cnt = 0;
                string pattern = "[{0},{1},{2}],";
                foreach (PhytoplanktonClass pc in phytoModule.Classes)
                {
                    if (!pc.IsActive) continue;
                    // cnt++ compares the value before the increment. With three active classes,
                    // rows 0 and 1 keep the comma and row 2 switches to the pattern without one.
                    // With no active classes the array is written empty.
                    if (cnt++ == nActive - 1) pattern = "[{0},{1},{2}]";
                    fo.WriteLine(pattern, pc.death.fraction_to_sediment_diagenesis.PON[0], pc.death.fraction_to_sediment_diagenesis.PON[1], pc.death.fraction_to_sediment_diagenesis.PON[2]);
                }
                fo.WriteLine("],");

                fo.WriteLine("\"POP\":[");
                // The pattern is reset because the PON loop left it set to the form without a
                // comma.
                pattern = "[{0},{1},{2}],";
                cnt = 0;
                foreach (PhytoplanktonClass pc in phytoModule.Classes)
                {
                    if (!pc.IsActive) continue;
                    if (cnt++ == nActive - 1) pattern = "[{0},{1},{2}]";
                    fo.WriteLine(pattern, pc.death.fraction_to_sediment_diagenesis.POP[0], pc.death.fraction_to_sediment_diagenesis.POP[1], pc.death.fraction_to_sediment_diagenesis.POP[2]);
                }
                fo.WriteLine("],");

                fo.WriteLine("\"POC\":[");
                // The pattern and counter are reset for POC, as they were for POP.
                pattern = "[{0},{1},{2}],";
                cnt = 0;
                foreach (PhytoplanktonClass pc in phytoModule.Classes)
                {
                    if (!pc.IsActive) continue;
                    if (cnt++ == nActive - 1) pattern = "[{0},{1},{2}]";
                    fo.WriteLine(pattern, pc.death.fraction_to_sediment_diagenesis.POC[0], pc.death.fraction_to_sediment_diagenesis.POC[1], pc.death.fraction_to_sediment_diagenesis.POC[2]);
                }
                fo.WriteLine("]");
                fo.WriteLine("},");

                // The particle_mixing keys match the ones ReadFromFileJSON reads into ThDp, GPOCr,
                // KMDp and DpMIN.
                fo.WriteLine("\"particle_mixing\":{");
                fo.WriteLine("\"temperature_adjustment_for_particle_mixing_diffusion\":{0},", sd.ThDp);
                fo.WriteLine("\"reference_concentration_for_GPOC1\":{0},", sd.GPOCr);
                fo.WriteLine("\"half_sat_const_for_oxygen\":{0},", sd.KMDp);
                fo.WriteLine("\"min_diffusion_coef_for_particle_mixing\":{0}", sd.DpMIN);
                fo.WriteLine("},");

                fo.WriteLine("\"diffusion\":{");
                fo.WriteLine("\"temperature_adjustment_for_diffusion\":{0},", sd.ThDd);
                fo.WriteLine("\"ratio_of_bioirrigation_to_bioturbation\":{0}", sd.RBIBT);
                fo.WriteLine("},");

                fo.WriteLine("\"benthic_stress\":{");
                fo.WriteLine("\"activate_hysteresis_in_benthic_mixing\":{0},", sd.iHyst);
                fo.WriteLine("\"first_order_decay_rate_for_accumulated_benthic_stress\":{0},", sd.KST);
                fo.WriteLine("\"critical_overlying_oxygen_conc_for_benthic_hysteresis\":{0},", sd.O2BSc);
                fo.WriteLine("\"duration_the_max_or_min_stress_retained\":{0},", sd.TDMBS);
                fo.WriteLine("\"critical_hypoxia_duration\":{0}", sd.TCMBS);
                fo.WriteLine("},");

                // layer_1 nests three objects. The last, silica_sorption, closes without a
                // trailing comma.
                fo.WriteLine("\"layer_1\":{");
                fo.WriteLine("\"solid_concentration\":{0},", sd.rM1);
                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_NH4\":{0},", sd.P1NH4);
                fo.WriteLine("\"partition_coef_for_H2S\":{0},", sd.P1H2S);
                fo.WriteLine("\"nitrification\":{");
                fo.WriteLine("\"half_sat_const_for_ammonium\":{0},", sd.KMNH4);
                fo.WriteLine("\"half_sat_const_for_DO\":{0},", sd.KMNH4O2);
                fo.WriteLine("\"temperature_adjustment_for_KNH4\":{0},", sd.ThNH4);
                fo.WriteLine("\"temperature_adjustment_for_KNO3\":{0}", sd.ThNO3);
                fo.WriteLine("},");
                fo.WriteLine("\"sulfide_methane_oxidation\":{");
                fo.WriteLine("\"reaction_velocity_for_dissolved_sulfide_oxidation_at_20_degC\":{0},", sd.KH2Sd1);
                fo.WriteLine("\"reaction_velocity_for_particulate_sulfide_oxidation_at_20_degC\":{0},", sd.KH2Sp1);
                fo.WriteLine("\"temperature_adjustment_for_sulfide_oxidation\":{0},", sd.ThH2S);
                fo.WriteLine("\"const_to_normalize_sulfide_oxidation_rate_for_oxygen\":{0},", sd.KMH2S);
                fo.WriteLine("\"reaction_velocity_for_methane_at_20_degC\":{0},", sd.KCH4);
                fo.WriteLine("\"temperature_adjustment_for_methane_oxidation\":{0},", sd.ThCH4);
                fo.WriteLine("\"critical_salinity_for_producing_CH4_or_H2S\":{0}", sd.cSHSCH);
                fo.WriteLine("},");
                fo.WriteLine("\"PO4_sorption\":{");
                fo.WriteLine("\"critical_DO\":{0}", sd.DOcPO4);
                fo.WriteLine("},");
                fo.WriteLine("\"silica_sorption\":{");
                fo.WriteLine("\"enhancement_factor\":{0},", sd.DP1Si);
                fo.WriteLine("\"critical_DO\":{0}", sd.DOcSi);
                fo.WriteLine("}");
                fo.WriteLine("},");

                // layer_2 holds the partition coefficients, the decay_rate object and the silica
                // dissolution settings.
                fo.WriteLine("\"layer_2\":{");
                fo.WriteLine("\"solid_concentration\":{0},", sd.rM2);

                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_NH4\":{0},", sd.P2NH4);
                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_PO4\":{0},", sd.P2PO4);
                fo.WriteLine("\"partition_coef_for_H2S\":{0},", sd.P2H2S);

                fo.WriteLine("\"decay_rate\":{");
                fo.WriteLine("\"PON\":{");
                // The three G-class rates are written as one array, in the order the reader maps
                // to KPON1 to KPON3.
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPON1, sd.KPON2, sd.KPON3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKN1, sd.ThKN2, sd.ThKN3);
                fo.WriteLine("},");
                fo.WriteLine("\"POP\":{");
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPOP1, sd.KPOP2, sd.KPOP3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKP1, sd.ThKP2, sd.ThKP3);
                fo.WriteLine("},");
                fo.WriteLine("\"POC\":{");
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPOC1, sd.KPOC2, sd.KPOC3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKC1, sd.ThKC2, sd.ThKC3);
                fo.WriteLine("}");
                fo.WriteLine("},");

                fo.WriteLine("\"particulate_biogenic_silica\":{");
                fo.WriteLine("\"detrital_flux_from_sources_other_than_algae\":{0},", sd.DetFPSi);
                fo.WriteLine("\"dissolution_of_particulate_biogenic_silica\":{");
                fo.WriteLine("\"first_order_dissolution_rate_at_20_degC\":{0},", sd.KSi);
                fo.WriteLine("\"temperature_adjustment\":{0},", sd.ThSi);
                fo.WriteLine("\"half_sat_const\":{0},", sd.KMPSi);
                fo.WriteLine("\"silica_saturation_concentration_in_pore_water\":{0},", sd.SiSat);
                fo.WriteLine("\"partition_coefficient_for_silica\":{0}", sd.P2Si);
                fo.WriteLine("}");
                fo.WriteLine("}");
                fo.WriteLine("},");

                // These are the C17 and C18 values in JSON form, under the same keys the reader
                // uses.
                fo.WriteLine("\"spatially_constant_initial_conditions\":{");
                fo.WriteLine("\"initial_accumulated_benthic_stress\":{0},", sd.CBSt);
                fo.WriteLine("\"initial_sediment_temperature\":{0},", sd.GT);
                fo.WriteLine("\"PON\":[{0},{1},{2}],", sd.CPON1, sd.CPON2, sd.CPON3);
                fo.WriteLine("\"POP\":[{0},{1},{2}],", sd.CPOP1, sd.CPOP2, sd.CPOP3);
                fo.WriteLine("\"POC\":[{0},{1},{2}],", sd.CPOC1, sd.CPOC2, sd.CPOC3);
                fo.WriteLine("\"layer_1\":{");
                fo.WriteLine("\"NH4\":{0}", sd.C1NH4);
                fo.WriteLine("},");
                fo.WriteLine("\"layer_2\":{");
                fo.WriteLine("\"NH4\":{0},", sd.C2NH4);
                fo.WriteLine("\"NO3\":{0},", sd.C2NO3);
                fo.WriteLine("\"PO4\":{0},", sd.C2PO4);
                fo.WriteLine("\"H2S\":{0},", sd.C2H2S);
                // CPSi and C2Si are written under "SUU" and "SAA", the keys ReadFromFileJSON reads
                // them from.
                fo.WriteLine("\"SUU\":{0},", sd.CPSi);
                fo.WriteLine("\"SAA\":{0}", sd.C2Si);
                fo.WriteLine("}");
                fo.WriteLine("},");

                // The spatially_zones array holds one object per zone, for i from 0 to NSMZ - 1.
                fo.WriteLine("\"spatially_zones\":[");
                // Each zone object carries every per-zone array, so all of them must hold at least
                // NSMZ entries.
                for (int i = 0; i < wqsd.NSMZ; i++)
                {
                    fo.WriteLine("{");
                    // zone_id comes from IZ, which the reader parses back as an integer.
                    fo.WriteLine("\"zone_id\":{0},", sd.IZ[i]);
                    fo.WriteLine("\"total_diagenesis_sediment_thickness\":{0},", sd.Hsed[i]);
                    fo.WriteLine("\"sediment_burial_rate\":{0},", sd.W2[i]);
                    fo.WriteLine("\"diffusion_coef_in_pore_water\":{0},", sd.Dd[i]);
                    fo.WriteLine("\"apparent_diffusion_coef_for_particle_mixing\":{0},", sd.Dp[i]);
                    fo.WriteLine("\"optimal_reaction_velocity_for_nitrification_at_20_degC\":{0},", sd.KNH4[i]);
                    fo.WriteLine("\"factor_to_enhance_magnitude_of_SOD\":{0},", sd.SODmult[i]);
                    fo.WriteLine("\"fraction_of_water_column_refractory\":{");
                    fo.WriteLine("\"PON\":[{0},{1},{2}],", sd.FNRP1[i], sd.FNRP2[i], sd.FNRP3[i]);
                    fo.WriteLine("\"POP\":[{0},{1},{2}],", sd.FPRP1[i], sd.FPRP2[i], sd.FPRP3[i]);
                    fo.WriteLine("\"POC\":[{0},{1},{2}]", sd.FCRP1[i], sd.FCRP2[i], sd.FCRP3[i]);
                    fo.WriteLine("},");
                    fo.WriteLine("\"layer_1\":{");
                    fo.WriteLine("\"reaction_velocity_for_denitrification_at_20_degC\":{0},", sd.KNO31[i]);
                    fo.WriteLine("\"factor_to_enhance_sorption_of_PO4_when_DO_less_than_critical\":{0}", sd.DP1PO4[i]);
                    fo.WriteLine("},");
                    fo.WriteLine("\"layer_2\":{");
                    fo.WriteLine("\"reaction_velocity_for_denitrification_at_20_degC\":{0}", sd.KNO32[i]);
                    fo.WriteLine("}");

                    // A comma follows every zone object except the last. With NSMZ of zero the
                    // array is written empty.
                    if (i < wqsd.NSMZ - 1)
                        fo.WriteLine("},");
                    else
                        fo.WriteLine("}");
                }
                fo.WriteLine("],");

                // These two switches are written at the top level, outside time_series_output,
                // which is also where the reader looks for them.
                fo.WriteLine("\"writing_binary_benthic_flux_rates_output\":{0},", sd.ISSDBIN);
                fo.WriteLine("\"activate_diagnostic_output\":{0},", sd.iZB);

                // The key order inside this object is fixed here, but the reader finds each key by
                // name.
                fo.WriteLine("\"time_series_output\":{");
                fo.WriteLine("\"writing_begin\":{0},", sd.TSMTSB);
                fo.WriteLine("\"writing_end\":{0},", sd.TSMTSE);
                fo.WriteLine("\"writing_interval\":{0},", sd.SMTSDT);
                // number_of_locations is written so that ReadFromFileJSON can size its location
                // arrays from it.
                fo.WriteLine("\"number_of_locations\":{0},", sd.ISMTS);

                fo.WriteLine("\"locations\":[");
                // When any location array is null, "locations" is written as an empty array, while
                // number_of_locations still carries ISMTS.
                if (sd.ISMTSI != null && sd.ISMTSJ != null && sd.ICSMTS != null)
                {
                    // With ISMTS = 2 and NTSSMV = 3, this writes rows such as [12,40,1,0,1], and
                    // [15,22,0,1,1] without a trailing comma.
                    for (int i = 0; i < sd.ISMTS; i++)
                    {
                        fo.Write("[{0},{1}", sd.ISMTSI[i], sd.ISMTSJ[i]);
                        for (int ii = 0; ii < wqsd.NTSSMV; ii++)
                        {
                            fo.Write(",{0}", sd.ICSMTS[i, ii]);
                        }

                        // A comma follows every location row except the last.
                        if (i < sd.ISMTS - 1)
                            fo.WriteLine("],");
                        else
                            fo.WriteLine("]");
                    }
                }
                // These three lines close the locations array, the time_series_output object and
                // the root object.
                fo.WriteLine("]");
                fo.WriteLine("}");
                fo.WriteLine("}");
            }
        }

        /// <summary>
        /// The class holds no instance state, since every other member is static, so there is
        /// nothing to release here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
