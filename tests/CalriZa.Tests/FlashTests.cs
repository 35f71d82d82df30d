/*
 * builds methane, propane, n-hexane and water streams, flashes them and checks the results through
 * material balances and round trips. An HP or SP flash fed the enthalpy or entropy of a TP flash
 * must return its temperature. The tests also show which parameter changes clear the flashed
 * state, and that a clone carries both parameters and state but changes apart from the original.
 */
using System;
using Xunit;

namespace CalriZa.Tests
{
    // numerical parameters, the LV and LLV TP flashes, the HP and SP flashes, enthalpy and entropy
    public class FlashTests
    {
        private static CalriZa MethanePropane(double aTemperature, double aPressure)
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6" });
            lStream.SetDryCompoundAmounts(new double[] { 50.0, 50.0 });
            lStream.CalculationTemperature = aTemperature;
            lStream.CalculationPressure = aPressure;
            return lStream;
        }

        [Fact]
        public void ParameterChangeClearsTheFlashAndReachesTheEngineOfAClone()
        {
            CalriZa lStream = MethanePropane(250.0, 20.0);
            lStream.TPFlash();

            // changing PEPtsNumber keeps the flash valid, while the iteration cap and the
            // convergence criterion below clear it.
            lStream.NumericalParameters.PEPtsNumber = 20;
            Assert.True(lStream.MixtureIsFlashed);

            // the clone copies the parameters and the flashed state, and its parameter object
            // drives its own engine: one iteration makes the clone's flash fail while the original
            // stays flashed.
            CalriZa lClone = lStream.Clone();
            Assert.Equal(20, lClone.NumericalParameters.PEPtsNumber);
            Assert.True(lClone.MixtureIsFlashed);

            lClone.NumericalParameters.IterationMaximumNumber = 1;
            Assert.False(lClone.MixtureIsFlashed);
            Exception lError = Assert.Throws<Exception>(() => lClone.TPFlash());
            Assert.Contains("TP flash shall converge", lError.Message);
            Assert.True(lStream.MixtureIsFlashed);

            lStream.NumericalParameters.ConvergenceCriterion = 1e-10;
            Assert.False(lStream.MixtureIsFlashed);
        }

        [Fact]
        public void LVFlashSplitsTheFeedWithTheLighterCompoundInTheGas()
        {
            CalriZa lStream = MethanePropane(250.0, 20.0);
            // phase results throw until the first flash has run.
            Assert.Throws<Exception>(() => lStream.VaporRatio);

            lStream.TPFlash();

            double lV = lStream.VaporRatio;
            Assert.InRange(lV, 0.01, 0.99);
            Assert.Equal(1.0, lV + lStream.LiquidRatio, 12);
            // the liquid dropout is the liquid ratio as a percentage, so L = 0.3 gives 30.
            Assert.Equal(lStream.LiquidRatio * 100.0, lStream.LiquidDropOut, 12);
            double[] lY = lStream.GasMolarFractions, lX = lStream.LiquidMolarFractions, lZ = lStream.MixtureMolarFractions;
            // index 1 is methane, the lighter compound, so it is richer in the gas than in the
            // feed and leaner in the liquid.
            Assert.True(lY[1] > lZ[1] && lZ[1] > lX[1]);
            // each entry, the water slot at index 0 included, must satisfy z = V·y + (1 − V)·x.
            for (int i = 0; i < 3; i++) { Assert.Equal(lZ[i], lV * lY[i] + (1.0 - lV) * lX[i], 9); }
            Assert.Equal(lY[1] * 100.0, lStream.GasAmounts[1], 12);

            lStream.CalculationTemperature = 350.0;
            lStream.TPFlash();
            Assert.Equal(1.0, lStream.VaporRatio);
            // at 350 the stream is all gas, so the liquid fractions throw.
            Assert.Throws<Exception>(() => lStream.LiquidMolarFractions);
        }

        [Fact]
        public void LLVFlashSeparatesTheWaterLiquidFromTheHydrocarbonLiquid()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6", "110-54-3" });
            lStream.SetWetCompoundAmounts(new double[] { 10.0, 60.0, 20.0, 10.0 });
            lStream.FlashIsLLV = true;
            lStream.CalculationTemperature = 300.0;
            lStream.CalculationPressure = 30.0;
            lStream.TPFlash();

            Assert.True(lStream.Liquid1ComponentsExist && lStream.Liquid2ComponentsExist);
            // an LLV result has no single liquid, so the two liquids are read apart.
            Assert.Throws<Exception>(() => lStream.LiquidMolarFractions);
            double lV = lStream.VaporRatio;
            double[] lZ = lStream.MixtureMolarFractions, lY = lStream.GasMolarFractions;
            double[] lX1 = lStream.Liquid1MolarFractions, lX2 = lStream.Liquid2MolarFractions;
            Assert.Equal(1.0, lX2[0]);
            Assert.InRange(lX1[0], 1e-5, 0.01);
            // the second liquid is pure water (index 0 at 1.0) and so holds no n-hexane, which
            // lets the first liquid's amount come from the n-hexane balance: L1 = (z3 − V·y3) /
            // x1_3.
            double lL1 = (lZ[3] - lV * lY[3]) / lX1[3];
            for (int i = 1; i < 4; i++) { Assert.Equal(lZ[i], lV * lY[i] + lL1 * lX1[i], 9); }
            // the water balance closes with the rest, 1 − V − L1, as the second liquid.
            Assert.Equal(lZ[0], lV * lY[0] + lL1 * lX1[0] + (1.0 - lV - lL1) * lX2[0], 9);

            // with the water-hydrocarbon model off, the hydrocarbon liquid holds no water
            lStream.NumericalParameters.WaterHydrocarbonIsAutomatic = false;
            lStream.NumericalParameters.WaterHydrocarbonIsUsed = false;
            lStream.TPFlash();
            Assert.Equal(0.0, lStream.Liquid1MolarFractions[0]);
        }

        [Fact]
        public void HPAndSPFlashesGiveBackTheTemperatureOfTheTPFlash()
        {
            CalriZa lStream = MethanePropane(250.0, 20.0);
            Assert.Throws<Exception>(() => lStream.GlobalMassEnthalpy());
            lStream.TPFlash();
            double lEnthalpy = lStream.GlobalMassEnthalpy();
            double lEntropy = lStream.GlobalMassEntropy();

            // the temperature starts as NaN, so the 250 read after the flash can only come from
            // the HP flash.
            CalriZa lHP = MethanePropane(double.NaN, 20.0);
            lHP.CalculationEnthalpy = lEnthalpy;
            lHP.HPFlash();
            Assert.Equal(250.0, lHP.CalculationTemperature, 6);
            Assert.Equal(lStream.VaporRatio, lHP.VaporRatio, 6);

            CalriZa lSP = MethanePropane(double.NaN, 20.0);
            lSP.CalculationEntropy = lEntropy;
            lSP.SPFlash();
            Assert.Equal(250.0, lSP.CalculationTemperature, 6);

            lStream.CalculationTemperature = 260.0;
            lStream.TPFlash();
            // raising the temperature by 10 at the same pressure must raise both the mass enthalpy
            // and the entropy.
            Assert.True(lStream.GlobalMassEnthalpy() > lEnthalpy);
            Assert.True(lStream.GlobalMassEntropy() > lEntropy);
        }

        [Fact]
        public void LLVHPFlashSumsTheThreePhases()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "110-54-3" });
            lStream.SetWetCompoundAmounts(new double[] { 5.0, 85.0, 10.0 });
            lStream.FlashIsLLV = true;
            lStream.CalculationTemperature = 320.0;
            lStream.CalculationPressure = 10.0;
            lStream.TPFlash();
            Assert.True(lStream.Liquid2ComponentsExist);

            // the clone keeps the LLV flag, wet amounts and pressure, so its HP flash runs on the
            // same three-phase state.
            CalriZa lHP = lStream.Clone();
            lHP.CalculationEnthalpy = lStream.GlobalMassEnthalpy();
            lHP.HPFlash();
            Assert.Equal(320.0, lHP.CalculationTemperature, 6);
        }
    }
}
