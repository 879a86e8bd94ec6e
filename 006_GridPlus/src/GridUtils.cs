/*
 * Turns a grid-generation error code into a message and shows it in an error dialog under the
 * given caption.
 */
using EVRALIX.Common.Geometry;
using System.Windows.Forms;

namespace GridPlus
{
    /// <summary> EFDC+ Utilities for repeated tasks. Provides functions for common dialog uses.</summary>
    public static class GridUtils
    {
        /// <summary>  Shows an error message given an error code number </summary>
        public static void ShowGridError(int errCode, string caption, string text = "")
        {
            string msg = text;
            // Codes −1 to −12 use fixed messages that ignore text, and any other nonzero code gets
            // a generic message naming the caption. Only code 0 uses text as given.
            if (errCode == -1) msg = "The grid is empty. Please regenerate the grid again before doing this action!";
            else if (errCode == -2) msg = "There are too many gridpoints in I-direction.";
            else if (errCode == -3) msg = "There are too many gridpoints in J-direction.";
            else if (errCode == -4) msg = "The refinement factors are too large. Please reduce the factors to less than 50!";
            else if (errCode == -5) msg = "At least 4 splines are required to create a grid";
            else if (errCode == -6) msg = "There are too many splines. Please reduce the number of splines!";
            else if (errCode == -7) msg = "There are some bad splines crossing other splines in both I and J directions. Please fix them!";
            else if (errCode == -8) msg = "There are 2 splines that intersect each other more than one time. Please fix them!";
            else if (errCode == -9) msg = "There is one spline does not intersect any other. Please find and delete it!";
            else if (errCode == -10) msg = "There is a problem in sorting the splines. Please check and modify the splines!";
            else if (errCode == -11) msg = "The refinement factor in I-direction is too larger.";
            else if (errCode == -12) msg = "The refinement factor in J-direction is too larger.";
            else if (errCode != 0) msg = "There was an error in " + caption;

            // The dialog is skipped only when the code is 0 and text is null or empty, so callers
            // can pass 0 for success.
            if (!string.IsNullOrEmpty(msg))
                EVRALIX.Common.SystemHelpers.DialogService.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
