/*
 * Provides the JSON helpers used when reading and writing settings with Newtonsoft.Json. Two
 * write-only converters keep arrays, and the properties of an object, on a single line. LineStyle
 * stores a pen's colour, width and dash style and exposes the colour as a hex string for
 * serialization. The static JSON class reads typed values from a JObject by key. Each reader falls
 * back to the caller's default when the key is missing, and the scalar readers also fall back when
 * the text does not parse.
 */
using System.Drawing.Drawing2D;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace EVRALIX.Common.FileFormats;


/// <summary>
/// Write-only converter for arrays and List&lt;T&gt; that keeps all of the scalars in an array on
/// one line.
/// </summary>
public class InlineArrayJsonConverter : Newtonsoft.Json.JsonConverter {
  public override bool CanConvert(Type objectType) {
    return objectType.IsArray || (objectType.IsGenericType &&
        objectType.GetGenericTypeDefinition() == typeof(List<>));
  }

  public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) {
    var array = (System.Collections.IEnumerable)value;
    writer.WriteStartArray();

    // Save the current formatting state
    var originalFormatting = writer.Formatting;
    // Turning indentation off stops the writer from breaking lines between the elements. The
    // caller's formatting is saved so it can be put back afterwards.
    writer.Formatting = Newtonsoft.Json.Formatting.None;
    foreach (var item in array) {
      // Check if the item is an array or list and apply nested formatting
      if (CanConvert(item.GetType())) {
        // Nested arrays and lists are written by recursing with the outer formatting restored, so
        // each nested array starts on its own line.
        writer.Formatting = originalFormatting; // Apply nested formatting
        WriteJson(writer, item, serializer);    // Serialize nested array or list
      }
      else {
        // Scalars are written raw using their JSON text, with a tab before each one.
        writer.WriteRawValue("\t" + Newtonsoft.Json.JsonConvert.SerializeObject(item)); // Write items in a single line
      }
    }

    writer.WriteEndArray();
    // Restore formatting after serializing the array
    writer.Formatting = originalFormatting;
  }

  public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer) {
    // Because CanRead is false, Newtonsoft deserializes these types normally and never calls this
    // method.
    throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
  }

  public override bool CanRead {
    get { return false; }
  }
}

/// <summary>
/// Writes an object's serializable properties on one line. When it is attached through a
/// JsonConverter attribute, Newtonsoft uses it without consulting CanConvert; in a converter list,
/// it matches only JObject.
/// </summary>
public class InlineObjectJsonConverter : Newtonsoft.Json.JsonConverter {
  public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) {
    // The cast assumes the value resolves to an ordinary object contract, which supplies the
    // property list, value providers and attributes.
    var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(value.GetType());

    writer.WriteStartObject();
    writer.Formatting = Newtonsoft.Json.Formatting.None;  // Force no line breaks for the properties of this object
    foreach (var property in contract.Properties) {
      if (property.Ignored) continue;
      var propertyValue = property.ValueProvider.GetValue(value);


      CustomAttributes.FormatPrecisionAttribute attribute = property.AttributeProvider.GetAttributes(true).
        OfType<CustomAttributes.FormatPrecisionAttribute>().
        FirstOrDefault();

      writer.WritePropertyName(property.PropertyName);
      if (attribute != null) {

        if (property.PropertyType == typeof(double)) {
          // A FormatPrecision attribute writes the number raw with its format string in invariant
          // culture. For example, "F3" turns 1.23456 into 1.235.
          writer.WriteRawValue(((double)propertyValue).ToString(attribute.Format, CultureInfo.InvariantCulture));
        }
        else if (property.PropertyType == typeof(float)) {
          writer.WriteRawValue(((float)propertyValue).ToString(attribute.Format, CultureInfo.InvariantCulture));
        }
      }
      else {


        // WriteValue takes primitives only: an object value (a structure cell's upstream and
        // downstream HSCell, its low chord) goes through the serializer, still on this line.
        if (propertyValue == null || propertyValue is IConvertible) writer.WriteValue(propertyValue);
        else JToken.FromObject(propertyValue, serializer).WriteTo(writer);
      }
    }
    writer.WriteEndObject();
    // After the object, the writer is left in indented mode whatever its formatting was before.
    writer.Formatting = Newtonsoft.Json.Formatting.Indented;  // Restore formatting for other objects
  }

  public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer) {
    throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
  }

  public override bool CanRead {
    get { return false; }
  }

  public override bool CanConvert(Type objectType) {

    return (objectType == typeof(JObject));
  }
}



/// <summary>
/// A pen description for serialization. Only width, style and the hex color property reach JSON;
/// the Color field is marked JsonIgnore.
/// </summary>
public class LineStyle {
  [Newtonsoft.Json.JsonIgnore]
  public Color Color;

  public float width;

  public int style;

  // Serialization-friendly properties
  public string color {
    // Produces "#" followed by eight lower-case hex ARGB digits. For example, opaque red gives
    // "#ffff0000".
    get => string.Format("#{0:x8}", Color.ToArgb());
    set {
      if (string.IsNullOrEmpty(value)) return;
      string colorstring = value.Replace("#", "");
      // Short strings are padded on the left from "ff000000", so a six-digit "00ff00" becomes
      // "ff00ff00", opaque green. A null or empty value leaves the colour unchanged.
      if (colorstring.Length < 8) {
        string add = "ff000000";
        colorstring = add.Substring(0, 8 - colorstring.Length) + colorstring;
      }
      int ColorInt = 0;
      // Eight hex digits fill all 32 bits, so the alpha byte lands in the sign bit as
      // Color.FromArgb expects.
      ColorInt = Convert.ToInt32(colorstring, 16);
      Color = Color.FromArgb(ColorInt);
    }
  }


  public LineStyle() {
    Color = Color.Black;
    width = 1;
    style = 0;
  }

  public void SetPen(Pen pen) {
    width = pen.Width;
    // The dash style is kept as its enum integer and cast back in GetPen.
    style = (int)pen.DashStyle;
    Color = pen.Color;
  }

  public Pen GetPen() {
    Pen pen = new Pen(Color, width);
    pen.DashStyle = (DashStyle)style;
    return pen;
  }


}

public static class JSON {

  public static string ToStr(JObject json, string key, string value) {
    string result = value;
    if (json.ContainsKey(key)) result = json[key].ToString();
    return result;
  }

  /// <summary>
  /// The ref overloads change the value only when the key exists and its text parses; otherwise the
  /// caller's value stays.
  /// </summary>
  public static void ToBool(JObject json, string key, ref bool value) {
    bool newval = value;
    if (json.ContainsKey(key)) {
      if (bool.TryParse(json[key].ToString(), out newval))
        value = newval;
    }
  }

  public static int ToInt(JObject json, string key, int value) {
    int result = value;
    if (json.ContainsKey(key))
      result = !int.TryParse(json[key].ToString(), out result) ? value : result;
    return result;
  }

  public static void ToInt(JObject json, string key, ref int value) {
    int newval = value;
    if (json.ContainsKey(key)) {
      if (int.TryParse(json[key].ToString(), out newval))
        value = newval;
    }
  }

  public static void ToFlt(JObject json, string key, ref float value) {
    float newval = value;
    if (json.ContainsKey(key)) {
      // Parsing uses the current culture's number format, because no culture is passed.
      if (float.TryParse(json[key].ToString(), out newval))
        value = newval;
    }
  }

  public static float ToFlt(JObject json, string key, float value) {
    float result = value;
    if (json.ContainsKey(key))
      result = !float.TryParse(json[key].ToString(), out result) ? value : result;

    return result;
  }

  public static void ToDbl(JObject json, string key, ref double value) {
    double newval = value;
    if (json.ContainsKey(key)) {
      if (double.TryParse(json[key].ToString(), out newval))
        value = newval;
    }
  }

  public static double ToDbl(JObject json, string key, double value) {
    double result = value;
    if (json.ContainsKey(key))
      result = !double.TryParse(json[key].ToString(), out result) ? value : result;

    return result;
  }




  public static double[] ToDbl(JObject json, string key, double[] values) {
    if (!json.ContainsKey(key)) return values;
    // The token's text is parsed again as an array; text that is not a JSON array makes
    // JArray.Parse throw. Elements that fail to parse become 0, and a missing key returns the
    // caller's own array.
    JArray array = JArray.Parse(json[key].ToString());
    int n = array.Count;
    double[] dbls = new double[n];
    for (int i = 0; i < n; ++i)
      _ = double.TryParse(array[i].ToString(), out dbls[i]);

    return dbls;
  }

  public static int[] ToInt(JObject json, string key, int[] values) {
    if (!json.ContainsKey(key)) return values;
    JArray array = JArray.Parse(json[key].ToString());
    int n = array.Count;
    int[] ints = new int[n];
    for (int i = 0; i < n; ++i)
      _ = int.TryParse(array[i].ToString(), out ints[i]);

    return ints;
  }

  public static JArray FromDbl(double[] values) {
    // A null input gives a null JArray rather than an empty one.
    if (values == null) return null;
    JArray json = new JArray();
    for (int i = 0, n = values.Length; i < n; ++i)
      json.Add(values[i]);

    return json;
  }

  public static Color ToColor(JObject json, string key, Color value) {
    Color result = value;
    if (json.ContainsKey(key)) {
      string varstr = json[key].ToString();
      // Reading the colour is handed to ColorRamp.HexToColor with the token's text.
      result = Common.Graphics.ColorRamp.HexToColor(varstr);
    }

    return result;
  }

  public static string FromColor(Color value) {
    // Gives eight hex ARGB digits without the "#" that LineStyle.color adds. For example,
    // Color.Red gives "ffff0000".
    return string.Format("{0:x8}", value.ToArgb());
  }
}
