/*
 * Writes a 14 pt bold font into a BSON document under the name "font" and reads it back from that
 * sub-document.
 */
using System.Drawing;
using EVRALIX.Common.Graphics.Serializers;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // A font written to BSON with WriteFont is read back with ReadFont.
    [TestFixture]
    public class MongoSerializersTests
    {
        [Test]
        public void FontWrittenIsReadBack()
        {
            var doc = new BsonDocument();
            using (var writer = new BsonDocumentWriter(doc))
            {
                writer.WriteStartDocument();
                new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold).WriteFont(writer, "font");
                writer.WriteEndDocument();
            }

            // Starts from an 8 pt regular font, so the 14 pt bold asserted below can only have
            // come from the stored document.
            var font = new Font(FontFamily.GenericSansSerif, 8f);
            using (var reader = new BsonDocumentReader(doc["font"].AsBsonDocument))
                font = font.ReadFont(reader);

            Assert.That(font.Size, Is.EqualTo(14f));
            Assert.That(font.Style, Is.EqualTo(FontStyle.Bold));
        }
    }
}
