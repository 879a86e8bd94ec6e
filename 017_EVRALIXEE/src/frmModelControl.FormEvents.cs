#region Namespaces

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Windows.Forms;

#endregion

namespace EVRALIX.EE;

/// <summary>
///     Windows form that acts as the main control form in EE+.
///     Contains the left hand menu and HTML Report panels.
///     Captures the selection of the left hand menu + associated actions.
/// </summary>
public partial class frmModelControl : Form
{
    #region Public Methods and Operators

    /// <summary>
    ///     Shows the flow view for the boundary group selected in the main TreeView menu
    ///     and updates the TreeView menu.
    /// </summary>
    /// <param name="model">Model to show</param>
    /// <param name="selectedItem">The TreeView menu selection</param>
    public void ShowStructureOutput(EFDC.Model model, MainMenuItems selectedItem)
    {
        // The menu item value packs the group type in whole multiples of 10000 and the boundary
        // index in the remainder. For example, 20003 gives type 2 and index 3.
        var id = (int)selectedItem;
        var type = id / 10000;
        var index = id - type * 10000; // The boundary database index
        // Integer division truncates toward zero, so a negative value yields type 0 and a negative
        // index. Those values leave without updating the tree.
        if (index < 0)
        {
            return;
        }

        var dlg_text = "Invalid boundary group index {0} for {1}!";

        // The type is rebuilt as its base multiple so it can match a group's menu value. Types
        // with no case skip straight to the tree update.
        switch ((MainMenuItems)(type * 10000))
        {
            case MainMenuItems.OpenBoundaryFlow:

                // Index 0 stands for the whole group list, and 1 to Count pick a single group, so
                // the list is read at index - 1. Anything above Count is reported in a dialog.
                if (index <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                {
                    if (index == 0)
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupLevel);
                    }
                    else
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupLevel[index - 1]);
                    }
                }
                else
                {
                    DialogService.Show(string.Format(dlg_text, index, "Discharge"));
                }

                break;

            case MainMenuItems.WidthdrawalReturnOutput:

                if (index <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                {
                    if (index == 0)
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupWR);
                    }
                    else
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupWR[index - 1]);
                    }
                }
                else
                {
                    DialogService.Show(string.Format(dlg_text, index, "Withdrawal/Return"));
                }

                break;

            case MainMenuItems.StructureOutput:

                if (index <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                {
                    if (index == 0)
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupStruct);
                    }
                    else
                    {
                        EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, m_model.BoundaryConditionRepository.BcGroupStruct[index - 1]);
                    }
                }
                else
                {
                    DialogService.Show(string.Format(dlg_text, index, "Hydraulic Structure"));
                }

                break;


            case MainMenuItems.JetPlumeOutput:

                if (index > m_model.BoundaryConditionRepository.BcGroupJet.Count)
                {
                    DialogService.Show(string.Format(dlg_text, index, "Jet Plume"));
                }

                break;
        }

        // The tree is updated in every case, including after an invalid index dialog.
        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
    }

    /// <summary>
    ///     Remove any forms hosted on the window
    ///     removing them avoids random disposed -> parent exceptions later on
    /// </summary>
    public void CloseForm()
    {
        foreach (Control c in splitContainer1.Panel2.Controls)
        {
            // Only hosted forms are removed, and the report view stays in the panel.
            if (c is Form)
            {
                splitContainer1.Panel2.Controls.Remove(c);
            }
        }
    }

    /// <summary>
    ///     Update the window component with the latest data
    /// </summary>
    public void RefreshInfo()
    {
        ShowReport(m_model, m_activeMenuItem);
    }

    /// <summary>
    ///     This is used as a replacement for the ShowDialog() / ShowOnTop
    ///     % event triggers work in the menu etc.
    /// </summary>
    /// <param name="frm">Form to display</param>
    /// <param name="model">Model being edited</param>
    /// <param name="selectedItem"></param>
    /// <returns>Result when form exits (OK, NO, Cancel1</returns>
    public DialogResult ShowForm(Form frm, EFDC.Model model, MainMenuItems selectedItem)
    {
        frm.Enabled = true;
        Utilities.SetControlCenter(m_parent, frm);
        // The dialog is modal and owned by m_parent. The report is rebuilt only when the dialog
        // closes with OK.
        var result = frm.ShowDialog(m_parent);
        if (result == DialogResult.OK)
        {
            ShowReport(model, selectedItem);
        }

        return result;
    }
    #endregion

    #region Methods

    public override string ToString()
    {
        // The caption reads "blank" while no model is loaded.
        return $@"EFDC+ Model ({(m_model == null ? "blank" : m_model.RunID)})";
    }

    /// <summary>
    ///     Save the position, size and visibility of the control to an ini file
    /// </summary>
    /// <param name="fo">Target file to write to</param>
    /// <param name="Section">Section to write data under</param>
    public void WriteIniFile(System.IO.StreamWriter fo, string Section)
    {
        // The section header must come before the control values. The "Form" prefix has to stay in
        // step with the key that ReadIniFile reads.
        fo.WriteLine("[{0}]", Section);
        IniWriter.WriteControl(fo, "Form", this);
    }

    /// <summary>
    ///     Read the position,size and visibility of the control from an ini file
    /// </summary>
    /// <param name="fi"></param>
    /// <param name="Section"></param>
    public void ReadIniFile(IniFile fi, string Section)
    {
        var key = "Form";

        fi.ReadControl(this, Section, key + ".CTL", true, true);
    }

    /// <summary>
    ///     Hack included to prevent white menu bar / title bar in the control that appears
    ///     when the parent is focused, but the control isn't (when the user clicks on the
    ///     white area)
    ///     https://stackoverflow.com/questions/2219642/how-come-my-window-non-client-area-is-white-instead-of-dark-gray
    /// </summary>
    /// <param name="m"></param>
    // The window messages and hit-test code WndProc reads (winuser.h).
    private static class NativeConstants
    {
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HTCAPTION = 2;
    }

    protected override void WndProc(ref Message m)
    {
        // When the non-client button goes down on the caption we note whether
        // the window had focus. A following non-client double click on the
        // caption is ignored unless the window was already active.
        //
        // This can happen if the WebBrowser control has focus, and the
        // user clicks in the white region in the control frame.

        switch (m.Msg)
        {
            case NativeConstants.WM_NCLBUTTONDOWN:
                if (m.WParam.ToInt32() == NativeConstants.HTCAPTION)
                {
                    // Focus is recorded at the button down because by the double click the first
                    // click has already activated the window.
                    _wasActiveOnNcButtonDown = ContainsFocus;
                }

                break;
            // A caption double click is swallowed when the window was not active at the button
            // down, so a click that only activates the window does not also maximize or restore
            // it. Returning here skips the base handler entirely.
            case 0xA3: // WM_NCLBUTTONDBLCLK
                if (m.WParam.ToInt32() == NativeConstants.HTCAPTION
                    && !_wasActiveOnNcButtonDown)
                {
                    m.Result = IntPtr.Zero;
                    return;
                }

                break;
        }

        base.WndProc(ref m);
    }

    /// <summary>
    ///     Act on a click on the left hand menu at the main level
    /// </summary>
    /// <remarks>
    ///     Sections call the functions in the source form
    ///     This allows us to run ShowForm or ShowOnTop-type methods
    ///     The context is preserved (e.g. this.Form_Rows = value)
    ///     if you call the main's form as a variable then you are no longer
    ///     referring to the window, but a copy.
    /// </remarks>
    private void TrvMenu_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        // The node Tag holds the numeric menu value. A node with no Tag converts to 0.
        var selectedItem = (MainMenuItems)Convert.ToInt32(e.Node.Tag);

        // This is kept so that RefreshInfo redraws the report for the last double-clicked item.
        m_activeMenuItem = selectedItem;

        ShowEditForm(selectedItem, e.Location);
    }

    /// <summary>
    ///     Display the window component in the last position it was positioned (before close) and show it.
    /// </summary>
    public void ShowForm()
    {
        // Position holds the location saved when the window was last closed.
        Location = Position;
        Visible = true;
    }

    #endregion

    #region Event Handling

    /// <summary>
    ///     Hide the window on FormClose, not close it as we don't want to lose our form position, or the content.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void frmModelControl_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Application exit and Windows shutdown must be let through, since cancelling here would
        // block them.
        if (e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.WindowsShutDown)
        {
            return;
        }

        // The location is stored before hiding so that ShowForm can put the window back in the
        // same place.
        Position = Location;
        Visible = false;
        // Cancelling keeps the form and its content alive, so it is only hidden.
        e.Cancel = true;
    }

    /// <summary>
    ///     Double hidden hot key - Toggle the report footer on/off (while the window is in focus)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void wbReport_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        // The footer toggles only on Ctrl+Shift+H.
        if (Focused || !e.Control || !e.Shift || e.KeyCode != Keys.H)
        {
            return;
        }

        // The shared setting is flipped first, so it carries over to later reports.
        CommonLib.ShowReportFooter = !CommonLib.ShowReportFooter;

        ToggleReportFooter();
    }

    private void wbReport_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        try
        {
            var newZoom = Math.Round(FontHeight / 13.0 * 100.0 / 10);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    ///     Track which window last had focus - on a click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Control_Click(object sender, EventArgs e)
    {
        // Clicking inside a child control activates this window.
        Activate();
    }

    /// <summary>
    ///     Track which window last had focus - treeview
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void trvMenu_Click(object sender, EventArgs e)
    {
        Activate();
    }

    /// <summary>
    ///     Track which window last had focus - treeview
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void trvMenu_MouseClick(object sender, MouseEventArgs e)
    {
        Activate();
    }

    #region Windows Form Designer generated code
    #endregion
}
#endregion
