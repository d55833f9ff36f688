namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the measures of a cube.
    /// </summary>
    public abstract class Measure : OlapElement, IMeasure
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Measure"/> class.
        /// </summary>
        /// <param name="name">The name of the measure.</param>
        /// <param name="uniqueName">The unique name of the measure.</param>
        /// <param name="caption">The caption of the measure.</param>
        /// <param name="description">The description of the measure.</param>
        protected Measure(string name, string uniqueName, string caption, string description)
            : base(name, uniqueName, caption, description)
        {
        }

        #endregion Ctors
    }
}
