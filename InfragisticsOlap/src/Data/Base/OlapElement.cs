namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the OLAP metadata elements: holds the name, unique name, caption and description
    /// that each element is loaded with.
    /// </summary>
    public abstract class OlapElement : IOlapElement
    {
        #region Fields

        private readonly string _name;
        private readonly string _uniqueName;
        private readonly string _caption;
        private readonly string _description;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapElement"/> class.
        /// </summary>
        /// <param name="name">The name of the element.</param>
        /// <param name="uniqueName">The unique name of the element.</param>
        /// <param name="caption">The caption of the element.</param>
        /// <param name="description">The description of the element, or null.</param>
        protected OlapElement(string name, string uniqueName, string caption, string description)
        {
            _name = name;
            _uniqueName = uniqueName;
            _caption = caption;
            _description = description;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the unique name of the element.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return _uniqueName;
            }
        }

        /// <summary>
        /// Gets the caption of the element.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// Gets the description of the element; null when it has none.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        #endregion Properties
    }
}
