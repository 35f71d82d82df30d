/*
 * Declares the COM-visible contract for a process stream. It covers compounds and numerical
 * parameters, the calculation basis of flowrate, temperature, pressure, enthalpy, entropy and dry
 * or wet amounts, the flash mode and results, and calculators for dew and bubble points, gas
 * properties, characteristic points and curves. Composition is supplied through Set methods that
 * take whole arrays and is read back through get-only properties. Flash outputs are read-only
 * values exposed next to the MixtureIsFlashed flag.
 */
using System;
using System.Runtime.InteropServices;

using System.Data.SQLite;

using CALVITORStreamCommon;

namespace CalriZa
{
	//Interface
	[Guid("725DB9B9-650E-4556-8B81-89EDD14D9713"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
	public interface ICalriZa
	{
		//Compostions
		int NumberOfCompounds { get; }
		/// <summary>
		/// As with the other dual interfaces here, member order forms the COM layout, so new
		/// members are safest added at the end.
		/// </summary>
		SFAStreamCompound[] Compounds { get; }

		//Numerical parameters
		CALVITORStreamNumericalParameters NumericalParameters { get; }

		//Calculation basis
		double CalculationFlowrate { get; set; }
		double CalculationTemperature { get; set; }
		double CalculationPressure { get; set; }
		double CalculationEnthalpy { get; set; }
		double CalculationEntropy { get; set; }
		/// <summary>
		/// The IDs and amounts are passed in as whole arrays through methods, while the matching
		/// properties are get-only.
		/// </summary>
		void SetDryCompoundIDs(String[] aDryIDs);
		String[] DryCompoundIDs { get; }
		void SetDryCompoundAmounts(double[] aDryAmounts);
		void SetWetCompoundAmounts(double[] aWetAmounts);
		double[] DryCompoundAmounts { get; }
		double[] WetCompoundAmounts { get; }
		double[] MixtureMolarFractions { get; }
		void SetRelativeHumidity(double aTemperature, double aPressure, double aRelativeHumidity);

		//Global flash calculations basis
		bool FlashIsLLV { get; set; }

		//Global flash results
		double VaporRatio { get; }
		double LiquidRatio { get; }
		double LiquidDropOut { get; }

		//Obtained phases properties
		bool Liquid1ComponentsExist { get; }
		bool Liquid2ComponentsExist { get; }

		//Flashed values
		double[] GasMolarFractions { get; }
		double[] GasAmounts { get; }

		double[] LiquidMolarFractions { get; }
		double[] LiquidAmounts { get; }

		double[] Liquid1MolarFractions { get; }
		double[] Liquid1Amounts { get; }

		double[] Liquid2MolarFractions { get; }
		double[] Liquid2Amounts { get; }

		bool MixtureIsFlashed { get; }

		//Calculators
		bool IsPure();
		bool HasWater();
		bool WaterHydrocarbonMightBeUsed(bool aWaterIsTaken);
		CalriZa Clone();
		CalriZa CloneFromGasPhase();
		CalriZa MixedWith(CalriZa aStreamFeed, double aMixedPressure);

		double RelativeHumidity();
		double GlobalMolecularWeight();
		double GlobalMassEnthalpy();
		double GlobalMassEntropy();

		void TPFlash();
		void HPFlash();
		void SPFlash();

		//Conditions
		double DewPressure();
		double BubblePressure();
		double DewTemperature();
		double BubbleTemperature();

		//Gas properties
		double GasSpecificGravity();
		double GasMolecularWeight();
		double GasDensity();
		double GasSoundSpeed();
		double GasCompressibilityFactor();
		double GasMassEnthalpy();
		double GasMassEntropy();
		double GasIsobaricSpecificHeat();
		double GasIsochoricSpecificHeat();
		double GasCpCvRatio();
		double GasDynamicViscosity();
		double GasThermalConductivity();
		double GasN(double aDischargePressure);

		//Mixture characteristic points
		void CriticalPoint(ref double aTemperature, ref double aPressure);
		/// <summary>
		/// Like CriticalPoint, these return temperature and pressure through ref arguments, which
		/// lets a COM caller receive two values from one call.
		/// </summary>
		void Cricondentherm(ref double aTemperature, ref double aPressure);
		void Cricondenbar(ref double aTemperature, ref double aPressure);

		//Mixture phase envelope
		void PhaseEnvelope(ref double[] aTemperatures, ref double[] aPressures, ref double[] aVaporRatios);
		/// <summary>
		/// The curve methods take arrays by ref, so they can hand back arrays of any length through
		/// the caller's variables. Only the two water dew curve methods also take a point count and
		/// a range; the others take none.
		/// </summary>
		void HydrateLine(ref double[] aTemperatures, ref double[] aPressures);
		void WaterDewPressureCurve(int aPtsNumber, double aTemperature1, double aTemperature2, ref double[] aCalculatedTemperatures, ref double[] aDewPressures);
		void WaterDewTemperatureCurve(int aPtsNumber, double aPressure1, double aPressure2, ref double[] aCalculatedPressures, ref double[] aDewTemperatures);
		void WaterDewLine(double aEndPressure, ref double[] aTemperatures, ref double[] aPressures);
	}
}
