/*
 * Plain row classes whose property names match column names of the compound tables, the shape that
 * SFASQLiteConnection<T> maps by name. All IDs are long and measured values double. Coefficients
 * is an array, which is not among the types that mapper sets, so it stays null after such a read.
 */
namespace CalriZa
{
	// STRUCTURE TO READ DATAS FROM THE COMPOUNDS DATABASE
	
	class SQLiteCompoundID
	{
		public long CompoundID { get; set; }
	}
	

	class SQLiteStringProperties
	{
        public long PropertyID { get; set; }
		public string Value { get; set; }
	}

	class SQLiteDoubleProperties
	{
        public long PropertyID { get; set; }
		public double Value { get; set; }
	}

	class SQLiteIntegerProperties
	{
        public long PropertyID { get; set; }
		public long Value { get; set; }
	}

    class SQLiteTDependentProperties
    {
        public long TDependentID { get; set; }
        public long PropertyID { get; set; }
        public long TDependentCorrelationID { get; set; }
        public double TMinValue { get; set; }
        public double TMaxValue { get; set; }
        public double[] Coefficients { get; set; }
    }

	// STRUCTURE TO READ DATAS FROM SFADatabase.sqlite DATABASE

	class SQLiteCorrelations
	{
        public long TDependentCorrelationID { get; set; }
        public long Code { get; set; }
        public long CoefficientCount { get; set; }
	}
}
