-- SFADatabase.sql: the compounds database that SFACompoundsDatabase reads (SFADatabase.sqlite, built by the project file with sqlite3).
-- Units (SI): temperatures K, pressures Pa, critical volume m3/kmol, molecular weight kg/kmol.
-- PropertyIDs: 3 name, 10 formula, 11 CAS registry number (StringProperties); 12 chemical family (EnumerationProperties);
--   13 molecular weight, 14 normal melting point, 15 normal boiling point, 16 critical temperature, 17 critical pressure,
--   18 critical volume (VariableProperties); 19 critical compressibility factor, 20 acentric factor (FloatProperties);
--   221 vapour pressure (Pa), 224 liquid heat capacity (J/(kmol K)), 227 ideal-gas heat capacity (J/(kmol K)),
--   228 gas viscosity (Pa s), 229 gas thermal conductivity (W/(m K)) (TDependentProperties).
-- Chemical families (CALVITORStreamCommon.CALVITORChemicalFamily): 1 water, 2 nitrogen, 3 carbon dioxide, 4 hydrogen sulfide,
--   10 methane (FAMILY_CH4), 11 n-alkanes, 12 isoalkanes; the hydrocarbons lie from 10 (FAMILY_CH4) to 29 (FAMILY_AROMATIC4).
-- T-dependent correlations: Code is the DIPPR equation number, CoefficientIndex counts from 0 (coefficients C1, C2, ...):
--   100: C1 + C2 T + C3 T^2 + C4 T^3 + C5 T^4
--   101: exp(C1 + C2/T + C3 ln T + C4 T^C5)
--   102: C1 T^C2 / (1 + C3/T + C4/T^2)
--   107: C1 + C2 ((C3/T)/sinh(C3/T))^2 + C4 ((C5/T)/cosh(C5/T))^2
--   114: C1^2/t + C2 - 2 C1 C3 t - C1 C4 t^2 - C3^2 t^3/3 - C3 C4 t^4/2 - C4^2 t^5/5, t = 1 - T/Tc
-- Values: published DIPPR constants and correlation coefficients (Perry's Chemical Engineers' Handbook;
--   ChemSep for the gas viscosity of isopentane and the gas thermal conductivity of hydrogen sulfide).

CREATE TABLE Compounds (CompoundID INTEGER PRIMARY KEY);
CREATE TABLE StringProperties (CompoundID INTEGER, PropertyID INTEGER, Value TEXT);
CREATE TABLE IntegerProperties (CompoundID INTEGER, PropertyID INTEGER, Value INTEGER);
CREATE TABLE EnumerationProperties (CompoundID INTEGER, PropertyID INTEGER, Value INTEGER);
CREATE TABLE FloatProperties (CompoundID INTEGER, PropertyID INTEGER, Value REAL);
CREATE TABLE VariableProperties (CompoundID INTEGER, PropertyID INTEGER, Value REAL);
CREATE TABLE TDependentCorrelations (TDependentCorrelationID INTEGER PRIMARY KEY, Code INTEGER, CoefficientCount INTEGER);
CREATE TABLE TDependentProperties (TDependentID INTEGER PRIMARY KEY, CompoundID INTEGER, PropertyID INTEGER, TDependentCorrelationID INTEGER, TMinValue REAL, TMaxValue REAL);
CREATE TABLE TDependentCoefficients (TDependentID INTEGER, CoefficientIndex INTEGER, Value REAL);

BEGIN TRANSACTION;
INSERT INTO TDependentCorrelations VALUES (1, 100, 5), (2, 101, 5), (3, 102, 4), (4, 107, 5), (5, 114, 4);

-- water
INSERT INTO Compounds VALUES (1);
INSERT INTO StringProperties VALUES (1, 3, 'water'), (1, 10, 'H2O'), (1, 11, '7732-18-5');
INSERT INTO EnumerationProperties VALUES (1, 12, 1);
INSERT INTO VariableProperties VALUES (1, 13, 18.015), (1, 14, 273.15), (1, 15, 373.15), (1, 16, 647.096), (1, 17, 22064000), (1, 18, 0.0559472);
INSERT INTO FloatProperties VALUES (1, 19, 0.229), (1, 20, 0.344861);
INSERT INTO TDependentProperties VALUES (1, 1, 221, 2, 273.16, 647.1);
INSERT INTO TDependentCoefficients VALUES (1, 0, 73.649), (1, 1, -7258.2), (1, 2, -7.3037), (1, 3, 4.1653e-06), (1, 4, 2);
INSERT INTO TDependentProperties VALUES (2, 1, 224, 1, 273.16, 533.15);
INSERT INTO TDependentCoefficients VALUES (2, 0, 276370), (2, 1, -2090.1), (2, 2, 8.125), (2, 3, -0.014116), (2, 4, 9.3701e-06);
INSERT INTO TDependentProperties VALUES (3, 1, 227, 4, 100, 2273.15);
INSERT INTO TDependentCoefficients VALUES (3, 0, 33363), (3, 1, 26790), (3, 2, 2610.5), (3, 3, 8896), (3, 4, 1169);
INSERT INTO TDependentProperties VALUES (4, 1, 228, 3, 273.16, 1073.15);
INSERT INTO TDependentCoefficients VALUES (4, 0, 1.7096e-08), (4, 1, 1.1146), (4, 2, 0), (4, 3, 0);
INSERT INTO TDependentProperties VALUES (5, 1, 229, 3, 273.16, 1073.15);
INSERT INTO TDependentCoefficients VALUES (5, 0, 6.2041e-06), (5, 1, 1.3973), (5, 2, 0), (5, 3, 0);

-- nitrogen
INSERT INTO Compounds VALUES (2);
INSERT INTO StringProperties VALUES (2, 3, 'nitrogen'), (2, 10, 'N2'), (2, 11, '7727-37-9');
INSERT INTO EnumerationProperties VALUES (2, 12, 2);
INSERT INTO VariableProperties VALUES (2, 13, 28.014), (2, 14, 63.15), (2, 15, 77.35), (2, 16, 126.2), (2, 17, 3390000), (2, 18, 0.08921);
INSERT INTO FloatProperties VALUES (2, 19, 0.289), (2, 20, 0.0377215);
INSERT INTO TDependentProperties VALUES (6, 2, 221, 2, 63.15, 126.2);
INSERT INTO TDependentCoefficients VALUES (6, 0, 58.282), (6, 1, -1084.1), (6, 2, -8.3144), (6, 3, 0.044127), (6, 4, 1);
INSERT INTO TDependentProperties VALUES (7, 2, 224, 1, 63.15, 112);
INSERT INTO TDependentCoefficients VALUES (7, 0, 281970), (7, 1, -12281), (7, 2, 248), (7, 3, -2.2182), (7, 4, 0.0074902);
INSERT INTO TDependentProperties VALUES (8, 2, 227, 4, 50, 1500);
INSERT INTO TDependentCoefficients VALUES (8, 0, 29105), (8, 1, 8614.9), (8, 2, 1701.6), (8, 3, 103.47), (8, 4, 909.79);
INSERT INTO TDependentProperties VALUES (9, 2, 228, 3, 63.15, 1970);
INSERT INTO TDependentCoefficients VALUES (9, 0, 6.5592e-07), (9, 1, 0.6081), (9, 2, 54.714), (9, 3, 0);
INSERT INTO TDependentProperties VALUES (10, 2, 229, 3, 63.15, 1500);
INSERT INTO TDependentCoefficients VALUES (10, 0, 0.00033143), (10, 1, 0.7722), (10, 2, 16.323), (10, 3, 373.72);

-- carbon dioxide
INSERT INTO Compounds VALUES (3);
INSERT INTO StringProperties VALUES (3, 3, 'carbon dioxide'), (3, 10, 'CO2'), (3, 11, '124-38-9');
INSERT INTO EnumerationProperties VALUES (3, 12, 3);
INSERT INTO VariableProperties VALUES (3, 13, 44.01), (3, 14, 216.58), (3, 15, 194.67), (3, 16, 304.21), (3, 17, 7383000), (3, 18, 0.094);
INSERT INTO FloatProperties VALUES (3, 19, 0.274), (3, 20, 0.223621);
INSERT INTO TDependentProperties VALUES (11, 3, 221, 2, 216.58, 304.21);
INSERT INTO TDependentCoefficients VALUES (11, 0, 47.0169), (11, 1, -2839), (11, 2, -3.86388), (11, 3, 2.81e-16), (11, 4, 6);
INSERT INTO TDependentProperties VALUES (12, 3, 224, 1, 220, 290);
INSERT INTO TDependentCoefficients VALUES (12, 0, -8304300), (12, 1, 104370), (12, 2, -433.33), (12, 3, 0.60052), (12, 4, 0);
INSERT INTO TDependentProperties VALUES (13, 3, 227, 4, 50, 5000);
INSERT INTO TDependentCoefficients VALUES (13, 0, 29370), (13, 1, 34540), (13, 2, 1428), (13, 3, 26400), (13, 4, 588);
INSERT INTO TDependentProperties VALUES (14, 3, 228, 3, 194.67, 1500);
INSERT INTO TDependentCoefficients VALUES (14, 0, 2.148e-06), (14, 1, 0.46), (14, 2, 290), (14, 3, 0);
INSERT INTO TDependentProperties VALUES (15, 3, 229, 3, 194.67, 1500);
INSERT INTO TDependentCoefficients VALUES (15, 0, 3.69), (15, 1, -0.3838), (15, 2, 964), (15, 3, 1860000);

-- hydrogen sulfide
INSERT INTO Compounds VALUES (4);
INSERT INTO StringProperties VALUES (4, 3, 'hydrogen sulfide'), (4, 10, 'H2S'), (4, 11, '7783-06-4');
INSERT INTO EnumerationProperties VALUES (4, 12, 4);
INSERT INTO VariableProperties VALUES (4, 13, 34.082), (4, 14, 187.68), (4, 15, 212.8), (4, 16, 373.53), (4, 17, 8963000), (4, 18, 0.0985);
INSERT INTO FloatProperties VALUES (4, 19, 0.284), (4, 20, 0.0941677);
INSERT INTO TDependentProperties VALUES (16, 4, 221, 2, 187.68, 373.53);
INSERT INTO TDependentCoefficients VALUES (16, 0, 85.584), (16, 1, -3839.9), (16, 2, -11.199), (16, 3, 0.018848), (16, 4, 1);
INSERT INTO TDependentProperties VALUES (17, 4, 224, 1, 187.68, 370);
INSERT INTO TDependentCoefficients VALUES (17, 0, 64666), (17, 1, 49.354), (17, 2, 0), (17, 3, 0), (17, 4, 0);
INSERT INTO TDependentProperties VALUES (18, 4, 227, 4, 100, 1500);
INSERT INTO TDependentCoefficients VALUES (18, 0, 33288), (18, 1, 26086), (18, 2, 913.4), (18, 3, -17979), (18, 4, 949.4);
INSERT INTO TDependentProperties VALUES (19, 4, 228, 3, 187.68, 1000);
INSERT INTO TDependentCoefficients VALUES (19, 0, 3.9314e-08), (19, 1, 1.0134), (19, 2, 0), (19, 3, 0);
INSERT INTO TDependentProperties VALUES (20, 4, 229, 3, 212.8, 600);
INSERT INTO TDependentCoefficients VALUES (20, 0, 1.0611e-07), (20, 1, 1.8773), (20, 2, -355.78), (20, 3, 45782);

-- methane
INSERT INTO Compounds VALUES (5);
INSERT INTO StringProperties VALUES (5, 3, 'methane'), (5, 10, 'CH4'), (5, 11, '74-82-8');
INSERT INTO EnumerationProperties VALUES (5, 12, 10);
INSERT INTO VariableProperties VALUES (5, 13, 16.043), (5, 14, 90.694), (5, 15, 111.66), (5, 16, 190.564), (5, 17, 4599000), (5, 18, 0.0986);
INSERT INTO FloatProperties VALUES (5, 19, 0.286), (5, 20, 0.0115478);
INSERT INTO TDependentProperties VALUES (21, 5, 221, 2, 90.69, 190.56);
INSERT INTO TDependentCoefficients VALUES (21, 0, 39.205), (21, 1, -1324.4), (21, 2, -3.4366), (21, 3, 3.1019e-05), (21, 4, 2);
INSERT INTO TDependentProperties VALUES (22, 5, 224, 5, 90.69, 190);
INSERT INTO TDependentCoefficients VALUES (22, 0, 65.708), (22, 1, 38883), (22, 2, -257.95), (22, 3, 614.07);
INSERT INTO TDependentProperties VALUES (23, 5, 227, 4, 50, 1500);
INSERT INTO TDependentCoefficients VALUES (23, 0, 33298), (23, 1, 79933), (23, 2, 2086.9), (23, 3, 41602), (23, 4, 991.96);
INSERT INTO TDependentProperties VALUES (24, 5, 228, 3, 90.69, 1000);
INSERT INTO TDependentCoefficients VALUES (24, 0, 5.2546e-07), (24, 1, 0.59006), (24, 2, 105.67), (24, 3, 0);
INSERT INTO TDependentProperties VALUES (25, 5, 229, 3, 111.63, 600);
INSERT INTO TDependentCoefficients VALUES (25, 0, 8.3983e-06), (25, 1, 1.4268), (25, 2, -49.654), (25, 3, 0);

-- ethane
INSERT INTO Compounds VALUES (6);
INSERT INTO StringProperties VALUES (6, 3, 'ethane'), (6, 10, 'C2H6'), (6, 11, '74-84-0');
INSERT INTO EnumerationProperties VALUES (6, 12, 11);
INSERT INTO VariableProperties VALUES (6, 13, 30.07), (6, 14, 90.352), (6, 15, 184.55), (6, 16, 305.32), (6, 17, 4872000), (6, 18, 0.1455);
INSERT INTO FloatProperties VALUES (6, 19, 0.279), (6, 20, 0.099493);
INSERT INTO TDependentProperties VALUES (26, 6, 221, 2, 90.35, 305.32);
INSERT INTO TDependentCoefficients VALUES (26, 0, 51.857), (26, 1, -2598.7), (26, 2, -5.1283), (26, 3, 1.4913e-05), (26, 4, 2);
INSERT INTO TDependentProperties VALUES (27, 6, 224, 5, 92, 290);
INSERT INTO TDependentCoefficients VALUES (27, 0, 44.009), (27, 1, 89718), (27, 2, 918.77), (27, 3, -1886);
INSERT INTO TDependentProperties VALUES (28, 6, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (28, 0, 40326), (28, 1, 134220), (28, 2, 1655.5), (28, 3, 73223), (28, 4, 752.87);
INSERT INTO TDependentProperties VALUES (29, 6, 228, 3, 90.35, 1000);
INSERT INTO TDependentCoefficients VALUES (29, 0, 2.5906e-07), (29, 1, 0.67988), (29, 2, 98.902), (29, 3, 0);
INSERT INTO TDependentProperties VALUES (30, 6, 229, 3, 184.55, 1000);
INSERT INTO TDependentCoefficients VALUES (30, 0, 7.3869e-05), (30, 1, 1.1689), (30, 2, 500.73), (30, 3, 0);

-- propane
INSERT INTO Compounds VALUES (7);
INSERT INTO StringProperties VALUES (7, 3, 'propane'), (7, 10, 'C3H8'), (7, 11, '74-98-6');
INSERT INTO EnumerationProperties VALUES (7, 12, 11);
INSERT INTO VariableProperties VALUES (7, 13, 44.097), (7, 14, 85.47), (7, 15, 231.02), (7, 16, 369.83), (7, 17, 4248000), (7, 18, 0.2);
INSERT INTO FloatProperties VALUES (7, 19, 0.276), (7, 20, 0.152291);
INSERT INTO TDependentProperties VALUES (31, 7, 221, 2, 85.47, 369.83);
INSERT INTO TDependentCoefficients VALUES (31, 0, 59.078), (31, 1, -3492.6), (31, 2, -6.0669), (31, 3, 1.0919e-05), (31, 4, 2);
INSERT INTO TDependentProperties VALUES (32, 7, 224, 5, 85.47, 360);
INSERT INTO TDependentCoefficients VALUES (32, 0, 62.983), (32, 1, 113630), (32, 2, 633.21), (32, 3, -873.46);
INSERT INTO TDependentProperties VALUES (33, 7, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (33, 0, 51920), (33, 1, 192450), (33, 2, 1626.5), (33, 3, 116800), (33, 4, 723.6);
INSERT INTO TDependentProperties VALUES (34, 7, 228, 3, 85.47, 1000);
INSERT INTO TDependentCoefficients VALUES (34, 0, 4.9054e-08), (34, 1, 0.90125), (34, 2, 0), (34, 3, 0);
INSERT INTO TDependentProperties VALUES (35, 7, 229, 3, 231.11, 1000);
INSERT INTO TDependentCoefficients VALUES (35, 0, -1.12), (35, 1, 0.10972), (35, 2, -9834.6), (35, 3, -7535800);

-- isobutane
INSERT INTO Compounds VALUES (8);
INSERT INTO StringProperties VALUES (8, 3, 'isobutane'), (8, 10, 'C4H10'), (8, 11, '75-28-5');
INSERT INTO EnumerationProperties VALUES (8, 12, 12);
INSERT INTO VariableProperties VALUES (8, 13, 58.123), (8, 14, 113.54), (8, 15, 261.4), (8, 16, 407.8), (8, 17, 3640000), (8, 18, 0.2627);
INSERT INTO FloatProperties VALUES (8, 19, 0.282), (8, 20, 0.183521);
INSERT INTO TDependentProperties VALUES (36, 8, 221, 2, 113.54, 407.8);
INSERT INTO TDependentCoefficients VALUES (36, 0, 108.43), (36, 1, -5039.9), (36, 2, -15.012), (36, 3, 0.022725), (36, 4, 1);
INSERT INTO TDependentProperties VALUES (37, 8, 224, 1, 113.54, 380);
INSERT INTO TDependentCoefficients VALUES (37, 0, 172370), (37, 1, -1783.9), (37, 2, 14.759), (37, 3, -0.047909), (37, 4, 5.805e-05);
INSERT INTO TDependentProperties VALUES (38, 8, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (38, 0, 65490), (38, 1, 247760), (38, 2, 1587), (38, 3, 157500), (38, 4, -706.99);
INSERT INTO TDependentProperties VALUES (39, 8, 228, 3, 150, 1000);
INSERT INTO TDependentCoefficients VALUES (39, 0, 1.0871e-07), (39, 1, 0.78135), (39, 2, 70.639), (39, 3, 0);
INSERT INTO TDependentProperties VALUES (40, 8, 229, 3, 261.43, 1000);
INSERT INTO TDependentCoefficients VALUES (40, 0, 0.089772), (40, 1, 0.18501), (40, 2, 639.23), (40, 3, 1114700);

-- n-butane
INSERT INTO Compounds VALUES (9);
INSERT INTO StringProperties VALUES (9, 3, 'n-butane'), (9, 10, 'C4H10'), (9, 11, '106-97-8');
INSERT INTO EnumerationProperties VALUES (9, 12, 11);
INSERT INTO VariableProperties VALUES (9, 13, 58.123), (9, 14, 134.86), (9, 15, 272.65), (9, 16, 425.12), (9, 17, 3796000), (9, 18, 0.255);
INSERT INTO FloatProperties VALUES (9, 19, 0.274), (9, 20, 0.200164);
INSERT INTO TDependentProperties VALUES (41, 9, 221, 2, 134.86, 425.12);
INSERT INTO TDependentCoefficients VALUES (41, 0, 66.343), (41, 1, -4363.2), (41, 2, -7.046), (41, 3, 9.4509e-06), (41, 4, 2);
INSERT INTO TDependentProperties VALUES (42, 9, 224, 1, 134.86, 400);
INSERT INTO TDependentCoefficients VALUES (42, 0, 191030), (42, 1, -1675), (42, 2, 12.5), (42, 3, -0.03874), (42, 4, 4.6121e-05);
INSERT INTO TDependentProperties VALUES (43, 9, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (43, 0, 71340), (43, 1, 243000), (43, 2, 1630), (43, 3, 150330), (43, 4, 730.42);
INSERT INTO TDependentProperties VALUES (44, 9, 228, 3, 134.86, 1000);
INSERT INTO TDependentCoefficients VALUES (44, 0, 3.4387e-08), (44, 1, 0.94604), (44, 2, 0), (44, 3, 0);
INSERT INTO TDependentProperties VALUES (45, 9, 229, 3, 272.65, 1000);
INSERT INTO TDependentCoefficients VALUES (45, 0, 0.051094), (45, 1, 0.45253), (45, 2, 5455.5), (45, 3, 1979800);

-- isopentane
INSERT INTO Compounds VALUES (10);
INSERT INTO StringProperties VALUES (10, 3, 'isopentane'), (10, 10, 'C5H12'), (10, 11, '78-78-4');
INSERT INTO EnumerationProperties VALUES (10, 12, 12);
INSERT INTO VariableProperties VALUES (10, 13, 72.15), (10, 14, 113.25), (10, 15, 300.99), (10, 16, 460.4), (10, 17, 3380000), (10, 18, 0.306);
INSERT INTO FloatProperties VALUES (10, 19, 0.27), (10, 20, 0.227875);
INSERT INTO TDependentProperties VALUES (46, 10, 221, 2, 113.25, 460.4);
INSERT INTO TDependentCoefficients VALUES (46, 0, 71.308), (46, 1, -4976), (46, 2, -7.7169), (46, 3, 8.7271e-06), (46, 4, 2);
INSERT INTO TDependentProperties VALUES (47, 10, 224, 1, 113.25, 300);
INSERT INTO TDependentCoefficients VALUES (47, 0, 108300), (47, 1, 146), (47, 2, -0.292), (47, 3, 0.00151), (47, 4, 0);
INSERT INTO TDependentProperties VALUES (48, 10, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (48, 0, 74600), (48, 1, 326500), (48, 2, 1545), (48, 3, 192300), (48, 4, 666.7);
INSERT INTO TDependentProperties VALUES (49, 10, 228, 3, 113.25, 1000);
INSERT INTO TDependentCoefficients VALUES (49, 0, 6.6346e-08), (49, 1, 0.82828), (49, 2, -68.082), (49, 3, 25303);
INSERT INTO TDependentProperties VALUES (50, 10, 229, 3, 300.99, 1000);
INSERT INTO TDependentCoefficients VALUES (50, 0, 0.00090019), (50, 1, 0.7738), (50, 2, 456.82), (50, 3, 231390);

-- n-pentane
INSERT INTO Compounds VALUES (11);
INSERT INTO StringProperties VALUES (11, 3, 'n-pentane'), (11, 10, 'C5H12'), (11, 11, '109-66-0');
INSERT INTO EnumerationProperties VALUES (11, 12, 11);
INSERT INTO VariableProperties VALUES (11, 13, 72.15), (11, 14, 143.42), (11, 15, 309.22), (11, 16, 469.7), (11, 17, 3370000), (11, 18, 0.313);
INSERT INTO FloatProperties VALUES (11, 19, 0.27), (11, 20, 0.251506);
INSERT INTO TDependentProperties VALUES (51, 11, 221, 2, 143.42, 469.7);
INSERT INTO TDependentCoefficients VALUES (51, 0, 78.741), (51, 1, -5420.3), (51, 2, -8.8253), (51, 3, 9.6171e-06), (51, 4, 2);
INSERT INTO TDependentProperties VALUES (52, 11, 224, 1, 143.42, 390);
INSERT INTO TDependentCoefficients VALUES (52, 0, 159080), (52, 1, -270.5), (52, 2, 0.99537), (52, 3, 0), (52, 4, 0);
INSERT INTO TDependentProperties VALUES (53, 11, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (53, 0, 88050), (53, 1, 301100), (53, 2, 1650.2), (53, 3, 189200), (53, 4, 747.6);
INSERT INTO TDependentProperties VALUES (54, 11, 228, 3, 143.42, 1000);
INSERT INTO TDependentCoefficients VALUES (54, 0, 6.3412e-08), (54, 1, 0.84758), (54, 2, 41.718), (54, 3, 0);
INSERT INTO TDependentProperties VALUES (55, 11, 229, 3, 273.1, 1000);
INSERT INTO TDependentCoefficients VALUES (55, 0, -684.4), (55, 1, 0.764), (55, 2, -1055000000), (55, 3, 0);

-- n-hexane
INSERT INTO Compounds VALUES (12);
INSERT INTO StringProperties VALUES (12, 3, 'n-hexane'), (12, 10, 'C6H14'), (12, 11, '110-54-3');
INSERT INTO EnumerationProperties VALUES (12, 12, 11);
INSERT INTO VariableProperties VALUES (12, 13, 86.177), (12, 14, 177.83), (12, 15, 341.88), (12, 16, 507.6), (12, 17, 3025000), (12, 18, 0.371);
INSERT INTO FloatProperties VALUES (12, 19, 0.266), (12, 20, 0.301261);
INSERT INTO TDependentProperties VALUES (56, 12, 221, 2, 177.83, 507.6);
INSERT INTO TDependentCoefficients VALUES (56, 0, 104.65), (56, 1, -6995.5), (56, 2, -12.702), (56, 3, 1.2381e-05), (56, 4, 2);
INSERT INTO TDependentProperties VALUES (57, 12, 224, 1, 177.83, 460);
INSERT INTO TDependentCoefficients VALUES (57, 0, 172120), (57, 1, -183.78), (57, 2, 0.88734), (57, 3, 0), (57, 4, 0);
INSERT INTO TDependentProperties VALUES (58, 12, 227, 4, 200, 1500);
INSERT INTO TDependentCoefficients VALUES (58, 0, 104400), (58, 1, 352300), (58, 2, 1694.6), (58, 3, 236900), (58, 4, 761.6);
INSERT INTO TDependentProperties VALUES (59, 12, 228, 3, 177.83, 1000);
INSERT INTO TDependentCoefficients VALUES (59, 0, 1.7514e-07), (59, 1, 0.70737), (59, 2, 157.14), (59, 3, 0);
INSERT INTO TDependentProperties VALUES (60, 12, 229, 3, 339.09, 1000);
INSERT INTO TDependentCoefficients VALUES (60, 0, -650.5), (60, 1, 0.8053), (60, 2, -1412100000), (60, 3, 0);
COMMIT;
