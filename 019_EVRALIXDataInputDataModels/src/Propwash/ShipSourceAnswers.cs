/*
 * Turns JSON answers from two ship-tracking sites into ShipInfoData reports. ReadVesselFinder maps
 * the fields of one object directly. ReadVesselTracker narrows a query's results to the entries
 * for one MMSI, picks one entry by matching known reports on IMO, then name, then dimensions, else
 * the latest entry with a real name, and fills that entry's gaps from entries judged to be the
 * same hull. Every value goes through Set or SetDimensions, which pass numbers as double and
 * anything else as text to the particular's TrySet. Both readers return null when no particular
 * ends up with a value.
 */
namespace EVRALIX.Data.InputDataModels.Propwash;

using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

/// <summary>Reads ship particulars from the answers of ship-tracking sites, field by field. The field names are what each site calls them.</summary>
public static class ShipSourceAnswers
{
    /// <summary>Reads a ship given as `{ name, imo, type, y, country, al, aw, gt, dw }`; `al` is the length and `aw` the width.</summary>
    public static ShipInfoData? ReadVesselFinder( JObject obj )
    {
        var type = "type";

        // An object without a type key is not read at all, even if it carries other fields.
        if ( !obj.ContainsKey( type ) )
        {
            return null;
        }

        var data = new ShipInfoData();

        Set( data, ShipParticulars.Name, obj[ "name" ] );
        Set( data, ShipParticulars.Type, obj[ type ] );
        Set( data, ShipParticulars.Imo, obj[ "imo" ] );
        Set( data, ShipParticulars.YearBuilt, obj[ "y" ] );
        Set( data, ShipParticulars.Country, obj[ "country" ] );
        SetDimensions( data, obj[ "al" ], obj[ "aw" ] );
        Set( data, ShipParticulars.GrossTonnage, obj[ "gt" ] );
        Set( data, ShipParticulars.Deadweight, obj[ "dw" ] );
        // Null rather than an empty report, so callers can tell "nothing usable" from "something
        // found".
        return ShipParticulars.All.Any( p => p.HasValue( data ) ) ? data : null;
    }

    /// <summary>Picks the ship among the AIS entries for an MMSI, matching the known reports by IMO, name or dimensions, and fills its gaps from entries of the same hull.</summary>
    public static ShipInfoData? ReadVesselTracker( JArray results, long mmsi, out string? note, params ShipInfoData[] known )
    {
        note = null;
        // Ordered by entity id, highest first, so ships[0] is what the notes call "the latest".
        var ships = Ships( results, mmsi );

        if ( ships.Count == 0 )
        {
            return null;
        }

        var named = ships.Where( o => !IsFillerName( NameOf( o ) ) ).ToList();
        // First match wins: known reports are tried in the order given, and a report's IMO must
        // equal the normalised seven-digit IMO of an entry with a real name.
        var chosen = ( from info in known.OfType<ShipInfoData>()
                       where ShipParticulars.Imo!.ValueOf( info ) is string
                       let imo = (string) ShipParticulars.Imo.ValueOf( info )!
                       select named.FirstOrDefault( o => ImoOf( o ) == imo ) is { } hit ? ( imo, hit ) : default ).FirstOrDefault( x => x.hit != null );
        // Names are compared by NameKey, so "Sea-Star" matches "SEA STAR"; this is tried only when
        // no IMO matched.
        var byName = chosen.hit == null ? ( from info in known.OfType<ShipInfoData>()
                                            where ShipParticulars.Name.HasValue( info )
                                            let key = NameKey( info.name! )
                                            select named.FirstOrDefault( o => NameKey( NameOf( o ) ) == key ) is { } hit ? ( name: info.name!.Trim(), hit ) : default ).FirstOrDefault( x => x.hit != null ) : default;

        // Dimension matching may pick an entry with a placeholder name, though named entries are
        // preferred; a known report takes part only with both length and beam.
        var byLength = chosen.hit == null && byName.hit == null ? known.OfType<ShipInfoData>().Where( k => ShipParticulars.Length.HasValue( k ) && ShipParticulars.Beam.HasValue( k ) )
                                                                     .Select( k => new
                                                                                   {
                                                                                       k,
                                                                                       o = ships.Where( o => SameDimensions( Read( o ), k ) )
                                                                                                .OrderBy( o => named.Contains( o ) ? 0 : 1 )
                                                                                                .FirstOrDefault()
                                                                                   } )
                                                                     .FirstOrDefault( x => x.o != null ) : null;

        var chosenShip  = chosen.hit ?? byName.hit ?? byLength?.o ?? named.FirstOrDefault();
        // The group is the chosen entry plus every named entry that SameHull ties to it; only
        // these supply gap values later.
        var group       = chosenShip == null ? new List<JObject>() : ships.Where( o => o == chosenShip || named.Contains( o ) && SameHull( chosenShip, o ) ).ToList();
        var byImo       = false;

        // When the choice rests only on a name or on being the latest and it has no IMO, an entry
        // of the same hull whose IMO TrySet accepts takes its place.
        if ( chosenShip != null && chosen.hit == null && byLength == null && !ShipParticulars.Imo!.HasValue( Read( chosenShip ) ) )
        {
            var carrier = group.FirstOrDefault( o => ShipParticulars.Imo!.HasValue( Read( o ) ) );

            if ( carrier != null )
            {
                chosenShip = carrier;
                byImo      = true;
            }
        }

        var rest = group.Where( o => o != chosenShip ).ToList();

        // A note is written only when the MMSI is shared; with a single entry there is nothing to
        // explain.
        if ( ships.Count > 1 )
        {
            string Names( IEnumerable<JObject> list ) => string.Join( ", ", list.Select( NameOf ) );
            var parts = new List<string>
                        {
                            $"vesseltracker: {ships.Count} ships share MMSI {mmsi} ({Names( ships )})",
                        };

            if ( chosenShip == null )
            {
                parts.Add( "all have placeholder names; the latest, " + NameOf( ships[ 0 ] ) + ", used" );
            }
            else
            {
                // The reasons are checked in the order the choice was made, so an IMO swap is
                // reported ahead of the name match it replaced.
                var reason = chosen.hit != null ? "matching IMO " + chosen.imo : byImo ? "its IMO passes the check digit" : byName.hit != null ? "matching name " + byName.name : byLength != null ? $"matching {byLength.k.length:0.#} × {byLength.k.beam:0.#} m" : chosenShip == ships[ 0 ] ? "the latest" : "the latest with a real name";
                parts.Add( NameOf( chosenShip ) + " used (" + reason + ")" );

                if ( rest.Count > 0 )
                {
                    parts.Add( "gaps filled from " + string.Join( ", ", rest.Select( NameOf ) ) + " (same call sign or IMO)" );
                }

                // An unnamed entry chosen by dimensions is not listed as skipped, since it is the
                // chosen one.
                var skipped = ships.Where( o => o != chosenShip && !named.Contains( o ) ).ToList();

                if ( skipped.Count > 0 )
                {
                    parts.Add( string.Join( ", ", skipped.Select( NameOf ) ) + " skipped (placeholder name)" );
                }
            }

            note = string.Join( "; ", parts );
        }

        // No named entry and no dimension match: fall back to the latest entry, dropping its name
        // only if IsNoName, so a short name like "AB" survives.
        if ( chosenShip == null )
        {
            var latest = Read( ships[ 0 ] );

            if ( IsNoName( NameOf( ships[ 0 ] ) ) )
            {
                ShipParticulars.Name.Clear( latest );
            }

            return ShipParticulars.All.Any( p => p.HasValue( latest ) ) ? latest : null;
        }

        var data = Read( chosenShip );

        foreach ( var obj in rest )
        {
            var other = Read( obj );

            // Length and beam are left out here and handled as a pair below, so one report never
            // mixes one entry's length with another's beam.
            foreach ( var particular in ShipParticulars.All.Where( p => p != ShipParticulars.Length && p != ShipParticulars.Beam ) )
            {
                if ( particular.CanFill( data, other ) )
                {
                    particular.Copy( other, data );
                }
            }

            // Dimensions are taken only when the report has neither, so once any entry supplied
            // one, later entries add none.
            if ( !ShipParticulars.Length.HasValue( data ) && !ShipParticulars.Beam.HasValue( data ) )
            {
                if ( ShipParticulars.Length.HasValue( other ) )
                {
                    ShipParticulars.Length.Copy( other, data );
                }

                if ( ShipParticulars.Beam.HasValue( other ) )
                {
                    ShipParticulars.Beam.Copy( other, data );
                }
            }
        }

        return ShipParticulars.All.Any( p => p.HasValue( data ) ) ? data : null;
    }

    /// <summary>The ship entries among a query's results for the MMSI, highest entity id first.</summary>
    public static List<JObject> Ships( JArray results, long mmsi )
    {
        return results.OfType<JObject>().Where( o => (string?) o[ "type" ] == "ship" && o[ "mmsi" ]?.Type == JTokenType.Integer && (long) o[ "mmsi" ]! == mmsi )
                      .OrderByDescending( o => o[ "entityId" ]?.Type == JTokenType.Integer ? (long) o[ "entityId" ]! : 0 ).ToList();
    }

    private static bool SameDimensions( ShipInfoData a, ShipInfoData b )
    {
        // Only the first argument's dimensions are checked; callers pass a second report already
        // filtered to have both.
        return ShipParticulars.Length.HasValue( a )
            && ShipParticulars.Beam.HasValue( a )
            && Agree( a.length!.Value, b.length!.Value )
            && Agree( a.beam!.Value, b.beam!.Value );
    }

    private static bool Agree( float a, float b )
    {
        // Within 5 % of the larger value: 30 and 31.5 agree, since 1.5 ≤ 0.05 × 31.5 = 1.575.
        return Math.Abs( a - b ) <= 0.05 * Math.Max( a, b );
    }

    private static string NameKey( string name )
    {
        // Keeps letters and digits only, upper-cased: "Mary-Ann 2" becomes "MARYANN2".
        return new string( name.Where( char.IsLetterOrDigit ).ToArray() ).ToUpperInvariant();
    }

    /// <summary>Reads the particulars of one AIS entry: name, ship type, IMO, call sign, country, length and width.</summary>
    private static ShipInfoData Read( JObject obj )
    {
        var data = new ShipInfoData();
        ShipParticulars.Name.TrySet( data, NameOf( obj ) );
        Set( data, ShipParticulars.Type, obj[ "shipType" ] );
        Set( data, ShipParticulars.Imo, obj[ "imo" ] );
        Set( data, ShipParticulars.CallSign, obj[ "callsign" ] );
        Set( data, ShipParticulars.Country, obj[ "countryName" ] );
        // This site calls the dimensions len and width, unlike al and aw in ReadVesselFinder.
        SetDimensions( data, obj[ "len" ], obj[ "width" ] );
        return data;
    }

    private static string NameOf( JObject o )
    {
        // Collapses runs of whitespace to single spaces and trims; a missing name becomes an empty
        // string.
        return string.Join( " ", ( (string?) o[ "name" ] ?? "" ).Split( ( char[]? ) null, StringSplitOptions.RemoveEmptyEntries ) );
    }

    /// <summary>Whether a name is a placeholder rather than something that identifies a ship: shorter than three characters, one character repeated, a number, or one of the words AIS uses for an unknown name.</summary>
    internal static bool IsFillerName( string name )
    {
        var alnum       = new string( name.Where( char.IsLetterOrDigit ).ToArray() ).ToUpperInvariant();
        // Examples: "A1" (two characters), "XXXX" (one character repeated) and "1O2" (read as 102,
        // all digits) are all placeholders.
        var placeholder = alnum.Length < 3 || alnum.Distinct().Count() == 1 || alnum.Replace( 'O', '0' ).All( char.IsDigit ) || alnum is "UNKNOWN" or "NONAME";
        return placeholder;
    }

    /// <summary>Narrower than <see cref="IsFillerName"/>: short names count, and a numeric name counts as no name only when it is not accepted as a number name.</summary>
    internal static bool IsNoName( string name )
    {
        var alnum       = new string( name.Where( char.IsLetterOrDigit ).ToArray() ).ToUpperInvariant();
        // Unlike IsFillerName, only an empty name counts by length, so a two-letter name stays a
        // name.
        var placeholder = alnum.Length == 0 || alnum.Distinct().Count() == 1 || alnum is "UNKNOWN" or "NONAME";

        if ( !placeholder )
        {
            // A name that is all digits, with O read as zero, is kept only when
            // ShipParticulars.IsNumberName accepts it.
            placeholder = alnum.Replace( 'O', '0' ).All( char.IsDigit ) && !ShipParticulars.IsNumberName( name );
        }

        return placeholder;
    }

    private static string? ImoOf( JObject o )
    {
        var digits = ShipParticulars.NormalizeImo( ( o[ "imo" ] )?.ToString() ?? "" );
        // Anything but exactly seven ASCII digits after normalising, or all zeros, yields null, so
        // such entries never match by IMO.
        return digits.Length == 7 && digits.All(c => c is >= '0' and <= '9') && digits != "0000000" ? digits : null;
    }

    /// <summary>Whether two entries are the same ship: the same call sign containing a letter, or IMOs that are equal or differ only by two neighbouring digits swapped.</summary>
    private static bool SameHull( JObject a, JObject b )
    {
        var callSignA = ( (string?) a[ "callsign" ] )?.Trim() ?? "";
        var callSignB = ( (string?) b[ "callsign" ] )?.Trim() ?? "";
        // A call sign needs an ASCII letter to count, so empty or all-digit call signs never tie
        // two entries; the comparison ignores case and surrounding spaces.
        var sameCs    = callSignA.Any(c => c is >= 'a' and <= 'z' or >= 'A' and <= 'Z') && string.Equals( callSignA, callSignB, StringComparison.OrdinalIgnoreCase );

        if ( sameCs )
        {
            return true;
        }

        var ia = ImoOf( a );
        var ib = ImoOf( b );

        if ( ia == null || ib == null )
        {
            return false;
        }

        var diff = Enumerable.Range( 0, 7 ).Where( i => ia[ i ] != ib[ i ] ).ToList();
        // Equal IMOs match, and so do two differing only by one adjacent pair swapped: 9123456 and
        // 9124356 differ at positions 3 and 4 with the digits exchanged.
        return diff.Count == 0 || diff.Count == 2 && diff[ 1 ] == diff[ 0 ] + 1 && ia[ diff[ 0 ] ] == ib[ diff[ 1 ] ] && ia[ diff[ 1 ] ] == ib[ diff[ 0 ] ];
    }

    private static void SetDimensions( ShipInfoData data, JToken? lengthToken, JToken? beamToken )
    {
        var length = Number( lengthToken );
        var beam   = Number( beamToken );

        // A missing or unparseable dimension is simply not set, so the other one can still be
        // recorded.
        if ( length.HasValue )
        {
            ShipParticulars.Length.TrySet( data, length.Value );
        }

        if ( beam.HasValue )
        {
            ShipParticulars.Beam.TrySet( data, beam.Value );
        }
    }

    private static double? Number( JToken? token )
    {
        switch ( token?.Type )
        {
            case JTokenType.Integer:
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.String:
                // Strings are parsed with the invariant culture and without thousands separators,
                // so "12.5" gives 12.5 and "12,5" gives null.
                return double.TryParse( (string) token!, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n ) ? n : null;
            default:
                return null;
        }
    }

    private static void Set( ShipInfoData data, ShipParticular particular, JToken? token )
    {
        if ( token == null )
        {
            return;
        }

        // Numbers go to TrySet as double; every other token type is passed as its text.
        if ( token.Type == JTokenType.Integer || token.Type == JTokenType.Float )
        {
            particular.TrySet( data, token.Value<double>() );
        }
        else
        {
            particular.TrySet( data, token.ToString() );
        }
    }
}
