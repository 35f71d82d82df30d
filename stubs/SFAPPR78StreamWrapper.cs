/*
 * STAND-IN for the native thermodynamic engine CALVITORStreamWrapper.SFAPPR78StreamWrapper, an outside
 * library that can't be had. It has the members that CalriZa.cs calls, in the forms of its call sites,
 * and computes for real with a plain model: the Peng-Robinson equation of state (1978 alpha function),
 * van der Waals one-fluid mixing with every kij = 0 (no group-contribution table), ideal-gas heat
 * capacities and transport properties from the compounds' DIPPR correlations. Its numbers are the
 * stand-in's, not the real engine's.
 * Units at its interface: K, bar, J/mol, J/(mol K), g/mol. Compound 0 is water.
 */
using System;

using SFAStreamCommon;


namespace CALVITORStreamWrapper
{
    public class SFAPPR78StreamWrapper
    {
        private const double R = 8.314462618;          // J/(mol K)
        private const double TReference = 298.15;      // K, zero of the enthalpy and entropy
        private const double PReference = 1.0;         // bar, zero of the entropy
        private const double Sqrt2 = 1.4142135623730951;

        // compound data kept by BuildPPR78Data (compound 0 is water)
        private int _count;
        private double[] _mw;
        private double[] _tc;
        private double[] _pc;      // Pa
        private double[] _vc;      // m3/kmol
        private double[] _zc;
        private double[] _omega;
        private double[] _sqrtAc;  // square root of the PR a at the critical point
        private double[] _m;       // PR alpha function slope
        private double[] _b;       // PR covolume, m3/mol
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

        // a PR phase: its cubic's coefficients A and B, its root Z, the mixture's a (= Q^2) and b and the T derivatives of a
        private class PRPhase
        {
            public double A, B, Z, Q, a, b, da, d2a;
            public double[] SqrtA;
            public bool SingleRoot;

            public double Log()
            {
                return Math.Log((Z + (1.0 + Sqrt2) * B) / (Z + (1.0 - Sqrt2) * B));
            }
        }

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
            _sqrtAc = new double[aCount];
            _m = new double[aCount];
            _b = new double[aCount];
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

                double lOmega = _omega[i];
                _m[i] = (lOmega <= 0.491) ? 0.37464 + 1.54226 * lOmega - 0.26992 * lOmega * lOmega
                                          : 0.379642 + 1.48503 * lOmega - 0.164423 * lOmega * lOmega + 0.016666 * lOmega * lOmega * lOmega;
                _sqrtAc[i] = Math.Sqrt(0.45723553 * R * R * _tc[i] * _tc[i] / _pc[i]);
                _b[i] = 0.07779607 * R * _tc[i] / _pc[i];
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

        // ---- correlations and ideal gas ----

        // a DIPPR correlation at aT, by its equation number
        private static double Correlation(SFAStreamTDependentProperty aProperty, double aT)
        {
            double[] c = aProperty.CorrelationCoefficients;
            switch (aProperty.CorrelationID)
            {
                case 101: return Math.Exp(c[0] + c[1] / aT + c[2] * Math.Log(aT) + c[3] * Math.Pow(aT, c[4]));
                case 102: return c[0] * Math.Pow(aT, c[1]) / (1.0 + c[2] / aT + c[3] / (aT * aT));
                case 107:
                    double lX = c[2] / aT;
                    double lY = c[4] / aT;
                    return c[0] + c[1] * Math.Pow(lX / Math.Sinh(lX), 2) + c[3] * Math.Pow(lY / Math.Cosh(lY), 2);
            }
            throw new Exception("The correlation code " + aProperty.CorrelationID + " shall be 101, 102 or 107.");
        }

        // integral of the ideal-gas Cp (J/(mol K)) of compound aI from TReference to aT, of Cp dT or of Cp/T dT (Simpson's rule)
        private double IdealGasIntegral(int aI, double aT, bool aOverT)
        {
            int lN = 32;
            double lH = (aT - TReference) / lN;
            double lSum = 0.0;
            for (int k = 0; k <= lN; k++)
            {
                double lT = TReference + k * lH;
                double lF = Correlation(_idealGasCp[aI], lT) / 1000.0 / (aOverT ? lT : 1.0);
                lSum += lF * ((k == 0 || k == lN) ? 1.0 : ((k % 2 == 1) ? 4.0 : 2.0));
            }
            return lSum * lH / 3.0;
        }

        private double WaterVaporPressure(double aT)
        {
            return Correlation(_vaporPressure[0], aT) / 1.0e5;
        }

        // ---- Peng-Robinson ----

        // the smallest and the largest roots above B of Z^3 - (1-B) Z^2 + (A - 3B^2 - 2B) Z - (AB - B^2 - B^3) = 0
        private static void Roots(double aA, double aB, out double aZLiquid, out double aZVapour)
        {
            double lC2 = aB - 1.0;
            double lC1 = aA - 3.0 * aB * aB - 2.0 * aB;
            double lC0 = -(aA * aB - aB * aB - aB * aB * aB);
            double lP = lC1 - lC2 * lC2 / 3.0;
            double lQ = 2.0 * lC2 * lC2 * lC2 / 27.0 - lC2 * lC1 / 3.0 + lC0;
            double lD = lQ * lQ / 4.0 + lP * lP * lP / 27.0;
            double[] lRoots;
            if (lD > 0.0 || lP == 0.0)
            {
                double lS = Math.Sqrt(Math.Max(lD, 0.0));
                lRoots = new double[] { Math.Cbrt(-lQ / 2.0 + lS) + Math.Cbrt(-lQ / 2.0 - lS) };
            }
            else
            {
                double lR = 2.0 * Math.Sqrt(-lP / 3.0);
                double lPhi = Math.Acos(Math.Max(-1.0, Math.Min(1.0, 3.0 * lQ / (lP * lR)))) / 3.0;
                lRoots = new double[] { lR * Math.Cos(lPhi), lR * Math.Cos(lPhi - 2.0 * Math.PI / 3.0), lR * Math.Cos(lPhi - 4.0 * Math.PI / 3.0) };
            }

            aZLiquid = double.MaxValue;
            aZVapour = double.MinValue;
            foreach (double lRoot in lRoots)
            {
                double lZ = lRoot - lC2 / 3.0;
                for (int k = 0; k < 2; k++)   // polish
                {
                    double lDF = (3.0 * lZ + 2.0 * lC2) * lZ + lC1;
                    if (lDF != 0.0) { lZ -= (((lZ + lC2) * lZ + lC1) * lZ + lC0) / lDF; }
                }
                if (lZ > aB)
                {
                    aZLiquid = Math.Min(aZLiquid, lZ);
                    aZVapour = Math.Max(aZVapour, lZ);
                }
            }
        }

        // the PR phase of composition aX at aT and aP, on its vapour (largest) or liquid (smallest) root
        private PRPhase Phase(double aT, double aP, double[] aX, bool aVapour)
        {
            PRPhase lPhase = new PRPhase();
            lPhase.SqrtA = new double[_count];
            double lDQ = 0.0, lD2Q = 0.0;
            for (int i = 0; i < _count; i++)
            {
                double lRoot = Math.Sqrt(aT * _tc[i]);
                lPhase.SqrtA[i] = _sqrtAc[i] * (1.0 + _m[i] * (1.0 - Math.Sqrt(aT / _tc[i])));
                lPhase.Q += aX[i] * lPhase.SqrtA[i];
                lDQ -= aX[i] * _sqrtAc[i] * _m[i] / (2.0 * lRoot);
                lD2Q += aX[i] * _sqrtAc[i] * _m[i] / (4.0 * aT * lRoot);
                lPhase.b += aX[i] * _b[i];
            }
            lPhase.a = lPhase.Q * lPhase.Q;
            lPhase.da = 2.0 * lPhase.Q * lDQ;
            lPhase.d2a = 2.0 * (lDQ * lDQ + lPhase.Q * lD2Q);

            double lRT = R * aT;
            lPhase.A = lPhase.a * aP * 1.0e5 / (lRT * lRT);
            lPhase.B = lPhase.b * aP * 1.0e5 / lRT;
            double lZLiquid, lZVapour;
            Roots(lPhase.A, lPhase.B, out lZLiquid, out lZVapour);
            lPhase.Z = aVapour ? lZVapour : lZLiquid;
            lPhase.SingleRoot = (lZLiquid == lZVapour);
            return lPhase;
        }

        private double[] LnPhi(double aT, double aP, double[] aX, bool aVapour)
        {
            PRPhase lPhase = Phase(aT, aP, aX, aVapour);
            double lLog = lPhase.Log();
            double[] lLnPhi = new double[_count];
            for (int i = 0; i < _count; i++)
            {
                double lBi = _b[i] / lPhase.b;
                lLnPhi[i] = lBi * (lPhase.Z - 1.0) - Math.Log(lPhase.Z - lPhase.B)
                            - lPhase.A / (2.0 * Sqrt2 * lPhase.B) * (2.0 * lPhase.SqrtA[i] / lPhase.Q - lBi) * lLog;
            }
            return lLnPhi;
        }

        // ln K = ln phi(liquid aX) - ln phi(vapour aY)
        private double[] LnK(double aT, double aP, double[] aX, double[] aY)
        {
            double[] lLnK = LnPhi(aT, aP, aX, false);
            double[] lLnPhiV = LnPhi(aT, aP, aY, true);
            for (int i = 0; i < _count; i++) { lLnK[i] -= lLnPhiV[i]; }
            return lLnK;
        }

        // molar enthalpy or entropy of a phase: ideal gas from the Cp correlations plus the PR departure
        private double Molar(double aT, double aP, double[] aX, bool aVapour, bool aEntropy)
        {
            PRPhase lPhase = Phase(aT, aP, aX, aVapour);
            double lValue = 0.0;
            for (int i = 0; i < _count; i++)
            {
                if (aX[i] <= 0.0) { continue; }
                lValue += aX[i] * IdealGasIntegral(i, aT, aEntropy);
                if (aEntropy) { lValue -= R * aX[i] * Math.Log(aX[i]); }
            }
            double lLog = lPhase.Log() / (2.0 * Sqrt2 * lPhase.b);
            if (aEntropy)
            {
                return lValue - R * Math.Log(aP / PReference) + R * Math.Log(lPhase.Z - lPhase.B) + lPhase.da * lLog;
            }
            return lValue + R * aT * (lPhase.Z - 1.0) + (aT * lPhase.da - lPhase.a) * lLog;
        }

        public double GasMolarEnthalpy(double aT, double aP, double[] aY)
        {
            return Molar(aT, aP, aY, true, false);
        }

        public double LiquidMolarEnthalpy(double aT, double aP, double[] aX)
        {
            return Molar(aT, aP, aX, false, false);
        }

        public double GasMolarEntropy(double aT, double aP, double[] aY)
        {
            return Molar(aT, aP, aY, true, true);
        }

        public double LiquidMolarEntropy(double aT, double aP, double[] aX)
        {
            return Molar(aT, aP, aX, false, true);
        }

        // ---- solvers ----

        private Exception NotConverged(string aCalculation)
        {
            return new Exception(aCalculation + " shall converge within " + _iterationMaximumNumber + " iterations.");
        }

        // the index of the compound above 1 minus the pure threshold, or -1
        private int PureIndex(double[] aZ)
        {
            for (int i = 0; i < _count; i++) { if (aZ[i] > 1.0 - _pureThreshold) { return i; } }
            return -1;
        }

        // Li's mixing rule of the critical temperatures
        private double LiCriticalTemperature(double[] aZ)
        {
            double lVc = 0.0, lTc = 0.0;
            for (int i = 0; i < _count; i++) { lVc += aZ[i] * _vc[i]; lTc += aZ[i] * _vc[i] * _tc[i]; }
            return lTc / lVc;
        }

        private double[] WilsonLnK(double aT, double aP)
        {
            double[] lLnK = new double[_count];
            for (int i = 0; i < _count; i++)
            {
                lLnK[i] = Math.Log(_pc[i] / 1.0e5 / aP) + 5.373 * (1.0 + _omega[i]) * (1.0 - _tc[i] / aT);
            }
            return lLnK;
        }

        // the PR saturation pressure of the pure compound aI at aT (bisection on ln P), infinity above its critical temperature
        private double PureSaturationPressure(int aI, double aT)
        {
            if (aT >= _tc[aI]) { return double.PositiveInfinity; }

            double[] lX = new double[_count];
            lX[aI] = 1.0;
            double lLow = Math.Log(1.0e-10), lHigh = Math.Log(_pc[aI] / 1.0e5);
            for (int lIteration = 0; lIteration < _iterationMaximumNumber; lIteration++)
            {
                double lMiddle = 0.5 * (lLow + lHigh);
                if (lHigh - lLow < _tolerance) { return Math.Exp(lMiddle); }

                PRPhase lPhase = Phase(aT, Math.Exp(lMiddle), lX, true);
                // with a single root, a vapour-like root lies below the saturation pressure
                bool lBelow = lPhase.SingleRoot ? (lPhase.Z > 0.3074) : (LnK(aT, Math.Exp(lMiddle), lX, lX)[aI] > 0.0);
                if (lBelow) { lLow = lMiddle; } else { lHigh = lMiddle; }
            }
            throw NotConverged("The pure compound saturation pressure");
        }

        // Rachford-Rice: the vapour ratio of feed aZ with K-values exp(aLnK) (unbounded within the K-values' window),
        // and the normalised phase compositions
        private static double PhaseSplit(double[] aZ, double[] aLnK, double[] aX, double[] aY)
        {
            int lCount = aZ.Length;
            double lKMin = double.MaxValue, lKMax = 0.0;
            for (int i = 0; i < lCount; i++)
            {
                if (aZ[i] > 0.0) { lKMin = Math.Min(lKMin, Math.Exp(aLnK[i])); lKMax = Math.Max(lKMax, Math.Exp(aLnK[i])); }
            }

            double lV;
            if (lKMax <= 1.0) { lV = 0.0; }
            else if (lKMin >= 1.0) { lV = 1.0; }
            else
            {
                double lLow = 1.0 / (1.0 - lKMax), lHigh = 1.0 / (1.0 - lKMin);
                lV = 0.5;
                for (int lIteration = 0; lIteration < 200; lIteration++)
                {
                    double lF = 0.0, lDF = 0.0;
                    for (int i = 0; i < lCount; i++)
                    {
                        double lKm1 = Math.Exp(aLnK[i]) - 1.0;
                        double lD = 1.0 + lV * lKm1;
                        lF += aZ[i] * lKm1 / lD;
                        lDF -= aZ[i] * lKm1 * lKm1 / (lD * lD);
                    }
                    if (lF > 0.0) { lLow = lV; } else { lHigh = lV; }
                    double lNext = lV - lF / lDF;
                    if (!(lNext > lLow && lNext < lHigh)) { lNext = 0.5 * (lLow + lHigh); }
                    if (Math.Abs(lNext - lV) < 1.0e-15 * (1.0 + Math.Abs(lV))) { lV = lNext; break; }
                    lV = lNext;
                }
            }

            Compositions(aZ, aLnK, lV, aX, aY);
            return lV;
        }

        // the normalised phase compositions of feed aZ at vapour ratio aV with K-values exp(aLnK)
        private static void Compositions(double[] aZ, double[] aLnK, double aV, double[] aX, double[] aY)
        {
            double lSumX = 0.0, lSumY = 0.0;
            for (int i = 0; i < aZ.Length; i++)
            {
                double lK = Math.Exp(aLnK[i]);
                aX[i] = aZ[i] / (1.0 + aV * (lK - 1.0));
                aY[i] = lK * aX[i];
                lSumX += aX[i];
                lSumY += aY[i];
            }
            for (int i = 0; i < aZ.Length; i++) { aX[i] /= lSumX; aY[i] /= lSumY; }
        }

        // splits the liquid aX (aL of the feed) into liquid 1, the hydrocarbon liquid with its dissolved water, and liquid 2,
        // the rest of the water, with their K-values under the vapour aY (0 where a liquid lacks the compound);
        // returns liquid 1's share of the feed (aL when there is no liquid 2)
        private double SplitLiquid(double aT, double[] aX, double aL, double[] aY, double[] aX1, double[] aK1, double[] aX2, double[] aK2)
        {
            double lWater = aL * aX[0];
            double lOthers = 0.0;
            for (int i = 1; i < _count; i++) { lOthers += aL * aX[i]; }

            double lDissolved = 0.0;
            if (_waterHydrocarbonIsUsed)
            {
                double lSolubility = Math.Exp(_solA - _solB / aT);
                lDissolved = (lSolubility < 1.0) ? Math.Min(lWater, lOthers * lSolubility / (1.0 - lSolubility)) : lWater;
            }
            double lL1 = lOthers + lDissolved;
            double lL2 = lWater - lDissolved;

            for (int i = 0; i < _count; i++)
            {
                aX1[i] = (lL1 > 0.0) ? ((i == 0) ? lDissolved : aL * aX[i]) / lL1 : 0.0;
                aX2[i] = (lL2 > 0.0 && i == 0) ? 1.0 : 0.0;
                aK1[i] = (aX1[i] > 0.0) ? aY[i] / aX1[i] : 0.0;
                aK2[i] = (aX2[i] > 0.0) ? aY[i] / aX2[i] : 0.0;
            }
            return (lL2 > 0.0) ? lL1 : aL;
        }

        // the temperature at which aF (rising with T) equals aTarget, by bisection
        private double Bisection(Func<double, double> aF, double aTarget, string aCalculation)
        {
            double lLow = 100.0, lHigh = 1000.0;
            double lLowValue = aF(lLow), lHighValue = aF(lHigh);
            while (lLow > 60.0 && lLowValue > aTarget) { lLow *= 0.5; lLowValue = aF(lLow); }
            while (lHigh < 4000.0 && lHighValue < aTarget) { lHigh *= 2.0; lHighValue = aF(lHigh); }
            if (lLowValue > aTarget || lHighValue < aTarget)
            {
                throw new Exception(aCalculation + ": the target shall be reached between " + lLow + " K and " + lHigh + " K.");
            }

            for (int lIteration = 0; lIteration < _iterationMaximumNumber; lIteration++)
            {
                double lMiddle = 0.5 * (lLow + lHigh);
                if (lHigh - lLow <= _tolerance * lMiddle) { return lMiddle; }
                if (aF(lMiddle) < aTarget) { lLow = lMiddle; } else { lHigh = lMiddle; }
            }
            throw NotConverged(aCalculation);
        }

        // ---- flashes ----

        public void FlashLVatTP(double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC)
        {
            int lPure = PureIndex(aZ);
            double[] lLnK = new double[_count];
            double lV;
            if (lPure >= 0)
            {
                lV = (aP < PureSaturationPressure(lPure, aT)) ? 1.0 : 0.0;
            }
            else
            {
                lLnK = WilsonLnK(aT, aP);
                bool lConverged = false, lTrivial = false;
                lV = 0.0;
                for (int lIteration = 0; lIteration < _iterationMaximumNumber && !lConverged && !lTrivial; lIteration++)
                {
                    lV = PhaseSplit(aZ, lLnK, aX, aY);
                    double[] lNewLnK = LnK(aT, aP, aX, aY);
                    double lChange = 0.0, lNorm = 0.0;
                    for (int i = 0; i < _count; i++)
                    {
                        lChange += (lNewLnK[i] - lLnK[i]) * (lNewLnK[i] - lLnK[i]);
                        lNorm += lNewLnK[i] * lNewLnK[i];
                    }
                    lLnK = lNewLnK;
                    lConverged = (lChange < _tolerance);
                    lTrivial = (lNorm < 1.0e-8);
                }
                if (!lConverged && !lTrivial) { throw NotConverged("The TP flash"); }

                lV = PhaseSplit(aZ, lLnK, aX, aY);
                if (lTrivial) { lV = (aT >= LiCriticalTemperature(aZ)) ? 1.0 : 0.0; }
            }

            if (lV <= 0.0 || lV >= 1.0)   // one phase
            {
                lV = (lV >= 1.0) ? 1.0 : 0.0;
                Array.Copy(aZ, aX, _count);
                Array.Copy(aZ, aY, _count);
            }
            for (int i = 0; i < _count; i++) { aK[i] = Math.Exp(lLnK[i]); }
            aVaporRatio = lV;
        }

        public void FlashLLVatTP(double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC)
        {
            double[] lX = new double[_count];
            FlashLVatTP(aT, aP, aZ, lX, aY, ref aVaporRatio, aK1, aC);
            aSplitRatio = SplitLiquid(aT, lX, 1.0 - aVaporRatio, aY, aX1, aK1, aX2, aK2);
        }

        // total molar enthalpy (entropy) of the TP flash, summed over its phases as the calculator sums them
        private double FlashMolar(double aT, double aP, double[] aZ, bool aLLV, bool aEntropy)
        {
            double[] lX1 = new double[_count], lX2 = new double[_count], lY = new double[_count], lK = new double[_count];
            double lV = 0.0, lSplit = 0.0;
            if (aLLV) { FlashLLVatTP(aT, aP, aZ, lX1, lX2, lY, ref lSplit, ref lV, lK, lK, 1); }
            else { FlashLVatTP(aT, aP, aZ, lX1, lY, ref lV, lK, 1); }

            double lGas = (lV > 0.0) ? Molar(aT, aP, lY, true, aEntropy) : 0.0;
            if (lV == 1.0) { return lGas; }
            if (!aLLV) { return lV * lGas + (1.0 - lV) * Molar(aT, aP, lX1, false, aEntropy); }

            double lSum = lV * lGas;
            if (lSplit > 0.0) { lSum += lSplit * Molar(aT, aP, lX1, false, aEntropy); }
            if ((1.0 - lV - lSplit) > 0.0) { lSum += (1.0 - lV - lSplit) * Molar(aT, aP, lX2, false, aEntropy); }
            return lSum;
        }

        public void FlashLVatHP(ref double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC, double aH)
        {
            aT = Bisection(lT => FlashMolar(lT, aP, aZ, false, false), aH, "The HP flash");
            FlashLVatTP(aT, aP, aZ, aX, aY, ref aVaporRatio, aK, aC);
        }

        public void FlashLLVatHP(ref double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC, double aH)
        {
            aT = Bisection(lT => FlashMolar(lT, aP, aZ, true, false), aH, "The HP flash");
            FlashLLVatTP(aT, aP, aZ, aX1, aX2, aY, ref aSplitRatio, ref aVaporRatio, aK1, aK2, aC);
        }

        public void FlashLVatSP(ref double aT, double aP, double[] aZ, double[] aX, double[] aY, ref double aVaporRatio, double[] aK, int aC, double aS)
        {
            aT = Bisection(lT => FlashMolar(lT, aP, aZ, false, true), aS, "The SP flash");
            FlashLVatTP(aT, aP, aZ, aX, aY, ref aVaporRatio, aK, aC);
        }

        public void FlashLLVatSP(ref double aT, double aP, double[] aZ, double[] aX1, double[] aX2, double[] aY, ref double aSplitRatio, ref double aVaporRatio, double[] aK1, double[] aK2, int aC, double aS)
        {
            aT = Bisection(lT => FlashMolar(lT, aP, aZ, true, true), aS, "The SP flash");
            FlashLLVatTP(aT, aP, aZ, aX1, aX2, aY, ref aSplitRatio, ref aVaporRatio, aK1, aK2, aC);
        }

        // ---- dew and bubble points ----

        // G = ln(sum y') - ln(sum x') with x' = z / (1 + V (K - 1)), y' = K x': zero at the point of vapour ratio aV
        private static double SaturationFunction(double[] aZ, double[] aLnK, double aV)
        {
            double lSumX = 0.0, lSumY = 0.0;
            for (int i = 0; i < aZ.Length; i++)
            {
                double lK = Math.Exp(aLnK[i]);
                double lX = aZ[i] / (1.0 + aV * (lK - 1.0));
                lSumX += lX;
                lSumY += lK * lX;
            }
            return Math.Log(lSumY) - Math.Log(lSumX);
        }

        // the Wilson estimate of the pressure at aT (aSolveForT false) or of the temperature at aP (true) of vapour ratio aV
        private double WilsonSaturation(bool aSolveForT, double aT, double aP, double[] aZ, double aV)
        {
            double lLow = aSolveForT ? 20.0 : Math.Log(1.0e-8), lHigh = aSolveForT ? 3000.0 : Math.Log(1.0e4);
            for (int lIteration = 0; lIteration < 100; lIteration++)
            {
                double lMiddle = 0.5 * (lLow + lHigh);
                double lG = SaturationFunction(aZ, aSolveForT ? WilsonLnK(lMiddle, aP) : WilsonLnK(aT, Math.Exp(lMiddle)), aV);
                // G rises with T and falls with P
                if ((lG > 0.0) == aSolveForT) { lHigh = lMiddle; } else { lLow = lMiddle; }
            }
            return aSolveForT ? lLow : Math.Exp(lLow);
        }

        // the pressure at aT (aSolveForT false) or the temperature at aP (true) at which feed aZ has the vapour ratio aV,
        // from the given start: K-values from the PR fugacities of the two phases, the variable by Newton's method on G
        // (its K-values start from Wilson's, or from aLnK, which then gets the converged ones)
        private void Saturation(bool aSolveForT, ref double aT, ref double aP, double[] aZ, double aV, double[] aX, double[] aY, double[] aK, string aCalculation, double[] aLnK = null)
        {
            double[] lLnK = (aLnK != null) ? (double[])aLnK.Clone() : WilsonLnK(aT, aP);
            double lU = aSolveForT ? aT : Math.Log(aP);
            bool lPure = (PureIndex(aZ) >= 0);
            bool lConverged = false;
            for (int lIteration = 0; lIteration < _iterationMaximumNumber && !lConverged; lIteration++)
            {
                Compositions(aZ, lLnK, aV, aX, aY);
                double lStep = aSolveForT ? 1.0e-5 * lU : 1.0e-5;
                double[] lNewLnK = aSolveForT ? LnK(lU, aP, aX, aY) : LnK(aT, Math.Exp(lU), aX, aY);
                double[] lNextLnK = aSolveForT ? LnK(lU + lStep, aP, aX, aY) : LnK(aT, Math.Exp(lU + lStep), aX, aY);
                double lG = SaturationFunction(aZ, lNewLnK, aV);
                double lDU = -lG * lStep / (SaturationFunction(aZ, lNextLnK, aV) - lG);
                double lMaxDU = aSolveForT ? 0.1 * lU : 0.5;
                lDU = Math.Max(-lMaxDU, Math.Min(lMaxDU, lDU));

                double lChange = aSolveForT ? (lDU / lU) * (lDU / lU) : lDU * lDU;
                double lNorm = 0.0;
                for (int i = 0; i < _count; i++)
                {
                    lChange += (lNewLnK[i] - lLnK[i]) * (lNewLnK[i] - lLnK[i]);
                    lNorm += (aX[i] - aY[i]) * (aX[i] - aY[i]);
                }
                lLnK = lNewLnK;
                lU += lDU;
                if (!lPure && lNorm < 1.0e-8) { throw new Exception(aCalculation + " shall have two distinct phases."); }
                lConverged = (lChange < _tolerance);
            }
            if (!lConverged) { throw NotConverged(aCalculation); }

            if (aSolveForT) { aT = lU; } else { aP = Math.Exp(lU); }
            Compositions(aZ, lLnK, aV, aX, aY);
            for (int i = 0; i < _count; i++) { aK[i] = Math.Exp(lLnK[i]); }
            if (aLnK != null) { Array.Copy(lLnK, aLnK, _count); }
        }

        public void FlashLVatWT(double aT, ref double aP, double[] aZ, double[] aY, double[] aX, double aTargetVaporRatio, double[] aK, int aC)
        {
            aP = WilsonSaturation(false, aT, aP, aZ, aTargetVaporRatio);
            Saturation(false, ref aT, ref aP, aZ, aTargetVaporRatio, aX, aY, aK, "The dew or bubble pressure");
        }

        public void FlashLVatWP(ref double aT, double aP, double[] aZ, double[] aY, double[] aX, double aTargetVaporRatio, double[] aK, int aC)
        {
            aT = WilsonSaturation(true, aT, aP, aZ, aTargetVaporRatio);
            Saturation(true, ref aT, ref aP, aZ, aTargetVaporRatio, aX, aY, aK, "The dew or bubble temperature");
        }

        public void FlashLLVatWT(double aT, ref double aP, double[] aZ, double[] aY, double[] aX1, double[] aK1, ref double aVaporRatio, double aTargetVaporRatio, double[] aX2, double[] aK2, int aC)
        {
            double[] lX = new double[_count];
            FlashLVatWT(aT, ref aP, aZ, aY, lX, aTargetVaporRatio, aK1, aC);
            SplitLiquid(aT, lX, 1.0, aY, aX1, aK1, aX2, aK2);
            aVaporRatio = aTargetVaporRatio;
        }

        public void FlashLLVatWP(ref double aT, double aP, double[] aZ, double[] aY, double[] aX1, double[] aK1, ref double aVaporRatio, double aTargetVaporRatio, double[] aX2, double[] aK2, int aC)
        {
            double[] lX = new double[_count];
            FlashLVatWP(ref aT, aP, aZ, aY, lX, aTargetVaporRatio, aK1, aC);
            SplitLiquid(aT, lX, 1.0, aY, aX1, aK1, aX2, aK2);
            aVaporRatio = aTargetVaporRatio;
        }

        // ---- gas phase properties ----

        // compressibility factor, molar volume (m3/mol), density (kg/m3) and molecular weight (g/mol) of the gas aY
        public void GasDensity(double aT, double aP, double[] aY, ref double aZ, ref double aMolarVolume, ref double aDensity, ref double aMw)
        {
            aZ = Phase(aT, aP, aY, true).Z;
            aMolarVolume = aZ * R * aT / (aP * 1.0e5);
            aMw = MolecularWeight(aY);
            aDensity = aMw / 1000.0 / aMolarVolume;
        }

        // molar Cp and Cv (J/(mol K)) of the gas aY, ideal gas plus the PR residual parts, and its speed of sound (m/s)
        public void GasSpecificHeat(double aT, double aP, double[] aY, ref double aCp, ref double aCv, ref double aSoundSpeed)
        {
            PRPhase lPhase = Phase(aT, aP, aY, true);
            double lCp = 0.0;
            for (int i = 0; i < _count; i++) { if (aY[i] > 0.0) { lCp += aY[i] * Correlation(_idealGasCp[i], aT) / 1000.0; } }

            double lV = lPhase.Z * R * aT / (aP * 1.0e5);
            double lB = lPhase.b;
            double lD = lV * lV + 2.0 * lB * lV - lB * lB;
            double lDPdT = R / (lV - lB) - lPhase.da / lD;
            double lDPdV = -R * aT / ((lV - lB) * (lV - lB)) + 2.0 * lPhase.a * (lV + lB) / (lD * lD);

            aCv = lCp - R + aT * lPhase.d2a * lPhase.Log() / (2.0 * Sqrt2 * lB);
            aCp = aCv - aT * lDPdT * lDPdT / lDPdV;
            aSoundSpeed = Math.Sqrt(-lV * lV * (aCp / aCv) * lDPdV / (MolecularWeight(aY) / 1000.0));
        }

        // the compounds' values from their correlations, mixed by Wilke's rule with the viscosities' interaction terms
        // (Wassiljewa with Mason and Saxena for the thermal conductivity)
        private double WilkeMixing(double aT, double[] aY, SFAStreamTDependentProperty[] aProperties)
        {
            double[] lMu = new double[_count];
            for (int i = 0; i < _count; i++) { if (aY[i] > 0.0) { lMu[i] = Correlation(_gasViscosity[i], aT); } }

            double lValue = 0.0;
            for (int i = 0; i < _count; i++)
            {
                if (aY[i] <= 0.0) { continue; }
                double lSum = 0.0;
                for (int j = 0; j < _count; j++)
                {
                    if (aY[j] <= 0.0) { continue; }
                    double lTerm = 1.0 + Math.Sqrt(lMu[i] / lMu[j]) * Math.Pow(_mw[j] / _mw[i], 0.25);
                    lSum += aY[j] * lTerm * lTerm / Math.Sqrt(8.0 * (1.0 + _mw[i] / _mw[j]));
                }
                lValue += aY[i] * Correlation(aProperties[i], aT) / lSum;
            }
            return lValue;
        }

        public double GasDynamicViscosity(double aT, double aP, double[] aY)
        {
            return WilkeMixing(aT, aY, _gasViscosity);
        }

        public double GasThermalConductivity(double aT, double aP, double[] aY)
        {
            return WilkeMixing(aT, aY, _gasConductivity);
        }

        // isentropic exponent between the gas at (aT, aP) and the gas of the same entropy at aP2: ln(P2/P) / ln(rho2/rho)
        public double GasN(double aT, double aP, double aP2, double[] aY)
        {
            double lEntropy = GasMolarEntropy(aT, aP, aY);
            double lT2 = Bisection(lT => GasMolarEntropy(lT, aP2, aY), lEntropy, "The isentropic temperature");
            double lRho = aP / (Phase(aT, aP, aY, true).Z * aT);
            double lRho2 = aP2 / (Phase(lT2, aP2, aY, true).Z * lT2);
            return Math.Log(aP2 / aP) / Math.Log(lRho2 / lRho);
        }

        // ---- water ----

        // relative humidity (%) 100 zw P / Psat(T), and the water mole fraction of the saturated gas Psat(T) / P
        public void Humidity(double aT, double aP, double[] aZ, ref double aHumidity, ref double aSaturation)
        {
            double lPsat = WaterVaporPressure(aT);
            aHumidity = 100.0 * aZ[0] * aP / lPsat;
            aSaturation = lPsat / aP;
        }

        // water at the relative humidity aHumidity, the other compounds scaled from aZ's water-free part (aZ and aWetZ may be one array)
        public void WetGasComposition(double aT, double aP, double[] aZ, int aC, double aHumidity, double[] aWetZ)
        {
            double lWater = aHumidity / 100.0 * WaterVaporPressure(aT) / aP;
            double lDry = 0.0;
            for (int i = 1; i < _count; i++) { lDry += aZ[i]; }
            for (int i = 1; i < _count; i++) { aWetZ[i] = aZ[i] / lDry * (1.0 - lWater); }
            aWetZ[0] = lWater;
        }

        public double WaterDewPressure(double aT, double[] aZ, int aIceFlag, double aIceWaterRatio, double aStartPressure)
        {
            return WaterVaporPressure(aT) / aZ[0];
        }

        // the temperature at which Psat(T) = zw P, by Newton's method on ln Psat from the start value
        public double WaterDewTemperature(double aP, double[] aZ, int aIceFlag, double aIceWaterRatio, double aStartTemperature)
        {
            double lTarget = Math.Log(aZ[0] * aP);
            double lT = aStartTemperature;
            for (int lIteration = 0; lIteration < _iterationMaximumNumber; lIteration++)
            {
                double lF = Math.Log(WaterVaporPressure(lT)) - lTarget;
                double lDF = (Math.Log(WaterVaporPressure(lT + 1.0e-3)) - Math.Log(WaterVaporPressure(lT))) / 1.0e-3;
                double lDT = Math.Max(-50.0, Math.Min(50.0, -lF / lDF));
                lT += lDT;
                if (Math.Abs(lDT) < _tolerance * lT) { return lT; }
            }
            throw NotConverged("The water dew temperature");
        }

        // aPtsNumber pressures from aP1 to aP2, each with its water dew temperature, each solve started from the one before
        public void WaterDewLine(double aP1, double aP2, double aT0, double[] aZ, int aPtsNumber, int aIceFlag, double aIceWaterRatio, double[] aP, double[] aT)
        {
            double lT = aT0;
            for (int k = 0; k < aPtsNumber; k++)
            {
                aP[k] = aP1 + (aP2 - aP1) * k / Math.Max(aPtsNumber - 1, 1);
                lT = WaterDewTemperature(aP[k], aZ, aIceFlag, aIceWaterRatio, lT);
                aT[k] = lT;
            }
        }

        // hydrate formation pressure against temperature from the gas-gravity correlation of Towler and Mokhatab (2005),
        // T(degF) = 13.47 ln P + 34.27 ln SG - 1.675 ln P ln SG - 20.35 (P in psia), from 273.15 K to 80 degF,
        // the gravity from the water-free composition
        public void HydrateLine(double[] aZ, int aIceFlag, double aIceWaterRatio, double aFreeLiquidWaterRatio, double[] aT, double[] aP, int aPtsNumber)
        {
            double lMw = 0.0, lDry = 0.0;
            for (int i = 1; i < _count; i++) { lMw += aZ[i] * _mw[i]; lDry += aZ[i]; }
            double lLnGravity = Math.Log(lMw / lDry / 28.96);

            double lTMaximum = (80.0 - 32.0) / 1.8 + 273.15;
            for (int k = 0; k < aPtsNumber; k++)
            {
                aT[k] = 273.15 + (lTMaximum - 273.15) * k / Math.Max(aPtsNumber - 1, 1);
                double lFahrenheit = (aT[k] - 273.15) * 1.8 + 32.0;
                double lLnP = (lFahrenheit + 20.35 - 34.27 * lLnGravity) / (13.47 - 1.675 * lLnGravity);
                aP[k] = Math.Exp(lLnP) * 0.0689475729;
            }
        }

        // ---- critical point and phase envelope ----

        // Li's rule for the critical temperature, the modified Prausnitz-Gunn rule for the critical pressure
        public void CriticalPropertiesPoint(double[] aZ, ref double aTc, ref double aPc)
        {
            double lVc = 0.0, lZc = 0.0, lKayTc = 0.0;
            for (int i = 0; i < _count; i++) { lVc += aZ[i] * _vc[i]; lZc += aZ[i] * _zc[i]; lKayTc += aZ[i] * _tc[i]; }
            aTc = LiCriticalTemperature(aZ);
            aPc = R * 1000.0 * lZc * lKayTc / lVc / 1.0e5;
        }

        // traces aPtsNumber points from aP0 to aMaximumP, the bubble branch (vapour ratio 0) then the dew branch (1),
        // each solve started from the temperature and the K-values of the point before it (Wilson's estimates for the first)
        private void TraceEnvelope(double aP0, double aMaximumP, double aT0, double[] aZ, int aPtsNumber, double[] aP, double[] aT, double[] aVaporRatios)
        {
            double[] lX = new double[_count], lY = new double[_count], lK = new double[_count], lLnK = null;
            int lBubbleCount = aPtsNumber / 2;
            for (int k = 0; k < aPtsNumber; k++)
            {
                int lBranch = (k < lBubbleCount) ? 0 : 1;
                int lIndex = k - lBranch * lBubbleCount;
                aP[k] = aP0 + (aMaximumP - aP0) * lIndex / Math.Max(((lBranch == 0) ? lBubbleCount : aPtsNumber - lBubbleCount) - 1, 1);
                aVaporRatios[k] = lBranch;
                if (lIndex == 0)
                {
                    aT[k] = WilsonSaturation(true, aT0, aP[k], aZ, lBranch);
                    lLnK = WilsonLnK(aT[k], aP[k]);
                }
                else { aT[k] = aT[k - 1]; }
                Saturation(true, ref aT[k], ref aP[k], aZ, lBranch, lX, lY, lK, "The phase envelope", lLnK);
            }
        }

        // aPtsNumber points, the bubble branch then the dew branch, at pressures from aP0 up to the highest pressure at which both
        // branches still converge to distinct phases (found to within aStopCriterion by steps that double after a success and
        // halve after a failure)
        public void PhaseEnvelope(int aC, double aP0, double aT0, double aPressureStep, double aTemperatureStep, double[] aZ, int aPtsNumber, double aStopCriterion, double[] aP, double[] aT, double[] aVaporRatios, ref double aCriticalT, ref double aCriticalP, ref double aCricondenthermT, ref double aCricondenthermP, ref double aCricondenbarT, ref double aCricondenbarP)
        {
            double lMaximumP = aP0, lStep = aPressureStep;
            TraceEnvelope(aP0, lMaximumP, aT0, aZ, aPtsNumber, aP, aT, aVaporRatios);
            while (true)
            {
                try
                {
                    TraceEnvelope(aP0, lMaximumP + lStep, aT0, aZ, aPtsNumber, aP, aT, aVaporRatios);
                    lMaximumP += lStep;
                    lStep *= 2.0;
                }
                catch (Exception)
                {
                    if (lStep <= aStopCriterion) { break; }
                    lStep *= 0.5;
                }
            }
            TraceEnvelope(aP0, lMaximumP, aT0, aZ, aPtsNumber, aP, aT, aVaporRatios);

            CriticalPropertiesPoint(aZ, ref aCriticalT, ref aCriticalP);
            aCricondenthermT = double.MinValue;
            aCricondenbarP = double.MinValue;
            for (int k = 0; k < aPtsNumber; k++)
            {
                if (aT[k] > aCricondenthermT) { aCricondenthermT = aT[k]; aCricondenthermP = aP[k]; }
                if (aP[k] > aCricondenbarP) { aCricondenbarT = aT[k]; aCricondenbarP = aP[k]; }
            }
        }
    }
}
