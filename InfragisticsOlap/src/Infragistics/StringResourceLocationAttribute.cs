using System;

namespace Infragistics
{
    /// <summary>
    /// Names the string resources of an assembly: the base name of the embedded resources that the
    /// assembly's SR class reads its localisable strings from. Several locations may be given,
    /// separated by ";".
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class StringResourceLocationAttribute : Attribute
    {
        #region Fields

        private readonly string _location;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="StringResourceLocationAttribute"/> class.
        /// </summary>
        /// <param name="location">The base name of the string resources, e.g. "Namespace.Strings".</param>
        public StringResourceLocationAttribute(string location)
        {
            _location = location;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the base name of the string resources.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
        }

        #endregion Properties
    }
}
