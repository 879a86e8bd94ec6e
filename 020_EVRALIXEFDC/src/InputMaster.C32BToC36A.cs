/*
 * Reads the data lines that follow one input-card header for hydraulic-structure controls,
 * withdrawal/return cells and sediment options, and writes the parsed values into the model. Each
 * reader receives the header at strLines[idx] and pre-increments idx once for each data line it
 * consumes, so on return idx sits on the last line read. The header text is kept in s, and some
 * readers look for keywords in it to choose a column layout. ReadCard_C33 builds the
 * withdrawal/return cells and groups, which ReadCard_C33A, ReadCard_C34 and ReadCard_C35 then look
 * up, and ReadCard_C36 sets sediment defaults that ReadCard_C36A may override. Each problem raises
 * a local error count, and the card is passed to AddToCheckin only when that count stays at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using NetTopologySuite.Mathematics;
using OpenTK.Mathematics;
using static EVRALIX.EFDC.ControlStructure;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// Reads one structure-control line for each cell of each group in model.BcGroupStruct, in
        /// group order and then cell order, and attaches the result as that cell's Control. Nothing
        /// is read when NQCTL is 0.
        /// </summary>
        public static void ReadCard_C32B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen = 0;
            int i = 0;
            int iErrCount = 0;
            string s = strLines[idx];

            if (model.NQCTL > 0)   // this needs to match what is in efdc.f
            {
                foreach (BoundaryGroup g in model.BcGroupStruct)
                {
                    foreach(BcStructCell sc in g.Cells)
                    {
                        // i counts every cell visited, null or not, and is used to build the row
                        // number passed to the error log.
                        i++;
                        // A null cell logs code 1 and consumes no line, so the lines after it
                        // shift onto the following cells.
                        if (sc != null)   // this is not a virtual cell
                        {
                            // The pre-increment moves idx off the header and onto the next data
                            // line.
                            iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                            // Ten tokens is the smallest line the default layout accepts; a
                            // shorter line logs code 1.
                            if (iLen >= 10)
                            {
                                try
                                {
                                    // The new structure is built on its own and assigned only
                                    // after every field parses, so a line that throws leaves the
                                    // cell's earlier Control in place.
                                    ControlStructure cs = new ControlStructure();

                                    // The trailing remark, when present, becomes the structure's
                                    // name.
                                    if (!string.IsNullOrEmpty(remark)) cs.Name = remark;
                                    cs.Type = Utilities.ParseInt(token[0], cs.Type, "");
                                    cs.Idx = Utilities.ParseInt(token[1], cs.Idx, "");
                                    cs.IREFUP = Utilities.ParseInt(token[2], cs.IREFUP, "");
                                    cs.JREFUP = Utilities.ParseInt(token[3], cs.JREFUP, "");
                                    cs.IREFDN = Utilities.ParseInt(token[4], cs.IREFDN, "");
                                    cs.JREFDN = Utilities.ParseInt(token[5], cs.JREFDN, "");
                                    cs.Init.State = Utilities.ParseInt(token[6], cs.Init.State, "");

                                    // IndexOf must be greater than 0, so the keyword counts only
                                    // when it appears after the first character of the header.
                                    // This layout reads token[10], so a 10-token line throws and
                                    // is logged with code 2.
                                    if (s.IndexOf("NWRGRP") > 0)    // new weir group method for W&R
                                    {
                                        cs.Init.Height = Utilities.ParseFltSafe(token[7], cs.Init.Height, "");
                                        cs.Init.Width = Utilities.ParseFltSafe(token[8], cs.Init.Width, "");
                                        cs.Init.Sill = Utilities.ParseFltSafe(token[9], cs.Init.Sill, "");
                                        cs.Init.NWRGRP = Utilities.ParseInt(token[10], cs.Init.NWRGRP, "");
                                    }
                                    else if (iLen == 14)     // legacy EFDC with overlapping strings
                                    {
                                        // In the 14-token layout token[7] is skipped: height,
                                        // width and sill are read from columns 8 to 10, and units
                                        // and flow from 11 and 12.
                                        cs.Init.Height = Utilities.ParseFltSafe(token[8], cs.Init.Height, "");
                                        cs.Init.Width = Utilities.ParseFltSafe(token[9], cs.Init.Width, "");
                                        cs.Init.Sill = Utilities.ParseFltSafe(token[10], cs.Init.Sill, "");
                                        cs.Init.Units = Utilities.ParseInt(token[11], cs.Init.Units, "");
                                        cs.Init.Flow = Utilities.ParseFltSafe(token[12], cs.Init.Flow, "");
                                    }
                                    else
                                    {
                                        // For example, an 11-token line fills height, width, sill
                                        // and Units from columns 7 to 10 and leaves Flow at its
                                        // default.
                                        cs.Init.Height = Utilities.ParseFltSafe(token[7], cs.Init.Height, "");
                                        cs.Init.Width = Utilities.ParseFltSafe(token[8], cs.Init.Width, "");
                                        cs.Init.Sill = Utilities.ParseFltSafe(token[9], cs.Init.Sill, "");
                                        // Units and Flow are optional in the default layout, so 10
                                        // or 11 tokens still parse.
                                        if (iLen > 10) cs.Init.Units = Utilities.ParseInt(token[10], cs.Init.Units, "");
                                        if (iLen > 11) cs.Init.Flow = Utilities.ParseFltSafe(token[11], cs.Init.Flow, "");
                                        // Outside the weir-group layout the group number is always
                                        // reset to 0.
                                        cs.Init.NWRGRP = 0;
                                    }

                                    sc.Control = cs;
                                }
                                catch
                                {
                                    // Any exception raised while parsing a line that has enough
                                    // tokens is logged with code 2.
                                    iErrCount++;
                                    AddToErrorLog(CardNo, i + 1, 2, diag);
                                }
                            }
                            else
                            {
                                iErrCount++;
                                AddToErrorLog(CardNo, i + 1, 1, diag);
                            }
                        }
                        else
                        {
                            iErrCount++;
                            AddToErrorLog(CardNo, i + 1, 1, diag);
                        }
                    }
                }
            }

            // Check-in is recorded only when every cell parsed without error.
            if (iErrCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Returns the first withdrawal/return cell, searched in group order, whose upstream and
        /// downstream I, J and K and series number NQW_RQ all match, or null if none does. Every
        /// cell in BcGroupWR is cast to BcWRCell, so any other cell type there throws
        /// InvalidCastException.
        /// </summary>
        public static BcWRCell? FindBcCellWR(Model model, int iwru, int jwru, int kwru, int iwrd, int jwrd, int kwrd, int iQSer)
        {
            foreach (BoundaryGroup g in model.BcGroupWR)
            {
                for (int i = 0; i < g.Cells.Count; i++)
                {
                    BcWRCell c = (BcWRCell)g.Cells[i];
                    if (c.IWRU == iwru && c.JWRU == jwru && c.KWRU == kwru &&
                        c.IWRD == iwrd && c.JWRD == jwrd && c.KWRD == kwrd && c.NQW_RQ == iQSer)
                        return c;
                }
            }

            return null;
        }

        public static BcWRCell? FindBcCellWR(Model model, int iwru, int jwru, int iwrd, int jwrd)
        {
            foreach (BoundaryGroup g in model.BcGroupWR)
            {
                for (int i = 0; i < g.Cells.Count; i++)
                {
                    BcWRCell c = (BcWRCell)g.Cells[i];
                    if (c.IWRU == iwru && c.JWRU == jwru && c.IWRD == iwrd && c.JWRD == jwrd)
                        return c;
                }
            }

            return null;
        }

        // Lots of things share the same upstream and downstream i, j.  This call searches for a match
        // Needed because inp title card does not have flag to distinguish the code sources
        public static BcWRCell? SearchBcCellWR(Model model, int iwru, int jwru, int iwrd, int jwrd)
        {
            // The search is the same as the four-argument FindBcCellWR: groups in list order, then
            // cells in order, first match wins.
            foreach (BoundaryGroup g in model.BcGroupWR)
            {
                for (int i = 0; i < g.Cells.Count; i++)
                {
                    BcWRCell c = (BcWRCell)g.Cells[i];
                    if (c.IWRU == iwru && c.JWRU == jwru && c.IWRD == iwrd && c.JWRD == jwrd)
                        return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads NQWR withdrawal/return lines. Each line finds or creates a BcWRCell, sets its
        /// position, flow and momentum options, and places it in a group, creating the group when
        /// none is found. Line n gives its cell Index n-1 and ID n, which ReadCard_C34 and
        /// ReadCard_C35 later use to find it, so this card must be read before those.
        /// </summary>
        public static void ReadCard_C33(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string remark = "";
            string[] token;
            int iLen;
            int iErrCount = 0;
            int iwru, jwru, iwrd, jwrd, kwru, kwrd, iQSer, iGrp;
            bool bCellExists = false;
            string s = strLines[idx];   // remember the last index

            if (model.NQWR > 0)   // this needs to match what is in efdc.f
            {
                for (int ii0 = 0; ii0 < model.NQWR; ii0++)
                {
                    iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                    // Columns 0 to 12 are required, and column 13, the group ID, is optional.
                    if (iLen >= 13)
                    {
                        try
                        {
                            // Missing or invalid coordinates fall back to 0 here and are used as
                            // the search key before being assigned.
                            iwru = Utilities.ParseInt(token[0], 0, "");
                            jwru = Utilities.ParseInt(token[1], 0, "");
                            kwru = Utilities.ParseInt(token[2], 0, "");
                            iwrd = Utilities.ParseInt(token[3], 0, "");
                            jwrd = Utilities.ParseInt(token[4], 0, "");
                            kwrd = Utilities.ParseInt(token[5], 0, "");
                            iQSer = Utilities.ParseInt(token[7], 0, "");

                            // An existing cell is reused only if all six indices and the series
                            // number match.
                            BcWRCell? c = FindBcCellWR(model, iwru, jwru, kwru, iwrd, jwrd, kwrd, iQSer);

                            bCellExists = c != null;
                            BoundaryGroup? g = c?.Group;

                            // When the cell is new and the line carries a 14th column, the group
                            // is looked up by that ID or by the remark.
                            if (g == null && iLen > 13)
                            {
                                iGrp = Utilities.ParseInt(token[13], 0, "");
                                g = FindBcGroupByIDOrName(model.BcGroupWR, iGrp, remark);
                            }

                            // A remark equal to an existing group name overrides any group found
                            // above, including the group of a reused cell.
                            BoundaryGroup? g2 = model.BcGroupWR.Find(gr => gr.Name.Equals(remark));
                            if (g2 != null)   //  remark is the group name
                                g = g2;

                            // now create our withdrawal return cell entry
                            if (!bCellExists)
                                c = new BcWRCell(model, g, ii0 + 1, iwru, jwru, kwru, iwrd, jwrd, kwrd);

                            // Row position, not the file's own numbering, sets Index and ID, so
                            // reordering the lines renumbers the cells.
                            c.Index = ii0;
                            c.ID = ii0 + 1;
                            c.Group = g;
                            c.Type = BoundaryType.WR;

                            // Upstream and downstream I, J are resolved to model cell indices
                            // here, while K is stored as given.
                            c.SetUpstreamCellIndices(model, iwru, jwru);
                            c.SetDownstreamCellIndices(model, iwrd, jwrd);

                            c.KWRU = kwru;
                            c.KWRD = kwrd;
                            // QWRE and the series number keep their current values if the token
                            // fails to parse, but both momentum options fall back to 0.
                            c.QWRE = Utilities.ParseFltSafe(token[6], c.QWRE, "");
                            c.NQW_RQ = Utilities.ParseInt(token[7], c.NQW_RQ, "");
                            c.NQWR_U = (WithdrawalCellMomentumOptions)Utilities.ParseInt(token[8], 0, "");
                            c.NQWR_D = (ReturnCellMomentumOptions)Utilities.ParseInt(token[9], 0, "");
                            c.BQWR_U = Utilities.ParseFltSafe(token[10], c.BQWR_U, "");
                            c.BQWR_D = Utilities.ParseFltSafe(token[11], c.BQWR_D, "");
                            c.ANG_D = Utilities.ParseFltSafe(token[12], c.ANG_D, "");

                            // Storage is allocated once, with a first dimension of 2; index 0 of
                            // those arrays is what ReadCard_C34 and ReadCard_C35 fill.
                            if (!c.IsAllocated)
                                c.AllocArrays(model, 2);

                            // Each line creates a fresh ControlStructure that is shared by the
                            // cell and its group, so the group's Control always reflects the last
                            // line placed in it.
                            ControlStructure cs = new ControlStructure();
                            if (g != null) cs.Name = g.Name;   // You can't have group names that differ from struct names for withdrawals!

                            // now create a new group entry if we didn't find it
                            if (g == null)   // create a new group, resulting in 1 cell in the group and group name is the current remark
                            {
                                // New group IDs follow the current count: with two groups already
                                // present the new one gets ID 3 and, when the remark is empty, the
                                // name WR_3.
                                int iNewID = model.BcGroupWR.Count + 1;
                                g = new BoundaryGroup(model, iNewID);

                                // relate group and cell
                                c.Group = g;
                                c.GroupID = iNewID;

                                c.Control = cs;
                                g.Control = cs;

                                g.Cells.Add(c);
                                g.Type = c.Type;
                                // PrimaryId keeps any positive value already set; otherwise the
                                // cell's series number becomes the group's primary ID.
                                g.PrimaryId = g.PrimaryId > 0 ? g.PrimaryId : c.NQW_RQ;
                                g.Name = string.IsNullOrEmpty(remark) ? "WR_" + iNewID.ToString() : remark;
                                model.BcGroupWR.Add(g);
                            }
                            else
                            {
                                // An existing group is relinked to this model and gets the cell
                                // appended to its Cells list.
                                g.Model = model;
                                g.PrimaryId = g.PrimaryId > 0 ? g.PrimaryId : c.NQW_RQ;
                                c.Group = g;
                                c.GroupID = g.ID;
                                c.Control = cs;
                                g.Control = cs;
                                g.Cells.Add(c);

                                // A reused cell is appended to its group again and also logged
                                // with code 3.
                                if (bCellExists)
                                {
                                    iErrCount++;
                                    AddToErrorLog(CardNo, ii0 + 1, 3, diag);
                                }
                            }
                        }
                        catch
                        {
                            iErrCount++;
                            AddToErrorLog(CardNo, ii0 + 1, 2, diag);
                        }
                    }
                    else
                    {
                        iErrCount++;
                        AddToErrorLog(CardNo, ii0 + 1, 1, diag);
                    }
                }
            }

            if (iErrCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one control line for each withdrawal/return cell, walking BcGroupWR groups and
        /// then their cells, and replaces each cell's Control. The lines therefore follow group
        /// order, not the row order of ReadCard_C33, and the card is skipped when NQWR is 0.
        /// </summary>
        public static void ReadCard_C33A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen = 0;
            int i = 0;
            int iErrCount = 0;
            string s = strLines[idx];

            if (model.NQWR > 0)   // this needs to match what is in efdc.f
            {
                foreach (BoundaryGroup g in model.BcGroupWR)
                {
                    // Unlike ReadCard_C32B, this loop consumes a line for every cell entry,
                    // including null ones.
                    foreach(BcWRCell sc in g.Cells)
                    {
                        i++;

                        // The first seven columns are required, and token[7] supplies the initial
                        // flow.
                        iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                        if (iLen >= 7)
                        {
                            try
                            {
                                ControlStructure cs = new ControlStructure();

                                if (!string.IsNullOrEmpty(remark)) cs.Name = remark;

                                // Reference cell indices fall back to 0 when a token fails to
                                // parse, while type, index, state and flow keep the values the new
                                // ControlStructure already holds.
                                cs.IREFUP = Utilities.ParseInt(token[2], 0, "");
                                cs.JREFUP = Utilities.ParseInt(token[3], 0, "");
                                cs.IREFDN = Utilities.ParseInt(token[4], 0, "");
                                cs.JREFDN = Utilities.ParseInt(token[5], 0, "");

                                cs.Type = Utilities.ParseInt(token[0], cs.Type, "");
                                cs.Idx = Utilities.ParseInt(token[1], cs.Idx, "");
                                cs.Init.State = Utilities.ParseInt(token[6], cs.Init.State, "");
                                cs.Init.Flow = Utilities.ParseFltSafe(token[7], cs.Init.Flow, "");

                                // Parsing still runs for a null cell entry, but its result is
                                // dropped.
                                if (sc != null)
                                    sc.Control = cs;
                            }
                            catch
                            {
                                iErrCount++;
                                AddToErrorLog(CardNo, i + 1, 2, diag);
                            }
                        }
                        else
                        {
                            iErrCount++;
                            AddToErrorLog(CardNo, i + 1, 1, diag);
                        }
                    }
                }

                // Check-in is inside the NQWR test, so with no withdrawal/return cells this card
                // is not checked in.
                if (iErrCount == 0)
                {
                    AddToCheckin(CardNo);
                }
            }
        }

        /// <summary>
        /// Reads NQWR lines of inflow concentrations for withdrawal/return cells, matching line n
        /// to the cell whose ID is n as set by ReadCard_C33. Values are stored at time index 0, and
        /// unparseable tokens keep the cell's existing value.
        /// </summary>
        public static void ReadCard_C34(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen, ii, iTokIdx, iNDYE;
            int iErrCount = 0;
            string s = strLines[idx];

            bool bCellExists = false;

            if (model.NQWR > 0)   // this needs to match what is in efdc.f
            {
                for (int ii0 = 0; ii0 < model.NQWR; ii0++)
                {
                    iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                    // The minimum line length counts salinity, temperature and sediment flag plus
                    // NDYE dyes and NTOX toxics.
                    if (iLen >= (3 + model.NDYE + model.NTOX))
                    {
                        try
                        {
                            // If no cell has this ID the error is counted without a log entry, and
                            // that keeps the card from being checked in.
                            BcWRCell? c = (BcWRCell?)FindBcCellByID(model.BcGroupWR, BoundaryType.WR, ii0 + 1);   // cell index is 1 base

                            if (c != null)
                            {
                                iTokIdx = 0;
                                // At least one dye column is always read, even when NDYE is 0.
                                iNDYE = model.NDYE > 0 ? model.NDYE : 1;

                                // Columns are read in order through iTokIdx. With NDYE 2 and NTOX
                                // 1 a line holds SAL, TEM, DYE0, DYE1, SFL and TOX0, six tokens in
                                // all.
                                c.SAL[0] = Utilities.ParseFltSafe(token[iTokIdx++], c.SAL[0], "");
                                c.TEM[0] = Utilities.ParseFltSafe(token[iTokIdx++], c.TEM[0], "");
                                for (ii = 0; ii < iNDYE; ii++)
                                    c.DYE[0, ii] = Utilities.ParseFltSafe(token[iTokIdx++], c.DYE[0, ii], "");

                                c.SFL[0] = Utilities.ParseFltSafe(token[iTokIdx++], c.SFL[0], "");
                                for (ii = 0; ii < model.NTOX; ii++)
                                    c.TOX[0, ii] = Utilities.ParseFltSafe(token[iTokIdx++], c.TOX[0, ii], "");

                            }
                            else
                                iErrCount++;
                        }
                        catch
                        {
                            iErrCount++;
                            AddToErrorLog(CardNo, ii0 + 1, 2, diag);
                        }
                    }
                    else
                    {
                        iErrCount++;
                        AddToErrorLog(CardNo, ii0 + 1, 1, diag);
                    }
                }
            }

            if (iErrCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads NQWR lines of sediment concentrations for withdrawal/return cells, again matching
        /// line n to cell ID n. Cohesive values come first and non-cohesive values follow.
        /// </summary>
        public static void ReadCard_C35(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen, i, ii;
            int iErrCount = 0;
            string s = strLines[idx];

            if (model.NQWR > 0)   // this needs to match what is in efdc.f
            {
                for (i = 0; i < model.NQWR; i++)
                {
                    iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                    // The line must hold at least NSXD tokens.
                    if (iLen >= model.NSXD)
                    {
                        try
                        {
                            BcWRCell? c = (BcWRCell?)FindBcCellByID(model.BcGroupWR, BoundaryType.WR, i + 1);
                            if (c != null)
                            {
                                // With NSED 2 and NSND 3, SED uses tokens 0 and 1.
                                for (ii = 0; ii < model.NSED; ii++)
                                    c.SED[0, ii] = Utilities.ParseFltSafe(token[ii], c.SED[0, ii], "");
                                // Non-cohesive classes continue after the cohesive ones, so in
                                // that example SND uses tokens 2, 3 and 4.
                                for (ii = 0; ii < model.NSND; ii++)
                                    c.SND[0, ii] = Utilities.ParseFltSafe(token[ii + model.NSED], c.SND[0, ii], "");
                            }
                            else
                                iErrCount++;
                        }
                        catch
                        {
                            iErrCount++;
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        iErrCount++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
            }

            if (iErrCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one line of general sediment options, picking its column layout from the model
        /// variant and from keywords in the header. It then reduces NSEDFLUME to a supported value,
        /// creates the SedZLJ module when needed, and resizes the sediment arrays to the grid,
        /// layer and class counts. Nothing is read or resized when NSXD is 0.
        /// </summary>
        public static void ReadCard_C36(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen;
            int iErrCount = 0;
            string s = strLines[idx];

            if (model.NSXD > 0)   // this needs to match what is in efdc.f
            {
                SedimentModule sediment = model.SedimentModule;
                SedimentBed bed = model.SedimentBed;
                SedOrigModule sedorg = model.SedORG;

                // These values are set before parsing, so any option this card or ReadCard_C36A
                // does not supply keeps them.
                sedorg.ISBEDSTR = 0;
                sedorg.ISBSDFUF = 0;														// v9.3.4333 io
                sedorg.COEFTSBL = 4.0;													// v9.3.4333 io
                sedorg.VISMUDST = 1e-6;													// v9.3.4333 io but doc says cm2/s for units.  Not conversion designed to verify this number
                sedorg.HBEDAL = 0.001;
                model.SedimentBed.NSEDFLUME = 0; // v9.3.4333 io

                iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);

                // Nine columns are required. The TT and default layouts read further columns, so a
                // shorter line throws there and is logged with code 2.
                if (iLen >= 9)
                {
                    try
                    {
                        // This layout is chosen for GVC models, for GenEVRALIX above 1, or when
                        // the header lacks ISNDAL. Otherwise the TT or default layout, which
                        // carries ISEDAL and ISNDAL, is used.
                        if (model.IsEFDC_GVC || model.GenEVRALIX > 1 || !s.Contains("ISNDAL"))   // why did I specify this for efdc, not gvc?  Pretty sure it is C29 and C30
                        {                                                                           // and not just c36.  I'm changing it on 11/17/2019 for ver 9.3.4333
                            // When the header names NSEDFLUME, the third column sets the flume
                            // option directly.
                            if (s.Contains("NSEDFLUME"))
                            {
                                sedorg.ISEDINT = Utilities.ParseInt(token[0], sedorg.ISEDINT, "");
                                sedorg.ISEDBINT = Utilities.ParseInt(token[1], sedorg.ISEDBINT, "");
                                bed.NSEDFLUME = Utilities.ParseInt(token[2], bed.NSEDFLUME, "");

                                sedorg.ISMUD = Utilities.ParseInt(token[3], sedorg.ISMUD, "");
                                bed.ISBEDMAP = Utilities.ParseInt(token[4], bed.ISBEDMAP, "");
                                sedorg.ISEDVW = Utilities.ParseInt(token[5], sedorg.ISEDVW, "");
                                sedorg.ISNDVW = Utilities.ParseInt(token[6], sedorg.ISEDBINT, "");

                                model.KB = Utilities.ParseInt(token[7], model.KB, "");
                                sedorg.ISDTXBUG = Utilities.ParseInt(token[8], sedorg.ISDTXBUG, "");
                            }
                            else												// v9.3.4333
                            {
                                // Without that keyword, the third column is ISEDWC, which is also
                                // copied into NSEDFLUME, and the flume flag is cleared.
                                sedorg.ISEDINT = Utilities.ParseInt(token[0], sedorg.ISEDINT, "");
                                sedorg.ISEDBINT = Utilities.ParseInt(token[1], sedorg.ISEDBINT, "");
                                sedorg.ISEDWC = Utilities.ParseInt(token[2], sedorg.ISEDWC, "");		// v9.3.4333
                                bed.NSEDFLUME = sedorg.ISEDWC;															// v9.3.4333

                                sedorg.ISMUD = Utilities.ParseInt(token[3], sedorg.ISMUD, "");			// v9.3.4333
                                bed.ISBEDMAP = Utilities.ParseInt(token[4], bed.ISBEDMAP, "");			// v9.3.4333
                                sedorg.ISEDVW = Utilities.ParseInt(token[5], sedorg.ISEDVW, "");		// v9.3.4333
                                sedorg.ISNDVW = Utilities.ParseInt(token[6], sedorg.ISNDVW, "");

                                model.KB = Utilities.ParseInt(token[7], model.KB, "");					// v9.3.4333
                                sedorg.ISDTXBUG = Utilities.ParseInt(token[8], sedorg.ISDTXBUG, "");
                                bed.bSEDFLUME = false;	// v9.3.4333   input and output same
                            }
                        }
                        else if (model.IsEFDC_TT)
                        { // v9.3.4098 newer TT versions EVRALIX_9.34_TT above has no NSEDFLUME
                            // The TT layout reads twelve columns and ends with ISDTXBUG at column
                            // 11.
                            sedorg.ISEDINT = Utilities.ParseInt(token[0], sedorg.ISEDINT, "");
                            sedorg.ISEDBINT = Utilities.ParseInt(token[1], sedorg.ISEDBINT, "");
                            bed.NSEDFLUME = Utilities.ParseInt(token[2], bed.NSEDFLUME, "");
                            sedorg.ISMUD = Utilities.ParseInt(token[3], sedorg.ISMUD, "");
                            bed.ISBEDMAP = Utilities.ParseInt(token[4], bed.ISBEDMAP, "");
                            sedorg.ISEDVW = Utilities.ParseInt(token[5], sedorg.ISEDVW, "");
                            sedorg.ISNDVW = Utilities.ParseInt(token[6], sedorg.ISNDVW, "");
                            model.KB = Utilities.ParseInt(token[7], model.KB, "");
                            sedorg.ISBEDSTR = Utilities.ParseInt(token[8], sedorg.ISBEDSTR, "");
                            sedorg.ISEDAL = Utilities.ParseInt(token[9], sedorg.ISEDAL, "");
                            sedorg.ISNDAL = Utilities.ParseInt(token[10], sedorg.ISNDAL, "");
                            sedorg.ISDTXBUG = Utilities.ParseInt(token[11], sedorg.ISDTXBUG, "");
                        }
                        else
                        {
                            // The default layout reads eleven columns, and ISDTXBUG is always
                            // reset to 0.
                            sedorg.ISEDINT = Utilities.ParseInt(token[0], sedorg.ISEDINT, "");
                            sedorg.ISEDBINT = Utilities.ParseInt(token[1], sedorg.ISEDBINT, "");
                            bed.NSEDFLUME = Utilities.ParseInt(token[2], bed.NSEDFLUME, "");
                            sedorg.ISMUD = Utilities.ParseInt(token[3], sedorg.ISMUD, "");
                            bed.ISBEDMAP = Utilities.ParseInt(token[4], bed.ISBEDMAP, "");
                            sedorg.ISEDVW = Utilities.ParseInt(token[5], sedorg.ISEDVW, "");
                            sedorg.ISNDVW = Utilities.ParseInt(token[6], sedorg.ISNDVW, "");
                            model.KB = Utilities.ParseInt(token[7], model.KB, "");
                            sedorg.ISBEDSTR = Utilities.ParseInt(token[8], sedorg.ISBEDSTR, "");
                            sedorg.ISEDAL = Utilities.ParseInt(token[9], sedorg.ISEDAL, "");
                            sedorg.ISNDAL = Utilities.ParseInt(token[10], sedorg.ISNDAL, "");
                            sedorg.ISDTXBUG = 0;
                        }

                        // GVC and TT models never keep a flume option.
                        if (model.IsEFDC_GVC || model.IsEFDC_TT)  // v9.3.4170 TT also has no flume within sediment (just one bed structure)
                            bed.NSEDFLUME = 0; // This will not open 98 and 99 options within the GUI      // v9.3.4333
                        else if (model.IsSedimentOn)
                        {
                            // With sediment on, 98 or 99 becomes 1 and any other value above 3
                            // becomes 2, so 5 becomes 2 while values from 0 to 3 are kept. With
                            // sediment off the option is set to 0.
                            if (bed.NSEDFLUME == 98 || bed.NSEDFLUME == 99)
                                bed.NSEDFLUME = 1;
                            else if (bed.NSEDFLUME > 3)
                                bed.NSEDFLUME = 2;
                        }
                        else
                            bed.NSEDFLUME = 0;

                        // The adjusted value, not the raw token, is saved as NSEDFLUME_Org.
                        bed.NSEDFLUME_Org = bed.NSEDFLUME;
                        // A positive flume option replaces model.SedZLJ with a new module before
                        // the arrays are sized.
                        if (bed.NSEDFLUME > 0)
                        {
                            model.SedZLJ = new SedZLJModule(model);
                        }

                        // The SedZLJ sizing also passes the bedload cutoff from model.SedZLJ.
                        if (model.SedimentModule.IsSedZLJ)
                        {
                            model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, model.NSED, model.NSND, model.SedZLJ.Bedload_Cutoff);
                        }
                        else
                        {
                            model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, model.NSED, model.NSND);
                        }

                        // Bed arrays are sized by grid cells, KB layers and the total sediment
                        // class count NSXD.
                        if (model.SedimentBed != null)
                            model.SedimentBed.ResizeArrays(model.Grid.LC, model.KB, model.NSXD);

                        if (model.SedZLJ != null)
                            model.SedZLJ.ResizeArray();

                    }
                    catch
                    {
                        iErrCount++;
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    iErrCount++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
            }

            if (iErrCount == 0)
                AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one optional line of bed-stress and related sediment settings. Every field is
        /// guarded by token.Length, so a short line updates only its leading fields, and the rest
        /// keep their current values, including the defaults set by ReadCard_C36, which must
        /// therefore run first.
        /// </summary>
        public static void ReadCard_C36A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] token;
            string remark = "";
            int iLen;
            int iErrCount = 0;
            string s = strLines[idx];

            if (model.NSXD > 0)   // this needs to match what is in efdc.f
            {
                // The token count is not checked; an empty line changes nothing and the card is
                // still checked in.
                iLen = InputUtilities.ParseDataLine(strLines[++idx], out token, out remark);
                try
                {
                    SedOrigModule sedorg = model.SedORG;

                    // GVC models and GenEVRALIX 3 use a six-column layout that includes ISBSDIAM
                    // and ISBKERO.
                    if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
                    {
                        if (token.Length > 0) sedorg.ISBEDSTR = Utilities.ParseInt(token[0], sedorg.ISBEDSTR, "");
                        if (token.Length > 1) sedorg.ISBSDIAM = Utilities.ParseInt(token[1], sedorg.ISBSDIAM, "");
                        if (token.Length > 2) sedorg.ISBSDFUF = Utilities.ParseInt(token[2], sedorg.ISBSDFUF, "");		// v9.3.4333
                        if (token.Length > 3) sedorg.COEFTSBL = Utilities.ParseDblSafe(token[3], sedorg.COEFTSBL, "");	// v9.3.4333
                        if (token.Length > 4) sedorg.VISMUDST = Utilities.ParseDblSafe(token[4], sedorg.VISMUDST, ""); // v9.3.4333
                        if (token.Length > 5) sedorg.ISBKERO = Utilities.ParseInt(token[5], sedorg.ISBKERO, "");			// v9.3.4333
                    }
                    else if (model.IsEFDC_EVRALIX || (model.IsEFDC_TT && isNew))
                    {
                        // For EVRALIX or newer TT files, the header keywords pick one of three
                        // layouts. The RSKSDD50 check comes first, so a header naming both
                        // keywords uses that layout.
                        if (s.Contains("RSKSDD50"))
                        {
                            if (token.Length > 0) sedorg.ISBEDSTR = Utilities.ParseInt(token[0], sedorg.ISBEDSTR, "");
                            if (token.Length > 1) sedorg.ISBSDFUF = Utilities.ParseInt(token[1], sedorg.ISBSDFUF, "");
                            if (token.Length > 2) sedorg.COEFTSBL = Utilities.ParseDblSafe(token[2], sedorg.COEFTSBL, "");
                            if (token.Length > 3) sedorg.VISMUDST = Utilities.ParseDblSafe(token[3], sedorg.VISMUDST, "");
                            if (token.Length > 4) sedorg.RSKSDD50 = Utilities.ParseDblSafe(token[4], sedorg.RSKSDD50, "");
                            if (token.Length > 5) sedorg.IGRAINSND = Utilities.ParseInt(token[5], sedorg.IGRAINSND, "");
                        }
                        else if (s.Contains("HBEDAL"))
                        {
                            // The HBEDAL layout reads bed-stress, armoring and hiding-effect
                            // settings from nine columns.
                            if (token.Length > 0) sedorg.ISBEDSTR = Utilities.ParseInt(token[0], sedorg.ISBEDSTR, "");
                            if (token.Length > 1) sedorg.ISEDAL = Utilities.ParseInt(token[1], sedorg.ISEDAL, "");
                            if (token.Length > 2) sedorg.ISNDAL = Utilities.ParseInt(token[2], sedorg.ISNDAL, "");
                            if (token.Length > 3) sedorg.IALTYP = Utilities.ParseInt(token[3], sedorg.IALTYP, "");
                            if (token.Length > 4) sedorg.IALSTUP = Utilities.ParseInt(token[4], sedorg.IALSTUP, "");
                            if (token.Length > 5) sedorg.ISEDEFF = Utilities.ParseInt(token[5], sedorg.ISEDEFF, "");
                            if (token.Length > 6) sedorg.HBEDAL = Utilities.ParseDblSafe(token[6], sedorg.HBEDAL, "");
                            if (token.Length > 7) sedorg.COEHEFF = Utilities.ParseDblSafe(token[7], sedorg.COEHEFF, "");
                            if (token.Length > 8) sedorg.COEHEFF2 = Utilities.ParseDblSafe(token[8], sedorg.COEHEFF2, "");
                        }
                        else
                        {
                            // The fallback layout reads only the first four columns.
                            if (token.Length > 0) sedorg.ISBEDSTR = Utilities.ParseInt(token[0], sedorg.ISBEDSTR, "");
                            if (token.Length > 1) sedorg.ISBSDFUF = Utilities.ParseInt(token[1], sedorg.ISBSDFUF, "");
                            if (token.Length > 2) sedorg.COEFTSBL = Utilities.ParseDblSafe(token[2], sedorg.COEFTSBL, "");
                            if (token.Length > 3) sedorg.VISMUDST = Utilities.ParseDblSafe(token[3], sedorg.VISMUDST, "");
                        }

                    }
                }
                catch
                {
                    iErrCount++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }

                // Models that match neither branch parse nothing from the line but are still
                // checked in.
                if (iErrCount == 0)
                    AddToCheckin(CardNo);
            }
        }
    }
}
