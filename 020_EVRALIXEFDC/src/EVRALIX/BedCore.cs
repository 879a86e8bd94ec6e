/*
 * Represents a sediment core at a 3D point that holds a list of bed layers, each with thickness,
 * porosity, specific gravity, bulk density and a grain-size distribution of diameter and
 * percent-passing points. ReadFromFile fills a core from a text stream. It first reads a header
 * line with X, Y, Z, the layer count and a name, then one line per layer. Each layer line's fourth
 * field either picks a sample from a supplied list or gives the number of distribution points on
 * the lines that follow. Each layer's points are sorted by diameter and its D50 is taken from
 * GrainSize(50); the core's D50 comes from its surface layer. Cores compare and hash by ID alone.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX
{
    [System.Serializable]
    public class BedCore : Point3D
    {

        #region Class Variables 
        public int ID;
        public string Name;
        /// <summary>
        /// Set only by CloneBedCore, to the source's layer count; the Count property reads the
        /// layer list instead.
        /// </summary>
        protected int m_count;
        protected float m_D50;
        public float[,] Fractions;
        public bool ShowID = true;
        /// <summary>
        /// Layers in file order; Count, TotalThickness and the core D50 are all derived from this
        /// list.
        /// </summary>
        protected List<EVRALIX.BedSample> m_layers = new List<EVRALIX.BedSample>();

        //cached transformer
        public ICoordinateTransformation Trans;

        #endregion
        #region Properties 
        public float D50
        {
            get { return m_D50; }
            set { m_D50 = value; }
        }

        public int Count
        {
            get { return m_layers.Count; }
        }

        /// <summary>
        /// Sums the layer thicknesses and returns 0 when there are no layers; layers of 0.5 and 0.1
        /// give 0.6.
        /// </summary>
        public float TotalThickness
        {
            get
            {
                float len = 0;
                for (int i = 0; i < m_layers.Count; i++)
                {
                    len += m_layers[i].Thickness;
                }  //end of looping by samples

                return len;

            }
        }

        public List<EVRALIX.BedSample> Layers
        {
            get { return m_layers; }
            set { m_layers = value; }
        }
        #endregion

        public BedCore(int id)
        {
            // The default name comes from the ID, so core 7 is named "Core 7" until a header
            // replaces it, even with an empty string when the header has no fifth field.
            ID = id;
            Name = string.Format("Core {0}", id);
        }

        //deep clone coreIn to this
        public void CloneBedCore(BedCore coreIn)
        {
            // Layers and Fractions are deep-cloned, so editing this core's samples does not reach
            // coreIn, while the Trans reference is shared by both cores.
            ID = coreIn.ID;
            Name = coreIn.Name;
            m_count = coreIn.Count;
            m_D50 = coreIn.D50;
            Fractions = coreIn.Fractions.DeepClone();
            Trans = coreIn.Trans;
            X = coreIn.X;
            Y = coreIn.Y;
            Z = coreIn.Z;
            m_layers = new List<EVRALIX.BedSample>();
          
            foreach (EVRALIX.BedSample layer in coreIn.Layers)
            {
                EVRALIX.BedSample newSample = new EVRALIX.BedSample(layer.ID);
                //deep copy
                newSample = layer.DeepClone();
                m_layers.Add(newSample);

            } //end layer loop
        }

        public void ComputeD50()
        {
            // An empty or null layer list leaves the core D50 unchanged.
            if (m_layers == null || m_layers.Count == 0) { return; }
            // Takes the layer with the smallest Level; OrderBy is stable, so when all layers share
            // one level, as the readers here produce, the first layer listed is chosen.
            var surfaceSample = m_layers.OrderBy(l => l.Level).First();
            surfaceSample.D50 = surfaceSample.GrainSize(50);
            m_D50 = surfaceSample.D50; //set to surface layer
        }

        //Read from a file without sample properties 
        public void ReadFromFile_bak(StreamReader fi, ref int nGSMax)
        {

            // Uses the same layout as ReadFromFile's own-distribution branch, but expects every
            // line to be present and does no sorting or D50 computation.
            string sLine = fi.ReadLine();
            string[] aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
            // Header fields are X, Y, Z and the layer count, with any further fields joined by
            // spaces as the name; with fewer than four fields nothing is read.
            if (aSegments.Length >= 4)
            {
                X = EVRALIX.Common.Parse.ParseDblSafe(aSegments[0], 0);
                Y = EVRALIX.Common.Parse.ParseDblSafe(aSegments[1], 0);
                Z = EVRALIX.Common.Parse.ParseDblSafe(aSegments[2], 0);
                Name = string.Join(" ", aSegments.Skip(4));
                int cnt = EVRALIX.Common.Parse.ParseInt(aSegments[3], 0);

                // Every layer gets the core's Z as its Level; the value is not lowered by layer
                // thickness.
                float layerLevel = (float)Z;

                for (int i = 0; i < cnt; i++)
                {
                    EVRALIX.BedSample smaple = new EVRALIX.BedSample(i + 1);
                    smaple.Level = layerLevel;  //For each layer

                    sLine = fi.ReadLine();
                    aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                    if (aSegments.Length >= 4)
                    {
                        // nGSMax is a running counter shared with the caller through ref; it rises
                        // once for each layer line that has at least four fields.
                        nGSMax++;
                        smaple.BulkDen = nGSMax;
                        smaple.Thickness = EVRALIX.Common.Parse.ParseFltSafe(aSegments[0], smaple.Thickness);
                        if (smaple.Thickness <= 0) { smaple.Thickness = 0.1f; }  //cannot be zero for EFDC 

                        smaple.Porosity = EVRALIX.Common.Parse.ParseFltSafe(aSegments[1], smaple.Porosity);
                        // A porosity above 1 is taken as a percentage, so 40 becomes 0.4.
                        if (smaple.Porosity > 1.0) { smaple.Porosity = smaple.Porosity / 100.0f; }
                        smaple.SpecGrav = EVRALIX.Common.Parse.ParseFltSafe(aSegments[2], smaple.SpecGrav);

                        float col = 1E6f * smaple.SpecGrav;
                        // Pore space is weighted by 1E6 and solids by SpecGrav times 1E6, and the
                        // sum is divided by 1000; porosity 0.4 and specific gravity 2.65 give
                        // (400000 + 0.6 × 2650000) / 1000 = 1990.
                        smaple.BulkDen = (smaple.Porosity * 1E6f + (1 - smaple.Porosity) * col) / 1000.0f;


                        int nPts = EVRALIX.Common.Parse.ParseInt(aSegments[3], 0);

                        // Diameters may wrap over several lines. j counts values across lines
                        // while k restarts on each line, and values past nPts are ignored. With
                        // nPts 5 and lines of 3 and 4 values, 3 values are read and then 2.
                        for (int j = 0; j < nPts;)
                        {
                            sLine = fi.ReadLine();
                            aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                            for (int k = 0; k < aSegments.Length && j < nPts; j++, k++)
                            {
                                EVRALIX.SamplePoint pPt = new EVRALIX.SamplePoint();
                                pPt.Diameter = EVRALIX.Common.Parse.ParseFltSafe(aSegments[k], pPt.Diameter); // read in diameter
                                smaple.Data.Add(pPt);
                            }   //end of looping by points


                        } //end of looping by points


                        // Passing values follow in the same wrapped layout and are matched by
                        // position to the diameters just added.
                        for (int j = 0; j < nPts;)
                        {

                            sLine = fi.ReadLine();
                            aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                            for (int k = 0; k < aSegments.Length && j < nPts; j++, k++)
                            {
                                EVRALIX.SamplePoint pPt = smaple.Data[j];
                                pPt.Passing = EVRALIX.Common.Parse.ParseFltSafe(aSegments[k], pPt.Passing);
                            }   //end of looping by points

                        } //end of looping by points


                    }  //end of sample segment check


                    // A layer whose line has fewer than four fields is still added, with its
                    // default values and no points.
                    m_layers.Add(smaple);

                }  //end of looping by samples



            } //end of header segment check
        }


        /// <summary>
        /// Read from file with sample properties 
        /// </summary>
        public void ReadFromFile(StreamReader fi, CoordinateSystem coordSys, List<EVRALIX.BedSample> lstSample, float OverridePor = 0)
        {

            string sLine = fi.ReadLine();
            // An empty or missing header line leaves the core untouched.
            if (string.IsNullOrEmpty(sLine)) { return; }
            string[] aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
            float col;
            // Every layer gets the same level, so the strict comparison below succeeds only for
            // the first layer, and imax ends at 0 whenever at least one layer is read.
            float maxLevel = float.MinValue;
            int imax = -1;

            try
            {
                if (aSegments.Length >= 4)
                {
                    X = EVRALIX.Common.Parse.ParseDbl(aSegments[0], 0);
                    Y = EVRALIX.Common.Parse.ParseDbl(aSegments[1], 0);
                    Z = EVRALIX.Common.Parse.ParseDbl(aSegments[2], 0);
                    Name = string.Join(" ", aSegments.Skip(4));
                    int cnt = EVRALIX.Common.Parse.ParseInt(aSegments[3], 0);

                    float layerLevel = (float)Z;

                    for (int i = 0; i < cnt; i++)
                    {
                        EVRALIX.BedSample smaple = new EVRALIX.BedSample(i + 1);
                        smaple.Level = layerLevel;  //For each layer
                        if (maxLevel < layerLevel)
                        {
                            maxLevel = layerLevel; imax = i;
                        }

                        sLine = fi.ReadLine();
                        // A blank or missing line returns at once from inside the try, so layers
                        // read so far are kept but the core D50 is not updated.
                        if (string.IsNullOrEmpty(sLine)) { return; }

                        aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                        if (aSegments.Length >= 4)
                        {

                            smaple.Thickness = EVRALIX.Common.Parse.ParseFltSafe(aSegments[0], smaple.Thickness);
                            if (smaple.Thickness <= 0) { smaple.Thickness = 0.1f; }  //cannot be zero for EFDC 

                            // A positive OverridePor replaces every layer's porosity and still
                            // passes through the percentage rule, so 35 becomes 0.35.
                            if (OverridePor > 0)
                            {
                                smaple.Porosity = OverridePor;
                            }
                            else
                            {
                                smaple.Porosity = EVRALIX.Common.Parse.ParseFltSafe(aSegments[1], smaple.Porosity);
                            }

                            if (smaple.Porosity > 1.0) { smaple.Porosity = smaple.Porosity / 100.0f; }
                            smaple.SpecGrav = EVRALIX.Common.Parse.ParseFltSafe(aSegments[2], smaple.SpecGrav);
                            col = 1E6f * smaple.SpecGrav;
                            smaple.BulkDen = (smaple.Porosity * 1E6f + (1 - smaple.Porosity) * col) / 1000.0f;


                            // read in samples 
                            if (lstSample != null)
                            {
                                // With a sample list, the fourth field is a 1-based index, so 1
                                // selects lstSample[0]; an index outside 1..Count leaves the layer
                                // with no points.
                                int sampleID = EVRALIX.Common.Parse.ParseInt(aSegments[3], 0);
                                sampleID--;
                                if (sampleID >= 0 && sampleID < lstSample.Count)
                                {
                                    for (int k = 0; k < lstSample[sampleID].Data.Count; k++)
                                    {
                                        // Points are copied into new objects, so later edits to
                                        // this layer's points leave the listed sample unchanged.
                                        EVRALIX.SamplePoint pPt = new EVRALIX.SamplePoint();
                                        pPt.Diameter = lstSample[sampleID].Data[k].Diameter;
                                        pPt.Passing = lstSample[sampleID].Data[k].Passing;
                                        smaple.Data.Add(pPt);
                                    }
                                }

                            }
                            else
                            {  //read in file

                                // Without a list, the fourth field is the point count, followed by
                                // wrapped diameters and then wrapped passing values, as in
                                // ReadFromFile_bak.
                                int nPts = EVRALIX.Common.Parse.ParseInt(aSegments[3], 0);
                                //read in diameter 
                                for (int j = 0; j < nPts;)
                                {
                                    sLine = fi.ReadLine();
                                    if (string.IsNullOrEmpty(sLine)) { return; }
                                    aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                                    for (int k = 0; k < aSegments.Length && j < nPts; j++, k++)
                                    {
                                        EVRALIX.SamplePoint pPt = new EVRALIX.SamplePoint();
                                        pPt.Diameter = EVRALIX.Common.Parse.ParseFltSafe(aSegments[k], pPt.Diameter);
                                        smaple.Data.Add(pPt);
                                    }   //end of looping by points
                                } //end of looping by points



                                for (int j = 0; j < nPts;)
                                {

                                    sLine = fi.ReadLine();
                                    if (string.IsNullOrEmpty(sLine)) { return; }
                                    aSegments = sLine.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                                    for (int k = 0; k < aSegments.Length && j < nPts; j++, k++)
                                    {
                                        EVRALIX.SamplePoint pPt = smaple.Data[j];
                                        pPt.Passing = EVRALIX.Common.Parse.ParseFltSafe(aSegments[k], pPt.Passing);
                                    }   //end of looping by points

                                } //end of looping by points
                            }    //end of file reading
                        } //end of main segment check


                        //sort points by diameter
                        smaple.Data = smaple.Data.OrderBy(x => x.Diameter).ToList();

                        // compute layer D50
                        smaple.D50 = smaple.GrainSize(50);
                        m_layers.Add(smaple);

                    }  //end of looping by samples
                }
                // imax stays -1 when the header has fewer than four fields or a layer count of
                // zero, which leaves the core D50 as it was.
                if (imax >= 0)
                {
                    //So m_D50 is computed by surface layer
                    m_D50 = m_layers[imax].D50;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while reading is shown in a dialog and not rethrown; layers
                // added before the failure stay in the list.
                DialogService.Show(ex.Message);
            }

        }



        public override bool Equals(object obj)
        {
            // Equality depends on ID alone, so two cores at different positions with the same ID
            // are equal; GetHashCode uses the same field, which keeps the two consistent in
            // hash-based collections.
            if (obj == null || !(obj is BedCore))
                return false;
            return ID.Equals((obj as BedCore).ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
        public override string ToString()
        {
            // With ShowID off, the label is the core D50 with no decimals, so 12.6 shows as 13;
            // otherwise it is the name.
            if (!ShowID) { return string.Format("{0:f0}", m_D50); }
            return this.Name;
        }
    }
}
