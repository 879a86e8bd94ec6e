namespace EVRALIX.EE
{
    partial class frmViewOpt
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        #endregion

        private System.Windows.Forms.Label lblModels;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label label2;
        private EVRALIX.ColumnCombobox cbxParameters;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.CheckBox chkFixedTime;
        private EVRALIX.Controls.FlatScrollBar scrollbarTime;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox grpWeighting;
        private System.Windows.Forms.ComboBox cbxWeightingTime;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxWeightingStation;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpCellIndices;
        private System.Windows.Forms.NumericUpDown numSkipJ;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numSkipI;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowS;
        private System.Windows.Forms.CheckBox chkShowE;
        private System.Windows.Forms.RadioButton rdCell_L;
        private System.Windows.Forms.RadioButton rdCell_IJ;
        private System.Windows.Forms.RadioButton rdCell_None;
        private System.Windows.Forms.GroupBox grpWaterLevel;
        private System.Windows.Forms.Label lblWaterLevel;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.GroupBox grpFluxTime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtFluxTime;
        private System.Windows.Forms.GroupBox grpLPTTime;
        private System.Windows.Forms.RadioButton rdbTimeCurrentPos;
        private System.Windows.Forms.RadioButton rdbTimeRecent;
        private System.Windows.Forms.RadioButton rdbTimeTrack;
        private System.Windows.Forms.RadioButton rdbTimeEntireTracktoCurrent;
        private System.Windows.Forms.TextBox txtTimeLength;
        private System.Windows.Forms.Label lblTimeLength;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.CheckBox chkCompareModel;
        private System.Windows.Forms.ComboBox cbxCompareModel;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkSameGrid;
        private System.Windows.Forms.GroupBox grpPropWashShipCount;
        private System.Windows.Forms.TextBox txtCriteria1;
        private System.Windows.Forms.ComboBox cbxCriteria1;
        private System.Windows.Forms.ComboBox cbxOperator1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtCriteria2;
        private System.Windows.Forms.ComboBox cbxCriteria2;
        private System.Windows.Forms.ComboBox cbxOperator2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtCriteria3;
        private System.Windows.Forms.ComboBox cbxCriteria3;
        private System.Windows.Forms.ComboBox cbxOperator3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkTimeCurrentPos;
        private EVRALIX.ucParameterOptions ucParamOpts;
    }
}
