/*
 * Wraps one BSON ship record as a row: the constructor fills a fresh Data object from the record,
 * and each column property reads one particular back out of that Data as an untyped object.
 */
namespace EVRALIX.EE
{
    internal sealed class ShipRecordRow
    {
        public EVRALIX.Data.InputDataModels.Propwash.ShipInfoData Data { get; } = new EVRALIX.Data.InputDataModels.Propwash.ShipInfoData();

        public ShipRecordRow(MongoDB.Bson.BsonDocument record)
        {
            // Data is a newly created ShipInfoData, so FillMissing works only with what ReadRecord
            // extracts from this record.
            EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.FillMissing(Data, EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.ReadRecord(record));
            // This runs after FillMissing, so the record's MMSI replaces any mmsi value set in the
            // previous step. A record without an MMSI element makes the indexer throw.
            Data.mmsi = record["MMSI"].ToInt64();
        }

        public long MMSI => Data.mmsi;

        /// <summary>
        /// Each column getter calls ValueOf on Data every time it is read, so later changes to Data
        /// show through.
        /// </summary>
        public object Name => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Name.ValueOf(Data);

        public object IMO => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Imo.ValueOf(Data);

        public object type => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Type.ValueOf(Data);

        public object YearBuilt => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.YearBuilt.ValueOf(Data);

        public object Length => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Length.ValueOf(Data);

        public object Beam => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Beam.ValueOf(Data);

        public object GrossTonnage => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.GrossTonnage.ValueOf(Data);

        public object DeadweightTonnage => EVRALIX.Data.InputDataModels.Propwash.ShipParticulars.Deadweight.ValueOf(Data);
    }
}
