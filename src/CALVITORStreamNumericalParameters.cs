/*
 * Holds the tunable numeric settings for stream calculations and exposes them to COM through
 * ISFAStreamNumericalParameters. These cover solver tolerances and limits, the start points, steps
 * and point counts for the dew pressure, hydrate and water dew curves, and the water-hydrocarbon
 * model switches and coefficients. Every property wraps a private field and raises PropertyChanged
 * only when the new value differs from the stored one, so listeners react only to real edits. The
 * constructor fills every field with a default directly, without events. Clone builds a fresh
 * default object and copies each field across through the setters, giving an independent copy with
 * no listeners attached.
 */
using System;
using System.Runtime.InteropServices;

using System.ComponentModel;

namespace CalriZa
{
	//Interface
	[Guid("C9C09533-FBB3-438C-9846-634D74220F13"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
	public interface ISFAStreamNumericalParameters
	{
		//Computation parameters
		double ConvergenceCriterion { get; set; }
		/// <summary>
		/// Because the interface is dual, COM clients bind to these members by their declaration
		/// order as well as by name, so adding, removing or reordering members changes the layout
		/// existing clients rely on.
		/// </summary>
		int IterationMaximumNumber { get; set; }
		double NonEvolutionCriterion { get; set; }
		double BranchingCriterion { get; set; }
		double InitialDampingFactor { get; set; }
		double PureThreshold { get; set; }
		double NormalizationThreshold { get; set; }
		double AirMolecularWeight { get; set; }

		//Hydrocarbon-water dew pressure curve parameters
		double PEStartPressure{ get; set; } 
		double PEStartTemperature{ get; set; }
		double PEPressureStep { get; set; }
		double PETemperatureStep { get; set; }
		double PEStopCriterion { get; set; }
		int PEPtsNumber { get; set; }

		//Hydrate line calculation parameters
		int HLPtsNumber { get; set; }

		//Water dew curve calculation parameters
		double WDEStartPressure { get; set; }
		double WDEStartTemperature { get; set; }
		int WDEPtsNumber { get; set; }

		//Water-hydrocarbon model parameters
		bool WaterHydrocarbonIsUsed { get; set; }
		/// <summary>
		/// SolA and SolB are plain coefficients with no range check; their defaults are set in the
		/// constructor.
		/// </summary>
		double SolA { get; set; }
		double SolB { get; set; }
		bool WaterHydrocarbonIsAutomatic { get; set; }

		//Clone the object
		CALVITORStreamNumericalParameters Clone();
	}

	//Object
	[Guid("F851CDFB-76F5-4A02-99AC-3FA65BE24BB2"), ComVisible(true), ClassInterface(ClassInterfaceType.None), ProgId("CalriZa.CALVITORStreamNumericalParameters")]
	public class CALVITORStreamNumericalParameters : ISFAStreamNumericalParameters, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised after a setter stores a value that differs from the previous one; the argument
		/// carries that property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Every setter passes its own property name as a string literal, so renaming a property
		/// also means updating its string, or listeners will receive the old name.
		/// </summary>
		private void NotifyPropertyChanged(String propertyName = "")
		{
			// With no subscribers the event is null and nothing is raised; a freshly built object,
			// including one returned by Clone, starts in this state.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		//Computation parameters
		private double _convergenceCriterion;
		/// <summary>
		/// Like every property below, the setter compares before storing, so assigning the current
		/// value does nothing and raises no event. The test on doubles is exact, so 1e-12 and
		/// 1.0000001e-12 count as different. NaN never equals itself, so assigning NaN raises the
		/// event on every assignment.
		/// </summary>
		public double ConvergenceCriterion
		{
			get { return _convergenceCriterion; }

			set
			{
				if (value != _convergenceCriterion)
				{
					_convergenceCriterion = value;
					NotifyPropertyChanged("ConvergenceCriterion");
				}
			}
		}

		private int _iterationMaximumNumber;
		/// <summary>
		/// No bounds are enforced here: zero or negative counts are stored as given.
		/// </summary>
		public int IterationMaximumNumber
		{
			get { return _iterationMaximumNumber; }

			set
			{
				if (value != _iterationMaximumNumber)
				{
					_iterationMaximumNumber = value;
					NotifyPropertyChanged("IterationMaximumNumber");
				}
			}
		}

		private double _nonEvolutionCriterion;
		public double NonEvolutionCriterion
		{
			get { return _nonEvolutionCriterion; }

			set
			{
				if (value != _nonEvolutionCriterion)
				{
					_nonEvolutionCriterion = value;
					NotifyPropertyChanged("NonEvolutionCriterion");
				}
			}
		}

		private double _branchingCriterion;
		public double BranchingCriterion
		{
			get { return _branchingCriterion; }

			set
			{
				if (value != _branchingCriterion)
				{
					_branchingCriterion = value;
					NotifyPropertyChanged("BranchingCriterion");
				}
			}
		}

		private double _initialDampingFactor;
		public double InitialDampingFactor
		{
			get { return _initialDampingFactor; }

			set
			{
				if (value != _initialDampingFactor)
				{
					_initialDampingFactor = value;
					NotifyPropertyChanged("InitialDampingFactor");
				}
			}
		}

		private double _pureThreshold;
		public double PureThreshold
		{
			get { return _pureThreshold; }

			set
			{
				if (value != _pureThreshold)
				{
					_pureThreshold = value;
					NotifyPropertyChanged("PureThreshold");
				}
			}
		}

		public double _normalizationThreshold;
		public double NormalizationThreshold
		{
			get { return _normalizationThreshold; }

			set
			{
				if (value != _normalizationThreshold)
				{
					_normalizationThreshold = value;
					NotifyPropertyChanged("NormalizationThreshold");
				}
			}
		}

		private double _airMolecularWeight;
		public double AirMolecularWeight
		{
			get { return _airMolecularWeight; }

			set
			{
				if (value != _airMolecularWeight)
				{
					_airMolecularWeight = value;
					NotifyPropertyChanged("AirMolecularWeight");
				}
			}
		}

		//Hydrocarbon-water dew pressure curve parameters
		private double _peStartPressure;
		/// <summary>
		/// The PE group gives the start pressure and temperature, pressure and temperature steps,
		/// stop criterion and point count for the hydrocarbon-water dew pressure curve; the setters
		/// accept any value, including zero or negative steps.
		/// </summary>
		public double PEStartPressure
		{
			get { return _peStartPressure; }

			set
			{
				if (value != _peStartPressure)
				{
					_peStartPressure = value;
					NotifyPropertyChanged("PEStartPressure");
				}
			}
		} 

		private double _peStartTemperature;
		public double PEStartTemperature
		{
			get { return _peStartTemperature; }

			set
			{
				if (value != _peStartTemperature)
				{
					_peStartTemperature = value;
					NotifyPropertyChanged("PEStartTemperature");
				}
			} 
		}

		private double _pePressureStep;
		public double PEPressureStep
		{
			get { return _pePressureStep; }

			set
			{
				if (value != _pePressureStep)
				{
					_pePressureStep = value;
					NotifyPropertyChanged("PEPressureStep");
				}
			}
		}

		private double _peTemperatureStep;
		public double PETemperatureStep
		{
			get { return _peTemperatureStep; }

			set
			{
				if (value != _peTemperatureStep)
				{
					_peTemperatureStep = value;
					NotifyPropertyChanged("PETemperatureStep");
				}
			}
		}

		private double  _peStopCriterion;
		public double PEStopCriterion
		{
			get { return _peStopCriterion; }

			set
			{
				if (value != _peStopCriterion)
				{
					_peStopCriterion = value;
					NotifyPropertyChanged("PEStopCriterion");
				}
			}
		}

		private int _pePtsNumber;
		public int PEPtsNumber
		{
			get { return _pePtsNumber; }

			set
			{
				if (value != _pePtsNumber)
				{
					_pePtsNumber = value;
					NotifyPropertyChanged("PEPtsNumber");
				}
			}
		}

		//Hydrate line calculation parameters
		private int _hlPtsNumber;
		/// <summary>
		/// Point count for the hydrate line, stored as given with no range check.
		/// </summary>
		public int HLPtsNumber
		{
			get { return _hlPtsNumber; }

			set
			{
				if (value != _hlPtsNumber)
				{
					_hlPtsNumber = value;
					NotifyPropertyChanged("HLPtsNumber");
				}
			}
		}

		//Water dew curve calculation parameters
		private double _wdeStartPressure;
		/// <summary>
		/// The water dew curve start values default to the same pressure and temperature as the PE
		/// curve but are held in separate fields, so either can be changed without affecting the
		/// other.
		/// </summary>
		public double WDEStartPressure
		{
			get { return _wdeStartPressure; }

			set
			{
				if (value != _wdeStartPressure)
				{
					_wdeStartPressure = value;
					NotifyPropertyChanged("WDEStartPressure");
				}
			}
		}

		private double _wdeStartTemperature;
		public double WDEStartTemperature
		{
			get { return _wdeStartTemperature; }

			set
			{
				if (value != _wdeStartTemperature)
				{
					_wdeStartTemperature = value;
					NotifyPropertyChanged("WDEStartTemperature");
				}
			}
		}

		private int _wdePtsNumber;
		public int WDEPtsNumber
		{
			get { return _wdePtsNumber; }

			set
			{
				if (value != _wdePtsNumber)
				{
					_wdePtsNumber = value;
					NotifyPropertyChanged("WDEPtsNumber");
				}
			}
		}

		//Water-hydrocarbon model parameters
		private bool _waterHydrocarbonIsUsed;
		/// <summary>
		/// Boolean setters follow the same pattern, so setting a flag to its current value raises
		/// nothing.
		/// </summary>
		public bool WaterHydrocarbonIsUsed
		{
			get { return _waterHydrocarbonIsUsed; }

			set
			{
				if (value != _waterHydrocarbonIsUsed)
				{
					_waterHydrocarbonIsUsed = value;
					NotifyPropertyChanged("WaterHydrocarbonIsUsed");
				}
			}
		}

		private double _solA;
		public double SolA
		{
			get { return _solA; }

			set
			{
				if (value != _solA)
				{
					_solA = value;
					NotifyPropertyChanged("SolA");
				}
			}
		}

        private double _solB;
        public double SolB
        {
            get { return _solB; }

            set
            {
                if (value != _solB)
                {
                    _solB = value;
                    NotifyPropertyChanged("SolB");
                }
            }
        }

        /// <summary>
        /// This flag and WaterHydrocarbonIsUsed are independent here; no code in this class ties
        /// one to the other.
        /// </summary>
        private bool _waterHydrocarbonIsAutomatic;
        public bool WaterHydrocarbonIsAutomatic
        {
            get { return _waterHydrocarbonIsAutomatic; }

            set
            {
                if (value != _waterHydrocarbonIsAutomatic)
                {
                    _waterHydrocarbonIsAutomatic = value;
                    NotifyPropertyChanged("WaterHydrocarbonIsAutomatic");
                }
            }
        }

        /// <summary>
        /// Assigns the backing fields rather than the properties, so construction never raises
        /// PropertyChanged. A new property needs a default here and a matching line in Clone, or
        /// its copy keeps only the default.
        /// </summary>
        public CALVITORStreamNumericalParameters()
		{
			//Computation parameters
			_convergenceCriterion = 1e-12;
			_iterationMaximumNumber = 100;
            _nonEvolutionCriterion = 1e-5;
			_branchingCriterion = 1e-4;
			_initialDampingFactor = 1.0;
			_pureThreshold = 0.999999;
			_normalizationThreshold = 1e-6;
			_airMolecularWeight = 28.96443;

			//Hydrocarbon-water dew pressure curve parameters
			_peStartPressure = 1.0; //bar
			// Units appear only in these inline comments; the step, criterion and count fields
			// carry none in code.
			_peStartTemperature = 298.15; //K
			_pePressureStep = 0.5;
			_peTemperatureStep = 0.5;
			_peStopCriterion = 5.0; //bar
			_pePtsNumber = 50;

			//Hydrate line calculation parameters
			_hlPtsNumber = 50;

			//Water dew curve calculation parameters
			_wdeStartPressure = 1.0; //bar
			_wdeStartTemperature = 298.15; //K
			_wdePtsNumber = 50;

			//Water-hydrocarbon model parameters
			_waterHydrocarbonIsUsed = true;
			// Default coefficients for the water-hydrocarbon model, copied unchanged by Clone.
			_solA = 6.25043;
			_solB = 4015.3;
			_waterHydrocarbonIsAutomatic = true;
		}

		/// <summary>
		/// Starts from a default-constructed object, so every field already holds a value, then
		/// overwrites each field from this instance. A field left out here keeps its default in the
		/// copy.
		/// </summary>
		public CALVITORStreamNumericalParameters Clone()
		{
			CALVITORStreamNumericalParameters myResult = new CALVITORStreamNumericalParameters();

			//Computation parameters
			myResult.ConvergenceCriterion = this._convergenceCriterion;
			myResult.IterationMaximumNumber = this._iterationMaximumNumber;
			myResult.NonEvolutionCriterion = this._nonEvolutionCriterion;
			myResult.BranchingCriterion = this._branchingCriterion;
			myResult.InitialDampingFactor = this._initialDampingFactor;
			myResult.PureThreshold = this._pureThreshold;
			myResult.NormalizationThreshold = this._normalizationThreshold;
			myResult.AirMolecularWeight = this._airMolecularWeight;

			//Hydrocarbon-water dew pressure curve parameters
			myResult.PEStartPressure = this._peStartPressure;
			myResult.PEStartTemperature = this._peStartTemperature;
			myResult.PEPressureStep = this._pePressureStep;
			myResult.PETemperatureStep = this._peTemperatureStep;
			myResult.PEStopCriterion = this._peStopCriterion;
			myResult.PEPtsNumber = this._pePtsNumber;

			//Hydrate line calculation parameters
			myResult.HLPtsNumber = this._hlPtsNumber;

			//Water dew curve calculation parameters
			myResult.WDEStartPressure = this._wdeStartPressure;
			myResult.WDEStartTemperature = this._wdeStartTemperature;
			myResult.WDEPtsNumber = this._wdePtsNumber;
			
			//Water-hydrocarbon model parameters
			myResult.WaterHydrocarbonIsUsed = this._waterHydrocarbonIsUsed;
			myResult.SolA = this._solA;
			myResult.SolB = this._solB;
			myResult.WaterHydrocarbonIsAutomatic = this._waterHydrocarbonIsAutomatic;


			//Return new object
			return myResult;
		}
	}
}
