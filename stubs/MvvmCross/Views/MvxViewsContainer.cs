// Stand-in for MvvmCross: which view shows which view model.
using System;
using System.Collections.Generic;
using MvvmCross.Exceptions;

namespace MvvmCross.Views
{
    public interface IMvxViewsContainer
    {
        void Add(Type viewModelType, Type viewType);

        Type GetViewType(Type viewModelType);
    }

    public class MvxViewsContainer : IMvxViewsContainer
    {
        private readonly Dictionary<Type, Type> _bindingMap = new Dictionary<Type, Type>();

        public void Add(Type viewModelType, Type viewType)
        {
            lock (_bindingMap)
            {
                _bindingMap[viewModelType] = viewType;
            }
        }

        /// <summary>
        /// Only the map is checked; MvvmCross also tries its lookups, then throws
        /// KeyNotFoundException, not MvxException.
        /// </summary>
        public Type GetViewType(Type viewModelType)
        {
            lock (_bindingMap)
            {
                if (viewModelType != null && _bindingMap.TryGetValue(viewModelType, out var viewType))
                    return viewType;
            }
            throw new MvxException("View not found for {0}", viewModelType);
        }
    }
}
