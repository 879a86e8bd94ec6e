/*
 * Locates, reads and writes the JSON control file. The constructor resolves a directory or file
 * path to one accepted control file name and sets InputFilePath and IsValid. IsValid never changes
 * after that. Read deserializes the file into InputData, fills in missing sections and runs
 * validation. It stores any exception in ReadError instead of throwing. The static Write
 * serializes InputData back as indented JSON named efdcplus.jnp.
 */
using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.Data;

public class InputFileHandler : IInputDataSource
{
    public string InputFilePath { get; set; }
    public bool IsValid { get; }

    private readonly string[] _validExtensions = ["jnp", "json"];
    private readonly string[] _jsonControlFileNames = ["efdc", "efdcplus", "control"];

    /// <summary>
    /// Yields six names, ordered by extension first: efdc.jnp, efdcplus.jnp and control.jnp, then
    /// the same three names with .json.
    /// </summary>
    private List<string> ValidFilesNames => _validExtensions.SelectMany(ext => _jsonControlFileNames.Select(name => name + "." + ext)).ToList();

    public InputFileHandler(string path, bool enableConsoleLogging = true)
    {
        IsValid = SetValidPath(path);

        if (enableConsoleLogging && IsValid)
        {
            Console.WriteLine("Reading efdcplus.jnp control file");
        }
    }

    /// <summary>
    /// Last read error (if any). Set when <see cref="Read"/> throws while parsing.
    /// </summary>
    public Exception ReadError { get; private set; }

    public InputData Read()
    {
        ReadError = null;
        try
        {
            if (!IsValid)
            {
                return null;
            }
            var inputData = File.ReadAllText(InputFilePath).FromJson<InputData>();
            // EnsureSections runs before Validate so that validation sees every section; the data
            // is returned whatever Validate reports.
            inputData?.EnsureSections();
            inputData?.Validate();
            return inputData;
            
        }

        catch (Exception exception)
        {
            ReadError = exception;
            Console.WriteLine(exception);
        }

        return null;
    }

    public static void Write(InputData data, string path)
    {
        try
        {
            // Names set by JsonProperty are kept, because overrideSpecifiedNames is false; only
            // members without attributes are renamed to snake case, and null values are written
            // out.
            var serializeSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Include,
                ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseExceptUppercaseNamingStrategy(processDictionaryKeys: false, overrideSpecifiedNames: false)
                }
            };

            // Only an existing directory is written to; any other path writes nothing and returns
            // without error.
            if (Directory.Exists(path))
            {
                data.ToJsonFile(Path.Combine(path, "efdcplus" + ".jnp"), serializeSettings);
            }
            
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            // Unlike Read, this rethrows after logging, so callers see write failures.
            throw;
        }
    }

    private bool SetValidPath(string path)
    {
        try
        {
            // Throws for a path that does not exist, and the catch below turns that into false.
            var attr = File.GetAttributes(path);
            if (attr.HasFlag(FileAttributes.Directory))
            {
                if (Directory.Exists(path))
                {
                    var filesInDirectory = Directory.GetFiles(path).Select(Path.GetFileName).ToArray();

                    var validFiles = ValidFilesNames.Intersect(filesInDirectory!);

                    if (validFiles.Any())
                    {
                        // Intersect keeps the order of ValidFilesNames, so when several candidates
                        // exist the highest-priority one wins; for example, efdc.jnp is chosen
                        // over efdcplus.jnp.
                        InputFilePath = Path.Combine(path, validFiles.First());
                        return true;
                    }
                }
            }
            else if (File.Exists(path))
            {
                var file = new FileInfo(path);
                // A single file is accepted only by its exact name, using a case-sensitive
                // comparison, not merely by its extension.
                if (ValidFilesNames.Contains(file.Name))
                {
                    InputFilePath = path;
                    return true;
                }
            }

            return false;
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            return false;
        }
    }
}
