using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a hierarchy placed in the rows, columns or filters area. Its member tree is loaded
    /// on demand through the data provider: the top level by <see cref="LoadFilterMembersAsync"/>,
    /// the children of a member when the member is expanded.
    /// </summary>
    public class FilterViewModelBase : IFilterViewModel, INotifyPropertyChanged
    {
        #region Fields

        private ObservableCollection<IFilterMember> _filterMembers;
        private bool _parentInFront;
        private bool _isLoadingFilterMembers;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterViewModelBase"/> class.
        /// </summary>
        /// <param name="dataProvider">The provider that loads the members.</param>
        /// <param name="cube">The cube of the hierarchy.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="parentInFront">Whether parent members come before their children.</param>
        public FilterViewModelBase(IDataProvider dataProvider, ICube cube, IHierarchy hierarchy, bool parentInFront)
        {
            DataProvider = dataProvider;
            Cube = cube;
            Hierarchy = hierarchy;
            _parentInFront = parentInFront;

            // Subscribed here, before anyone else can subscribe through DataProvider, so the member
            // tree is complete when other handlers of the same completion run.
            DataProvider.LoadMembersCompleted += DataProviderLoadMembersCompleted;
        }

        #endregion Ctors

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when members have been loaded: the top-level members (user state null) or the
        /// children of a filter member (user state that filter member).
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadFilterMembersCompleted;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the provider that loads the members.
        /// </summary>
        public IDataProvider DataProvider { get; private set; }

        /// <summary>
        /// Gets the cube of the hierarchy.
        /// </summary>
        public ICube Cube { get; private set; }

        /// <summary>
        /// Gets the hierarchy.
        /// </summary>
        public IHierarchy Hierarchy { get; private set; }

        /// <summary>
        /// Gets the members of the top level; null until they are loaded.
        /// </summary>
        public IEnumerable<IFilterMember> FilterMembers
        {
            get
            {
                return _filterMembers;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether parent members come before their children.
        /// </summary>
        public bool ParentInFront
        {
            get
            {
                return _parentInFront;
            }
            set
            {
                if (_parentInFront != value)
                {
                    _parentInFront = value;
                    OnPropertyChanged("ParentInFront");
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads the members of the top level; a load already running is not started again.
        /// </summary>
        public void LoadFilterMembersAsync()
        {
            if (_isLoadingFilterMembers)
            {
                return;
            }

            _isLoadingFilterMembers = true;
            DataProvider.LoadMembersAsync(Cube, Hierarchy.Levels[0]);
        }

        /// <summary>
        /// Raises the <see cref="LoadFilterMembersCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadFilterMembersCompleted(AsyncCompletedEventArgs e)
        {
            var handler = LoadFilterMembersCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Methods

        #region Implementation Details

        private void DataProviderLoadMembersCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The provider may serve other view models too, so only the loads this one asked for
            // are taken: its top level, or the children of one of its own members.
            var level = e.UserState as ILevel;
            if (level != null)
            {
                if (!_isLoadingFilterMembers || level != Hierarchy.Levels[0])
                {
                    return;
                }

                _isLoadingFilterMembers = false;
                if (e.Error == null && !e.Cancelled)
                {
                    // Top-level members start selected: a new filter shows the whole hierarchy.
                    _filterMembers = new ObservableCollection<IFilterMember>(
                        level.Members.Select(m => new FilterMember(this, null, m, true)));
                    OnPropertyChanged("FilterMembers");
                }

                OnLoadFilterMembersCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, null));
                return;
            }

            var filterMember = e.UserState as FilterMember;
            if (filterMember != null && filterMember.FilterViewModel == this)
            {
                filterMember.OnFilterMembersLoaded(e);
                OnLoadFilterMembersCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, filterMember));
            }
        }

        #endregion Implementation Details
    }
}
