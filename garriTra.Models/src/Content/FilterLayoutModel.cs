/*
 * Holds the visibility flags of the search, sort, permission and tags filter blocks, and derives
 * star-sized grid column widths for the first three, for a WPF view to bind to. Both constructors
 * set the flags and then call SetLayoutWidth, which picks each column's width from five shared
 * star constants and raises change notifications for the widths. Widths are derived only there, so
 * changing a visibility property after construction leaves the widths as they were. The tags flag
 * never affects any width.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace garriTra.Models.Content
{
    /// <summary>
	/// 筛选条件块的布局
	/// </summary>
    public class FilterLayoutModel : ViewModelBase
    {
        #region Properity
        /// <summary>
        /// 搜索框显示状态
        /// </summary>
        public bool IsSearchVisible
        {
            get
            {
                return (_isSearchVisible);
            }

            set
            {
                // Set from ViewModelBase stores the value and raises PropertyChanged only when it
                // differs from the current one; every property setter here works the same way.
                Set(() => IsSearchVisible, ref _isSearchVisible, value);
            }
        }

        /// <summary>
        /// 排序框显示状态
        /// </summary>
        public bool IsSortVisible
        {
            get
            {
                return (_isSortVisible);
            }

            set
            {
                Set(() => IsSortVisible, ref _isSortVisible, value);
            }
        }

        /// <summary>
        /// 权限选择框显示状态
        /// </summary>
        public bool IsPermissionVisible
        {
            get
            {
                return (_isPermissionVisible);
            }

            set
            {
                Set(() => IsPermissionVisible, ref _isPermissionVisible, value);
            }
        }

        /// <summary>
        /// 标签选择框显示状态
        /// </summary>
        public bool IsTagsVisible
        {
            get
            {
                return (_isTagsVisible);
            }

            set
            {
                Set(() => IsTagsVisible, ref _isTagsVisible, value);
            }
        }

        /// <summary>
        /// 搜索框列宽
        /// </summary>
        public GridLength SearchColumnWidth
        {
            get
            {
                return _searchColumnWidth;
            }

            set
            {
                Set(() => SearchColumnWidth, ref _searchColumnWidth, value);
            }
        }

        /// <summary>
        /// 排序框列宽
        /// </summary>
        public GridLength SortColumnWidth
        {
            get
            {
                return _sortColumnWidth;
            }

            set
            {
                Set(() => SortColumnWidth, ref _sortColumnWidth, value);
            }
        }

        /// <summary>
        /// 权限选择框列宽
        /// </summary>
        public GridLength PermissionColumnWidth
        {
            get
            {
                return _permissionColumnWidth;
            }

            set
            {
                Set(() => PermissionColumnWidth, ref _permissionColumnWidth, value);
            }
        }
        #endregion

        #region  Constructor & Method  

        /// <summary>
		/// 构造函数(默认全部显示)
		/// </summary>
        public FilterLayoutModel()
        {
            // Default layout: all four blocks are visible, which gives search 2*, sort 1* and
            // permission 1*.
            _isSearchVisible = _isSortVisible = _isPermissionVisible = _isTagsVisible = true;
            SetLayoutWidth();
        }

        /// <summary>
        /// 构造函数(指定各显示块显示状态）
        /// </summary>
        /// <param name="isSearchVisible"></param>
        /// <param name="isSortVisible"></param>
        /// <param name="isPermissionVisible"></param>
		/// <param name="isTagsVisible"></param>
        public FilterLayoutModel(bool isSearchVisible, bool isSortVisible, bool isPermissionVisible, bool isTagsVisible)
        {
            _isSearchVisible = _isSortVisible = _isPermissionVisible = _isTagsVisible = true;
            _isSearchVisible = isSearchVisible;
            _isSortVisible = isSortVisible;
            _isPermissionVisible = isPermissionVisible;
            _isTagsVisible = isTagsVisible;
            // This must run after the flags are assigned, since it reads them through the
            // visibility properties.
            SetLayoutWidth();
        }


        /// <summary>
        /// Chooses widths by branching on search, then sort, then permission visibility. Hidden
        /// columns get 0*, and the visible ones always add up to 4* in total. For example, with
        /// search and permission visible and sort hidden, search gets 3*, sort 0* and permission
        /// 1*, so search takes three quarters of the star space.
        /// </summary>
        private void SetLayoutWidth()
        {
            if (IsSearchVisible)
            {
                if (IsSortVisible)
                {
                    _sortColumnWidth = _commonLayout;
                    if (IsPermissionVisible)
                    {
                        // All three are visible: 2* + 1* + 1*, so search gets half the width.
                        _searchColumnWidth = _searchLayout;
                        _permissionColumnWidth = _commonLayout;
                    }
                    else
                    {
                        _searchColumnWidth = _halfLayout;
                        _permissionColumnWidth = _zeroLayout;
                    }
                }
                else
                {
                    _sortColumnWidth = _zeroLayout;
                    if (IsPermissionVisible)
                    {
                        _searchColumnWidth = _halfLayout;
                        _permissionColumnWidth = _commonLayout;
                    }
                    else
                    {
                        // Search alone takes the whole 4*.
                        _searchColumnWidth = _fourStarLayout;
                        _permissionColumnWidth = _zeroLayout;
                    }
                }
            }
            else
            {
                _searchColumnWidth = _zeroLayout;
                if (IsSortVisible)
                {
                    if (IsPermissionVisible)
                    {
                        // Sort and permission split the space evenly at 2* each.
                        _sortColumnWidth = _searchLayout;
                        _permissionColumnWidth = _searchLayout;
                    }
                    else
                    {
                        _sortColumnWidth = _fourStarLayout;
                        _permissionColumnWidth = _zeroLayout;
                    }
                }
                else
                {
                    _sortColumnWidth = _zeroLayout;

                    if (IsPermissionVisible)
                    {
                        _permissionColumnWidth = _fourStarLayout;
                    }
                    else
                    {
                        // All three are hidden, so every column is 0* and the star columns take no
                        // space.
                        _permissionColumnWidth = _zeroLayout;
                    }
                }
            }
            // The fields above were written directly, bypassing Set, so bindings learn of the new
            // widths only through these explicit notifications.
            RaisePropertyChanged(() => SearchColumnWidth);
            RaisePropertyChanged(() => SortColumnWidth);
            RaisePropertyChanged(() => PermissionColumnWidth);
        }

        #endregion

        #region Fields    
        /// <summary>
        /// Shared immutable widths. Star units are relative, so only the ratios between visible
        /// columns matter.
        /// </summary>
        private static readonly GridLength _commonLayout = new GridLength(1, GridUnitType.Star);//1*
        private static readonly GridLength _searchLayout = new GridLength(2, GridUnitType.Star);//2*
        private static readonly GridLength _halfLayout = new GridLength(3, GridUnitType.Star);//3*
        private static readonly GridLength _fourStarLayout = new GridLength(4, GridUnitType.Star);//4*
        private static readonly GridLength _zeroLayout = new GridLength(0, GridUnitType.Star);//0*
        private bool _isSearchVisible;
        private bool _isSortVisible;
        private bool _isPermissionVisible;
        private bool _isTagsVisible;
        private GridLength _searchColumnWidth;
        private GridLength _sortColumnWidth;
        private GridLength _permissionColumnWidth;

        #endregion
    }
}
