/*
 * Holds per-cell groundwater input and drives its file reading and writing. The two per-cell
 * arrays are sized to Grid.LC when the module is built and are passed to Grid.UpdateCellArray when
 * cells change. Files is built lazily. ReadInputGroundwater reads those files, moves the model
 * past their names, sets LayerCnt, reads the series file and, when the JSON input asks for it,
 * loads the time-varying seepage field. Class names come separately from an INI-style project
 * file.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions.IO.Groundwater;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Groundwater;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;

namespace EVRALIX.EFDC
{
	[Serializable]
	public class GroundwaterModule
	{
		private Model m_model;

		public int[] GWSeries;
		public float[] GWFactor;
		public int LayerCnt;
		public int ISGWIE;
		public float DAGWZ;
		public float RIFTRM;
		private List<IModuleFile> _files;
		/// <summary>
		/// Built on first access and then cached. The order gwater, gwmap, gwseep is the order in
		/// which ReadFromFiles and WriteToFiles visit the files.
		/// </summary>
		public IReadOnlyList<IModuleFile> Files => _files ?? (_files = CreateFiles());
		private List<IModuleFile> CreateFiles() {
			return
			[
				new GWaterFile(this, m_model),
				new GWMapFile(this, m_model),
				new GWSeepFile(this, m_model)
			];
			}

        public List<Cell> Cells = new List<Cell>();

        public List<GWSeepage> Classes = new List<GWSeepage>();

        public Dictionary<string, string> header = new Dictionary<string, string>();

		public float RNPOR = 1e-12f;

		public GroundwaterModule(Model model)
		{
			m_model = model;
			GWSeries = new int[m_model.Grid.LC];
			GWFactor = new float[m_model.Grid.LC];
			for (int i = 0; i < m_model.Grid.LC; i++)
			{
				GWSeries[i] = 0;
				GWFactor[i] = 0;
			}
			InitializeHeaderArray();
		}

		/// <summary>
		/// Clears first because Dictionary.Add throws on a key that is already present. A second
		/// call therefore resets all four entries.
		/// </summary>
		public void InitializeHeaderArray()
		{
			header.Clear();
			header.Add("gwater.inp", "");
			header.Add("gwmap.inp", "");
			header.Add("gwseep.inp", "");
			header.Add("gwser.inp", "");
		}

		[JsonIgnore]
		public float[] GWMap
		{
			// Returns a fresh float copy of GWSeries on each get, so series 3 becomes 3.0.
			// JsonIgnore keeps this derived value out of serialized output.
			get
			{
				float[] result = new float[m_model.Grid.LC];
				for (int i = 0; i < m_model.Grid.LC; i++)
				{
					result[i] = GWSeries[i];
				}

				return result;
			}
		}

		public virtual void UpdateCellIndices()
		{
			// Both arrays are passed by ref, so the grid may replace them with new arrays.
			m_model.Grid.UpdateCellArray(ref GWSeries, 0);
			m_model.Grid.UpdateCellArray(ref GWFactor, 0f);
		}

		public void ReadFromFiles(string directory)
		{
			foreach(var file in Files)
			{
				if (file.ShouldRead)
					file.Read(directory);
			}
		}

		public void WriteToFiles(string directory,InputFormat format = InputFormat.EEMS10)
		{
			foreach(var file in Files)
			{
				if(file.ShouldWrite)
				file.Write(directory,format);
			}
		}

		public void ReadClass_EE()
		{
			string filename;
			Dictionary<string, string> lines = new Dictionary<string, string>();

			if (m_model == null)
				return;

            // EFDC.EE is read first, and EFDC.DS only when EFDC.EE is missing. With neither file
            // the class names stay as they were.
            filename = Path.Combine(m_model.WorkPath, "EFDC.EE");
            if (!File.Exists(filename))
                filename = Path.Combine(m_model.WorkPath, "EFDC.DS");

            if (!File.Exists(filename))
				return;

			using (IniFile ff = new IniFile(filename))
			{
				string section = "Seepage";
				// Fills only the Classes entries that already exist. Keys are 1-based, so
				// Classes[0] reads Class_1_ID.
				for (var i = 0; i < Classes.Count; i++)
				{
					lines = ff.ReadSection(section);
					if (lines.Count > 0)
					{
						Classes[i].Name = ff.ReadString(section,
							String.Format("Class_{0}_ID", i + 1), "");
						Classes[i].Desc = ff.ReadString(section,
							String.Format("Class_{0}_Desc", i + 1), "");
					}
				}
			}
		}

		public void ReadInputGroundwater(string folder, string msg, Model model)
		{
			foreach (IModuleFile file in Files)
			{
				if (file.ShouldRead)
					file.Read(folder);
			}
			model.MoveForward("gwater.inp", "gwseep.inp", "gwmap.inp");
			// Four plus the tracer count, NSED, NSND and the chemical class count. For example, 2,
			// 1, 1 and 0 give 8.
			LayerCnt = 4 + model.TracerModule.ClassCount + model.NSED + model.NSND + model.ChemFate.ClassCount;
			new GwSerFile(model).Read(folder);
			model.MoveForward("gwser.inp");
			if (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater > 0)
			{
				IODiagnostic.Instance.SetText(msg + "gwspfld", true);
				// Builds the path from model.WorkPath, not from the folder argument. An existing
				// model.Seepage is reused, not replaced.
				string filename = System.IO.Path.Combine(model.WorkPath, "gwspfld");
				model.Seepage = model.Seepage 
					?? new EfdcField(model, FieldDataType.Groundwater, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, filename);
				model.Seepage.ReadFromFile();
			}
		}
	}

    public class GWSeepage
    {
        public string Desc = "";
        private int id;
        public string Name = "";
        public float Seepage = 0.0f;

        public GWSeepage(int id)
        {
            // GWSeepage(2) gets the name Class 2, which ToString returns.
            Name = string.Format("Class {0}", id);
        }

        public override string ToString()
        {
            return Name;
        }
    }


    public class HabitatType
	{
		public string Desc;
		public int iParam;
        public Parameter.Parameter Par;
        public int Class;
        public float Other;
        public double vMin;
		public double vMax;
		public int KMin;
		public int KMax;
		public int Layer;
		public bool ShowValues;
		/// <summary>
		/// Starts at -1, while every other field keeps its default value.
		/// </summary>
		public int ClassWQ = -1;

		public HabitatType()
		{
		}
	}

	public class HSCType : HabitatType
	{
		public TimeSeriesData HSC;

		public HSCType()
		{
		}
	}
}
