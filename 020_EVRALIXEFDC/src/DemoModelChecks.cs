/*
 * Works out whether the loaded model is one of a fixed catalogue of reference models and, from
 * that answer, picks a restriction level and a notice text. Each public entry point first calls
 * Demo_ComputeModelMetrics. That call reduces the grid to a total cell area, X and Y figures built
 * from the cell centres, and a count of active constituents. Those numbers go to the two catalogue
 * checks, which compare the cell count, the metrics within a tolerance of 1.0, and the module
 * on/off flags against hard-coded fingerprints. The only shared state is the Model reference given
 * to the constructor, and nothing is cached, so every call re-reads the grid and module flags as
 * they are at that moment.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using Sentry;

using System;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds no state beyond the model reference, so both public methods can be called in any order
    /// and any number of times; each recomputes the metrics.
    /// </summary>
    public class DemoModelChecks
    {
        /// <summary>
        /// Read by every method here and never reassigned after construction, so results follow
        /// whatever the model currently contains, not its state when this object was built.
        /// </summary>
        private Model _model;
        /// <summary>
        /// Stores the reference as given, with no null check; a null model surfaces later as a
        /// NullReferenceException from the first member access outside the metrics method's try
        /// block.
        /// </summary>
        public DemoModelChecks(Model model)
        {
            _model = model;
        }

        /// <summary>
        /// Valid model to use for EvraLix website model examples and/or web GUI 3.0 (EEMSWEB)
        /// using this optional GUI setup file
        /// </summary>
        /// <param name="AREA">Total area of the active cells</param>
        /// <param name="Xc">Average x-coord of the active cells</param>
        /// <param name="Yc">Average y-coord of the active cells</param>
        /// <param name="nTran">Number of active constituents - Does not include SAL/Dye</param>
        /// <returns>TRUE when a match is found for the parameters passed in</returns>
        private bool Is_EVRALIXModel_Example(double AREA, double Xc, double Yc, int nTran)
        {
            // Stays false unless a branch of the else-if chain matches; each branch only ever sets
            // it to true, so which branch matched is not recorded.
            bool rVal = false;
            // Without a grid there is no cell count to compare, so the model counts as no
            // catalogue match before any branch dereferences Grid.
            if (_model.Grid == null) { return rVal; }

            // Every branch follows one pattern: LC + 1 must equal an exact count, AREA, Xc and Yc
            // must each lie strictly within 1.0 of a reference value, and then the module flags
            // must match. For this first branch an AREA of 512.0 passes because abs(512.0 - 511.7)
            // = 0.3 < 1.0, while 512.8 fails at 1.1; nTran < 3 admits zero, one or two active
            // constituents.
            if (_model.Grid.LC + 1 == 694 && Math.Abs(AREA - 511.7) < 1.0 && Math.Abs(Xc - 43.1) < 1.0 && Math.Abs(Yc - 2.4) < 1.0 && nTran < 3
                && _model.IsTemperatureOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 511
                && (Math.Abs(AREA - 2.2803901185e+7) < 1.0                                                    //EE2018DB
                 || Math.Abs(AREA - 2.280276850e+07) < 1.0 || Math.Abs(AREA - 2.28039620e+07) < 1.0             //OLD version of EE2018DB
                 || Math.Abs(AREA - 2.28039673e+07) < 1.00 || Math.Abs(AREA - 2.280390001e+07) < 1.0)          //Altered version of 5b.cdf to define 12 sedcells and change SUNORLAT
                && Math.Abs(Xc - 706994.20) < 1.0 && Math.Abs(Yc - 4.32196920E+6) < 1.0)
            {
                // Reached when the cell count and centre coordinates fit and AREA is within 1.0 of
                // any of the five listed areas; this branch tests neither nTran nor any module
                // flag, so any module combination is accepted once the geometry fits.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 2122 && Math.Abs(AREA - 1.7813396765E+9) < 1.0 && Math.Abs(Xc - 5153.926E+2) < 1.0 && Math.Abs(Yc - 2.9781357E+6) < 1.0 && nTran < 3 && _model.TempModule.ControlData.IsActive) // 5e.cdf
            { //SELWQ ex (provided as part of website help doc), 109,130,300,301,368
                // Temperature is tested here through TempModule.ControlData.IsActive rather than
                // the IsTemperatureOn property used in other branches; salinity, sediment and the
                // remaining modules are left unconstrained.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 2122 && Math.Abs(AREA - 1.7814915300E+9) < 1.0 && Math.Abs(Xc - 5153.926E+2) < 1.0 && Math.Abs(Yc - 2.97813643E+6) < 1.0 && nTran < 3 && _model.TempModule.ControlData.IsActive) // 5e.cdf
            { //SELWQ ex (provided as part of website help doc), 109,130,300,301,368
                // Same cell count, Xc and temperature test as the branch above; only the reference
                // AREA and Yc differ, so two slightly different geometries of one grid size both
                // match.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 5061 && Math.Abs(AREA - 5.083702E+6) < 1.0 && Math.Abs(Xc - 585315.30) < 1.0 && Math.Abs(Yc - 2.32792330E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn)
            {//2122cell-108
                // This branch and the next share all geometry and differ only in the ChemFate
                // flag, so the grid matches with chemical fate off or on, as long as temperature
                // and sediment are on and salinity and water quality are off; LPT is not tested.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 5061 && Math.Abs(AREA - 5.083702E+6) < 1.0 && Math.Abs(Xc - 585315.30) < 1.0 && Math.Abs(Yc - 2.32792330E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && _model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn)
            {//2122cell-125
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1697 && Math.Abs(AREA - 3.057749160E+7) < 1.0 && Math.Abs(Xc - 270676.50) < 1.0 && Math.Abs(Yc - 1.6739400E+6) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn) //2122cell101
            {
                // A branch that lists a flag pins it to one value, so toggling that module in an
                // otherwise identical model fails the branch; flags a branch leaves out, here LPT,
                // may have any value.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 2205 && Math.Abs(AREA - 5.834947050E+7) < 1.0 && Math.Abs(Xc - 272291.20) < 1.0 && Math.Abs(Yc - 1.6743758E+6) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn) //2122cell101 made flat
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 2205 && Math.Abs(AREA - 5.83498355E+7) < 1.0 && Math.Abs(Xc - 272291.27E+0) < 1.0 && Math.Abs(Yc - 1.674375850E+6) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn) //2122cell101 made flat
            {
                // The AREA references of this branch and the one above differ by about 365, far
                // beyond the 1.0 tolerance, so each needs its own branch even though Xc and Yc
                // agree within a tenth.
                rVal = true;
            }
            else if (_model.Grid.LC == 2206 && Math.Abs(AREA - 5.762318767E+7) < 1.0 && Math.Abs(Xc - 272311.63) < 1.0 && Math.Abs(Yc - 1.67433302E+6) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsWaterQualityOn) // 2122cell102
            {
                // No sediment flag is tested here, so this geometry matches with or without
                // sediment.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1184 && Math.Abs(AREA - 9.92417212E+7) < 1.0 && Math.Abs(Xc - 555227.90) < 1.0 && Math.Abs(Yc - 5.2710207E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn) //2122cell107
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 196 && Math.Abs(AREA - 5.30728701E+7) < 1.0 && Math.Abs(Xc - 319953.0) < 1.0 && Math.Abs(Yc - 3.9316011E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled
                && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // The sediment test accepts either SedZLJ or the cohesive SedOrg model, but only
                // while non-cohesive SedOrg is off; both cohesive options on together also pass.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 101 && Math.Abs(AREA - 1.5250E+6) < 1.0 && Math.Abs(Xc - 15.0) < 1.0 && Math.Abs(Yc - 24752.40) < 1.0 && _model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled
                && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 357 && Math.Abs(AREA - 3.560E+6) < 1.0 && Math.Abs(Xc - 373409.90) < 1.0 && Math.Abs(Yc - 3.09589130E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 708 && Math.Abs(AREA - 1.4140E+6) < 1.0 && Math.Abs(Xc - 15028.70) < 1.0 && Math.Abs(Yc - 6.99E+1) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 91 && Math.Abs(AREA - 6750.0) < 1.0 && Math.Abs(Xc - 222.50) < 1.0 && Math.Abs(Yc - 7.40) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1829 && (Math.Abs(AREA - 4.75723135E+7) < 1.0
                || Math.Abs(AREA - 4.7572344900E+07) < 1.0) && Math.Abs(Xc - 4.983679E+5) < 1.0 && Math.Abs(Yc - 3.4120808E+6) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // Two AREA references about 31 apart are accepted; the remaining values and flags
                // are shared.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 356 && Math.Abs(AREA - 3.550E+6) < 1.0 && Math.Abs(Xc - 373407.80) < 1.0 && Math.Abs(Yc - 3.09586170E+6) < 1.0 && !_model.IsSalinityOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn)
            {
                // A looser branch: only salinity, ChemFate and sediment are required to be off,
                // while temperature, water quality and LPT are not tested.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1184 && Math.Abs(AREA - 9.9242107710E+7) < 1.0 && Math.Abs(Xc - 5.5522790E+5) < 1.0 && Math.Abs(Yc - 5.27102095E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1184 && Math.Abs(AREA - 9.9242107710E+7) < 1.0 && Math.Abs(Xc - 5.5522790E+5) < 1.0 && Math.Abs(Yc - 5.27102095E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled   && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled &&  !_model.IsWaterQualityOn && _model.IsLPTOn)
            {
                // Same geometry and temperature requirement as the branch above, but with LPT on;
                // sediment is ruled out through its three sub-model flags instead of IsSedimentOn.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 5905 && Math.Abs(AREA - 147600) < 1.0 && Math.Abs(Xc - 1251.60) < 1.0 && Math.Abs(Yc - 1149.80) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 401 && Math.Abs(AREA - 1.90) < 1.0 && Math.Abs(Xc - 0.90) < 1.0 && Math.Abs(Yc - 0.4) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // The references here are below 2, so the 1.0 tolerance is wide relative to them:
                // any AREA strictly between 0.9 and 2.9 passes.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 957 && Math.Abs(AREA - 95600) < 1.0 && Math.Abs(Xc - 248.10) < 1.0 && Math.Abs(Yc - 136.8) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && _model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 3825 && Math.Abs(AREA - 95600) < 1.0 && Math.Abs(Xc - 248.30) < 1.0 && Math.Abs(Yc - 136.9) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && _model.IsLPTOn)
            {
                // This grid and the one above have nearly the same AREA and coordinate references,
                // at most 0.2 apart, so the exact cell count is what separates them.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 81 && Math.Abs(AREA - 248378.8) < 1.0 && Math.Abs(Xc - 84685.40) < 1.0 && Math.Abs(Yc - 0.0) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && _model.ChemFate.Enabled && _model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // With a reference of 0.0, Yc must lie strictly between -1.0 and 1.0.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 34 && Math.Abs(AREA - 7.9) < 1.0 && Math.Abs(Xc - 6.50) < 1.0 && Math.Abs(Yc - 0.29) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 303 && Math.Abs(AREA - 36.1) < 1.0 && Math.Abs(Xc - 17.70) < 1.0 && Math.Abs(Yc - 0.49) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && _model.ChemFate.Enabled && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 896 && Math.Abs(AREA - 17900000.0) < 1.0 && Math.Abs(Xc - 6282.0) < 1.0 && Math.Abs(Yc - 1492.0) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // Sediment is ruled out flag by flag, so all three sediment sub-models must be
                // off.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 5899 && Math.Abs(AREA - 3367996.40) < 1.0 && Math.Abs(Xc - 4.73934900E+5) < 1.0 && Math.Abs(Yc - 6.30128700E+6) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 4003 && Math.Abs(AREA - 509668269.640) < 1.0 && Math.Abs(Xc - 3.985994E+5) < 1.0 && Math.Abs(Yc - 2.93472739E+6) < 1.0 && _model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 3367 && Math.Abs(AREA - 4.10828016300E+7) < 1.0 && Math.Abs(Xc - 4.07202090E+5) < 1.0 && Math.Abs(Yc - 2.93873442E+6) < 1.0 && _model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 3373 && Math.Abs(AREA - 15867.45692747E+6) < 1.0 && Math.Abs(Xc - 523615.880) < 1.0 && Math.Abs(Yc - 2.77376227E+6) < 1.0 && _model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 6001 && Math.Abs(AREA - 600000) < 1.0 && Math.Abs(Xc - 1499.750) < 1.0 && Math.Abs(Yc - 99.980) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 9034 && Math.Abs(AREA - 2.4120068260595703E+08) < 1.0 && Math.Abs(Xc - 574443.80221197525) < 1.0 && Math.Abs(Yc - 2333028.8651454347) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // The references are written to full double precision, but the tolerance is still
                // 1.0, so the extra digits only shift the accepted window by fractions of a unit.
                rVal = true;
            }

            // False here means no branch matched; because every branch only assigns true,
            // reordering the branches cannot change the outcome.
            return rVal;
        }

        //-------------------------------------------------------------Test Cases-------------------------------------------------------------//

        /// <summary>
        /// Valid model to to be use for EVRALIX Test Cases
        /// using this optional GUI setup file
        /// </summary>
        /// <param name="AREA">Total area of the active cells</param>
        /// <param name="Xc">Average x-coord of the active cells</param>
        /// <param name="Yc">Average y-coord of the active cells</param>
        /// <returns>TRUE when a match is found for the parameters passed in</returns>
        private bool Is_EVRALIXModel_TestCase(double AREA, double Xc, double Yc)
        {
            // This list takes no constituent count, so the number of active constituents never
            // affects a test-case match; the branches otherwise use the same exact-count and
            // 1.0-tolerance pattern as the example list.
            bool rVal = false;
            // Same guard as the example check: no grid means no match.
            if (_model.Grid == null) { return rVal; }

            if (_model.Grid.LC + 1 == 2783 && Math.Abs(AREA - 6.02) < 1.0 && Math.Abs(Xc - 2.2) < 1.0 && Math.Abs(Yc - 1.2) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 101 && Math.Abs(AREA - 50000.0) < 1.0 && Math.Abs(Xc - 2475.2) < 1.0 && Math.Abs(Yc - 4.9) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 3007 && Math.Abs(AREA - 115602.30) < 1.0 && Math.Abs(Xc - 517877.70) < 1.0 && Math.Abs(Yc - 5.40892470E+6) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 4847 && Math.Abs(AREA - 115534.50) < 1.0 && Math.Abs(Xc - 517973.60) < 1.0 && Math.Abs(Yc - 5.40965010E+6) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 1981 && Math.Abs(AREA - 19.80) < 1.0 && Math.Abs(Xc - 16.40) < 1.0 && Math.Abs(Yc - 0.2) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 302 && Math.Abs(AREA - 35.20) < 1.0 && Math.Abs(Xc - 4.90) < 1.0 && Math.Abs(Yc - 0.3) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && _model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // This branch and the next have identical geometry and differ only in the
                // non-cohesive flag, so the grid is accepted with non-cohesive SedOrg alone or
                // with no sediment sub-model at all.
                rVal = true;
            }
             else if (_model.Grid.LC + 1 == 302 && Math.Abs(AREA - 35.20) < 1.0 && Math.Abs(Xc - 4.90) < 1.0 && Math.Abs(Yc - 0.3) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.SedimentModule.SedZLJ.Enabled && !_model.SedimentModule.SedOrg.Cohesives.Enabled && !_model.SedimentModule.SedOrg.NonCohesives.Enabled && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 303 && Math.Abs(AREA - 36.10) < 1.0 && Math.Abs(Xc - 4.90) < 1.0 && Math.Abs(Yc - 0.35) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && ((_model.SedimentModule.SedZLJ.Enabled || _model.SedimentModule.SedOrg.Cohesives.Enabled) && !_model.SedimentModule.SedOrg.NonCohesives.Enabled) && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // The sediment condition mirrors the cohesive-only test in the example list:
                // SedZLJ or cohesive SedOrg on, non-cohesive off.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 2751 && Math.Abs(AREA - 70.30) < 1.0 && Math.Abs(Xc - 8.70) < 1.0 && Math.Abs(Yc - 1.9) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 40 && Math.Abs(AREA - 1858428.020) < 1.0 && Math.Abs(Xc - 14.6) < 1.0 && Math.Abs(Yc - 191155.09) < 1.0 && _model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 40 && Math.Abs(AREA - 1858428.020) < 1.0 && Math.Abs(Xc - 14.6) < 1.0 && Math.Abs(Yc - 191155.09) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // These two branches share geometry and accept the grid with salinity and
                // temperature both on or both off; one on and the other off matches neither.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 145 && Math.Abs(AREA - 1.4400E+8) < 1.0 && Math.Abs(Xc - 5958.620) < 1.0 && Math.Abs(Yc - 5958.620) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && _model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 4 && Math.Abs(AREA - 21414.11) < 1.0 && Math.Abs(Xc - 158.85) < 1.0 && Math.Abs(Yc - 52.95) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                // Three branches use LC + 1 == 4 and are told apart only by geometry and flags,
                // for example Xc near 158.85 here against 90.80 in the next branch.
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 4 && Math.Abs(AREA - 21413.81) < 1.0 && Math.Abs(Xc - 90.80) < 1.0 && Math.Abs(Yc - 159.07) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 10201 && Math.Abs(AREA - 25.50) < 1.0 && Math.Abs(Xc - 12.75) < 1.0 && Math.Abs(Yc - 0.5) < 1.0 && !_model.IsSalinityOn && !_model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && !_model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 4 && Math.Abs(AREA - 30000.0) < 1.0 && Math.Abs(Xc - 112.50) < 1.0 && Math.Abs(Yc - 37.5) < 1.0 && _model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            else if (_model.Grid.LC + 1 == 977 && Math.Abs(AREA - 3.1720E+6) < 1.0 && Math.Abs(Xc - 397341.41) < 1.0 && Math.Abs(Yc - 5.02295879E+6) < 1.0 && !_model.IsSalinityOn && _model.IsTemperatureOn && !_model.ChemFate.Enabled && !_model.IsSedimentOn && _model.IsWaterQualityOn && !_model.IsLPTOn)
            {
                rVal = true;
            }
            return rVal;
        }

        /// <summary>
        /// Fills the four metrics used by both catalogue checks. All outs are set to zero before
        /// the try, so they are definitely assigned even if the scan throws; any exception is
        /// reported and swallowed, leaving whatever partial values were reached.
        /// </summary>
        private void Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran)
        {
            // Counts only non-null cells, and that count decides below whether the coordinate sums
            // are divided.
            int total = 0;
            AREA = 0; Xc = 0; Yc = 0; nTran = 0;
            try
            {
                // Scans indices 0 through LC - 1 of Cells; a null Grid throws here and lands in
                // the catch with every metric still zero.
                for (int l = 0; l < _model.Grid.LC; l++)
                {
                    Cell cell = _model.Grid.Cells[l];
                    // Null slots are skipped, so they add no area and no coordinates and are not
                    // counted.
                    if (cell == null) { continue; }
                    total++;
                    // Each cell contributes DX * DY, so a 10 by 20 cell adds 200 to AREA.
                    AREA = AREA + cell.DX * cell.DY;
                    // Centre coordinates are summed here and only turned into a per-cell figure
                    // after the loop.
                    Xc = Xc + cell.Xc;
                    Yc = Yc + cell.Yc;
                }

                // With zero or one counted cell no division happens, and Xc and Yc keep the raw
                // sums.
                if (total > 1) { Xc = Xc / (total + 1); Yc = Yc / (total + 1); }

                // Polls constituent slots 1 through 8, and each active control adds one, so nTran
                // ranges from 0 to 8.
                for (int i = 1; i < 9; i++)
                {
                    // The control is bound dynamically, so IsActive is resolved at run time; a
                    // returned object without that member raises a binder exception, which the
                    // catch absorbs, leaving nTran at the count reached so far.
                    dynamic WQ = _model.GetConstituentControl(i);
                    if (WQ != null && WQ.IsActive)
                    {
                        nTran += 1;
                    }
                }


            }
            catch (Exception e)
            {
                // Errors go to Sentry only; the method returns nothing else, so callers cannot
                // tell a failed scan from an empty one, since zeros or partial values come back
                // either way.
                SentrySdk.CaptureException(e);
            }
        }

        /// <summary>
        /// Returns true when the current model matches either catalogue, and overwrites info with a
        /// one-line summary of the metrics whatever the outcome; the incoming value of info is
        /// ignored.
        /// </summary>
        public bool isEvralixWebsiteModel(ref string info)
        {
            this.Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran);
            // LC is printed as stored, while the checks compare LC + 1; interpolation formats the
            // numbers with the current culture.
            info = $"Cells={_model.Grid.LC}; AREA={AREA}; (Xc,Yc)=({Xc},{Yc}); nTran={nTran}";

            // The example list is tried first and the test-case list only when it fails, through
            // short-circuit ||; both receive the same metrics.
            if (Is_EVRALIXModel_Example(AREA, Xc, Yc, nTran) || Is_EVRALIXModel_TestCase(AREA, Xc, Yc))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Classifies the model into a restriction level and builds the matching notice: 2 for a
        /// catalogue match, 1 for a small model within the module limits, 3 otherwise. msg is
        /// assigned on every path, and showMsg only controls whether it is also shown in a dialog.
        /// </summary>
        public int DemoVersion(out string msg, bool showMsg)
        {
            // Starts false so the example check always runs; the test-case check runs only when
            // the example check returns false, the same order the boolean entry point uses.
            bool dsivalid = false;
            // Never returned as 0: every path below replaces it with 1, 2 or 3.
            int demoType = 0;

            this.Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran);

            if (!dsivalid) { dsivalid = Is_EVRALIXModel_Example(AREA, Xc, Yc, nTran); }
            if (!dsivalid) { dsivalid = Is_EVRALIXModel_TestCase(AREA, Xc, Yc); }
            if (dsivalid)
            {
                demoType = 2;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer. The current model is limited to: EVRALIX Provided Demonstration Models";
            }
            else if (_model.Grid.LC < 300 && !_model.TracerModule.Enabled && !_model.ChemFate.ControlData.IsActive && !_model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive
                && !_model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive && !_model.WQModule.ControlData.IsActive && _model.LPTModule != null && _model.LPTModule.Drifters != null && _model.LPTModule.Drifters.Count <= 10)
            {
                // Level 1 needs LC below 300, with tracer, chemical fate, both SedOrg sediment
                // sub-models and water quality inactive, and an LPT module whose drifter list
                // holds at most 10 entries. Because && short-circuits, a null LPTModule or
                // Drifters gives level 3 rather than an exception.
                demoType = 1;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer. The current model is limited to: 300 Active Cells with only Salinity and/or Dye";
            }
            else
            {
                // A model that is neither a catalogue match nor a qualifying small model falls to
                // level 3.
                demoType = 3;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer which does not allow saving the model\n";
            }

            // The contact text is appended for every level, after the level-specific text.
            msg = msg + "\n\nContact EVRALIX to obtain an unrestricted licensed version of EFDC+ Explorer at https://www.modeling-vendor.example";
            if (showMsg)
            {
                // Shown through DialogService with a single OK button and an information icon; the
                // return value is the same whether or not the dialog appears.
                DialogService.Show(msg, "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }

            return demoType;
        }
    }
}
