/*
 * Holds one coefficient as a long index paired with a double value.
 */
namespace CalriZa
{
    class SQLiteCoefficients
    {
        public long CoefficientIndex { get; set; }
        public double Value { get; set; }
    }
}
