/*
 * Declares the read-only COM contract for a compound: identification, general and critical
 * properties, acentric factor, PPR78 group decomposition, temperature-dependent property objects
 * and Clone. Every member is get-only, so a COM client can read compound data through this
 * interface but cannot change it.
 */
using System;
using System.Runtime.InteropServices;

using System.Data.SQLite;
using CALVITORStreamCommon;
using SFAStreamCommon;


namespace CalriZa
{
	//Interface
	[Guid("5AB9AFCB-2B47-4C5B-BC5D-5FAE2EBCC13E"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
	public interface ISFAStreamCompound
	{
		//Compound identification
		String CASRegistryNumber { get; }
		String Name { get; }
		String ChemicalFormula { get; }
		Int32 ChemicalFamily { get; }
		Int32 IntrinsicNumber { get; }

		//General properties
		Double MolecularWeight { get; }
		Double NormalMeltingPoint { get; }
		Double NormalBoilingPoint { get; }

		//Critical constants
		Double CriticalTemperature { get; }
		Double CriticalPressure { get; }
		Double CriticalCompressibilityFactor { get; }
		Double CriticalVolume { get; }

		//Acentric factor
		Double AcentricFactor { get; }

		//PPR78 model group decomposition
		String PPR78Decomposition { get; }

		//Temperature-dependant properties
		SFAStreamTDependentProperty VaporPressure { get; }
		/// <summary>
		/// These return SFAStreamTDependentProperty objects rather than single numbers.
		/// </summary>
		SFAStreamTDependentProperty IdealGasSpecificHeat { get; }
		SFAStreamTDependentProperty LiquidSpecificHeat { get; }
		SFAStreamTDependentProperty GasViscosity { get; }
		SFAStreamTDependentProperty GasThermalConductivity { get; }

		//Clone the object
		SFAStreamCompound Clone();
	}
}
