/*
 * Holds a sediment core at an X, Y, Z position as a list of layered bed samples and builds it from
 * a text stream. ReadFromFile reads a header line with position, layer count and name. It then
 * reads one line per layer with thickness, porosity, specific gravity and either an index into a
 * shared sample list or a point count followed by diameter and passing rows. Each layer is sorted
 * by diameter and given its D50, and the core's D50 comes from the layer at the highest level.
 * CloneBedCore copies another core, Equals and GetHashCode go by ID alone, and ToString shows
 * either the name or the D50.
 */
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace EVRALIX
{
    /// <summary>
    /// Sediment core which consists of different layers assigned with Porosity and specific gravity.
    /// </summary>
    [Serializable]
    public class BedCore : EVRALIX.Common.Geometry.Point3D
    {
        public int ID;
        public string Name;
        protected int m_count;
        /// <summary>
        /// Core-wide median grain size, set by ComputeD50, by ReadFromFile from the highest layer,
        /// or by CloneBedCore; ToString prints it when ShowID is false.
        /// </summary>
        protected float m_D50;

        public float D50 { get => m_D50; set => m_D50 = value; }
        public float[,] Fractions;
        /// <summary>
        /// Counts the live layer list, not m_count, so it follows any change made through Layers.
        /// </summary>
        public int Count => m_layers.Count;
        /// <summary>
        /// Sum of all layer thicknesses, worked out on each get; it is 0 when there are no layers.
        /// </summary>
        public float TotalThickness 
        {
            get 
            {
                float sum = 0;
                for (int i = 0; i < m_layers.Count; i++)
                {
                    sum += m_layers[i].Thickness;
                }
                return sum;
            }
        }

        /// <summary>
        /// The setter swaps in the caller's list itself, so later changes through either reference
        /// are seen by this core.
        /// </summary>
        public List<BedSample> Layers { get => m_layers; set => m_layers = value; }

        /// <summary>
        /// When false, ToString returns the D50 instead of Name.
        /// </summary>
        public bool ShowID = true;
        protected List<BedSample> m_layers = new List<BedSample>();
        /// <summary>
        /// Assigned by reference in CloneBedCore, so cloned cores share one transformation object.
        /// </summary>
        public ICoordinateTransformation Trans ;

        public BedCore(int id)
        {
            ID = id;
            Name = string.Format("Core {0}", id);
        }

        /// <summary>
        /// Overwrites every field of this core from coreIn. Fractions and each layer are
        /// deep-cloned so the copy can be edited on its own, while Trans stays shared. The old
        /// layer list is replaced, not added to.
        /// </summary>
        public void CloneBedCore(BedCore coreIn)
        {
            ID = coreIn.ID;
            Name = coreIn.Name; ;
            m_count = coreIn.Count;
            m_D50 = coreIn.D50;
            Fractions = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[,]>(coreIn.Fractions);
            Trans = coreIn.Trans; ;
            X = coreIn.X;
            Y = coreIn.Y;
            Z = coreIn.Z;
            m_layers = new List<BedSample>();
            foreach (BedSample layer in coreIn.Layers)
            {
                var newlayer = new BedSample(layer.ID);
                newlayer = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<BedSample>(layer);
                m_layers.Add(newlayer);
            }
        }

        /// <summary>
        /// Takes the layer with the lowest Level, computes its 50 percent grain size, stores it on
        /// that layer and copies it to the core. It does nothing when there are no layers.
        /// </summary>
        public void ComputeD50()
        {
            if (m_layers == null || m_layers.Count == 0)
            {
                return;
            }
            BedSample layer;
            // OrderBy is stable, so layers with equal Level keep list order and the earliest one
            // is used.
            layer = m_layers.OrderBy(l => l.Level).First();
            layer.D50 = layer.GrainSize(50);
            m_D50 = layer.D50;
        }

        /// <summary>
        /// Reads the same header and layer layout as ReadFromFile, but always reads inline diameter
        /// and passing rows. It does not sort points or set layer D50, and it has no guard for an
        /// empty line or a parse exception.
        /// </summary>
        public void ReadFromFile_bak(StreamReader fi, ref int nGSMax)
        {
            string ln = fi.ReadLine();
            var parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 4)
            {
                X = Common.Utilities.ParseDblSafe(parts[0]);
                Y = Common.Utilities.ParseDblSafe(parts[1]);
                Z = Common.Utilities.ParseDblSafe(parts[2]);
                Name = string.Join(" ", parts.Skip(4));

                float gs;
                var cnt = Common.Utilities.ParseInt(parts[3]);
                float lvl = (float)Z;
                for (int i = 0; i < cnt; i++)
                {
                    BedSample layer = new BedSample(i + 1);
                    layer.Level = lvl;

                    ln = fi.ReadLine();
                    parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 4)
                    {
                        nGSMax++;
                        layer.BulkDen = nGSMax;
                        layer.Thickness = (float)Common.Utilities.ParseFltSafe(parts[0], layer.Thickness);
                        if (layer.Thickness <= 0)
                        {
                            layer.Thickness = 0.1f;
                        }
                        layer.Porosity = (float)Common.Utilities.ParseFltSafe(parts[1], layer.Porosity);
                        if (layer.Porosity > 1)
                        {
                            layer.Porosity = layer.Porosity / 100;
                        }
                        layer.SpecGrav = (float)Common.Utilities.ParseFltSafe(parts[2], layer.SpecGrav);
                        gs = 1e6f * layer.SpecGrav;
                        // Bulk density is a porosity-weighted mix of water at 1e6 and grains at
                        // SpecGrav times 1e6, divided by 1000. For example, porosity 0.4 and
                        // SpecGrav 2.65 give (400000 + 0.6 × 2650000) / 1000 = 1990.
                        layer.BulkDen = (layer.Porosity * 1e6f + (1f - layer.Porosity) * gs) / 1000f;
                        var nPts = Common.Utilities.ParseInt(parts[3]);

                        int k = 0;
                        while (k < nPts)
                        {
                            ln = fi.ReadLine();
                            parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            for (int j = 0; j < parts.Length && k < nPts; k++, j++)
                            {
                                SamplePoint sp = new SamplePoint();
                                sp.Diameter = (float)Common.Utilities.ParseFltSafe(parts[j], sp.Diameter);
                                layer.Data.Add(sp);
                            }
                        }
                        k = 0;
                        while (k < nPts)
                        {
                            ln = fi.ReadLine();
                            parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            for (int j = 0; j < parts.Length && k < nPts; k++, j++)
                            {
                                SamplePoint sp = layer.Data[k];
                                sp.Passing = (float)Common.Utilities.ParseFltSafe(parts[j], sp.Passing);
                            }
                        }
                    }
                    m_layers.Add(layer);
                }
            }
        }

        /// <summary>
        /// Appends one core's layers to m_layers from the stream, using the layout described above.
        /// When OverridePor is positive it replaces every parsed porosity. When lstSample is given,
        /// the fourth value on a layer line is a 1-based index into it instead of a point count.
        /// </summary>
        public void ReadFromFile(StreamReader fi, CoordinateSystem coordSys, List<BedSample> lstSample, float OverridePor = 0)
        {
            string ln = fi.ReadLine();
            // An empty header line ends the read with nothing changed.
            if (string.IsNullOrEmpty(ln))
                return;
            var parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            float gs;
            // Tracks the layer with the highest level so the core D50 can be taken from it after
            // the loop.
            float maxLevel = float.MinValue;
            int idxLevel = -1;

            try
            {
                if (parts.Length >= 4)
                {
                    X = Common.Utilities.ParseDbl(parts[0]);
                    Y = Common.Utilities.ParseDbl(parts[1]);
                    Z = Common.Utilities.ParseDbl(parts[2]);

                    Name = string.Join(" ", parts.Skip(4));

                    var cnt = Common.Utilities.ParseInt(parts[3]);
                    // lvl is never changed inside the loop, so every layer gets Level = Z. For a
                    // finite Z only the first layer passes the maxLevel test, which leaves
                    // idxLevel at 0 whenever cnt > 0.
                    float lvl = (float)Z;
                    for (int i = 0; i < cnt; i++)
                    {
                        BedSample layer = new BedSample(i + 1);

                        layer.Level = lvl;
                        if (maxLevel < lvl)
                        {
                            maxLevel = lvl;
                            idxLevel = i;
                        }

                        ln = fi.ReadLine();
                        // An empty line stops reading at once. The current layer is not added,
                        // m_D50 is left as it was, and layers added so far stay.
                        if (string.IsNullOrEmpty(ln))
                            return;
                        parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 4)
                        {
                            layer.Thickness = (float)Common.Utilities.ParseFltSafe(parts[0], layer.Thickness);
                            if (layer.Thickness <= 0)
                            {
                                // A missing, zero or negative thickness falls back to 0.1 so each
                                // layer keeps some height.
                                layer.Thickness = 0.1f;
                            }
                            if (OverridePor > 0)
                            {
                                layer.Porosity = OverridePor;
                            }
                            else
                            {
                                layer.Porosity = (float)Common.Utilities.ParseFltSafe(parts[1], layer.Porosity);
                            }
                            // Values above 1 are read as percentages, so 40 becomes 0.4. This also
                            // applies to OverridePor.
                            if (layer.Porosity > 1)
                            {
                                layer.Porosity = layer.Porosity / 100;
                            }
                            layer.SpecGrav = (float)Common.Utilities.ParseFltSafe(parts[2], layer.SpecGrav);
                            gs = 1e6f * layer.SpecGrav;
                            layer.BulkDen = (layer.Porosity * 1e6f + (1f - layer.Porosity) * gs) / 1000f;

                            if (lstSample != null)
                            {
                                var parIdx = Common.Utilities.ParseInt(parts[3]);
                                // The file index is 1-based. An index of 0 or one past the list
                                // leaves the layer without points and with no error.
                                parIdx--;
                                if (parIdx >=0 && parIdx < lstSample.Count)
                                {
                                    for (int j = 0; j < lstSample[parIdx].Data.Count ; j++)
                                    {
                                        // New SamplePoint objects are made so that later edits to
                                        // this layer do not change the shared sample.
                                        SamplePoint sp = new SamplePoint();
                                        sp.Diameter = lstSample[parIdx].Data[j].Diameter;
                                        sp.Passing = lstSample[parIdx].Data[j].Passing;
                                        layer.Data.Add(sp);
                                    }
                                }
                            }
                            else
                            {
                                var nPts = Common.Utilities.ParseInt(parts[3]);
                                int k = 0;
                                while (k < nPts)
                                {
                                    ln = fi.ReadLine();
                                    if (string.IsNullOrEmpty(ln))
                                        return;
                                    parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    // A row may hold fewer or more values than needed. Reading
                                    // goes on over further lines until nPts diameters are read, and
                                    // extra values on the last line are ignored.
                                    for (int j = 0; j < parts.Length && k < nPts; k++, j++)
                                    {
                                        SamplePoint sp = new SamplePoint();
                                        sp.Diameter = (float)Common.Utilities.ParseFltSafe(parts[j], sp.Diameter);
                                        layer.Data.Add(sp);
                                    }
                                }
                                // The passing row set fills the points made by the diameter pass
                                // in the same order. With nPts = 5, the lines "0.1 0.2 0.3" and
                                // "0.5 1.0" give five diameters, then the next lines give their
                                // five passing values.
                                k = 0;
                                while (k < nPts)
                                {
                                    ln = fi.ReadLine();
                                    if (string.IsNullOrEmpty(ln))
                                        return;
                                    parts = ln.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 0; j < parts.Length && k < nPts; k++, j++)
                                    {
                                        SamplePoint sp = layer.Data[k];
                                        sp.Passing = (float)Common.Utilities.ParseFltSafe(parts[j], sp.Passing);
                                    }
                                }
                            }
                        }
                        // GrainSize is called only after the points are sorted by ascending
                        // diameter.
                        layer.Data = layer.Data.OrderBy(x => x.Diameter).ToList();
                        layer.D50 = layer.GrainSize(50);
                        m_layers.Add(layer);
                    }
                }
                if (idxLevel >= 0)
                {
                    // idxLevel counts layers from this read, so it matches m_layers only when the
                    // list was empty before the call.
                    m_D50 = m_layers[idxLevel].D50;
                }
            }
            catch (Exception ex)
            {
                // Any parse or index error is shown to the user and swallowed. Layers added before
                // the error stay in the core, and m_D50 keeps its old value.
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Two cores are equal when their IDs match, whatever their positions or layers;
        /// GetHashCode uses ID too, so the two stay consistent in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is BedCore))
            {
                return false;
            }

            return ID.Equals((obj as BedCore).ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            if (!ShowID)
            {
                // The D50 is printed with no decimals, so 237.6 shows as "238".
                return string.Format("{0:f0}",m_D50);
            }
            return Name;
        }
    }
}
