namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// Represents an ordered combination of members, one from each hierarchy of a set.
    /// </summary>
    public class Tuple : ITuple
    {
        #region Fields

        private readonly OlapElementCollection<IMember> _members;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple"/> class.
        /// </summary>
        /// <param name="members">The members of the tuple.</param>
        public Tuple(OlapElementCollection<IMember> members)
        {
            _members = members;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the members of the tuple.
        /// </summary>
        public OlapElementCollection<IMember> Members
        {
            get
            {
                return _members;
            }
        }

        #endregion Properties
    }
}
