/*
 * Reads compound data from a SQLite file into SFAStreamCompound objects. The constructor opens the
 * file, builds one reusable command per query and caches the TDependentCorrelations table in two
 * dictionaries keyed by correlation ID. IsDatabaseReady turns true only when all three steps
 * succeed; when it is false, every public read returns an empty result. SearchCompoundID and
 * SearchAllCompoundIDs give numeric compound IDs, and ReadCompoundProperties walks six property
 * tables for one ID. LoadCompounds chains the lookup and the read for a list of strings matched
 * against property 11, the one ReadCompoundProperties stores as CASRegistryNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SFAStreamCommon;


using System.IO;
using System.Data;
using System.Data.SQLite;


namespace CalriZa
{
    public class SFACompoundsDatabase
    {
        // properties
        private SQLiteConnection _connection;
        /// <summary>
        /// Set once in the constructor. It is false when the file was missing or the correlation
        /// table had no rows.
        /// </summary>
        private bool _isDatabaseReady;
        /// <summary>
        /// Maps a correlation ID to its code; the next field maps the same ID to its coefficient
        /// count. Both are filled from the same rows, so they hold the same keys, and
        /// ReadCompoundProperties needs both to resolve a T-dependent row.
        /// </summary>
        private Dictionary<long, int> _correlationCodes = new Dictionary<long, int>();
        private Dictionary<long, int> _correlationCoefficientCounts = new Dictionary<long, int>();

        // prepared commands
        private SQLiteCommand _correlationsStmt;
        /// <summary>
        /// These commands are built once in prepareStatements and reused on every call. Each binds
        /// its single positional '?' placeholder per call and is reset after its reader is closed.
        /// </summary>
        private SQLiteCommand _compoundIDStmt;
        private SQLiteCommand _stringPropStmt;
        private SQLiteCommand _integerPropStmt;
        private SQLiteCommand _enumerationPropStmt;
        private SQLiteCommand _floatPropStmt;
        private SQLiteCommand _variablePropStmt;
        private SQLiteCommand _tdPropStmt;
        private SQLiteCommand _coefsStmt;

        /// <summary>
        /// Takes no parameter and lists every row of Compounds.
        /// </summary>
        private SQLiteCommand _allCompoundsIDStmt;

        // private methods
        private bool openDatabase(string filename)
        {
            // A second call on an instance that already has a connection returns false and keeps
            // the existing connection.
            if (!isDatabaseOpen())
            {
                // A missing file leaves _connection null, so isDatabaseOpen stays false and the
                // constructor skips preparation and loading.
                if (File.Exists(filename))
                {
                    _connection = new SQLiteConnection("Data Source=" + filename + ";Version=3;");
                    _connection.Open();
                    return true;
                }

                return false;
            }

            return false;
        }

        private bool isDatabaseOpen()
        {
            // This checks only that a connection object exists; openDatabase opens it right after
            // creating it.
            return (_connection != null);
        }

        private bool prepareStatements()
        {
            // Needs the connection made by openDatabase and returns false when there is none.
            // Nothing is executed here.
            if (isDatabaseOpen())
            {
                string sqlString;

                // to read the table "TDependentCorrelations" from the database
                sqlString = "SELECT TDependentCorrelationID, Code, CoefficientCount FROM TDependentCorrelations";
                // loadCorrelationData executes this command, so it must run after this method.
                _correlationsStmt = new SQLiteCommand(sqlString, _connection);


                // to read the table "StringProperties" from the database: "SearchCompoundID" method
                sqlString = "SELECT DISTINCT CompoundID FROM StringProperties WHERE (PropertyID=11) AND (Value=?)";
                // The fixed PropertyID 11 is the ID that ReadCompoundProperties stores as the CAS
                // registry number. DISTINCT collapses repeated rows for the same compound.
                _compoundIDStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "StringProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT PropertyID, Value FROM StringProperties WHERE (CompoundID=?)";
                _stringPropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "IntegerProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT PropertyID, Value FROM IntegerProperties WHERE (CompoundID=?)";
                _integerPropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "EnumerationProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT PropertyID, Value FROM EnumerationProperties WHERE (CompoundID=?)";
                _enumerationPropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "FloatProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT PropertyID, Value FROM FloatProperties WHERE (CompoundID=?)";
                _floatPropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "VariableProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT PropertyID, Value FROM VariableProperties WHERE (CompoundID=?)";
                _variablePropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "TDependentProperties" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT TDependentID, PropertyID, TDependentCorrelationID, TMinValue, TMaxValue FROM TDependentProperties WHERE (CompoundID=?)";
                // ReadCompoundProperties reads these columns by position: 0 TDependentID, 1
                // PropertyID, 2 correlation ID, 3 and 4 the temperature bounds. The select order
                // must stay as written.
                _tdPropStmt = new SQLiteCommand(sqlString, _connection);

                // to read the table "TDependentCoefficients" from the database: "ReadCompoundProperties" method
                sqlString = "SELECT CoefficientIndex, Value FROM TDependentCoefficients WHERE (TDependentID=?)";
                // CoefficientIndex is used directly as an array index, so it must run from 0 to
                // the correlation's CoefficientCount minus 1.
                _coefsStmt = new SQLiteCommand(sqlString, _connection);


                // to read the table "Compounds" from the database: "SearchAllCompoundIDs" method
                sqlString = "SELECT CompoundID FROM Compounds";
                _allCompoundsIDStmt = new SQLiteCommand(sqlString, _connection);

                return true;
            }

            return false;
        }

        private bool loadCorrelationData()
        {
            // Requires prepareStatements to have run first; without _correlationsStmt it reports
            // failure.
            if (isDatabaseOpen() && (_correlationsStmt != null))
            {
                SQLiteDataReader sqlReader = _correlationsStmt.ExecuteReader();
                // An empty correlation table counts as failure and keeps the database not ready.
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        // The ID is read as a 32-bit int and widened to long to match the
                        // dictionary keys.
                        long corrID = sqlReader.GetInt32(0);
                        int code = sqlReader.GetInt32(1);
                        int coefcount = sqlReader.GetInt32(2);

                        // Dictionary.Add throws ArgumentException on a repeated correlation ID,
                        // and that exception leaves the constructor.
                        _correlationCodes.Add(corrID, code);
                        _correlationCoefficientCounts.Add(corrID, coefcount);
                    }
                    sqlReader.Close();

                    return true;
                }
                else
                {
                    sqlReader.Close();

                    return false;
                }
            }

            return false;
        }


        // constructor and destructor
        public SFACompoundsDatabase(string filename)
        {
            // The return value is not used; isDatabaseOpen below checks the outcome.
            openDatabase(filename);

            if (isDatabaseOpen())
            {
                // Because && short-circuits, correlations are loaded only after the commands
                // exist.
                _isDatabaseReady = prepareStatements() && loadCorrelationData();
            }
        }

        /// <summary>
        /// The finalizer only drops the references to the commands and the connection. It does not
        /// call Close on any of them.
        /// </summary>
        ~SFACompoundsDatabase()
        {
            if (isDatabaseOpen())
            {
                _correlationsStmt = null;
                
                _compoundIDStmt = null;
                _stringPropStmt = null;
                _integerPropStmt = null;
                _enumerationPropStmt = null;
                _floatPropStmt = null;
                _variablePropStmt = null;
                _tdPropStmt = null;
                _coefsStmt = null;

                _allCompoundsIDStmt = null;


                _connection = null;
            }
        }

        // public methods
        public bool IsDatabaseReady()
        {
            return _isDatabaseReady;
        }

        /// <summary>
        /// Returns the CompoundID of the first row whose property-11 string equals ID. It returns
        /// -1 when the database is not ready or when ID is absent from StringProperties, since
        /// HasRows is then false.
        /// </summary>
        public long SearchCompoundID(string ID)
        {
            long result = -1;

            if (this.IsDatabaseReady())
            {
                // set the parameters
                _compoundIDStmt.Parameters.AddWithValue("Value", ID);

                SQLiteDataReader sqlReader = _compoundIDStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    // Only the first row is used. If several compounds match, the rest are
                    // ignored, in whatever order SQLite returns them.
                    sqlReader.Read();

                    result = sqlReader.GetInt32(0);
                }
                sqlReader.Close();

                _compoundIDStmt.Reset(true, true);
            }

            return result;
        }

        /// <summary>
        /// Returns every CompoundID from the Compounds table in the order SQLite yields them. The
        /// list is empty when the table is empty or the database is not ready.
        /// </summary>
        public List<long> SearchAllCompoundIDs()
        {
            List<long> result = new List<long>();

            if (this.IsDatabaseReady())
            {
                SQLiteDataReader sqlReader = _allCompoundsIDStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        long idValue = sqlReader.GetInt32(0);
                        result.Add(idValue);
                    }
                }
                sqlReader.Close();

                _allCompoundsIDStmt.Reset(true, true);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the database is not ready. Otherwise it returns a new compound with
        /// constructor defaults, overwritten only by the property IDs handled below. Rows with
        /// other property IDs are read and ignored, and a compound ID with no rows anywhere still
        /// yields a default compound rather than null.
        /// </summary>
        public SFAStreamCompound ReadCompoundProperties(long aCompoundID)
        {
            SFAStreamCompound sfaCompound = null;
            
            if (this.IsDatabaseReady())
            {
                sfaCompound = new SFAStreamCompound();

                // Read the Pure Properties
                
                // loading the pure compound properties from the database
                // string properties

                _stringPropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                // propID is reused by all six readers below.
                long propID;
                SQLiteDataReader sqlReader = _stringPropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        propID = sqlReader.GetInt32(0);
                        string val = sqlReader.GetString(1);

                        // Each table recognises only its own fixed IDs, so an ID stored in a
                        // different table than the one listed here falls through the switch.
                        switch (propID)
                        {
                            case 3:  // Name

                                sfaCompound.Name = val;

                                break;

                            case 10:  // Chemical Formula

                                sfaCompound.ChemicalFormula = val;
                                
                                break;

                            case 11:  // CAS Registry Number

                                sfaCompound.CASRegistryNumber = val;

                                break;

                            case 203: // PPR78 Decomposition

                                sfaCompound.PPR78Decomposition = val;

                                break;
                        }
                    }
                }
                sqlReader.Close();

                _stringPropStmt.Reset(true, true);


                // int properties
                
                _integerPropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                // Same pattern as above: bind the compound ID, read PropertyID and Value, keep
                // only the handled IDs, close the reader, reset the command.
                sqlReader = _integerPropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        propID = sqlReader.GetInt32(0);
                        int val = sqlReader.GetInt32(1);

                        switch (propID)
                        {
                            case 32: // Intrinsic Number

                                sfaCompound.IntrinsicNumber = val;

                                break;
                        }
                    }
                }
                sqlReader.Close();

                _integerPropStmt.Reset(true, true);


                // enumeration properties
                
                _enumerationPropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                sqlReader = _enumerationPropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        propID = sqlReader.GetInt32(0);
                        int val = sqlReader.GetInt32(1);

                        switch (propID)
                        {
                            case 12: // Chemical Family

                                sfaCompound.ChemicalFamily = val;

                                break;
                        }
                    }
                }
                sqlReader.Close();

                _enumerationPropStmt.Reset(true, true);


                // double properties
                
                _floatPropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                sqlReader = _floatPropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        propID = sqlReader.GetInt32(0);
                        double val = sqlReader.GetDouble(1);

                        switch (propID)
                        {
                            case 19: // Critical Compressibility Factor

                                sfaCompound.CriticalCompressibilityFactor = val;

                                break;

                            case 20: // Accentric Factor

                                sfaCompound.AcentricFactor = val;

                                break;
                        }
                    }
                }
                sqlReader.Close();

                _floatPropStmt.Reset(true, true);
                

                // double properties

                _variablePropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                // This block reads VariableProperties, not FloatProperties. Both tables hold
                // doubles and are told apart here only by the property IDs each switch handles.
                sqlReader = _variablePropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        propID = sqlReader.GetInt32(0);
                        double val = sqlReader.GetDouble(1);

                        switch (propID)
                        {
                            case 13: // Molecular Weight

                                sfaCompound.MolecularWeight = val;

                                break;

                            case 14: // Normal Melting Point

                                sfaCompound.NormalMeltingPoint = val;

                                break;

                            case 15: // Normal Boiling Point

                                sfaCompound.NormalBoilingPoint = val;

                                break;

                            case 16: // Critical Temperature

                                sfaCompound.CriticalTemperature = val;

                                break;

                            case 17: // Critical Pressure

                                sfaCompound.CriticalPressure = val;

                                break;

                            case 18: // Critical Volume

                                sfaCompound.CriticalVolume = val;

                                break;
                        }
                    }
                }
                sqlReader.Close();

                _variablePropStmt.Reset(true, true);


                // T dependent properties

                _tdPropStmt.Parameters.AddWithValue("CompoundID", aCompoundID);

                // Each row names a property, a correlation and a temperature range. The
                // correlation's code and coefficient count come from the dictionaries cached at
                // construction.
                sqlReader = _tdPropStmt.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    long tDependentID;

                    long correlationID;
                    int correlationCode;
                    int coefficientCount;

                    double minTemperature;
                    double maxTemperature;

                    // Declared once outside the loop and replaced by a new array only when a row
                    // has a positive coefficient count. A row with count 0 copies nothing from it.
                    double[] coefficients = {};
                    
                    while (sqlReader.Read())
                    {
                        correlationID = sqlReader.GetInt32(2);

                        // A row whose correlation ID is not in the cached table aborts the whole
                        // read with an exception, so no compound is returned.
                        if (!_correlationCodes.TryGetValue(correlationID, out correlationCode))
                        {
                            throw new System.Exception("Unable to find a correlation with its ID = " + correlationID.ToString());
                        }

                        if (!_correlationCoefficientCounts.TryGetValue(correlationID, out coefficientCount))
                        {
                            throw new System.Exception("Unable to find a correlation with its ID = " + correlationID.ToString());
                        }

                        // These columns follow the select order of _tdPropStmt.
                        tDependentID = sqlReader.GetInt32(0);
                        propID = sqlReader.GetInt32(1);

                        minTemperature = sqlReader.GetDouble(3);
                        maxTemperature = sqlReader.GetDouble(4);


                        // With a positive count, the new array starts at 0.0 in every slot, so an
                        // index with no coefficient row stays 0.0. For example, a count of 4 with
                        // rows for indexes 0, 1 and 3 gives {c0, c1, 0.0, c3}.
                        if (coefficientCount > 0)
                        {
                            coefficients = new double[coefficientCount];

                            _coefsStmt.Parameters.AddWithValue("TDependentID", tDependentID);

                            // This second reader runs while the outer T-dependent reader is still
                            // open on the same connection.
                            SQLiteDataReader coefReader = _coefsStmt.ExecuteReader();
                            if (coefReader.HasRows)
                            {
                                while (coefReader.Read())
                                {
                                    long coefIndex = coefReader.GetInt32(0);

                                    double coefValue = coefReader.GetDouble(1);

                                    // An index outside 0 to coefficientCount minus 1 throws
                                    // IndexOutOfRangeException.
                                    coefficients[coefIndex] = coefValue;
                                }
                            }
                            coefReader.Close();

                            _coefsStmt.Reset(true, true);
                        }

                        // Only property IDs 221, 227, 224, 228 and 229 are stored. Other
                        // T-dependent rows still run the coefficient query, but their values are
                        // dropped. A repeated property ID overwrites the earlier row, so the last
                        // row wins.
                        if (propID == 221) // Vapor Pressure
                        {
                            // property
                            sfaCompound.VaporPressure.CorrelationID = correlationCode;
                            sfaCompound.VaporPressure.NumberOfCoefficients = coefficientCount;
                                
                            // Copies element by element into the compound's own coefficient array,
                            // which must hold at least coefficientCount entries.
                            for (int index = 0; index < coefficientCount; index++)
                            {
                                sfaCompound.VaporPressure.CorrelationCoefficients[index] = coefficients[index];
                            }

                            sfaCompound.VaporPressure.MinimumTemperature = minTemperature;
                            sfaCompound.VaporPressure.MaximumTemperature = maxTemperature;
                        }
                        else if (propID == 227) // Ideal Gas Specific Heat
                        {
                            // property
                            sfaCompound.IdealGasSpecificHeat.CorrelationID = correlationCode;
                            sfaCompound.IdealGasSpecificHeat.NumberOfCoefficients = coefficientCount;
                                
                            for (int index = 0; index < coefficientCount; index++)
                            {
                                sfaCompound.IdealGasSpecificHeat.CorrelationCoefficients[index] = coefficients[index];
                            }

                            sfaCompound.IdealGasSpecificHeat.MinimumTemperature = minTemperature;
                            sfaCompound.IdealGasSpecificHeat.MaximumTemperature = maxTemperature;
                        }
                        else if (propID == 224) // Liquid Specific Heat
                        {
                            // property
                            sfaCompound.LiquidSpecificHeat.CorrelationID = correlationCode;
                            sfaCompound.LiquidSpecificHeat.NumberOfCoefficients = coefficientCount;

                            for (int index = 0; index < coefficientCount; index++)
                            {
                                sfaCompound.LiquidSpecificHeat.CorrelationCoefficients[index] = coefficients[index];
                            }

                            sfaCompound.LiquidSpecificHeat.MinimumTemperature = minTemperature;
                            sfaCompound.LiquidSpecificHeat.MaximumTemperature = maxTemperature;
                        }
                        else if (propID == 228) // Gas Viscosity
                        {
                            // property
                            sfaCompound.GasViscosity.CorrelationID = correlationCode;
                            sfaCompound.GasViscosity.NumberOfCoefficients = coefficientCount;

                            for (int index = 0; index < coefficientCount; index++)
                            {
                                sfaCompound.GasViscosity.CorrelationCoefficients[index] = coefficients[index];
                            }

                            sfaCompound.GasViscosity.MinimumTemperature = minTemperature;
                            sfaCompound.GasViscosity.MaximumTemperature = maxTemperature;
                        }
                        else if (propID == 229) // Gas Thermal Conductivity
                        {
                            // property
                            sfaCompound.GasThermalConductivity.CorrelationID = correlationCode;
                            sfaCompound.GasThermalConductivity.NumberOfCoefficients = coefficientCount;

                            for (int index = 0; index < coefficientCount; index++)
                            {
                                sfaCompound.GasThermalConductivity.CorrelationCoefficients[index] = coefficients[index];
                            }

                            sfaCompound.GasThermalConductivity.MinimumTemperature = minTemperature;
                            sfaCompound.GasThermalConductivity.MaximumTemperature = maxTemperature;
                        }
                    }
                }
                sqlReader.Close();

                _tdPropStmt.Reset(true, true);
            }

            return sfaCompound;
        }

        /// <summary>
        /// Looks up each string of aIDs with SearchCompoundID and appends the compound read for it
        /// to aCompounds, in input order. The first unknown ID throws, and the compounds for
        /// earlier IDs stay in the caller's list. When the database is not ready, every lookup
        /// yields -1, so any non-empty input throws on its first element.
        /// </summary>
        public void LoadCompounds(string[] aIDs, ref List<SFAStreamCompound> aCompounds)
        {
            long ID;
            SFAStreamCompound sfaCompound;

            int count = aIDs.Length;
            // Walks from GetLowerBound(0) through count elements; for an ordinary C# array that is
            // 0 to Length minus 1.
            int lower = aIDs.GetLowerBound(0);
            for (int ii = lower; ii < (lower + count); ii++)
            {
                ID = SearchCompoundID(aIDs[ii]);
                if (ID == -1)
                {
                    throw new System.Exception("Unable to find a compound with its ID = " + aIDs[ii]);
                }

                sfaCompound = ReadCompoundProperties(ID);

                aCompounds.Add(sfaCompound);
            }
        }
    }
}
