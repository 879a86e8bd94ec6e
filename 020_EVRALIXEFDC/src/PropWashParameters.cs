/*
 * Holds tuning values for propeller-wash calculations: a fast fraction and multiplier, plus zone
 * and efflux multipliers with defaults.
 */
namespace EVRALIX.EFDC
{
    public class PropWashParameters
    {
        public float fraction_fast;
        public float fast_multiplier;
        public float efflux_zone_mult = 0.35f;
        public float flow_est_zone1_mult = 3.5f;
        public float flow_est_zone2_mult = 14f;
        public float efflux_mag_mult = 0.75f;
    }
}
