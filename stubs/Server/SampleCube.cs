// Stand-in for the XMLA server: the tiny cube it serves (also served by the AdomdConnector stand-in).
//
// Catalog "Sales DB" with one cube "Sales" (caption "Sales"), one measure group "Sales":
//
//   [Product]  (dimension type 8), hierarchy [Product].[Product]
//       levels  [Product].[Product].[(All)] 0, [Product].[Product].[Category] 1, [Product].[Product].[Subcategory] 2
//       members [Product].[Product].[All] "All Products"
//                 [Product].[Product].&[Bikes]     -> [Product].[Product].&[Mountain], [Product].[Product].&[Road]
//                 [Product].[Product].&[Clothing]  -> [Product].[Product].&[Jerseys],  [Product].[Product].&[Socks]
//   [Store]    (dimension type 3), hierarchy [Store].[Store]
//       levels  [Store].[Store].[(All)] 0, [Store].[Store].[Region] 1
//       members [Store].[Store].[All] "All Stores" -> [Store].[Store].&[North], [Store].[Store].&[South]
//   [Measures] (dimension type 2), hierarchy [Measures], level [Measures].[MeasuresLevel]
//       [Measures].[Amount]   sum, format #,##0.00 (the default measure)
//       [Measures].[Quantity] sum, format #,##0
//
// Facts (Subcategory, Region, Amount, Quantity):
//   Mountain North 100 1 | Mountain South 150 2 | Road North 200 2 | Jerseys North 30 3 | Socks South 10 5
// Road x South and Jerseys x South have no fact, so those cells are empty.
// Totals: All 490 / 13, Bikes 450 / 5, Clothing 40 / 8, North 330 / 6, South 160 / 7.
using System;

namespace StandIn
{
    /// <summary>
    /// Builds the stand-in's catalog and cube.
    /// </summary>
    public static class SampleCube
    {
        #region Methods

        /// <summary>
        /// Creates the "Sales DB" catalog with its "Sales" cube.
        /// </summary>
        /// <returns>The catalog.</returns>
        public static Catalog CreateCatalog()
        {
            Catalog catalog = new Catalog("Sales DB", "Sales figures of the stand-in server");
            Cube cube = new Cube(catalog, "Sales", "Sales", "Sales by product and store", new DateTime(2024, 1, 2, 3, 4, 5));

            Hierarchy product = CreateHierarchy(cube, "Product", 8, "All Products", "Category", "Subcategory");
            Member bikes = AddMember(product, 1, null, "Bikes");
            Member mountain = AddMember(product, 2, bikes, "Mountain");
            Member road = AddMember(product, 2, bikes, "Road");
            Member clothing = AddMember(product, 1, null, "Clothing");
            Member jerseys = AddMember(product, 2, clothing, "Jerseys");
            Member socks = AddMember(product, 2, clothing, "Socks");

            Hierarchy store = CreateHierarchy(cube, "Store", 3, "All Stores", "Region");
            Member north = AddMember(store, 1, null, "North");
            Member south = AddMember(store, 1, null, "South");

            Dimension measuresDimension = new Dimension("Measures", "Measures", 2);
            cube.Dimensions.Add(measuresDimension);
            Hierarchy measures = new Hierarchy(measuresDimension, "Measures", "Measures");
            Level measuresLevel = new Level(measures, "MeasuresLevel", "MeasuresLevel", false);
            cube.Measures.Add(new Measure(new Member(measuresLevel, null, "Amount", "[Measures].[Amount]", "Amount"), "Sales", "#,##0.00", 0));
            cube.Measures.Add(new Measure(new Member(measuresLevel, null, "Quantity", "[Measures].[Quantity]", "Quantity"), "Sales", "#,##0", 1));

            cube.Facts.Add(new Fact(new[] { mountain, north }, 100, 1));
            cube.Facts.Add(new Fact(new[] { mountain, south }, 150, 2));
            cube.Facts.Add(new Fact(new[] { road, north }, 200, 2));
            cube.Facts.Add(new Fact(new[] { jerseys, north }, 30, 3));
            cube.Facts.Add(new Fact(new[] { socks, south }, 10, 5));
            return catalog;
        }

        /// <summary>
        /// Creates a dimension with one hierarchy of the same name, an All level with its All member, and the named levels.
        /// </summary>
        private static Hierarchy CreateHierarchy(Cube cube, string name, int type, string allCaption, params string[] levelNames)
        {
            Dimension dimension = new Dimension(name, name, type);
            cube.Dimensions.Add(dimension);
            Hierarchy hierarchy = new Hierarchy(dimension, name, name);
            Level allLevel = new Level(hierarchy, "(All)", "(All)", true);
            new Member(allLevel, null, "All", hierarchy.UniqueName + ".[All]", allCaption);
            foreach (string levelName in levelNames)
            {
                new Level(hierarchy, levelName, levelName, false);
            }
            return hierarchy;
        }

        /// <summary>
        /// Adds a member with a key unique name (&amp;[name]) to a level; a null parent means the All member.
        /// </summary>
        private static Member AddMember(Hierarchy hierarchy, int levelNumber, Member parent, string name)
        {
            return new Member(hierarchy.Levels[levelNumber], parent ?? hierarchy.AllMember, name, hierarchy.UniqueName + ".&[" + name + "]", name);
        }

        #endregion
    }
}
