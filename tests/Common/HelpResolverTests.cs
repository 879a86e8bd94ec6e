using EVRALIX.Common.OnlineHelp;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // A window's help key (F1) is resolved against the help catalog: the edition for the running
    // version, topics inherited from older editions, and the site's page template.
    [TestFixture]
    public class HelpResolverTests
    {
        const string Catalog = @"{
  ""schema"": 1, ""updated"": ""2026-01-01T00:00:00Z"",
  ""sites"": { ""docs"": { ""pageUrl"": ""https://docs.example/wiki/spaces/{space}/pages/{page}"",
                          ""searchUrl"": ""https://docs.example/wiki/search?spaces={space}&text={query}"" } },
  ""products"": { ""ee"": { ""editions"": [
    { ""id"": ""v12"", ""from"": ""12.0"", ""inherits"": ""v11"", ""topics"": { ""new.form"": { ""page"": ""200"" } } },
    { ""id"": ""v11"", ""from"": ""11.0"", ""site"": ""docs"", ""space"": ""EE"", ""legacySpace"": ""EK"",
      ""topics"": { ""grid.form"": { ""page"": ""100"", ""anchor"": ""top"" } } } ] } }
}";

        [Test]
        public void KeyResolvesThroughTheEditionOfTheRunningVersion()
        {
            HelpCatalog catalog = HelpCatalog.Parse(Catalog);

            var inherited = HelpResolver.Resolve(catalog, "ee", "12.3", "grid.form", null);
            Assert.That(inherited.Kind, Is.EqualTo(HelpResolutionKind.Topic));
            Assert.That(inherited.DefiningEditionId, Is.EqualTo("v11"));
            Assert.That(inherited.Url, Is.EqualTo("https://docs.example/wiki/spaces/EE/pages/100#top"));

            // Version 11 does not see the topic that only edition 12 maps.
            var older = HelpResolver.Resolve(catalog, "ee", "11.5", "new.form", "Grid");
            Assert.That(older.Kind, Is.EqualTo(HelpResolutionKind.Unmapped));
            Assert.That(older.Url, Is.EqualTo("https://docs.example/wiki/search?spaces=EK&text=Grid"));
        }
    }
}
