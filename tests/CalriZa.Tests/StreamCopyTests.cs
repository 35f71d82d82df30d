/*
 * Checks that a cloned stream stays independent of its source, and that a gas-phase copy exists
 * only after a flash and carries the gas composition and flow. Also checks that mixing two streams
 * merges their compounds and flowrates and settles a temperature between theirs.
 */
using System;
using Xunit;

namespace CalriZa.Tests
{
    // copying and mixing streams
    public class StreamCopyTests
    {
        /// <summary>
        /// Builds an 80/20 dry mix of methane and the given compound at pressure 10. The two
        /// amounts add to 100, so the fractions sum to 1, as setting amounts requires.
        /// </summary>
        private static CalriZa Gas(string aSecondID, double aTemperature, double aFlowrate)
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", aSecondID });
            lStream.SetDryCompoundAmounts(new double[] { 80.0, 20.0 });
            lStream.CalculationTemperature = aTemperature;
            lStream.CalculationPressure = 10.0;
            lStream.CalculationFlowrate = aFlowrate;
            return lStream;
        }

        [Fact]
        public void CloneIsIndependentAndGasPhaseCopyHasTheGas()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6" });
            lStream.SetDryCompoundAmounts(new double[] { 50.0, 50.0 });
            lStream.CalculationTemperature = 250.0;
            lStream.CalculationPressure = 20.0;
            lStream.CalculationFlowrate = 100.0;
            // Before TPFlash there is no gas phase to copy, so this call throws.
            Assert.Throws<Exception>(() => lStream.CloneFromGasPhase());
            lStream.TPFlash();

            CalriZa lClone = lStream.Clone();
            Assert.Equal(lStream.VaporRatio, lClone.VaporRatio);
            // Changing the clone's amounts and temperature must leave the source's 0.5 fraction,
            // its 250 temperature and its flashed state as they were.
            lClone.SetDryCompoundAmounts(new double[] { 20.0, 80.0 });
            lClone.CalculationTemperature = 300.0;
            Assert.Equal(0.5, lStream.MixtureMolarFractions[1]);
            Assert.Equal(250.0, lStream.CalculationTemperature);
            Assert.True(lStream.MixtureIsFlashed);

            CalriZa lGas = lStream.CloneFromGasPhase();
            Assert.Equal(lStream.GasMolarFractions, lGas.MixtureMolarFractions);
            // The gas copy's flow is the vapor share of the 100 source flow, and its dry amounts
            // are the gas fractions scaled to 100.
            Assert.Equal(100.0 * lStream.VaporRatio, lGas.CalculationFlowrate, 9);
            Assert.Equal(lStream.GasMolarFractions[1] * 100.0, lGas.DryCompoundAmounts[0], 9);
            lGas.TPFlash();
            Assert.Equal(1.0, lGas.VaporRatio, 6);
            // Changing a numerical parameter leaves the stream marked as not flashed.
            lGas.NumericalParameters.ConvergenceCriterion = 1.0e-9;
            Assert.False(lGas.MixtureIsFlashed);
        }

        [Fact]
        public void MixingAddsFlowratesAndCompoundsAndFindsTheTemperature()
        {
            CalriZa lMain = Gas("74-84-0", 300.0, 100.0);
            CalriZa lFeed = Gas("74-98-6", 350.0, 50.0);

            CalriZa lMixed = lMain.MixedWith(lFeed, 10.0);

            // Flows add, 100 + 50 = 150, and the compound list merges as water, then the main
            // stream's compounds, then the feed's new one.
            Assert.Equal(150.0, lMixed.CalculationFlowrate);
            Assert.Equal(new[] { "water", "methane", "ethane", "propane" }, Array.ConvertAll(lMixed.Compounds, c => c.Name));
            double[] lZ = lMixed.MixtureMolarFractions;
            // Methane is 0.8 in both streams and stays 0.8. Ethane comes only from the main
            // stream, 0.2·100/150 ≈ 0.133, and propane only from the feed, 0.2·50/150 ≈ 0.067.
            Assert.Equal(0.8, lZ[1], 12);
            Assert.Equal(0.2 * 100.0 / 150.0, lZ[2], 12);
            Assert.Equal(0.2 * 50.0 / 150.0, lZ[3], 12);
            Assert.InRange(lMixed.CalculationTemperature, 300.0, 350.0);
            Assert.True(lMixed.MixtureIsFlashed);

            // A stream with a NaN flowrate cannot be mixed, and MixedWith throws.
            CalriZa lNoFlowrate = Gas("74-98-6", 350.0, double.NaN);
            Assert.Throws<Exception>(() => lMain.MixedWith(lNoFlowrate, 10.0));
        }
    }
}
