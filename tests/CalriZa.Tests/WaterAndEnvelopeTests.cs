/*
 * Checks the water and phase calculations on a ten-compound gas. Covers setting and reading
 * relative humidity, water dew curves over pressure or temperature, the hydrate line, the critical
 * point of a binary, and the phase envelope with its cricondentherm and cricondenbar. Most tests
 * first wet the gas to a given humidity at 300 and 10. They then check that the generated curves
 * rise strictly and meet the saturation point.
 */
using System;
using Xunit;

namespace CalriZa.Tests
{
    // humidity, water dew curves, hydrate line, critical point and phase envelope
    public class WaterAndEnvelopeTests
    {
        /// <summary>
        /// The amounts line up with these IDs and add to 100, as setting dry amounts requires.
        /// </summary>
        private static readonly string[] _naturalGasIDs = { "7727-37-9", "124-38-9", "74-82-8", "74-84-0", "74-98-6", "75-28-5", "106-97-8", "78-78-4", "109-66-0", "110-54-3" };
        private static readonly double[] _naturalGasAmounts = { 1.0, 2.0, 85.0, 6.0, 3.0, 1.0, 1.0, 0.4, 0.3, 0.3 };

        private static CalriZa NaturalGas()
        {
            CalriZa lGas = new CalriZa(_naturalGasIDs);
            lGas.SetDryCompoundAmounts(_naturalGasAmounts);
            return lGas;
        }

        /// <summary>
        /// Sets the water content for the given humidity at 300 and 10, then puts the stream at
        /// those same conditions so that RelativeHumidity reads back the value set.
        /// </summary>
        private static CalriZa SaturatedGas(double aRelativeHumidity)
        {
            CalriZa lGas = NaturalGas();
            lGas.SetRelativeHumidity(300.0, 10.0, aRelativeHumidity);
            lGas.CalculationTemperature = 300.0;
            lGas.CalculationPressure = 10.0;
            return lGas;
        }

        [Fact]
        public void SaturatingToAHumidityReadsItBack()
        {
            CalriZa lGas = SaturatedGas(50.0);
            Assert.Equal(50.0, lGas.RelativeHumidity(), 9);
            Assert.True(lGas.HasWater());
            // Adding water leaves the dry amounts untouched. At 50% the water fraction is
            // 0.5·0.035368/10 ≈ 0.00177.
            Assert.Equal(_naturalGasAmounts[2], lGas.DryCompoundAmounts[2], 9);
            Assert.Equal(0.5 * 0.035368 / 10.0, lGas.MixtureMolarFractions[0], 4);

            CalriZa lWet = NaturalGas();
            // A humidity of zero is rejected.
            Assert.Throws<Exception>(() => lWet.SetRelativeHumidity(300.0, 10.0, 0.0));
            // Eleven slots hold water at 0 and the ten dry compounds after it, so index 3 is
            // methane. 10% water exceeds saturation and reads back as 100, no higher.
            double[] lAmounts = new double[11];
            lAmounts[0] = 10.0;
            lAmounts[3] = 90.0;
            lWet.SetWetCompoundAmounts(lAmounts);
            lWet.CalculationTemperature = 300.0;
            lWet.CalculationPressure = 10.0;
            Assert.Equal(100.0, lWet.RelativeHumidity());
        }

        [Fact]
        public void WaterDewCurvesRiseAndMeetTheSaturationPoint()
        {
            CalriZa lGas = SaturatedGas(50.0);
            double[] lPressures = new double[5], lTemperatures = new double[5];
            // Five pressures spread over 10 to 50 step by (50−10)/4 = 10. At 50% humidity the dew
            // point at 10 lies below the saturation temperature of 300.
            lGas.WaterDewTemperatureCurve(5, 10.0, 50.0, ref lPressures, ref lTemperatures);
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0, 50.0 }, lPressures);
            Assert.InRange(lTemperatures[0], 280.0, 299.0);
            for (int i = 1; i < 5; i++) { Assert.True(lTemperatures[i] > lTemperatures[i - 1]); }

            // Five temperatures from 260 to 320 step by 15.
            lGas.WaterDewPressureCurve(5, 260.0, 320.0, ref lTemperatures, ref lPressures);
            Assert.Equal(new[] { 260.0, 275.0, 290.0, 305.0, 320.0 }, lTemperatures);
            for (int i = 1; i < 5; i++) { Assert.True(lPressures[i] > lPressures[i - 1]); }

            int lCount = lGas.NumericalParameters.WDEPtsNumber;
            double[] lLineTemperatures = new double[lCount], lLinePressures = new double[lCount];
            // The line runs over WDEPtsNumber points, from a pressure of 1 up to the given 100.
            lGas.WaterDewLine(100.0, ref lLineTemperatures, ref lLinePressures);
            Assert.Equal(1.0, lLinePressures[0]);
            Assert.Equal(100.0, lLinePressures[lCount - 1], 9);
            for (int i = 1; i < lCount; i++) { Assert.True(lLineTemperatures[i] > lLineTemperatures[i - 1]); }

            // At 100% humidity the gas is saturated at 300 and 10. So the dew temperature at 10 is
            // 300, and the dew pressure at 300 is 10.
            CalriZa lSaturated = SaturatedGas(100.0);
            lSaturated.WaterDewTemperatureCurve(2, 10.0, 20.0, ref lPressures, ref lTemperatures);
            Assert.Equal(300.0, lTemperatures[0], 6);
            lSaturated.WaterDewPressureCurve(2, 300.0, 310.0, ref lTemperatures, ref lPressures);
            Assert.Equal(10.0, lPressures[0], 6);
        }

        [Fact]
        public void HydrateLineRisesAndAHeavierGasFormsHydratesSooner()
        {
            CalriZa lGas = SaturatedGas(100.0);
            int lCount = lGas.NumericalParameters.HLPtsNumber;
            double[] lTemperatures = new double[lCount], lPressures = new double[lCount];
            // The line starts at 273.15, and both temperature and pressure rise along it.
            lGas.HydrateLine(ref lTemperatures, ref lPressures);
            Assert.Equal(273.15, lTemperatures[0]);
            for (int i = 1; i < lCount; i++)
            {
                Assert.True(lTemperatures[i] > lTemperatures[i - 1]);
                Assert.True(lPressures[i] > lPressures[i - 1]);
            }

            // Moves 10 of methane's 85 to the fifth compound, keeping the sum at 100. The
            // temperatures stay the same, and the first pressure comes out lower.
            CalriZa lHeavier = new CalriZa(_naturalGasIDs);
            lHeavier.SetDryCompoundAmounts(new double[] { 1.0, 2.0, 75.0, 6.0, 13.0, 1.0, 1.0, 0.4, 0.3, 0.3 });
            double[] lHeavierTemperatures = new double[lCount], lHeavierPressures = new double[lCount];
            lHeavier.HydrateLine(ref lHeavierTemperatures, ref lHeavierPressures);
            Assert.Equal(lTemperatures, lHeavierTemperatures);
            Assert.True(lHeavierPressures[0] < lPressures[0]);
        }

        [Fact]
        public void CriticalPointLiesBetweenTheCompoundsAndFollowsTheComposition()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6" });
            lStream.SetDryCompoundAmounts(new double[] { 50.0, 50.0 });
            double lTemperature = 0.0, lPressure = 0.0;
            lStream.CriticalPoint(ref lTemperature, ref lPressure);
            Assert.InRange(lTemperature, 190.564, 369.83);
            Assert.InRange(lPressure, 42.48, 45.99);

            lStream.SetDryCompoundAmounts(new double[] { 80.0, 20.0 });
            double lLeanTemperature = 0.0, lLeanPressure = 0.0;
            lStream.CriticalPoint(ref lLeanTemperature, ref lLeanPressure);
            // Leaning the mix to 80/20 methane lowers the critical temperature by at least 1.
            Assert.InRange(lLeanTemperature, 190.564, lTemperature - 1.0);
        }

        [Fact]
        public void PhaseEnvelopeHasItsBranchesAndExtremePoints()
        {
            CalriZa lGas = SaturatedGas(50.0);
            int lCount = lGas.NumericalParameters.PEPtsNumber;
            double[] lTemperatures = new double[lCount], lPressures = new double[lCount], lVaporRatios = new double[lCount];
            lGas.PhaseEnvelope(ref lTemperatures, ref lPressures, ref lVaporRatios);

            // The first half of the points form the vapor-ratio-0 branch, starting at
            // PEStartPressure, and the second half the ratio-1 branch. At each index the first
            // branch's temperature is below the second's.
            int lHalf = lCount / 2;
            for (int i = 0; i < lCount; i++) { Assert.Equal(i < lHalf ? 0.0 : 1.0, lVaporRatios[i]); }
            Assert.Equal(lGas.NumericalParameters.PEStartPressure, lPressures[0]);
            for (int i = 0; i < lHalf; i++) { Assert.True(lTemperatures[i] < lTemperatures[lHalf + i]); }

            double lThermT = 0.0, lThermP = 0.0, lBarT = 0.0, lBarP = 0.0;
            // The cricondentherm is the envelope's highest temperature with its pressure, and the
            // cricondenbar its highest pressure with its temperature. Both are exact entries of
            // the arrays.
            lGas.Cricondentherm(ref lThermT, ref lThermP);
            lGas.Cricondenbar(ref lBarT, ref lBarP);
            Assert.Equal(Max(lTemperatures), lThermT);
            Assert.Equal(lPressures[Array.IndexOf(lTemperatures, lThermT)], lThermP);
            Assert.Equal(Max(lPressures), lBarP);
            Assert.Equal(lTemperatures[Array.IndexOf(lPressures, lBarP)], lBarT);

            // a new point count clears the cached envelope
            lGas.NumericalParameters.PEPtsNumber = 10;
            // With 10 points each half holds 5, so index 5 starts the second branch at
            // PEStartPressure, and index 9 has a vapor ratio of 1.
            double[] lShortTemperatures = new double[10], lShortPressures = new double[10], lShortVaporRatios = new double[10];
            lGas.PhaseEnvelope(ref lShortTemperatures, ref lShortPressures, ref lShortVaporRatios);
            Assert.Equal(1.0, lShortVaporRatios[9]);
            Assert.Equal(lGas.NumericalParameters.PEStartPressure, lShortPressures[5]);
        }

        /// <summary>
        /// Starts at double.MinValue, so an empty array returns that value.
        /// </summary>
        private static double Max(double[] aValues)
        {
            double lMax = double.MinValue;
            foreach (double lValue in aValues) { lMax = Math.Max(lMax, lValue); }
            return lMax;
        }
    }
}
