/*
 * Reads three things from legacy simulation JSON: point-source water-quality settings keyed by
 * group name, whether a file lacks a hydrodynamics section, and the generic tracer as a Tracer.
 * Each path overload reads the whole file, parses it and hands the root to its JObject overload.
 * Any read, parse or conversion exception is printed to the console and replaced by an empty
 * dictionary, false or null. The JObject overloads can be called directly when the root is already
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.Data.InputDataModels.Tracers;

// Legacy JSON keeps the generic tracer block under constituents.generic, nests
// class options in a class_options object, and names the class-level initial
// conditions ic_flag/ic_constant. ReadTracer rewrites just those pieces into
// the modern shape, then runs it through FromJson.
public static class LegacyGenericJnp
{
    // Per point-source group: the eutrophication series id (0 when absent)
    // and the time-constant concentrations. The first group with a given name wins.
    public static Dictionary<string, PointSourceWq> ReadPointSourceWq(string path)
    {
        // The catch also covers failures raised inside the JObject overload, such as a non-numeric
        // eutrophication series id.
        try
        {
            return ReadPointSourceWq(JObject.Parse(File.ReadAllText(path)));
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return new();
        }
    }

    public static Dictionary<string, PointSourceWq> ReadPointSourceWq(JObject root)
    {
        var result = new Dictionary<string, PointSourceWq>();

        // A missing step anywhere along this path, or a groups value that is not an array, yields
        // an empty dictionary rather than an error.
        if (root["boundary_conditions"]?["point_sources"]?["groups"] is not JArray groups)
        {
            return result;
        }

        // Array entries that are not objects are skipped silently.
        foreach (var group in groups.OfType<JObject>())
        {
            var name = group["name"]?.Value<string>();
            // Groups without a name are dropped, since the name is the dictionary key.
            if (string.IsNullOrEmpty(name) || result.ContainsKey(name))
            {
                continue;
            }

            // Example: series_ids {eutrophication: 3} gives 3, and a group with no series_ids
            // gives 0.
            var seriesId = group["series_ids"]?["eutrophication"]?.Value<int>() ?? 0;
            // A missing or non-array value gives an empty array, never null. Each element goes
            // through Value<float>, so [1, 2.5] becomes {1f, 2.5f}.
            float[] constants = group["time_constant_concentrations"] is JArray values
                ? values.Select(v => v.Value<float>()).ToArray()
                : [];
            result[name] = new PointSourceWq(seriesId, constants);
        }

        return result;
    }

    public sealed record PointSourceWq(int SeriesId, float[] Constants);

    // A file without a hydrodynamics section is treated as a sidecar.
    public static bool IsSidecar(string path)
    {
        try
        {
            return JObject.Parse(File.ReadAllText(path)) is { } root && IsSidecar(root);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return false;
        }
    }

    /// <summary>
    /// A property present with a JSON null value is a JValue, not C# null, so such a file is not
    /// treated as a sidecar.
    /// </summary>
    public static bool IsSidecar(JObject root) =>
        root["hydrodynamics"] is null;

    public static Tracer? ReadTracer(string path)
    {
        try
        {
            return ReadTracer(JObject.Parse(File.ReadAllText(path)));
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return null;
        }
    }

    public static Tracer? ReadTracer(JObject root)
    {
        // A missing generic block and an empty classes array both give null, the same result the
        // path overload returns on a failure.
        if (root["constituents"]?["generic"] is not JObject generic)
        {
            return null;
        }

        if (generic["classes"] is not JArray { Count: > 0 } classes)
        {
            return null;
        }

        // Only these three top-level settings are carried over, so the other Tracer settings keep
        // their defaults. number_of_classes is not copied; Tracer derives that count from Classes.
        var modern = new JObject();
        if (generic["enabled"] is not null)
        {
            modern["enabled"] = generic["enabled"];
        }

        if (generic["number_of_time_series"] is not null)
        {
            modern["number_of_time_series"] = generic["number_of_time_series"];
        }

        if (generic["kinetic_time_step"] is not null)
        {
            modern["kinetic_time_step"] = generic["kinetic_time_step"];
        }

        // Non-object entries in classes are skipped, and each kept class is migrated from a deep
        // clone.
        modern["classes"] = new JArray(classes.OfType<JObject>().Select(MigrateClass));
        // Serializes the rebuilt object to text and hands it to the FromJson extension to produce
        // the Tracer.
        return modern.ToString().FromJson<Tracer>();
    }

    private static JObject MigrateClass(JObject legacy)
    {
        // Cloning keeps the caller's JObject unchanged, since hoisting and renaming remove
        // properties.
        var cls = (JObject)legacy.DeepClone();

        // Hoist options out of the nested class_options object onto the class root.
        if (cls["class_options"] is JObject options)
        {
            cls.Remove("class_options");
            foreach (var property in options.Properties())
            {
                // Options overwrite any property of the same name already on the class root.
                // Example: class_options {decay: 2} on a class that already has decay 1 ends with
                // decay 2.
                cls[property.Name] = property.Value;
            }
        }

        // Only an object-valued initial_conditions is touched; any other shape passes through
        // unchanged.
        if (cls["initial_conditions"] is JObject ic)
        {
            Rename(ic, "ic_flag", "flag");
            Rename(ic, "ic_constant", "constant");
        }

        return cls;
    }

    private static void Rename(JObject obj, string from, string to)
    {
        var value = obj[from];
        // When the modern key already exists, both keys are left as they are. So an existing flag
        // wins and ic_flag stays in the output.
        if (value is null || obj[to] is not null)
        {
            return;
        }

        obj.Remove(from);
        obj[to] = value;
    }
}
