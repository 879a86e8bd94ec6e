using Newtonsoft.Json;
using System.Collections;

namespace EVRALIX.Data.Components;
[JsonObject]
public class Distribution : IReadOnlyList<float>, IEnumerable<KeyValuePair<string, float>>
{
    /// <summary>
    /// Only Fractions is serialized. Prefix and RequiredTotal are not written.
    /// </summary>
    [JsonIgnore]
    public string Prefix { get; private set; }

    [JsonProperty]
    public Dictionary<string, float> Fractions { get; private set; }

    [JsonIgnore]
    public float RequiredTotal { get; private set; }

    // Constructor to initialize the fractions with a preloaded float[]
    public Distribution(string prefix, float[] inputFractions, float requiredTotal = 1.0f)
    {
        // Validation runs before any field is set. For example {0.5, 0.3, 0.2} passes with total
        // 1.0, but {0.5, 0.5, 0.1} throws. The tolerance is 0.001 either way.
        Validate(inputFractions, requiredTotal);
        Prefix = prefix;
        RequiredTotal = requiredTotal;
        Fractions = new()
        {
        };
        for (int i = 0; i < inputFractions.Length; i++)
        {
            // Keys are numbered from 1, so prefix "F" with three fractions gives F1, F2 and F3.
            string fractionName = $"{prefix}{i + 1}";
            Fractions[fractionName] = inputFractions[i];
        }
    }

    // Add a parameterless constructor
    [JsonConstructor]
    private Distribution() { }

    // Non-code method to make a new instance of the same distribution
    public Distribution Clone()
    {
        // The private constructor leaves Fractions null until it is assigned below.
        Distribution clonedDistribution = new()
        {
            Prefix = this.Prefix,
            RequiredTotal = this.RequiredTotal
        };
        // This copies the dictionary, so edits to the clone's fractions leave the source
        // unchanged.
        clonedDistribution.Fractions = new Dictionary<string, float>(this.Fractions);
        return clonedDistribution;
    }

    // Validation to ensure the sum of fractions equals the required total.
    private void Validate(float[] inputFractions, float requiredTotal)
    {
        if (inputFractions == null || inputFractions.Length == 0)
        {
            throw new ArgumentException("Input fractions array cannot be null or empty.");
        }

        float sum = inputFractions.Sum();
        if (Math.Abs(sum - requiredTotal) > 0.001f) // Allowing a small floating-point tolerance
        {
            throw new ArgumentException($"The provided fractions must sum up to {requiredTotal}, but they sum to {inputFractions.Sum()}.");
        }
    }

    // Explicit interface implementation for IEnumerable<float>
    // Provides the enumerator for iterating over the float values in the Fractions dictionary.
    IEnumerator<float> IEnumerable<float>.GetEnumerator()
    {
        // A plain foreach over a Distribution binds to the public key-value enumerator. Float
        // values come only through an IReadOnlyList<float> reference.
        return Fractions.Values.GetEnumerator(); // Return an enumerator for the values only.
    }

    // Implementation of IEnumerable<KeyValuePair<string, float>> for key-value pairs
    // Provides the enumerator for key-value pairs (used when the "Fractions" property itself is enumerated).
    public IEnumerator<KeyValuePair<string, float>> GetEnumerator()
    {
        return Fractions.GetEnumerator(); // Return an enumerator for key-value pairs.
    }

    // Non-generic IEnumerable implementation (used in non-generic collections)
    // Required for compatibility with non-generic enumerators (ArrayList, etc.).
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator(); // Return the enumerator for key-value pairs.
    }

    public int Count => Fractions.Count;

    public float this[int index]
    {
        get
        {
            // Positional access walks the dictionary on every call, so it costs O(n) per lookup.
            if (index < 0 || index >= Fractions.Count)
                throw new IndexOutOfRangeException($"Index {index} is out of bounds.");

            // Return the float value for the given index in the Fractions dictionary.
            return Fractions.Values.ElementAt(index);
        }

        set
        {
            if (index < 0 || index >= Fractions.Count)
                throw new IndexOutOfRangeException($"Index {index} is out of bounds.");

            // Find the key for the given index and modify the value.
            string key = Fractions.Keys.ElementAt(index);
            // Setters do not revalidate, so after edits the sum can drift away from RequiredTotal.
            Fractions[key] = value;
        }
    }

    public float this[string key]
    {
        get
        {
            if (!Fractions.ContainsKey(key))
                throw new KeyNotFoundException($"The key '{key}' is not present.");

            return Fractions[key];
        }

        set
        {
            // Only existing keys can be changed. New fractions cannot be added through the
            // indexer.
            if (!Fractions.ContainsKey(key))
                throw new KeyNotFoundException($"Key '{key}' not found in the distribution.");

            Fractions[key] = value;
        }
    }
}
