using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// Reads the propulsion particulars that a tugboat's description gives in continuous prose:
/// the number of propellers and blades, their diameter and pitch, a nozzle and the power.
/// <br/>
/// Every reader refuses to guess: where the <i>current</i> design cannot be identified, or
/// where the values are ambiguous, nothing is set.
/// </summary>
public static class TugboatWriteup
{
  /// <summary>
  /// Keys are compared ignoring case. TryCount collapses whitespace first, so "a  single" still
  /// finds the "a single" key.
  /// </summary>
  private static readonly Dictionary<string, int> s_numbers = new(StringComparer.OrdinalIgnoreCase)
  {
    ["a single"] = 1,
    ["single"] = 1,
    ["one"] = 1,
    ["two"] = 2,
    ["twin"] = 2,
    ["three"] = 3,
    ["triple"] = 3,
    ["four"] = 4,
    ["five"] = 5,
    ["six"] = 6,
    ["seven"] = 7
  };

  /// <summary>
  /// Alternation is ordered, so "a single" is tried before "single". The bare \d is one digit, so
  /// where a word boundary follows, a count such as "12" never matches.
  /// </summary>
  private const string NumberWord = @"a\s+single|single|one|two|twin|three|four|five|six|seven|\d";

  /// <summary>A size in inches or millimetres: 54&quot;, 54/56 in. or 1372 mm.</summary>
  private const string Size = @"(\d[\d,]*(?:\.\d+)?)(?:\s*/\s*(\d[\d,]*(?:\.\d+)?))?\s*(""|\(in\)|in\.|inch(?:es)?\b|mm\b)";

  /// <summary>
  /// Splits after sentence punctuation followed by whitespace. The lookbehind keeps the punctuation
  /// with its sentence, and a decimal such as "1.5" is not split.
  /// </summary>
  private static readonly Regex s_sentence = new(@"(?<=[.!?])(?<!\d\s*in\.)\s+", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_history = new(@"\b(?:original(?:ly)?|formerly|previously)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  /// <summary>
  /// Openings that continue a sentence; Sentences gives such a sentence the historical verdict of
  /// the one before.
  /// </summary>
  private static readonly Regex s_fragment = new(@"^(?:with|for|turning|driving|mounted|and)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_propeller = new(@"\bpropellers?\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_count = new($@"\b(?:turning|driving)\s+({NumberWord})\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_blades = new($@"\b({NumberWord})[\s-]*blade[ds]?\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_size = new(Size, RegexOptions.IgnoreCase | RegexOptions.Compiled);
  /// <summary>
  /// Size has three groups, so the diameter takes groups 1-3 and the pitch groups 4-6. Each side
  /// carries its own unit, as in 54" x 48".
  /// </summary>
  private static readonly Regex s_diameterByPitch = new(Size + @"(?:\s*diameter)?\s*(?:x|by|×)\s*" + Size, RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_variablePitch = new(@"\b(?:controllable|variable|adjustable|reversible)\b|\bCPP\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_screw = new(@"\b(single|twin|triple)[\s-]*screw\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  /// <summary>
  /// The number must come within 40 characters before "z-drive" and no period between.
  /// </summary>
  private static readonly Regex s_zDrives = new($@"\b({NumberWord})\b(?!,\d)[^.]{{0,40}}?\bz[\s-]?drives?\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_poweredBy = new($@"\bpowered\s+by\s+({NumberWord})\b(?!,\d)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
  private static readonly Regex s_nozzle = new(@"\bkort[\s-]*nozzles?\b|\bducted\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

  /// <summary>"2900 horsepower", "3,150 horse power" and a stated rating, "rated at 5780 horsepower"; a thruster's power is skipped.</summary>
  private static readonly Regex s_power = new(
    @"(?<rated>\brated\s+(?:at\s+)?)?(?<hp>\d[\d,]*)\s*(?:horse\s?power|horspower)\b(?!\s+(?:bow\s+|stern\s+)?thrusters?\b)",
    RegexOptions.IgnoreCase | RegexOptions.Compiled);

  /// <summary>
  /// The number, the blades and the size of the propellers, and whether they are ducted. A
  /// sentence that refers to a previous design ("original", "formerly", "previously") is
  /// read only where no other sentence describes the propellers.
  /// </summary>
  public static IReadOnlyList<ShipParticular> ReadPropellers(string text, ShipInfoData data)
  {
    List<ShipParticular> set = [];

    if (string.IsNullOrWhiteSpace(text))
    {
      return set;
    }

    // Line breaks and runs of spaces become single spaces, so sentence splitting and the
    // 40-character z-drive window see the text as one line.
    string flat = Regex.Replace(text, @"\s+", " ");
    List<(string Sentence, bool Historical)> sentences = Sentences(flat);

    // The first current sentence that mentions a propeller, or a count of what is turned
    // or driven, is read.
    string? current = Current(sentences.Where(s => s_propeller.IsMatch(s.Sentence) || s_count.IsMatch(s.Sentence)));
    if (current is not null)
    {
      ReadPropellerSentence(current, data, set);
    }

    // A propeller count that the sentence did not give may be told by the arrangement the
    // text names: a number of z-drives, a single, twin or triple screw, or the number of
    // engines the vessel is powered by.
    if (!set.Contains(ShipParticulars.NumProps))
    {
      // Only the "powered by" reading is limited to a current sentence. The z-drive and screw
      // patterns search the whole text. When no sentence matches, the empty string makes the match
      // fail.
      string poweredBy = Current(sentences.Where(s => s_poweredBy.IsMatch(s.Sentence))) ?? "";

      // Order of precedence: z-drives, then screws, then engines. A source whose count TrySet
      // refuses gives way to the next.
      foreach (Match m in new[] { s_zDrives.Match(flat), s_screw.Match(flat), s_poweredBy.Match(poweredBy) })
      {
        if (m.Success && TryCount(m.Groups[1].Value, out int count) && ShipParticulars.NumProps.TrySet(data, count))
        {
          set.Add(ShipParticulars.NumProps);
          break;
        }
      }
    }

    // A Kort nozzle or a ducted propeller is recorded as ducted.
    if (s_nozzle.IsMatch(flat) && ShipParticulars.Ducted.TrySet(data, 1))
    {
      set.Add(ShipParticulars.Ducted);
    }

    return set;
  }

  /// <summary>The rated propulsion power, &quot;2900 horsepower&quot; or &quot;3,150 horse power&quot;.</summary>
  public static bool ReadMaxPower(string text, ShipInfoData data)
  {
    if (string.IsNullOrWhiteSpace(text))
    {
      return false;
    }

    // A figure of the current design outranks a historical one, a figure stated as the
    // rating outranks one that is not, and a later figure outranks an earlier one.
    (bool current, bool rated, string? hp, int _) = System.Linq.Enumerable
      .SelectMany(Sentences(Regex.Replace(text, @"\s+", " ")), s =>
        s_power.Matches(s.Sentence).Select(m => (s.Historical, Rated: m.Groups["rated"].Success, Hp: m.Groups["hp"].Value)))
      .Select((p, i) => (p.Historical, p.Rated, p.Hp, i))
      .OrderBy(p => p.Historical)
      .ThenByDescending(p => p.Rated)
      .ThenByDescending(p => p.i)
      .FirstOrDefault();

    // With no figure, FirstOrDefault gives the default tuple and hp is null. Parse reads "3,150"
    // as 3150.
    return hp is not null && ShipParticulars.MaxPower.TrySet(data, Parse(hp));
  }

  private static List<(string Sentence, bool Historical)> Sentences(string flat)
  {
    List<(string Sentence, bool Historical)> result = [];

    foreach (string sentence in s_sentence.Split(flat))
    {
      // A sentence continuing the previous one ("With ...", "And ...") carries its verdict.
      bool historical = s_history.IsMatch(sentence)
        || (result.Count > 0 && result[^1].Historical && s_fragment.IsMatch(sentence));

      result.Add((sentence, historical));
    }

    return result;
  }

  /// <summary>The first sentence that does not refer to the past, else the first sentence.</summary>
  private static string? Current(IEnumerable<(string Sentence, bool Historical)> sentences)
  {
    List<(string Sentence, bool Historical)> list = [.. sentences];
    // On an empty list the default tuple has a null Sentence, so null is returned. When every
    // sentence is historical, the first is used.
    return list.FirstOrDefault(s => !s.Historical).Sentence ?? list.FirstOrDefault().Sentence;
  }

  private static void ReadPropellerSentence(string sentence, ShipInfoData data, List<ShipParticular> set)
  {
    Match m = s_count.Match(sentence);
    if (m.Success && TryCount(m.Groups[1].Value, out int count) && ShipParticulars.NumProps.TrySet(data, count))
    {
      set.Add(ShipParticulars.NumProps);
    }

    m = s_blades.Match(sentence);
    if (m.Success && TryCount(m.Groups[1].Value, out int blades) && ShipParticulars.NumBlades.TrySet(data, blades))
    {
      set.Add(ShipParticulars.NumBlades);
    }

    // A diameter by a pitch, or a diameter alone.
    double? diameter = null;
    // Pitch stays null when only a diameter is given, and then no ratio is set.
    double? pitch = null;

    // The pair is tried first; s_size alone would take the diameter and lose the pitch.
    if ((m = s_diameterByPitch.Match(sentence)).Success)
    {
      diameter = Metres(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
      pitch = Metres(m.Groups[4].Value, m.Groups[5].Value, m.Groups[6].Value);
    }
    else if ((m = s_size.Match(sentence)).Success)
    {
      diameter = Metres(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
    }

    // Rounded to centimetres: 54" is 1.3716 m, stored as 1.37. The ratio uses the unrounded
    // values: 48" by 54" gives 0.889.
    if (diameter.HasValue && ShipParticulars.PropDiameter.TrySet(data, Math.Round(diameter.Value, 2)))
    {
      set.Add(ShipParticulars.PropDiameter);

      // A ratio against an accepted diameter, and never for a controllable pitch propeller.
      if (pitch.HasValue && !s_variablePitch.IsMatch(sentence) && ShipParticulars.PitchRatio.TrySet(data, Math.Round(pitch.Value / diameter.Value, 3)))
      {
        set.Add(ShipParticulars.PitchRatio);
      }
    }
  }

  /// <summary>A size in metres, from inches or millimetres; a pair of figures is averaged.</summary>
  private static double Metres(string value, string other, string unit)
  {
    // A pair is averaged: "54/56 in." gives 55 in, or 1.397 m.
    double amount = other.Length > 0 ? (Parse(value) + Parse(other)) / 2d : Parse(value);
    // Only "mm" means millimetres; every other unit the pattern accepts is inches, at 0.0254 m
    // each.
    return unit.StartsWith("mm", StringComparison.OrdinalIgnoreCase) ? amount / 1000d : amount * 0.0254d;
  }

  private static bool TryCount(string word, out int count)
  {
    word = Regex.Replace(word.Trim(), @"\s+", " ");
    // NumberStyles.None accepts plain digits only, with no sign, separator or whitespace.
    return s_numbers.TryGetValue(word, out count) || int.TryParse(word, NumberStyles.None, CultureInfo.InvariantCulture, out count);
  }

  /// <summary>
  /// The invariant culture takes the comma as a thousands separator and the period as the decimal
  /// point.
  /// </summary>
  private static double Parse(string text) => double.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
}
