/*
 * Holds the settings of one contaminant class: water-column and bed kinetics, volatilization,
 * partitioning arrays, and wet and dry deposition values. UpdateClass copies another class's full
 * setup onto this one and calls Update_KineticClasses for the kinetic subset. ResizeArrays sizes
 * the arrays that hold one entry per sediment or sand class. Arrays without initializers stay null
 * until ResizeArrays or UpdateClass assigns them.
 */
using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVRALIX.EFDC
{
	public class ToxicClass : WaterColumnClass
	{
		public int NTOXN;
		public int[] NOC = new int[2];

		public int[] ITOXKIN = new int[6];
		public int ITXBDUT = 1;

		public double TOXINTW;
		public double TOXINTB;

		public double RKTOXW;
		public double TKTOXW;

		public double RKTOXB;
		public double TRTOXB;

		public string COMMENTS;

		public float BLK_KW;
		public float BLK_KB;

		public float BLK_MXD;

		public float BIO_KW;
		public float BIO_KB;
		public float BIO_Q10W;
		public float BIO_Q10B;
		public float BIO_TW;
		public float BIO_TB;
		public float BIO_MXD;

		public int ISTOC;
		public double VOLTOX;
		public double RMOLTX;
		public double RKTOXP;
		public double SKTOXP;

		public double DIFTOX;
		public double DIFTOXS;

		public double PDIFTOX;
		public double DPDIFTOX;

		public int[] NSEDN;

		public int[] ITXPARW;
		public float[] TOXPARW;
		public float[] CONPARW;

		public int[] ITXPARB;
		public float[] TOXPARB;
		public float[] CONPARB;

		public string[] TOXCOMM;

		public double[] FPOCWC;
		public double[] FPOCSB;

		public int ITXDRY;
		public int ITXWET;

		public double TXDRY;
		public double TXWET;

		/// <summary>
		/// These paired arrays are sized 2 at construction, unlike the per-sediment arrays that
		/// ResizeArrays sizes.
		/// </summary>
		public int[] ITXPARWC = new int[2];
		public float[] TOXPARWC = new float[2];
		public float[] CONPARWC = new float[2];

		public int[] ITXPARBC = new int[2];
		public float[] TOXPARBC = new float[2];
		public float[] CONPARBC = new float[2];
		public double[] CARBON = new double[2];


        public ToxicClass(int id) : base(id)
        {
            // For id 3 the default name is "Contaminant 3".
            Name = string.Format("Contaminant {0}",id);
            UnitLabel = "μg/L";
        }
        /// <summary>
        /// Deep-clones ITOXKIN and copies the volatilization settings on vol and the BLK and BIO
        /// scalar rates. Both this class and in_cls must have a non-null vol, since its members are
        /// read and written directly.
        /// </summary>
        public void Update_KineticClasses(ToxicClass in_cls)
        {
            this.ITOXKIN = DeepCopyByExpressionTrees.DeepClone<int[]>(in_cls.ITOXKIN, (Dictionary<object, object>)null);
            this.vol.KL_Opt = in_cls. vol.KL_Opt;
            this.vol.MW = in_cls.vol.MW;
            this.vol.HE = in_cls.vol.HE;
            this.vol.TCOEFF = in_cls.vol.TCOEFF;
            this.vol.AirCon = in_cls.vol.AirCon;
            this.vol.Mult = in_cls.vol.Mult;
            this.BLK_KW = in_cls.BLK_KW;
            this.BLK_KB = in_cls.BLK_KB;
            this.BLK_MXD = in_cls.BLK_MXD;
            this.BIO_MXD = in_cls.BIO_MXD;
            this.BIO_KB = in_cls.BIO_KB;
            this.BIO_KW = in_cls.BIO_KW;
            this.BIO_Q10B = in_cls.BIO_Q10B;
            this.BIO_Q10W = in_cls.BIO_Q10W;
            this.BIO_TB = in_cls.BIO_TB;
            this.BIO_TW = in_cls.BIO_TW;
        }
        /// <summary>
        /// Copies the full setup of another contaminant class, including its ID, onto this one.
        /// The arrays are deep-cloned, so TOXPARWC and TOXPARBC do not reference the source
        /// arrays.
        /// </summary>
        public  void UpdateClass( ToxicClass cls)
        {
            // Assigning ID as well means the two classes end up with the same ID.
            Name = cls.Name;
            ID = cls.ID;
            NTOXN = cls.NTOXN;
            // This reference assignment is replaced by the deep clone of ITXPARWC further down, so
            // the arrays end up separate.
            ITXPARWC = cls.ITXPARWC;
            ICFLAG = cls.ICFLAG; ;
            ITXBDUT = cls.ITXBDUT;
            ISTOC = cls.ISTOC;
            TOXINTW = cls.TOXINTW;
            TOXINTB = cls.TOXINTB;
            FPOCWC = DeepCopyByExpressionTrees.DeepClone<double[]>(cls.FPOCWC, (Dictionary<object, object>)null);
            FPOCSB = DeepCopyByExpressionTrees.DeepClone<double[]>(cls.FPOCSB, (Dictionary<object, object>)null);
            FPOCWC = DeepCopyByExpressionTrees.DeepClone<double[]>(cls.FPOCWC, (Dictionary<object, object>)null);
            TOXPARW = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARW, (Dictionary<object, object>)null);
            ITXPARW = DeepCopyByExpressionTrees.DeepClone<int[]>(cls. ITXPARW, (Dictionary<object, object>)null);

            CONPARW = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.CONPARW, (Dictionary<object, object>)null);
            TOXPARB = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARB, (Dictionary<object, object>)null);
            TOXPARWC = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARWC, (Dictionary<object, object>)null);
            TOXPARBC = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARBC, (Dictionary<object, object>)null);
            CONPARWC = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.CONPARWC, (Dictionary<object, object>)null);
            ITXPARWC = DeepCopyByExpressionTrees.DeepClone<int[]>(cls.ITXPARWC, (Dictionary<object, object>)null);
            ITXPARB = DeepCopyByExpressionTrees.DeepClone<int[]>(cls.ITXPARB, (Dictionary<object, object>)null);
            CONPARB = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.CONPARB, (Dictionary<object, object>)null);
            TOXPARWC = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARWC, (Dictionary<object, object>)null);
            TOXPARBC = DeepCopyByExpressionTrees.DeepClone<float[]>(cls.TOXPARBC, (Dictionary<object, object>)null);

            // Runs after the array copies. It replaces ITOXKIN and the vol and BLK/BIO values with
            // those of cls.
            Update_KineticClasses(cls);
            ITXDRY = cls.ITXDRY;
            TXDRY = cls.TXDRY;
            ITXWET = cls.ITXWET;
            TXWET = cls.TXWET;
            DIFTOXS = cls.DIFTOXS;
            DIFTOX = cls.DIFTOX;

            PDIFTOX = cls.PDIFTOX;
            DPDIFTOX = cls.DPDIFTOX;

            WCLimit = cls.WCLimit;
        }

        /// <summary>
        /// All nine per-sediment arrays get the same length nSed + nSnd. For example, nSed = 2 and
        /// nSnd = 1 give length 3. The work of resizing is left to ArrayResize.Resize1D, which
        /// takes each field by ref so that it can replace the array.
        /// </summary>
        public void ResizeArrays(int nSed, int nSnd)
        {
            ArrayResize.Resize1D<int>(ref NSEDN, nSed + nSnd);
            ArrayResize.Resize1D<int>(ref ITXPARW, nSed + nSnd);
            ArrayResize.Resize1D<float>(ref TOXPARW, nSed + nSnd);
            ArrayResize.Resize1D<float>(ref CONPARW, nSed + nSnd);
            ArrayResize.Resize1D<int>(ref ITXPARB, nSed + nSnd);
            ArrayResize.Resize1D<float>(ref TOXPARB, nSed + nSnd);
            ArrayResize.Resize1D<float>(ref CONPARB, nSed + nSnd);

            ArrayResize.Resize1D<double>(ref FPOCWC, nSed + nSnd);
            ArrayResize.Resize1D<double>(ref FPOCSB, nSed + nSnd);
        }
    }
}
