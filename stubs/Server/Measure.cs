// Stand-in for the XMLA server: a measure of the stand-in's cube model.
namespace StandIn
{
    /// <summary>
    /// A summed measure: one value column of the fact table.
    /// </summary>
    public sealed class Measure
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Measure"/> class.
        /// </summary>
        /// <param name="member">The member of the measures hierarchy that stands for the measure.</param>
        /// <param name="measureGroupName">The measure group name.</param>
        /// <param name="formatString">The format string of the values.</param>
        /// <param name="index">The index of the measure's value in each fact.</param>
        public Measure(Member member, string measureGroupName, string formatString, int index)
        {
            Member = member;
            MeasureGroupName = measureGroupName;
            FormatString = formatString;
            Index = index;
            member.Measure = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the member of the measures hierarchy.
        /// </summary>
        public Member Member { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get { return Member.Name; }
        }

        /// <summary>
        /// Gets the unique name, e.g. [Measures].[Amount].
        /// </summary>
        public string UniqueName
        {
            get { return Member.UniqueName; }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get { return Member.Caption; }
        }

        /// <summary>
        /// Gets the measure group name.
        /// </summary>
        public string MeasureGroupName { get; private set; }

        /// <summary>
        /// Gets the format string, e.g. #,##0.00.
        /// </summary>
        public string FormatString { get; private set; }

        /// <summary>
        /// Gets the OLE DB for OLAP aggregator code: 1, sum.
        /// </summary>
        public int Aggregator
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the index of the measure's value in each fact.
        /// </summary>
        public int Index { get; private set; }

        #endregion
    }
}
