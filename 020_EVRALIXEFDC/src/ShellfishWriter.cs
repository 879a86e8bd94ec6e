/*
 * Shellfish input structures that are filled from a Model's SFLModule. ShellfishData holds one
 * ShellfishGroup per shellfish class plus the water-quality interaction flag, and
 * ShellfishFarmJSON gathers zones, cells and harvest settings. Cell, initial-condition, harvest
 * and zone objects size their arrays through Resize methods that call ArrayResize and skip
 * non-positive counts, so those arrays stay null until a positive size is given. ShellfishFarmJSON
 * shares the module's cell list and harvest object and renumbers the module's zone objects in
 * place.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    #region Shellfish Classes

    public class ShellfishData
    {
        public float version = 1f;
        public int number_of_species = 1;
        public int wq_interact_flag;
        public int initial_flag;
        public List<ShellfishGroup> species;
        public ShellfishData() 
        {
            species = new List<ShellfishGroup>();
        }

        /// <summary>
        /// Builds one ShellfishGroup per entry in SFLModule.Classes, in the same order, and sets
        /// number_of_species from the resulting count, so two classes give number_of_species 2.
        /// </summary>
        public ShellfishData(Model model):this()
        {
            if (model != null)
            {
                ShellfishModule shellfish = model.SFLModule;
                species.Clear();
                foreach (ShellfishClass grp in shellfish.Classes)
                {
                    species.Add(new ShellfishGroup(grp));
                }
                number_of_species = species.Count;
                wq_interact_flag=shellfish.ISHFWQ;
            }
            else
            {
                species = new List<ShellfishGroup>();
            }
        }
    }

    public class GridCell
    {
        public int L;
        public int I;
        public int J;
    }

    public class ShellfishIC
    {
        public float[] individuals;
        public float[] weights;

        public ShellfishIC() { }

        public ShellfishIC(int NC)
            : this()
        {
            Resize(NC);
        }

        /// <summary>
        /// A non-positive NC leaves both arrays as they were; otherwise individuals and weights are
        /// both resized to length NC.
        /// </summary>
        public void Resize(int NC)
        {
            if (NC > 0)
            {
                ArrayResize.Resize1D(ref individuals, NC);
                ArrayResize.Resize1D(ref weights, NC);
            }
        }
    }
    public class ShellfishCell
    {
        public GridCell address;
        public int zone;
        public ShellfishIC initial_conditions;
        public float[][] harvest_rates;

        public ShellfishCell()
        {
            address = new GridCell();
            initial_conditions = new ShellfishIC();
            
        }
        public ShellfishCell(int NC, int NH) : this()
        {
            address=new GridCell();
            Resize(NC, NH);
        }
        /// <summary>
        /// harvest_rates is sized NC by NH only when both counts are positive; with NC 0 neither
        /// the initial conditions nor harvest_rates are touched, even if NH is positive.
        /// </summary>
        public void Resize(int NC, int NH)
        {
            if(NC>0)
            {
                initial_conditions.Resize(NC);
                if(NH>0)
                {
                    ArrayResize.Resize2D(ref harvest_rates, NC, NH);
                }
            }
        }
    }

    public class ShellfishHarvest
    {
        public float[] mid_days;
        public float[][] min_sizes;

        /// <summary>
        /// Number of harvests, taken from the length of mid_days; 0 before the first Resize.
        /// </summary>
        public int Count
        {
            get
            {
                if (mid_days == null) return 0;
                return mid_days.Length;
            }
        }
        public ShellfishHarvest() { }
        public ShellfishHarvest(int NC, int NH)
            : this()
        {
            Resize(NC, NH);
        }
        /// <summary>
        /// mid_days gets one entry per harvest (NH) and min_sizes is sized NC by NH; nothing
        /// changes unless both counts are positive.
        /// </summary>
        public void Resize(int NC, int NH)
        {
            if (NC > 0 && NH>0)
            {
                ArrayResize.Resize1D(ref mid_days, NH);
                ArrayResize.Resize2D(ref min_sizes, NC, NH);
            }
        }
    }

    /// <summary>
    /// Class to store zone info that will be written to the INP for the JSON portion of the file
    /// </summary>
    public class ShellfishFarmJSON
    {
        public int number_of_zones;
        public int number_of_harvests;
        public int number_of_cells;
        public ShellfishHarvest shellfish_harvest;
        public List<ShellfishFarm> zones;
        public List<ShellfishCell> cells;

        public ShellfishFarmJSON() {
            zones = new List<ShellfishFarm>();
            cells = new List<ShellfishCell>();
        }

        /// <summary>
        /// zones holds the same ShellfishFarm objects as the module, so the 1-based IDs set below
        /// also change the module's zones; with three zones the IDs become 1, 2 and 3 by list
        /// position.
        /// </summary>
        public ShellfishFarmJSON(Model model):this()
        {
            ShellfishModule shellfish = model.SFLModule;
            if (shellfish.Zones != null)
            {
                zones.AddRange(shellfish.Zones);
            }
            for (int z = 0; z < zones.Count; z++)
            {
                zones[z].ID = z + 1;
            }

            // shellfish_harvest and cells reference the module's own object and list, so later
            // edits to either show up on both sides.
            shellfish_harvest = shellfish.Harvest;
            cells = shellfish.Cells;
            number_of_zones = zones.Count;
            // number_of_harvests and number_of_cells come from the module's NHR and NSFCELLS, not
            // from the list lengths, so they can differ from shellfish_harvest.Count or
            // cells.Count.
            number_of_harvests = shellfish.NHR;
            number_of_cells = shellfish.NSFCELLS;
        }
    }
    public class ShellfishFarm
    {
        public int ID;
        public string Name { get; set; }
        public int Type { get; set; }
        public float installed_depth {get;set;}
        public float[] death_rate { get; set; }

        /// <summary>
        /// installed_depth starts at 1.0 and death_rate is created through Resize.
        /// </summary>
        public ShellfishFarm(int nsf):base()
        {
            installed_depth = 1.0f;
            Resize(nsf);
        }

        /// <summary>
        /// A first call fills a new array of length nsf with the default rate 0.0034; later calls
        /// resize the existing array and give only the added tail the default, so growing from 2 to
        /// 4 sets entries 2 and 3 to 0.0034.
        /// </summary>
        public void Resize(int nsf)
        {
            if (death_rate == null)
            {
                death_rate = new float[nsf];
                for (int z = 0; z < nsf; z++)
                {
                    death_rate[z] = 0.0034f;
                }
            }
            else
            {
                int orig = death_rate.GetLength(0);
                float[] rates = death_rate;
                ArrayResize.Resize1D(ref rates, nsf);
                if (orig < nsf)
                {
                    for (int z = orig; z < nsf; z++)
                    {
                        rates[z] = 0.0034f;
                    }
                }
                death_rate = rates;
            }
        }

        /// <summary>
        /// Returns Name so the zone prints as its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    #endregion
}
