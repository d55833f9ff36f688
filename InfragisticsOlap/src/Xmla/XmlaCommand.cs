using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Xmla;
using Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008;
using Axis = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Axis;
using Axes = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Axes;
using CellData = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.CellData;
using Cell = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Cell;
using Member = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Member;
using Provider = Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008;
using SqlAnalysisServices2008 = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;
using ResultCell = Infragistics.Olap.Data.Base.Cell;
using Tuple = Infragistics.Olap.Data.Base.Tuple;


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represets a class that takes a query objects, generates the query and executes to its source.
    /// </summary>
    public class XmlaCommand
    {
        #region Members

        #region Protected members

        /// <summary>
        /// Sets the CrossJoin constant.
        /// </summary>
        protected const string CrossJoinStringConstant = "CrossJoin";

        /// <summary>
        /// Sets the Statement constant.
        /// </summary>
        protected const string StatementStringConstant = "Statement";

        /// <summary>
        /// Sets the Hierarchize constant.
        /// </summary>
        protected const string HierarchizeStringConstant = "Hierarchize";

        /// <summary>
        /// Sets the DrilldownMember constant.
        /// </summary>
        protected const string DrilldownMemberStringConstant = "DrilldownMember";

        /// <summary>
        /// Sets the DrilldownLevel constant.
        /// </summary>
        protected const string DrilldownLevelStringConstant = "DrilldownLevel";

        /// <summary>
        /// Sets the AddCalculatedMembers constant.
        /// </summary>
        protected const string AddCalculatedMembersStringConstant = "AddCalculatedMembers";

        /// <summary>
        /// Sets the OpenBracket constant.
        /// </summary>
        protected const string OpenBracketStringConstant = "(";

        /// <summary>
        /// Sets the CloseBracket constant.
        /// </summary>
        protected const string CloseBracketStringConstant = ")";

        /// <summary>
        /// Sets the OpenCurlyBracket constant.
        /// </summary>
        protected const string OpenCurlyBracketStringConstant = "{";

        /// <summary>
        /// Sets the CloseCurlyBracket constant.
        /// </summary>
        protected const string CloseCurlyBracketStringConstant = "}";

        /// <summary>
        /// Sets the OpenSquareBracket constant.
        /// </summary>
        protected const string OpenSquareBracketStringConstant = "[";

        /// <summary>
        /// Sets the CloseSquareBracket constant.
        /// </summary>
        protected const string CloseSquareBracketStringConstant = "]";

        /// <summary>
        /// Sets the Comma constant.
        /// </summary>
        protected const string CommaStringConstant = ",";

        /// <summary>
        /// Sets the Select constant.
        /// </summary>
        protected const string SelectStringConstant = "SELECT ";

        /// <summary>
        /// Sets the NonEmpty constant.
        /// </summary>
        protected const string NonEmptyStringConstant = " NON EMPTY ";

        /// <summary>
        /// Sets the AxisProperties constant.
        /// </summary>
        protected const string AxisPropertiesStringConstant = " DIMENSION PROPERTIES CHILDREN_CARDINALITY,PARENT_UNIQUE_NAME";

        /// <summary>
        /// Sets the ColumnsAxis constant.
        /// </summary>
        protected const string ColumnsAxisStringConstant = " ON COLUMNS ";

        /// <summary>
        /// Sets the RowsAxis constant.
        /// </summary>
        protected const string RowsAxisStringConstant = " ON ROWS ";

        /// <summary>
        /// Sets the From constant.
        /// </summary>
        protected const string FromStringConstant = " FROM ";

        /// <summary>
        /// Sets the Where constant.
        /// </summary>
        protected const string WhereStringConstant = " WHERE ";

        /// <summary>
        /// Sets the Except constant.
        /// </summary>
        protected const string ExceptStringConstant = "Except";

        /// <summary>
        /// Sets the With constant.
        /// </summary>
        protected const string WithStringConstant = "WITH ";

        /// <summary>
        /// Sets the MemberName template.
        /// </summary>
        protected const string MemberNameTemplate = "{0}.{1}.[Set{2}_{3}]";

        /// <summary>
        /// Sets the Member constant.
        /// </summary>
        protected const string MemberStringConstant = "MEMBER ";

        /// <summary>
        /// Sets the As constant.
        /// </summary>
        protected const string AsStringConstant = " AS ";

        /// <summary>
        /// Sets the Aggregate constant.
        /// </summary>
        protected const string AggregateStringConstant = "Aggregate";

        /// <summary>
        /// Sets the Post constant.
        /// </summary>
        protected const string PostStringConstant = "POST";

        /// <summary>
        /// Sets the Catalog property name constant, the property which selects the database.
        /// </summary>
        protected const string CatalogPropertyNameStringConstant = "Catalog";

        /// <summary>
        /// Sets the VisualTotals constant.
        /// </summary>
        protected const string VisualTotalsConstant = "VisualTotals";

        /// <summary>
        /// Stores the XmlaConnection for the execution of the command.
        /// </summary>
        private readonly XmlaConnection _connection;

        #endregion

        #region Private members

        private EventHandler<ExecuteCommandCompletedEventArgs> executeCommandCompleted;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="XmlaCommand"/> class.
        /// </summary>
        /// <param name="connection">The <see cref="XmlaConnection"/> for this command.</param>
        public XmlaCommand(XmlaConnection connection)
        {
            this._connection = connection;
        }

        #endregion

        #region Properties

        #region Public properties

        /// <summary>
        /// Occurs when the command execution has completed.
        /// </summary>
        public virtual event EventHandler<ExecuteCommandCompletedEventArgs> ExecuteCommandCompleted
        {
            add
            {
                EventHandler<ExecuteCommandCompletedEventArgs> snapshot;
                // Lock-free subscription: combine onto a snapshot and retry with CompareExchange
                // until no other thread has changed the field in between.
                EventHandler<ExecuteCommandCompletedEventArgs> current = executeCommandCompleted;
                do
                {
                    snapshot = current;
                    EventHandler<ExecuteCommandCompletedEventArgs> combined = (EventHandler<ExecuteCommandCompletedEventArgs>)Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<ExecuteCommandCompletedEventArgs>>(ref this.executeCommandCompleted, combined, snapshot);
                }
                while (current != snapshot);
            }
            remove
            {
                EventHandler<ExecuteCommandCompletedEventArgs> snapshot;
                EventHandler<ExecuteCommandCompletedEventArgs> current = executeCommandCompleted;
                do
                {
                    snapshot = current;
                    // Same retry pattern as add, so removal cannot drop a handler added
                    // concurrently.
                    EventHandler<ExecuteCommandCompletedEventArgs> remaining = (EventHandler<ExecuteCommandCompletedEventArgs>)Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<ExecuteCommandCompletedEventArgs>>(ref this.executeCommandCompleted, remaining, snapshot);
                }
                while (current != snapshot);
            }
        }

        #endregion

        #region Internal properties

        internal bool ParentInFront { get; set; }

        #endregion

        #region Protected properties

        /// <summary>
        /// Gets whether this command has been requested to cancel.
        /// </summary>
        protected bool CancelPending { get; private set; }

        #endregion

        #endregion

        #region Methods

        #region Public methods

        /// <summary>
        /// Indicates that the command execution should be canceled.
        /// </summary>
        public void ExecuteCommandCancelAsync()
        {
            CancelPending = true;
        }

        /// <summary>
        /// Executes the command asynchronously.
        /// </summary>
        /// <param name="query">MDX query object describing cube content.</param>
        public void ExecuteCommandAsync(IQuery query)
        {
            // A cancel ends the execution it was requested for; a new execution starts uncancelled.
            CancelPending = false;
            this.ExecuteCommandAsync(query, _connection);
        }

        #endregion

        #region Protected methods
        
        /// <summary>
        /// Executes the command asynchronously.
        /// </summary>
        /// <param name="query">MDX query object describing cube content.</param>
        /// <param name="connection">The <see cref="XmlaConnection"/> to use.</param>
        public virtual void ExecuteCommandAsync(IQuery query, XmlaConnection connection)
        {
            string statement = GenerateCommand(query);

            // A cancel requested since this execution started sends no request.
            if (CancelPending)
            {
                return;
            }

            // Execution request of asynchronous web service methods is started using SoapMethod class.
            // Setting up RequestCompletedHandler. The handler contains the code that is processing the data returned
            // by asynchronous web services method. 
            var webClient = connection.GetXmlaSoapWebClient<ExecuteResponseResult>();
            // A handler is attached to each client obtained here and never detached.
            webClient.RequestCompleted += XmlaServiceExecuteCompleted;

            var methodExecute = new XmlaSoapMethodExecute(statement);
            methodExecute.Properties.Add(CatalogPropertyNameStringConstant, ((SqlAnalysisServices2008.Cube)query.Cube).CatalogName);

            // Starting the web service method execution. Result of the execution will be returned to the XmlaServiceExecuteCompleted 
            webClient.RequestAsync(methodExecute, query);
        }

        /// <summary>
        /// Gets teh command to run on the data source.
        /// </summary>
        /// <param name="query"><see cref="IQuery"/> to run through the generator.</param>
        /// <returns>The completed command text to run on the source.</returns>
        protected static string GenerateCommand(IQuery query)
        {
            StringBuilder commandText = new StringBuilder(SelectStringConstant);

            if (query.ColumnAxis != null)
            {
                // NON EMPTY is added first and removed again when the axis holds a measure set, so
                // measure axes keep their empty members.
                commandText.Append(NonEmptyStringConstant);

                if (query.ColumnAxis.Sets != null)
                {
                    IMeasureSet measureSet = (from querySet in query.ColumnAxis.Sets.OfType<IMeasureSet>()
                    select querySet).FirstOrDefault();

                    if (measureSet != null)
                    {
                        // Removes exactly the NON EMPTY just appended, which is still the tail of
                        // the builder at this point.
                        commandText.Remove(commandText.Length - NonEmptyStringConstant.Length, NonEmptyStringConstant.Length);
                    }

                    RenderSets(commandText, query.ColumnAxis.Sets);
                }

                commandText.Append(AxisPropertiesStringConstant);
                commandText.Append(ColumnsAxisStringConstant);
            }

            // If the query contains a row axis then as long as the query also contains a column axis 
            // we must be sure that we also add a comma between the row and column axis.
            if (query.RowAxis != null)
            {
                if (query.ColumnAxis != null)
                {
                    commandText.Append(CommaStringConstant);
                }

                commandText.Append(NonEmptyStringConstant);

                // If there are sets to be added to the row axis.
                if (query.RowAxis.Sets != null)
                {
                    IMeasureSet measureSet = (from querySet in query.RowAxis.Sets.OfType<IMeasureSet>()
                    select querySet).FirstOrDefault();

                    if (measureSet != null)
                    {
                        // At this point the builder ends with the NON EMPTY appended above, so
                        // trimming its length removes only that text.
                        commandText.Remove(commandText.Length - NonEmptyStringConstant.Length, NonEmptyStringConstant.Length);
                    }
                }

                // If there are row axis sets within this query.
                if (query.RowAxis.Sets != null)
                {
                    // Recursively add each of the sets within the row axis set to be executed.
                    RenderSets(commandText, query.RowAxis.Sets);
                }

                commandText.Append(AxisPropertiesStringConstant);

                // A rows-only query must still place its set ON COLUMNS, because MDX needs the
                // columns axis before any rows axis.
                if (query.ColumnAxis == null)
                {
                    commandText.Append(ColumnsAxisStringConstant);
                }
                else
                {
                    commandText.Append(RowsAxisStringConstant);
                }
            }

            // Append the from clause to the series of MDX to come.
            commandText.Append(FromStringConstant);

            // Append the name of the cube to the increasing string with square brackets as the default template for decomposing the cube name.
            commandText.Append(OpenSquareBracketStringConstant);
            // The cube name is placed in brackets without escaping, so a name containing ']' would
            // break the statement.
            commandText.Append(query.Cube.Name);
            commandText.Append(CloseSquareBracketStringConstant);

            // Check to make sure that there is the need for a where clause.
            if (query.SlicerAxis != null && query.SlicerAxis.Sets != null && query.SlicerAxis.Sets.Count > 0)
            {
                // Add the where slicer MDX to the increasing string
                commandText.Append(WhereStringConstant);

                // Add the opening bracket into the MDX to be executed.
                commandText.Append(OpenBracketStringConstant);

                // Recursively add the sets to the query.
                RenderSliceSets(commandText, query.SlicerAxis.Sets);

                // Add the closing bracket into the MDX
                commandText.Append(CloseBracketStringConstant);
            }

            return commandText.ToString();
        }

        protected void OnExecuteCommandCompleted(ExecuteCommandCompletedEventArgs args)
        {
            // Reads the field twice, so a concurrent unsubscribe between the null check and the
            // call can make the call target null.
            if (executeCommandCompleted != null)
            {
                executeCommandCompleted(this, args);
            }
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// The method to recursively parse through all of the <see cref="IQuerySet"/> objects within an axis to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="sets">The <see cref="IQuerySet"/> collection to render.</param>
        private static void RenderSets(StringBuilder commandText, IEnumerable<IQuerySet> sets)
        {
            // Local variable to assist with building a comma-separated list of sets.
            bool useCommaDelimiter = false;

            // Local variable to assist with creating a cross sets join.
            bool useCrossJoin = true;
            // Sets are built in a separate builder so CrossJoin can be inserted before the opening
            // bracket once a second set appears.
            StringBuilder sb = new StringBuilder();
            sb.Append(OpenBracketStringConstant);

            // Loop through all of the sets that are to be added to the MDX.
            foreach (IQuerySet querySet in sets)            
            {
                // Check if we need to append a comma delimiter at the beginning of the sets.
                if (useCommaDelimiter)
                {
                    // Check to see if we need to command end cross join if more than two sets are crossed.
                    if (useCrossJoin)
                    {
                        // Inserted only once, so three or more sets become one CrossJoin call with
                        // all sets as arguments; a single set stays as a plain parenthesised set.
                        sb.Insert(0, CrossJoinStringConstant);
                        useCrossJoin = false;
                    }

                    // Add the comma delimiter to the query.
                    sb.Append(CommaStringConstant);
                }

                IMemberSet memberSet = querySet as IMemberSet;

                // If there is a member set on this axis
                if (memberSet != null)
                {
                    // Recursively add the sets of tuples to the set
                    RenderSet(sb, memberSet);
                }
                else
                {
                    IMeasureSet measureSet = querySet as IMeasureSet;

                    // If there is a measure set on this axis
                    if (measureSet != null)
                    {
                        // Add the measures to the set
                        RenderMeasureSet(sb, measureSet);
                    }
                }

                // Set the comma delimiter to be used going into the next set.
                useCommaDelimiter = true;
            }

            sb.Append(CloseBracketStringConstant);
            commandText.Append(sb);
        }

        /// <summary>
        /// The method to recursively parse through all of the <see cref="IMemberSet"/> objects within an axis to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="set">The <see cref="IMemberSet"/> containing the set information to be executed.</param>
        private static void RenderSet(StringBuilder commandText, IMemberSet set)
        {
            if (set != null)
            {
                // Check that there are tuples to be added to the MDX.
                if (set.Tuples != null && set.Tuples.Count > 0)
                {
                    // We first need to add the Hierarchize command to the query.
                    if (!set.ParentInFront)
                    {
                        // The outer Hierarchize runs with POST so parents follow their children
                        // when parents are not wanted in front.
                        commandText.Append(HierarchizeStringConstant).Append(OpenBracketStringConstant);
                    }

                    // Add the visual totals to the query.
                    commandText.Append(VisualTotalsConstant).Append(OpenBracketStringConstant);

                    // We then need to add the Hierarchize command to the query.
                    commandText.Append(HierarchizeStringConstant).Append(OpenBracketStringConstant);

                    // Check to see if there are member sets in the Except collection of the set.
                    if (set.ExceptMembers.Count > 0)
                    {
                        // Add the Except constant to the query.
                        commandText.Append(ExceptStringConstant);
                        // Except wraps all the tuples, which are listed one after another; its
                        // second argument is appended after the loop.
                        commandText.Append(OpenBracketStringConstant);
                    }

                    // Loop through the tuples and add them to the query.
                    foreach (ITuple tuple in set.Tuples)
                    {
                        // We then need to wrap the set of tuples being added to the MDX with the AddCalculatedMembers command.
                        commandText.Append(AddCalculatedMembersStringConstant).Append(OpenBracketStringConstant);

                        // Add the tuple to the end of the MDX query.
                        RenderTuple(commandText, tuple);

                        // Close the query.
                        commandText.Append(CloseBracketStringConstant);
                    }

                    // Check to see if there are member sets in the Except collection of the set.
                    if (set.ExceptMembers.Count > 0)
                    {
                        // Add the member sets to the Except method to be excluded from the results returned.
                        commandText.Append(CommaStringConstant);

                        // Add the open curly bracket for the member sets to be added to the Except method.
                        commandText.Append(OpenCurlyBracketStringConstant);

                        // Add all of the member sets of the Except method.
                        RenderMembersList(commandText, set.ExceptMembers);

                        // Close the member sets.
                        commandText.Append(CloseCurlyBracketStringConstant);

                        // Close the Except method.
                        commandText.Append(CloseBracketStringConstant);
                    }

                    // Close the open Hierarchize parenthesis.
                    commandText.Append(CloseBracketStringConstant);

                    // Closes the outer Hierarchize opened above and supplies its POST flag; the
                    // order must mirror the opening steps.
                    if (!set.ParentInFront)
                    {
                        commandText.Append(CloseBracketStringConstant);
                        commandText.Append(CommaStringConstant);
                        commandText.Append(PostStringConstant);
                    }

                    // Closes VisualTotals, which is always opened, so the brackets balance in both
                    // branches.
                    commandText.Append(CloseBracketStringConstant);
                }
            }
        }

        /// <summary>
        /// The method to parse through all of the measures of an <see cref="IMeasureSet"/> to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="set">The <see cref="IMeasureSet"/> containing the set information to be executed.</param>
        private static void RenderMeasureSet(StringBuilder commandText, IMeasureSet set)
        {
            if (set != null)
            {
                // An empty measure set writes nothing, leaving an empty argument inside the
                // surrounding parentheses.
                if (set.Measures.Count > 0)
                {
                    // Local variable to assist with building a comma-separated list of sets.
                    bool useCommaDelimiter = false;

                    // Add the visual totals to the query.
                    commandText.Append(VisualTotalsConstant).Append(OpenBracketStringConstant);

                    // We then need to add the Hierarchize command to the query.
                    commandText.Append(HierarchizeStringConstant).Append(OpenBracketStringConstant);

                    // Add the open curly bracket for the measures.
                    commandText.Append(OpenCurlyBracketStringConstant);

                    // Loop through the measures and add them to the query.
                    foreach (IMeasure measure in set.Measures)
                    {
                        // Check if we need to append a comma delimiter at the beginning of the sets.
                        if (useCommaDelimiter)
                        {
                            commandText.Append(CommaStringConstant);
                        }

                       // Add the measure to the end of the MDX query.
                        RenderMeasure(commandText, measure);

                        // Set the comma delimiter to be used going into the next set.
                        useCommaDelimiter = true;
                    }

                    // Close the measure sets.
                    commandText.Append(CloseCurlyBracketStringConstant);

                    // Close the Hierarchize parenthesis.
                    commandText.Append(CloseBracketStringConstant);

                    // close the Visual Totals command.
                    commandText.Append(CloseBracketStringConstant);
                }
            }
        }

        /// <summary>
        /// The method to recursively parse through all of the <see cref="ITuple"/> within a set to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="tuple">The <see cref="ITuple"/> containing the tuple information to be executed.</param>
        private static void RenderTuple(StringBuilder commandText, ITuple tuple)
        {
            bool useCommaDelimiter = false;

            // Build the tuple to be returned from the query.
            commandText.Append(OpenCurlyBracketStringConstant);

            foreach (IMember member in tuple.Members)
            {
                // Check if we need to append a comma delimiter at the beginning of the sets.
                if (useCommaDelimiter)
                {
                    // Add the comma delimiter to the query.
                    commandText.Append(CommaStringConstant);
                }

                // We need to check to see if the dimension has a hierarchy that includes members.
                if (member.Members.Count > 0)
                {
                    // DrilldownMembers allows being able to traverse down the members to find a unique name.
                    commandText.Append(DrilldownMemberStringConstant);

                    // Because we are using the DrilldownMembers we need to be able to have two sets of braces. One to contain
                    // the members we are finding the children of and one to contain all of the unique names we are returning.
                    commandText.Append(OpenBracketStringConstant);
                    // First argument of DrilldownMember is the member itself; the second lists it
                    // plus every descendant that has children, so RECURSIVE expands those paths.
                    commandText.Append(OpenCurlyBracketStringConstant);

                    // Appends the unique name of the dimension to traverse.
                    commandText.Append(member.UniqueName);

                    // Close the first set of braces.
                    commandText.Append(CloseCurlyBracketStringConstant);

                    // Add the delimiter to the command for the unique names to be added to the query.
                    commandText.Append(CommaStringConstant);

                    // Add the second set of braces.
                    commandText.Append(OpenCurlyBracketStringConstant);

                    // Add the unique name.
                    commandText.Append(member.UniqueName);

                    // Find any more member that might be associated with the unique member.
                    RenderNextLevelMembers(commandText, member);

                    // Close the second set of braces.
                    commandText.Append(CloseCurlyBracketStringConstant);

                    // Add the delimiter to add the recursive argument to the query.
                    commandText.Append(CommaStringConstant);
                    // RECURSIVE makes DrilldownMember also expand members returned by the drill
                    // itself, so nested expanded members open in one call.
                    commandText.Append("RECURSIVE");
                    commandText.Append(CloseBracketStringConstant);
                }
                else
                {
                    commandText.Append(member.UniqueName);
                }

                useCommaDelimiter = true;
            }

            // Build the tuple to be returned from the query.
            commandText.Append(CloseCurlyBracketStringConstant);
        }

        /// <summary>
        /// Method to recursively add the next level members to be returned from the query.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="member">The <see cref="IMember"/> containing the tuple information to be executed.</param>
        private static void RenderNextLevelMembers(StringBuilder commandText, IMember member)
        {
            // Only children that have children of their own are listed, because leaf members need
            // no further drilling.
            foreach (IMember childMember in member.Members)
            {
                if (childMember.Members.Count > 0)
                {
                    commandText.Append(CommaStringConstant);
                    commandText.Append(childMember.UniqueName);

                    RenderNextLevelMembers(commandText, childMember);
                }
            }
        }

        /// <summary>
        /// The method to add an <see cref="IMeasure"/> within a set to the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="measure">The <see cref="IMeasure"/> containing the measure information to be executed.</param>
        private static void RenderMeasure(StringBuilder commandText, IMeasure measure)
        {
            StringBuilder sb = new StringBuilder();

            // Add the unique name.
            sb.Append(measure.UniqueName);

            commandText.Append(sb);
        }

        /// <summary>
        /// The method to recursively parse through all of the <see cref="IQuerySet"/> objects within a slicer axis to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="sets">The <see cref="IQuerySet"/> collection to render.</param>
        private static void RenderSliceSets(StringBuilder commandText, ReadOnlyCollection<IQuerySet> sets)
        {
            // Local variable to assist with building a comma-separated list of sets.
            bool useCommaDelimiter = false;
            StringBuilder withClause = new StringBuilder();

            // The slicer gets an extra set of parentheses inside those already added by the
            // caller.
            commandText.Append(OpenBracketStringConstant);

            // Loop through all of the sets that are to be added to the MDX.
            for (int setIndex = 0; setIndex < sets.Count; setIndex++)
            {
                var set = sets[setIndex];
                // Check if we need to append a comma delimiter at the beginning of the sets.
                if (useCommaDelimiter)
                {
                    // Add the comma delimiter to the query.
                    commandText.Append(CommaStringConstant);
                }

                RenderSliceSet(commandText, withClause, set, setIndex);

                // Set the comma delimiter to be used going into the next set.
                useCommaDelimiter = true;
            }

            commandText.Append(CloseBracketStringConstant);
            if (withClause.Length > 0)
            {
                // The WITH clause must begin the statement, so it is inserted at position 0 after
                // all calculated members are collected; WITH is inserted last so it ends up first.
                commandText.Insert(0, withClause.ToString());
                commandText.Insert(0, WithStringConstant);
            }
        }

        /// <summary>
        /// The method to recursively parse through all of the <see cref="IMemberSet"/> objects within a slicer axis to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="withClause">The string containing the WITH clause for tuples of more than one member.</param>
        /// <param name="set">The <see cref="IQuerySet"/> containing the set information to be executed.</param>
        /// <param name="setIndex">The index of the <see cref="IQuerySet"/> within the slicer.</param>
        private static void RenderSliceSet(StringBuilder commandText, StringBuilder withClause, IQuerySet set, int setIndex)
        {
            // Local variable to assist with building a comma-separated list of sets.
            bool useCommaDelimiter = false;

            commandText.Append(OpenBracketStringConstant);

            // Numbers the calculated members within one slicer set from 1; together with setIndex
            // this keeps each generated name unique.
            int memberCount = 1;
            // Every slicer set is assumed to be an IMemberSet; any other set type throws
            // InvalidCastException.
            foreach (ITuple tuple in ((IMemberSet)set).Tuples)
            {
                // Check if we need to append a comma delimiter at the beginning of the sets.
                if (useCommaDelimiter)
                {
                    // Add the comma delimiter to the query.
                    commandText.Append(CommaStringConstant);
                }

                // Check to make sure the tuple was properly built by checking that the member count is greater than zero.
                if (tuple.Members.Count > 0)
                {
                    if (tuple.Members.Count == 1)
                    {
                        RenderMember(commandText, tuple.Members[0]);
                    }
                    else if (tuple.Members.Count > 1)
                    {
                        // Takes the first two dot-separated parts of the first member's unique
                        // name as the dimension and hierarchy prefix; a name with no dot throws
                        // IndexOutOfRangeException.
                        string[] memberNames = tuple.Members[0].UniqueName.Split(new[] { '.' });

                        // With setIndex 2 and memberCount 1 this yields
                        // "<dimension>.<hierarchy>.[Set2_1]".
                        var memberName = string.Format(CultureInfo.InvariantCulture, MemberNameTemplate, memberNames[0], memberNames[1], setIndex, memberCount);
                        ++memberCount;

                        // A multi-member tuple becomes a calculated member that aggregates all its
                        // members, because one slicer position can only hold one member per
                        // hierarchy.
                        withClause.Append(MemberStringConstant);
                        withClause.Append(memberName);
                        withClause.Append(AsStringConstant);
                        withClause.Append(AggregateStringConstant);
                        withClause.Append(OpenBracketStringConstant);
                        withClause.Append(OpenCurlyBracketStringConstant);
                        RenderMembersList(withClause, tuple.Members);
                        withClause.Append(CloseCurlyBracketStringConstant);
                        withClause.Append(CloseBracketStringConstant);

                        commandText.Append(memberName);
                    }

                    // Set the comma delimiter to be used going into the next set.
                    useCommaDelimiter = true;
                }
            }

            commandText.Append(CloseBracketStringConstant);
        }

        /// <summary>
        /// The method to recursively parse through all of the <see cref="IMember"/> within a set to build the MDX to be executed.
        /// </summary>
        /// <param name="commandText">The string containing the MDX.</param>
        /// <param name="member">The <see cref="IMember"/> containing the Member information to be executed.</param>
        private static void RenderMember(StringBuilder commandText, IMember member)
        {
            StringBuilder currentRow = new StringBuilder();
            currentRow.Append(OpenCurlyBracketStringConstant);

            // We need to check to see if the dimension has a hierarchy that includes members.
            if (member.LevelName == null || member.Members.Count == 0)
            {
                // Add the unique name.
                currentRow.Append(member.UniqueName);
            }
            else
            {
                // Add the level name.
                currentRow.Append(DrilldownLevelStringConstant);
                currentRow.Append(OpenBracketStringConstant);
                currentRow.Append(member.LevelName);
                currentRow.Append(CloseBracketStringConstant);
            }

            currentRow.Append(CloseCurlyBracketStringConstant);
            
            // Expanded children are wrapped around the member's own set by RenderMembers.
            RenderMembers(currentRow, member.Members);

            commandText.Append(currentRow);
        }

        /// <summary>
        /// Append the applicable MDX syntax for drilling into each of the members 
        /// clng up the chain drilling back into the parent member.This begins with when
        /// the user clicks the hierarchy ">" symbol from a member cell.
        /// </summary>
        /// <param name="commandText">The MDX being generated.</param>
        /// <param name="members">The collection of sub-members to drill into.</param>
        private static void RenderMembers(StringBuilder commandText, ICollection<IMember> members)
        {
            if (members != null && members.Count > 0)
            {
                // Collects the child members of the next level.
                List<IMember> tempMembers = new List<IMember>();

                // Because we are using the DrilldownMembers we need to be able
                // to have two sets of braces. One to contain the members we are finding
                // the children of and one to contain all of the unique names we are returning.
                commandText.Insert(0, OpenCurlyBracketStringConstant);
                commandText.Insert(0, OpenBracketStringConstant);

                // DrilldownMembers allows being able to traverse down the members to find a unique name.
                commandText.Insert(0, DrilldownMemberStringConstant);

                commandText.Append(CloseCurlyBracketStringConstant);

                // Add the delimiter to the command for the unique names to be added to the query.
                commandText.Append(CommaStringConstant);
                commandText.Append(OpenCurlyBracketStringConstant);

                bool useCommaDelimiter = false;
                foreach (IMember newMember in members)
                {
                    if (useCommaDelimiter)
                    {
                        commandText.Append(CommaStringConstant);
                    }

                    // Add the unique name.
                    commandText.Append(newMember.UniqueName);

                    // Add the member into the temporary list to be parsed while traversing down the last
                    // drill down of the members.
                    tempMembers.AddRange(newMember.Members);
                    useCommaDelimiter = true;
                }

                commandText.Append(CloseCurlyBracketStringConstant);
                commandText.Append(CloseBracketStringConstant);

                // Drill into the next level of members.
                RenderMembers(commandText, tempMembers);
            }
        }

        /// <summary>
        /// Appends the applicable MDX syntax to return back a member name.For each
        /// drill down operation this is where we capture the primary caption to be
        /// displayed to the user not including the level name suffix.
        /// </summary>
        /// <param name="commandText">The MDX being generated</param>
        /// <param name="members">The collection of sub-members to drill into.</param>
        private static void RenderMembersList(StringBuilder commandText, ICollection<IMember> members)
        {
            if (members != null && members.Count > 0)
            {
                // Collects the child members of the next level.
                List<IMember> tempMembers = new List<IMember>();
                bool useCommaDelimiter = false;
                foreach (IMember newMember in members)
                {
                    if (useCommaDelimiter)
                    {
                        commandText.Append(CommaStringConstant);
                    }

                    // Add the unique name.
                    commandText.Append(newMember.UniqueName);

                    // Add the member into the temporary list to be parsed while traversing down the last
                    // drill down of the members.
                    tempMembers.AddRange(newMember.Members);
                    useCommaDelimiter = true;
                }

                // Add the next level of members.
                RenderMembersList(commandText, tempMembers);
            }
        }

        /// <summary>
        /// Parses a dataset of cell information.Returning a trimensional cell object.
        /// </summary>
        /// <param name="columnAxis">Zero or more tuples for the column axis.</param>
        /// <param name="rowAxis">Zero or more tuples for the row axis.</param>
        /// <param name="cellData">Cells, their ordinals, and other metadata for the result grid</param>
        /// <param name="parentInFront">
        /// Indicates whether the parents of the members involved should be sorted first or not (default is true). 
        /// This is configurable and even if configured to false may not be true as requested because of the strict sorting conditions 
        /// imposed in XMLA.
        /// </param>
        /// <returns>Returns a three dimensional cell object with the properties members set.</returns>
        private static Result GenerateResult(Axis columnAxis, Axis rowAxis, CellData cellData, bool parentInFront)
        {
            // Build the column axis information.
            SqlAnalysisServices2008.ResultAxis resultColAxis = GenerateAxis(columnAxis, parentInFront);

            // Build the row axis information.
            SqlAnalysisServices2008.ResultAxis resultRowAxis = GenerateAxis(rowAxis, parentInFront);

            // Create an empty two - dimensional array to hold the result cells.
            var cells = new ICell[resultRowAxis.Tuples.Count, resultColAxis.Tuples.Count];

            // Populate the array with cells from query result.
            FillCellData(cells, cellData);

            // Initialize and return the result object.
            return new Result(resultRowAxis, resultColAxis, cells);
        }

        /// <summary>
        /// Populates a two-dimensional array with cells extracted from the query result.
        /// </summary>
        /// <param name="cells">Target 2d array to populate, in which the rows are the Y axis of the result and the columns the X axis.</param>
        /// <param name="cellData">Cell data extracted from an XMLA response.</param>
        private static void FillCellData(ICell[,] cells, CellData cellData)
        {
            // The column count, which is the stride of CellOrdinal.
            int columns = cells.GetLength(1);

            // Iterate the cells and find their place in the result array.
            foreach (Cell xmlaCell in cellData.Cells)
            {
                IEnumerable<string> vals = from property in xmlaCell.Properties
                where property.Name == "Value"
                select property.Value;
                IEnumerable<string> fmtVals = from property in xmlaCell.Properties
                where property.Name == "FmtValue"
                select property.Value;

                // CellOrdinal runs column-fastest, so the column count (dimension 1) splits it;
                // with 4 columns, ordinal 9 lands at row 2, column 1.
                int x = xmlaCell.CellOrdinal % columns;
                int y = xmlaCell.CellOrdinal / columns;

                string val = vals.FirstOrDefault();

                string fmtVal = fmtVals.FirstOrDefault();

                double number;
                // Only cells whose Value parses as an invariant-culture number are stored;
                // non-numeric or missing values leave that array slot null.
                if (double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    // Set the value of the cell using the value and formatted value.
                    cells[y, x] = new ResultCell(number, fmtVal);
                }
            }
        }

        /// <summary>
        /// Takes a seperate axis and parses the contents for information to display on the grid, either rows or columns.
        /// </summary>
        /// <param name="axis">The <see cref="Axis"/> that contains a list of tuples and its member's information.</param>
        /// <param name="parentInFront">
        /// Indicates whether the parents of the members involved should be sorted first or not (default is true). 
        /// This is configurable and even if configured to false may not be true as requested because of the strict sorting conditions 
        /// imposed in XMLA.
        /// </param>
        /// <returns>Returns a <see cref="Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.ResultAxis"/> that contains a list of walkable <see cref="ITuple"/> and its corresponding members.</returns>
        private static SqlAnalysisServices2008.ResultAxis GenerateAxis(Axis axis, bool parentInFront)
        {
            List<ITuple> tuples = new List<ITuple>();
            int[] levels = null;

            if (axis == null)
            {
                // if we don't have an axis, create a single empty placeholder member
                List<IMember> members = new List<IMember>();
                // A missing axis still yields one empty tuple, so the cell array gets at least one
                // row or column and FillCellData can address it.
                SqlAnalysisServices2008.Member member = new SqlAnalysisServices2008.Member(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, null, 0, false, false, false);
                members.Add(member);
                Tuple tuple = new Tuple(new OlapElementCollection<IMember>(members));
                tuples.Add(tuple);
                // The single placeholder tuple occupies one header level.
                levels = new int[] { 1 };
            }
            else
            {
                // Get the set that has actual tuple information.
                var tupleSets = from setType in axis.SetTypes where setType is Tuples select (Tuples)setType;

                // Temporary list of depth information to add to each tuple.
                var depth = new List<int>();

                Tuple parentTuple = null;

                // Cycle through all of the tuples returned.
                foreach (Provider.Tuple xmlTuple in tupleSets.First().Children)
                {
                    var members = new List<IMember>();
                    int memberIndex = 0;

                    // Cycle through all of the members returned.
                    foreach (Member xmlMember in xmlTuple.Members)
                    {
                        var name = string.Empty;
                        var uniqueName = string.Empty;
                        var caption = string.Empty;
                        var parentUniqueName = string.Empty;
                        var levelName = string.Empty;
                        int levelDepth = 0;
                        int childrenCardinality = 0;
                        bool isTotal = false;
                        bool hasChildTotals = false;

                        foreach (Provider.XmlaProperty property in xmlMember.Properties)
                        {
                            switch (property.Name)
                            {
                                case "UName":
                                    uniqueName = property.Value;
                                    break;
                                case "Caption":
                                    caption = property.Value;
                                    break;
                                case "PARENT_UNIQUE_NAME":
                                    parentUniqueName = property.Value;
                                    break;
                                case "LName":
                                    levelName = property.Value;
                                    break;
                                case "LNum":
                                    // LNum and CHILDREN_CARDINALITY are parsed strictly; a
                                    // non-integer value throws FormatException, which the
                                    // DeserializeException handler does not catch.
                                    levelDepth = int.Parse(property.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "CHILDREN_CARDINALITY":
                                    childrenCardinality = int.Parse(property.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "DisplayInfo":
                                    // DisplayInfo is read as an unsigned 32-bit bitmask so the
                                    // high flag bits test cleanly.
                                    var fmtPropertyValue = uint.Parse(property.Value, CultureInfo.InvariantCulture);
                                    // We are only interested in these two properties of the DisplayInformation bitmask:
                                    // 0x00010000: Indicates this cell is a subtotal.
                                    //             Determines whether the member should be highlighted at a greater depth of totals.
                                    // 0x00020000: Indicates this member has one or more children with the subtotal indicator (0x00010000) set
                                    // As long as 0x00010000 is on, this member IS a subtotal
                                    // If 0x00010000 is off, it may still be interesting to know 
                                    // we are the shadow of a child that is a total.
                                    if ((fmtPropertyValue & 0x00010000) == 0x00010000)
                                    {
                                        isTotal = true;
                                    }
                                    if ((fmtPropertyValue & 0x00020000) == 0x00020000)
                                    {
                                        hasChildTotals = true;
                                    }
                                    break;
                            }
                        }

                        // Includeing  the member to be highlighted as a total.
                        var isTotalParent = false;

                        // Cleaning up the visuals of the grid.
                        if (parentInFront)
                        {
                            // everything relies on the parent column being adjacent to the child column
                            // Mark all of our preceding parents as totals regardless
                            if (isTotal)
                            {
                                isTotalParent = true;
                                // Walks back over earlier tuples while the member at the same
                                // position keeps this unique name, marking each as a total; the
                                // first different name stops the walk, so only the contiguous run
                                // directly above is marked.
                                for (int i = tuples.Count - 1; i > -1; i--)
                                {
                                    // Every tuple on an axis holds the same number of members, so
                                    // memberIndex is valid for earlier tuples too.
                                    IMember parent = tuples[i].Members[memberIndex];

                                    // Filter against members still in the same column.
                                    if (parent.UniqueName == uniqueName)
                                    {
                                        XmlaDataProvider.SetMemberTotal(parent as SqlAnalysisServices2008.Member, true);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else if (parentTuple != null)
                        {
                            // if parentInFront == false, parent scrolls to the bottom, which is mostly in the right place
                            // however it screws things up by not preserving the changes in tier levels that aren't parents
                            // thanks to the sorting, we can be smart about it and restore the missing nodes so what we receive
                            // and what we expect to recieve from the provider will line up

                            // if the depth of this level is greater than the last level, we know some intervening
                            // levels are missing because of a parentInFront=false, not because the row is resultless
                            if (parentTuple.Members[memberIndex].LevelDepth > levelDepth)
                            {
                                isTotalParent = true;
                            }
                            // otherwise, check to see if our total flag was unset when the next row was added
                            // for one member of the tuple or the other, because the level depth check ignores the last level
                            // of members, where we have also changed values.
                            else if (hasChildTotals && uniqueName == parentTuple.Members[memberIndex].UniqueName && parentTuple.Members[memberIndex].IsTotal)
                            {
                                isTotalParent = true;
                            }
                        }

                        SqlAnalysisServices2008.Member resultMember = new SqlAnalysisServices2008.Member(name, uniqueName, caption, parentUniqueName, levelName, levelDepth, null, childrenCardinality, isTotal, hasChildTotals, isTotalParent);

                        // combine tuple members into a list then Tuple object
                        members.Add(resultMember);

                        // of all tuples, capture the renderable height of the member headers
                        if (depth.Count == memberIndex)
                        {
                            depth.Add(0);
                        }
                        // Stores the deepest level seen at this position plus one, so LNum 0
                        // counts as a height of one header row.
                        if (resultMember.LevelDepth >= depth[memberIndex])
                        {
                            depth[memberIndex] = resultMember.LevelDepth + 1;
                        }

                        memberIndex++;
                    }

                    // Store off the current tuple to use as the parent tuple in the next loop.
                    var newTuple = new SqlAnalysisServices2008.Tuple(new OlapElementCollection<IMember>(members));
                    // Kept as the previous tuple for the parentInFront false checks on the next
                    // row.
                    parentTuple = newTuple;
                    tuples.Add(newTuple);
                }

                // adjust levels to be cumulative, length to be one more than last level value, which should be 
                // the max number
                int runningSum = 0;
                // Turns per-position heights into running sums; heights {2, 3} become {2, 5}, so
                // the last entry is the total header height.
                for (int i = 0; i < depth.Count; i++)
                {
                    runningSum += depth[i];
                    depth[i] = runningSum;
                }

                levels = depth.ToArray();
            }
            return new SqlAnalysisServices2008.ResultAxis(new ReadOnlyCollection<ITuple>(tuples), levels);
        }

        /// <summary>
        /// Proccesses the completed asynchronous xmla service method execution.
        /// </summary>
        /// <param name="e">The <see cref="RequestCompletedEventArgs{T}"/> containing the <see cref="ExecuteResponseResult"/> or <see cref="Exception"/> passed from the completed asynchronous request.</param>
        protected virtual void OnXmlaServiceExecuteCompleted(RequestCompletedEventArgs<ExecuteResponseResult> e)
        {
            var query = e.UserState as IQuery;
            // A reply whose state is not the originating query raises no event at all.
            if (query == null)
            {
                return;
            }

            Result resultOfGetExecute = Result.Empty;
            Exception error = e.Error;
            if (e.Error == null)
            {
                // A cancel before the reply arrives discards the data, but the completion event
                // below is still raised with Cancelled set.
                if (!e.Cancelled && !CancelPending)
                {
                    if (e.Result != null)
                    {
                        XElement xmlResult = e.Result.Return;

                        try
                        {
                            Axes axesCollection = Deserializer.GetAxes(xmlResult);
                            CellData axesCellData = Deserializer.GetCellData(xmlResult);

                            Axis columnAxis = null;
                            if (query.ColumnAxis != null)
                            {
                                // With a column axis present the server returns it first, so it is
                                // always element 0.
                                columnAxis = axesCollection.AxesCollection.ElementAt(0);
                            }

                            Axis rowAxis = null;
                            if (query.RowAxis != null)
                            {
                                // Rows are axis 1 when columns exist; a rows-only query renders
                                // its set ON COLUMNS, so it comes back as axis 0.
                                rowAxis = axesCollection.AxesCollection.ElementAt(columnAxis == null ? 0 : 1);
                            }

                            // Parse through the returned cell information to put the object back together.
                            resultOfGetExecute = GenerateResult(columnAxis, rowAxis, axesCellData, this.ParentInFront);
                        }
                        catch (DeserializeException ex)
                        {
                            // A deserialize failure becomes the request's error; the event below
                            // reports it, once, with the empty result.
                            error = ex;
                        }
                    }
                }
            }

            // raise result events
            var handler = executeCommandCompleted;
            if (handler != null)
            {
                // Cancelled reports either a transport cancellation or a local cancel request.
                handler(this, new ExecuteCommandCompletedEventArgs(resultOfGetExecute, error, e.Cancelled || CancelPending, e.UserState));
            }
        }

        /// <summary>
        /// Proccesses the completed asynchronous xmla service method execution.
        /// </summary>
        private void XmlaServiceExecuteCompleted(object sender, RequestCompletedEventArgs<ExecuteResponseResult> e)
        {
            // Forwards to the virtual handler so subclasses can change how completion is
            // processed.
            this.OnXmlaServiceExecuteCompleted(e);
        }
        #endregion

        #endregion
    }
}
