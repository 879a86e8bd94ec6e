/*
 * Reads optional nested JSON objects of nutrient fractions and temperature-effect coefficients
 * into float references supplied by the caller. Each method looks up one fixed key and does
 * nothing when it is absent, so the references keep the values passed in and act as defaults. When
 * the key is present, its value is re-parsed as a standalone object, and each named member is
 * handed to the common ToFlt helper together with the matching reference.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC
{
    public static class JSON
    {
        public static void ReadCarbonFractions(JObject json, ref float RPOC, ref float LPOC, ref float DOC)
        {
            string Key = "fraction_of_carbon";
            if (json.ContainsKey(Key))
            {
                // Re-parsing from the token's text requires the value to be a JSON object; a
                // number, array or null value makes JObject.Parse throw rather than being skipped.
                JObject sub = JObject.Parse(json[Key].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "RPOC", ref RPOC);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "LPOC", ref LPOC);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "DOC", ref DOC);
            }
        }
        public static void ReadPhosphorusFractions(JObject json,
                    ref float RPOP, ref float LPOP, ref float DOP, ref float PO4)
        {
            string Key = "fraction_of_phosphorus";
            if (json.ContainsKey(Key))
            {
                JObject sub = JObject.Parse(json[Key].ToString());
                // Phosphorus reads four members, PO4 among them, where carbon reads only three.
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "RPOP", ref RPOP);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "LPOP", ref LPOP);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "DOP", ref DOP);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "PO4", ref PO4);
            }
        }
        public static void ReadNitrogenFractions(JObject json,
                   ref float RPON, ref float LPON, ref float DON, ref float NH4)
        {
            string Key = "fraction_of_nitrogen";
            if (json.ContainsKey(Key))
            {
                JObject sub = JObject.Parse(json[Key].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "RPON", ref RPON);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "LPON", ref LPON);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "DON", ref DON);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "NH4", ref NH4);
            }
        }
        public static void ReadTemperatureEffects(JObject json,
            ref float t1, ref float t2, ref float k1, ref float k2)
        {
            string Key = "temperature_effects";
            if (json.ContainsKey(Key))
            {
                JObject sub = JObject.Parse(json[Key].ToString());
                // Pairing order matters to callers: t1 and k1 are the suboptimal temperature and
                // its effect, and t2 and k2 are the superoptimal pair.
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "suboptimal_temperature", ref t1);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "superoptimal_temperature", ref t2);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "suboptimal_temperature_effect", ref k1);
                EVRALIX.Common.FileFormats.JSON.ToFlt(sub, "superoptimal_temperature_effect", ref k2);
            }
        }
    }
}
