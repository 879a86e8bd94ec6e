/*
 * Drives a dialog that fills in or derives fields of cyclone track points, for one selected track
 * or for every track in the model. The constructor binds the track list and preselects the first
 * formula in each drop-down. The Process button then passes each chosen track to ProcessTrack.
 * ProcessTrack acts on the single checked action: it either calls Process for translation speed,
 * or builds a per-point formula from the matching drop-down index and hands it to the track's
 * ComputePc, ComputeVmax, ComputeRadius or ComputeHollandB method. Afterwards the Update delegate
 * is invoked with the button's event arguments.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmProcessCycloneTracks : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// Model whose Cyclone section supplies the track list and the Pinf and Rhoa constants, and
        /// whose UTMZ is passed to translation-speed processing.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        EVRALIX.EFDC.CycloneTrack m_track = null;

        /// <summary>
        /// Invoked once at the end of each Process click, after all chosen tracks are updated;
        /// skipped while null.
        /// </summary>
        public System.EventHandler Update;

        /// <summary>
        /// Creates an instance of frmProcessCycloneTracks
        /// </summary>
        /// <param name="model">The current EFDC model</param>
        /// <param name="track">The desired cyclone track</param>
        public frmProcessCycloneTracks(EVRALIX.EFDC.Model model, EVRALIX.EFDC.CycloneTrack track)
        {
            // Must run first, because it creates the combo boxes and wires the cbxHollandB change
            // handler that the lines below rely on.
            InitializeComponent();

            this.m_model = model;
            this.m_track = track;

            cbxPc.SelectedIndex = 0;
            cbxVmax.SelectedIndex = 0;
            cbxRmw.SelectedIndex = 0;
            // Because the handler is already wired, this also triggers
            // cbxHollandB_SelectedIndexChanged, which enables the constant-B text box for index 0.
            cbxHollandB.SelectedIndex = 0;

            // Binding through a BindingSource lists the model's tracks themselves, so SelectedItem
            // yields CycloneTrack objects that btnProcess_Click can cast.
            cbxTracks.DataSource = new BindingSource(model.Cyclone.Tracks, null);

            if (track != null)
            {
                try
                {
                    // Any exception from this selection is swallowed, leaving whatever item the
                    // binding selected by default.
                    cbxTracks.SelectedItem = track;
                }
                catch { }
            }
        }

        /// <summary>
        /// Updates the specified track(s)
        /// </summary>
        private void btnProcess_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // When checked, the combo selection is ignored and every track in the model is
            // processed in list order with the same settings.
            if (chkProcessAll.Checked)
            {
                foreach (EVRALIX.EFDC.CycloneTrack track in m_model.Cyclone.Tracks)
                {
                    ProcessTrack(track);
                }
            }
            else
            {
                // SelectedItem is null when the list is empty; nothing is then processed, but
                // Update still fires.
                EVRALIX.EFDC.CycloneTrack track = (EVRALIX.EFDC.CycloneTrack)cbxTracks.SelectedItem;

                if (track != null)
                {
                    ProcessTrack(track);
                }
            }

            if (Update != null)
            {
                Update(sender, e);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Processes the cyclone track
        /// </summary>
        /// <param name="track">The track to process</param>
        private void ProcessTrack(EVRALIX.EFDC.CycloneTrack track)
        {
            // Per-point formula chosen below; it stays null when the selected index matches no
            // case, and then no Compute call is made.
            Func<EVRALIX.EFDC.CycloneTrackPoint, float> f = null;

            // Ambient pressure and air density are read once per track and captured by the
            // lambdas.
            float Pinf = m_model.Cyclone.Pinf;
            float rho_a = m_model.Cyclone.Rhoa;

            // Only the first checked action in this chain runs; the radio buttons in the Actions
            // group allow one choice at a time.
            if (rdbMoving.Checked)
            {
                // Compute translation speed for the given track
                track.Process(m_model.UTMZ);
            }
            else if (rdbPc.Checked)
            {
                // Case numbers follow the item order of cbxPc. Each formula returns NaN when its
                // input is zero or negative, which also keeps Math.Log away from non-positive
                // arguments.
                switch (cbxPc.SelectedIndex)
                {
                    case 0:
                        // Inverse of radius case 0: Rmw = 72.31 gives 950 + (72.31 - 80) / 0.769 =
                        // 940, and radius case 0 maps Pc = 940 back to 72.31.
                        f = pt => { return (pt.Rmw > 0) ? (float)(950 + (pt.Rmw - 80) / 0.769) : float.NaN; };
                        break;
                    case 1:
                        // Inverse of radius case 3, solved for Pc with a natural log.
                        f = pt => { return (pt.Rmw > 0) ? 
                            (float)(967 + 61.5 * Math.Log(pt.Rmw / 94.89)) : float.NaN; };
                        break;
                    case 2:
                        // Inverse of radius case 5; 58.82 is 1/0.017, the exponent rate used
                        // there.
                        f = pt => { return (pt.Rmw > 0) ?
                            (float)(58.82 * Math.Log(pt.Rmw / 3e-6)) : float.NaN; };
                        break;
                    case 3:
                        // Cases 3, 5, 6 and 7 invert maximum-wind cases 0, 2, 3 and 4 by raising
                        // Vmax over the coefficient to the reciprocal exponent.
                        f = pt => { return (pt.Vmax > 0) ? 
                            (float)(Pinf - Math.Pow(pt.Vmax / 3.4, 1 / 0.648)) : float.NaN; };
                        break;
                    case 4:
                        // Inverse of Holland B case 4, so it needs both Vmax and a positive B
                        // already on the point.
                        f = pt => { return (pt.Vmax > 0 && pt.B > 0) ?
                            (float)(Pinf - rho_a * Math.Exp(1) * pt.Vmax * pt.Vmax / (100 * pt.B)) : float.NaN; };
                        break;
                    case 5:
                        f = pt => { return (pt.Vmax > 0) ?
                            (float)(Pinf - Math.Pow(pt.Vmax / 3.45, 1 / 0.644)) : float.NaN; };
                        break;
                    case 6:
                        f = pt => { return (pt.Vmax > 0) ?
                            (float)(Pinf - Math.Pow(pt.Vmax / 4.89, 1 / 0.577)) : float.NaN; };
                        break;
                    case 7:
                        f = pt => { return (pt.Vmax > 0) ?
                            (float)(Pinf - Math.Pow(pt.Vmax / 7.2, 1 / 0.5)) : float.NaN; };
                        break;
                    case 8:
                        f = pt => {
                            if (pt.Rmw > 0)
                            {
                                if (pt.Vmax > 0)
                                {
                                    // Earth's rotation rate in rad/s; f0 is the Coriolis parameter
                                    // at the point's latitude, converted from degrees to radians.
                                    double omega = 7.292115900366684e-005;
                                    double f0 = 2 * omega * Math.Sin(Math.PI / 180 * pt.Lat);

                                    // Inverse of maximum-wind case 5.
                                    return (float)(Pinf - Math.Pow((pt.Vmax + f0 * pt.Rmw) / 5.61, 2)); 
                                }
                                else
                                {
                                    // Pring track data doesn't provide Vmax, not that it even matters since
                                    // the empirical relation uses forward speed

                                    double V = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);

                                    // Solves radius case 6 for its pressure term, using forward
                                    // speed from Vx and Vy; a non-positive remainder cannot be
                                    // logged, so it yields NaN.
                                    double r34 = pt.Rmw - 28.25 * Math.Tanh(0.0873 * (pt.Lat - 28)) - 0.2 * V - 37.2;

                                    if (r34 > 0)
                                    {
                                        return (float)(Pinf - 33.86 * Math.Log(r34 / 12.22));
                                    }
                                    else
                                    {
                                        return float.NaN;
                                    }
                                }
                            }
                            return float.NaN; };
                        break;
                    case 9:
                        f = pt => {
                            return (pt.Vmax > 0) ?
                                (float)(Pinf - 0.1747 * Math.Pow(pt.Vmax, 1.5566)): float.NaN; };
                        break;
                }

                // rdbAll.Checked, the All Track Points option, is passed through as the second
                // argument; the other Compute calls below do the same.
                if (f != null)
                    track.ComputePc(f, rdbAll.Checked);
            }
            else if (rdbVmax.Checked)
            {
                // Cases follow cbxVmax item order. These formulas have no guard: if Pc is above
                // Pinf, Math.Pow or Math.Sqrt of a negative value returns NaN, and Pc equal to
                // Pinf gives 0.
                switch (cbxVmax.SelectedIndex)
                {
                    case 0:
                        // Example: a pressure deficit Pinf - Pc of 50 gives 3.4 * 50^0.648, about
                        // 42.9.
                        f = pt => { return (float)((float)(3.4 * Math.Pow(Pinf - pt.Pc, 0.648))); };
                        break;
                    case 1:
                        f = pt => {
                            // B is estimated from Pc here rather than read from the point, so the
                            // point's own B field plays no part.
                            double B = 2 - (pt.Pc - 800) / 160;
                            return (float)((float)(Math.Sqrt(100 * B * (Pinf - pt.Pc) / (rho_a * Math.Exp(1)))));
                        };
                        break;
                    case 2:
                        f = pt => {
                            return (float)((float)(3.45 * Math.Pow(Pinf - pt.Pc, 0.644))); };
                        break;
                    case 3:
                        f = pt => { return (float)((float)(4.89 * Math.Pow(Pinf - pt.Pc, 0.577))); };
                        break;                      
                    case 4:
                        f = pt => {
                            return (float)((float)(7.2 * Math.Pow(Pinf - pt.Pc, 0.5))); };
                        break;
                    case 5:
                        f = pt => {
                            // Subtracts the Coriolis term f0 * Rmw from the pressure-based wind;
                            // needs positive Pc and Rmw.
                            if (pt.Pc > 0 && pt.Rmw > 0)
                            {
                                double omega = 7.292115900366684e-005;
                                double f0 = 2 * omega * Math.Sin(Math.PI / 180 * pt.Lat);

                                return (float)(5.61 * Math.Pow(Pinf - pt.Pc, 0.5) - f0 * pt.Rmw);
                            }
                            return float.NaN; };
                        break;
                }

                if (f != null)
                    track.ComputeVmax(f, rdbAll.Checked);
            }
            else if (rdbRmw.Checked)
            {
                // Cases follow cbxRmw item order. Cases 0, 3, 5 and 6 depend on Pc, with case 6
                // also using latitude and forward speed, and they have no guard against a missing
                // Pc.
                switch (cbxRmw.SelectedIndex)
                {
                    case 0:
                        // Linear in Pc: Pc = 950 gives 80, and each unit drop in Pc lowers the
                        // radius by 0.769.
                        f = pt => { return (float)(80 - 0.769 * (950 - pt.Pc)); };
                        break;
                    case 1:
                        f = pt => {
                            double V = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);

                            // Removes a forward-speed share of 1.5 * V^0.63 from Vmax before the
                            // linear fit; the guard below still tests the unadjusted Vmax.
                            double Vm = pt.Vmax - 1.5 * Math.Pow(V, 0.63);

                            return (pt.Vmax > 0) ?
                                (float)(66.785 - 0.09102 * Vm + 1.0619 * (pt.Lat - 25)) : float.NaN; };
                        break;
                    case 2:
                        f = pt => { return (pt.Vmax > 0) ? 
                            (float)(46.4 * Math.Exp(-0.0155 * pt.Vmax + 0.0169 * pt.Lat)) : float.NaN; };
                        break;
                    case 3:
                        f = pt => { return (float)(94.89 * Math.Exp((pt.Pc - 967) / 61.5)); };
                        break;
                    case 4:
                        f = pt => { return (pt.Vmax > 0) ? 
                            (float)(46.29 * Math.Exp(-0.0153 * pt.Vmax + 0.0166 * pt.Lat)) : float.NaN; };
                        break;
                    case 5:
                        f = pt => { return (float)(3e-6 * Math.Exp(0.017 * pt.Pc)); };
                        break;
                    case 6:
                        f = pt => {
                            double V = Math.Sqrt(pt.Vx * pt.Vx + pt.Vy * pt.Vy);

                            return (float)(28.25 * Math.Tanh(0.0873 * (pt.Lat - 28)) + 12.22 * Math.Exp((Pinf - pt.Pc) / 33.86) + 0.2 * V + 37.2); };
                        break;
                }

                if (f != null)
                    track.ComputeRadius(f, rdbAll.Checked);
            }
            else if (rdbHollandB.Checked)
            {
                float B;
                switch (cbxHollandB.SelectedIndex)
                {
                    case 0:
                        // Text that fails to parse under the current culture falls back to 2.5,
                        // the text box's initial value; the captured B is then returned for every
                        // point.
                        if (!float.TryParse(txtHollandB.Text, out B))
                            B = (float)(2.5);
                        f = pt => { return B; };
                        break;
                    case 1:
                        f = pt => { return (float)((float)(0.886 + 0.0177 * pt.Vmax - 0.0094 * pt.Lat)); };
                        break;
                    case 2:
                        // Example: Pc = 980 gives 1.5, and each further drop of 120 in Pc adds 1.
                        f = pt => { return (float)((float)(1.5 + (980 - (float)pt.Pc) / 120)); };
                        break;
                    case 3:
                        // Example: Pc = 980 gives 2 - 80/160 = 1.5.
                        f = pt => { return (float)((float)(2 - ((float)pt.Pc - 900) / 160)); };
                        break;
                    case 4:
                        // Rearranges pressure case 4 for B; when Pc equals Pinf the floating-point
                        // division yields infinity or NaN rather than an exception.
                        f = pt => { return (float)(pt.Vmax * pt.Vmax * rho_a * Math.Exp(1) / (100 * (Pinf - pt.Pc))); };
                        break;
                }

                if (f != null)
                    track.ComputeHollandB(f, rdbAll.Checked);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkProcessAll_CheckedChanged(object sender, EventArgs e)
        {
            // The track choice has no effect while all tracks are processed, so the combo is
            // disabled.
            cbxTracks.Enabled = !chkProcessAll.Checked;
        }

        private void cbxHollandB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only case 0 reads the constant text box, so it is enabled for that choice alone.
            txtHollandB.Enabled = cbxHollandB.SelectedIndex == 0;
        }
    }
}
