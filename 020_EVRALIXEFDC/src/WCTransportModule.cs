/*
 * Holds the initial conditions of a water column constituent that has one or more classes, as an
 * array indexed by class, cell and layer, and reads and writes them through its module files. The
 * control data owns the class repository. Setting either the control data or the repository
 * unhooks the old classes from the grid mediator, subscribes to add and remove events on the new
 * repository, and registers each class's initial-condition data with the mediator. As a result,
 * classes added later are kept in step with grid changes. It also computes volume-weighted
 * statistics of a field and picks out slices of IC by cell or by layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows.Forms;

using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.WCTransport;

using EVRALIX.Common.SystemHelpers;

using static EVRALIX.EFDC.Constants.Enums;

using FastDeepCloner;


namespace EVRALIX.EFDC
{
	/// <summary>
	/// This is the WCTransportModule that handles the needed IC along with output data
	/// Used incase of Multi Class
	/// </summary>
	public class WCTransportModule<T, U> : ControlDataContainer<U>, IEfdcModule
		where T : BaseConstituentClass, IConstituentInitialConditions, ICloneable, new()
		where U : IConstituentControl<T>, new()
	{
		private EntityRepository<T> _wiredClasses;
		private U _controlData;
		protected Model m_model;
		protected int m_prec;
		public float[][][] IC;
		public float[][] ICStats;
		public string FileIC;
		public string FileBC;
		private List<IModuleFile> _files;

		/// <summary>
		/// Gets or sets the mediator.
		/// </summary>
		/// <value>
		/// The mediator.
		/// </value>
		public GridMediator Mediator { get; set; }
		// Switched on and off through the control data's IsActive, the flag the input files keep (as
		// LPTModule does), so a module switched on is saved, and read back, switched on.
		public virtual bool Enabled { get => ControlData.IsActive; set => ControlData.IsActive = value; }

		protected virtual void OnClassAdded(object sender, EntityEventArgs<T> e)
		{
			// A new class's IC data is registered, then "GridSizeUpdated" is sent so the mediator
			// can size it to the current grid.
			Mediator?.RegisterComponent(e.Entity.InitialConditions?.Data);
			Mediator?.Notify("GridSizeUpdated");
		}
		protected virtual void OnClassRemoved(object sender, EntityEventArgs<T> e)
		{
			Mediator?.UnregisterComponent(e.Entity.InitialConditions?.Data);
		}

		protected internal void WireUpCallbacks()
		{
			// The reference check stops the handlers from being subscribed twice to the same
			// repository, which would register each added class twice.
			var newRepo = ControlData?.Classes;
			if (ReferenceEquals(newRepo, _wiredClasses)) return;

			// The old repository is unsubscribed first, so its events no longer reach this module.
			if (_wiredClasses != null)
			{
				_wiredClasses.EntityAdded -= OnClassAdded;
				_wiredClasses.EntityRemoved -= OnClassRemoved;
			}

			_wiredClasses = newRepo;

			if (_wiredClasses != null)
			{
				_wiredClasses.EntityAdded += OnClassAdded;
				_wiredClasses.EntityRemoved += OnClassRemoved;
			}
		}

		private void UnregisterClasses(IEnumerable<T> classes)
		{
			// With no mediator or no classes there is nothing to unregister.
			if (Mediator == null || classes == null) return;
			foreach (var cls in classes)
				Mediator.UnregisterComponent(cls.InitialConditions?.Data);
		}

		public virtual void ReleaseFromMediator()
		{
			// Unregister IC observers from Mediator
			UnregisterClasses(Classes);
			Mediator = null;
		}

		public EntityRepository<T> Repository => ControlData.Classes;

		public List<ConcentrationDataSeries> DataSeries { get; set; }

		/// <summary>
		/// need this sub to generate control data
		/// </summary>
		public override U ControlData
        {
            get
            {
                // The getter never returns null: a fresh U is made on first access.
                if (_controlData == null)
                {
                    _controlData = new U();
                }
                return _controlData;
			}
            set
            {
                // The old classes are unregistered only when a different object replaces them.
                // Events are rewired and the current mediator re-registers the new classes.
                var old = _controlData;
                _controlData = value;
                if (!ReferenceEquals(old, value))
                    UnregisterClasses(old?.Classes);
                WireUpCallbacks();
                RegisterWithMediator(Mediator);
			}
		}
		/// <summary>
		/// Gets or sets the classes (Delegates to ControlData.Classes).
		/// </summary>
		/// <value>
		/// The classes.
		/// </value>
		public EntityRepository<T> Classes
		{
			get => ControlData?.Classes;
			set
			{
				// ControlData is never null here, because its getter creates one on demand.
				var old = ControlData.Classes;
				ControlData.Classes = value;
				if (!ReferenceEquals(old, value))
				{
					UnregisterClasses(old);
					WireUpCallbacks();
					RegisterWithMediator(Mediator);  // re-register with new Mediator
				}
				else
				{
					WireUpCallbacks();  // wire events even if same repo
				}
			}
		}

		public int NumberOfTimeSeries { get; set; }

		public int m_NC
        {
            get
            {
                // Returns 0 when there is no repository; IC's first dimension is sized from this
                // count.
                return Classes?.Count ?? 0;
			}
		}

		[JsonIgnore]
		public Model Model { get => m_model; set => m_model = value; }

		public WCTransportModule(Model model, ConstituentType type)
			: this()
		{
			// this() has already installed a default U. The model and mediator are set after that,
			// and IC is then sized to the current grid (classes × LC × KC).
			m_model = model;
			m_type = type;
			Mediator = model.Mediator;
			ResizeIcArrays();
			InitializeHeaderArray();
		}

		protected ConstituentType m_type = ConstituentType.Salinity;
		public Dictionary<string, string> header = new Dictionary<string, string>();

		public WCTransportModule(U controlData)
		{
			ControlData = controlData;
		}

		public WCTransportModule(GridMediator mediator, U controlData = default)
		{
			Mediator = mediator;
			ControlData = controlData != null ? controlData : new U();
		}

		protected WCTransportModule()
		{
			// During construction _controlData is still null, so a new U is installed through the
			// setter, which also wires the repository events.
			if (_controlData == null)
			{
				ControlData = new U();
			}
		}

		public virtual void UpdateCellIndices(float value = float.NaN)
		{
			m_model.Grid.UpdateCellArray(ref IC, value);
		}

		public virtual void ResizeWCLayers(int KC)
		{
			try
			{
				ArrayResize.Resize3D(ref IC, m_NC, m_model.Grid.LC, KC);
			}
			catch (Exception)
			{
			}
		}

		public virtual void ResizeArrays() => ResizeIcArrays();

		public void ResizeIcArrays()
		{
			// IC is sized as m_NC × LC × KC.
			int lc = m_model.Grid.LC;
			int kc = m_model.Grid.KC;
			ArrayResize.Resize3D(ref IC, m_NC, lc, kc);
		}

		public void Validate()
		{
			foreach (var cls in Classes)
				cls.Validate();
		}

		public virtual void InitializeHeaderArray()
		{
			// Cleared first because Dictionary.Add throws on a key that is already present.
			header.Clear();
			header.Add("salt.inp", "");
			header.Add("temp.inp", "");
			header.Add("sfl.inp", "");
			header.Add("toxw.inp", "");
			header.Add("sedw.inp", "");
			header.Add("sndw.inp", "");
			header.Add("wqici.inp", "");
		}

		/// <summary>
		/// Volume weighted statistics of a water column field.
		/// Returns average, minimum, maximum, count, total volume and total mass.
		/// </summary>
		public float[] WCAverage(float[][] data, int lyrcnt = -1, bool[] selectedCells = null, bool[] selectedLayers = null, bool isToxPar = false)
		{
			// Each layer with positive volume and a non-NaN value adds volume×value to the mass.
			// For example, volumes 2 and 3 with values 10 and 20 give mass 80, volume 5 and
			// average 16. The result is [average, min, max, count, volume, mass].
			int kc = m_model.Grid.KC;
			float average = 0f;
			float count = 0f;
			float totalMass = 0f;
			float totalVolume = 0f;
			float minValue = float.MaxValue;
			float maxValue = float.MinValue;

			if (data != null)
			{
				for (int l = 0; l < m_model.Grid.LC; l++)
				{
					if (selectedCells != null && !selectedCells[l]) continue;

					// Toxic-particle fields start at layer 0, while other fields start at the
					// cell's bottom active layer KL (1-based, hence the -1).
					int kStart = isToxPar ? 0 : m_model.Grid.Cells[l].KL - 1;
					// -1 means all kc layers (indices below kc). It is replaced at the first cell and then
					// holds for all cells.
					if (lyrcnt == -1) lyrcnt = kc;

					for (int k = kStart; k < lyrcnt; k++)
					{
						// Only cells deeper than Model.HOFF, and layers that are selected when a
						// layer mask is given, take part.
						if (m_model.Grid.Cells[l].Depth > Model.HOFF && (selectedLayers == null || selectedLayers[k]))
						{
							float volume = m_model.Grid.CellLayerVolume(l, k, float.NaN);
							float value = data[l][k];
							if (float.IsNaN(volume) || volume <= 0f || float.IsNaN(value)) continue;

							totalMass += volume * value;
							totalVolume += volume;
							count++;
							if (minValue > value) minValue = value;
							if (maxValue < value) maxValue = value;
						}
					}
				}
			}

			if (totalVolume > 0f)
			{
				// When every value is equal, the minimum is returned directly instead of
				// mass/volume, which could differ from it by float rounding.
				average = minValue == maxValue ? minValue : totalMass / totalVolume;
				return new float[] { average, minValue, maxValue, count, totalVolume, totalMass };
			}
			// With no contributing volume, min and max are reported as 0 rather than as their
			// float.MaxValue and MinValue sentinels.
			return new float[] { average, 0f, 0f, count, totalVolume, totalMass };
		}

		public float Statistics(float[][][] data)
		{
			float total = 0f;
			if (data == null) return total;

			// ICStats keeps the full statistics row per class, and the return value is the sum of
			// the class averages.
			ICStats = new float[data.Length][];
			for (int n = 0; n < data.Length; n++)
			{
				ICStats[n] = WCAverage(data[n], -1, null, null, false);
				total += ICStats[n][0];
			}
			return total;
		}

		public float[] GetIC(int clsIdx, int layerIdx, float fixedlevel)
		{
			int lc = m_model.Grid.LC;
			var result = new float[lc];
			for (int l = 0; l < lc; l++)
			{
				Cell cell = m_model.Grid.Cells[l];
				// Each cell's layer profile for the class is reduced to one value by
				// VerticalAggregation, and only element 0 of its result is kept.
				var values = VerticalAggregation.AggregationWCbyCell(m_model, cell, layerIdx, IC[clsIdx][l], cell.Depth, cell.BELV, fixedlevel);
				result[l] = values[0];
			}
			return result;
		}

		public float[][] GetIC(int cellIdx)
		{
			float[][] result = null;
			// Returns null when there are no classes. Otherwise it returns a class × KC copy of
			// the layers of one cell.
			if (m_NC < 1) return result;

			int kc = m_model.Grid.KC;
			ArrayResize.Resize2D(ref result, m_NC, kc);
			for (int n = 0; n < m_NC; n++)
			{
				for (int k = 0; k < kc; k++)
					result[n][k] = IC[n][cellIdx][k];
			}
			return result;
		}

		public void SetConstantIC(ref float[][] IC, int NK, float value)
		{
			int lc = m_model.Grid.LC;
			for (int l = 0; l < lc; l++)
			{
				// Only layers 0 to NK-1 of every cell are overwritten.
				for (int k = 0; k < NK; k++)
					IC[l][k] = value;
			}
		}

		public void SetConstantIC(ref float[][][] IC, float value, int kc, int lc)
		{
			if (IC == null || IC.GetLength(0) != lc)
				ArrayResize.Resize3D(ref IC, m_NC, lc, kc);

			// Only classes whose Icflag is 0 get the constant; the other classes keep their
			// current IC values.
			for (int n = 0; n < m_NC; n++)
			{
				if (Classes[n].InitialConditions.Icflag == 0)
					SetConstantIC(ref IC[n], kc, value);
			}
		}

		public virtual void ReadFromFiles(Model model, string strPath)
		{
			float constantValue = 0f;
			bool readFile = true;

			// For temperature, the file is skipped only when both TransportOption and Icflag are
			// 0. For salinity, the file is skipped whenever Icflag is 0.
			if (m_type == ConstituentType.Temperature)
			{
				if (model.TempModule.ControlData.TransportOption == 0 && model.TempModule.ControlData.InitialConditions.Icflag == 0)
					readFile = false;
				constantValue = model.TempModule.ControlData.InitialConditions.IcConstant;
			}
			else if (m_type == ConstituentType.Salinity)
			{
				if (model.SaltModule.ControlData.InitialConditions.Icflag == 0)
					readFile = false;
				constantValue = model.SaltModule.ControlData.InitialConditions.IcConstant;
			}

			// IC is sized before any read, so the file readers and SetConstantIC below fill an
			// array that already matches the grid.
			ArrayResize.Resize3D(ref IC, m_NC, model.Grid.LC, model.Grid.KC);
			if (string.IsNullOrEmpty(strPath)) return;

			string fileName = Path.Combine(strPath, FileIC);
			if (File.Exists(fileName) && readFile)
			{
				foreach (var f in Files)
					if (f.ShouldRead)
						f.Read(strPath);

				// After a temperature read, an Icflag of 0 is switched to 1 when the min and max
				// of class 0 differ. This means the file held a spatially varying field.
				if (m_type == ConstituentType.Temperature)
				{
					QAModule.CheckTempIC(IC);
					InitialConditionsBase ic = model.TempModule.ControlData.InitialConditions;
					if (ic.Icflag == 0)
					{
						var stats = WCAverage(IC[0], -1, null, null, false);
						if (stats[1] != stats[2])
							ic.Icflag = 1;
					}
				}
			}
			else
			{
				// Reached when the IC file is missing or reading is turned off. The constant goes
				// into classes whose Icflag is 0.
				SetConstantIC(ref IC, constantValue, model.Grid.KC, model.Grid.LC);
			}
		}

		public virtual void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
		{
			foreach (var f in Files)
				if (f.ShouldWrite)
					f.Write(strPath, fileFormat);
		}

		public void SetICFlag(int flag)
		{
			if (Classes == null) return;
			foreach (var cls in Classes)
				cls.InitialConditions.Icflag = flag;
		}

		public virtual void RegisterWithMediator(GridMediator mediator)
		{
			// A null argument keeps the mediator already set.
			if (mediator != null)
				Mediator = mediator;

			if (Mediator == null || Classes == null) return;

			foreach (var cls in Classes)
				Mediator.RegisterComponent(cls.InitialConditions?.Data);

			// Sent once after all classes are registered.
			Mediator.Notify("GridSizeUpdated");
		}

		public virtual void RegisterWithMediatorRecursive(GridMediator mediator)
		{
			RegisterWithMediator(mediator);
			// Submodules get this module's Mediator, which the call above may just have replaced.
			ModuleHierarchyHelper.ForEachSubModuleRecursive(this, submodule => submodule.RegisterWithMediator(Mediator));
		}

		public virtual IReadOnlyList<IModuleFile> Files
		{
			get
			{
				// The list is built only once a model is set. Until then an empty list is returned
				// without caching, so a later call after the model is assigned still builds the
				// files. m_NC and m_prec are passed as values at that moment.
				if (_files == null && m_model != null)
					_files = CreateFiles();
				return (IReadOnlyList<IModuleFile>)_files ?? Array.Empty<IModuleFile>();
			}
		}

		protected virtual List<IModuleFile> CreateFiles() => new()
		{
			new WCTransportICFile<T, U>(this, m_model, m_type, m_NC, m_prec)
		};
	}
}
