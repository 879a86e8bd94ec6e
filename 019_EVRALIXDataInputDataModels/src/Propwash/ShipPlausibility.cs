namespace EVRALIX.Data.InputDataModels.Propwash;

using System.Collections.Generic;
using System.Linq;

/// <summary>Checks that a merged report's values are even possible for a ship, so one that is clearly wrong can be dropped before it does something worse.</summary>
public static class ShipPlausibility
{
    /// <summary>The largest length-to-beam ratio accepted for a tug.</summary>
    public const double MaxTugSlenderness = 6;

    /// <summary>Problems that make the report contradict itself, whether the vessel is known or from user answers.</summary>
    public static IReadOnlyList<ShipImplausibility> Problems( ShipInfoData ship, string? typeHint = null )
    {
        var problems = new List<ShipImplausibility>();
        var length   = ShipParticulars.Length;
        var beam     = ShipParticulars.Beam;

        if ( !length.HasValue( ship ) || !beam.HasValue( ship ) )
        {
            return problems;
        }

        double l       = ship.length!.Value;
        double b       = ship.beam!.Value;
        // The ship's own type is preferred over the hint; a blank type never counts as a tug.
        var    towType = IsTug( ShipParticulars.Type.HasValue( ship ) ? ship.type : typeHint, ship.length );

        // Length must exceed beam; a tug far longer than it is wide was likely reported with its tow.
        if ( b >= l )
        {
            // Both are marked doubtful because either one may be the wrong value.
            problems.Add( new ShipImplausibility( [length, beam],
                                                  Format( "length {0} m is not above beam {1} m", l, b ) ) );
        }
        else if ( towType && ( l / b ) > MaxTugSlenderness )
        {
            // Example: 40 m long and 6 m wide gives 6.7, over 6, so it is flagged; 30 × 6 m gives
            // 5 and passes.
            problems.Add( new ShipImplausibility( [length, beam],
                                                  Format( "length ÷ beam {0:0.#} is over {1} for a tug (length with its tow?)", l / b, MaxTugSlenderness ) ) );
        }

        return problems;
    }

    /// <summary>
    /// Invariant culture keeps a point as the decimal separator in every locale.
    /// </summary>
    private static string Format( string format, params object[] args )
    {
        return string.Format( System.Globalization.CultureInfo.InvariantCulture, format, args );
    }

    /// <summary>Dimensions that look doubtful against the gross tonnage, though not impossible.</summary>
    public static IReadOnlyList<string> Warnings( ShipInfoData ship )
    {
        var warnings = new List<string>();
        var length   = ShipParticulars.Length;
        var beam     = ShipParticulars.Beam;
        var tonnage  = ShipParticulars.GrossTonnage;

        // Example: 100 × 20 m gives 2000 m², so a gross tonnage under 200 warns.
        if ( length.HasValue( ship ) && beam.HasValue( ship ) && tonnage.HasValue( ship )
                 && ( ship.gross_tonnage!.Value / ( (double) ship.length!.Value * ship.beam!.Value ) ) < 0.1 )
        {
            warnings.Add( Format( "Length and beam: {0} × {1} m is large for gross tonnage {2}; check them (decimetres?) or the tonnage",
                                  ship.length, ship.beam, ship.gross_tonnage ) );
        }

        return warnings;
    }

    /// <summary>Cleans one report as it comes in: every contradiction is dropped as a whole group and noted.</summary>
    public static ShipInfoData Clean( string source, ShipInfoData data, string? typeHint, ICollection<string>? notes )
    {
        // Clearing is done on the result of CopyOf; data is not written here.
        var copy = ShipParticulars.CopyOf( data );

        foreach ( var problem in Problems( copy, typeHint ) )
        {
            // Problems are found before any clearing, so skip one whose particulars an earlier
            // problem already cleared.
            var used = problem.Doubtful.Where( p => p.HasValue( copy ) ).ToList();

            if ( used.Count == 0 )
            {
                continue;
            }

            foreach ( var particular in used )
            {
                particular.Clear( copy );
            }

            notes?.Add( $"{source}: {Labels( used )} not used, {problem.Reason}" );
        }

        return copy;
    }

    /// <summary>Resolves contradictions between what different sources reported, keeping the partner reported on a higher-priority source and clearing what the lower one brought. Returns the cleared particulars so they can be requested from the user.</summary>
    public static IReadOnlyList<ShipParticular> DropInconsistent( ShipInfoData ship, IDictionary<ShipParticular, string> filledBy, IReadOnlyList<string> priority, ICollection<string>? notes = null )
    {
        var cleared = new List<ShipParticular>();

        // Each round clears at least one particular, so the rounds never exceed the number of
        // particulars.
        for ( var dropped = 0; dropped < ShipParticulars.All.Count; dropped++ )
        {
            ShipImplausibility? clash  = null;
            var                 filled = new List<ShipParticular>();

            // Takes the first problem that involves a particular with a recorded source; a problem
            // whose values have no recorded source is never resolved here.
            foreach ( var problem in Problems( ship ) )
            {
                filled = problem.Doubtful.Where( filledBy.ContainsKey ).ToList();

                if ( filled.Count > 0 )
                {
                    clash = problem;
                    break;
                }
            }

            if ( clash == null )
            {
                return cleared;
            }

            // Rank is the source's index in priority, 0 being most trusted; a source not listed
            // ranks int.MaxValue and is cleared first. Example: length from Tugboat Information
            // (0) and beam from vesseltracker (2) clash, so only the beam is cleared.
            int Rank( ShipParticular p ) => priority.Select( ( s, i ) => new
                                                                         {
                                                                             s, i
                                                                         } )
                                                    .LastOrDefault( x => x.s == filledBy[ p ] ) is { } rankedSource ? rankedSource.i : int.MaxValue;
            var worst     = filled.Max( Rank );
            // Every particular tied at the worst rank is cleared together; the note names the
            // first one's source.
            var questions = filled.Where( p => Rank( p ) == worst ).ToList();
            var source    = filledBy[ questions[ 0 ] ];

            foreach ( var particular in questions )
            {
                particular.Clear( ship );
                filledBy.Remove( particular );
                cleared.Add( particular );
            }

            notes?.Add( $"{source}: {Labels( questions )} not used, {clash.Reason}" );
        }

        return cleared;
    }

    internal static bool IsTug( string? type, float? length )
    {
        return !string.IsNullOrWhiteSpace( type ) && VesselGroupResolver.Resolve( type, length ).Group == PropwashVesselGroup.Tugboat;
    }

    private static string Labels( IEnumerable<ShipParticular> particulars )
    {
        return string.Join( " and ", particulars.Select( p => p.Label.ToLowerInvariant() ) );
    }
}
