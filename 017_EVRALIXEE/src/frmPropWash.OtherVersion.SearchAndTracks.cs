/*
 * Fills in missing ship particulars from a public tugboat information site and drives the track
 * and search controls of the prop wash form. UpdateTugboat first calls GetTugBoatURL, which posts
 * a search by IMO number or name and returns the relative link of the matching vessel.
 * UpdateTugboat then downloads that detail page and copies values only into ship fields that are
 * still empty or invalid. The event handlers work on the shared m_ships list and the current
 * m_ship, where each index of m_ships lines up with an index in lstShips and lstPWShips. After any
 * dialog changes that list, they rebind or recount so that the totals and the per-track statistics
 * match it again.
 */
using System.Collections.Specialized;
using System;
using System.Net;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE.BcDataSeries;
using EVRALIX.EFDC;

using System.IO;
using HtmlAgilityPack;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        #region "Methods"

        /// <summary>
        /// Returns true when at least one field from the detail list was written. It returns false
        /// when no link was found or no field needed filling. The horsepower value parsed from the
        /// write-up sets max_power but does not affect the return value.
        /// </summary>
        public bool UpdateTugboat(ShipInfo ship)
        {
            // An empty link means the search found no vessel, or the search failed, because
            // GetTugBoatURL returns "" in both cases.
            string str = GetTugBoatURL(ship);
            if (String.IsNullOrEmpty(str))
                return false;
            
            // GetTugBoatURL returns a link relative to the site root, so it is joined onto the
            // host here.
            str = String.Format("http://tugboatinformation.com/{0}", str);
            HttpWebRequest req = WebRequest.Create(str) as HttpWebRequest;
            if (req == null)
                return false;

            bool bret = false;
            string innerHtml;
            string txt;
            float gross = 0f, deadweight = 0f, depth = 0f;
            req.ContentType = "application/json";
            req.UserAgent = "Nothing";
            // This sets TLS 1.2 for the whole process before the download, the same way the search
            // request does.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // The page is fetched with a fresh WebClient. The content type and user agent set on
            // req above are not applied to this download.
            string html = new WebClient().DownloadString(str);
            
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            htmlDoc.LoadHtml(html);

            // Horsepower is read only from the first write-up paragraph, and only when the ship
            // does not already have a valid max_power.
            var nodes = htmlDoc.DocumentNode.SelectNodes("//p[@class='writeup']");
            if (nodes != null && nodes.Count > 0 && !ValidShipData(ship.max_power.GetValueOrDefault()))
            {
                innerHtml = nodes[0].InnerHtml;
                // The write-up is split at each "<br>" so every sentence-like segment is checked
                // for the word on its own.
                string[] lines = innerHtml.Split(new string[] { "<br>" }, StringSplitOptions.None);
                foreach (string l in lines)
                {
                    innerHtml = l;
                    int foundWords = innerHtml.IndexOf("horsepower");
                    if (foundWords >= 0)
                    {
                        // The number comes from the last word before "horsepower". For example,
                        // "powered by twin engines producing 3000 horsepower" is cut to
                        // "...producing 3000", and the last token "3000" becomes max_power 3000.
                        // The loop stops at the first segment that parses, and a segment whose
                        // last word is not a number is skipped.
                        innerHtml = innerHtml.Substring(0, foundWords).Trim();
                        string[] values = innerHtml.Split(' ');
                        if (values.Length > 0)
                        {
                            // The depth variable is only used here as scratch space for the parse.
                            // It is not the hull depth.
                            if (float.TryParse(values[values.Length - 1].Trim(), out depth))
                            {
                                ship.max_power = depth;
                                break;
                            }
                        }
                    }
                }
            }

            // Each list item in the details column holds one "Label</span>: value" pair. The
            // else-if chain below tests the labels in a fixed order, and the first label found
            // decides how the item is handled.
            nodes = htmlDoc.DocumentNode.SelectNodes("//div[@class='tugDetailsColumn']/ul/li");
            for (int j = 0; nodes != null && j < nodes.Count; j++)
            {
                innerHtml = nodes[j].InnerHtml;
                txt = GetTugboatInfo(innerHtml, "Vessel Name</span>:");
                if (!String.IsNullOrEmpty(txt))
                {
                    // The name is only replaced when the current one fails ValidShipName. The same
                    // fill-only-if-empty rule applies to every field below, so data already on the
                    // ship is never overwritten.
                    if (!ValidShipName(ship.name))
                    {
                        ship.name = txt;
                        bret = true;
                    }
                }
                else
                {
                    txt = GetTugboatInfo(innerHtml, "USCG Doc. No.</span>:");
                    if (!String.IsNullOrEmpty(txt))
                    {
                        if (String.IsNullOrEmpty(ship.USCG))
                        {
                            ship.USCG = txt;
                            bret = true;
                        }
                    }
                    else
                    {
                        txt = GetTugboatInfo(innerHtml, "IMO Number</span>:");
                        if (!String.IsNullOrEmpty(txt))
                        {
                            if (String.IsNullOrEmpty(ship.IMO))
                            {
                                ship.IMO = txt;
                                bret = true;
                            }
                        }
                        else
                        {
                            txt = GetTugboatInfo(innerHtml, "Call Sign</span>:");
                            if (!String.IsNullOrEmpty(txt))
                            {
                                if (String.IsNullOrEmpty(ship.call_sign))
                                {
                                    ship.call_sign = txt;
                                    bret = true;
                                }
                            }
                            else
                            {
                                txt = GetTugboatInfo(innerHtml, "Year Built</span>:");
                                if (!String.IsNullOrEmpty(txt))
                                {
                                    // year_built is tested with IsStringEmpty instead of
                                    // String.IsNullOrEmpty, so the rule for what counts as empty
                                    // here is whatever that helper decides.
                                    if (IsStringEmpty(ship.year_built))
                                    {
                                        ship.year_built = txt;
                                        bret = true;
                                    }
                                }
                                else
                                {
                                    txt = GetTugboatInfo(innerHtml, "Length</span>:");
                                    if (!String.IsNullOrEmpty(txt))
                                    {
                                        // The site gives lengths in feet, and 0.3048 converts them
                                        // to meters, so 100 ft becomes 30.48 m. The field is
                                        // written only when the current length is not valid per
                                        // ValidShipData and the text parses as a number.
                                        if (!ValidShipData(ship.length.GetValueOrDefault()) && float.TryParse(txt, out deadweight))
                                        {
                                            ship.length = 0.3048f * deadweight;
                                            bret = true;
                                        }
                                    }
                                    else
                                    {
                                        txt = GetTugboatInfo(innerHtml, "Hull Depth</span>:");
                                        if (!String.IsNullOrEmpty(txt))
                                        {
                                            // Hull depth is converted from feet to meters the same
                                            // way as length, so 20 ft becomes 6.096 m.
                                            if (!ValidShipData(ship.hull_depth.GetValueOrDefault()) && float.TryParse(txt, out depth))
                                            {
                                                ship.hull_depth = 0.3048f * depth;
                                                bret = true;
                                            }
                                        }
                                        else
                                        {
                                            txt = GetTugboatInfo(innerHtml, "Hull Breadth</span>:");
                                            if (!String.IsNullOrEmpty(txt))
                                            {
                                                // Hull breadth is stored as the beam in meters. The
                                                // gross variable is only reused here as a parse
                                                // buffer.
                                                if (!ValidShipData(ship.beam.GetValueOrDefault()) && float.TryParse(txt, out gross))
                                                {
                                                    ship.beam = 0.3048f * gross;
                                                    bret = true;
                                                }
                                            }
                                            else
                                            {
                                                txt = GetTugboatInfo(innerHtml, "Gross Tonnage</span>:");
                                                // Gross tonnage is stored as parsed, with no unit
                                                // conversion. Text that does not parse leaves the
                                                // field unchanged.
                                                if (!String.IsNullOrEmpty(txt) && !ValidShipData(ship.gross_tonnage.GetValueOrDefault()))
                                                {
                                                    if (float.TryParse(txt, out gross))
                                                    {
                                                        ship.gross_tonnage = gross;
                                                        bret = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bret;
        }

        /// <summary>
        /// Returns the href of the matching vessel in the search results, or "" when there is no
        /// usable search key, no match, or any exception.
        /// </summary>
        public string GetTugBoatURL(ShipInfo ship)
        {
            try
            {
                // first thing's first.  If we don't have an IMO number, just use the ship name
                string vesselName = ship.IMO.Trim();
                // When the lookup is by IMO number, the first result that has a link is accepted.
                // When the lookup falls back to the name, the cell text must equal the name.
                bool checkNameMatch = true;
                // An IMO of "0" is treated the same as a missing one.
                if (String.IsNullOrWhiteSpace(vesselName) || vesselName == "0")
                {
                    vesselName = ship.name.Trim();

                    if (vesselName.EndsWith("."))
                    {
                        // A trailing period is dropped so that "SEA WOLF." and a result of "Sea
                        // Wolf" compare equal. The result text gets the same trim below.
                        vesselName = vesselName.Substring(0, vesselName.Length - 1);
                    }
                    checkNameMatch = false;

                    if (String.IsNullOrWhiteSpace(vesselName))
                    {
                        return "";
                    }
                }

                //force the use of TLS 1.2.  Some of the webservers need this.
                string methodUrl = "";
                string url = "http://tugboatinformation.com/search.cfm";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                //create a post
                var data = new NameValueCollection();
                // These three form fields make up the body of the search POST. GenerateQueryString
                // turns them into "searchString=<name or IMO>&submitted=yes&Search=Search".
                data.Add("searchString", vesselName);
                data.Add("submitted", "yes");
                data.Add("Search", "Search");

                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.KeepAlive = true;
                string strData = GenerateQueryString(data);
                byte[] post_data = Encoding.UTF8.GetBytes(strData);
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be set to the encoded byte count before the request stream is
                // opened and written.
                request.ContentLength = post_data.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(post_data, 0, post_data.Length);
                }

                using (var reader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    //get the response.  We have to load it into an HTML agility document to parse it since the response does not have the body
                    //element in the response
                    var responseText = reader.ReadToEnd();
                    var htmlDoc = new HtmlAgilityPack.HtmlDocument();
                    htmlDoc.LoadHtml(responseText);
                    // The body's inner HTML is parsed again as its own document, and the table
                    // search then runs on that document.
                    var subResponse = htmlDoc.DocumentNode.SelectSingleNode("//body").InnerHtml;
                    htmlDoc.LoadHtml(subResponse);
                    var nodes = htmlDoc.DocumentNode.SelectNodes("//table");


                    if (nodes != null)
                    {
                        //drill down through the table / row / cell to get the link to the top ship
                        var rowNodes = nodes[0].SelectNodes("//tr");
                        // If no result row matches, the loops end and methodUrl is still "", so
                        // the caller sees the same value as for "no results".
                        for (int i = 0; i < rowNodes.Count; i++)
                        {
                            // Cells are taken in steps of five starting at index 4, which is the
                            // fifth column when each result row has five cells. For example,
                            // indices 4, 9 and 14 are the fifth cells of the first three rows.
                            var cellNodes = rowNodes[i].SelectNodes("//td");
                            for (int j = 4; j < cellNodes.Count; j = j + 5)
                            {
                                string detailname;
                                if (!checkNameMatch)
                                {
                                    detailname = cellNodes[j].InnerText.Trim();

                                    if (detailname.EndsWith("."))
                                    {
                                        detailname = detailname.Substring(0, detailname.Length - 1);
                                    }

                                    // The comparison ignores case. On a mismatch, the loop goes on
                                    // to the next candidate cell instead of stopping.
                                    if (vesselName.ToUpper() != detailname.ToUpper())
                                    {
                                        continue;
                                    }
                                }

                                detailname = cellNodes[j].InnerHtml;
                                if (detailname.Contains("a href"))
                                {
                                    // The first candidate cell that contains an anchor supplies
                                    // the link, so later matches are ignored.
                                    methodUrl = cellNodes[j].SelectSingleNode(".//a").Attributes["href"].Value;
                                    return methodUrl;
                                }
                            }
                        }
                    }
                }
                return methodUrl;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Builds a key=value string joined with "&amp;". A key with several values gives one pair
        /// per value, in the collection's order. For example, a=1 and b=2 give "a=1&amp;b=2". Keys
        /// and values are inserted as they are.
        /// </summary>
        private static string GenerateQueryString(NameValueCollection collection)
        {
            var array = (from key in collection.AllKeys from value in collection.GetValues(key) select string.Format("{0}={1}", key, value)).ToArray();
            return string.Join("&", array);
        }

        #endregion

        #region "Events"

        private void orderNameByAcessingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The sort creates a new list and assigns it to m_ships, and BindShipList then rebinds
            // the controls. Without the rebind, the list box indices would stop matching m_ships.
            m_ships = m_ships.OrderBy(s => s.name).ToList();
            BindShipList();
        }

        private void orderNameByDescendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ships = m_ships.OrderByDescending(s => s.name).ToList();
            BindShipList();
        }

        /// <summary>
        /// long.TryParse sets mmsi to 0 on failure, so blank or non-numeric text is flagged the
        /// same way as a literal zero.
        /// </summary>
        private void txtMMSI_Leave(object sender, EventArgs e)
        {
            if (m_ship != null)
            {
                long.TryParse(txtMMSI.Text, out m_ship.mmsi);
                if (m_ship.mmsi == 0)
                {
                    errorProvider1.SetError(txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");
                }
                else
                {
                    // An empty message clears the error icon set by an earlier invalid entry.
                    errorProvider1.SetError(txtMMSI, "");
                }
            }
        }

        /// <summary>
        /// The caller passes text that is already lowercased, and each ship's ToString() is
        /// lowercased for a substring match. This relies on lstShips showing m_ships in the same
        /// order, so that index j in the list is ship j.
        /// </summary>
        private void SearchByName(string search)
        {
            if (!string.IsNullOrEmpty(search))
            {
                bool found;
                int counter = 0;
                int total = m_ships.Count;
                lstShips.ClearSelected();
                for (int j = 0; j < total; j++)
                {
                    found = m_ships[j].ToString().ToLower().Contains(search);
                    lstShips.SetSelected(j, found);
                    if (found) counter++;
                }
                lblSelected.Text = counter.ToString();
                // When more than one ship matches, the view switches to the fourth tab (index 3).
                if(counter > 1)
                {
                    tabControl2.SelectedIndex = 3;
                }
            }
        }

        /// <summary>
        /// Same matching as SearchByName, but it selects the matches in lstPWShips and does not
        /// switch tabs.
        /// </summary>
        private void SearchShipByName(string search)
        {
            if (!string.IsNullOrEmpty(search))
            {
                bool found;
                int counter = 0;
                int total = m_ships.Count;
                lstPWShips.ClearSelected();
                for (int j = 0; j < total; j++)
                {
                    found = m_ships[j].ToString().ToLower().Contains(search);
                    lstPWShips.SetSelected(j, found);
                    if (found) counter++;
                }
                lblSelected.Text = counter.ToString();
            }
        }

        private void txtFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                SearchByName(txtFindText.Text.ToLower());
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchByName(txtFindText.Text.ToLower());
        }

        private void SetToolTips()
        {
            // A single ToolTip instance serves all the controls listed below.
            ToolTip t = new ToolTip();
            t.SetToolTip(txtNAE, "Number of axial elements");
            t.SetToolTip(txtNRE, "Number of radial elements per axis");
            t.SetToolTip(txtMeshLength, "Multiplier times prop diameter");
            t.SetToolTip(txtMeshWidth, "Multiplier times prop diameter");
            t.SetToolTip(txtMEZ, "The efflux zone multiplier");
            t.SetToolTip(txtMFEZ1, "The flow establishment zone 1 multiplier");
            t.SetToolTip(txtMFEZ2, "The flow establishment zone 2 multiplier");
            t.SetToolTip(txtIMO, "Vessel IMO code");
            t.SetToolTip(txtUSCG, "Vessel USCG code");
            t.SetToolTip(txtName, "Vessel name");
            t.SetToolTip(txtCallSign, "Vessel Call Sign");
            t.SetToolTip(txtType, "Vessel Type");
            t.SetToolTip(txtYearBuilt, "Vessel Year Built");
            t.SetToolTip(txtDepth, "Hull depth in meters");
            t.SetToolTip(txtGross, "Gross tonnage (metric tons)");
            t.SetToolTip(txtDeadweight, "Net tonnage in metric tonnages");
            t.SetToolTip(txtMaxRevolution, "Maximum revolutions per minute. Required if specifying applied power using %MaxRPM");
            t.SetToolTip(txtMaxHorsePower, "Total installed horsepower. Required if specifying applied power using %MaxHP");
            t.SetToolTip(txtMaxDraught, "Maximum draft in meters");
            t.SetToolTip(txtMinDraught, "Minimum draft in meters");
            t.SetToolTip(txtAIS, "Horizontal distance from AIS antenna to the stern in meters");
            t.SetToolTip(txtDistFromStern, "Horizontal distance from the stern to the propeller in meters");
            t.SetToolTip(txtDistBetweenProps, "The horizontal distance between twin propellers in meters");
            t.SetToolTip(txtPropOffset, "The vertical distance from draft to propeller shaft in meters, can be positive or negative");
            t.SetToolTip(txtNumProps, "Number of propellers");
            t.SetToolTip(txtNumBlades, "Number of blades per propeller");
            t.SetToolTip(txtDucted, "Flag for propeller ducting, 0-None, 1-Ducted");
            t.SetToolTip(txtThrustCoeff, "The thrust coefficient depending on propeller and applied power");
            t.SetToolTip(txtPropDiam, "The propeller diameter in meters");
            t.SetToolTip(txtPropHubDiam, "The propeller hub diameter in meters");
            t.SetToolTip(txtBladeAreaRatio, "The blade area ratio (dimensionless)");
            t.SetToolTip(txtPitch, "The blade pitch ratio (dimensionless)");
            t.SetToolTip(txtFreqOut, "Frequency of PW_MESH*.dat output file in minutes");
            t.SetToolTip(txtEff_Mag_Factor, "= 0 Neglect Propeller Momentum Effect" + Environment.NewLine + "> 0 Add Propeller Momentum to EFDC+ Flow Field");

        }

        /// <summary>
        /// Adds an offset to the time of every point in the chosen track. UpdateTrackInfo treats
        /// these times as days, so an offset of 0.5 moves the track by 12 hours.
        /// </summary>
        private void btnShift_Track_Click(object sender, EventArgs e)
        {
            //bring up input box and ask for a time shift
            string msg = "Enter time offset:\n";
            float timeOffset = 0.0f;
            var ret = InputBox.Show(msg, "Track Timing Adjustment", timeOffset.ToString("F2"));

            if (ret.ReturnCode == DialogResult.OK)
            {
                // If the text does not parse, TryParse sets timeOffset to 0, and the loop below
                // then leaves the times unchanged.
                Single.TryParse(ret.Text, out timeOffset);
                //select track number
                int track = (int)nudTrack.Value;

                // The track number shown to the user starts at 1 and maps to Tracks[track - 1]. A
                // value of 0 means there is no track to shift.
                if (track > 0)
                {
                    //apply selected time shift to time output
                    ShipTrack st = m_ship.Tracks[track - 1];
                    foreach (ShipTrackPoint stp in st.track)
                    {
                        stp.t += timeOffset;
                    }
                    //update date form
                    txtTrackBegin.Text = st.track[0].t.ToString("f6");
                    txtTrackEnd.Text = st.track[st.track.Count - 1].t.ToString("f6");
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                // Opening the third tab (index 2) resets the track selector to the first track, if
                // there is one, before the statistics are computed.
                case 2:
                    if (nudShipTrack.Maximum > 0)
                    {
                        nudShipTrack.Value = 1;
                    }
                    UpdateTrackInfo();
                    UpdateInfoForAllTrackSelectedShip();
                    break;
            }
        }

        private void btnFixedCells_Click(object sender, EventArgs e)
        {
            frmPropWashFixedCells f = new frmPropWashFixedCells(m_ship);
            f.ShowDialog();
        }


        private void frmPropWash_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmPropWash_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = (Control)sender;
            CommonLib.ShowHelp(this);

            // Indicate that the help event is handled.
            hlpevent.Handled = true;
        }

        private void btnImportTracks_Click(object sender, EventArgs e)
        {
            frmImportPropWashTracks f = new frmImportPropWashTracks(m_model, m_ships);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Setting DataSource to null first makes the list boxes rebuild. Assigning a new
                // BindingSource over the same m_ships instance, without clearing first, may not
                // show the imported ships.
                lstShips.DataSource = null;
                lstPWShips.DataSource = null;
                lstShips.DataSource = new BindingSource(m_ships, null);
                lstPWShips.DataSource = new BindingSource(m_ships, null);

                txtTotalShips.Text = m_ships.Count.ToString();

                // The track total is summed over all ships, not only the selected one.
                int totalTracks = 0;
                foreach (ShipInfo ship in m_ships)
                {
                    totalTracks += ship.Tracks.Count;
                }
                txtTotalTracks.Text = totalTracks.ToString();
                DisplayTotalTracksAndPoints();
            }
        }

        /// <summary>
        /// Fills the track fields for the ship selected in lstPWShips. The count and the maximum
        /// for the selector come from m_ships[index], while the per-track statistics come from
        /// m_ship. If the selection, the list or m_ship is missing, it returns without changing
        /// anything.
        /// </summary>
        private void UpdateTrackInfo()
        {
            int index = lstPWShips.SelectedIndex;

            if (index == -1 || m_ship == null || m_ships.Count == 0)
            {
                //dont update yet
                return;
            }
            if (index < m_ships.Count && m_ships[index].Tracks.Count > 0)
            {
                txtTrackTotal.Text = m_ships[index].Tracks.Count.ToString();
                nudShipTrack.Maximum = (decimal)m_ships[index].Tracks.Count;
                nudShipTrack.Minimum = 1;

                if (m_ships[index].Tracks.Count > 0)
                {
                    // nudShipTrack counts from 1, so trk - 1 is the index into Tracks.
                    int trk = (int)nudShipTrack.Value;
                    txtTrackPoints.Text = m_ships[index].Tracks[trk - 1].track.Count.ToString();

                    double hoursBetween, distBetween;
                    double maxDist1 = 0.0;
                    double maxHours = 0.0;
                    if (m_ship.Tracks.Count > 0)
                    {
                        if ((trk - 1) < m_ship.Tracks.Count)
                        {
                            ShipTrack st = m_ship.Tracks[trk - 1];
                            int totalPoints = st.track.Count;
                            //setup some parameters so we can check for errors
                            int totalInvalid = 0;
                            int totalMissing = 0;

                            if (totalPoints > 0)
                            {
                                for (int i = 0; i < totalPoints; i++)
                                {
                                    if ((i) < (totalPoints - 1))
                                    {
                                        // Times are in days, so the gap is multiplied by 24 to get
                                        // hours. For example, points at t = 1.50 and t = 1.75 are
                                        // 6.00 hours apart. The last point has no next point, so
                                        // only the gap checks are skipped for it.
                                        hoursBetween = (24.0 * (double)(st.track[i + 1].t - st.track[i].t));
                                        double dX = (double)(st.track[i + 1].x - st.track[i].x);
                                        double dY = (double)(st.track[i + 1].y - st.track[i].y);
                                        // This is the straight-line distance between consecutive
                                        // points in model x/y units, and the largest distance is
                                        // kept as the track maximum.
                                        distBetween = Math.Sqrt(dX * dX + dY * dY);
                                        if (maxHours < hoursBetween) maxHours = hoursBetween;
                                        if (maxDist1 < distBetween) maxDist1 = distBetween;
                                    }
                                    // Invalid and missing counts are checked for every point,
                                    // including the last, and a single point can add to both
                                    // counts.
                                    if (st.track[i].IsInvalid())
                                    {
                                        totalInvalid++;
                                    }
                                    if (st.track[i].IsMissing())
                                    {
                                        totalMissing++;
                                    }
                                }
                                txtTrkBegin.Text = st.track[0].t.ToString("f6");
                                txtTrkEnd.Text = st.track[totalPoints-1].t.ToString("f6");
                            }
                            else
                            {
                                txtTrkBegin.Text = "";
                                txtTrkEnd.Text = "";
                            }
                            txtTrkMaxDT.Text = maxHours.ToString("f2");
                            txtTrkMaxDist.Text = maxDist1.ToString("f3");
                            txtTrkInvalid.Text = totalInvalid.ToString();
                            txtTrkMissing.Text = totalMissing.ToString();
                        }
                    }
                    else
                    {
                        // This branch runs when m_ship has no tracks even though the selected list
                        // entry does. It clears both the all-tracks fields and the single-track
                        // fields.
                        txtTrackTotal.Text = "0";
                        txtDateBegin.Text = "0";
                        txtAllTracksMaxDT.Text = "0";
                        txtAllTracksInvalid.Text = "0";
                        txtCurrentShipPointTotal.Text = "";
                        txtDateEnd.Text = "";
                        txtAllTracksMaxDist.Text = "";
                        txtAllTracksMissingPoints.Text = "";

                        nudShipTrack.Value = 1;
                        txtTrackPoints.Text = "0";
                        txtTrkBegin.Text = "";
                        txtTrkMaxDT.Text = "";
                        txtTrkInvalid.Text = "";
                        txtTrkEnd.Text = "";
                        txtTrkMaxDist.Text = "";
                        txtTrkMissing.Text = "";
                    }
                }
            }
            else
            {
                txtTrackTotal.Text = "0";
                txtDateBegin.Text = "0";
                txtAllTracksMaxDT.Text = "0";
                txtAllTracksInvalid.Text = "0";
                txtCurrentShipPointTotal.Text = "0";
                txtDateEnd.Text = "0";
                txtAllTracksMaxDist.Text = "0";
                txtAllTracksMissingPoints.Text = "0";

                // Maximum is set to 0 before Value is set to 0. Lowering Maximum below Minimum
                // also moves Minimum down to it, which allows the value 0.
                nudShipTrack.Maximum = 0;
                nudShipTrack.Value = 0;
                txtTrackPoints.Text = "0";
                txtTrkBegin.Text = "0";
                txtTrkMaxDT.Text = "0";
                txtTrkInvalid.Text = "0";
                txtTrkEnd.Text = "0"; 
                txtTrkMaxDist.Text = "0";
                txtTrkMissing.Text = "0"; 
            }
        }

        private void nudShipTrack_ValueChanged(object sender, EventArgs e)
        {
            // Only changes made while the control has focus, meaning changes by the user, trigger
            // a refresh. Programmatic changes to Value in other handlers do not recompute the
            // statistics here.
            if (lstPWShips.SelectedIndex == -1 || !nudShipTrack.Focused) return;
            UpdateTrackInfo();
        }

        private void btnFillTracks_Click(object sender, EventArgs e)
        {
            frmFillShipTracks s = new frmFillShipTracks(m_model, m_ships);
            Utilities.SetControlCenter(this, s);

            if (s.ShowDialog() == DialogResult.OK)
            {
                // BindData updates the totals first, and then the track selector's maximum is set
                // from the selected ship's possibly changed track count.
                BindData();
                int index = lstPWShips.SelectedIndex;
                if (m_ships.Count > 0 && index >= 0 && index <= (m_ships.Count - 1))
                {
                    //update track total and max
                    txtTrackTotal.Text = m_ships[index].Tracks.Count.ToString();
                    nudShipTrack.Maximum = (decimal)m_ships[index].Tracks.Count;
                    UpdateTrackInfo();
                    UpdateInfoForAllTrackSelectedShip();
                }
            }
        }

        /// <summary>
        /// Shows the ship count and the track total for all ships, then calls
        /// DisplayTotalTracksAndPoints for the point totals.
        /// </summary>
        private void BindData()
        {
            txtTotalShips.Text = m_ships.Count.ToString();
            int total = 0;
            foreach (ShipInfo ship in m_ships)
            {
                total += ship.Tracks.Count;
            }
            txtTotalTracks.Text = total.ToString();
            DisplayTotalTracksAndPoints();
        }

        private void btnProcessTracks_Click(object sender, EventArgs e)
        {
            frmProcessPropWashTracks p = new frmProcessPropWashTracks(m_model, m_ships);
            Utilities.SetControlCenter(this, p);

            if (p.ShowDialog() == DialogResult.OK)
            {
                // Processing can change the ship list itself, so the list is rebound before the
                // totals and per-track values are worked out again.
                BindShipList();
                BindData();
                UpdateTrackInfo();
                UpdateInfoForAllTrackSelectedShip();
            }
        }

        private void frmPropWash_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing checks every point of every ship in the model for NaN coordinates or a NaN s
            // value.
            if (m_model.PropWash != null && m_model.PropWash.Ships != null)
            {
                foreach (ShipInfo ship in m_model.PropWash.Ships)
                {
                    foreach (ShipTrack st in ship.Tracks)
                    {
                        foreach (ShipTrackPoint p in st.track)
                        {
                            if ((double.IsNaN(p.x) || double.IsNaN(p.y) || float.IsNaN(p.s)))
                            {
                                // The question is asked at most once, at the first bad point
                                // found. Answering No cancels the close, and Yes lets the form
                                // close with the data unchanged.
                                DialogResult ret = DialogService.Show("There is some invalid ship track data points.\nYou can click Process Tracks or Fill Tracks buttons to process the invalid data.\nAre you sure you want to close this form?", this.Text, MessageBoxButtons.YesNo);
                                e.Cancel = (ret == DialogResult.No);
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void btnImportShips_Click(object sender, EventArgs e)
        {
            frmImportPropWashShips f = new frmImportPropWashShips(m_model, m_ships);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Only lstShips is rebound here, so lstPWShips keeps its current binding.
                lstShips.DataSource = new BindingSource(m_ships, null);
                txtTotalShips.Text = m_ships.Count.ToString();

                int totalTracks = 0;
                foreach (ShipInfo ship in m_ships)
                {
                    totalTracks += ship.Tracks.Count;
                }
                txtTotalTracks.Text = totalTracks.ToString();
                DisplayTotalTracksAndPoints();
            }
        }

        private void btnDeleteTrack_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Do you want to delete the current track?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The ship at the selected index becomes m_ship before its track is removed, so
                // later track displays refer to this ship.
                int index = lstPWShips.SelectedIndex;
                // Deleting also makes the selected ship the current ship. Nothing is deleted
                // when no ship is selected.
                if (index < 0) return;
                m_ship = m_ships[index];

                if (m_ship != null)
                {
                    int track = (int)nudShipTrack.Value;
                    // The track number counts from 1, so number n removes Tracks[n - 1]. Numbers
                    // outside 1 to the track count delete nothing.
                    if (track > 0 && track <= m_ship.Tracks.Count)
                    {
                        m_ship.Tracks.RemoveAt(track - 1);
                        txtTrackTotal.Text = m_ships[index].Tracks.Count.ToString();
                        DisplayTotalTracksAndPoints();
                    }
                }
            }
        }

        private void lstPWShips_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(lstPWShips, e.Location);
            }
        }

        private void lstPWShips_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection events raised while bloading is set are ignored.
            if (bloading) return;
            int index = lstPWShips.SelectedIndex;
            // With no selection, index 0 is used, but the single-selection test below still has to
            // pass before anything is updated.
            if (index < 0)
            {
                index = 0;
            }

            // Details are only refreshed when exactly one ship is selected in both lists. A
            // multi-selection leaves the fields as they were.
            if (index < m_ships.Count && lstPWShips.SelectedItems.Count == 1 && lstShips.SelectedItems.Count == 1)
            {
                //update track total and max
                txtTrackTotal.Text = m_ships[index].Tracks.Count.ToString();
                nudShipTrack.Maximum = m_ships[index].Tracks.Count;
                //update the total points
                int totalPoints = 0;
                foreach (ShipTrack st in m_ships[index].Tracks)
                {
                    totalPoints += st.track.Count;
                }
                txtCurrentShipPointTotal.Text = totalPoints.ToString();

                if (m_ships[index].Tracks.Count > 0)
                {
                    // Minimum is set to 1 before Value is set to 1, because Value must stay within
                    // the range of the control.
                    nudShipTrack.Minimum = 1;
                    nudShipTrack.Value = 1;
                    txtTrackPoints.Text = m_ships[index].Tracks[0].track.Count.ToString();
                    // The selection is copied into lstShips only when the user is working in this
                    // list. This stops the two lists from repeatedly updating each other's
                    // selection.
                    if (lstPWShips.SelectedIndices.Count > 0 && lstPWShips.Focused)
                    {
                        lstShips.ClearSelected();
                        foreach (var i in lstPWShips.SelectedIndices)
                        {
                            lstShips.SetSelected(int.Parse(i.ToString()), true);
                        }
                    }
                }
                UpdateInfoForAllTrackSelectedShip();
                UpdateTrackInfo();
            }
            // The per-track and all-tracks groups are enabled only when one ship or none is
            // selected, since their fields describe a single ship.
            grpAllTracks.Enabled = lstPWShips.SelectedItems.Count <= 1;
            grpSpecificTracks.Enabled = lstPWShips.SelectedItems.Count <= 1;
        }
        #endregion
    }
}
