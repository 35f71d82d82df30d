/*
 * Holds one temperature-dependent correlation: its code, its coefficients and the temperature
 * bounds. The array has no setter, so callers size it through NumberOfCoefficients and then fill
 * CorrelationCoefficients in place. Clone returns a copy with its own array.
 */
using System;


namespace SFAStreamCommon
{
    // a temperature-dependent property of a compound: a correlation (its code), its coefficients and its temperature range
    public class SFAStreamTDependentProperty
    {
        // private properties
        private int _correlationID;
        private double[] _correlationCoefficients;
        private double _minimumTemperature;
        private double _maximumTemperature;

        // public properties
        public int CorrelationID
        {
            get { return _correlationID; }
            set { _correlationID = value; }
        }

        // setting the number of coefficients sizes the coefficients array
        public int NumberOfCoefficients
        {
            get { return _correlationCoefficients.Length; }
            // Array.Resize keeps the existing coefficients up to the new length and pads with
            // zeros. For example, going from 3 to 5 keeps c[0..2] and adds two zeros. It replaces
            // the array, so references taken earlier no longer see it.
            set { Array.Resize<double>(ref _correlationCoefficients, value); }
        }

        public double[] CorrelationCoefficients
        {
            get { return _correlationCoefficients; }
        }

        public double MinimumTemperature
        {
            get { return _minimumTemperature; }
            set { _minimumTemperature = value; }
        }

        public double MaximumTemperature
        {
            get { return _maximumTemperature; }
            set { _maximumTemperature = value; }
        }

        // public methods
        public SFAStreamTDependentProperty()
        {
            _correlationID = 0;
            // The empty array makes NumberOfCoefficients return 0 rather than throwing.
            _correlationCoefficients = new double[0];
            _minimumTemperature = 0.0;
            _maximumTemperature = 0.0;
        }

        public SFAStreamTDependentProperty Clone()
        {
            SFAStreamTDependentProperty aProperty = new SFAStreamTDependentProperty();

            aProperty._correlationID = _correlationID;
            // The array is cloned, so edits to the copy's coefficients leave this instance
            // unchanged.
            aProperty._correlationCoefficients = (double[])_correlationCoefficients.Clone();
            aProperty._minimumTemperature = _minimumTemperature;
            aProperty._maximumTemperature = _maximumTemperature;

            return aProperty;
        }
    }
}
