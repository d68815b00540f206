// Stand-in for MvvmCross: a presenter that finds the presentation attribute of a view (from the
// view's IMvxOverridePresentationAttribute, its class attribute, or a default) and routes Show and
// Close to the actions registered for that attribute type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Presenters
{
    public abstract class MvxAttributeViewPresenter : IMvxViewPresenter
    {
        private IDictionary<Type, MvxPresentationAttributeAction> _attributeTypesActionsDictionary;
        private IMvxViewsContainer _viewsContainer;

        /// <summary>
        /// Filled by <see cref="RegisterAttributeTypes"/> on first use.
        /// </summary>
        public virtual IDictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary
        {
            get
            {
                if (_attributeTypesActionsDictionary == null)
                {
                    _attributeTypesActionsDictionary = new Dictionary<Type, MvxPresentationAttributeAction>();
                    RegisterAttributeTypes();
                }
                return _attributeTypesActionsDictionary;
            }
        }

        public virtual IMvxViewsContainer ViewsContainer
        {
            get => _viewsContainer ??= Mvx.IoCProvider.Resolve<IMvxViewsContainer>();
            set => _viewsContainer = value;
        }

        public abstract void RegisterAttributeTypes();

        public abstract MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType);

        public virtual MvxBasePresentationAttribute GetOverridePresentationAttribute(MvxViewModelRequest request, Type viewType)
        {
            if (viewType == null || !typeof(IMvxOverridePresentationAttribute).IsAssignableFrom(viewType))
                return null;

            // The view is asked for its attribute through a throw-away instance, as the view alone knows it.
            var viewInstance = Activator.CreateInstance(viewType) as IMvxOverridePresentationAttribute;
            using (viewInstance as IDisposable)
            {
                var presentationAttribute = viewInstance?.PresentationAttribute(request);
                if (presentationAttribute == null)
                    return null;
                presentationAttribute.ViewType ??= viewType;
                presentationAttribute.ViewModelType ??= request.ViewModelType;
                return presentationAttribute;
            }
        }

        public virtual MvxBasePresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            var viewType = ViewsContainer.GetViewType(request.ViewModelType);

            var overrideAttribute = GetOverridePresentationAttribute(request, viewType);
            if (overrideAttribute != null)
                return overrideAttribute;

            var attribute = viewType?.GetCustomAttributes<MvxBasePresentationAttribute>(true).FirstOrDefault();
            if (attribute != null)
            {
                attribute.ViewType ??= viewType;
                attribute.ViewModelType ??= request.ViewModelType;
                return attribute;
            }

            var created = CreatePresentationAttribute(request.ViewModelType, viewType);
            if (created != null)
            {
                created.ViewType ??= viewType;
                created.ViewModelType ??= request.ViewModelType;
            }
            return created;
        }

        protected virtual MvxPresentationAttributeAction GetPresentationAttributeAction(MvxViewModelRequest request, out MvxBasePresentationAttribute attribute)
        {
            attribute = GetPresentationAttribute(request);
            if (attribute == null)
                throw new MvxException("No presentation attribute for {0}", request.ViewModelType);
            attribute.ViewModelType ??= request.ViewModelType;

            var attributeType = attribute.GetType();
            if (AttributeTypesToActionsDictionary.TryGetValue(attributeType, out var attributeAction))
            {
                if (attributeAction.ShowAction == null)
                    throw new NullReferenceException($"attributeAction.ShowAction is null for attribute: {attributeType.Name}");
                if (attributeAction.CloseAction == null)
                    throw new NullReferenceException($"attributeAction.CloseAction is null for attribute: {attributeType.Name}");
                return attributeAction;
            }

            throw new KeyNotFoundException($"The type {attributeType.Name} is not configured in the presenter dictionary");
        }

        public virtual Task<bool> Show(MvxViewModelRequest request)
        {
            var attributeAction = GetPresentationAttributeAction(request, out var attribute);
            return attributeAction.ShowAction(attribute.ViewType, attribute, request);
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            var attributeAction = GetPresentationAttributeAction(new MvxViewModelInstanceRequest(viewModel), out var attribute);
            return attributeAction.CloseAction(viewModel, attribute);
        }

        /// <summary>
        /// Only close hints are handled here, and any other hint gives false, whereas MvvmCross
        /// presenters first offer each hint to the handlers added through
        /// AddPresentationHintHandler, which this stub lacks.
        /// </summary>
        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint closeHint)
                return Close(closeHint.ViewModelToClose);
            return Task.FromResult(false);
        }
    }
}
