namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes the basic structure of the response.
    /// </summary>
    public class OlapInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="OlapInfo"/>.
        /// </summary>
        /// <param name="cubeInfo">The cube info.</param>
        /// <param name="axesInfo">The axes info.</param>
        /// <param name="cellInfo">The cell info.</param>
        public OlapInfo(CubeInfo cubeInfo, AxesInfo axesInfo, CellInfo cellInfo)
        {
            // All three parts are stored as passed, and any of them may be null.
            this.CubeInfo = cubeInfo;
            this.AxesInfo = axesInfo;
            this.CellInfo = cellInfo;
        }

        /// <summary>
        /// Gets the cube info.
        /// </summary>
        public CubeInfo CubeInfo { get; private set; }

        /// <summary>
        /// Gets the axes info.
        /// </summary>
        public AxesInfo AxesInfo { get; private set; }

        /// <summary>
        /// Gets the cell info.
        /// </summary>
        public CellInfo CellInfo { get; private set; }
    }
}
