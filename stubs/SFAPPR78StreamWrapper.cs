/*
 * STAND-IN for the native thermodynamic engine (CALVITORStreamWrapper.SFAPPR78StreamWrapper),
 * an outside library that can't be had. It has the members that CalriZa.cs calls, in the forms
 * of its call sites. Units at its interface: K, bar, J/mol, J/(mol K), g/mol.
 */
using System;

using SFAStreamCommon;


namespace CALVITORStreamWrapper
{
    public class SFAPPR78StreamWrapper
    {
        // compound data kept by BuildPPR78Data (compound 0 is water)
        private int _count;
        private double[] _mw;
        private double[] _tc;
        private double[] _pc;
        private double[] _vc;
        private double[] _zc;
        private double[] _omega;
        private SFAStreamTDependentProperty[] _vaporPressure;
        private SFAStreamTDependentProperty[] _idealGasCp;
        private SFAStreamTDependentProperty[] _gasViscosity;
        private SFAStreamTDependentProperty[] _gasConductivity;

        // model and solver parameters
        private bool _waterHydrocarbonIsUsed;
        private double _solA;
        private double _solB;
        private double _tolerance;
        private int _iterationMaximumNumber;
        private double _pureThreshold;

        public void BuildPPR78Data(int aCount, string[] aDecompositions, double[,] aPurs, SFAStreamTDependentProperty[,] aProperties,
                                   bool aWaterHydrocarbonIsUsed, double aSolA, double aSolB,
                                   double aReservoirCO2H2SCH4N2H2sSu, double aReservoirPPMH2S, double aReservoirSampleTemperature,
                                   double aConvergenceCriterion, double aBranchingCriterion, double aNonEvolutionCriterion, int aIterationMaximumNumber,
                                   double aInitialDampingFactor, double aPureThreshold, double aNormalizationThreshold)
        {
            _count = aCount;
            _mw = new double[aCount];
            _tc = new double[aCount];
            _pc = new double[aCount];
            _vc = new double[aCount];
            _zc = new double[aCount];
            _omega = new double[aCount];
            _vaporPressure = new SFAStreamTDependentProperty[aCount];
            _idealGasCp = new SFAStreamTDependentProperty[aCount];
            _gasViscosity = new SFAStreamTDependentProperty[aCount];
            _gasConductivity = new SFAStreamTDependentProperty[aCount];

            for (int i = 0; i < aCount; i++)
            {
                _mw[i] = aPurs[i, 1];
                _tc[i] = aPurs[i, 4];
                _pc[i] = aPurs[i, 5];
                _vc[i] = aPurs[i, 6];
                _zc[i] = aPurs[i, 7];
                _omega[i] = aPurs[i, 8];
                _vaporPressure[i] = aProperties[i, 0];
                _idealGasCp[i] = aProperties[i, 6];
                _gasViscosity[i] = aProperties[i, 7];
                _gasConductivity[i] = aProperties[i, 8];
            }

            _waterHydrocarbonIsUsed = aWaterHydrocarbonIsUsed;
            _solA = aSolA;
            _solB = aSolB;
            _tolerance = aConvergenceCriterion;
            _iterationMaximumNumber = aIterationMaximumNumber;
            _pureThreshold = aPureThreshold;
        }

        public void FixWaterHydrocarbonModelFlag(bool aWaterHydrocarbonIsUsed)
        {
            _waterHydrocarbonIsUsed = aWaterHydrocarbonIsUsed;
        }

        public double MolecularWeight(double[] aZ)
        {
            double lMw = 0.0;
            for (int i = 0; i < _count; i++) { lMw += aZ[i] * _mw[i]; }
            return lMw;
        }

        public double GasMolarEnthalpy(double aT, double aP, double[] aY)
        {
            throw new Exception("GasMolarEnthalpy shall come with a later part of the stand-in.");
        }

        public double LiquidMolarEnthalpy(double aT, double aP, double[] aX)
        {
            throw new Exception("LiquidMolarEnthalpy shall come with a later part of the stand-in.");
        }

        public double GasMolarEntropy(double aT, double aP, double[] aY)
        {
            throw new Exception("GasMolarEntropy shall come with a later part of the stand-in.");
        }

        public double LiquidMolarEntropy(double aT, double aP, double[] aX)
        {
            throw new Exception("LiquidMolarEntropy shall come with a later part of the stand-in.");
        }

        public void FlashLVatTP(double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC)
        {
            throw new Exception("FlashLVatTP shall come with a later part of the stand-in.");
        }

        public void FlashLLVatTP(double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC)
        {
            throw new Exception("FlashLLVatTP shall come with a later part of the stand-in.");
        }

        public void FlashLVatHP(ref double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC, double aH)
        {
            throw new Exception("FlashLVatHP shall come with a later part of the stand-in.");
        }

        public void FlashLLVatHP(ref double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC, double aH)
        {
            throw new Exception("FlashLLVatHP shall come with a later part of the stand-in.");
        }

        public void FlashLVatSP(ref double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC, double aS)
        {
            throw new Exception("FlashLVatSP shall come with a later part of the stand-in.");
        }

        public void FlashLLVatSP(ref double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC, double aS)
        {
            throw new Exception("FlashLLVatSP shall come with a later part of the stand-in.");
        }

        public void FlashLVatWT(double aT, ref double aP, double[] aZ, double[] aY, double[] aX, double aTargetVaporRatio, double[] aK, int aC)
        {
            throw new Exception("FlashLVatWT shall come with a later part of the stand-in.");
        }

        public void FlashLVatWP(ref double aT, double aP, double[] aZ, double[] aY, double[] aX, double aTargetVaporRatio, double[] aK, int aC)
        {
            throw new Exception("FlashLVatWP shall come with a later part of the stand-in.");
        }

        public void FlashLLVatWT(double aT, ref double aP, double[] aZ, double[] aY, double[] aX1, double[] aK1, ref double aVaporRatio, double aTargetVaporRatio, double[] aX2, double[] aK2, int aC)
        {
            throw new Exception("FlashLLVatWT shall come with a later part of the stand-in.");
        }

        public void FlashLLVatWP(ref double aT, double aP, double[] aZ, double[] aY, double[] aX1, double[] aK1, ref double aVaporRatio, double aTargetVaporRatio, double[] aX2, double[] aK2, int aC)
        {
            throw new Exception("FlashLLVatWP shall come with a later part of the stand-in.");
        }

        public void GasDensity(double aT, double aP, double[] aY, ref double aZ, ref double aMolarVolume, ref double aDensity, ref double aMw)
        {
            throw new Exception("GasDensity shall come with a later part of the stand-in.");
        }

        public void GasSpecificHeat(double aT, double aP, double[] aY, ref double aCp, ref double aCv, ref double aSoundSpeed)
        {
            throw new Exception("GasSpecificHeat shall come with a later part of the stand-in.");
        }

        public double GasDynamicViscosity(double aT, double aP, double[] aY)
        {
            throw new Exception("GasDynamicViscosity shall come with a later part of the stand-in.");
        }

        public double GasThermalConductivity(double aT, double aP, double[] aY)
        {
            throw new Exception("GasThermalConductivity shall come with a later part of the stand-in.");
        }

        public double GasN(double aT, double aP, double aP2, double[] aY)
        {
            throw new Exception("GasN shall come with a later part of the stand-in.");
        }

        public void Humidity(double aT, double aP, double[] aZ, ref double aHumidity, ref double aSaturation)
        {
            throw new Exception("Humidity shall come with a later part of the stand-in.");
        }

        public void WetGasComposition(double aT, double aP, double[] aZ, int aC, double aHumidity, double[] aWetZ)
        {
            throw new Exception("WetGasComposition shall come with a later part of the stand-in.");
        }

        public double WaterDewPressure(double aT, double[] aZ, int aIceFlag, double aIceWaterRatio, double aStartPressure)
        {
            throw new Exception("WaterDewPressure shall come with a later part of the stand-in.");
        }

        public double WaterDewTemperature(double aP, double[] aZ, int aIceFlag, double aIceWaterRatio, double aStartTemperature)
        {
            throw new Exception("WaterDewTemperature shall come with a later part of the stand-in.");
        }

        public void WaterDewLine(double aP1, double aP2, double aT0, double[] aZ, int aPtsNumber, int aIceFlag, double aIceWaterRatio, double[] aP, double[] aT)
        {
            throw new Exception("WaterDewLine shall come with a later part of the stand-in.");
        }

        public void HydrateLine(double[] aZ, int aIceFlag, double aIceWaterRatio, double aFreeLiquidWaterRatio, double[] aT, double[] aP, int aPtsNumber)
        {
            throw new Exception("HydrateLine shall come with a later part of the stand-in.");
        }

        public void CriticalPropertiesPoint(double[] aZ, ref double aTc, ref double aPc)
        {
            throw new Exception("CriticalPropertiesPoint shall come with a later part of the stand-in.");
        }

        public void PhaseEnvelope(int aC, double aP0, double aT0, double aPressureStep, double aTemperatureStep, double[] aZ, int aPtsNumber, double aStopCriterion, double[] aP, double[] aT, double[] aVaporRatios, ref double aCriticalT, ref double aCriticalP, ref double aCricondenthermT, ref double aCricondenthermP, ref double aCricondenbarT, ref double aCricondenbarP)
        {
            throw new Exception("PhaseEnvelope shall come with a later part of the stand-in.");
        }
    }
}
