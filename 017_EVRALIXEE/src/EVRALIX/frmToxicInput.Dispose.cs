/*
 * Releases the form's designer-created components when the form is disposed, then hands on to the
 * base class so its own cleanup still runs.
 */
namespace EVRALIX;

using DataTable = System.Data.DataTable;
using DataView = System.Data.DataView;
using Label = System.Windows.Forms.Label;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using GroupBox = System.Windows.Forms.GroupBox;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;
using WebBrowser = System.Windows.Forms.WebBrowser;
using CheckBox = System.Windows.Forms.CheckBox;
using @file = System.IO.File;
using directory = System.IO.Directory;
using System.Windows.Forms;

public partial class frmToxicInput : frmBase
{
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The flag is false on the finalizer path, so managed components are only disposed on an
        // explicit dispose, and a null container is skipped.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
