/*
 * Zooplankton constituent module built on WCTransportModule, holding flags, point sources and a
 * WQVZ array beside the zooplankton classes kept by the base. Resize requests for the count of
 * water-quality variables or of algae are passed on to every class. The module registers a JSON
 * file and the farm file. Reading loads only the JSON file. Writing goes through each registered
 * file that allows it and then writes the zplser series file. SpeciesTable lays the class
 * parameters out as a DataTable, one column per group.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Zooplankton;
using System.Collections.Generic;
using System.Data;

namespace EVRALIX.EFDC.Modules
{
    public class ZooplanktonModule : EVRALIX.EFDC.WCTransportModule<ZooplanktonClass, EVRALIX.Data.InputDataModels.Zooplankton.Zooplankton>, IResizableWithKind
    {
        #region Constantants

        #endregion

        #region Fields

        public int initial_flag;

        public int zoopl_interact_flag;

        public int number_point_sources;
        public List<PointSource> point_sources;

        public float[] WQVZ;
        #endregion

        #region Constructors

        /// <summary>
        /// Sets the FileIC and FileBC names and m_prec for this constituent.
        /// </summary>
        public ZooplanktonModule(Model model) : base(model, EVRALIX.EFDC.BoundaryConditions.ConstituentType.Zooplankton)
        {
            FileIC = "zoop.inp";
            FileBC = "zplser.inp";
            m_prec = 5;
        }

        #endregion

        #region Properties

        public override bool Enabled
        {
            get => base.Enabled;
            // The base flag is set first, and IC arrays are resized only when the module is
            // enabled. Disabling leaves the arrays as they are.
            set
            {
                base.Enabled = value;
                if (value)
                {
                    // presumably not really necessary, since this Module cannot be enabled if there are no related parameters
                    ResizeIcArrays();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies settings from another module, and a null source is ignored. Point sources and
        /// WQVZ are deep-cloned, so later edits to either module do not reach the other. Enabled is
        /// assigned last, so when it turns on, the setter resizes IC arrays after the classes have
        /// been copied.
        /// </summary>
        public void GetDataFrom(ZooplanktonModule zooph)
        {
            if (zooph == null)
            {
                return;
            }
            initial_flag = zooph.initial_flag;
            zoopl_interact_flag = zooph.zoopl_interact_flag;

            number_point_sources = zooph.number_point_sources;
            point_sources = zooph.point_sources.DeepClone();

            WQVZ = zooph.WQVZ.DeepClone();

            Classes = zooph.Classes.Clone();

            Enabled = zooph.Enabled;
        }

        /// <summary>
        /// Maps module-level resize kinds to per-class kinds, NumberOfWQVariables to NWQZ and
        /// NumberOfAlgae to NALGAE, using parameters[0] as the new count. Both handled kinds need
        /// at least one parameter, or the index throws. Other kinds are ignored.
        /// </summary>
        public void Resize(ResizeKind kind, params int[] parameters)
        {
            switch (kind)
            {
                case ResizeKind.NumberOfWQVariables:
                    ResizeArraysNWQZ(parameters[0]);
                    break;
                case ResizeKind.NumberOfAlgae:
                    ResizeArraysGrazing(parameters[0]);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each class resizes its own arrays. With no classes nothing happens.
        /// </summary>
        public void ResizeArraysNWQZ(int nwqz)
        {
            foreach (ZooplanktonClass item in Classes)
            {
                item.Resize(ResizeKind.NWQZ, nwqz);
            }
        }

        public void ResizeArraysGrazing(int nalgae)
        {
            foreach (ZooplanktonClass item in Classes)
            {
                item.Resize(ResizeKind.NALGAE, nalgae);
            }
        }

        #endregion

        #region Implemented Abstractions

        public override void InitializeHeaderArray()
        {
            // Cleared first, so repeated calls leave the single "zoop.inp" entry with an empty
            // value.
            header.Clear();
            header.Add("zoop.inp", "");
        }

        protected override System.Collections.Generic.List<EVRALIX.EFDC.Modules.IO.IModuleFile> CreateFiles()
        {
            // List order is the order WriteToFiles writes in. The farm file's ShouldWrite is
            // false, so it is skipped there.
            return new System.Collections.Generic.List<IModuleFile>
            {
                new ZooplanktonJsonFile(this, m_model),
                new ZooplanktonFarmFile(this, m_model),
            };
        }

        public override void ReadFromFiles(Model model, string path)
        {
            // A null or empty path reads nothing. Only the JSON file is read, and the farm file is
            // never read here.
            if (string.IsNullOrEmpty(path)) { return; }
            Files.Read<ZooplanktonJsonFile>(path);
        }

        public override void WriteToFiles(Model model, string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            foreach (var file in Files)
            {
                // Files whose ShouldWrite is false are skipped. Write itself also checks the flag.
                if (file.ShouldWrite)
                {
                    file.Write(strPath, fileFormat);
                }
            }

            {
                // The zplser series file is written after the module files whenever this method
                // runs, from WQModule.CWQSR with the grid's KC and NWQV. It always uses EEMS10,
                // whatever fileFormat is passed.
                new ZoopSrFile(m_model).WriteToFile(m_model.WQModule.CWQSR, DataSeriesType.Zooplankton, m_model.Grid.KC, m_model.WQModule.NWQV, strPath, Constants.Enums.InputFormat.EEMS10);
            }
        }

        /// <summary>
        /// (a,b) species table for .html doc(formatted)
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable SpeciesTable(EntityRepository<ZooplanktonClass> group)
        {
            System.Data.DataTable tableWQ = new System.Data.DataTable("group");
            // The label rows use the number of phytoplankton classes, while the value loop below
            // uses m_model.NALGAE. Rows line up only when the two counts are equal.
            int nAlgae = m_model.WQModule.SubModules.Phyto.Classes.Count;
            tableWQ.Columns.Add("Parameter");
            for (int i = 0; i < group.Count; i++)
            {
                tableWQ.Columns.Add(string.Format("Group {0}", i + 1));
            }
            System.Data.DataRow row = null;
            // Allocates 58 + nAlgae rows. With 3 algae that is 61 rows, and labels fill rows 0 to
            // 55: twelve fixed rows, three algae rows (12 to 14), maximum ingestion at 15, then
            // forty rows from 16 to 55.
            for (int i = 0; i < 57 + nAlgae + 1; i++)
            {
                row = tableWQ.NewRow();
                tableWQ.Rows.Add(row);
            }
            // first column - parameter names
            tableWQ.Rows[0][0] = "Name";

            tableWQ.Rows[1][0] = "Nitrogen to Carbon ratio (gN/gC)";
            tableWQ.Rows[2][0] = "Phosphorus to Carbon ratio (gP/gC)";
            tableWQ.Rows[3][0] = "Silica to Carbon ratio (gSi/gC)";
            tableWQ.Rows[4][0] = "Carbon threshold for grazing (gC/m³)";
            tableWQ.Rows[5][0] = "Prey density at which grazing is halved (gC/m³)";
            tableWQ.Rows[6][0] = "Critical DO below which death occurs (gDO/m³)";
            tableWQ.Rows[7][0] = "Zooplankton death at zero DO concentration";
            tableWQ.Rows[8][0] = "Utilization of LPOC";
            tableWQ.Rows[9][0] = "Utilization of RPOC";
            tableWQ.Rows[10][0] = "Utilization of DOC";
            tableWQ.Rows[11][0] = "Utilization of other zooplankton";
            // newR first points at the maximum-ingestion row, 12 + nAlgae. The increment below
            // moves it to the first of the forty temperature and fraction rows.
            int newR = 12 + nAlgae;
            for (int i = 0; i < nAlgae; i++)
            {
                // Algae rows take their labels from phytoplankton class names in class order, so
                // value column a must match class a.
                tableWQ.Rows[12 + i][0] = "Utilization of " + m_model.WQModule.SubModules.Phyto.Classes[i].Name;
            }
            tableWQ.Rows[12 + nAlgae][0] = "Max. ratio of zooplankton (g prey C/g zooplankton C/d):";
            newR++;
            tableWQ.Rows[newR][0] = "Lower optimal temperature for grazing (deg. C)";
            tableWQ.Rows[newR + 1][0] = "Upper optimal temperature for grazing (deg. C)";
            tableWQ.Rows[newR + 2][0] = "Effect of temperature below optimal on grazing";
            tableWQ.Rows[newR + 3][0] = "Effect of temperature above optimal on grazing";
            tableWQ.Rows[newR + 4][0] = "Reference temperature metabolism (deg. C)";
            tableWQ.Rows[newR + 5][0] = "Effect of temperature on metabolism";
            tableWQ.Rows[newR + 6][0] = "Metabolic rate at reference temperature (1/day)";
            tableWQ.Rows[newR + 7][0] = "Reference temperature for predation (deg. C)";
            tableWQ.Rows[newR + 8][0] = "Effect of temperature on predation";
            tableWQ.Rows[newR + 9][0] = "Predation rate at reference temperature (1/day)";
            tableWQ.Rows[newR + 10][0] = "Fraction of death carbon produced as DOC";
            tableWQ.Rows[newR + 11][0] = "Fraction of death carbon produced as LPOC";
            tableWQ.Rows[newR + 12][0] = "Fraction of death carbon produced as RPOC";
            tableWQ.Rows[newR + 13][0] = "Fraction of predated carbon produced as DOC";
            tableWQ.Rows[newR + 14][0] = "Fraction of predated carbon produced as LPOC";
            tableWQ.Rows[newR + 15][0] = "Fraction of predated carbon produced as RPOC";
            tableWQ.Rows[newR + 16][0] = "Fraction of basal metabolism phosphorus produced as DOP";
            tableWQ.Rows[newR + 17][0] = "Fraction of basal metabolism phosphorus produced as PO4";
            tableWQ.Rows[newR + 18][0] = "Fraction of death phosphorus produced as LPOP";
            tableWQ.Rows[newR + 19][0] = "Fraction of death phosphorus produced as RPOP";
            tableWQ.Rows[newR + 20][0] = "Fraction of death phosphorus produced as DOP";
            tableWQ.Rows[newR + 21][0] = "Fraction of death phosphorus produced as PO4";
            tableWQ.Rows[newR + 22][0] = "Fraction of predated phosphorus produced as LPOP";
            tableWQ.Rows[newR + 23][0] = "Fraction of predated phosphorus produced as RPOP";
            tableWQ.Rows[newR + 24][0] = "Fraction of predated phosphorus produced as DOP";
            tableWQ.Rows[newR + 25][0] = "Fraction of predated phosphorus produced as PO4";
            tableWQ.Rows[newR + 26][0] = "Fraction of basal metabolism nitrogen produced as DON";
            tableWQ.Rows[newR + 27][0] = "Fraction of basal metabolism nitrogen produced as NH4";
            tableWQ.Rows[newR + 28][0] = "Fraction of death nitrogen produced as LPON";
            tableWQ.Rows[newR + 29][0] = "Fraction of death nitrogen produced as RPON";
            tableWQ.Rows[newR + 30][0] = "Fraction of death nitrogen produced as DON";
            tableWQ.Rows[newR + 31][0] = "Fraction of death nitrogen produced as NH4";
            tableWQ.Rows[newR + 32][0] = "Fraction of predated nitrogen produced as LPON";
            tableWQ.Rows[newR + 33][0] = "Fraction of predated nitrogen produced as RPON";
            tableWQ.Rows[newR + 34][0] = "Fraction of predated nitrogen produced as DON";
            tableWQ.Rows[newR + 35][0] = "Fraction of predated nitrogen produced as NH4";
            tableWQ.Rows[newR + 36][0] = "Fraction of death silica produced as SU";
            tableWQ.Rows[newR + 37][0] = "Fraction of death silica produced as SA";
            tableWQ.Rows[newR + 38][0] = "Fraction of predated silica produced as SU";
            tableWQ.Rows[newR + 39][0] = "Fraction of predated silica produced as SA";
            // Name
            for (int i = 0; i < group.Count; i++)
            {
                tableWQ.Rows[0][i + 1] = group[i].Name;
                // Values are formatted with ToString, so the current culture sets the decimal
                // separator.
                tableWQ.Rows[1][i + 1] = group[i].stoichiometry.nitrogen_to_carbon_ratio.ToString();
                tableWQ.Rows[2][i + 1] = group[i].stoichiometry.phosphorus_to_carbon_ratio.ToString();
                tableWQ.Rows[3][i + 1] = group[i].stoichiometry.silica_to_carbon_ratio.ToString();
                tableWQ.Rows[4][i + 1] = group[i].grazing.prey_threshold.ToString();
                tableWQ.Rows[5][i + 1] = group[i].grazing.halved_grazing_prey_density.ToString();
                tableWQ.Rows[6][i + 1] = group[i].death.critical_DO.ToString();
                tableWQ.Rows[7][i + 1] = group[i].death.zero_DO_rate.ToString();
                tableWQ.Rows[8][i + 1] = group[i].grazing.utilization_of_LPOC.ToString();
                tableWQ.Rows[9][i + 1] = group[i].grazing.utilization_of_RPOC.ToString();
                tableWQ.Rows[10][i + 1] = group[i].grazing.utilization_of_DOC.ToString();
                tableWQ.Rows[11][i + 1] = group[i].grazing.utilization_of_ZOOPL.ToString();
                for (int a = 0; a < m_model.NALGAE; a++)
                {
                    // Algae utilizations are written only for indices the group's list holds. A
                    // shorter list leaves its remaining algae cells empty.
                    if (group[i].grazing.utilization_of_algae.Count > a)
                    {
                        tableWQ.Rows[12 + a][i + 1] = group[i].grazing.utilization_of_algae[a].ToString();
                    }
                }
                // Here newR starts from the algae count, and each value row adds 12 on top. With 3
                // algae, maximum ingestion lands on row 15 and lower optimal temperature on row
                // 16, the same rows the labels use.
                newR = m_model.NALGAE;
                tableWQ.Rows[newR + 12][i + 1] = group[i].grazing.maximum_ingestion_rate.ToString();
                newR++;
                tableWQ.Rows[newR + 12][i + 1] = group[i].grazing.optimal_temperature.lower_temperature.ToString();
                tableWQ.Rows[newR + 13][i + 1] = group[i].grazing.optimal_temperature.upper_temperature.ToString();
                tableWQ.Rows[newR + 14][i + 1] = group[i].grazing.optimal_temperature.lower_coefficient.ToString();
                tableWQ.Rows[newR + 15][i + 1] = group[i].grazing.optimal_temperature.upper_coefficient.ToString();
                tableWQ.Rows[newR + 16][i + 1] = group[i].metabolism.reference_temperature.ToString();
                tableWQ.Rows[newR + 17][i + 1] = group[i].metabolism.effect_of_temperature.ToString();
                tableWQ.Rows[newR + 18][i + 1] = group[i].metabolism.reference_rate.ToString();
                tableWQ.Rows[newR + 19][i + 1] = group[i].predation.reference_temperature.ToString();
                tableWQ.Rows[newR + 20][i + 1] = group[i].predation.effect_of_temperature.ToString();
                tableWQ.Rows[newR + 21][i + 1] = group[i].predation.reference_rate.ToString();
                tableWQ.Rows[newR + 22][i + 1] = group[i].death.fraction_of_carbon.DOC.ToString();
                tableWQ.Rows[newR + 23][i + 1] = group[i].death.fraction_of_carbon.LPOC.ToString();
                tableWQ.Rows[newR + 24][i + 1] = group[i].death.fraction_of_carbon.RPOC.ToString();
                tableWQ.Rows[newR + 25][i + 1] = group[i].predation.fraction_of_carbon.DOC.ToString();
                tableWQ.Rows[newR + 26][i + 1] = group[i].predation.fraction_of_carbon.LPOC.ToString();
                tableWQ.Rows[newR + 27][i + 1] = group[i].predation.fraction_of_carbon.RPOC.ToString();
                tableWQ.Rows[newR + 28][i + 1] = group[i].metabolism.fraction_of_phosphorus.DOP.ToString();
                tableWQ.Rows[newR + 29][i + 1] = group[i].metabolism.fraction_of_phosphorus.PO4.ToString();
                tableWQ.Rows[newR + 30][i + 1] = group[i].death.fraction_of_phosphorus.LPOP.ToString();
                tableWQ.Rows[newR + 31][i + 1] = group[i].death.fraction_of_phosphorus.RPOP.ToString();
                tableWQ.Rows[newR + 32][i + 1] = group[i].death.fraction_of_phosphorus.DOP.ToString();
                tableWQ.Rows[newR + 33][i + 1] = group[i].death.fraction_of_phosphorus.PO4.ToString();
                tableWQ.Rows[newR + 34][i + 1] = group[i].predation.fraction_of_phosphorus.LPOP.ToString();
                tableWQ.Rows[newR + 35][i + 1] = group[i].predation.fraction_of_phosphorus.RPOP.ToString();
                tableWQ.Rows[newR + 36][i + 1] = group[i].predation.fraction_of_phosphorus.DOP.ToString();
                tableWQ.Rows[newR + 37][i + 1] = group[i].predation.fraction_of_phosphorus.PO4.ToString();
                tableWQ.Rows[newR + 38][i + 1] = group[i].metabolism.fraction_of_nitrogen.DON.ToString();
                tableWQ.Rows[newR + 39][i + 1] = group[i].metabolism.fraction_of_nitrogen.NH4.ToString();
                tableWQ.Rows[newR + 40][i + 1] = group[i].death.fraction_of_nitrogen.LPON.ToString();
                tableWQ.Rows[newR + 41][i + 1] = group[i].death.fraction_of_nitrogen.RPON.ToString();
                tableWQ.Rows[newR + 42][i + 1] = group[i].death.fraction_of_nitrogen.DON.ToString();
                tableWQ.Rows[newR + 43][i + 1] = group[i].death.fraction_of_nitrogen.NH4.ToString();
                tableWQ.Rows[newR + 44][i + 1] = group[i].predation.fraction_of_nitrogen.LPON.ToString();
                tableWQ.Rows[newR + 45][i + 1] = group[i].predation.fraction_of_nitrogen.RPON.ToString();
                tableWQ.Rows[newR + 46][i + 1] = group[i].predation.fraction_of_nitrogen.DON.ToString();
                tableWQ.Rows[newR + 47][i + 1] = group[i].predation.fraction_of_nitrogen.NH4.ToString();
                tableWQ.Rows[newR + 48][i + 1] = group[i].death.fraction_of_silica.SU.ToString();
                tableWQ.Rows[newR + 49][i + 1] = group[i].death.fraction_of_silica.SA.ToString();
                tableWQ.Rows[newR + 50][i + 1] = group[i].predation.fraction_of_silica.SU.ToString();
                tableWQ.Rows[newR + 51][i + 1] = group[i].predation.fraction_of_silica.SA.ToString();
            }
            return tableWQ;
        }

        #endregion
    }
}
