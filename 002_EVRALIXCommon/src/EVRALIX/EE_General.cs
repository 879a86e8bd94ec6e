/*
 * Carries state from the options dialog to its validation handlers and holds one shared options
 * object; OK copies the grid values into Options, raises the event, and closes only if a handler
 * sets Result.
 */
using System;

namespace EVRALIX
{
    public class ValidateDataEventArgs : EventArgs
    {      
        public EVRALIX.Common.Generic_Options Options { get; set; }
        public System.Windows.Forms.DataGridView Table { get; set; }
        public System.Windows.Forms.ErrorProvider Provider { get; set; }
        /// <summary>
        /// Starts false, so a handler that never sets it leaves the dialog open.
        /// </summary>
        public bool Result { get; set; }
        public ValidateDataEventArgs(EVRALIX.Common.Generic_Options opt, System.Windows.Forms.DataGridView table, System.Windows.Forms.ErrorProvider provider)
        {
            this.Options = opt;
            this.Table = table;
            this.Provider = provider;         
        }
    }

    public class EE_General
    {
        /// <summary>
        /// The first dialog constructor stores this reference, so reassigning it later does not
        /// change dialogs already built.
        /// </summary>
        public static EVRALIX.Common.Generic_Options GenOpts;
    }
}
