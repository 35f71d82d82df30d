/*
 * Holds the data of one compound as a COM-visible object: string and integer identifiers, scalar
 * physical constants and five temperature-dependent properties. Unset numbers start at 1.0E+30,
 * the same value Pur400 uses to mark an empty slot, so a number never filled from the database
 * stays empty in the exported array. The temperature-dependent objects are created in the
 * constructor and exposed read-only, so callers change their contents rather than replace them.
 * Clone gives a copy that shares none of those five objects.
 */
using System;

using SFAStreamCommon;

using System.Runtime.InteropServices;


namespace CalriZa
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the object only through ISFAStreamCompound.
    /// The Guid and ProgId identify the class in COM registration.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
	[Guid("ABE0E3EA-2795-4AAE-9246-AC41721DA5E8"), ProgId("CalriZa.SFAStreamCompound")]
	[ComVisible(true)]
    public class SFAStreamCompound : ISFAStreamCompound
    {
        // private properties
        private string _casRegistryNumber;
        private string _name;
        private string _chemicalFormula;
        private int _chemicalFamily;
        private int _intrinsicNumber;
        private double _molecularWeight;
        private double _normalMeltingPoint;
        private double _normalBoilingPoint;
        private double _criticalTemperature;
        private double _criticalPressure;
        private double _criticalCompressibilityFactor;
        private double _criticalVolume;
        private double _acentricFactor;
        private string _ppr78Decomposition;

        /// <summary>
        /// Each is created once per instance and replaced only inside Clone, since the matching
        /// properties below have no setter.
        /// </summary>
        private SFAStreamTDependentProperty _vaporPressure;
        private SFAStreamTDependentProperty _idealGasSpecificHeat;
        private SFAStreamTDependentProperty _liquidSpecificHeat;
        private SFAStreamTDependentProperty _gasViscosity;
        private SFAStreamTDependentProperty _gasThermalConductivity;

        // private methods
        private int CASRegistryNumberToInt()
        {
            int result = 0;

            int pos = -1;
            string casNumber = _casRegistryNumber;

            pos = casNumber.IndexOf("-");
            if (pos != -1)
            {
                int numberPart1 = Convert.ToInt32(casNumber.Substring(0, pos));
                casNumber = casNumber.Substring(pos + 1);

                pos = casNumber.IndexOf("-");
                if (pos != -1)
                {
                    int numberPart2 = Convert.ToInt32(casNumber.Substring(0, pos));
                    int numberPart3 = Convert.ToInt32(casNumber.Substring(pos + 1));

                    result = numberPart1 * 1000 + numberPart2 * 10 + numberPart3;
                }
            }

            return result;
        }


        // public properties
        public string CASRegistryNumber
        {
            get { return _casRegistryNumber; }
            set { _casRegistryNumber = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ChemicalFormula
        {
            get { return _chemicalFormula; }
            set { _chemicalFormula = value; }
        }

        public int ChemicalFamily
        {
            get { return _chemicalFamily; }
            set { _chemicalFamily = value; }
        }

        public int IntrinsicNumber
        {
            get { return _intrinsicNumber; }
            set { _intrinsicNumber = value; }
        }

        public double MolecularWeight
        {
            get { return _molecularWeight; }
            set { _molecularWeight = value; }
        }

        public double NormalMeltingPoint
        {
            get { return _normalMeltingPoint; }
            set { _normalMeltingPoint = value; }
        }

        public double NormalBoilingPoint
        {
            get { return _normalBoilingPoint; }
            set { _normalBoilingPoint = value; }
        }

        public double CriticalTemperature
        {
            get { return _criticalTemperature; }
            set { _criticalTemperature = value; }
        }

        public double CriticalPressure
        {
            get { return _criticalPressure; }
            set { _criticalPressure = value; }
        }

        public double CriticalCompressibilityFactor
        {
            get { return _criticalCompressibilityFactor; }
            set { _criticalCompressibilityFactor = value; }
        }

        public double CriticalVolume
        {
            get { return _criticalVolume; }
            set { _criticalVolume = value; }
        }

        public double AcentricFactor
        {
            get { return _acentricFactor; }
            set { _acentricFactor = value; }
        }

        public string PPR78Decomposition
        {
            get { return _ppr78Decomposition; }
            set { _ppr78Decomposition = value; }
        }



        /// <summary>
        /// Getter only: the object belongs to this compound and is filled in place, as
        /// ReadCompoundProperties does.
        /// </summary>
        public SFAStreamTDependentProperty VaporPressure
        {
            get { return _vaporPressure; }
        }

        public SFAStreamTDependentProperty IdealGasSpecificHeat
        {
            get { return _idealGasSpecificHeat; }
        }

        public SFAStreamTDependentProperty LiquidSpecificHeat
        {
            get { return _liquidSpecificHeat; }
        }

        public SFAStreamTDependentProperty GasViscosity
        {
            get { return _gasViscosity; }
        }

        public SFAStreamTDependentProperty GasThermalConductivity
        {
            get { return _gasThermalConductivity; }
        }
    
        // public methods
        public SFAStreamCompound()
        {
            // Strings start empty rather than null, so CASRegistryNumberToInt can run on a fresh
            // compound and returns 0.
            _casRegistryNumber = "";
            _name = "";
            _chemicalFormula = "";
            _chemicalFamily = 0;
            _intrinsicNumber = 0;

            // 1.0E+30 is the empty-value marker that Pur400 also uses.
            _molecularWeight = 1.0E+30;
            _normalMeltingPoint = 1.0E+30;
            _normalBoilingPoint = 1.0E+30;

            _criticalTemperature = 1.0E+30;
            _criticalPressure = 1.0E+30;
            _criticalCompressibilityFactor = 1.0E+30;
            _criticalVolume = 1.0E+30;
            _acentricFactor = 1.0E+30;

            _ppr78Decomposition = "";
            
            // Each compound gets its own T-dependent objects so the database reader can write into
            // them directly.
            _vaporPressure = new SFAStreamTDependentProperty();
            _idealGasSpecificHeat = new SFAStreamTDependentProperty();
            _liquidSpecificHeat = new SFAStreamTDependentProperty();
            _gasViscosity = new SFAStreamTDependentProperty();
            _gasThermalConductivity = new SFAStreamTDependentProperty();
        }

        /// <summary>
        /// Copies every field. Strings are immutable, so the copy can share them, while the five
        /// T-dependent objects are copied through their own Clone.
        /// </summary>
        public SFAStreamCompound Clone()
        {
            SFAStreamCompound aCompound = new SFAStreamCompound();

            aCompound._casRegistryNumber = _casRegistryNumber;
            aCompound._name = _name;
            aCompound._chemicalFormula = _chemicalFormula;
            aCompound._chemicalFamily = _chemicalFamily;
            aCompound._intrinsicNumber = _intrinsicNumber;

            aCompound._molecularWeight = _molecularWeight;
            aCompound._normalMeltingPoint = _normalMeltingPoint;
            aCompound._normalBoilingPoint = _normalBoilingPoint;
            aCompound._criticalTemperature = _criticalTemperature;
            aCompound._criticalPressure = _criticalPressure;
            aCompound._criticalCompressibilityFactor = _criticalCompressibilityFactor;
            aCompound._criticalVolume = _criticalVolume;
            aCompound._acentricFactor = _acentricFactor;

            aCompound._ppr78Decomposition = _ppr78Decomposition;

            aCompound._vaporPressure = _vaporPressure.Clone();
            aCompound._idealGasSpecificHeat = _idealGasSpecificHeat.Clone();
            aCompound._liquidSpecificHeat = _liquidSpecificHeat.Clone();
            aCompound._gasViscosity = _gasViscosity.Clone();
            aCompound._gasThermalConductivity = _gasThermalConductivity.Clone();

            return aCompound;
        }

        /// <summary>
        /// Returns a 400-slot array: aIdentifier in slot 0, the scalar constants in slots 1 to 8,
        /// and the intrinsic number, integer CAS and chemical family in slots 40 to 42. Every other
        /// slot holds 1.0E+30. Slot 6 is critical volume and slot 7 the compressibility factor, the
        /// reverse of the field order here. Integers are widened to double, so CAS '12-34-5' puts
        /// 12345.0 in slot 41.
        /// </summary>
        public double[] Pur400(int aIdentifier)
        {
            double[] result;

            result = new double[400];

            // init array with 1.E+30 (= empty value)
            for (int ii = 0; ii < 400; ii++)
            {
                result[ii] = 1.0E+30;
            }

            result[0] = aIdentifier;
            result[1] = _molecularWeight;
            result[2] = _normalMeltingPoint;
            result[3] = _normalBoilingPoint;
            result[4] = _criticalTemperature;
            result[5] = _criticalPressure;
            result[6] = _criticalVolume;
            result[7] = _criticalCompressibilityFactor;
            result[8] = _acentricFactor;
            result[40] = _intrinsicNumber;
            result[41] = this.CASRegistryNumberToInt();
            result[42] = _chemicalFamily;
            
            return result;
        }
    }
}
