using System;
using EVRALIX.Common;
namespace EVRALIX.EFDC {
    /// <summary>
    /// Definition of harmonic constituent components
    /// </summary>
    public class Harmonics:IComparable<Harmonics> {

        /// <summary>
        /// Id of the coponent 
        /// </summary>
        public int ID { get;set; }
        /// <summary>
        /// Symbol (typically 3 alpha characters) designating the base astronomical constituent
        /// The 7 base astronomical consituents are M2, S2, N2, O1, K1, M4, M6.
        /// The others are considered to be derived constituents.
        /// </summary>
        public string SYMBOL { get;set; }
        /// <summary>
        /// The period of the signal in hours.
        /// </summary>
        public double PERIOD { get;set; }
        /// <summary>
        /// The A1 Amplitude (m/s)
        /// </summary>
        public double AMP1 { get;set; }
        /// <summary>
        /// The 1-alpha Amplitude (m/s)
        /// </summary>
        public double PHA1 { get;set; }
        /// <summary>
        /// The A2 Amplitude (m/s2) for the Seasonal (NPFORT=1) or Nodal (NPFORT=2) Tide
        /// </summary>
        public double AMP2 { get;set; }
        /// <summary>
        /// The 2-alpha Amplitude (Nodal Factor from the cosine of the longitude of the ascending lunar node) (m/s)
        /// </summary>
        public double PHA2 { get;set; }
        /// <summary>
        /// The A3 Amplitude (m/s3) for the Seasonal (NPFORT = 1) or Nodal (NPFORT=2) Tide
        /// </summary>
        public double AMP3 { get;set; }
        /// <summary>
        /// The 3-alpha Amplitude (Nodal Factor from the Julian day of the maximum declination of the moon) (m/s) 
        /// </summary>
        public double PHA3 { get;set; }
        /// <summary>
        /// The earth astronimical factor (only nodal tide NPFORT=2).
        /// </summary>
        public double PFX { get;set; }
        /// <summary>
        /// Computed from the period rate to angular frequency.
        /// </summary>
        public double Speed { get;set; }
        /// <summary>
        /// The period (days) corresponding to the EFDC tidal harmonic constituent.
        /// </summary>
        public double Days { get;set; }
        /// <summary>
        /// The period (hours) corresponding to the EFDC tidal harmonic constituent.
        /// </summary>
        public double Hours { get;set; }
        /// <summary>
        /// The period (minutes) corresponding to the EFDC tidal harmonic constituent.
        /// </summary>
        public double Minutes { get;set; }

        /// <summary>
        /// Initializes a new instance of the class. 
        /// </summary>
        /// <param name="id"></param>
        public Harmonics(int id) {
            ID=id;
        }

        /// <summary>
        /// Computes the open boundary tidal function from the harmonic constants at the specified elapsed time.
        /// The computed functions corresponds to the EFDC parameters PCB (Cosine Component) and PSB (Sine Component).
        /// </summary>
        /// <param name="npfort"></param>
        /// <param name="tp"></param>
        /// <param name="PCB"></param>
        /// <param name="PSB"></param>
        public void Compute(int npfort,double tp,out double PCB,out double PSB) {
            PCB=0;
            PSB=0;
            // A zero or negative period yields PCB = PSB = 0 and avoids dividing by zero.
            if(PERIOD<=0) { return; }
            double speed=(2*Math.PI)/PERIOD;
            // The phase PHA1 is converted to an angle by the same angular speed. For example,
            // PERIOD 12 and PHA1 3 give LAM = π/2, so PCB ≈ 0 and PSB equals the amplitude.
            double LAM=speed*PHA1;
            // The same amplitude is built for both components. They differ only by the cosine or
            // sine applied at the end.
            PCB=AMP1;
            PSB=AMP1;
            // Any npfort other than 1 or 2 uses AMP1 alone.
            if(npfort==1) {
                // Seasonal ( m/s )
                PCB+=AMP2*tp;
                PSB+=AMP2*tp;
                PCB+=AMP3*tp*tp;
                PSB+=AMP3*tp*tp;
            } else if(npfort==2) {
                // Nodal
                double fac = PFX*(1.0-PFX);
                double tpfo = tp*PFX*(tp-PFX);
                double tpfot = tp*(1.0-tp);
                // fac is zero when PFX is 0 or 1. In that case the nodal terms fall back to the
                // seasonal form (tp and tp²) instead of dividing by zero. For example, PFX 0.5
                // gives fac 0.25.
                if(fac==0) {
                    tpfo=tp;
                    tpfot=tp*tp;
                } else {
                    tpfo/=fac;
                    tpfot/=fac;
                }
                PCB+=AMP2*tpfo;
                PSB+=AMP2*tpfo;
                PCB+=AMP3*tpfot;
                PSB+=AMP3*tpfot;
            }
            PCB*=Math.Cos(LAM);
            PSB*=Math.Sin(LAM);
        }
			
        #region Object Overrides, IComparable
        public int CompareTo(Harmonics obj) {
            // Ordering, equality and hashing all use ID only, so two constituents with the same ID
            // but different data compare as equal.
            return this.ID.CompareTo((obj as Harmonics).ID);
        }

        public override bool Equals(object obj) {
            if(obj is Harmonics) {
                return this.ID.Equals((obj as Harmonics).ID);
            }
            return false;
        }

        public override int GetHashCode() {
            return this.ID.GetHashCode();
        }

        public override string ToString() {
            // This returns null when SYMBOL was never set.
            return SYMBOL;
        }
        #endregion
	}
}
