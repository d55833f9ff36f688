// Stand-in for the XMLA server: the two tiny catalogs it serves (the first also served by the AdomdConnector stand-in).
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
//
// Catalog "Stock DB" with one cube "Stock" (caption "Stock"), one measure group "Stock":
//   [Warehouse] (dimension type 3), hierarchy [Warehouse].[Warehouse]
//       levels  [Warehouse].[Warehouse].[(All)] 0, [Warehouse].[Warehouse].[Site] 1
//       members [Warehouse].[Warehouse].[All] "All Warehouses" -> [Warehouse].[Warehouse].&[East]
//   [Measures].[Units] sum, format #,##0; one fact: East 12.
using System;

namespace StandIn
{
    /// <summary>
    /// Builds the stand-in's catalogs and cubes.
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

            Level measuresLevel = CreateMeasuresLevel(cube);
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
        /// Creates the "Stock DB" catalog with its "Stock" cube.
        /// </summary>
        /// <returns>The catalog.</returns>
        public static Catalog CreateStockCatalog()
        {
            Catalog catalog = new Catalog("Stock DB", "Stock of the stand-in server");
            Cube cube = new Cube(catalog, "Stock", "Stock", "Stock by warehouse", new DateTime(2024, 2, 3, 4, 5, 6));
            Member east = AddMember(CreateHierarchy(cube, "Warehouse", 3, "All Warehouses", "Site"), 1, null, "East");
            cube.Measures.Add(new Measure(new Member(CreateMeasuresLevel(cube), null, "Units", "[Measures].[Units]", "Units"), "Stock", "#,##0", 0));
            cube.Facts.Add(new Fact(new[] { east }, 12));
            return catalog;
        }

        /// <summary>
        /// Creates the measures dimension of a cube and returns the level that holds the measures' members.
        /// </summary>
        private static Level CreateMeasuresLevel(Cube cube)
        {
            Dimension measuresDimension = new Dimension("Measures", "Measures", 2);
            cube.Dimensions.Add(measuresDimension);
            Hierarchy measures = new Hierarchy(measuresDimension, "Measures", "Measures");
            return new Level(measures, "MeasuresLevel", "MeasuresLevel", false);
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
