using System;
using System.Collections.Generic;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

/// <summary>
/// A group of boundary cells of any kind, as the boundary writers and validators see it.
/// </summary>
public interface IBaseBoundaryGroup : IComparable<IBaseBoundaryGroup>
{
    string ID { get; set; }
    string Name { get; set; }
    int FlowMultiplier { get; set; }
    int CellCount { get; }
    TimeConstantConcentrations ConstantConcentration { get; set; }
    Dictionary<SeriesKey, int> SeriesIndices { get; set; }
    bool Validate(bool listErrors);
}
