/*
 * Fills in missing particulars (name, type, IMO, year built, draught, beam, length, gross and
 * deadweight tonnage) for every ship in m_ships from sources chosen by the combo box option. For
 * each ship it looks up a MongoDB "ships" collection by MMSI, then IMO, and checks the result
 * against the Vessel Finder JSON endpoint. It then queries that endpoint again on its own, scrapes
 * a MyShipTracking vessel page and calls UpdateTugboat. Each stage mostly writes only fields that
 * ValidShipName, ValidShipData, IsStringEmpty or a null check reports as missing. Per-ship flags
 * make sure each ship adds at most one to the total shown at the end.
 */
using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;
using HtmlAgilityPack;
using MongoDB.Bson;
using MongoDB.Driver;
using Newtonsoft.Json.Linq;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {

        /// <summary>
        /// Runs on the UI thread and awaits the HTTP calls, so the form stays responsive while
        /// ships are processed one after another. "Online" runs every stage. A named option runs
        /// its own stage, and the three web stages also run whenever updateEVRALIXShip is false.
        /// That flag is only ever set in the database stage, so picking "Vessel Finder" also runs
        /// the MyShipTracking and tugboat stages.
        /// </summary>
        private async void btnDownload_Click(System.Object sender, System.EventArgs e)
        {
            // Called before the selection is read, so it runs even when no option is chosen and
            // the handler then returns.
            GetShipInfo();

            ComboboxItem DownloadOption = (ComboboxItem)cbxOnline.SelectedItem;
            // With nothing selected the handler leaves before the cursor changes or any connection
            // is made.
            if (DownloadOption == null)
            {
                return;
            }
            ;
            this.Cursor = Cursors.WaitCursor;
            // update marks a change found in the current stage, updateTotal marks that this ship
            // has already been added to total, and updateEVRALIXShip marks a change from the
            // database record.
            bool update = false;
            bool updateTotal = false;
            bool updateEVRALIXShip = false;
            int total = 0;
            string downloadType = DownloadOption.Text;
            // A new client is built from MongoDBURL on every click and used for both the lookups
            // and the writes in the loop.
            MongoClientSettings settings = MongoClientSettings.FromConnectionString(MongoDBURL);
            // Set the ServerApi field of the settings object to set the version of the Stable API on the client
            settings.ServerApi = new ServerApi(ServerApiVersion.V1);

            // Get a reference to the database that you want to store the documents to.
            MongoClient client = new MongoClient(settings);
            IMongoDatabase database = client.GetDatabase("propwash");

            // Get a reference to the collection that you want to store the documents to.
            IMongoCollection<BsonDocument> ShipCollection = database.GetCollection<BsonDocument>("ships");

            // This is a process-wide setting, so it stays in force for every later request the
            // application makes, not just this handler's.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                | SecurityProtocolType.Tls11
                | SecurityProtocolType.Tls12
                | SecurityProtocolType.Tls13;

            HttpClient clientVesselFinder = new HttpClient();
            ProductInfoHeaderValue agent = new ProductInfoHeaderValue(new ProductHeaderValue("Browser", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            clientVesselFinder.DefaultRequestHeaders.UserAgent.Add(agent);

            // These locals carry database values between the lookup and the Vessel Finder
            // comparison, and are reset to zero at the start of each ship.
            float beam = 0.0f, length = 0.0f, gross_tonnage = 0.0f, deadweight_tonnage = 0.0f;
            // Set while the database values are compared with Vessel Finder and cleared right
            // after the database write, so it never carries over to the next ship.
            bool updateEEMSDB = false;
            // The index i is also used to select the matching row in lstShips at the end of each
            // pass.
            for (int i = 0, loopTo = m_ships.Count - 1; i <= loopTo; i++)
            {
                EVRALIX.EFDC.ShipInfo ship = m_ships[i];
                // Clears the database values and flags from the previous ship so they cannot leak
                // into this ship's fields or count.
                beam = 0.0f; length = 0.0f; gross_tonnage = 0.0f; deadweight_tonnage = 0.0f;
                updateTotal = false;
                update = false;
                updateEVRALIXShip = false;
                if (downloadType == "Online" || downloadType == "EEMS Ship Database")
                {
                    // FirstOrDefault gives null when no document matches, which triggers the IMO
                    // lookup; a ship with an empty IMO is not retried.
                    FilterDefinition<BsonDocument> filter = Builders<BsonDocument>.Filter.Eq("MMSI", ship.mmsi);
                    BsonDocument ShipInfo = ShipCollection.Find(filter).FirstOrDefault();
                    if (ShipInfo == null && !string.IsNullOrEmpty(ship.IMO))
                    {
                        FilterDefinition<BsonDocument> filterIMO = Builders<BsonDocument>.Filter.Eq("IMO", ship.IMO);
                        ShipInfo = ShipCollection.Find(filterIMO).FirstOrDefault();
                    }
                    if (ShipInfo != null)
                    {
                        update = false;
                        // The stored name replaces the ship's only when ValidShipName rejects the
                        // current one; an existing good name is kept.
                        if (ShipInfo.Contains("Name") && !ShipInfo["Name"].IsBsonNull && !ValidShipName(ship.name))
                        {
                            ship.name = ShipInfo["Name"].ToString();
                            update = true;
                        }

                        if (ShipInfo.Contains("type") && !ShipInfo["type"].IsBsonNull && string.IsNullOrEmpty(ship.type))
                        {
                            ship.type = ShipInfo["type"].ToString();
                            update = true;
                        }

                        if (ShipInfo.Contains("draught") && !ShipInfo["draught"].IsBsonNull && string.IsNullOrEmpty(ship.draught))
                        {
                            ship.draught = ShipInfo["draught"].ToString();
                            update = true;
                        }

                        // IsStringEmpty also treats the "-999" placeholder as empty, so a
                        // placeholder year is overwritten.
                        if (ShipInfo.Contains("YearBuilt") && !ShipInfo["YearBuilt"].IsBsonNull && IsStringEmpty(ship.year_built))
                        {
                            ship.year_built = ShipInfo["YearBuilt"].ToString();
                            update = true;
                        }

                        // The database numbers go into locals rather than onto the ship, so they
                        // can be compared with Vessel Finder first. For example, Beam "32.2" gives
                        // beam = 32.2f. If parsing fails, the local stays 0 but update is still
                        // set.
                        if (ShipInfo.Contains("Beam") && !ShipInfo["Beam"].IsBsonNull && !ValidShipData(ship.beam.GetValueOrDefault()))
                        {
                            float.TryParse(ShipInfo["Beam"].ToString(), out beam);
                            update = true;
                        }

                        if (ShipInfo.Contains("Length") && !ShipInfo["Length"].IsBsonNull && !ValidShipData(ship.length.GetValueOrDefault()))
                        {
                            float.TryParse(ShipInfo["Length"].ToString(), out length);
                            update = true;
                        }

                        // A stored "0" is skipped for tonnage, so a zero in the database neither
                        // fills the field nor counts as a change.
                        if (ShipInfo.Contains("GrossTonnage") && !ShipInfo["GrossTonnage"].IsBsonNull && !ValidShipData(ship.gross_tonnage.GetValueOrDefault()) && ShipInfo["GrossTonnage"].ToString() != "0")
                        {
                            float.TryParse(ShipInfo["GrossTonnage"].ToString(), out gross_tonnage);
                            update = true;
                        }

                        if (ShipInfo.Contains("DeadweightTonnage") && !ShipInfo["DeadweightTonnage"].IsBsonNull && !ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()) && ShipInfo["DeadweightTonnage"].ToString() != "0")
                        {
                            float.TryParse(ShipInfo["DeadweightTonnage"].ToString(), out deadweight_tonnage);
                            update = true;
                        }

                        // Copied before the Vessel Finder check changes update. It later decides
                        // whether the fallback stages run and whether a new document is inserted.
                        updateEVRALIXShip = update;

                        // The first place a ship can be counted; every later count checks
                        // updateTotal so the same ship is not added twice.
                        if (update)
                        {
                            total += 1;
                            updateTotal = true;
                        }

                        string uri = "https://www.vesselfinder.com/api/pub/click/" + ship.mmsi.ToString();
                        // Vessel Finder data goes into a separate ShipInfo with the same MMSI, not
                        // onto the ship, so it can be compared with the database values before
                        // anything is chosen.
                        EFDC.ShipInfo shipVesselFinder = new EFDC.ShipInfo(m_model);
                        shipVesselFinder.mmsi = ship.mmsi;
                        try
                        {
                            // Both the response and its content are disposed when the block ends.
                            using (HttpResponseMessage response = await clientVesselFinder.GetAsync(uri))
                            using (HttpContent content = response.Content)
                            {
                                // ... Read the string.
                                string result = await content.ReadAsStringAsync();
                                if (!string.IsNullOrEmpty(result))
                                {
                                    JObject obj = JObject.Parse(result);
                                    // A missing "type", or the value "unknown type", means Vessel
                                    // Finder has no data; the else branch then falls back to the
                                    // database values alone.
                                    if (obj.ContainsKey("type") && obj["type"].ToString() != "unknown type")
                                    {
                                        if (obj.ContainsKey("name"))
                                        {
                                            string sName = obj["name"].ToString();
                                            if (!string.IsNullOrWhiteSpace(sName))
                                            { shipVesselFinder.name = sName; update = true; }
                                        }

                                        if (obj.ContainsKey("type"))
                                        {
                                            string sType = obj["type"].ToString();
                                            if (!string.IsNullOrWhiteSpace(sType))
                                            { shipVesselFinder.type = sType; update = true; }
                                        }

                                        if (obj.ContainsKey("imo"))
                                        {
                                            string sIMO = obj["imo"].ToString();
                                            if (!string.IsNullOrWhiteSpace(sIMO))
                                            { shipVesselFinder.IMO = sIMO; update = true; }
                                        }

                                        if (obj.ContainsKey("y"))
                                        {
                                            string sYear = obj["y"].ToString();
                                            if (!string.IsNullOrWhiteSpace(sYear))
                                            { shipVesselFinder.year_built = sYear; update = true; }
                                        }

                                        float flt;
                                        // Only values above zero and below float.MaxValue are
                                        // accepted; "aw":"0" or a non-numeric value leaves the
                                        // scratch field null.
                                        if (obj.ContainsKey("aw") && float.TryParse(obj["aw"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                        { shipVesselFinder.beam = flt; update = true; }
                                        if (obj.ContainsKey("al") && float.TryParse(obj["al"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                        { shipVesselFinder.length = flt; update = true; }
                                        if (obj.ContainsKey("gt") && float.TryParse(obj["gt"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                        { shipVesselFinder.gross_tonnage = flt; update = true; }
                                        if (obj.ContainsKey("dw") && float.TryParse(obj["dw"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                        { shipVesselFinder.deadweight_tonnage = flt; update = true; }

                                        // For a ship whose beam is still invalid, a Vessel Finder
                                        // beam that differs from the database value wins and flags
                                        // the record for rewriting. Otherwise the database value
                                        // is used. For example, database 30 and Vessel Finder 32
                                        // give ship.beam 32 with updateEEMSDB true, while no
                                        // Vessel Finder beam gives ship.beam 30.
                                        if (!ValidShipData(ship.beam.GetValueOrDefault()))
                                        {
                                            if (shipVesselFinder.beam.HasValue && shipVesselFinder.beam != beam)
                                            {
                                                beam = shipVesselFinder.beam.GetValueOrDefault();
                                                ShipInfo["Beam"] = ship.beam;
                                                updateEEMSDB = true;
                                            }

                                            ship.beam = beam;
                                        }

                                        // Same choice as for beam, applied to length.
                                        if (!ValidShipData(ship.length.GetValueOrDefault()))
                                        {
                                            if (shipVesselFinder.length.HasValue && shipVesselFinder.length != length)
                                            {
                                                length = shipVesselFinder.length.GetValueOrDefault();
                                                ShipInfo["Length"] = ship.length;
                                                updateEEMSDB = true;
                                            }

                                            ship.length = length;
                                        }

                                        // Same choice as for beam, applied to gross tonnage.
                                        if (!ValidShipData(ship.gross_tonnage.GetValueOrDefault()))
                                        {
                                            if (shipVesselFinder.gross_tonnage.HasValue && shipVesselFinder.gross_tonnage != gross_tonnage)
                                            {
                                                gross_tonnage = shipVesselFinder.gross_tonnage.GetValueOrDefault();
                                                ShipInfo["GrossTonnage"] = ship.gross_tonnage;
                                                updateEEMSDB = true;
                                            }

                                            ship.gross_tonnage = gross_tonnage;
                                        }

                                        // Same choice as for beam, applied to deadweight tonnage.
                                        if (!ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()))
                                        {
                                            if (shipVesselFinder.deadweight_tonnage.HasValue && shipVesselFinder.deadweight_tonnage != deadweight_tonnage)
                                            {
                                                deadweight_tonnage = shipVesselFinder.deadweight_tonnage.GetValueOrDefault();
                                                ShipInfo["DeadweightTonnage"] = ship.deadweight_tonnage;
                                                updateEEMSDB = true;
                                            }

                                            ship.deadweight_tonnage = deadweight_tonnage;
                                        }

                                        if (updateEEMSDB)
                                        {
                                            // Rewrites all four dimensions of the document whose
                                            // MMSI matches, using the values just placed on the
                                            // ship. The locals are then zeroed.
                                            FilterDefinition<BsonDocument> UpdateFilter = Builders<BsonDocument>.Filter.Eq("MMSI", ship.mmsi);
                                            var Update = Builders<BsonDocument>.Update
                                                .Set("Beam", ship.beam)
                                                .Set("Length", ship.length)
                                                .Set("GrossTonnage", ship.gross_tonnage)
                                                .Set("DeadweightTonnage", ship.deadweight_tonnage);

                                            ShipCollection.UpdateOne(UpdateFilter, Update);
                                            updateEEMSDB = false;
                                            beam = 0.0f;
                                            length = 0.0f;
                                            gross_tonnage = 0.0f;
                                            deadweight_tonnage = 0.0f;
                                        }
                                    }
                                    else
                                    {
                                        // Without Vessel Finder data, a database value is copied
                                        // only when the ship's field is invalid and the database
                                        // value itself passes ValidShipData.
                                        if (!ValidShipData(ship.beam.GetValueOrDefault()) && ValidShipData(beam)) ship.beam = beam;
                                        if (!ValidShipData(ship.length.GetValueOrDefault()) && ValidShipData(length)) ship.length = length;
                                        if (!ValidShipData(ship.gross_tonnage.GetValueOrDefault()) && ValidShipData(gross_tonnage)) ship.gross_tonnage = gross_tonnage;
                                        if (!ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()) && ValidShipData(deadweight_tonnage)) ship.deadweight_tonnage = deadweight_tonnage;
                                    }

                                    // Counts the ship when Vessel Finder had data and either
                                    // source produced a change, unless it was already counted
                                    // above.
                                    if ((obj.ContainsKey("type") && obj["type"].ToString() != "unknown type") && update && !updateTotal)
                                    {
                                        total += 1;
                                        updateTotal = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the request or JSON parsing fails, the failure is reported to
                            // Sentry. Any field still invalid then takes the database value,
                            // without checking that value, so a zero can be assigned.
                            SentrySdk.CaptureException(ex);
                            if (!ValidShipData(ship.beam.GetValueOrDefault())) ship.beam = beam;
                            if (!ValidShipData(ship.length.GetValueOrDefault())) ship.length = length;
                            if (!ValidShipData(ship.gross_tonnage.GetValueOrDefault())) ship.gross_tonnage = gross_tonnage;
                            if (!ValidShipData(ship.deadweight_tonnage.GetValueOrDefault())) ship.deadweight_tonnage = deadweight_tonnage;
                        }
                    }
                }
                // Unlike the check above, this stage writes Vessel Finder values straight onto the
                // ship. With "Online" and a database hit, the same endpoint is therefore queried
                // twice for one ship.
                if (downloadType == "Online" || downloadType == "Vessel Finder" || !updateEVRALIXShip)
                {
                    string uri = "https://www.vesselfinder.com/api/pub/click/" + ship.mmsi.ToString();
                    try
                    {
                    using (HttpResponseMessage response = await clientVesselFinder.GetAsync(uri))
                    using (HttpContent content = response.Content)
                    {
                        // ... Read the string.
                        string result = await content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(result))
                        {
                            JObject obj = JObject.Parse(result);
                            if (obj.ContainsKey("type") && obj["type"].ToString() != "unknown type")
                            {
                                // Each field is filled only when the ship's own value is missing,
                                // so existing data is never overwritten here.
                                if (!ValidShipName(ship.name))
                                {
                                    if (obj.ContainsKey("name"))
                                    {
                                        string sName = obj["name"].ToString();
                                        if (!string.IsNullOrWhiteSpace(sName))
                                        { ship.name = sName; update = true; }
                                    }
                                }

                                if (string.IsNullOrEmpty(ship.type))
                                {
                                    if (obj.ContainsKey("type"))
                                    {
                                        string sType = obj["type"].ToString();
                                        if (!string.IsNullOrWhiteSpace(sType))
                                        { ship.type = sType; update = true; }
                                    }
                                }

                                if (string.IsNullOrEmpty(ship.IMO))
                                {
                                    if (obj.ContainsKey("imo"))
                                    {
                                        string sIMO = obj["imo"].ToString();
                                        if (!string.IsNullOrWhiteSpace(sIMO))
                                        { ship.IMO = sIMO; update = true; }
                                    }
                                }

                                if (IsStringEmpty(ship.year_built))
                                {
                                    if (obj.ContainsKey("y"))
                                    {
                                        string sYear = obj["y"].ToString();
                                        if (!string.IsNullOrWhiteSpace(sYear))
                                        { ship.year_built = sYear; update = true; }
                                    }
                                }

                                // The numeric fields use the same greater-than-zero,
                                // below-float.MaxValue rule as above, and only when ValidShipData
                                // rejects the current value.
                                float flt;
                                if (!ValidShipData(ship.beam.GetValueOrDefault()))
                                {
                                    if (obj.ContainsKey("aw") && float.TryParse(obj["aw"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                    { ship.beam = flt; update = true; }
                                }
                                if (!ValidShipData(ship.length.GetValueOrDefault()))
                                {
                                    if (obj.ContainsKey("al") && float.TryParse(obj["al"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                    { ship.length = flt; update = true; }
                                }
                                if (!ValidShipData(ship.gross_tonnage.GetValueOrDefault()))
                                {
                                    if (obj.ContainsKey("gt") && float.TryParse(obj["gt"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                    { ship.gross_tonnage = flt; update = true; }
                                }
                                if (!ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()))
                                {
                                    if (obj.ContainsKey("dw") && float.TryParse(obj["dw"].ToString(), out flt) && flt > 0.0F && flt < float.MaxValue)
                                    { ship.deadweight_tonnage = flt; update = true; }
                                }
                            }

                            // update may still be true from the database stage, so a ship can be
                            // counted here for a database change when Vessel Finder reports a
                            // known type.
                            if ((obj.ContainsKey("type") && obj["type"].ToString() != "unknown type") && update && !updateTotal)
                            {
                                total += 1;
                                updateTotal = true;
                            }
                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        // Errors are only reported; the ship keeps whatever earlier stages gave
                        // it.
                        SentrySdk.CaptureException(ex);
                    }
                }
                // Runs for "Online" or "MyShipTracking", or as a fallback when the database did
                // not supply data; only its download is guarded against exceptions here.
                if (downloadType == "Online" || downloadType == "MyShipTracking" || !updateEVRALIXShip)
                {
                    HtmlDocument document = new HtmlDocument();
                    string html = "";
                    using (WebClient webClient = new WebClient())
                    {
                        // The header is added inside the using block, so it applies only to this
                        // WebClient.
                        webClient.Headers.Add(HttpRequestHeader.UserAgent, "AvoidError");
                        try
                        {
                            html = webClient.DownloadString("https://www.myshiptracking.com/vessels/" + ship.mmsi.ToString());
                        }
                        catch (Exception ex)
                        {
                            SentrySdk.CaptureException(ex);
                        }
                    }

                    // An empty string, including the one left by a failed download, skips all
                    // parsing for this ship.
                    if (!string.IsNullOrEmpty(html))
                    {
                        document.LoadHtml(html);

                        // Cells are read by position: index 1 as IMO, 5 as length by width, 6 as
                        // gross tonnage and 7 as deadweight tonnage.
                        HtmlNodeCollection SpecData = document.DocumentNode.SelectNodes("//table")[0].SelectNodes("//tr")[0].SelectNodes("//td");
                        HtmlNodeCollection TitleData = document.DocumentNode.SelectNodes("//title");
                        if (!ValidShipName(ship.name) && TitleData.Count > 1)
                        {
                            // The name is the title text before its first '-', so a title "ALPHA -
                            // more" gives "ALPHA".
                            ship.name = TitleData[0].InnerText.Trim().Split('-')[0].Trim();
                            update = true;
                        }

                        if (string.IsNullOrEmpty(ship.IMO) && SpecData.Count > 7)
                        {
                            ship.IMO = SpecData[1].InnerText.Trim();
                            update = true;
                        }

                        if (string.IsNullOrEmpty(ship.type) && TitleData.Count > 11)
                        {
                            // The type is the second '-'-separated part of the title text before
                            // '('. For example, "ALPHA - Tug (x)" gives "Tug".
                            ship.type = TitleData[0].InnerText.Trim().Split('(')[0].Trim().Split('-')[1].Trim();
                            update = true;
                        }

                        // update is set whenever this cell holds a value, even if both length and
                        // beam were already valid and nothing was written.
                        if (SpecData.Count > 5 && SpecData[5].InnerText.Trim() != "---")
                        {
                            // The last two characters are dropped and the rest is split on 'x'.
                            // For example, "120 x 20 m" becomes "120 x 20", giving length 120 and
                            // beam 20. ParseFlt falls back to 0 on a bad number.
                            string LengthxWidth = SpecData[5].InnerText.Trim().Substring(0, SpecData[5].InnerText.Trim().Length - 2);
                            if (!ValidShipData(ship.length.GetValueOrDefault()))
                            {
                                ship.length = EVRALIX.Common.Utilities.ParseFlt(LengthxWidth.Split('x')[0].Trim(), 0.0f);
                            }

                            if (!ValidShipData(ship.beam.GetValueOrDefault()))
                            {
                                ship.beam = EVRALIX.Common.Utilities.ParseFlt(LengthxWidth.Split('x')[1].Trim(), 0.0f);
                            }

                            update = true;
                        }

                        if (SpecData.Count > 6 && SpecData[6].InnerText.Trim() != "---" && !ValidShipData(ship.gross_tonnage.GetValueOrDefault()))
                        {
                            if (!ValidShipData(ship.gross_tonnage.GetValueOrDefault()))
                            {
                                // The last five characters are dropped before parsing. For
                                // example, a cell "5000 abcd" keeps "5000"; an unparseable result
                                // becomes 0 through ParseFlt.
                                ship.gross_tonnage = EVRALIX.Common.Utilities.ParseFlt(SpecData[6].InnerText.Trim().Substring(0, SpecData[6].InnerText.Trim().Length - 5), 0.0f);
                            }

                            update = true;
                        }

                        if (SpecData.Count > 7 && SpecData[7].InnerText.Trim() != "---" && !ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()))
                        {
                            if (!ValidShipData(ship.deadweight_tonnage.GetValueOrDefault()))
                            {
                                // Same five-character trim as gross tonnage, applied to the
                                // deadweight cell.
                                ship.deadweight_tonnage = EVRALIX.Common.Utilities.ParseFlt(SpecData[7].InnerText.Trim().Substring(0, SpecData[7].InnerText.Trim().Length - 5), 0.0f);
                            }

                            update = true;
                        }

                        // Counts the ship if this stage or an earlier one changed it and it has
                        // not been counted yet.
                        if (update && !updateTotal)
                        {
                            total += 1;
                            updateTotal = true;
                        }
                    }
                }

                if (downloadType == "Online" || downloadType == "Tugboat Information" || !updateEVRALIXShip)
                {
                    // A true result from UpdateTugboat is counted like any other change, once per
                    // ship.
                    if (UpdateTugboat(ship) && !updateTotal)
                    {
                        total += 1;
                        updateTotal = true;
                    }
                }

                ;
                // Inserts a new document only for the "EEMS Ship Database" option, when the
                // database stage changed nothing and a later stage did. A ship with a null type is
                // never inserted.
                if (downloadType == "EEMS Ship Database" && !updateEVRALIXShip && updateTotal)
                {
                    BsonDocument ShipInfo = new BsonDocument();
                    // Tonnage starts at -999 and keeps that value when the ship's tonnage is 0, so
                    // zero is stored as the placeholder.
                    ShipInfo["DeadweightTonnage"] = -999;
                    ShipInfo["GrossTonnage"] = -999;
                    if (ship.type is not null)
                    {
                        ShipInfo["Name"] = ship.name is not null ? ship.name : "";
                        ShipInfo["draught"] = ship.draught ?? "-999";
                        ShipInfo["IMO"] = ship.IMO ?? "0";
                        // An MMSI of -999 is stored as 0, and a length of -999 as 0 as well.
                        ShipInfo["MMSI"] = ship.mmsi != -999 ? ship.mmsi : 0L;
                        ShipInfo["Country"] = ship.country ?? "0";
                        if (ship.deadweight_tonnage != 0f)
                            ShipInfo["DeadweightTonnage"] = ship.deadweight_tonnage;
                        if (ship.gross_tonnage != 0f)
                            ShipInfo["GrossTonnage"] = ship.gross_tonnage;
                        ShipInfo["Length"] = ship.length == -999 ? 0f : ship.length;
                        ShipInfo["Beam"] = ship.beam;
                        ShipInfo["YearBuilt"] = ship.year_built ?? "0";
                        ShipInfo["type"] = ship.type ?? "0";

                        ShipCollection.InsertOne(ShipInfo);
                        if (!updateTotal)
                        {
                            total += 1;
                        }
                    }
                }

                // bloading is raised only while row i is selected, and then lowered again before
                // the next ship.
                bloading = true;
                lstShips.ClearSelected();
                lstShips.SelectedIndex = i;
                bloading = false;
            }

            // The list is rebound once, after every ship has been processed.
            BindShipList();

            this.Cursor = Cursors.Default;

            // total counts ships that changed, at most one per ship, not the number of fields
            // updated.
            SystemHelpers.DialogService.Show($"Complete update data for {total} ships.", "Update Online Ship Data", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// True for null, "" or the "-999" placeholder. For example, a year_built of "-999" counts
        /// as empty.
        /// </summary>
        private bool IsStringEmpty(string str)
        {
            return string.IsNullOrEmpty(str) || str == "-999";
        }

        /// <summary>
        /// Copies the key's text into value and sets update only when the text is not blank;
        /// otherwise both stay unchanged.
        /// </summary>
        private void GetStringValue(JObject obj, string key, ref string value, ref bool update)
        {
            if (obj.ContainsKey(key))
            {
                string sValue = obj[key].ToString();
                if (!string.IsNullOrWhiteSpace(sValue))
                { value = sValue; update = true; }
            }
        }

        /// <summary>
        /// Both bounds are exclusive. With min 0, "0" is rejected and "12.5" is accepted. On
        /// rejection, value and update stay as they were, because flt is only assigned back after
        /// every test passes.
        /// </summary>
        private void GetFloatValue(JObject obj, string key, ref float? value, ref bool update, float min = float.MinValue, float max = float.MaxValue)
        {
            float flt = value.GetValueOrDefault();
            if (obj.ContainsKey(key) && float.TryParse(obj[key].ToString(), out flt) && flt > min && flt < max)
            { value = flt; update = true; }
        }

        /// <summary>
        /// Returns the text after the first occurrence of key, trimmed and with &lt;i&gt; and
        /// &lt;/i&gt; removed. For example, "Length: &lt;i&gt;30&lt;/i&gt;" with key "Length:"
        /// gives "30". An absent key gives "".
        /// </summary>
        private string GetTugboatInfo(string line, string key)
        {
            int iStart = line.IndexOf(key);
            if (iStart >= 0)
            {
                return line.Substring(iStart + key.Length).Trim().Replace("<i>", "").Replace("</i>", "").Trim();
            }
            else
            {
                return "";
            }

        }
    }
}
