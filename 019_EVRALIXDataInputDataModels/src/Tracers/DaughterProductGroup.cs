/*
 * Keeps a set of group names and a dictionary of daughter product items in step, so that each name
 * has exactly one entry in Groups. Assigning Names, or any change event raised by the set, runs
 * UpdateDaughterProductsKeys. That method drops entries whose key is no longer a name, adds
 * default items for new names, then rewrites the set. The _suppressEvent flag stops that rewrite
 * from starting the sync again. The constructor seeds a "GSM" name and item, and only Enabled and
 * Groups are written to JSON. Each item can turn its id strings into TracerClass references
 * through the entity repository.
 */
using EVRALIX.Common;
using EVRALIX.Common.Observables;
using EVRALIX.Common.Repositories;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Tracers
{
    [JsonObject]
    public class DaughterProductGroup : IEnumerable<string>
    {
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Raised while this class rewrites _names itself, so OnNamesChanged ignores the Clear and
        /// Add events that result.
        /// </summary>
        private bool _suppressEvent;
        private readonly ObservableHashSet<string> _names = new();
        /// <summary>
        /// Only the Names accessors take this lock; the other members read and write _names and
        /// Groups without it.
        /// </summary>
        private readonly object _lock = new();

        [JsonIgnore]
        public ObservableHashSet<string> Names
        {
            get
            {
                lock (_lock)
                {
                    // Returns the live set, not a copy, so a caller's Add or Remove fires
                    // OnNamesChanged after the lock has been released.
                    return _names;
                }
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                lock (_lock)
                {
                    // Detaching the handler and raising the flag keeps each Clear and Add below
                    // from running its own full key sync; one sync runs after the set is refilled.
                    _names.CollectionChanged -= OnNamesChanged;
                    _suppressEvent = true;
                    try
                    {
                        _names.Clear();
                        foreach (var item in value)
                        {
                            _names.Add(item);
                        }
                        // This also deletes items: assigning {"A"} to a group holding {"GSM"}
                        // removes Groups["GSM"] and adds a default Groups["A"].
                        UpdateDaughterProductsKeys(_names);
                    }
                    finally
                    {
                        _suppressEvent = false;
                        // Runs in finally, so the subscription comes back even if the sync throws.
                        _names.CollectionChanged += OnNamesChanged;
                    }
                }

            }
        }

        /// <summary>
        /// Re-syncs the Groups keys against the whole current set on every change, not just the
        /// item that changed.
        /// </summary>
        private void OnNamesChanged()
        {
            if (_suppressEvent) return;
            UpdateDaughterProductsKeys(_names);
        }

        [JsonProperty("groups")]
        public Dictionary<string, DaughterProductGroupItem> Groups { get; set; } = new();

        /// <summary>
        /// _names is still empty here, so the check always passes; GSM is added before the handler
        /// is attached, so no sync event fires.
        /// </summary>
        public DaughterProductGroup()
        {
            if (!_names.Contains("GSM"))
            {
                _names.Add("GSM");
                Groups["GSM"] = new DaughterProductGroupItem();
            }
            _names.CollectionChanged += OnNamesChanged;
        }

        /// <summary>
        /// Items are deep-cloned before Names is assigned, and that assignment syncs the keys.
        /// Source {GSM, A} therefore gives a clone whose Groups holds its own copies of GSM and A.
        /// </summary>
        public object Clone()
        {
            var clone = new DaughterProductGroup
            {
                Enabled = Enabled
            };

            clone.Groups = new Dictionary<string, DaughterProductGroupItem>(Groups.Count);
            foreach ((var key, var group) in Groups)
            {
                clone.Groups[key] = group.Clone();
            }

            clone.Names = new ObservableHashSet<string>(Names);
            return clone;
        }

        private void UpdateNames(IEnumerable<string> newNames)
        {
            _suppressEvent = true;
            try
            {
                _names.Clear();
                _names.UnionWith(newNames);
            }
            finally
            {
                _suppressEvent = false;
            }
        }

        private void UpdateDaughterProductsKeys(IEnumerable<string> newNames)
        {
            if (newNames == null) throw new ArgumentNullException(nameof(newNames));

            // Snapshots the input before anything changes, because both callers pass _names itself
            // and UpdateNames clears it.
            var newNamesSet = new HashSet<string>(newNames);
            _suppressEvent = true;
            try
            {
                // Remove keys not in newNames
                foreach (var key in Groups.Keys.Except(newNamesSet).ToList())
                {
                    // Keys are copied with ToList first, since removing from a dictionary while
                    // enumerating it throws.
                    Groups.Remove(key);
                }

                // Add missing keys
                foreach (var name in newNamesSet)
                {
                    if (!Groups.ContainsKey(name))
                    {
                        // A new item starts with empty lists and Stoichiometry,
                        // ParticulateFraction and MetabolismFactor all set to 1.
                        Groups[name] = new DaughterProductGroupItem();
                    }
                }
                UpdateNames(newNamesSet);
            }
            finally
            {
                _suppressEvent = false;
            }
        }

        /// <summary>
        /// Enumerating the group yields names; GetDaughterProductEnumerator yields the name and
        /// item pairs.
        /// </summary>
        public IEnumerator<string> GetEnumerator() => _names.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IEnumerator<KeyValuePair<string, DaughterProductGroupItem>> GetDaughterProductEnumerator()
        {
            return Groups.GetEnumerator();
        }

        public List<TracerClass> this[string activeGroupName]
        {
            get
            {
                // Returns null instead of throwing when the name is missing from either
                // collection.
                return Names.Contains(activeGroupName) && Groups.ContainsKey(activeGroupName) ? Groups[activeGroupName].Classes : null;
            }
        }
    }

    public class DaughterProductGroupItem
    {
        /// <summary>
        /// The lists are new, but they hold the same TracerClass references and id strings as the
        /// source.
        /// </summary>
        public DaughterProductGroupItem Clone()
        {
            return new DaughterProductGroupItem
            {
                Classes = new List<TracerClass>(Classes),
                IdStrings = new List<string>(IdStrings),
                Stoichiometry = Stoichiometry,
                ParticulateFraction = ParticulateFraction,
                MetabolismFactor = MetabolismFactor
            };
        }

        internal void ResolveDaughterProductReferences()
        {
            // Rebuilds Classes with the same length and order as IdStrings; a null id becomes a
            // null entry.
            Classes = IdStrings.Select(id => id != null 
                ? EntityRepository<TracerClass>.FindInstanceById(id) 
                : null).ToList();
        }

        [JsonProperty("ids")] public List<string> IdStrings { get; set; } = new();

        public List<TracerClass> Classes { get; set; } = new();

        [JsonProperty("stoichiometry")] public float Stoichiometry { get; set; } = 1;

        [JsonProperty("particulate_fraction")] public float ParticulateFraction { get; set; } = 1;

        [JsonProperty("metabolism_factor")] public float MetabolismFactor { get; set; } = 1;
    }

    public class DaughterProductGroupItemValidator : FluentValidation.AbstractValidator<DaughterProductGroupItem>
    {
    }
}
