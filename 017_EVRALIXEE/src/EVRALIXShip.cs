/*
 * Maps a MongoDB ship document onto a class whose properties are all typed as object, so each
 * field reads back as whatever BSON type was stored. It also adds one helper that turns a string
 * into a nullable float with a fallback. The helper reads and writes no property of the class; it
 * only assigns the variable the caller passes by reference.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace EVRALIX.EE
{
    /// <summary>
    /// Elements in a stored document that match no property are dropped during deserialization
    /// instead of raising an error.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class EVRALIXShip
    {
        [BsonId]
        [BsonElement("")]
        public ObjectId _id { get; set; }

        [BsonElement("ss")]
        public object ss { get; set; }

        [BsonElement("Name")]
        public object Name { get; set; }

        [BsonElement("Country")]
        public object Country { get; set; }

        [BsonElement("IMO")]
        public object IMO { get; set; }

        [BsonElement("MMSI")]
        public object MMSI { get; set; }

        [BsonElement("Length")]
        public object Length { get; set; }

        [BsonElement("dest")]
        public object dest { get; set; }

        [BsonElement("type")]
        public object type { get; set; }

        [BsonElement("m9")]
        public object m9 { get; set; }

        [BsonElement("GrossTonnage")]
        public object GrossTonnage { get; set; }

        [BsonElement("d2")]
        public object d2 { get; set; }

        [BsonElement("a2")]
        public object a2 { get; set; }

        [BsonElement("r")]
        public object r { get; set; }

        [BsonElement("cu")]
        public object cu { get; set; }

        [BsonElement("DeadweightTonnage")]
        public object DeadweightTonnage { get; set; }

        [BsonElement("ns")]
        public object ns { get; set; }

        [BsonElement("etaTS")]
        public object etaTS { get; set; }

        [BsonElement("draught")]
        public object draught { get; set; }

        [BsonElement("Beam")]
        public object Beam { get; set; }

        [BsonElement("YearBuilt")]
        public object YearBuilt { get; set; }

        [BsonElement("sl")]
        public object sl { get; set; }

        [BsonElement("drm")]
        public object drm { get; set; }

        [BsonElement("ts")]
        public object ts { get; set; }

        #region Functions

        /// <summary>
        /// Parsing uses the current culture. With a dot as the decimal separator, "12.5" sets field
        /// to 12.5, while null, empty or "abc" set it to defaulvalue (0 when omitted). Either way,
        /// field is never left null.
        /// </summary>
        public void GetShipField(ref float? field, string val, float defaulvalue = 0)
        {
            float _value;
            if (float.TryParse(val, out _value))
            {
                field = _value;
            }
            else
            {
                field = defaulvalue;
            }
        }

        #endregion
    }
}
