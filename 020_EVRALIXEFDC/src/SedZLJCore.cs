using System.Collections.Generic;

namespace EVRALIX.EFDC {

    /// <summary>
    /// Cohesive Sediment core data structure.
    /// </summary>
    public class SedZLJCore {

        /// <summary>
        /// Cohesive core identifier.
        /// </summary>
        public string ID;

        /// <summary>
        /// Defines the X cartesian position for the core.
        /// </summary>
        public double X;
        /// <summary>
        /// Defines the Y cartesian position for the core.
        /// </summary>
        public double Y;
        /// <summary>
        /// The elevation (z) of the top of the core (sediment/water interface).
        /// </summary>
        public float Z;

        // These are by layer (KB)
        // Will be defined as 2D arrays for ERate and MassFrac
        /// <summary>
        /// Critical shear stress for erosion.
        /// </summary>
        public float[] TauC;
        /// <summary>
        /// Sediment dry mass per square meter.
        /// </summary>
        public float[] DryDens;
        /// <summary>
        /// Sediment wet mass per square meter.
        /// </summary>
        public float[] WetDens;
        /// <summary>
        /// Layer thickness.
        /// </summary>
        public float[] LayerThick;
        /// <summary>
        /// Fraction composition of each sediment type.
        /// </summary>
        public float[,] MassFrac; // (KB, LSED)

        // These are by Shear Stress (NSCM)
        public float[] Tau;
        /// <summary>
        /// Row k holds the erosion rates of layer k, one for each entry of Tau, so the column count
        /// must equal Tau.Length.
        /// </summary>
        public float[,] ERate; // (KB, NSCM)

        // These have other dimensions:
        public float[,] PCONTEMP; // (NSCM?, KB + 1?)
        public float[] EA;        // (KB)
        public float[] EN;        // (KB)
        public float[] MaxRate;   // (KB)

        // These variables are meant to be set by the View
        #region View User Defined Properties
        /// <summary>
        /// The sediment density of the sediment types contained in the core.
        /// </summary>
        public float SedDens = 2.65f; // gm/cm3
        /// <summary>
        /// The fluid density of the water in the core.
        /// </summary>
        public float WaterDens = 1f;  // gm / cm ^ 3
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="kb">Number of layers.</param>
        /// <param name="nsed">Number of sediments.</param>
        /// <param name="nshear">Number of shear stress values</param>
        public SedZLJCore(int kb, int nsed, int nshear) {
            // Per-layer arrays are sized by kb, MassFrac by kb x nsed, Tau by nshear and ERate by
            // kb x nshear. PCONTEMP is not allocated by this constructor.
            this.TauC = new float[kb];
            this.DryDens = new float[kb];
            this.WetDens = new float[kb];
            this.LayerThick = new float[kb];
            this.MassFrac = new float[kb, nsed];

            this.Tau = new float[nshear];
            this.ERate = new float[kb, nshear];

            this.EA = new float[kb];
            this.EN = new float[kb];
            this.MaxRate = new float[kb];
        }

        /// <summary>
        /// Updates the array sizes of a core.
        /// </summary>
        /// <param name="kb">New number of layers.</param>
        /// <param name="nsed">New number of sediments.</param>
        /// <param name="nshear">New number of shear stress.</param>
        public void ResizeArray(int kb, int nsed, int nshear) {
            // Every per-layer array is resized to kb and the shear arrays to nshear, so the (KB,
            // LSED) and (KB, NSCM) shapes stay consistent with the 1D layer arrays.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref TauC, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref DryDens, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref WetDens, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref LayerThick, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref MassFrac, kb, nsed);

            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref Tau, nshear);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref ERate, kb, nshear);

            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref EA, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref EN, kb);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref MaxRate, kb);
        }


        /// <summary>
        /// The core ID.
        /// </summary>
        /// <returns>The ID.</returns>
        public override string ToString() {
            return ID;
        }

        /// <summary>
        /// Arrays are assigned, not copied, so after this call both cores share the same layer and
        /// shear arrays. A later ResizeArray on either core replaces only that core's references.
        /// </summary>
        public void UpdateCore(SedZLJCore core) {
            ID = core.ID;
            X = core.X;
            Y = core.Y;
            Z = core.Z;

            WaterDens = core.WaterDens;
            SedDens = core.SedDens;

            TauC = core.TauC;
            DryDens = core.DryDens;
            WetDens = core.WetDens;
            LayerThick = core.LayerThick;
            MassFrac = core.MassFrac;

            Tau = core.Tau;
            ERate = core.ERate;

            EA = core.EA;
            EN = core.EN;
            MaxRate = core.MaxRate;
        }

    }
}
