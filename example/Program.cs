/*
 * Builds a four-compound stream from its identifiers, sets its amounts, temperature and pressure,
 * runs one flash at those conditions, then prints the vapour ratio and a per-compound table of
 * feed, gas and liquid amounts. The amounts and conditions are set before TPFlash, and the phase
 * results are read only after it.
 */
using System;

namespace CalriZa.Example
{
    // a COM client's part: a natural gas stream, its composition, a TP flash and its phases
    class Program
    {
        static void Main()
        {
            CalriZa lStream = new CalriZa(new string[] { "74-82-8", "74-84-0", "74-98-6", "106-97-8" });
            // The amounts follow the order of the identifiers above and sum to 100, which matches
            // the percent headings printed below.
            lStream.SetDryCompoundAmounts(new double[] { 70.0, 10.0, 10.0, 10.0 });
            lStream.CalculationTemperature = 250.0;   // K
            lStream.CalculationPressure = 30.0;       // bar

            lStream.TPFlash();

            Console.WriteLine("T = {0} K, P = {1} bar, vapour ratio = {2:F4}", lStream.CalculationTemperature, lStream.CalculationPressure, lStream.VaporRatio);
            double[] lGas = lStream.GasAmounts;
            double[] lLiquid = lStream.LiquidAmounts;
            Console.WriteLine("{0,-10} {1,10} {2,10} {3,10}", "compound", "feed %", "gas %", "liquid %");
            for (int i = 0; i < lStream.NumberOfCompounds; i++)
            {
                Console.WriteLine("{0,-10} {1,10:F4} {2,10:F4} {3,10:F4}", lStream.Compounds[i].Name, lStream.WetCompoundAmounts[i], lGas[i], lLiquid[i]);
            }
        }
    }
}
