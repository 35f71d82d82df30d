/*
 * checks the compound reader, the cached compound proxy and the generic row query against the
 * SQLite file beside the test assembly. Tests that need broken data copy that file to a temporary
 * path and change one row there, so their changes never reach the shared file. The proxy test
 * swaps the proxy's private static fields by reflection while holding its lock object, and puts
 * them back in a finally block so later tests see the original compounds.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Xunit;

namespace CalriZa.Tests
{
    // the compound database and the query of rows into objects
    public class CompoundDatabaseTests
    {
        private static readonly string _dbFileName = Path.Combine(AppContext.BaseDirectory, "SFADatabase.sqlite");

        // a copy of the database changed by one statement with its values as parameters
        private static string ChangedDatabase(string aSQL, params object[] aValues)
        {
            // a random name in the temp folder gives each call its own copy, so one test's change
            // cannot reach the shared file or another test's copy.
            string lFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite");
            File.Copy(_dbFileName, lFileName);
            using (SQLiteConnection lConnection = new SQLiteConnection("Data Source=" + lFileName + ";Version=3;"))
            {
                lConnection.Open();
                using (SQLiteCommand lCommand = new SQLiteCommand(aSQL, lConnection))
                {
                    // the parameters carry no names, so they bind to the ? placeholders in the
                    // order given; the values 2 and 4 fill TDependentID = ? and CoefficientIndex =
                    // ? in that order.
                    foreach (object lValue in aValues) { lCommand.Parameters.Add(new SQLiteParameter { Value = lValue }); }
                    lCommand.ExecuteNonQuery();
                }
            }
            return lFileName;
        }

        [Fact]
        public void CASNumberGivesItsCompoundWithConstantsAndCorrelations()
        {
            SFACompoundsDatabase lDatabase = new SFACompoundsDatabase(_dbFileName);
            Assert.True(lDatabase.IsDatabaseReady());
            Assert.Equal(12, lDatabase.SearchAllCompoundIDs().Count);

            SFAStreamCompound lMethane = lDatabase.ReadCompoundProperties(lDatabase.SearchCompoundID("74-82-8"));
            SFAStreamCompound lPropane = lDatabase.ReadCompoundProperties(lDatabase.SearchCompoundID("74-98-6"));

            Assert.Equal("methane", lMethane.Name);
            Assert.Equal("CH4", lMethane.ChemicalFormula);
            Assert.Equal(16.043, lMethane.MolecularWeight);
            Assert.Equal(190.564, lMethane.CriticalTemperature);
            Assert.Equal(4.599e6, lMethane.CriticalPressure);
            Assert.Equal(0.286, lMethane.CriticalCompressibilityFactor);
            Assert.Equal(0.0115478, lMethane.AcentricFactor);
            Assert.Equal("propane", lPropane.Name);
            Assert.Equal(369.83, lPropane.CriticalTemperature);

            Assert.Equal(101, lMethane.VaporPressure.CorrelationID);
            Assert.Equal(5, lMethane.VaporPressure.NumberOfCoefficients);
            Assert.Equal(-1324.4, lMethane.VaporPressure.CorrelationCoefficients[1]);
            Assert.Equal(107, lMethane.IdealGasSpecificHeat.CorrelationID);
            Assert.Equal(102, lMethane.GasViscosity.CorrelationID);
            Assert.Equal(4, lMethane.GasThermalConductivity.NumberOfCoefficients);
            Assert.Equal(111.63, lMethane.GasThermalConductivity.MinimumTemperature);
            Assert.Equal(600.0, lMethane.GasThermalConductivity.MaximumTemperature);

            // water's liquid Cp (TDependentID 2) without its last coefficient row, read after its vapour pressure
            SFACompoundsDatabase lShort = new SFACompoundsDatabase(ChangedDatabase("DELETE FROM TDependentCoefficients WHERE TDependentID = ? AND CoefficientIndex = ?", 2, 4));
            SFAStreamCompound lWater = lShort.ReadCompoundProperties(lShort.SearchCompoundID("7732-18-5"));
            // water's vapour pressure keeps its fifth coefficient, 2.0, while the liquid Cp slot
            // at index 4 reads 0.0 and not a value left over from the correlation read before it.
            Assert.Equal(2.0, lWater.VaporPressure.CorrelationCoefficients[4]);
            Assert.Equal(-0.014116, lWater.LiquidSpecificHeat.CorrelationCoefficients[3]);
            Assert.Equal(0.0, lWater.LiquidSpecificHeat.CorrelationCoefficients[4]);
        }

        [Fact]
        public void UnknownCASThrowsAndMissingFileIsNotReady()
        {
            SFACompoundsDatabase lDatabase = new SFACompoundsDatabase(_dbFileName);
            List<SFAStreamCompound> lCompounds = new List<SFAStreamCompound>();
            lDatabase.LoadCompounds(new string[] { "110-54-3", "7727-37-9" }, ref lCompounds);
            Assert.Equal(new[] { "n-hexane", "nitrogen" }, lCompounds.ConvertAll(c => c.Name));

            // Assert.Throws matches the exact type, so an unknown CAS number must raise a plain
            // Exception whose message names that number.
            Exception lError = Assert.Throws<Exception>(() => lDatabase.LoadCompounds(new string[] { "1-23-4" }, ref lCompounds));
            Assert.Contains("1-23-4", lError.Message);

            // a missing file given with its full path does not throw here; the reader only reports
            // not ready, and a search returns -1 instead of an ID.
            SFACompoundsDatabase lMissing = new SFACompoundsDatabase(Path.Combine(AppContext.BaseDirectory, "NoSuchDatabase.sqlite"));
            Assert.False(lMissing.IsDatabaseReady());
            Assert.Equal(-1, lMissing.SearchCompoundID("74-82-8"));
        }

        [Fact]
        public void ProxyHoldsEveryCompoundByCASAndCloneIsDeep()
        {
            Dictionary<string, SFAStreamCompound> lCompounds = SFACompoundsProxy.GetSingleton().Compounds;
            Assert.Equal(12, lCompounds.Count);
            Assert.Equal("water", lCompounds["7732-18-5"].Name);

            SFAStreamCompound lWater = lCompounds["7732-18-5"];
            // changing the clone's coefficient array and critical temperature must leave the
            // cached water at 73.649 and 647.096, so the clone may share neither the array nor the
            // values.
            SFAStreamCompound lClone = lWater.Clone();
            lClone.VaporPressure.CorrelationCoefficients[0] = 0.0;
            lClone.CriticalTemperature = 0.0;
            Assert.Equal(73.649, lWater.VaporPressure.CorrelationCoefficients[0]);
            Assert.Equal(647.096, lWater.CriticalTemperature);
            Assert.Equal("7732-18-5", lClone.CASRegistryNumber);

            // a database with propane under methane's number fails the filling, and again on the next call
            object lLocker = typeof(SFACompoundsProxy).GetField("_locker", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            FieldInfo lProxyField = typeof(SFACompoundsProxy).GetField("_proxy", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo lFileField = typeof(SFACompoundsProxy).GetField("_dbFileName", BindingFlags.NonPublic | BindingFlags.Static);
            // the original field values are saved before the swap so the finally block can restore
            // them even when an assertion fails, and any code that locks the same _locker waits
            // until then.
            lock (lLocker)
            {
                object lFileName = lFileField.GetValue(null);
                object lProxy = lProxyField.GetValue(null);
                try
                {
                    // clearing _proxy makes the next GetSingleton call build the compound set
                    // again from _dbFileName instead of returning the cached one.
                    lProxyField.SetValue(null, null);
                    // propane's CAS number, PropertyID 11, is rewritten to methane's, so two
                    // compounds share one key of the dictionary keyed by CAS number.
                    lFileField.SetValue(null, ChangedDatabase("UPDATE StringProperties SET Value = ? WHERE PropertyID = 11 AND Value = ?", "74-82-8", "74-98-6"));
                    Assert.ThrowsAny<Exception>(() => SFACompoundsProxy.GetSingleton());
                    // the second call must throw as well, so a failed fill is not kept in _proxy
                    // as a finished result.
                    Assert.ThrowsAny<Exception>(() => SFACompoundsProxy.GetSingleton());
                }
                finally
                {
                    lFileField.SetValue(null, lFileName);
                    lProxyField.SetValue(null, lProxy);
                }
            }
        }

        [Fact]
        public void Pur400HoldsTheConstantsAtTheirIndexes()
        {
            // the number passed in comes back at index 0, and the compound's constants sit at
            // fixed slots of a 400-long array.
            double[] lPur = SFACompoundsProxy.GetSingleton().Compounds["7732-18-5"].Pur400(1001);

            Assert.Equal(400, lPur.Length);
            Assert.Equal(1001.0, lPur[0]);
            Assert.Equal(18.015, lPur[1]);
            Assert.Equal(373.15, lPur[3]);
            Assert.Equal(647.096, lPur[4]);
            Assert.Equal(22.064e6, lPur[5]);
            Assert.Equal(0.0559472, lPur[6]);
            Assert.Equal(0.229, lPur[7]);
            Assert.Equal(0.344861, lPur[8]);
            // index 41 holds the CAS number 7732-18-5 as its digits, 7732185.
            Assert.Equal(7732185.0, lPur[41]);
            Assert.Equal(1.0, lPur[42]);
            Assert.Equal(1.0E+30, lPur[9]);
        }

        public class StringRow
        {
            public long PropertyID { get; set; }
            public string Value { get; set; }
        }

        [Fact]
        public void QueryRowsComeBackAsObjects()
        {
            SFASQLiteConnection<StringRow> lConnection = new SFASQLiteConnection<StringRow>(_dbFileName);
            lConnection.Connect();
            // CompoundID 5 is methane's row; PropertyIDs 3, 10 and 11 hold its name, formula and
            // CAS number, the same 11 the proxy test changes.
            lConnection.SQLQuery = "SELECT PropertyID, Value FROM StringProperties WHERE CompoundID = 5 ORDER BY PropertyID";
            lConnection.Open();
            // ReadData is expected to fill one StringRow per row, matching each column to the
            // property of the same name.
            List<StringRow> lRows = lConnection.ReadData();
            lConnection.Close();
            lConnection.Disconnect();

            Assert.Equal(new long[] { 3, 10, 11 }, lRows.ConvertAll(r => r.PropertyID));
            Assert.Equal(new[] { "methane", "CH4", "74-82-8" }, lRows.ConvertAll(r => r.Value));

            // a bare file name without a directory must throw in the constructor, unlike the
            // missing full path in the other test, which only leaves the database not ready.
            Assert.Throws<Exception>(() => new SFASQLiteConnection<StringRow>("SFADatabase.sqlite"));
        }
    }
}
