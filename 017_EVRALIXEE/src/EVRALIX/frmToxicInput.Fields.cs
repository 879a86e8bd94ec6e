/*
 * Holds state shared by the other partial parts of frmToxicInput: the parent form, six assignment
 * flags that all start false, a three-level float array, a change flag and the splitter control.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static EVRALIX.Common.Utilities;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        #region Constructor

        protected Form m_parent;
        /// <summary>
        /// Recomputed on every read as m_NSED plus m_NSND, so it never goes stale when either of
        /// them changes.
        /// </summary>
        private int m_NSXD => m_NSED + m_NSND;


        bool isAssignedTOXWC = false;
        bool isAssignedTOXB = false;
        bool isAssignedDOCWC = false;
        bool isAssignedDOCB = false;
        bool isAssignedPOCWC = false;
        bool isAssignedPOCB = false;



        float[][][] FOCB;

        #endregion

        #region Events
        #region Event handlers
        private void btnCancel_Click(object sender, EventArgs e)
        {
            return;
        }

        #endregion
        #region Wire-up events

        #endregion
        #endregion

        /// <summary>
        /// Public and writable, so code outside the form can read or reset it after the form is
        /// used.
        /// </summary>
        public bool IsDataSeriesChanged = false;

        #region Designer fields
        private SplitContainer splitContainer1;
        #endregion
    }
}
