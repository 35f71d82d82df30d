namespace CALVITORStreamCommon
{
    // chemical family codes of the compounds database (EnumerationProperties, PropertyID 12):
    // the hydrocarbon families lie from FAMILY_CH4 to FAMILY_AROMATIC4, the other compounds outside
    public static class CALVITORChemicalFamily
    {
        public const int FAMILY_CH4 = 10;
        public const int FAMILY_AROMATIC4 = 29;
    }
}
