using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>stoichiometry for zooplankton</summary>
    public class Stoichiometry_Zoo
    {
        /// <summary>nitrogen to carbon</summary>
        public float nitrogen_to_carbon_ratio = 0.2f;

        /// <summary>phosphorus to carbon ratio</summary>
        public float phosphorus_to_carbon_ratio = 0.02f;

        /// <summary>silica to carbon ratio</summary>
        public float silica_to_carbon_ratio = 0.36f;
    }

    /// <summary>stoichiometry for phytoplankton</summary>
    public class Stoichiometry
    {
        /// <summary>nitrogen to carbon ratio</summary>
        public float nitrogen_to_carbon_ratio = 0.2f;

        /// <summary>factor to modify carbon to phosphorus ratio</summary>
        public float factor_to_modify_C_to_P_ratio = 1.0f;

        /// <summary>silica to carbon ratio</summary>
        public float silica_to_carbon_ratio = 0.36f;
    }

    /// <summary>light extinction coefficients</summary>
    public class LightExtinction
    {
        /// <summary>colored dissolved organic matter</summary>
        public float DOC = 0f;

        /// <summary>background</summary>
        public float background = 0.45f;

        /// <summary>total suspended solids</summary>
        public float TSS = 0.052f;

        /// <summary>use RILEY_ALG?</summary>
        public float Chlorophyl_use_Riley = 0.031f;

        /// <summary>ignor RILEY_ALG?</summary>
        public float Chlorophyl_ignor_Riley = 1.0f;

        /// <summary>partical organic carbon (POC)</summary>
        public float POC = 1.0f;
    }

    /// <summary>proportion of algal biomass in each carbon compound
    /// </summary>
    public class CarbonComponents
    {
        /// <summary>
        /// Default fractions 0.25 + 0.5 + 0.25 sum to 1.0, so the default split assigns all algal
        /// carbon across the three pools.
        /// </summary>
        public float RPOC = 0.25f;

        public float LPOC = 0.5f;

        public float DOC = 0.25f;

        /// <summary>
        /// Passing clear = true zeroes every fraction, so Sum() returns 0 until the caller fills
        /// them in.
        /// </summary>
        public CarbonComponents(bool clear = false)
        {
            if (clear)
            {
                Clear();
            }
        }

        public void Clear()
        {
            LPOC = 0.0f;
            RPOC = 0.0f;
            DOC = 0.0f;
        }

        /// <summary>
        /// Returns the plain total with no normalising; a caller checking for a full split compares
        /// this against 1.0 itself.
        /// </summary>
        public float Sum() { return LPOC + RPOC + DOC; }
    }

    /// <summary>phosphurus components</summary>
    public class PhosphorusComponents
    {
        /// <summary>RPOP</summary>
        public float RPOP = 0.1f;

        /// <summary>LPOP</summary>
        public float LPOP = 0.2f;

        /// <summary>DOP</summary>
        public float DOP = 0.5f;

        /// <summary>PO4</summary>
        public float PO4 = 0.2f;

        /// <summary>PhosphorusComponents</summary>
        /// <param name="clear"></param>
        public PhosphorusComponents(bool clear = false)
        {
            // With clear = true the defaults 0.1, 0.2, 0.5 and 0.2 (sum 1.0) are replaced by
            // zeros.
            if (clear)
            {
                Clear();
            }
        }

        /// <summary>clear</summary>
        public void Clear()
        {
            LPOP = 0.0f;
            RPOP = 0.0f;
            DOP = 0.0f;
            PO4 = 0.0f;
        }

        /// <summary>Sum</summary>
        public float Sum() { return LPOP + RPOP + DOP + PO4; }
    }

    /// <summary>nitrogen components</summary>
    public class NitrogenComponents
    {
        /// <summary>RPON</summary>
        public float RPON = 0.15f;

        /// <summary>LPON</summary>
        public float LPON = 0.25f;

        /// <summary>DON</summary>
        public float DON = 0.3f;

        /// <summary>NH4</summary>
        public float NH4 = 0.3f;

        /// <summary>NitrogenComponents</summary>
        /// <param name="clear"></param>
        public NitrogenComponents(bool clear = false)
        {
            // With clear = true the defaults 0.15, 0.25, 0.3 and 0.3 (sum 1.0) are replaced by
            // zeros.
            if (clear)
            {
                Clear();
            }
        }

        /// <summary>clear</summary>
        public void Clear()
        {
            LPON = 0.0f;
            RPON = 0.0f;
            DON = 0.0f;
            NH4 = 0.0f;
        }

        /// <summary>sum</summary>
        public float Sum() { return LPON + RPON + DON + NH4; }
    }

    /// <summary>silica components</summary>
    public class SilicaComponents
    {
        /// <summary>SU</summary>
        public float SU = 0.5f;

        /// <summary>SA</summary>
        public float SA = 0.5f;

        /// <summary>SilicaComponents</summary>
        /// <param name="clear"></param>
        public SilicaComponents(bool clear = false)
        {
            // With clear = true the even 0.5 / 0.5 split is replaced by zeros.
            if (clear)
            {
                Clear();
            }
        }

        /// <summary>clear</summary>
        public void Clear()
        {
            SU = 0.0f;
            SA = 0.0f;
        }

        /// <summary>sum</summary>
        public float Sum() { return SU + SA; }
    }

    /// <summary>OPTIMAL_TEMP</summary>
    public class OptimalTemperature
    {
        /// <summary>OPTIMAL_TLOW</summary>
        public float lower_temperature = 20.0f;

        /// <summary>OPTIMAL_THI</summary>
        public float upper_temperature = 25.0f;

        /// <summary>OPTIMAL_KTLOW</summary>
        public float lower_coefficient = 0.01f;

        /// <summary>OPTIMAL_KTHI</summary>
        public float upper_coefficient = 0.02f;
    }

    /// <summary>point source</summary>
    public class PointSource
    {
        /// <summary>*=DYE</summary>
        public string name;

        /// <summary>point source injection location</summary>
        public int I;

        /// <summary>concern if ISPLIT=1 , or negative</summary>
        public int J;

        /// <summary>K if negative means concentration from PSERIES</summary>
        public int K;

        /// <summary>point source injection location</summary>
        public int NSR;

        /// <summary>point source injection location</summary>
        public float PSQ;

        /// <summary>concentrations</summary>
        public List<float> concentrations;

        /// <summary>constructor</summary>
        public PointSource()
        {
            // Starts empty rather than null, so callers can add concentrations without a null
            // check.
            concentrations = new List<float>();
        }
    }
}
