namespace Infragistics.Olap.Data.Xmla
{
    /// <summary>
    /// A database known only by its name, as set before the server's databases are loaded (e.g. in
    /// XAML); the data source chooses the loaded database of that name.
    /// </summary>
    public class StringDatabase : Base.OlapElement, IDatabase
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="StringDatabase"/> class.
        /// </summary>
        /// <param name="name">The name of the database.</param>
        public StringDatabase(string name)
            : base(name, name, name, null)
        {
        }

        #endregion Ctors
    }
}
