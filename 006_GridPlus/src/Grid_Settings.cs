/*
 * Stores the map-background settings as one binary BSON document in a per-user local application
 * data folder. The constructor builds that folder, creates it if needed and fixes the file path
 * used by both methods. Save overwrites the file with a single "background" element. Load reads
 * the document back and replaces Background only when that element is present. If the file is
 * absent, the defaults set by the field initializers stay in effect.
 */
using EFDC;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using NetTopologySuite.Geometries;
using System;
using System.IO;

namespace GridPlus
{
    public class Grid_Settings
    {
        private string fileName;

        public Grid_Settings()
        {
            string prodName = string.Format("{0}{1}", Act_Program.ProdName, Act_Program.ProdVersion);
            // The subfolder name joins product name and version, so each version reads and writes
            // its own settings file.
            string userSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ExampleSoft", prodName);
            if (!Directory.Exists(userSettingsFolder)) { Directory.CreateDirectory(userSettingsFolder); }
            fileName = Path.Combine(userSettingsFolder, "GridPlus.json");
        }

        public void Save()
        {
            // FileMode.Create truncates an existing file, so no bytes from an earlier, longer save
            // remain after the new document.
            using (FileStream oFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (var bsonWriter = new BsonBinaryWriter(oFileStream))
            {
                bsonWriter.WriteStartDocument();
                bsonWriter.WriteName("background");
                BsonSerializer.Serialize(bsonWriter, Background);
                bsonWriter.WriteEndDocument();
            }
        }

        public void Load()
        {
            // With no saved file, Background keeps its defaults.
            if (!File.Exists(fileName)) { return; }
            using (FileStream oFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                oFileStream.Position = 0;

                using (var bsonReader = new BsonBinaryReader(oFileStream))
                {
                    bsonReader.ReadStartDocument();
                    // Only the "background" name is acted on.
                    while (bsonReader.ReadBsonType() != BsonType.EndOfDocument)
                    {
                        string name = bsonReader.ReadName();
                        switch (name)
                        {
                            case "background":
                                Background = BsonSerializer.Deserialize<BackgroundMap>(bsonReader);
                                break;
                        }
                    }
                    bsonReader.ReadEndDocument();
                }
            }
        }

        public BackgroundMap Background = new BackgroundMap();
        public class BackgroundMap
        {
            public int UTMZone;
            /// <summary>
            /// This default stays in effect until Load finds a saved value.
            /// </summary>
            public string CacheFolder = @"C:\Users\Public\ExampleSoft\MapTiles";
        }
    }
}
