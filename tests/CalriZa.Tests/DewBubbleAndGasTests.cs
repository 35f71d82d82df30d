/*
 * builds small methane, propane, n-hexane and nitrogen streams, flashes them at chosen conditions
 * and checks phase boundaries and gas properties. The wet amounts array has one entry more than
 * the CAS list, and its first entry is the water slot, so a 0.0 there makes a dry feed. Each flash
 * reads the calculation temperature and pressure, so the helpers set both before calling TPFlash.
 */
using System;
using Xunit;

namespace CalriZa.Tests
{
    // dew and bubble points, gas phase properties
    public class DewBubbleAndGasTests
    {
        /// <summary>
        /// the stream comes back unflashed, so reads that need a flash still throw until TPFlash
        /// runs.
        /// </summary>
        private static CalriZa Stream(string[] aIDs, double[] aWetAmounts, double aTemperature, double aPressure)
        {
            CalriZa lStream = new CalriZa(aIDs);
            lStream.SetWetCompoundAmounts(aWetAmounts);
            lStream.CalculationTemperature = aTemperature;
            lStream.CalculationPressure = aPressure;
            return lStream;
        }

        private static double VaporRatioAt(CalriZa aStream, double aTemperature, double aPressure)
        {
            aStream.CalculationTemperature = aTemperature;
            aStream.CalculationPressure = aPressure;
            aStream.TPFlash();
            return aStream.VaporRatio;
        }

        [Fact]
        public void FlashesJustInsideDewAndBubblePointsAreTwoPhase()
        {
            CalriZa lStream = Stream(new string[] { "74-82-8", "74-98-6" }, new double[] { 0.0, 50.0, 50.0 }, 250.0, 20.0);
            double lDewPressure = lStream.DewPressure();
            double lBubblePressure = lStream.BubblePressure();
            double lDewTemperature = lStream.DewTemperature();
            double lBubbleTemperature = lStream.BubbleTemperature();

            // at fixed composition a two-phase mixture has its bubble pressure above its dew
            // pressure and its dew temperature above its bubble temperature; the probes below rely
            // on that order.
            Assert.True(lBubblePressure > lDewPressure);
            Assert.True(lDewTemperature > lBubbleTemperature);

            // a 1% step outside a pressure boundary gives one phase, exactly 1.0 or 0.0, while a
            // 1% step inside gives a vapour ratio just off that end, e.g. 0.9 to 0.9999 just above
            // the dew pressure.
            Assert.Equal(1.0, VaporRatioAt(lStream, 250.0, 0.99 * lDewPressure));
            Assert.InRange(VaporRatioAt(lStream, 250.0, 1.01 * lDewPressure), 0.9, 0.9999);
            Assert.InRange(VaporRatioAt(lStream, 250.0, 0.99 * lBubblePressure), 0.0001, 0.1);
            Assert.Equal(0.0, VaporRatioAt(lStream, 250.0, 1.01 * lBubblePressure));
            // the temperature boundaries are probed with a 0.5 step, above the dew temperature for
            // all gas and below the bubble temperature for all liquid.
            Assert.Equal(1.0, VaporRatioAt(lStream, lDewTemperature + 0.5, 20.0));
            Assert.InRange(VaporRatioAt(lStream, lDewTemperature - 0.5, 20.0), 0.9, 0.9999);
            Assert.Equal(0.0, VaporRatioAt(lStream, lBubbleTemperature - 0.5, 20.0));
        }

        [Fact]
        public void LLVDewPointOfAWetGas()
        {
            CalriZa lStream = Stream(new string[] { "74-82-8", "110-54-3" }, new double[] { 1.0, 94.0, 5.0 }, 300.0, 10.0);
            lStream.FlashIsLLV = true;
            double lDewPressure = lStream.DewPressure();
            double lDewTemperature = lStream.DewTemperature();
            lStream.FlashIsLLV = false;
            // the dew points found with the LLV flash on must match those with it off to 9 decimal
            // places.
            Assert.Equal(lStream.DewPressure(), lDewPressure, 9);
            Assert.Equal(lStream.DewTemperature(), lDewTemperature, 9);

            lStream.FlashIsLLV = true;
            Assert.Equal(1.0, VaporRatioAt(lStream, 300.0, 0.99 * lDewPressure));
            // 5% above the LLV dew pressure some liquid must appear, and the first liquid must
            // hold components.
            Assert.True(VaporRatioAt(lStream, 300.0, 1.05 * lDewPressure) < 1.0);
            Assert.True(lStream.Liquid1ComponentsExist);
        }

        [Fact]
        public void MethaneGasPropertiesMatchPublishedValues()
        {
            CalriZa lMethane = Stream(new string[] { "74-82-8" }, new double[] { 0.0, 100.0 }, 300.0, 1.0);
            Assert.Throws<Exception>(() => lMethane.GasDensity());
            lMethane.TPFlash();

            Assert.Equal(16.043, lMethane.GasMolecularWeight(), 9);
            Assert.Equal(16.043 / 28.96443, lMethane.GasSpecificGravity(), 9);
            // published values pass within a 3% relative tolerance given as the third argument,
            // while the molecular weight and its ratio to 28.96443 must match to 9 places.
            Assert.Equal(0.6443, lMethane.GasDensity(), 0.6443 * 0.03);
            Assert.Equal(0.9982, lMethane.GasCompressibilityFactor(), 0.9982 * 0.03);
            Assert.Equal(450.2, lMethane.GasSoundSpeed(), 450.2 * 0.03);
            Assert.Equal(2.232, lMethane.GasIsobaricSpecificHeat(), 2.232 * 0.03);
            // Cv must equal Cp divided by the Cp/Cv ratio, here 2.232 / 1.304 ≈ 1.712.
            Assert.Equal(2.232 / 1.304, lMethane.GasIsochoricSpecificHeat(), 2.232 / 1.304 * 0.03);
            Assert.Equal(1.304, lMethane.GasCpCvRatio(), 1.304 * 0.03);
            Assert.Equal(1.119e-5, lMethane.GasDynamicViscosity(), 1.119e-5 * 0.03);
            Assert.Equal(0.03432, lMethane.GasThermalConductivity(), 0.03432 * 0.03);
            Assert.Equal(lMethane.GlobalMassEnthalpy(), lMethane.GasMassEnthalpy(), 9);
            Assert.Equal(lMethane.GlobalMassEntropy(), lMethane.GasMassEntropy(), 9);
            Assert.InRange(lMethane.GasN(5.0), 1.2, lMethane.GasCpCvRatio());
        }

        [Fact]
        public void MixtureGasPropertiesLieBetweenTheCompounds()
        {
            CalriZa lGas = Stream(new string[] { "74-82-8", "7727-37-9" }, new double[] { 0.0, 50.0, 50.0 }, 300.0, 1.0);
            lGas.TPFlash();
            Assert.InRange(lGas.GasDynamicViscosity(), 1.12e-5, 1.79e-5);
            Assert.InRange(lGas.GasThermalConductivity(), 0.0256, 0.0345);
        }

        [Fact]
        public void LiquidWithoutGasPhaseThrows()
        {
            CalriZa lPropane = Stream(new string[] { "74-98-6" }, new double[] { 0.0, 100.0 }, 250.0, 20.0);
            lPropane.TPFlash();
            // at 250 and 20 the propane is all liquid, so every gas property throws with the
            // message that no gas phase exists.
            Assert.Equal(0.0, lPropane.VaporRatio);

            Exception lError = Assert.Throws<Exception>(() => lPropane.GasDensity());
            Assert.Equal("A gas phase does not exist.", lError.Message);
            Assert.Throws<Exception>(() => lPropane.GasDynamicViscosity());

            // lowering the pressure to 1.0 and flashing again turns the same stream all gas.
            lPropane.CalculationPressure = 1.0;
            lPropane.TPFlash();
            Assert.Equal(1.0, lPropane.VaporRatio);
        }
    }
}
