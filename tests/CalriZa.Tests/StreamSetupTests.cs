/*
 * Checks how a stream is built from a list of dry compound IDs: water goes first, and unknown IDs
 * throw. Dry amounts, wet amounts and molar fractions stay consistent whichever set is given. Also
 * checks the tests for water, for purity and for whether the water-hydrocarbon model applies.
 */
using System;
using Xunit;

namespace CalriZa.Tests
{
    // setting up a stream and its composition
    public class StreamSetupTests
    {
        [Fact]
        public void WaterComesFirstThenTheDryCompoundsInOrder()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6" });

            Assert.Equal(3, lStream.NumberOfCompounds);
            Assert.Equal(new[] { "water", "methane", "propane" }, Array.ConvertAll(lStream.Compounds, c => c.Name));
            Assert.Equal(new[] { "74-82-8", "74-98-6" }, lStream.DryCompoundIDs);

            // Replacing the IDs rebuilds the compound list, with water again at index 0.
            lStream.SetDryCompoundIDs(new string[] { "124-38-9", "7727-37-9", "74-84-0" });
            Assert.Equal(new[] { "7732-18-5", "124-38-9", "7727-37-9", "74-84-0" }, Array.ConvertAll(lStream.Compounds, c => c.CASRegistryNumber));

            // An ID that is not found throws, from the constructor and from the setter alike.
            Assert.Throws<Exception>(() => new CalriZa(new string[] { "74-82-8", "0-00-0" }));
            Assert.Throws<Exception>(() => lStream.SetDryCompoundIDs(new string[] { "0-00-0" }));
        }

        [Fact]
        public void DryAndWetAmountsAgreeWithTheFractions()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-98-6" });

            lStream.SetDryCompoundAmounts(new double[] { 60.0, 40.0 });
            // Dry amounts of 60/40 give fractions 0.6/0.4 with water at 0. The molecular weight is
            // then 0.6·16.043 + 0.4·44.097 ≈ 27.265.
            Assert.Equal(new[] { 0.0, 0.6, 0.4 }, lStream.MixtureMolarFractions);
            Assert.Equal(new[] { 0.0, 60.0, 40.0 }, lStream.WetCompoundAmounts);
            Assert.False(lStream.HasWater());
            Assert.False(lStream.IsPure());
            Assert.Equal(0.6 * 16.043 + 0.4 * 44.097, lStream.GlobalMolecularWeight(), 9);

            lStream.SetWetCompoundAmounts(new double[] { 10.0, 45.0, 45.0 });
            Assert.Equal(new[] { 0.1, 0.45, 0.45 }, lStream.MixtureMolarFractions);
            // Wet amounts of 10/45/45 include water; leaving it out, the dry amounts 45/45 rescale
            // to 50/50.
            Assert.Equal(50.0, lStream.DryCompoundAmounts[0], 12);
            Assert.Equal(50.0, lStream.DryCompoundAmounts[1], 12);
            Assert.True(lStream.HasWater());

            lStream.SetDryCompoundAmounts(new double[] { 100.0, 0.0 });
            Assert.True(lStream.IsPure());

            // Amounts summing to 90 give fractions summing to 0.9, which is rejected.
            Exception lError = Assert.Throws<Exception>(() => lStream.SetDryCompoundAmounts(new double[] { 60.0, 30.0 }));
            Assert.Contains("shall be equal to 1", lError.Message);
        }

        [Fact]
        public void WaterHydrocarbonModelNeedsWaterAndAHydrocarbon()
        {
            CalriZa lGas = new CalriZa(new string[] { "7727-37-9", "124-38-9", "74-82-8" });

            // With the flag true, the mix needs water and a nonzero methane amount. With the flag
            // false, a dry mix holding methane passes.
            lGas.SetWetCompoundAmounts(new double[] { 5.0, 50.0, 45.0, 0.0 });
            Assert.False(lGas.WaterHydrocarbonMightBeUsed(true));

            lGas.SetWetCompoundAmounts(new double[] { 5.0, 50.0, 40.0, 5.0 });
            Assert.True(lGas.WaterHydrocarbonMightBeUsed(true));

            lGas.SetDryCompoundAmounts(new double[] { 50.0, 40.0, 10.0 });
            Assert.False(lGas.WaterHydrocarbonMightBeUsed(true));
            Assert.True(lGas.WaterHydrocarbonMightBeUsed(false));
        }
    }
}
