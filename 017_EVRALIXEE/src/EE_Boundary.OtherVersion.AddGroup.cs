/*
 * Adds boundary-condition groups and single boundary cells to an EFDC model, mostly through modal
 * forms owned by the caller's window. Both AddNewBcGroup overloads first show frmBcAddGroup; only
 * when it closes with OK do they read back the chosen type, take the last group in the model list
 * for that type, and open that type's editor form on it. The overload that takes cells also passes
 * the dialog's new boundary cell and the caller's OnShowCell handler into the editor, and tells
 * the caller whether the editor was confirmed. AddAdjacentBcCell needs no form: it joins a cell to
 * the first group that holds a neighbouring cell of the same kind, searching level, flow, WR,
 * structure, then jet groups. It calls EE_BoundaryDataEdit.UpdateBC after a successful join and
 * also when nothing is joined.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        /// <summary>
        /// Lets the user create a group with no cell given in advance, then edit it. The editor
        /// forms' results are not read, so the caller gets no feedback; a Cancel in either dialog
        /// leaves the method with no further work.
        /// </summary>
        public static void AddNewBcGroup(Form parent, EFDC.Model model, MainMenuItems selectedItem)
        {
            // selectedItem is passed to the add dialog only and is not used anywhere else in this
            // method.
            frmBcAddGroup f1 = new frmBcAddGroup(model, selectedItem);
            Common.Utilities.SetControlCenter(parent, f1);
            // A result other than OK (Cancel, or closing the window) ends the method before any
            // list is read or any editor is opened.
            if (f1.ShowDialog(parent) != DialogResult.OK)
            {
                return;
            }

            // The switch picks the editor from the type chosen in the dialog. A type that matches
            // none of the cases falls out of the switch, so the method ends without opening an
            // editor.
            EFDC.BoundaryConditions.BoundaryType type = f1.Type;
            switch (type)
            {
                case EFDC.BoundaryConditions.BoundaryType.Flow:
                    // The last entry of the flow list is taken as the group to edit. Each case
                    // reads the list that matches its type: flow, struct, level, WR or jet.
                    EFDC.BoundaryConditions.BoundaryGroup g1 = model.BcGroupFlow[model.BcGroupFlow.Count - 1];
                    frmBcFlow fForm1 = new frmBcFlow(parent, model, g1);
                    Common.Utilities.SetControlCenter(parent, fForm1);
                    // The result is ignored. The method returns right after the editor closes,
                    // whichever button closed it.
                    fForm1.ShowDialog(parent);
                    return;
                case EFDC.BoundaryConditions.BoundaryType.Structure:
                    EFDC.BoundaryConditions.BoundaryGroup g2 = model.BcGroupStruct[model.BcGroupStruct.Count - 1];
                    frmBcStructure sForm1 = new frmBcStructure(parent, model, g2);
                    Common.Utilities.SetControlCenter(parent, sForm1);
                    sForm1.ShowDialog(parent);
                    return;
                // These four level types share the level group list and the frmBcOpen editor. The
                // type is passed on to the form (f1.Type) so it can tell which of the four was
                // chosen.
                case EFDC.BoundaryConditions.BoundaryType.WSLO:
                case EFDC.BoundaryConditions.BoundaryType.WLTS:
                case EFDC.BoundaryConditions.BoundaryType.WSPCNS:
                case EFDC.BoundaryConditions.BoundaryType.WSPCUS:
                    EFDC.BoundaryConditions.BoundaryGroup g3 = model.BcGroupLevel[model.BcGroupLevel.Count - 1];
                    frmBcOpen oForm1 = new frmBcOpen(parent, model, g3, f1.Type);
                    Common.Utilities.SetControlCenter(parent, oForm1);
                    oForm1.ShowDialog(parent);
                    return;
                case EFDC.BoundaryConditions.BoundaryType.WR:
                    EFDC.BoundaryConditions.BoundaryGroup g4 = model.BcGroupWR[model.BcGroupWR.Count - 1];
                    frmBcWR wrForm1 = new frmBcWR(parent, model, g4);
                    Common.Utilities.SetControlCenter(parent, wrForm1);
                    wrForm1.ShowDialog(parent);
                    return;
                case EFDC.BoundaryConditions.BoundaryType.Jet:
                    EFDC.BoundaryConditions.BoundaryGroup g5 = model.BcGroupJet[model.BcGroupJet.Count - 1];
                    frmBcJetPlume jetForm1 = new frmBcJetPlume(parent, model, g5);
                    Common.Utilities.SetControlCenter(parent, jetForm1);
                    jetForm1.ShowDialog(parent);
                    return;
            }

        }

        /// <summary>
        /// Creates a group seeded from existing cells and a boundary layer, then edits it. Returns
        /// true only when the add dialog and then the type's editor both close with OK; every other
        /// path returns false. type defaults to WLTS and is only handed to the add dialog, so the
        /// dialog's own Type, not this argument, decides which editor opens.
        /// </summary>
        public static bool AddNewBcGroup(Form parent, EFDC.Model model, EFDC.Cell[] cells, EventHandler OnShowCell, EFDC.BoundaryLayer lyr, EFDC.BoundaryConditions.BoundaryType type=EFDC.BoundaryConditions.BoundaryType.WLTS)
        {
            // Unlike the other overload, the dialog here receives the cells, the layer and a
            // starting type, and yields a BcCell that is handed on to the editor.
            frmBcAddGroup f1 = new frmBcAddGroup(model, cells,lyr,type);
            Common.Utilities.SetControlCenter(parent, f1);
            // Returning false here means no editor was shown at all.
            if (f1.ShowDialog(parent) != DialogResult.OK)
            {
                return false;
            }

            // c is read once and cast to the subtype of the chosen case. An explicit cast passes a
            // null reference through as null, but throws InvalidCastException if the object is of
            // a different boundary-cell class.
            EFDC.BoundaryConditions.BoundaryCell c = f1.BcCell;
            // type2 is the type the user ended up with in the dialog and may differ from the type
            // argument passed in.
            EFDC.BoundaryConditions.BoundaryType type2 = f1.Type;
            switch (type2)
            {
                case EFDC.BoundaryConditions.BoundaryType.Flow:
                    EFDC.BoundaryConditions.BoundaryGroup g1 = model.BcGroupFlow[model.BcGroupFlow.Count-1];
                    // The editor gets both the group, which is the last flow group, and the
                    // specific flow cell created by the dialog.
                    frmBcFlow fForm1 = new frmBcFlow(parent, model, g1,(EFDC.BoundaryConditions.BcFlowCell)c);
                    Common.Utilities.SetControlCenter(parent, fForm1);
                    // The handler is attached before ShowDialog, so the editor can raise
                    // OnShowCell while it is open. Because the form object is not kept, the
                    // subscription ends with it.
                    fForm1.OnShowCell += OnShowCell;
                    // Only OK counts as success. Any other result breaks out of the switch to the
                    // final return false.
                    if (fForm1.ShowDialog(parent) == DialogResult.OK)
                    {
                        return true;
                    }
                    break;
                case EFDC.BoundaryConditions.BoundaryType.Structure:
                    EFDC.BoundaryConditions.BoundaryGroup g2 = model.BcGroupStruct[model.BcGroupStruct.Count - 1];
                    frmBcStructure sForm1 = new frmBcStructure(parent, model, g2,(EFDC.BoundaryConditions.BcStructCell)c);
                    Common.Utilities.SetControlCenter(parent, sForm1);
                    sForm1.OnShowCell += OnShowCell;
                    if (sForm1.ShowDialog(parent) == DialogResult.OK)
                    {
                        return true;
                    }
                    break;
                case EFDC.BoundaryConditions.BoundaryType.WSLO:
                case EFDC.BoundaryConditions.BoundaryType.WLTS:
                case EFDC.BoundaryConditions.BoundaryType.WSPCNS:
                case EFDC.BoundaryConditions.BoundaryType.WSPCUS:
                    EFDC.BoundaryConditions.BoundaryGroup g3 = model.BcGroupLevel[model.BcGroupLevel.Count - 1];
                    // frmBcOpen also gets the chosen level type and a true flag, which the other
                    // editors do not take, plus the level cell cast from c.
                    frmBcOpen oForm1 = new frmBcOpen(parent, model, g3, f1.Type,true,(EFDC.BoundaryConditions.BcLevelCell)c);
                    Common.Utilities.SetControlCenter(parent, oForm1);
                    oForm1.OnShowCell += OnShowCell;
                    if (oForm1.ShowDialog(parent) == DialogResult.OK)
                    {
                        return true;
                    }
                    break;
                case EFDC.BoundaryConditions.BoundaryType.WR:
                    EFDC.BoundaryConditions.BoundaryGroup g4 = model.BcGroupWR[model.BcGroupWR.Count - 1];
                    frmBcWR wrForm1 = new frmBcWR(parent, model, g4,(EFDC.BoundaryConditions.BcWRCell)c);
                    Common.Utilities.SetControlCenter(parent, wrForm1);
                    wrForm1.OnShowCell += OnShowCell;
                    if (wrForm1.ShowDialog(parent) == DialogResult.OK)
                    {
                        return true;
                    }
                    break;
                case EFDC.BoundaryConditions.BoundaryType.Jet:
                    EFDC.BoundaryConditions.BoundaryGroup g5 = model.BcGroupJet[model.BcGroupJet.Count - 1];
                    frmBcJetPlume jetForm1 = new frmBcJetPlume(parent, model, g5,(EFDC.BoundaryConditions.BcJetPlumeCell)c);
                    Common.Utilities.SetControlCenter(parent, jetForm1);
                    jetForm1.OnShowCell += OnShowCell;
                    if (jetForm1.ShowDialog(parent) == DialogResult.OK)
                    {
                        return true;
                    }
                    break;
            }

            // Reached when the editor was cancelled or the chosen type has no case.
            return false;
        }

        /// <summary>
        /// Joins cell to an existing boundary group by copying from a neighbouring boundary cell of
        /// the same kind. Groups are tried in a fixed kind order: level, flow, WR, structure, jet.
        /// Within each kind, groups and their cells are visited in list order. The first match
        /// wins, so a cell that borders both a level cell and a flow cell joins the level group. If
        /// nothing matches, the model is still refreshed and an error message is shown. OnShowCell
        /// is accepted but not used in this method.
        /// </summary>
        public static void AddAdjacentBcCell(EFDC.Model model, EFDC.Cell cell, EventHandler OnShowCell)
        {
            // Only the column and row of cell are used; the new boundary cell is built at (ci,
            // ri).
            int ci = cell.Col;
            int ri = cell.Row;

            // Level groups are searched first, so they take priority over every other kind.
            foreach (EFDC.BoundaryConditions.BoundaryGroup bg in model.BcGroupLevel)
            {
                // The declared loop type casts each entry of bg.Cells to BcLevelCell as it is
                // enumerated.
                foreach (EFDC.BoundaryConditions.BcLevelCell cell2 in bg.Cells)
                {
                    // Eight neighbour positions are asked of each cell2's FindBcCell in a fixed
                    // order: (ci-1,ri), (ci+1,ri), (ci,ri-1), (ci,ri+1), then the diagonals
                    // (ci-1,ri-1), (ci+1,ri+1), (ci+1,ri-1), (ci-1,ri+1). For example, with ci=10
                    // and ri=5 the order is (9,5), (11,5), (10,4), (10,6), (9,4), (11,6), (11,4),
                    // (9,6). Edge-sharing neighbours win over diagonal ones.
                    EFDC.BoundaryConditions.BoundaryCell cell1 = cell2.FindBcCell(ci - 1, ri);
                    // The type test also rejects null, so a position with no boundary cell, or
                    // with a cell of another kind, is skipped and the next position is tried.
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        // The new level cell is built from the model, this group and the neighbour
                        // found, at (ci, ri), then added to bg. It joins the group being
                        // enumerated (bg), which is not necessarily the neighbour's own group.
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        // UpdateBC refreshes the model's boundary data right after the group
                        // changes, before the method leaves.
                        EE_BoundaryDataEdit.UpdateBC(model);
                        // Returning at once makes the first match final. It also stops the foreach
                        // over bg.Cells from moving on after bg has been changed by Add.
                        return;
                    }

                    // The same test-add-refresh-return pattern repeats for each of the remaining
                    // seven positions and for every group kind below. Only the cell subtype and
                    // the group list change.
                    cell1 = cell2.FindBcCell(ci + 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    // The diagonal positions are reached only after all four edge-sharing
                    // positions around this cell2 have failed.
                    cell1 = cell2.FindBcCell(ci - 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcLevelCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcLevelCell(model, bg, (EFDC.BoundaryConditions.BcLevelCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }
                }
            }

            // Flow groups are searched only when no level group produced a match. They use the
            // same eight-position order, with BcFlowCell as both the test type and the constructed
            // type.
            foreach (EFDC.BoundaryConditions.BoundaryGroup bg in model.BcGroupFlow)
            {
                // Each entry is cast to BcFlowCell through the declared loop type, as with the
                // level loop.
                foreach (EFDC.BoundaryConditions.BcFlowCell cell2 in bg.Cells)
                {
                    EFDC.BoundaryConditions.BoundaryCell cell1 = cell2.FindBcCell(ci - 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        // The new flow cell is built from the flow neighbour found and added to
                        // the current flow group.
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model,bg,(EFDC.BoundaryConditions.BcFlowCell)cell1,ci,ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model,bg,(EFDC.BoundaryConditions.BcFlowCell)cell1,ci,ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model,bg,(EFDC.BoundaryConditions.BcFlowCell)cell1,ci,ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model, bg, (EFDC.BoundaryConditions.BcFlowCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model, bg, (EFDC.BoundaryConditions.BcFlowCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model, bg, (EFDC.BoundaryConditions.BcFlowCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model, bg, (EFDC.BoundaryConditions.BcFlowCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcFlowCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcFlowCell(model, bg, (EFDC.BoundaryConditions.BcFlowCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }
                }
            }

            // WR groups come third, after no level or flow match; the same eight-position search
            // is done with BcWRCell.
            foreach (EFDC.BoundaryConditions.BoundaryGroup bg in model.BcGroupWR)
            {
                foreach (EFDC.BoundaryConditions.BcWRCell cell2 in bg.Cells)
                {
                    EFDC.BoundaryConditions.BoundaryCell cell1 = cell2.FindBcCell(ci - 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcWRCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcWRCell(model, bg, (EFDC.BoundaryConditions.BcWRCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }
                }
            }

            // Structure groups come fourth; BcStructCell is used for both the neighbour test and
            // the new cell.
            foreach (EFDC.BoundaryConditions.BoundaryGroup bg in model.BcGroupStruct)
            {
                foreach (EFDC.BoundaryConditions.BcStructCell cell2 in bg.Cells)
                {
                    EFDC.BoundaryConditions.BoundaryCell cell1 = cell2.FindBcCell(ci - 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcStructCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcStructCell(model, bg, (EFDC.BoundaryConditions.BcStructCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }
                }
            }

            // Jet groups are searched last, so a jet neighbour is used only when no level, flow,
            // WR or structure neighbour was found.
            foreach (EFDC.BoundaryConditions.BoundaryGroup bg in model.BcGroupJet)
            {
                // Each entry is cast to BcJetPlumeCell through the declared loop type.
                foreach (EFDC.BoundaryConditions.BcJetPlumeCell cell2 in bg.Cells)
                {
                    EFDC.BoundaryConditions.BoundaryCell cell1 = cell2.FindBcCell(ci - 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        // The new jet cell is built from the jet neighbour found and added to the
                        // current jet group.
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci + 1, ri - 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }

                    cell1 = cell2.FindBcCell(ci - 1, ri + 1);
                    if (cell1 is EFDC.BoundaryConditions.BcJetPlumeCell)
                    {
                        bg.Add(new EFDC.BoundaryConditions.BcJetPlumeCell(model, bg, (EFDC.BoundaryConditions.BcJetPlumeCell)cell1, ci, ri));
                        EE_BoundaryDataEdit.UpdateBC(model);
                        return;
                    }
                }
            }

            // Reached only when no group of any kind has a matching neighbour, including when
            // every group list is empty. The model is refreshed even though nothing was added.
            EE_BoundaryDataEdit.UpdateBC(model);
            // The void return gives the caller no failure signal; this message is the only sign
            // that no cell was added.
            Common.SystemHelpers.DialogService.Show("Error: Cannot add boundary cell!");
        }
    }
}
