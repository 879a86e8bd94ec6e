/*
 * Reads optional groups of water-quality settings from a JSON object into variables the caller
 * passes by ref. Each reader looks for one named section, parses that section's text again as its
 * own JObject, and passes each expected key with its matching ref variable to the shared ToFlt
 * helper. When the section is absent nothing is written, so callers keep whatever values they set
 * before the call.
 */
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC
{
    public static class JSON
    {
        // Fraction of Carbon, Phosphorous, Nitrogen

        public static void ReadCarbonFractions(JObject json, ref float RPOC, ref float LPOC, ref float DOC)
        {
            string str = "fraction_of_carbon";

            if (json.ContainsKey(str))
            {
                // The section is turned back into text and parsed again, so it must itself be a
                // JSON object; an array or plain value here would make JObject.Parse throw.
                JObject jo = JObject.Parse(((object)json[str]).ToString());

                Common.FileFormats.JSON.ToFlt(jo, "RPOC", ref RPOC);
                Common.FileFormats.JSON.ToFlt(jo, "LPOC", ref LPOC);
                Common.FileFormats.JSON.ToFlt(jo, "DOC", ref DOC);
            }
        }

        public static void ReadPhosphorusFractions(JObject json, ref float RPOP, ref float LPOP, ref float DOP, ref float PO4)
        {
            string str = "fraction_of_phosphorus";

            if (json.ContainsKey(str))
            {
                JObject jo = JObject.Parse(((object)json[str]).ToString());

                Common.FileFormats.JSON.ToFlt(jo, "RPOP", ref RPOP);
                Common.FileFormats.JSON.ToFlt(jo, "LPOP", ref LPOP);
                Common.FileFormats.JSON.ToFlt(jo, "DOP", ref DOP);
                Common.FileFormats.JSON.ToFlt(jo, "PO4", ref PO4);
            }
        }

        public static void ReadNitrogenFractions(JObject json, ref float RPON, ref float LPON, ref float DON, ref float NH4)
        {
            string str = "fraction_of_nitrogen";

            if (json.ContainsKey(str))
            {
                JObject jo = JObject.Parse(((object)json[str]).ToString());

                Common.FileFormats.JSON.ToFlt(jo, "RPON", ref RPON);
                Common.FileFormats.JSON.ToFlt(jo, "LPON", ref LPON);
                Common.FileFormats.JSON.ToFlt(jo, "DON", ref DON);
                Common.FileFormats.JSON.ToFlt(jo, "NH4", ref NH4);
            }
        }

        // Temperature effects

        public static void ReadTemperatureEffects(JObject json, ref float t1, ref float t2, ref float k1, ref float k2)
        {
            string str = "temperature_effects";

            if (json.ContainsKey(str))
            {
                JObject jo = JObject.Parse(((object)json[str]).ToString());

                // Keys map by position: the suboptimal temperature goes to t1, the superoptimal
                // one to t2, and their effect coefficients to k1 and k2, so callers must pass
                // their variables in that order.
                Common.FileFormats.JSON.ToFlt(jo, "suboptimal_temperature", ref t1);
                Common.FileFormats.JSON.ToFlt(jo, "superoptimal_temperature", ref t2);
                Common.FileFormats.JSON.ToFlt(jo, "suboptimal_temperature_effect", ref k1);
                Common.FileFormats.JSON.ToFlt(jo, "superoptimal_temperature_effect", ref k2);
            }
        }
    }
}
