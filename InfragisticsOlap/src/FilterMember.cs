using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a member in the member tree of a <see cref="FilterViewModelBase"/>. The selection is
    /// three-state: selecting or unselecting a member does the same to its loaded descendants, and a
    /// parent whose children differ becomes indeterminate (null).
    /// </summary>
    public class FilterMember : IFilterMember, INotifyPropertyChanged
    {
        #region Fields

        private readonly FilterViewModelBase _filterViewModel;
        private readonly FilterMember _parent;
        private ObservableCollection<IFilterMember> _filterMembers;
        private bool? _isSelected;
        private bool _isExpanded;
        private bool _isLoadingFilterMembers;

        #endregion Fields

        #region Ctors

        internal FilterMember(FilterViewModelBase filterViewModel, FilterMember parent, IMember member, bool? isSelected)
        {
            _filterViewModel = filterViewModel;
            _parent = parent;
            Member = member;
            _isSelected = isSelected;
        }

        #endregion Ctors

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the member.
        /// </summary>
        public IMember Member { get; private set; }

        /// <summary>
        /// Gets the filter view model the member belongs to.
        /// </summary>
        public IFilterViewModel FilterViewModel
        {
            get
            {
                return _filterViewModel;
            }
        }

        /// <summary>
        /// Gets the child members; null until they are loaded.
        /// </summary>
        public IEnumerable<IFilterMember> FilterMembers
        {
            get
            {
                return _filterMembers;
            }
        }

        /// <summary>
        /// Gets or sets whether the member is selected. True or false is given to every loaded
        /// descendant; null means some children are selected and some are not.
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                SetIsSelected(value);
                if (value.HasValue)
                {
                    SetChildrenIsSelected(value.Value);
                }

                if (_parent != null)
                {
                    _parent.UpdateIsSelectedFromChildren();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the member shows its children. Expanding a member whose children are
        /// not loaded yet loads them; the filter view model reports the end of that load.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }

                _isExpanded = value;
                OnPropertyChanged("IsExpanded");

                if (_isExpanded && _filterMembers == null && !_isLoadingFilterMembers)
                {
                    _isLoadingFilterMembers = true;
                    _filterViewModel.DataProvider.LoadMembersAsync(_filterViewModel.Cube, this);
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the child members once the provider has loaded them under <see cref="Member"/>.
        /// </summary>
        /// <param name="e">The completion data of the load.</param>
        internal void OnFilterMembersLoaded(AsyncCompletedEventArgs e)
        {
            _isLoadingFilterMembers = false;
            if (e.Error == null && !e.Cancelled)
            {
                // Children take the member's own selection.
                bool isSelected = _isSelected ?? true;
                _filterMembers = new ObservableCollection<IFilterMember>(
                    Member.Members.Select(m => new FilterMember(_filterViewModel, this, m, isSelected)));
                OnPropertyChanged("FilterMembers");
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

        private void SetIsSelected(bool? value)
        {
            _isSelected = value;
            OnPropertyChanged("IsSelected");
        }

        private void SetChildrenIsSelected(bool value)
        {
            if (_filterMembers == null)
            {
                return;
            }

            foreach (FilterMember child in _filterMembers)
            {
                if (child._isSelected != value)
                {
                    child.SetIsSelected(value);
                }

                child.SetChildrenIsSelected(value);
            }
        }

        private void UpdateIsSelectedFromChildren()
        {
            if (_filterMembers == null || _filterMembers.Count == 0)
            {
                return;
            }

            bool? value = _filterMembers[0].IsSelected;
            if (_filterMembers.Any(child => child.IsSelected != value))
            {
                value = null;
            }

            if (_isSelected != value)
            {
                SetIsSelected(value);
                if (_parent != null)
                {
                    _parent.UpdateIsSelectedFromChildren();
                }
            }
        }

        #endregion Implementation Details
    }
}
