/*
 * Defines the kinds of cube, dimension, level and calculated-member scope as enumerations whose
 * members carry explicit integer values, so each value stays fixed whatever order the members are
 * written in.
 */
namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// The type of a cube.
    /// </summary>
    public enum CubeType
    {
        /// <summary>
        /// Unknown is 2 rather than 0, so a CubeType field left at its default reads as Cube.
        /// </summary>
        Cube = 0,
        Dimension = 1,
        Unknown = 2,
    }

    /// <summary>
    /// The type of a dimension.
    /// </summary>
    public enum DimensionType
    {
        /// <summary>
        /// Unknown is 0, so an unassigned DimensionType reads as Unknown; no member has the value
        /// 4, so casting 4 yields an unnamed value whose ToString is just the number.
        /// </summary>
        Unknown = 0,
        Time = 1,
        Measure = 2,
        Other = 3,
        Quantitative = 5,
        Accounts = 6,
        Customers = 7,
        Products = 8,
        Scenario = 9,
        Utility = 10,
        Currency = 11,
        Rates = 12,
        Channel = 13,
        Promotion = 14,
        Organization = 15,
        BillOfMaterials = 16,
        Geography = 17,
    }

    /// <summary>
    /// The type of a level.
    /// </summary>
    public enum LevelType
    {
        /// <summary>
        /// Members run alphabetically rather than by value, so declaration order and numeric order
        /// differ; Regular, not All, is the zero default.
        /// </summary>
        Account = 4116,
        All = 1,
        BillOfMaterialsResource = 4114,
        Calculated = 2,
        Channel = 4193,
        Company = 4162,
        CurrencyDestination = 4178,
        CurrencySource = 4177,
        Customer = 4129,
        CustomerGroup = 4130,
        CustomerHousehold = 4131,
        GeoCity = 8198,
        GeoContinent = 8193,
        GeoCountry = 8195,
        GeoCounty = 8197,
        GeoPoint = 8200,
        GeoPostalCode = 8199,
        GeoRegion = 8194,
        GeoStateOrProvince = 8196,
        OrgUnit = 4113,
        Person = 4161,
        Product = 4145,
        ProductGroup = 4146,
        Promotion = 4209,
        Quantitative = 4115,
        Regular = 0,
        Representative = 4194,
        ReservedForFutureUse = 8,
        Scenario = 4117,
        Time = 4,
        TimeDays = 516,
        TimeHalfYears = 36,
        TimeHours = 772,
        TimeMinutes = 1028,
        TimeMonths = 132,
        TimeQuarters = 68,
        TimeSeconds = 2052,
        TimeUndefined = 4100,
        TimeWeeks = 260,
        TimeYears = 20,
        Utility = 4118,
    }

    /// <summary>
    /// The scope of a calculated member or set.
    /// </summary>
    public enum ScopeType
    {
        Unknown = 0,
        Global = 1,
        Session = 2,
    }
}
