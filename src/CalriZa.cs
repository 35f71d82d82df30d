/*
 * Models one fluid stream with a native PPR78 wrapper. The stream holds a list of compounds: a
 * fixed first compound that the code treats as water, followed by the dry compounds. The
 * composition is kept in three linked forms: dry percentages, wet percentages and molar fractions.
 * The usual order of calls is to choose the dry compounds, set dry or wet amounts, set two of
 * temperature, pressure, enthalpy and entropy, run TPFlash, HPFlash or SPFlash, and then read
 * phase or gas properties. CalculatorInitialization pushes the compound list and the model
 * parameters into the lazily created wrapper whenever either changes. Setters and composition
 * methods discard flash results and cached properties, and the reset methods size every
 * per-compound array to the compound count.
 */
using CALVITORStreamCommon;       // for PPR78 property framework and database
using SFAStreamCommon;         // for temperature-dependent properties
using System.Runtime.InteropServices;   // for COM declarations

using System.Linq;
using CALVITORStreamWrapper;      // for library dll binding

using System;                // for common types and functions
using System.Collections.Generic;

using System.IO;             // for path management
using System.Reflection;

using System.Data;           // for database framework
using System.Data.SQLite;    // for database connections

namespace CalriZa
{
    /// <summary>
    /// Exposed to COM with a fixed class GUID and ProgID and no generated class interface, so COM
    /// clients reach it through ICalriZa.
    /// </summary>
    [ComVisibleAttribute(true)]
    [GuidAttribute("18B7E26E-3484-4C85-8E08-2451E685DD30")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ProgIdAttribute("CalriZa.CalriZa")]
    public class CalriZa : ICalriZa
    {
        private int _thermodynamicCode;
        private SFAPPR78StreamWrapper _modelWrapper;
        /// <summary>
        /// Compounds in model order. Index 0 is the compound each constructor adds first, which
        /// HasWater and the dry-basis methods treat as water. Indices 1..n-1 are the dry compounds
        /// in the order given. Every per-compound array below is indexed against this list.
        /// </summary>
        private List<SFAStreamCompound> _compounds;
        /// <summary>
        /// Owned parameter set whose PropertyChanged event is wired to
        /// NumericalParametersPropertyChanged, so editing it invalidates caches or rebuilds the
        /// model.
        /// </summary>
        private CALVITORStreamNumericalParameters _numericalParameters;
        /// <summary>
        /// NaN means not set. The setter does not reset flash results, and MixedWith and
        /// CloneFromGasPhase are the methods here that use it in a calculation.
        /// </summary>
        private double _calculationFlowrate;
        /// <summary>
        /// Temperature, pressure, mass enthalpy and mass entropy specifications, each NaN when
        /// unknown. Each flash reads two of them and writes or clears the others.
        /// </summary>
        private double _calculationTemperature;
        private double _calculationPressure;
        private double _calculationEnthalpy;
        private double _calculationEntropy;
        /// <summary>
        /// Selects the liquid-liquid-vapor flash routines and result arrays instead of the
        /// liquid-vapor ones. Getters throw when asked for the arrays of the other mode.
        /// </summary>
        private bool _flashIsLLV;

        /// <summary>
        /// True only between a completed flash and the next ResetFlashResults. Every phase getter
        /// checks it first.
        /// </summary>
        private bool _mixtureIsFlashed;
        /// <summary>
        /// Dry basis: CAS numbers and percentages of compounds 1..n-1, one entry shorter than
        /// _compounds, so dry index i matches compound i+1.
        /// </summary>
        private string[] _dryCompoundIDs;
        private double[] _dryCompoundAmounts;
        /// <summary>
        /// Wet basis percentages over all compounds, including index 0. After each composition
        /// change they equal _mixtureMolarFractions times 100.
        /// </summary>
        private double[] _wetCompoundAmounts;
        /// <summary>
        /// Working composition passed to every wrapper call. It must sum to 1 within
        /// NormalizationThreshold, which MixtureCompositionIsValid checks before most calculations.
        /// </summary>
        private double[] _mixtureMolarFractions;
        /// <summary>
        /// Molar phase split of the last flash, -1 after a reset. Each flash sets _liquidRatio to 1
        /// - _vaporRatio. In LLV mode _liquidSplitRatio is the share of the whole mixture in liquid
        /// 1, so liquid 2 holds 1 - vapor - split.
        /// </summary>
        private double _vaporRatio;
        private double _liquidRatio;
        private double _liquidSplitRatio;   // only usefull is there are 2 liquid phases
        /// <summary>
        /// Phase compositions written by the wrapper during a flash and sized to the compound count
        /// by ResetFlashResults. Gas is filled in both modes, plus either the single liquid or the
        /// two liquids depending on _flashIsLLV.
        /// </summary>
        private double[] _gasMolarFractions;
        private double[] _liquidMolarFractions;
        private double[] _liquid1MolarFractions;   // only usefull is there are 2 liquid phases
        private double[] _liquid2MolarFractions;   // only usefull is there are 2 liquid phases

        /// <summary>
        /// Gas-phase caches tied to the current flash and cleared by ResetFlashResults. Relative
        /// humidity marks empty with -1; the others use 0.0, so a property whose true value is 0.0
        /// is recomputed on every call.
        /// </summary>
        private double _cacheRelativeHumidity;
        private double _cacheGasMw;
        private double _cacheGasRho;
        private double _cacheGasZ;
        private double _cacheGasSoundSpeed;
        private double _cacheGasCp;
        private double _cacheGasCv;
        private double _cacheGasH;
        private double _cacheGasS;
        private double _cacheGasMu;
        private double _cacheGasLambda;
        private double _cacheGasN;
        private double _cacheGasNPressure;

        /// <summary>
        /// Critical point and phase-envelope caches, which do not depend on the flash.
        /// ResetCacheExtraResults clears all of them, and a change to a phase-envelope parameter
        /// clears the envelope part. The value 0.0 marks them empty.
        /// </summary>
        private double _cacheCriticalTemperature;
        private double _cacheCriticalPressure;
        private double _cacheCricondenthermTemperature;
        private double _cacheCricondenthermPressure;
        private double _cacheCricondenbarTemperature;
        private double _cacheCricondenbarPressure;
        /// <summary>
        /// Number of envelope points taken from PEPtsNumber when the envelope was last computed;
        /// the three arrays below are resized to it.
        /// </summary>
        private int _cacheEnvelopePoint;
        private double[] _cacheEnvelopeTemperatures;
        private double[] _cacheEnvelopePressures;
        private double[] _cacheEnvelopeVaporRatios;

        // constructor
        public CalriZa()
        {
            // Sets every calculation input to NaN (unset) and builds a compound list holding only
            // the first compound. All arrays get placeholder sizes that the reset calls below
            // replace, and the mixture is left as 100% of the first compound, so the composition
            // is valid before any amounts are set.
            _thermodynamicCode = 0;   // PPR78
            _modelWrapper = null;
            _compounds = new List<SFAStreamCompound>();
            _numericalParameters = new CALVITORStreamNumericalParameters();
            // With this subscription, later edits to the parameter object clear caches or rebuild
            // the model. The clones subscribe their own parameter copies the same way.
            _numericalParameters.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.NumericalParametersPropertyChanged);
            _calculationFlowrate = double.NaN;
            _calculationTemperature = double.NaN;
            _calculationPressure = double.NaN;
            _calculationEnthalpy = double.NaN;
            _calculationEntropy = double.NaN;

            // no need to get water from database
            AddCompoundByID("7732-18-5");

            // Placeholder sizes only: ResetCompounds and ResetFlashResults resize these to the
            // real compound count below.
            _dryCompoundIDs = new string[0];
            _dryCompoundAmounts = new double[0];
            _wetCompoundAmounts = new double[1];
            _mixtureMolarFractions = new double[1];
            _gasMolarFractions = new double[1];
            _liquidMolarFractions = new double[1];
            _liquid1MolarFractions = new double[1];
            _liquid2MolarFractions = new double[1];

            _cacheEnvelopeTemperatures = new double[0];
            _cacheEnvelopePressures = new double[0];
            _cacheEnvelopeVaporRatios = new double[0];

            // Order matters. ResetCompounds sizes and zeroes the composition arrays and
            // ResetFlashResults sizes the phase arrays. Index 0 is set to 1.0 only after that
            // zeroing, and then CalculatorInitialization loads the wrapper.
            ResetCompounds();
            ResetFlashResults();
            ResetCacheExtraResults();
            
            _mixtureMolarFractions[0] = 1.0;   // to be valid but not very useful
            CalculatorInitialization();
        }

        // constructor
        public CalriZa(string[] aDryIDs)
        {
            _thermodynamicCode = 0;   // PPR78
            _modelWrapper = null;
            _compounds = new List<SFAStreamCompound>();
            _numericalParameters = new CALVITORStreamNumericalParameters();
            _numericalParameters.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.NumericalParametersPropertyChanged);
            _calculationFlowrate = double.NaN;
            _calculationTemperature = double.NaN;
            _calculationPressure = double.NaN;
            _calculationEnthalpy = double.NaN;
            _calculationEntropy = double.NaN;

            // no need to get water from database
            AddCompoundByID("7732-18-5");

            // Looks up each ID in the singleton proxy and appends it after the first compound. The
            // loop starts at GetLowerBound, so an array whose index does not begin at 0 is still
            // read in full. An unknown ID throws and construction stops.
            int lDryCount = aDryIDs.Length;
            int lDryBase = aDryIDs.GetLowerBound(0);
            for (int i = lDryBase; i < lDryBase+lDryCount; i++)
            {
                SFAStreamCompound lCompound;
                bool lIsFound = CompoundsProxy.Compounds.TryGetValue(aDryIDs[i], out lCompound);

                if (!lIsFound)
                {
                    throw new Exception("Unable to find a compound with its ID = " + aDryIDs[i]);
                }
                _compounds.Add(lCompound);
            }

            _dryCompoundIDs = new string[0];
            _dryCompoundAmounts = new double[0];
            _wetCompoundAmounts = new double[1];
            _mixtureMolarFractions = new double[1];
            _gasMolarFractions = new double[1];
            _liquidMolarFractions = new double[1];
            _liquid1MolarFractions = new double[1];
            _liquid2MolarFractions = new double[1];

            _cacheEnvelopeTemperatures = new double[0];
            _cacheEnvelopePressures = new double[0];
            _cacheEnvelopeVaporRatios = new double[0];

            ResetCompounds();
            ResetFlashResults();
            ResetCacheExtraResults();
            
            // As in the parameterless constructor, the dry compounds start at zero and the mixture
            // is pure first compound. SetDryCompoundAmounts or SetWetCompoundAmounts must be
            // called before the dry compounds take part.
            _mixtureMolarFractions[0] = 1.0;   // to be valid but not very useful
            CalculatorInitialization();
        }

        /// <summary>
        /// Acts on the name of the changed parameter. Phase-envelope settings only drop the
        /// envelope caches. Solver, threshold, air-weight and water-hydrocarbon settings drop flash
        /// results and all extra caches and rebuild the wrapper data, because
        /// CalculatorInitialization passes most of them to BuildPPR78Data. Any other name,
        /// including a null one mapped to "&lt;Unknown&gt;", changes nothing here.
        /// </summary>
        private void NumericalParametersPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            string lPropertyName = "<Unknown>";
            if (eventArgs.PropertyName != null)
            {
                lPropertyName = eventArgs.PropertyName;
            }

            // Phase envelop parameters
            if ((lPropertyName == "PEPtsNumber") || (lPropertyName == "PEStopCriterion") || (lPropertyName == "PETemperatureStep") || (lPropertyName == "PEPressureStep") || (lPropertyName == "PEStartTemperature") || (lPropertyName == "PEStartPressure"))
            {
                ResetCachePhaseEnvelop();
            }
            else
            {
                // model parameters : solubilites  + convergence crit
                if ((lPropertyName == "ConvergenceCriterion") || (lPropertyName =="IterationMaximumNumber") ||(lPropertyName == "NonEvolutionCriterion") ||(lPropertyName == "BranchingCriterion") || (lPropertyName == "InitialDampingFactor") || (lPropertyName == "PureThreshold") || (lPropertyName == "NormalizationThreshold") || (lPropertyName == "AirMolecularWeight") || (lPropertyName == "WaterHydrocarbonIsUsed") || (lPropertyName == "SolA") || (lPropertyName == "SolB") || (lPropertyName == "WaterHydrocarbonIsAutomatic"))
                {
                    // Results are discarded before the rebuild so that no flash from the old
                    // parameters survives. CalculatorInitialization then re-reads every parameter
                    // from _numericalParameters.
                    ResetFlashResults();
                    ResetCacheExtraResults();
                    CalculatorInitialization();
                }
            }
        }

        /// <summary>
        /// A field initializer, so it is assigned before either constructor body runs and
        /// AddCompoundByID can use it. Every instance receives the object returned by GetSingleton.
        /// </summary>
        public SFACompoundsProxy CompoundsProxy = SFACompoundsProxy.GetSingleton();
        public int NumberOfCompounds {
            get { return _compounds.Count; }
        }

        /// <summary>
        /// Returns a new array on each call, but its elements are the same compound objects held in
        /// the list.
        /// </summary>
        public SFAStreamCompound[] Compounds
        {
            get { return _compounds.ToArray(); }
        }

        /// <summary>
        /// Returns the live parameter object, so setting its properties triggers
        /// NumericalParametersPropertyChanged on this instance.
        /// </summary>
        public CALVITORStreamNumericalParameters NumericalParameters
        {
            get { return _numericalParameters; }
        }

        /// <summary>
        /// Assigning NaN always passes the test. Unlike the other specifications, the flowrate does
        /// not reset flash results, because no flash reads it.
        /// </summary>
        public double CalculationFlowrate
        {
            get { return _calculationFlowrate; }
            set {
                 if ((_calculationFlowrate != value) || (value.Equals(double.NaN))) {
                    _calculationFlowrate = value;
                }
            }
        }

        /// <summary>
        /// Only a changed value, or NaN, clears the flash and gas caches; assigning the same
        /// temperature keeps an existing flash. Stored enthalpy and entropy are left as they are.
        /// </summary>
        public double CalculationTemperature
        {
            get { return _calculationTemperature; }
            set {
                if ((_calculationTemperature != value) || (value.Equals(double.NaN))) {
                    _calculationTemperature = value;
                    ResetFlashResults();
                }
            }
        }

        /// <summary>
        /// Same rule as the temperature: a new pressure invalidates the flash, and the same value
        /// keeps it.
        /// </summary>
        public double CalculationPressure
        {
            get { return _calculationPressure; }
            set {
                if ((_calculationPressure != value) || (value.Equals(double.NaN))) {
                    _calculationPressure = value;
                    ResetFlashResults();
                }
            }
        }

        /// <summary>
        /// Mass enthalpy used by HPFlash. A change resets the flash, so HPFlash recomputes the
        /// temperature instead of returning early.
        /// </summary>
        public double CalculationEnthalpy
        {
            get { return _calculationEnthalpy; }
            set {
                if ((_calculationEnthalpy != value) || (value.Equals(double.NaN))) {
                    _calculationEnthalpy = value;
                    ResetFlashResults();
                }
            }
        }

        /// <summary>
        /// Mass entropy used by SPFlash. A change resets the flash in the same way.
        /// </summary>
        public double CalculationEntropy
        {
            get { return _calculationEntropy; }
            set {
                if ((_calculationEntropy != value) || (value.Equals(double.NaN))) {
                    _calculationEntropy = value;
                    ResetFlashResults();
                }
            }
        }

        /// <summary>
        /// Toggling the mode discards the flash, because the liquid result arrays of the two modes
        /// are filled by different routines.
        /// </summary>
        public bool FlashIsLLV
        {
            get { return _flashIsLLV; }
            set {
                if (value != _flashIsLLV) { 
                    _flashIsLLV = value;
                    ResetFlashResults();
                }
            }
        }

        public bool MixtureIsFlashed
        {
            get { return _mixtureIsFlashed; }
        }

        /// <summary>
        /// Each composition getter returns a copy, so callers cannot edit the internal arrays and
        /// must use the setters to change the composition.
        /// </summary>
        public string[] DryCompoundIDs
        {
            get { return _dryCompoundIDs.ToArray(); }
        }

        public double[] DryCompoundAmounts
        {
            get { return _dryCompoundAmounts.ToArray(); }
        }

        public double[] WetCompoundAmounts
        {
            get { return _wetCompoundAmounts.ToArray(); }
        }

        public double[] MixtureMolarFractions
        {
            get { return _mixtureMolarFractions.ToArray(); }
        }

        /// <summary>
        /// Ratios are molar shares of the whole mixture. Reading one before a flash throws instead
        /// of returning the -1 reset value.
        /// </summary>
        public double VaporRatio
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }

                return _vaporRatio;
            }
        }

        public double LiquidRatio
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }

                return _liquidRatio;
            }
        }

        /// <summary>
        /// Liquid share as a percentage; for example, _liquidRatio 0.035 gives 3.5.
        /// </summary>
        public double LiquidDropOut
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }

                return _liquidRatio * 100.0;
            }
        }


        /// <summary>
        /// Throws for an all-liquid result, where the vapor ratio is exactly 0; otherwise returns a
        /// copy of the gas composition from the last flash.
        /// </summary>
        public double[] GasMolarFractions
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (_vaporRatio == 0.0) { throw new Exception("No vapor phase is present."); } //cannot happen after a PT flash

                return _gasMolarFractions.ToArray(); 
            }
        }

        /// <summary>
        /// Valid only after a liquid-vapor flash. In LLV mode the single-liquid array stays zeroed,
        /// so the getter refuses it.
        /// </summary>
        public double[] LiquidMolarFractions
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (_flashIsLLV) { throw new Exception("A liquid-vapor flash shall be calculated previously, not a liquid-liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }

                return _liquidMolarFractions.ToArray(); 
            }
        }

        /// <summary>
        /// Liquid 1 exists when the split ratio is non-zero, the split being the share of the whole
        /// mixture in liquid 1.
        /// </summary>
        public double[] Liquid1MolarFractions
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }
                if (_liquidSplitRatio == 0.0) { throw new Exception("No liquid#1 phase is present."); }

                return _liquid1MolarFractions.ToArray(); 
            }
        }

        /// <summary>
        /// Liquid 2's share is derived as 1 - vapor - split; for example, vapor 0.4 and split 0.6
        /// give 0 and the getter throws. The test is an exact floating-point comparison.
        /// </summary>
        public double[] Liquid2MolarFractions
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }
                if ((1.0-_vaporRatio-_liquidSplitRatio) == 0.0) { throw new Exception("No liquid#2 phase is present."); }
                
                return _liquid2MolarFractions.ToArray(); 
            }
        }

        /// <summary>
        /// Amount getters return the phase composition in percent, as a new array with one entry
        /// per compound; for example, a gas fraction of 0.85 becomes 85.
        /// </summary>
        public double[] GasAmounts
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (_vaporRatio == 0.0) { throw new Exception("No vapor phase is present."); }
                
                int lCount = _compounds.Count;

                double[] lGasAmounts = new double[lCount];
                for (int i = 0; i < lCount; i++) { lGasAmounts[i] = _gasMolarFractions[i] * 100.0; }

                return lGasAmounts;
            }
        }

        public double[] LiquidAmounts
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (_flashIsLLV) { throw new Exception("A liquid-vapor flash shall be calculated previously, not a liquid-liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }

                int lCount = _compounds.Count;

                double[] lLiquidAmounts = new double[lCount];
                for (int i = 0; i < lCount; i++) { lLiquidAmounts[i] = _liquidMolarFractions[i] * 100.0; }

                return lLiquidAmounts;
            }
        }

        /// <summary>
        /// The existence tests return false instead of throwing when a liquid phase is absent. They
        /// still throw before a flash or in liquid-vapor mode.
        /// </summary>
        public bool Liquid1ComponentsExist
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }

                return ((_liquidRatio != 0.0) && (_liquidSplitRatio != 0.0));
            }
        }

        public double[] Liquid1Amounts
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }
                if (_liquidSplitRatio == 0.0) { throw new Exception("No liquid#1 phase is present."); }

                int lCount = _compounds.Count;

                double[] lLiquid1Amounts = new double[lCount];
                for (int i = 0; i < lCount; i++) { lLiquid1Amounts[i] = _liquid1MolarFractions[i] * 100.0; }

                return lLiquid1Amounts;
            }
        }

        public bool Liquid2ComponentsExist
        {
            get {               
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }

                return ((_liquidRatio != 0.0) && ((1.0 - _vaporRatio - _liquidSplitRatio) != 0.0));
            }
        }

        public double[] Liquid2Amounts
        {
            get {
                if (!_mixtureIsFlashed) { throw new Exception("A flash shall be calculated previously."); }
                if (!_flashIsLLV) { throw new Exception("A liquid-iquid-vapor flash shall be calculated previously, not a liquid-vapor flash."); }
                if (_liquidRatio == 0.0) { throw new Exception("No liquid phase is present."); }
                if ((1.0 - _vaporRatio - _liquidSplitRatio) == 0.0) { throw new Exception("No liquid#2 phase is present."); }

                int lCount = _compounds.Count;

                double[] lLiquid2Amounts = new double[lCount];
                for (int i = 0; i < lCount; i++) { lLiquid2Amounts[i] = _liquid2MolarFractions[i] * 100.0; }

                return lLiquid2Amounts;
            }
        }

        /// <summary>
        /// Creates the native wrapper on first use and reuses it afterwards. Every model call in
        /// this class goes through here, so each instance, clones included, has its own wrapper.
        /// </summary>
        private SFAPPR78StreamWrapper ModelWrapper()  // allows late wrapper instanciation
        {
            if (_modelWrapper == null) { _modelWrapper = new SFAPPR78StreamWrapper(); }
            return _modelWrapper;
        }

        /// <summary>
        /// Returns true when some compound after index 0 has a non-zero fraction and a
        /// ChemicalFamily between FAMILY_CH4 and FAMILY_AROMATIC4 inclusive, which relies on the
        /// enum's order. When aWaterIsTaken is set, a zero fraction at index 0 returns false
        /// without scanning. For example, fractions [0, 0.9, 0.1] give false with aWaterIsTaken
        /// true; with it false, the scan decides.
        /// </summary>
        public bool WaterHydrocarbonMightBeUsed(bool aWaterIsTaken) // returns true in case of doubt
        {
          // case composition not set : always true
          bool lMayComplete = true;

          // checks for water
          if (aWaterIsTaken) { lMayComplete = (_mixtureMolarFractions[0] != 0.0); }

          // checks if hydrocarbons are present
          if (lMayComplete)
          {
            lMayComplete = false;
            for (int i = 1; i < _mixtureMolarFractions.Length; i++)
            {
                if (_mixtureMolarFractions[i] != 0.0 && _compounds[i].ChemicalFamily >= CALVITORChemicalFamily.FAMILY_CH4 && _compounds[i].ChemicalFamily <= CALVITORChemicalFamily.FAMILY_AROMATIC4)
                {
                    return true;
                }
            }
          }

          return lMayComplete;
        }

        /// <summary>
        /// Chooses the water-hydrocarbon flag for the wrapper: detected from the composition when
        /// WaterHydrocarbonIsAutomatic is set, otherwise the fixed WaterHydrocarbonIsUsed value.
        /// </summary>
        private bool GetWaterHydrocarbonModelFlag(bool aWaterIsTaken)
        {
            if (_numericalParameters.WaterHydrocarbonIsAutomatic)
            {
                return WaterHydrocarbonMightBeUsed(aWaterIsTaken);
            }

            return _numericalParameters.WaterHydrocarbonIsUsed;
        }

        // let the component calulator ready to calculate some relevant properties
        private void CalculatorInitialization ()
        {
            // Packs the compound list into the tables BuildPPR78Data takes: one PPR78
            // decomposition string per compound, a compounds-by-400 table from Pur400, and a
            // compounds-by-18 table of temperature-dependent properties. These go to the wrapper
            // together with the solver settings. Row i of every table must be compound i of
            // _compounds.
            try {
                // array with decomposition per compound
                string[] lDecompositionPPR78 = new string [_compounds.Count];
                for (int i = 0; i < _compounds.Count; i++)
                {
                    lDecompositionPPR78[i] = _compounds[i].PPR78Decomposition;
                }

                // tabular Pur
                int lPurCompoundStartID = 1000;
                int lPurCount = _compounds.Count;
                double[,] lPurs = new double[lPurCount,400];
                for (int i = 0; i < lPurCount; i++)
                {
                    lPurCompoundStartID ++;
                    double[] lPur = _compounds[i].Pur400(lPurCompoundStartID);
                    // Copies the row element by element into the 2-D table; a returned row shorter
                    // than 400 would throw here.
                    for (int k = 0; k < 400; k++)  { lPurs[i,k] = lPur[k]; }  // getter does a copy 
                }
                
                // tabular temperature dependant properties
                SFAStreamTDependentProperty[,] lCompoundsProperties = new SFAStreamTDependentProperty[lPurCount,18];
                for (int i = 0; i < lPurCount; i++)
                {
                    for (int k = 0; k < 18; k++)  
                    {
                        // Only slots 0, 3, 6, 7 and 8 receive the compound's vapor pressure,
                        // liquid heat capacity, ideal-gas heat capacity, gas viscosity and gas
                        // thermal conductivity. Every other slot gets a new empty property object,
                        // so no cell is null.
                        switch (k)
                        {
                            case 0: lCompoundsProperties[i,k] = _compounds[i].VaporPressure.Clone(); break;
                            case 3: lCompoundsProperties[i,k] = _compounds[i].LiquidSpecificHeat.Clone(); break;
                            case 6: lCompoundsProperties[i,k] = _compounds[i].IdealGasSpecificHeat.Clone(); break;
                            case 7: lCompoundsProperties[i,k] = _compounds[i].GasViscosity.Clone(); break;
                            case 8: lCompoundsProperties[i,k] = _compounds[i].GasThermalConductivity.Clone(); break;

                            default: lCompoundsProperties[i,k] = new SFAStreamTDependentProperty(); break;
                        }
                    }
                }

                // others parameters
                bool lWaterHydrocarbonsIsUsed = GetWaterHydrocarbonModelFlag(true);
                double lWaterHydrocarbonsA = _numericalParameters.SolA;
                double lWaterHydrocarbonsB = _numericalParameters.SolB;
                // The three reservoir inputs are passed as zero on every build.
                double lReservoirCO2H2SCH4N2H2sSu = 0.0;
                double lReservoirPPMH2S = 0.0;
                double lReservoirSampleTemperature = 0.0;
                // The wrapper receives the complement of the pure threshold, so PureThreshold
                // 0.999 is passed as 0.001, whereas IsPure compares fractions with the threshold
                // itself.
                double lPureThreshold = 1.0 - _numericalParameters.PureThreshold;
                                
                ModelWrapper().BuildPPR78Data (lPurCount,lDecompositionPPR78,lPurs,lCompoundsProperties,lWaterHydrocarbonsIsUsed,lWaterHydrocarbonsA,lWaterHydrocarbonsB,lReservoirCO2H2SCH4N2H2sSu,lReservoirPPMH2S,lReservoirSampleTemperature,_numericalParameters.ConvergenceCriterion,_numericalParameters.BranchingCriterion,_numericalParameters.NonEvolutionCriterion,_numericalParameters.IterationMaximumNumber,_numericalParameters.InitialDampingFactor,lPureThreshold,_numericalParameters.NormalizationThreshold);
           } catch (System.Exception lError)
            {
                // Any failure is rethrown as a plain Exception whose message carries a prefix
                // naming the call; the original exception object is not attached.
                throw new System.Exception("BuildPPR78Data failed: " + lError.Message);
            }
        }

        // item management
        private void ResetCompounds ()
        {
            // Resizes the composition arrays to the compound list and zeroes them. The dry arrays
            // get n-1 entries holding the CAS numbers of compounds 1..n-1; wet amounts and molar
            // fractions get n. For example, the first compound plus three dry ones gives 3 dry
            // slots and 4 wet slots. The fractions then sum to 0, so a composition must be set
            // again before any validated calculation.
            int lCount = _compounds.Count;

            Array.Resize<string>(ref _dryCompoundIDs, lCount - 1);
            Array.Resize<double>(ref _dryCompoundAmounts, lCount - 1);

            for (int i = 0; i < lCount - 1; i++) 
            {
                _dryCompoundIDs[i] = _compounds [i + 1].CASRegistryNumber;
                _dryCompoundAmounts[i] = 0.0;
            }

            Array.Resize<double>(ref _wetCompoundAmounts, lCount);
            Array.Resize<double>(ref _mixtureMolarFractions, lCount);
            
            for (int i = 0; i < lCount; i++) 
            {
                _wetCompoundAmounts[i] = 0.0;
                _mixtureMolarFractions[i] = 0.0;
            }
         }

        // a flash already calculated changes its meanings if a related property (T,P,...) change
        private void ResetFlashResults ()
        {
            // Marks the flash stale and puts -1 in the three ratios. It resizes each phase array
            // to the current compound count and zeroes it, then empties the gas-property caches.
            // Critical and envelope caches are left to ResetCacheExtraResults.
            int lCount = _compounds.Count;

            _mixtureIsFlashed = false;
            _vaporRatio = -1;
            _liquidRatio = -1;
            _liquidSplitRatio = -1;

            Array.Resize<double>(ref _gasMolarFractions, lCount);
            Array.Resize<double>(ref _liquidMolarFractions, lCount);
            Array.Resize<double>(ref _liquid1MolarFractions, lCount);
            Array.Resize<double>(ref _liquid2MolarFractions, lCount);

            for (int i = 0; i < lCount; i++) 
            {
                _gasMolarFractions[i] = 0.0;
                _liquidMolarFractions[i] = 0.0;
                _liquid1MolarFractions[i] = 0.0;
                _liquid2MolarFractions[i] = 0.0;
            }

            _cacheRelativeHumidity = -1.0;   // we use -1 because 0.0 is a possible value for this 

            _cacheGasMw = 0.0;
            _cacheGasRho = 0.0;
            _cacheGasZ = 0.0;
            _cacheGasSoundSpeed = 0.0;
            _cacheGasCp = 0.0;
            _cacheGasCv = 0.0;
            _cacheGasH = 0.0;
            _cacheGasS = 0.0;
            _cacheGasMu = 0.0;
            _cacheGasLambda = 0.0;
            _cacheGasN = 0.0;
            _cacheGasNPressure = 0.0;
        }

        // cached extra resuts
        private void ResetCacheExtraResults ()
        {
            // Clears the critical point here and the envelope through ResetCachePhaseEnvelop.
            // These depend on composition and model but not on temperature or pressure, and the T
            // and P setters do not call this method.
            _cacheCriticalTemperature = 0.0;
            _cacheCriticalPressure = 0.0;

            ResetCachePhaseEnvelop();
        }

        private void ResetCachePhaseEnvelop ()
        {
            // Zero extremes and empty arrays make the envelope methods recompute on their next
            // call.
            _cacheCricondenthermTemperature = 0.0;
            _cacheCricondenthermPressure = 0.0;
            _cacheCricondenbarTemperature = 0.0;
            _cacheCricondenbarPressure = 0.0;
            _cacheEnvelopePoint = 0;
            
            Array.Resize<double>(ref _cacheEnvelopeTemperatures, 0);
            Array.Resize<double>(ref _cacheEnvelopePressures, 0);
            Array.Resize<double>(ref _cacheEnvelopeVaporRatios, 0);
        }

        // state management
        enum FractionInitializatioType {fromDryAmounts,fromWetAmounts};
        
        /// <summary>
        /// Rebuilds the molar fractions after new dry or wet input. It discards every cached
        /// result, converts the chosen percent array to fractions and regenerates the other basis.
        /// It then validates the sum and updates the wrapper's water-hydrocarbon flag. Dry input
        /// leaves the first compound at 0: dry [80, 15, 5] gives fractions [0, 0.8, 0.15, 0.05] and
        /// wet [0, 80, 15, 5].
        /// </summary>
        private void ResetMixtureMolarFractions (CalriZa.FractionInitializatioType aInitializationType)
        {
            ResetFlashResults();
            ResetCacheExtraResults();
            int lCount = _compounds.Count;

            switch (aInitializationType)
            {
                case FractionInitializatioType.fromDryAmounts: 
                    _mixtureMolarFractions[0] = 0.0; 
                    for (int i = 1; i < lCount; i++) { _mixtureMolarFractions[i] = _dryCompoundAmounts[i-1]/100.0;  }  
                    ResetWetAmounts();
                    break;

                case FractionInitializatioType.fromWetAmounts: 
                    for (int i = 0; i < lCount; i++) { _mixtureMolarFractions[i] = _wetCompoundAmounts[i]/100.0;  }  
                    ResetDryAmounts();
                    break;            
            }

            // The check runs after the arrays are overwritten, so a rejected composition stays
            // stored, and calculations that validate the sum reject it again.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            ModelWrapper().FixWaterHydrocarbonModelFlag(GetWaterHydrocarbonModelFlag(true)); // PE may crash without this if no water
        }

        /// <summary>
        /// Rescales compounds 1..n-1 of the molar fractions to a water-free percentage basis; with
        /// no dry compound present, every dry amount becomes 0. For example, fractions [0.02,
        /// 0.784, 0.196] have a dry sum of 0.98 and give dry amounts [80, 20].
        /// </summary>
        private void ResetDryAmounts ()
        {
            int lCount = _compounds.Count;

            double lDrySum = 0.0;
            for (int i = 1; i < lCount; i++) { lDrySum += _mixtureMolarFractions[i]; }  

            for (int i = 1; i < lCount; i++) { _dryCompoundAmounts[i-1] = (lDrySum > 0.0) ? (_mixtureMolarFractions[i] / lDrySum) * 100.0 : 0.0; }  
        }

        /// <summary>
        /// Wet amounts are the molar fractions times 100, with the first compound included.
        /// </summary>
        private void ResetWetAmounts ()
        {
            int lCount = _compounds.Count;

            for (int i = 0; i < lCount; i++) { _wetCompoundAmounts[i] = (_mixtureMolarFractions[i]) * 100.0; }  
        }
 
        /// <summary>
        /// Appends a compound found by ID in the shared proxy. The list is capped at 200 entries,
        /// and an unknown ID throws without changing the list.
        /// </summary>
        private void AddCompoundByID (string aID)
        {
            if (_compounds.Count == 200) 
            { throw new Exception("The maximum number of compounds is reached."); }

            SFAStreamCompound lFoundCompound;
            bool lIsFound = CompoundsProxy.Compounds.TryGetValue(aID, out lFoundCompound);

            if (!lIsFound) { throw new Exception("Unable to find a compound with its ID = " + aID); }
            
            _compounds.Add(lFoundCompound);
        }

        /// <summary>
        /// Valid when the fractions sum to 1 within NormalizationThreshold; for example, a sum of
        /// 0.9995 passes a threshold of 0.001 and fails one of 0.0001.
        /// </summary>
        private bool MixtureCompositionIsValid ()
        {
            double lSum = 0.0;
            for (int i = 0; i < _mixtureMolarFractions.Length; i++) { lSum += _mixtureMolarFractions[i]; }
            return System.Math.Abs(1.0 - lSum) < _numericalParameters.NormalizationThreshold; 
        }

        // A method to test if the mixture is pure
        public bool IsPure()
        {
            // True as soon as any compound, the first included, has a fraction above
            // PureThreshold, for example 0.9995 against 0.999.
            int lCount = _compounds.Count;

            for (int i = 0; i < lCount; i++) 
            {
                if (_mixtureMolarFractions[i] > _numericalParameters.PureThreshold) { return true; }
            }

            return false;
        }

        // A method to test if the mixture contains water
        public bool HasWater()
        {
            return (_mixtureMolarFractions[0] > 0.0); // The water is always the first component
        }

        // Database
        private static string _dbFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\CALVITORDatabase.sqlite";

        private readonly object _locker = new object();

        /// <summary>
        /// Replaces the dry compounds while keeping the first one. Removing index 1 repeatedly
        /// deletes every later entry, then each ID is looked up and appended in the given order.
        /// ResetCompounds zeroes the composition and CalculatorInitialization reloads the wrapper,
        /// so amounts must be set afterwards. An unknown ID throws after the old dry compounds have
        /// already been removed.
        /// </summary>
        public void SetDryCompoundIDs (string [] aDryIDs)
        {
            // reset to water
            int lPreviousCount = _compounds.Count;
            for (int i = 1; i < lPreviousCount; i ++) { _compounds.RemoveAt(1);  }

            // StreamID with befell list of CAS
            int lDryCount = aDryIDs.Length;
            int lDryBase = aDryIDs.GetLowerBound(0);            

            // feed the _compounds list
            for (int i = lDryBase; i < lDryBase+lDryCount; i++)
            {
                SFAStreamCompound lCompound;
                bool lIsFound = CompoundsProxy.Compounds.TryGetValue(aDryIDs[i], out lCompound);
                if (!lIsFound)
                {
                    throw new Exception("Unable to find a compound with its ID = " + aDryIDs[i]);
                }
                                    
                _compounds.Add(lCompound);
            }

            ResetCompounds();
            CalculatorInitialization ();
        }

        /// <summary>
        /// Copies the caller's values into the dry amounts starting at the array's lower bound, so
        /// input element k fills dry slot k. The input must not be longer than the dry compound
        /// count; shorter input leaves the remaining slots at their previous values.
        /// </summary>
        public void SetDryCompoundAmounts (double[] aDryAmounts)
        {
            int lCount = aDryAmounts.Length;
            int lBase = aDryAmounts.GetLowerBound(0);
            for (int i = lBase; i < lBase+lCount; i++) { _dryCompoundAmounts[i-lBase] = aDryAmounts[i];  }
            ResetMixtureMolarFractions (FractionInitializatioType.fromDryAmounts);
        }

        /// <summary>
        /// Same copy for the wet basis, whose slot 0 is the first compound; for example, [2, 78.4,
        /// 19.6] yields fractions [0.02, 0.784, 0.196] and dry amounts [80, 20].
        /// </summary>
        public void SetWetCompoundAmounts (double[] aWetAmounts)
        {
            int lCount = aWetAmounts.Length;
            int lBase = aWetAmounts.GetLowerBound(0);
            for (int i = lBase; i < lBase+lCount; i++) { _wetCompoundAmounts[i-lBase] = aWetAmounts[i];  }
            ResetMixtureMolarFractions (FractionInitializatioType.fromWetAmounts);
        }

        // saturates the dry composition with water up to the given relative humidity
        public void SetRelativeHumidity (double aTemperature, double aPressure, double aRelativeHumidity)
        {
            // Requires a positive humidity and a valid current composition, and drops flash and
            // extra caches first. The wrapper gets the same array as input and output, so
            // _mixtureMolarFractions is rewritten in place. During that call the water-hydrocarbon
            // flag is computed without the water check, then recomputed with it. Only the wet
            // amounts are refreshed and the dry amounts keep their values. The temperature and
            // pressure given here are not stored as calculation conditions.
            if (aRelativeHumidity <= 0.0) { throw new Exception("the relative humidity shall be > 0.0."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions (dry composition) shall be equal to 1."); }

            ResetFlashResults();
            ResetCacheExtraResults();

            ModelWrapper().FixWaterHydrocarbonModelFlag(GetWaterHydrocarbonModelFlag(false));
            int lC = 1;
            ModelWrapper().WetGasComposition(aTemperature,aPressure,_mixtureMolarFractions,lC,aRelativeHumidity,_mixtureMolarFractions);
            ModelWrapper().FixWaterHydrocarbonModelFlag(GetWaterHydrocarbonModelFlag(true));

            ResetWetAmounts();
        }

        // contructors
        public CalriZa Clone ()
        {
            // Starts from a default instance, then replaces its compounds with each compound's
            // Clone result and its parameters with a cloned set wired to the clone's own handler.
            // Flash state, specifications and every composition array are copied into new arrays.
            // Gas and envelope caches start empty. CalculatorInitialization then loads the clone's
            // own wrapper.
            CalriZa lClone = new CalriZa();

            int lCount = _compounds.Count;
            lClone._compounds.Clear();
            for (int i = 0; i < lCount; i++)
            {
                SFAStreamCompound lCompound = _compounds[i].Clone();
                lClone._compounds.Add(lCompound);
            }

            lClone._numericalParameters = _numericalParameters.Clone();
            lClone._numericalParameters.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(lClone.NumericalParametersPropertyChanged);

            lClone._thermodynamicCode = _thermodynamicCode;
            lClone._flashIsLLV = _flashIsLLV;

            lClone._mixtureIsFlashed = _mixtureIsFlashed;
            lClone._vaporRatio = _vaporRatio;
            lClone._liquidRatio = _liquidRatio;
            lClone._liquidSplitRatio = _liquidSplitRatio;

            lClone._calculationFlowrate = _calculationFlowrate;
            lClone._calculationTemperature = _calculationTemperature;
            lClone._calculationPressure = _calculationPressure;
            lClone._calculationEnthalpy = _calculationEnthalpy;
            lClone._calculationEntropy = _calculationEntropy;

            lClone._dryCompoundIDs = _dryCompoundIDs.ToArray();
            lClone._dryCompoundAmounts = _dryCompoundAmounts.ToArray();

            lClone._wetCompoundAmounts = _wetCompoundAmounts.ToArray();
            lClone._mixtureMolarFractions = _mixtureMolarFractions.ToArray();

            lClone._gasMolarFractions = _gasMolarFractions.ToArray();
            lClone._liquidMolarFractions = _liquidMolarFractions.ToArray();
            lClone._liquid1MolarFractions = _liquid1MolarFractions.ToArray();
            lClone._liquid2MolarFractions = _liquid2MolarFractions.ToArray();

            lClone.CalculatorInitialization();

            return lClone;
        }

        public CalriZa CloneFromGasPhase ()
        {
            // Builds a stream from the last flash's gas phase, keeping the same compounds,
            // parameters, mode, temperature and pressure. The flowrate is scaled by the vapor
            // ratio (100 at vapor ratio 0.3 gives 30), and enthalpy and entropy are left unknown.
            // The gas fractions become the mixture fractions, both amount bases are rebuilt from
            // them, and the clone is not flashed.
            if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
           
            CalriZa lClone = new CalriZa();
           
            int lCount = _compounds.Count;
            lClone._compounds.Clear();
            for (int i = 0; i < lCount; i++)
            {
                SFAStreamCompound lCompound = _compounds[i].Clone();
                lClone._compounds.Add(lCompound);
            }

            lClone._dryCompoundIDs = _dryCompoundIDs.ToArray();

            lClone._numericalParameters = _numericalParameters.Clone();
            lClone._numericalParameters.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(lClone.NumericalParametersPropertyChanged);

            lClone._thermodynamicCode = _thermodynamicCode;
            lClone._flashIsLLV = _flashIsLLV;

            lClone._calculationFlowrate = _calculationFlowrate * _vaporRatio;
            lClone._calculationTemperature = _calculationTemperature;
            lClone._calculationPressure = _calculationPressure;
            lClone._calculationEnthalpy = double.NaN;
            lClone._calculationEntropy = double.NaN;

            lClone.ResetFlashResults();
            lClone.ResetCacheExtraResults();

            lClone._mixtureMolarFractions = _gasMolarFractions.ToArray();

            // The amount arrays are sized to the compound count first, because ResetDryAmounts and
            // ResetWetAmounts write into existing slots.
            Array.Resize<double>(ref lClone._dryCompoundAmounts, lCount - 1);
            lClone.ResetDryAmounts();
            Array.Resize<double>(ref lClone._wetCompoundAmounts, lCount);
            lClone.ResetWetAmounts();

            lClone.CalculatorInitialization();

            return lClone;
        }

        /// <summary>
        /// Combines this stream with aStreamFeed by an enthalpy balance at aMixedPressure. Both
        /// need a flowrate, and TPFlash runs on both, which needs their T and P unless a flash
        /// already exists. Enthalpy is the mass-flow-weighted mean: flows 10 and 5 with weights 20
        /// and 30 give masses 200 and 150, and enthalpies 100 and 300 give (200×100 + 150×300)/350
        /// ≈ 185.7.
        /// </summary>
        public CalriZa MixedWith (CalriZa aStreamFeed, double aMixedPressure)
        {
            double lMainFlowrate = _calculationFlowrate;
            if (Double.IsNaN(lMainFlowrate)) { throw new Exception("The flowrate of the main stream shall be set."); }
            double lMainMassFlowrate = lMainFlowrate * GlobalMolecularWeight();
            double lFeedFlowrate = aStreamFeed._calculationFlowrate;
            if (Double.IsNaN(lFeedFlowrate)) { throw new Exception("The flowrate of the feed stream shall be set."); }
            double lFeedMassFlowrate = lFeedFlowrate * aStreamFeed.GlobalMolecularWeight();

            TPFlash();
            double lMainEnthalpy = GlobalMassEnthalpy();
            aStreamFeed.TPFlash();
            double lFeedEnthalpy = aStreamFeed.GlobalMassEnthalpy();

            // Setting pressure and enthalpy through the properties discards the flash results the
            // clone copied.
            CalriZa lMixedCalculator = Clone();
            lMixedCalculator.CalculationPressure = aMixedPressure;
            lMixedCalculator.CalculationEnthalpy = (lMainMassFlowrate * lMainEnthalpy + lFeedMassFlowrate * lFeedEnthalpy) / (lMainMassFlowrate + lFeedMassFlowrate);
            double lMixedFlowrate = lMainFlowrate + lFeedFlowrate;
            lMixedCalculator.CalculationFlowrate = lMixedFlowrate;

            // Each main-stream compound is matched to the feed by CAS number, and its fraction
            // becomes the molar-flow-weighted mean; for example, 0.5 at flow 10 and 0.2 at flow 5
            // give (5 + 1)/15 = 0.4. Compounds absent from the feed keep only their diluted share.
            for (int i = 0; i < lMixedCalculator._compounds.Count; i++)
            {
                string lCASID = lMixedCalculator._compounds[i].CASRegistryNumber;
                int lFeedIndex = -1;
                for (int j = 0; j < aStreamFeed._compounds.Count; j++)
                {
                    string lFeedCASID = aStreamFeed._compounds[j].CASRegistryNumber;
                    if (lCASID == lFeedCASID) { lFeedIndex = j; break; }
                }

                if (lFeedIndex != -1)   // already existing in main stream
                {
                    // a compound may be in dry or wet array but not in both so use 'mixture arrays' only
                    lMixedCalculator._mixtureMolarFractions[i] = ( lMainFlowrate * lMixedCalculator._mixtureMolarFractions[i]) / lMixedFlowrate + ( lFeedFlowrate * aStreamFeed._mixtureMolarFractions[lFeedIndex]) / lMixedFlowrate;
                }
                else
                {
                    lMixedCalculator._mixtureMolarFractions[i] = ( lMainFlowrate * lMixedCalculator._mixtureMolarFractions[i]) / lMixedFlowrate ;
                }
            }
                    
            // compounds only present in the feed
            int lCount = lMixedCalculator._compounds.Count;
            for (int j = 0; j < aStreamFeed._compounds.Count; j++)
            {
                string lFeedCASID = aStreamFeed._compounds[j].CASRegistryNumber;
                int lMainIndex = -1;
                for (int i = 0; i < lMixedCalculator._compounds.Count; i++)
                {
                    string lCASID = lMixedCalculator._compounds[i].CASRegistryNumber;
                    if (lCASID == lFeedCASID) { lMainIndex = j; break; }
                }

                if (lMainIndex == -1)   // new compound
                {
                    lMixedCalculator._compounds.Add(aStreamFeed._compounds[j]);      // molecular weigth landmark
                    lCount = lMixedCalculator._compounds.Count;       
                    Array.Resize<string>(ref lMixedCalculator._dryCompoundIDs, lCount-1);
                    lMixedCalculator._dryCompoundIDs[lCount-2] = lFeedCASID;
                    Array.Resize<double>(ref lMixedCalculator._dryCompoundAmounts, lCount - 1);
                    lMixedCalculator._dryCompoundAmounts[lCount-2] = 0.0;
                    Array.Resize<double>(ref lMixedCalculator._wetCompoundAmounts, lCount);
                    lMixedCalculator._wetCompoundAmounts[lCount-1] = 0.0;
                    Array.Resize<double>(ref lMixedCalculator._mixtureMolarFractions, lCount);
                    // a compound may be in dry or wet array but not in both so use 'mixture arrays' only
                    lMixedCalculator._mixtureMolarFractions[lCount-1] = ( lFeedFlowrate * aStreamFeed._mixtureMolarFractions[j]) / lMixedFlowrate ;
                }
            }
            // After the merge, dry and wet amounts are recomputed from the merged fractions and
            // ResetFlashResults resizes the phase arrays. The wrapper is reloaded with the longer
            // compound list before HPFlash solves for the mixed temperature.
            Array.Resize<double>(ref lMixedCalculator._dryCompoundAmounts, lCount - 1);
            lMixedCalculator.ResetDryAmounts();
            Array.Resize<double>(ref lMixedCalculator._wetCompoundAmounts, lCount);
            lMixedCalculator.ResetWetAmounts();

            lMixedCalculator.ResetFlashResults();
            lMixedCalculator.ResetCacheExtraResults();

            lMixedCalculator.CalculatorInitialization();

            lMixedCalculator.HPFlash();

            return lMixedCalculator;
        }

        // test methods
        public double RelativeHumidity ()
        {
            // Cached per flash state, with -1 meaning not computed. Otherwise it needs
            // temperature, pressure and a valid composition, but no flash. The wrapper's value is
            // capped at 100 and its saturation output is dropped.
            if (_cacheRelativeHumidity > -1.0)   { return _cacheRelativeHumidity; }

            if (double.IsNaN(_calculationTemperature)) { throw new Exception("The calculation temperature shall be set.");  }
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            double lHumidity = 0.0;
            double lSaturation = 0.0;
            ModelWrapper().Humidity(_calculationTemperature,_calculationPressure,_mixtureMolarFractions,ref lHumidity,ref lSaturation);

            if (lHumidity > 100.0) { lHumidity = 100.0; }
            _cacheRelativeHumidity = lHumidity; 
            return _cacheRelativeHumidity;
          }

        /// <summary>
        /// Computed by the wrapper from the current fractions on each call and not cached. Enthalpy
        /// and entropy use it to convert between molar and mass values.
        /// </summary>
        public double GlobalMolecularWeight ()
        {
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }
            return ModelWrapper().MolecularWeight(_mixtureMolarFractions);
        }

        /// <summary>
        /// Returns the stored enthalpy when one is known, whether an HPFlash specification or an
        /// earlier result. Otherwise it weights molar phase enthalpies by their molar shares and
        /// divides by the mixture molecular weight. For example, vapor 0.3 at 12000 plus liquid 0.7
        /// at 4000 gives 6400, which becomes 320 at weight 20.
        /// </summary>
        public double GlobalMassEnthalpy ()
        {
            if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }

            if (!double.IsNaN(_calculationEnthalpy)) { return _calculationEnthalpy; }

            // 1st compute the molar enthalpy
            double lEnthalpy = 0.0;

            double lGasEnthalpy = 0.0;        
            // The gas term is evaluated only when vapor exists, so an all-liquid result adds 0 for
            // it.
            if (_vaporRatio > 0.0)
            {
                lGasEnthalpy = ModelWrapper().GasMolarEnthalpy(_calculationTemperature,_calculationPressure,_gasMolarFractions);
            }

            if (_vaporRatio == 1.0)  // all vapor
            {
                lEnthalpy = lGasEnthalpy;
            }
            else if (_flashIsLLV)    // do we have 2 liquid phases
            {
                // sum up the contributions
                lEnthalpy = _vaporRatio * lGasEnthalpy;

                // LLV weights are the vapor ratio for gas, _liquidSplitRatio for liquid 1 and the
                // remainder for liquid 2; vapor 0.2 and split 0.5 leave 0.3. A phase with no
                // positive share is skipped.
                if (_liquidSplitRatio > 0.0)  
                {
                    double lLiquid1Enthalpy = 0.0;
                    lLiquid1Enthalpy = ModelWrapper().LiquidMolarEnthalpy(_calculationTemperature,_calculationPressure,_liquid1MolarFractions);
                    lEnthalpy += _liquidSplitRatio * lLiquid1Enthalpy;
                }
                 
                if ((1.0-_vaporRatio-_liquidSplitRatio) > 0.0)
                {
                    double lLiquid2Enthalpy = 0.0;
                    lLiquid2Enthalpy = ModelWrapper().LiquidMolarEnthalpy(_calculationTemperature,_calculationPressure,_liquid2MolarFractions);
                    lEnthalpy += (1.0-_vaporRatio-_liquidSplitRatio) * lLiquid2Enthalpy;
               }

            }
             else        // usual liquid-vapor flash
            {
                double lLiquidEnthalpy = 0.0;
                lLiquidEnthalpy = ModelWrapper().LiquidMolarEnthalpy(_calculationTemperature,_calculationPressure,_liquidMolarFractions);
                lEnthalpy = _vaporRatio * lGasEnthalpy + _liquidRatio * lLiquidEnthalpy;
            }

            // transfer to mass
            double lMw = GlobalMolecularWeight();
            _calculationEnthalpy = lEnthalpy / lMw;
            
            return _calculationEnthalpy;
        }

        /// <summary>
        /// Same scheme as GlobalMassEnthalpy using molar entropies; a stored SPFlash specification
        /// is returned as it is.
        /// </summary>
        public double GlobalMassEntropy ()
        {
            if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }

            if (!double.IsNaN(_calculationEntropy)) { return _calculationEntropy; }

            // 1st compute the molar entropy
            double lEntropy = 0.0;

            double lGasEntropy = 0.0;
            if (_vaporRatio > 0.0)
            {
                lGasEntropy = ModelWrapper().GasMolarEntropy(_calculationTemperature,_calculationPressure,_gasMolarFractions);
            }

            if (_vaporRatio == 1.0)     // all vapor
            {
                lEntropy = lGasEntropy;
            }
            else if (_flashIsLLV)       // do we have 2 liquid phases
            {
                // sum up the contributions
                lEntropy = _vaporRatio * lGasEntropy;
 
                if (_liquidSplitRatio > 0.0)  
                {
                    double lLiquid1Entropy = 0.0;
                    lLiquid1Entropy = ModelWrapper().LiquidMolarEntropy(_calculationTemperature,_calculationPressure,_liquid1MolarFractions);
                    lEntropy += _liquidSplitRatio * lLiquid1Entropy;
                }
                 
                if ((1.0-_vaporRatio-_liquidSplitRatio) > 0.0)
                {
                    double lLiquid2Entropy = 0.0;
                    lLiquid2Entropy = ModelWrapper().LiquidMolarEntropy(_calculationTemperature,_calculationPressure,_liquid2MolarFractions);
                    lEntropy += (1.0-_vaporRatio-_liquidSplitRatio) * lLiquid2Entropy;
                }
            }
            else // usual liquid-vapor flash
            {
                double lLiquidEntropy = 0.0;
                lLiquidEntropy = ModelWrapper().LiquidMolarEntropy(_calculationTemperature,_calculationPressure,_liquidMolarFractions);
                lEntropy = _vaporRatio * lGasEntropy + _liquidRatio * lLiquidEntropy;
            }

            // transfer to mass
            double lMw = GlobalMolecularWeight();
            _calculationEntropy = lEntropy / lMw;
            
            return _calculationEntropy;
        }

        public void TPFlash ()
        {
            // Does nothing while a flash result is still valid; the setters and composition
            // methods reset _mixtureIsFlashed when inputs change. Otherwise it clears results and
            // marks enthalpy and entropy unknown so the getters compute them from this flash. The
            // wrapper then fills the phase arrays and ratios through the arrays and ref arguments.
            if (_mixtureIsFlashed) { return; }

            if (double.IsNaN(_calculationTemperature)) { throw new Exception("The calculation temperature shall be set."); }
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            ResetFlashResults();
            _calculationEnthalpy = double.NaN;   // flash timing left account of E
            _calculationEntropy = double.NaN;    // flash timing left account of S

            // utility local variables
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length;

            // compute IDs
            if (_flashIsLLV)  // 2 liquid flash
            {   
                double[] lLiquid1   = new double[lNumberOfCompounds];
                double[] lLiquid2   = new double[lNumberOfCompounds];
                // The wrapper writes liquid 1, liquid 2 and gas fractions into the instance
                // arrays, and the split and vapor ratio through ref. lLiquid1 and lLiquid2 receive
                // extra output that is discarded.
                ModelWrapper().FlashLLVatTP(_calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                            ,_liquid1MolarFractions,_liquid2MolarFractions,_gasMolarFractions,ref _liquidSplitRatio,ref _vaporRatio
                                            ,lLiquid1,lLiquid2,lC);
            }
            else  // usual liquid-vapor flash
            {
                double[] lLiquid1   = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatTP(_calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                        ,_liquidMolarFractions,_gasMolarFractions,ref _vaporRatio
                                        ,lLiquid1,lC);   // not used here
            }
            
            // The liquid share is derived here rather than returned by the wrapper; in LLV mode it
            // is the total of both liquids.
            _liquidRatio = 1.0 - _vaporRatio;
            _mixtureIsFlashed = true;
        }

        public void HPFlash ()
        {
            // Returns early only when a flash result exists and a temperature is known. Changing
            // enthalpy or pressure resets the flash, so a changed specification is always solved.
            if ((_mixtureIsFlashed) && !double.IsNaN(_calculationTemperature)) { return; }

            if (double.IsNaN(_calculationEnthalpy)) { throw new Exception("The calculation enthalpy shall be set."); }
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            ResetFlashResults();
            _calculationTemperature = double.NaN;   // flash is calculating it
            _calculationEntropy = double.NaN;    // flash(only utilized key variables) ignores  S

            // utility local variables
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length; 
            // The stored enthalpy is per mass; multiplying by the molecular weight gives the molar
            // value passed to the wrapper, for example 320 × 20 = 6400.
            double lMolarHin = GlobalMolecularWeight() * CalculationEnthalpy;  

            // compute
            if (_flashIsLLV)  // 2 liquid flash
            {   
                double[] lLiquid1   = new double[lNumberOfCompounds];
                double[] lLiquid2   = new double[lNumberOfCompounds];


                ModelWrapper().FlashLLVatHP(ref _calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                            ,_liquid1MolarFractions,_liquid2MolarFractions,_gasMolarFractions,ref _liquidSplitRatio,ref _vaporRatio
                                            ,lLiquid1,lLiquid2,lC,lMolarHin);
            }
            else  // usual liquid-vapor flash
            {
                double[] lLiquid1   = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatHP(ref _calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                        ,_liquidMolarFractions,_gasMolarFractions,ref _vaporRatio
                                        ,lLiquid1,lC,lMolarHin);   // not used here
            }
            
            _liquidRatio = 1.0 - _vaporRatio;
            _mixtureIsFlashed = true;
        }

        /// <summary>
        /// Entropy counterpart of HPFlash: the same early return, the molar entropy (mass entropy ×
        /// molecular weight) as target, and the temperature written back by the wrapper.
        /// </summary>
        public void SPFlash ()
        {
            if ((_mixtureIsFlashed) && !double.IsNaN(_calculationTemperature)) { return; }

            if (double.IsNaN(_calculationEntropy)) { throw new Exception("The calculation entropy shall be set."); }
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            ResetFlashResults();
            _calculationTemperature = double.NaN;   // flash is calculating it
            _calculationEnthalpy = double.NaN;    // flash(only utilized key variables) ignores  H

            // utility local variables
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length; 
            double lMolarEin = GlobalMolecularWeight() * CalculationEntropy;  

            // compute
            if (_flashIsLLV)  // 2 liquid flash
            {   
                double[] lLiquid1   = new double[lNumberOfCompounds];
                double[] lLiquid2   = new double[lNumberOfCompounds];

                ModelWrapper().FlashLLVatSP(ref _calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                            ,_liquid1MolarFractions,_liquid2MolarFractions,_gasMolarFractions,ref _liquidSplitRatio,ref _vaporRatio
                                            ,lLiquid1,lLiquid2,lC,lMolarEin);
            }
            else  // usual liquid-vapor flash
            {
                double[] lLiquid1   = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatSP(ref _calculationTemperature,_calculationPressure,_mixtureMolarFractions
                                        ,_liquidMolarFractions,_gasMolarFractions,ref _vaporRatio
                                        ,lLiquid1,lC,lMolarEin);   // not used here
            }
            
            _liquidRatio = 1.0 - _vaporRatio;
            _mixtureIsFlashed = true;
        }

        public double DewPressure ()
        {
            // Dew pressure at the calculation temperature: the wrapper gets target vapor ratio 1
            // and lPressure starting at 1.0 by reference, and lPressure is returned. All phase
            // outputs go to local arrays, so the flash state and caches are unchanged.
            if (double.IsNaN(_calculationTemperature)) { throw new Exception("The calculation temperature shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            double lTemperature = _calculationTemperature;
            double lPressure = 1.0;
            double lTargetVaporRatio = 1.0;   // dew point
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length;
            if (_flashIsLLV)
            {   
                double lVaporRatio     = 0.0;
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                double[] lLiquid2      = new double[lNumberOfCompounds];
                double[] lLiquid2Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLLVatWT(lTemperature,ref lPressure,_mixtureMolarFractions,lGasFractions
                                            ,lLiquid1,lLiquid1Ratio,ref lVaporRatio,lTargetVaporRatio,lLiquid2,lLiquid2Ratio,lC);
            }
            else
            {
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatWT(lTemperature,ref lPressure,_mixtureMolarFractions,lGasFractions,lLiquid1,lTargetVaporRatio,lLiquid1Ratio,lC);
            }
            
            return lPressure;
        }

        public double BubblePressure ()
        {
            // Bubble counterpart of DewPressure with target vapor ratio 0; the LLV or LV routine
            // is chosen by the same mode flag.
            if (double.IsNaN(_calculationTemperature)) { throw new Exception("The calculation temperature shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            double lTemperature = _calculationTemperature;
            double lPressure = 1.0;
            double lTargetVaporRatio = 0.0;   // bubble point
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length;
            if (_flashIsLLV)
            {   
                double lVaporRatio     = 0.0;
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                double[] lLiquid2      = new double[lNumberOfCompounds];
                double[] lLiquid2Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLLVatWT(lTemperature,ref lPressure,_mixtureMolarFractions,lGasFractions
                                            ,lLiquid1,lLiquid1Ratio,ref lVaporRatio,lTargetVaporRatio,lLiquid2,lLiquid2Ratio,lC);
            }
            else
            {
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatWT(lTemperature,ref lPressure,_mixtureMolarFractions,lGasFractions,lLiquid1,lTargetVaporRatio,lLiquid1Ratio,lC);
            }
            
            return lPressure;
        }

        public double DewTemperature()
        {
            // Dew temperature at the calculation pressure. 298.15 is passed in lTemperature by
            // reference and lTemperature is returned after the call; no instance state changes.
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            double lTemperature = 298.15;
            double lPressure = _calculationPressure;
            double lTargetVaporRatio = 1.0;   // dew point
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length;
            if (_flashIsLLV)
            {   
                double lVaporRatio     = 0.0;
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                double[] lLiquid2      = new double[lNumberOfCompounds];
                double[] lLiquid2Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLLVatWP(ref lTemperature,lPressure,_mixtureMolarFractions,lGasFractions
                                            ,lLiquid1,lLiquid1Ratio,ref lVaporRatio,lTargetVaporRatio,lLiquid2,lLiquid2Ratio,lC);
            }
            else
            {
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatWP(ref lTemperature,lPressure,_mixtureMolarFractions,lGasFractions,lLiquid1,lTargetVaporRatio,lLiquid1Ratio,lC);
            }
            
            return lTemperature;
        }

        public double BubbleTemperature()
        {
            // Bubble counterpart of DewTemperature with target vapor ratio 0.
            if (double.IsNaN(_calculationPressure)) { throw new Exception("The calculation pressure shall be set."); }
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            double lTemperature = 298.15;
            double lPressure = _calculationPressure;
            double lTargetVaporRatio = 0.0;   // bubble point
            int lC = 1;
            int lNumberOfCompounds = _mixtureMolarFractions.Length;
            if (_flashIsLLV)
            {   
                double lVaporRatio     = 0.0;
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                double[] lLiquid2      = new double[lNumberOfCompounds];
                double[] lLiquid2Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLLVatWP(ref lTemperature,lPressure,_mixtureMolarFractions,lGasFractions
                                            ,lLiquid1,lLiquid1Ratio,ref lVaporRatio,lTargetVaporRatio,lLiquid2,lLiquid2Ratio,lC);
            }
            else
            {
                double[] lGasFractions = new double[lNumberOfCompounds];
                double[] lLiquid1      = new double[lNumberOfCompounds];
                double[] lLiquid1Ratio = new double[lNumberOfCompounds];
                ModelWrapper().FlashLVatWP(ref lTemperature,lPressure,_mixtureMolarFractions,lGasFractions,lLiquid1,lTargetVaporRatio,lLiquid1Ratio,lC);
            }
            
            return lTemperature;
        }

        public double GasSpecificGravity ()
        {
           // Gas molecular weight relative to the AirMolecularWeight parameter, for example 18
           // over 30 gives 0.6. It inherits the flash and gas-phase checks of GasMolecularWeight.
           return GasMolecularWeight() / _numericalParameters.AirMolecularWeight; 
        }

        public double GasMolecularWeight ()
        {
            // Gas getters share one pattern: 0.0 means not cached, and the first call checks for a
            // flash with vapor present before filling the cache. One GasDensity call fills Z,
            // density and molecular weight together, so any of the three primes the other two.
            if (_cacheGasMw == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                double lRvm = 0.0;
                ModelWrapper().GasDensity(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasZ,ref lRvm,ref _cacheGasRho,ref _cacheGasMw);
            }
            return _cacheGasMw;
        }

        public double GasDensity ()
        {
            if (_cacheGasRho == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                double lRvm = 0.0;
                ModelWrapper().GasDensity(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasZ,ref lRvm,ref _cacheGasRho,ref _cacheGasMw);
            }
            return _cacheGasRho;
        }

        public double GasSoundSpeed ()
        {
            // GasSpecificHeat fills Cp, Cv and sound speed at once. Cp and Cv are divided by the
            // gas molecular weight to a mass basis, while sound speed is stored as returned, so
            // whichever of these getters runs first serves the others.
            if (_cacheGasSoundSpeed == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                ModelWrapper().GasSpecificHeat(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasCp,ref _cacheGasCv,ref _cacheGasSoundSpeed);
                double lMw = GasMolecularWeight();
                _cacheGasCp = _cacheGasCp / lMw;
                _cacheGasCv = _cacheGasCv / lMw;
            }
            return _cacheGasSoundSpeed;
        }

        public double GasCompressibilityFactor ()
        {
            if (_cacheGasZ == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                double lRvm = 0.0;
                ModelWrapper().GasDensity(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasZ,ref lRvm,ref _cacheGasRho,ref _cacheGasMw);
            }
            return _cacheGasZ;
        }

        public double GasMassEnthalpy ()
        {
            // The molar gas enthalpy from the wrapper is divided by the gas molecular weight, and
            // that lookup may itself trigger the GasDensity call.
            if (_cacheGasH == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                _cacheGasH = ModelWrapper().GasMolarEnthalpy(_calculationTemperature,_calculationPressure,_gasMolarFractions);
                _cacheGasH = _cacheGasH / GasMolecularWeight();
            }
            return _cacheGasH;
        }

        public double GasMassEntropy ()
        {
            // Same mass conversion for the gas entropy.
            if (_cacheGasS == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                _cacheGasS = ModelWrapper().GasMolarEntropy(_calculationTemperature,_calculationPressure,_gasMolarFractions);
                _cacheGasS = _cacheGasS / GasMolecularWeight();
            }
            return _cacheGasS;
        }

        public double GasIsobaricSpecificHeat ()
        {
            if (_cacheGasCp == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                ModelWrapper().GasSpecificHeat(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasCp,ref _cacheGasCv,ref _cacheGasSoundSpeed);
                double lMw = GasMolecularWeight();
                _cacheGasCp /= lMw;
                _cacheGasCv /= lMw;
            }
            return _cacheGasCp;
        }

        public double GasIsochoricSpecificHeat ()
        {
            if (_cacheGasCv == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                ModelWrapper().GasSpecificHeat(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasCp,ref _cacheGasCv,ref _cacheGasSoundSpeed);
                double lMw = GasMolecularWeight();
                _cacheGasCp /= lMw;
                _cacheGasCv /= lMw;
            }
            return _cacheGasCv;
        }

        public double GasCpCvRatio ()
        {
         // Uses the Cv cache as its trigger. The ratio is the same on either basis, since both
         // values were divided by the same weight.
         if (_cacheGasCv == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                ModelWrapper().GasSpecificHeat(_calculationTemperature,_calculationPressure,_gasMolarFractions,ref _cacheGasCp,ref _cacheGasCv,ref _cacheGasSoundSpeed);
                double lMw = GasMolecularWeight();
                _cacheGasCp /= lMw;
                _cacheGasCv /= lMw;
            }
            return _cacheGasCp / _cacheGasCv;
        }

        public double GasDynamicViscosity ()
        {
            // Viscosity and thermal conductivity are cached as the wrapper returns them, with no
            // basis conversion.
            if (_cacheGasMu == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                _cacheGasMu = ModelWrapper().GasDynamicViscosity(_calculationTemperature,_calculationPressure,_gasMolarFractions);
            }
            return _cacheGasMu;
        }

        public double GasThermalConductivity ()
        {
            if (_cacheGasLambda == 0.0)
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                _cacheGasLambda = ModelWrapper().GasThermalConductivity(_calculationTemperature,_calculationPressure,_gasMolarFractions);
            }
            return _cacheGasLambda;
        }

        public double GasN (double aDischargePressure)
        {
            if ((_cacheGasN == 0.0) || (_cacheGasNPressure != aDischargePressure))
            {
                if (!_mixtureIsFlashed) { throw new Exception("The mixture shall be flashed."); }
                if (!(_vaporRatio > 0.0)) { throw new Exception("A gas phase does not exist."); }

                _cacheGasN = ModelWrapper().GasN(_calculationTemperature,_calculationPressure,aDischargePressure,_gasMolarFractions);
            }
            return _cacheGasN;
        }

        public void CriticalPoint(ref double aTemperature,ref double aPressure)
        {
            // Works on a water-free basis: in a copy, the first compound's fraction is set to 0
            // and the rest are renormalized, so [0.1, 0.6, 0.3] becomes [0, 0.667, 0.333]. The
            // stored fractions are untouched. The result stays cached until a composition or model
            // reset, and the envelope methods fill this same cache.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }
            if (_cacheCriticalTemperature == 0.0 || _cacheCriticalPressure == 0.0)
            {
                // normalizing the composition
                double lDenominator = 0.0;
                double [] lMolarFractions = _mixtureMolarFractions.ToArray();
                lMolarFractions[0] = 0.0;
                for (int i = 0; i < lMolarFractions.Length; i ++) { lDenominator += lMolarFractions[i]; }
                for (int i=0; i < lMolarFractions.Length; i ++ ) { lMolarFractions[i] = lMolarFractions[i] / lDenominator; }
                
                // critical point calculation
                ModelWrapper().CriticalPropertiesPoint (lMolarFractions,ref _cacheCriticalTemperature,ref _cacheCriticalPressure);
            }
            aTemperature = _cacheCriticalTemperature;
            aPressure = _cacheCriticalPressure;
        }

        public void Cricondentherm (ref double aTemperature,ref double aPressure)
        {
            // Reuses the cached envelope when its cricondentherm is known. Otherwise it runs
            // PhaseEnvelope on the water-free composition with the PE parameters. That one call
            // fills the envelope arrays, the critical point, the cricondentherm and the
            // cricondenbar caches.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }
            if (_cacheCricondenthermTemperature == 0.0 || _cacheCricondenthermPressure == 0.0)
            {
                // normalizing the composition
                double lDenominator = 0.0;
                double [] lMolarFractions = _mixtureMolarFractions.ToArray();
                lMolarFractions[0] = 0.0;
                for (int i = 0; i < lMolarFractions.Length; i ++) { lDenominator += lMolarFractions[i]; }
                for (int i=0; i < lMolarFractions.Length; i ++ ) { lMolarFractions[i] = lMolarFractions[i] / lDenominator; }
                
                // phase envelop
                _cacheEnvelopePoint = _numericalParameters.PEPtsNumber;
                Array.Resize<double>(ref _cacheEnvelopeTemperatures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopePressures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopeVaporRatios,_cacheEnvelopePoint);

                int lC = 1;
                double lStartPressure = _numericalParameters.PEStartPressure;
                double lStartTemperature = _numericalParameters.PEStartTemperature;
                double lPressureStep = _numericalParameters.PEPressureStep;
                double lTemperatureStep = _numericalParameters.PETemperatureStep;
                double lStopCriterion = _numericalParameters.PEStopCriterion;
               
                // critical point calculation
                ModelWrapper().PhaseEnvelope (lC,lStartPressure,lStartTemperature,lPressureStep,lTemperatureStep,
                            lMolarFractions,
                            _cacheEnvelopePoint,lStopCriterion,
                            _cacheEnvelopePressures,_cacheEnvelopeTemperatures,_cacheEnvelopeVaporRatios,
                            ref _cacheCriticalTemperature,ref _cacheCriticalPressure,
                            ref _cacheCricondenthermTemperature,ref _cacheCricondenthermPressure,
                            ref _cacheCricondenbarTemperature,ref _cacheCricondenbarPressure); 
            }
            aTemperature = _cacheCricondenthermTemperature;
            aPressure = _cacheCricondenthermPressure;
        }

        public void Cricondenbar (ref double aTemperature,ref double aPressure)
        {
            // Same computation as Cricondentherm; whichever runs first serves the other from the
            // shared caches.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }
            if (_cacheCricondenbarTemperature == 0.0 || _cacheCricondenbarPressure == 0.0)
            {
                // normalizing the composition
                double lDenominator = 0.0;
                double [] lMolarFractions = _mixtureMolarFractions.ToArray();
                lMolarFractions[0] = 0.0;
                for (int i = 0; i < lMolarFractions.Length; i ++) { lDenominator += lMolarFractions[i]; }
                for (int i=0; i < lMolarFractions.Length; i ++ ) { lMolarFractions[i] = lMolarFractions[i] / lDenominator; }
                
                // phase envelop
                _cacheEnvelopePoint = _numericalParameters.PEPtsNumber;
                Array.Resize<double>(ref _cacheEnvelopeTemperatures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopePressures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopeVaporRatios,_cacheEnvelopePoint);

                int lC = 1;
                double lStartPressure = _numericalParameters.PEStartPressure;
                double lStartTemperature = _numericalParameters.PEStartTemperature;
                double lPressureStep = _numericalParameters.PEPressureStep;
                double lTemperatureStep = _numericalParameters.PETemperatureStep;
                double lStopCriterion = _numericalParameters.PEStopCriterion;
               
                // critical point calculation
                ModelWrapper().PhaseEnvelope (lC,lStartPressure,lStartTemperature,lPressureStep,lTemperatureStep,
                            lMolarFractions,
                            _cacheEnvelopePoint,lStopCriterion,
                            _cacheEnvelopePressures,_cacheEnvelopeTemperatures,_cacheEnvelopeVaporRatios,
                            ref _cacheCriticalTemperature,ref _cacheCriticalPressure,
                            ref _cacheCricondenthermTemperature,ref _cacheCricondenthermPressure,
                            ref _cacheCricondenbarTemperature,ref _cacheCricondenbarPressure); 
            }
            aTemperature = _cacheCricondenbarTemperature;
            aPressure = _cacheCricondenbarPressure;
        }

        public void PhaseEnvelope (ref double[] aTemperatures,ref double[] aPressures,ref double[] aVaporRatios)
        {
            // Returns the cached envelope, computing it the same way when the cricondenbar cache
            // is empty. CopyTo writes into the caller's arrays without resizing them, so each must
            // hold at least the cached point count.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }
            if (_cacheCricondenbarTemperature == 0.0 || _cacheCricondenbarPressure == 0.0
                || _cacheCricondenbarTemperature == 0.0 || _cacheCricondenbarPressure== 0.0)
            {
                // normalizing the composition
                double lDenominator = 0.0;
                double [] lMolarFractions = _mixtureMolarFractions.ToArray();
                lMolarFractions[0] = 0.0;
                for (int i = 0; i < lMolarFractions.Length; i ++) { lDenominator += lMolarFractions[i]; }
                for (int i=0; i < lMolarFractions.Length; i ++ ) { lMolarFractions[i] = lMolarFractions[i] / lDenominator; }
                
                // phase envelop
                _cacheEnvelopePoint = _numericalParameters.PEPtsNumber;
                Array.Resize<double>(ref _cacheEnvelopeTemperatures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopePressures,_cacheEnvelopePoint);
                Array.Resize<double>(ref _cacheEnvelopeVaporRatios,_cacheEnvelopePoint);

                int lC = 1;
                double lStartPressure = _numericalParameters.PEStartPressure;
                double lStartTemperature = _numericalParameters.PEStartTemperature;
                double lPressureStep = _numericalParameters.PEPressureStep;
                double lTemperatureStep = _numericalParameters.PETemperatureStep;
                double lStopCriterion = _numericalParameters.PEStopCriterion;
               
                // critical point calculation
                ModelWrapper().PhaseEnvelope (lC,lStartPressure,lStartTemperature,lPressureStep,lTemperatureStep,
                            lMolarFractions,
                            _cacheEnvelopePoint,lStopCriterion,
                            _cacheEnvelopePressures,_cacheEnvelopeTemperatures,_cacheEnvelopeVaporRatios,
                            ref _cacheCriticalTemperature,ref _cacheCriticalPressure,
                            ref _cacheCricondenthermTemperature,ref _cacheCricondenthermPressure,
                            ref _cacheCricondenbarTemperature,ref _cacheCricondenbarPressure); 
            }
            _cacheEnvelopeTemperatures.CopyTo(aTemperatures,0);
            _cacheEnvelopePressures.CopyTo(aPressures,0);
            _cacheEnvelopeVaporRatios.CopyTo(aVaporRatios,0);
        }

        public void WaterDewLine (double aEndPressure,ref double[] aTemperatures,ref double[] aPressures)
        {
            // Water dew line between WDEStartPressure and aEndPressure, using the full composition
            // including water and ice settings of flag 0 and ratio 0. Results arrive in local
            // arrays of WDEPtsNumber entries and are copied into the caller's arrays, which must
            // be at least that long.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            int lPtsNumber = _numericalParameters.WDEPtsNumber;
            double[] lCalculatedPressure = new double[lPtsNumber];
            double[] lCalculatedTemperature = new double[lPtsNumber];
            double lStartPressure = _numericalParameters.WDEStartPressure;
            double lStartTemperature = _numericalParameters.WDEStartTemperature;
            int lIceFlag = 0;
            double lIceWaterRatio = 0.0;

            ModelWrapper().WaterDewLine(lStartPressure,aEndPressure,lStartTemperature,_mixtureMolarFractions,lPtsNumber,lIceFlag,lIceWaterRatio,lCalculatedPressure,lCalculatedTemperature); 
            lCalculatedTemperature.CopyTo(aTemperatures,0);
            lCalculatedPressure.CopyTo(aPressures,0);
        }

        public void HydrateLine (ref double[] aTemperatures,ref double[] aPressures)
        {
            // Passes the caller's arrays straight to the wrapper with HLPtsNumber, so their
            // required size follows that parameter; nothing is cached.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            int lPtsNumber = _numericalParameters.HLPtsNumber;
            int lIceFlag = 0;
            double lIceWaterRatio = 0.0;
            double lFreeLiquidWaterRatio = 0.0;
          
            ModelWrapper().HydrateLine(_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lFreeLiquidWaterRatio,aTemperatures,aPressures,lPtsNumber);
        }

        public void WaterDewPressureCurve(int aPtsNumber,double aTemperature1,double aTemperature2,ref double[] aCalculatedTemperatures,ref double[] aDewPressures)
        {
            // Evenly spaced temperatures with step (T2 - T1)/(n - 1); for example, 5 points from
            // 270 to 290 give 270, 275, 280, 285 and 290. Each point starts the wrapper from the
            // previous dew pressure, and the first starts from 1.0. It needs at least two points
            // and caller arrays of at least aPtsNumber entries.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            int lIceFlag = 0;
            double lInitialPressure = 1.0;
            double lIceWaterRatio = 0.0;
            double lTemperatureStep = (aTemperature2 - aTemperature1) / (aPtsNumber - 1);

            aCalculatedTemperatures[0] = aTemperature1;
            aDewPressures[0] = ModelWrapper().WaterDewPressure(aTemperature1,_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialPressure);
            for (int i = 1; i < aPtsNumber-1; i ++ )
            {
                lInitialPressure = aDewPressures[i-1];
                aCalculatedTemperatures[i] = aTemperature1 + i * lTemperatureStep;
                aDewPressures[i] = ModelWrapper().WaterDewPressure(aCalculatedTemperatures[i],_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialPressure);
            }
            // The last point is set to aTemperature2 exactly rather than through the step, so
            // accumulated rounding cannot move the end of the range.
            lInitialPressure = aDewPressures[aPtsNumber-2];
            aCalculatedTemperatures[aPtsNumber-1] = aTemperature2;
            aDewPressures[aPtsNumber-1] = ModelWrapper().WaterDewPressure(aTemperature2,_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialPressure);
        }

        public void WaterDewTemperatureCurve(int aPtsNumber,double aPressure1,double aPressure2,ref double[] aCalculatedPressures,ref double[] aDewTemperatures)
        {
            // Pressure counterpart of WaterDewPressureCurve: evenly spaced pressures, each dew
            // temperature started from the previous result, and the first from 298.15.
            if (!MixtureCompositionIsValid()) { throw new Exception("The sum of the molar fractions shall be equal to 1."); }

            int lIceFlag = 0;
            double lInitialTemperature = 298.15;
            double lIceWaterRatio = 0.0;
            double lPressureStep = (aPressure2 - aPressure1) / (aPtsNumber - 1);

            aCalculatedPressures[0] = aPressure1;
            aDewTemperatures[0] = ModelWrapper().WaterDewTemperature(aPressure1,_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialTemperature);
            for (int i = 1; i < aPtsNumber-1; i ++ )
            {
                lInitialTemperature = aDewTemperatures[i-1];
                aCalculatedPressures[i] = aPressure1 + i * lPressureStep;
                aDewTemperatures[i] = ModelWrapper().WaterDewTemperature(aCalculatedPressures[i],_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialTemperature);
            }
            lInitialTemperature = aDewTemperatures[aPtsNumber-2];
            aCalculatedPressures[aPtsNumber-1] = aPressure2;
            aDewTemperatures[aPtsNumber-1] = ModelWrapper().WaterDewTemperature(aPressure2,_mixtureMolarFractions,lIceFlag,lIceWaterRatio,lInitialTemperature);
        }
    }
}
