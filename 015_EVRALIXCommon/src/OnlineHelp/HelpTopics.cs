/*
 * Init-only data holders for online help: a site's page, home and search URLs, a topic's location
 * and title, and an edition that carries its own settings plus a map from string keys to topics.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.Common.OnlineHelp
{
    /// <summary>
    /// Online help site, topic and edition data.
    /// </summary>
    public sealed class HelpSite
    {
        public string PageUrl { get; init; }
        public string HomeUrl { get; init; }
        public string SearchUrl { get; init; }
    }

    public sealed class HelpTopic
    {
        public string Page { get; init; }
        public string Space { get; init; }
        public string Anchor { get; init; }
        public string Url { get; init; }
        public bool Home { get; init; }
        public string Title { get; init; }
    }

    public sealed class HelpEdition
    {
        public string Id { get; init; }
        public Version From { get; init; }
        public string Inherits { get; init; }
        public string Site { get; init; }
        public string Space { get; init; }
        public HelpUnmappedPolicy? Unmapped { get; init; }
        public string LegacySpace { get; init; }
        /// <summary>
        /// Starts as an empty ordinal, case-sensitive dictionary, so an edition built without
        /// Topics still enumerates as empty rather than null.
        /// </summary>
        public IReadOnlyDictionary<string, HelpTopic> Topics { get; init; } = new Dictionary<string, HelpTopic>(StringComparer.Ordinal);
    }
}
