/*
 * Derives a solar radiation value from a fractional day offset, a longitude, a latitude and a
 * cloud cover. The offset sets the calendar month, day number and hour, these give a sun altitude,
 * and a polynomial in that altitude is reduced for cloud and then scaled. Get_Factorial is
 * independent of it.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
  public class SolarRadiation
  {
    public static double Compute_SolRad(DateTime basedate, double jDay, double EQLon, double EQLat, double Cloud)
    {
      double Qc = 0;
      double[] delt = {-.13, -.23, -.16, -.02, .06, 0.00, -.09, -.08, .06, .22, .25, .1 };
      long temp;
      double fcloud = Cloud * 10;
      DateTime dummy = basedate.AddDays(jDay);
      int month = dummy.Month;
      int dyear = (int)jDay;
      temp = 15;
      // Truncates longitude toward zero to a multiple of 15: EQLon 37 gives 15 * (int)2.47 = 30,
      // and -37 gives -30.
      double EQLm = temp * (int)(EQLon / temp);
      temp = 172;
      double sd = .40928 * Math.Cos(.017214 * (temp - dyear));
      temp = 24;
      double td = (jDay - dyear) * temp;
      temp = 12;
      double ha = .261799 * (td - (EQLon - EQLm) * 0.066667 + delt[month - 1] - temp);
      double AA = Math.Sin(EQLat * .017453) * Math.Sin(sd) + Math.Cos(EQLat * .017453) * Math.Cos(sd) * Math.Cos(ha);
      double alt = 57.2985 * Math.Asin(AA);

      double SRB = 2.044 * alt + .1296 * Math.Pow(alt, 2) - .001941 * Math.Pow(alt, 3) + 7.591e-06 * Math.Pow(alt, 4);

      temp = 24;
      SRB = (1.0 - .0065 * fcloud * fcloud) * SRB * temp; // fcloud below 20% so no effect
      // An altitude below 1 overrides the clouded polynomial with 1 before the final scaling.
      if (alt < 1) SRB = 1;

      SRB = SRB * 3.14e-8;
      Qc = SRB * 4179 * 1000; // = SRB * ROWATER*CPWATER*(J/cal)   // metric

      return Qc;
    }

    public static Int64 Get_Factorial(Int64 n)
    {
      Int64 fact = 1;
      // For n of 1 or less the loop never runs, so the result is 1.
      for (int i = 2; i <= n; i++)
      {
        fact *= i;
      }

      return fact;
    }
  }
}
