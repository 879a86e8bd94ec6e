/*
 * Four particle-tracking parameters for particle position as a whole and for its X, Y and Z
 * components. Each constructor passes its own Parameters id to LagrangianParticleTracking, names
 * the parameter and puts meters in both unit slots. The classes add no methods, so any value
 * reading comes from the base class.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Util;
using EVRALIX.EFDC.Control;
using EVRALIX.EFDC.Logic;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ParticlePosition : LagrangianParticleTracking
    {
        public ParticlePosition(Model model) : base(model, Parameters.LPT_LLA)
        {
            Name = "Position";
            Desc = "Particle Position";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitLengthMeter();
            m_units[1] = new UnitLengthMeter();
            // Zero clears every view flag, the 2DH, 2DV, 3D and series bits that other parameters
            // combine with |.
            ViewOpt = 0;
        }
    }

    public class ParticlePositionX : LagrangianParticleTracking
    {
        public ParticlePositionX(Model model) : base(model, Parameters.LPT_X)
        {
            Name = "X Position";
            Desc = "Particle X Position";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitLengthMeter();
            m_units[1] = new UnitLengthMeter();
            ViewOpt = 0;
        }
    }

    public class ParticlePositionY : LagrangianParticleTracking
    {
        public ParticlePositionY(Model model) : base(model, Parameters.LPT_Y)
        {
            Name = "Y Position";
            Desc = "Particle Y Position";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitLengthMeter();
            m_units[1] = new UnitLengthMeter();
            ViewOpt = 0;
        }
    }

    public class ParticlePositionZ : LagrangianParticleTracking
    {
        public ParticlePositionZ(Model model) : base(model, Parameters.LPT_Z)
        {
            Name = "Z Position";
            Desc = "Particle Z Position";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitLengthMeter();
            m_units[1] = new UnitLengthMeter();
            ViewOpt = 0;
        }
    }
}
