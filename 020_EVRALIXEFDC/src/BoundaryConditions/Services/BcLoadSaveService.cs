/*
 * Moves boundary-condition data in both directions between a JSON boundary_conditions object and
 * the repository's five group lists, plus the model's hydraulic-structure list. Load clears each
 * repository list and refills it through a per-kind mapper, and it rebuilds the structure list
 * from the rating lookup table before the structure groups are mapped. Save builds a fresh
 * boundary_conditions from the repository through the same mappers, taking counts and tables from
 * the model's stored JSON. Open-boundary harmonics go through BcHarmonicService in both
 * directions.
 */
using System.Linq;
using EVRALIX.EFDC.BoundaryConditions.Mapping;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;

namespace EVRALIX.EFDC.BoundaryConditions.Services;

/// <summary>
/// Handles load and save of all boundary-condition groups between the JSON model and the repository.
/// </summary>
public class BcLoadSaveService
{
    private readonly BoundaryConditionRepository _repo;
    private readonly Model _model;
    private readonly BcHarmonicService _harmonicService;

    private readonly OpenBcGroupMapper _openMapper = new();
    private readonly PointSourceBcGroupMapper _pointSourceMapper = new();
    private readonly WithdrawalReturnBcGroupMapper _wrMapper = new();
    private readonly StructureBcGroupMapper _structMapper = new();
    private readonly JetPlumeBcGroupMapper _jetPlumeMapper = new();

    public BcLoadSaveService(BoundaryConditionRepository repo, Model model, BcHarmonicService harmonicService)
    {
        _repo = repo;
        _model = model;
        _harmonicService = harmonicService;
    }

    /// <summary>
    /// Loads every BC group from the JSON boundary condition model into the repository,
    /// handling structure-linked lookup table mapping.
    /// </summary>
    public void Load(boundary_conditions bc)
    {
        // The incoming wind and atmospheric settings are replaced by the model modules' current
        // control data. The result is then stored in the model's JSON, where Save starts from it.
        bc.TwoDBoundaries.Wind = _model.WindModule.ControlData;
        bc.TwoDBoundaries.Atmospheric = _model.AtmModule.ControlData;
        _model.JsonInputData.boundary_conditions.TwoDBoundaries = bc.TwoDBoundaries;

        // Clearing first makes a repeated Load replace the groups rather than append to them.
        _repo.BcGroupLevel.Clear();
        _repo.BcGroupPointSource.Clear();
        _repo.BcGroupStruct.Clear();
        _repo.BcGroupWR.Clear();
        _repo.BcGroupJet.Clear();

        // Open water-level groups
        var id = 1;
        // Ids restart at 1 for each kind. For example, three open groups get ids 1, 2 and 3, and
        // the first point-source group gets 1 again.
        foreach (OpenBoundaryGroup group in bc.openbc.Groups)
        {
            _repo.BcGroupLevel.Add(_openMapper.Load(_model, id++, group));
        }
        // Harmonic data is applied only after every open group has been added to the repository.
        _harmonicService.SetHarmonic(bc.openbc);

        // Point source groups
        id = 1;
        foreach (PointSourceBoundaryGroup group in bc.psbc.Groups)
        {
            _repo.BcGroupPointSource.Add(_pointSourceMapper.Load(_model, id++, group));
        }

        // Hydraulic structures — build the structure list from rating lookup table data
        _model.HYDSTR.Clear();
        // One HydraulicStructure is created per lookup record, in table order. This runs before
        // the structure groups below are loaded, and their mapper receives the model that holds
        // this new list.
        foreach (StructureRatingLookup record in bc.structurebc.RatingLookupTable)
        {
            // A null record yields the default ID and null ControlData. The label step below skips
            // such entries.
            var structure = new HydraulicStructure(record?.ID ?? default);
            structure.ControlData = record;
            _model.HYDSTR.Add(structure);
        }

        // Assign equation labels onto the freshly created structures (order must match)
        var equationLabels = bc.structurebc.PhysicEquations?.EquationLabels;
        if (equationLabels != null)
        {
            // Labels pair with structures by index, and any surplus on either side is ignored.
            // With 3 structures and 2 labels, only the first two structures are renamed.
            for (var i = 0; i < _model.HYDSTR.Count && i < equationLabels.Count; i++)
            {
                // An empty or null label leaves the existing name unchanged.
                if (!string.IsNullOrEmpty(equationLabels[i]) && _model.HYDSTR[i].ControlData != null)
                {
                    _model.HYDSTR[i].ControlData.Name = equationLabels[i];
                }
            }
        }

        id = 1;
        foreach (StructureBoundaryGroup group in bc.structurebc.Groups)
        {
            _repo.BcGroupStruct.Add(_structMapper.Load(_model, id++, group));
        }

        // Withdrawal / return groups
        id = 1;
        foreach (WRBoundaryGroup group in bc.wrbc.Groups)
        {
            _repo.BcGroupWR.Add(_wrMapper.Load(_model, id++, group));
        }

        // Jet / plume groups
        id = 1;
        foreach (JetPlumeBoundaryGroup group in bc.jpbc.Groups)
        {
            _repo.BcGroupJet.Add(_jetPlumeMapper.Load(_model, id++, group));
        }
    }

    /// <summary>
    /// Saves every BC group from the repository back into a <see cref="boundary_conditions"/> instance.
    /// </summary>
    public boundary_conditions Save()
    {
        // TwoDBoundaries is taken from the JSON stored by Load. Atmospheric and Wind are then
        // refreshed from the modules, so edits made since the load are kept.
        var bc = new boundary_conditions();
        bc.TwoDBoundaries = _model.JsonInputData.boundary_conditions.TwoDBoundaries;
        bc.TwoDBoundaries.Atmospheric = _model.AtmModule.ControlData;
        bc.TwoDBoundaries.Wind = _model.WindModule.ControlData;

        // Open water-level groups
        bc.openbc.NumberOfTimeSeries = _model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries;
        // Clearing keeps the output to exactly the groups held in the repository.
        bc.openbc.Groups.Clear();
        // A null repository list is treated as empty, so the output has zero open groups.
        foreach (OpenBcGroup group in _repo.BcGroupLevel ?? Enumerable.Empty<OpenBcGroup>())
        {
            bc.openbc.Groups.Add(_openMapper.Save(group));
        }
        // Harmonic data is written into the output once all open groups are in place.
        _harmonicService.GetHarmonic(bc.openbc);

        // Point source groups
        bc.psbc.NumberOfTimeSeries = _model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries;
        bc.psbc.Groups.Clear();
        foreach (PointSourceBcGroup group in _repo.BcGroupPointSource ?? Enumerable.Empty<PointSourceBcGroup>())
        {
            bc.psbc.Groups.Add(_pointSourceMapper.Save(group));
        }

        // Hydraulic structures
        var sourceStructure = _model.JsonInputData.boundary_conditions.structurebc;

        // A missing section in the stored JSON becomes a new empty instance instead of null.
        bc.structurebc.RatingTables = sourceStructure.RatingTables?.Clone() ?? new RatingTablesInfo();
        bc.structurebc.PhysicEquations = sourceStructure.PhysicEquations?.Clone() ?? new PhysicEquationsInfo();
        bc.structurebc.NumberOfTimeSeries = sourceStructure.NumberOfTimeSeries;
        bc.structurebc.NumberOfRules = sourceStructure.NumberOfRules;

        bc.structurebc.RatingLookupTable.Clear();
        // The lookup table is rebuilt in HYDSTR order, which mirrors how Load built that list. A
        // structure with null ControlData adds a null entry.
        for (int i = 0; i < _model.HYDSTR.Count; i++)
        {
            var record = _model.HYDSTR[i].ControlData;
            bc.structurebc.RatingLookupTable.Add(record);
        }

        bc.structurebc.Groups.Clear();
        // Structure groups are saved after the lookup table, in repository order.
        foreach (StructureBcGroup group in _repo.BcGroupStruct ?? Enumerable.Empty<StructureBcGroup>())
        {
            bc.structurebc.Groups.Add(_structMapper.Save(group));
        }

        // Withdrawal / return groups
        bc.wrbc.NumberOfTimeSeries = _model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries;
        bc.wrbc.Groups.Clear();
        foreach (WithdrawalReturnBcGroup group in _repo.BcGroupWR ?? Enumerable.Empty<WithdrawalReturnBcGroup>())
        {
            bc.wrbc.Groups.Add(_wrMapper.Save(group));
        }

        // Jet / plume groups
        bc.jpbc.Groups.Clear();
        // Jet/plume groups follow the same null-as-empty pattern as the other kinds.
        foreach (JetPlumeBcGroup group in _repo.BcGroupJet ?? Enumerable.Empty<JetPlumeBcGroup>())
        {
            bc.jpbc.Groups.Add(_jetPlumeMapper.Save(group));
        }

        // The returned object is new, but some sections may come straight from the model's stored
        // data.
        return bc;
    }

}
