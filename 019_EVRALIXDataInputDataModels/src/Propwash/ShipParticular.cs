using System;
using System.Globalization;
using System.Linq;
using MongoDB.Bson;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// One particular of a ship record, with its unknown value (empty text, or the
    /// -999 Missing sentinel for a number), its database key and its validity, kept
    /// in one place so that reading, setting, copying and clearing a record read the
    /// rules rather than repeat them for every particular.
    /// </summary>
    public sealed class ShipParticular
    {
        /// <summary>
        /// A particular is either text or number. The other kind's members stay null, and IsNumber
        /// picks the kind by whether m_getNumber is set.
        /// </summary>
        private readonly Func<ShipInfoData, string> m_getText;
        private readonly Action<ShipInfoData, string> m_setText;
        private readonly Func<string, bool> m_isValidText;
        /// <summary>
        /// DbValueOf int-parses the normalised text, so the validity rule must admit only integer
        /// text.
        /// </summary>
        private readonly bool m_storedAsInt;

        private readonly Func<ShipInfoData, float?> m_getNumber;
        private readonly Action<ShipInfoData, float> m_setNumber;

        /// <summary>How a given text particular is normalised before it is stored; trimming is done around it.</summary>
        private readonly Func<string, string> m_normalize = text => text;

        public string Label { get; }
        public string DbKey { get; }
        public bool IsNumber => m_getNumber != null;
        public float Min { get; }
        public float Max { get; }

        private ShipParticular(
            string label, string dbKey,
            Func<ShipInfoData, string> get, Action<ShipInfoData, string> set,
            Func<string, bool> isValid, Func<string, string> normalize, bool storedAsInt)
        {
            Label = label;
            DbKey = dbKey;
            m_getText = get;
            m_setText = set;
            m_isValidText = isValid;
            // A null normaliser keeps the identity default.
            if (normalize != null) m_normalize = normalize;
            m_storedAsInt = storedAsInt;
        }

        private ShipParticular(
            string label, string dbKey,
            Func<ShipInfoData, float?> get, Action<ShipInfoData, float> set,
            float min, float max)
        {
            Label = label;
            DbKey = dbKey;
            m_getNumber = get;
            m_setNumber = set;
            Min = min;
            Max = max;
        }

        internal static ShipParticular Text(
            string label, string dbKey,
            Func<ShipInfoData, string> get, Action<ShipInfoData, string> set,
            Func<string, bool> isValid, Func<string, string> normalize = null, bool storedAsInt = false)
            => new ShipParticular(label, dbKey, get, set, isValid, normalize, storedAsInt);

        internal static ShipParticular Number(
            string label, string dbKey,
            Func<ShipInfoData, float?> get, Action<ShipInfoData, float> set, float min, float max)
            => new ShipParticular(label, dbKey, get, set, min, max);

        /// <summary>Is there a value at all? Blank, missing and a number outside its range are all unknown.</summary>
        public bool HasValue(ShipInfoData ship)
        {
            if (IsNumber)
            {
                float? value = m_getNumber(ship);
                // The range is inclusive at both ends. NaN and null are unknown.
                return value is not null && !float.IsNaN(value.Value) && value >= Min && value <= Max;
            }
            string text = m_getText(ship);
            // Validity is judged on the trimmed, normalised text, the same form ValueOf returns
            // and TrySet stores.
            return !string.IsNullOrWhiteSpace(text) && m_isValidText(m_normalize(text.Trim()));
        }

        /// <summary>The particular's value, normalised text or a number rounded to two decimals, or null when unknown.</summary>
        public object ValueOf(ShipInfoData ship)
            => !HasValue(ship) ? null
             : IsNumber ? Math.Round(m_getNumber(ship).Value, 2)
             : m_normalize(m_getText(ship).Trim());

        /// <summary>
        /// The value as it is written to MongoDB: an int for a particular stored as one,
        /// otherwise the value itself; null when unknown.
        /// </summary>
        public BsonValue DbValueOf(ShipInfoData ship)
        {
            object value = ValueOf(ship);
            if (value is null) return null;
            // int.Parse throws on anything the validity rule lets through that is not integer
            // text.
            if (m_storedAsInt) return new BsonInt32(int.Parse((string)value, CultureInfo.InvariantCulture));
            return BsonValue.Create(value);
        }

        /// <summary>Reads the particular from a text field's raw content. False for a blank or invalid entry.</summary>
        public bool TrySet(ShipInfoData ship, string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return false;
            string text = raw.Trim();

            if (IsNumber)
                return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) && TrySet(ship, value);

            text = m_normalize(text);
            if (!m_isValidText(text)) return false;
            m_setText(ship, text);
            return true;
        }

        /// <summary>A number converted to this particular; for a text particular it is read as its culture-invariant form.</summary>
        public bool TrySet(ShipInfoData ship, double value)
        {
            if (!IsNumber)
                return TrySet(ship, value.ToString(CultureInfo.InvariantCulture));

            // An out-of-range value is rejected, not clamped. The double is narrowed to float only
            // after the range check.
            if (double.IsNaN(value) || value < Min || value > Max) return false;
            m_setNumber(ship, (float)value);
            return true;
        }

        /// <summary>
        /// May this record's own value be replaced by this source's? Numbered names and
        /// coarse types carry no information, so anything concrete replaces those;
        /// otherwise only an unknown value is filled.
        /// </summary>
        internal bool CanFill(ShipInfoData target, ShipInfoData source)
        {
            // The order matters. An unknown source never fills, and an unknown target is always
            // filled. Only name and type let a known value be replaced.
            if (!HasValue(source)) return false;
            if (!HasValue(target)) return true;
            if (ReferenceEquals(this, ShipParticulars.Name))
                return ShipParticulars.IsNumberName(target.name) && !ShipParticulars.IsNumberName(source.name);
            if (ReferenceEquals(this, ShipParticulars.Type))
                return VesselTypeCatalog.IsCoarseType(target.type) && !VesselTypeCatalog.IsCoarseType(source.type);
            return false;
        }

        /// <summary>Copies the particular's value from one record to another, normalised.</summary>
        internal void Copy(ShipInfoData from, ShipInfoData to)
        {
            // Nothing is checked here, so check HasValue or CanFill first. A null number or null
            // text throws.
            if (IsNumber) m_setNumber(to, m_getNumber(from).Value);
            else m_setText(to, m_normalize(m_getText(from).Trim()));
        }

        /// <summary>Replaces whatever the particular holds with the unknown value.</summary>
        internal void Clear(ShipInfoData ship)
        {
            // A number is cleared to the -999 sentinel, not to null.
            if (IsNumber) m_setNumber(ship, ShipInfoData.Missing);
            else m_setText(ship, "");
        }
    }
}
