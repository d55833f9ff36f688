namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a hierarchy of a dimension of an XMLA server.
    /// </summary>
    public class Hierarchy : Data.Base.Hierarchy
    {
        #region Fields

        private readonly HierarchyOrigin _origin;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Hierarchy"/> class.
        /// </summary>
        /// <param name="name">The name of the hierarchy.</param>
        /// <param name="uniqueName">The unique name of the hierarchy.</param>
        /// <param name="caption">The caption of the hierarchy.</param>
        /// <param name="description">The description of the hierarchy.</param>
        /// <param name="defaultMember">The unique name of the default member.</param>
        /// <param name="allMember">The unique name of the member that stands for all the members.</param>
        /// <param name="parentDimension">The dimension the hierarchy belongs to.</param>
        /// <param name="displayFolder">The folder the hierarchy is shown in.</param>
        /// <param name="origin">The origin of the hierarchy.</param>
        public Hierarchy(string name, string uniqueName, string caption, string description, string defaultMember, string allMember, IDimension parentDimension, string displayFolder, HierarchyOrigin origin)
            : base(name, uniqueName, caption, description, defaultMember, parentDimension)
        {
            _origin = origin;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the origin of the hierarchy.
        /// </summary>
        public HierarchyOrigin Origin
        {
            get
            {
                return _origin;
            }
        }

        #endregion Properties
    }
}
