/*
 * Keeps the repository's harmonic tide constituents and the model's harmonic forcing series
 * (HARSER) in step with the open-boundary input, and computes boundary water-surface heads from
 * them. SetHarmonic loads constituents and series labels from the input into the repository and
 * HARSER, and GetHarmonic writes them back. ReconcileHarmonicConstituents and
 * RemoveHarmonicForcing keep the two sides consistent after edits. Get_CurBCHead takes the head
 * from Get_CurSeriesHead and adds each constituent's cosine and sine coefficients, which SetTide
 * derives per cell using the series' ID as a column index. Both head methods loop up to
 * openbc.NumHarmonicConstituents, so that count must not exceed the repository's Tides.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC.Calculators;
using System.Collections.Generic;
using System.Linq;
using System;

namespace EVRALIX.EFDC.BoundaryConditions.Services
{
    public class BcHarmonicService
    {
        /// <summary>
        /// Tides here is the working constituent list that the methods below read and edit.
        /// </summary>
        private readonly BoundaryConditionRepository _repo;
        private readonly Model _model;

        public BcHarmonicService(BoundaryConditionRepository repo, Model model)
        {
            _repo = repo;
            _model = model;
        }

        public void SetHarmonic(OpenBoundaries openBoundaries)
        {
            // The deep clone keeps later edits made through the repository from reaching the
            // input's Constituents, and keeps input edits from reaching the repository.
            _repo.Tides = FastDeepCloner.DeepCloner.Clone(openBoundaries.Constituents);
            _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents = _repo.Tides?.Count ?? 0;
            // HARSER is emptied first so the IDs assigned below start at 1.
            _model.HARSER.Clear();

            int harmonicSeriesCount = openBoundaries.HarmonicSeries.NumHarmonicSeries;
            for (int i = 0; i < harmonicSeriesCount; i++)
            {
                // ID = Count + 1 numbers the series 1..N in label order, and SetTide reads column
                // ID - 1 of each forcing list. SeriesLabels must hold at least NumHarmonicSeries
                // entries.
                var hds = new HarmonicDataSeries(_model.HARSER.Count + 1, _repo.Tides);
                hds.Name = openBoundaries.HarmonicSeries.SeriesLabels[i];
                _model.HARSER.Add(hds);
            }
        }

        public void GetHarmonic(OpenBoundaries openBoundaries)
        {
            // Unlike SetHarmonic, this assigns the repository list itself, not a clone, so both
            // objects then refer to the same list.
            openBoundaries.Constituents = _repo.Tides;
            openBoundaries.NumHarmonicConstituents = _repo.Tides?.Count ?? 0;
            openBoundaries.HarmonicSeries.SeriesLabels.Clear();
            foreach (var item in _model.HARSER)
            {
                openBoundaries.HarmonicSeries.SeriesLabels.Add(item.Name.ToString());
            }

            // The series count is recomputed from the labels just written, so it always equals
            // HARSER's count.
            openBoundaries.HarmonicSeries.NumHarmonicSeries = openBoundaries.HarmonicSeries.SeriesLabels.Count;
        }

        /// <summary>
        /// Reconcile the harmonic-constituent declarations (MTIDE) with the
        /// harmonic forcing series present in the model. When constituents are
        /// declared but no forcing series exists, the constituents and the
        /// series labels are cleared. The declared constituent count is then
        /// synced to the constituents actually held.
        /// </summary>
        public void ReconcileHarmonicConstituents()
        {
            OpenBoundaries ob = _model.JsonInputData.boundary_conditions.openbc;
            int mtide = _repo.Tides?.Count ?? 0;
            bool hasForcing = _model.HARSER.Count > 0;

            // CONTRADICTION: constituents declared but no forcing series present.
            if (mtide > 0 && !hasForcing)
            {
                LimitedLogger.Log(
                    "QA: {0} harmonic constituent(s) (MTIDE) declared with no harmonic forcing defined; resetting MTIDE to 0.",
                    mtide);

                _repo.Tides?.Clear();
                _model.HARSER.Clear();

                if (ob.HarmonicSeries != null)
                {
                    ob.HarmonicSeries.SeriesLabels?.Clear();
                    ob.HarmonicSeries.NumHarmonicSeries = 0;
                }
            }

            ob.NumHarmonicConstituents = _repo.Tides?.Count ?? 0;
        }

        /// <summary>
        /// Removes the 0-based entry serieIdx from every constituent's forcing lists, skipping null
        /// lists and indices out of range. Level 1 is touched only when ForcingType &gt; 0, and
        /// level 2 (with Pfxs) only above TangentialPlusConstituent. The series left in HARSER are
        /// then numbered 1..N again.
        /// </summary>
        public void RemoveHarmonicForcing(int serieIdx)
        {
            void Remove(List<double> list)
            {
                if (list != null && serieIdx < list.Count)
                    list.RemoveAt(serieIdx);
            }

            // _repo.Tides must not be null here, unlike the other methods, which guard it with ?.
            foreach (var item in _repo.Tides)
            {
                if (item.HarmonicForcing0 != null)
                {
                    Remove(item.HarmonicForcing0.Amplitudes);
                    Remove(item.HarmonicForcing0.Phases);
                }
                if (_model.JsonInputData.boundary_conditions.openbc.ForcingType > 0 && item.HarmonicForcing1 != null)
                {
                    Remove(item.HarmonicForcing1.Amplitudes);
                    Remove(item.HarmonicForcing1.Phases);
                }
                if (_model.JsonInputData.boundary_conditions.openbc.ForcingType > (int)ForcingType.LinearVariation && item.HarmonicForcing2 != null)
                {
                    Remove(item.HarmonicForcing2.Amplitudes);
                    Remove(item.HarmonicForcing2.Phases);
                    Remove(item.HarmonicForcing2.Pfxs);
                }
            }

            // The series after the removed one (already taken out of HARSER) move up one slot.
            for (int i = 0; i < _model.HARSER.Count; i++)
                _model.HARSER[i].ID = i + 1;
        }

        /// <summary>
        /// Returns the value at the given time by linear interpolation between the two entries that
        /// bracket it. Example: Times {0, 1}, column 0 {1.0, 3.0}, MiscData[1] = 0.5 and time 0.5
        /// give 2.0 + 0.5 = 2.5.
        /// </summary>
        public double Get_CurSeriesHead(WSELDataSeries pser, double time)
        {
            double wseltmp = 0;
            if (pser == null) return wseltmp;
            // Before the first time, the first value is returned without the base value.
            if (time < pser.Times[0]) return pser.Values[0, 0];

            // The loop stops at the first time strictly greater than the given time; at or after
            // the last time no entry matches and 0 is returned.
            for (int n = 1; n < pser.Times.Length; n++)
            {
                if (time < pser.Times[n])
                {
                    wseltmp = Interpolation1D.Interpolate_Linear(time, pser.Times[n - 1], pser.Values[n - 1, 0], pser.Times[n], pser.Values[n, 0]);
                    wseltmp += pser.MiscData[1];// base value
                    // When InType is above 0, the second column is interpolated the same way and
                    // added, with MiscData[1] added once more.
                    if (pser.InType > 0)
                    {
                        wseltmp += Interpolation1D.Interpolate_Linear(time, pser.Times[n - 1], pser.Values[n - 1, 1], pser.Times[n], pser.Values[n, 1]);
                        wseltmp += pser.MiscData[1];// base value
                    }
                    break;
                }
            }
            return wseltmp;
        }

        public double Get_CurBCHead(WSELDataSeries pser, HarmonicDataSeries harser, double time, bool isRawTide)
        {
            // These arrays start at zero, so a constituent whose Speed is 0 adds nothing to the
            // head.
            double[] cosrm = new double[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];// cos of tides
            double[] sinrm = new double[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];// sin of tides

            double wseltmp = 0.0;

            double curheadtmp;

            if (_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                for (int n = 0; n < _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; n++)
                {
                    if (_repo.Tides[n].Speed != 0)
                    {
                        // Keeps only the fraction of the current cycle. Example: Period 43200 and
                        // time 0.75 days give 64800 / 43200 = 1.5 cycles, fraction 0.5, then 21600
                        // into the cycle and an angle of π, so cos is -1 and sin is 0.
                        wseltmp = time * 86400 / _repo.Tides[n].Period;
                        wseltmp = wseltmp - (int)wseltmp;
                        wseltmp *= _repo.Tides[n].Period;
                        wseltmp = 2.0 * Math.PI * wseltmp / _repo.Tides[n].Period;
                        cosrm[n] = Math.Cos(wseltmp);
                        sinrm[n] = Math.Sin(wseltmp);
                    }
                }
            }

            curheadtmp = Get_CurSeriesHead(pser, time);
            List<BcLevelCell> cells = new List<BcLevelCell>();

            if (isRawTide)
            {
                //Two different arrays here to calculate the tides
                BcLevelCell cell = new BcLevelCell(_model);
                // Zero arrays are set first so that, if SetTide returns early, this cell adds
                // nothing to the head.
                cell.PCB = new float[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                cell.PSB = new float[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];//calculate these
                cells.Add(cell);
                SetTide(harser, cells);
                for (int m = 0; m < _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; m++)
                {
                    curheadtmp += cells[0].PCB[m] * cosrm[m] + cells[0].PSB[m] * sinrm[m];
                }
            }
            else
            {
                // Only the first cell of the first level group is used, and SetTide replaces its
                // PCB and PSB. With no group, the head is the series head alone.
                if (_repo.BcGroupLevel.Count > 0)
                {
                    BcLevelCell bc = _repo.BcGroupLevel[0].Cells[0];
                    cells.Add(bc);
                    SetTide(harser, cells);
                    for (int n = 0; n < _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; n++)
                    {
                        var b = _repo.BcGroupLevel[0].Cells[0];
                        curheadtmp += b.PCB[n] * cosrm[n] + b.PSB[n] * sinrm[n];
                    }
                }
            }

            return curheadtmp;
        }

        /// <summary>
        /// Fills each cell's PCB and PSB with one cosine and one sine coefficient per constituent,
        /// taken from column ID - 1 of the constituent's forcing lists.
        /// </summary>
        public void SetTide(HarmonicDataSeries harser, List<BcLevelCell> cells)
        {
            // The early return leaves the cells' PCB and PSB untouched.
            if (harser == null || harser.Tides == null || harser.Tides.Length < _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents)
                return;

            int iend = harser.ID - 1;
            double ctmp = 0;
            double ctmp1 = 0;
            double ctmp2 = 0;
            double dza = 0;
            double dza2 = 0;
            double dza3 = 0;
            double en4 = 0;

            if (cells != null)
            {
                foreach (BcLevelCell item in cells)
                {
                    // A SecondaryId outside 0..NumHarmonicSeries is reset to 0.
                    if (item.Options.SecondaryId < 0 || item.Options.SecondaryId > _model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries)
                        item.Options.SecondaryId = 0;
                    // Fresh arrays replace any coefficients from an earlier call.
                    item.PCB = new float[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                    item.PSB = new float[_model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                }
            }
            for (int k = 0; k < _model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; k++)
            {
                CalculatedHarmonicConstituent tid = harser.Tides[k];
                double freq = 2.0 * Math.PI / tid.Period;
                if (cells != null)
                {
                    foreach (BcLevelCell item in cells)
                    {
                        double tanfac = item.Options.TangentialFactor;
                        // ?? binds looser than *, so a missing Phases list yields 0. An index past
                        // the list's end gives ElementAtOrDefault's 0.
                        double cftmp = freq * tid.HarmonicForcing0?.Phases?.ElementAtOrDefault(iend) ?? 0;
                        double afce = 0;
                        switch (_model.JsonInputData.boundary_conditions.openbc.ForcingType)
                        {
                            // With no variation, the coefficients are just A·cos φ and A·sin φ
                            // from level 0.
                            case (int)ForcingType.NoVariation:
                                ctmp = tid.HarmonicForcing0?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                afce = ctmp * Math.Cos(cftmp);
                                dza2 = ctmp * Math.Sin(cftmp);
                                break;
                            // The amplitude is A0 + A1·t + A2·t², where t is the cell's
                            // TangentialFactor. Example: A0 = 1, A1 = 0.2, A2 = 0.1 and t = 0.5
                            // give 1.125.
                            case (int)ForcingType.LinearVariation:
                                ctmp = tid.HarmonicForcing0?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                ctmp1 = tid.HarmonicForcing1?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                ctmp2 = tid.HarmonicForcing2?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                afce = (ctmp * Math.Cos(cftmp) + ctmp1 * tanfac * Math.Cos(cftmp) + ctmp2 * tanfac * tanfac * Math.Cos(cftmp));
                                dza2 = (ctmp * Math.Sin(cftmp) + ctmp1 * tanfac * Math.Sin(cftmp) + ctmp2 * tanfac * tanfac * Math.Sin(cftmp));
                                break;
                            // en4 is the position taken from Pfxs. The weights for levels 1 and 2
                            // are t(t − e)/(e(1 − e)) and t(1 − t)/(e(1 − e)). Example: e = 0.5
                            // and t = 0.25 give -0.125 and 0.75.
                            case (int)ForcingType.QuadraticVariation:
                                en4 = tid.HarmonicForcing2?.Pfxs?.ElementAtOrDefault(iend) ?? 0;
                                dza = en4 * (1 - en4);
                                dza2 = tanfac * en4 * (tanfac - en4);
                                dza3 = tanfac * (1 - tanfac);
                                // When e is 0 or 1 the divisor is 0, so the weights fall back to t
                                // and t², as in the linear case.
                                if (dza != 0.0)
                                {
                                    dza2 /= dza;
                                    dza3 /= dza;
                                }
                                else { dza2 = tanfac; dza3 = tanfac * tanfac; }

                                ctmp = tid.HarmonicForcing0?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                ctmp1 = tid.HarmonicForcing1?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                ctmp2 = tid.HarmonicForcing2?.Amplitudes?.ElementAtOrDefault(iend) ?? 0;
                                afce = (ctmp * Math.Cos(cftmp) + ctmp1 * dza2 * Math.Cos(cftmp) + ctmp2 * dza3 * Math.Cos(cftmp));
                                // The right-hand side still reads dza2 as the level-1 weight
                                // before it is overwritten with the sine coefficient.
                                dza2 = (ctmp * Math.Sin(cftmp) + ctmp1 * dza2 * Math.Sin(cftmp) + ctmp2 * dza3 * Math.Sin(cftmp));

                                break;
                        }

                        // The coefficients are stored as float.
                        item.PCB[k] = (float)afce;
                        item.PSB[k] = (float)dza2;
                    }
                }
            }
        }
    }
}
