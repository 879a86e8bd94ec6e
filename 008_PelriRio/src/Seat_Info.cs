/*
 * Parses text made of labelled lines such as "City: value<br/>" into the public fields of
 * Seat_Info. Each value is whatever lies between its label and the next "<br/>" after it, with no
 * trimming. The other labels are parsed only when "Current Date:" and a "<br/>" after it are
 * found; blank input instead sets fixed defaults.
 */
namespace PelriRio
{
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Management;

    public class Seat_Info
    {
        /// <summary>
        /// Set by DateTime.TryParse, so it becomes DateTime.MinValue when the date text does not
        /// parse.
        /// </summary>
        public DateTime iTIme;
        public string  Ip;
        public string  Hostname;
        public string  Region;
        public string  City;
        public string  Country;
        public string  Location;
        public string  Org;
        public string  Info;
        /// <summary>
        /// linkBuy and linkExpired are not assigned by GetInfoLocation.
        /// </summary>
        public string  linkBuy;              // string
        public string  linkExpired;          // string

        public void GetInfoLocation(string htmlCode)  // Function to read the format of IpInfo
        {
            // Set to a default place if things fails
            if (htmlCode.Trim()=="")
            {
                // Only iTIme, Ip and Info are reset here, and the other fields keep their earlier
                // values. A null htmlCode throws at the Trim call above.
                iTIme = DateTime.MinValue;
                Ip  = "";
                Info = "Sampletown, Example Region, USA";
                return;
            }

            // ist holds the index of the current label and inn the index of the "<br/>" that ends
            // its value.
            int ist = 0;
            int inn = 0;
            string word = "Current Date:";
            ist = htmlCode.IndexOf(word);
            if (ist != -1)
            {
                inn = htmlCode.IndexOf("<br/>", ist);
            }
            if (ist != -1 && inn != -1)
            {
                // Example: with "Current Date:" at index 0 and "<br/>" at index 20, the
                // 13-character label moves the start to index 13, and the value is the 7
                // characters from 13 to 19.
                string timedetails = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                DateTime.TryParse(timedetails, out iTIme);

                word = "IP Address:";
                // Each label is searched from the start of the whole text, so the order of the
                // lines does not matter and only the first occurrence counts.
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    // A label that is absent, or has no "<br/>" after it, leaves its field
                    // unchanged. Because both conditions are checked, a leftover inn from an
                    // earlier label is never used.
                    Ip = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }

                word = "Host Name:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    Hostname = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
                word = "City:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    City = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
                word = "Region:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    Region = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
                word = "Country:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    Country = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
                word = "Location:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    Location = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
                word = "Org:";
                ist = htmlCode.IndexOf(word);
                if (ist != -1)
                {
                    inn = htmlCode.IndexOf("<br/>", ist);
                }
                if (ist != -1 && inn != -1)
                {
                    Org = htmlCode.Substring(ist + word.Length, inn - ist - word.Length);
                }
            }


        }
    }
}
