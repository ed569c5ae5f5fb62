using System;
using System.Collections.Generic;
using System.Windows.Controls;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UseCases.HealthCheckUseCase;

namespace WorkSpacesClient.Windows.Infrastructure
{
    /// <summary>
    /// Finds and builds the view of a view model: XView or X for XViewModel in the same namespace,
    /// else the view of its base class (a page without a view of its own shows its base's).
    /// Views that break the naming rule are listed here.
    /// </summary>
    public class ViewToViewModelMapper
    {
        private static readonly Dictionary<Type, Type> NamedOtherwise = new Dictionary<Type, Type>
        {
            [typeof(HealthCheckViewModel)] = typeof(HealthCheckPopupItem)
        };

        public UserControl CreateView(object viewModel)
        {
            var view = (UserControl)Activator.CreateInstance(FindViewType(viewModel.GetType()));
            view.DataContext = viewModel;
            return view;
        }

        /// <summary>
        /// Puts the view into the dialog; a disposable view is disposed when the dialog closes.
        /// </summary>
        public void MapViewModelToView(DialogWindow dialog, object viewModel)
        {
            var view = CreateView(viewModel);
            ((ContentControl)dialog.FindName("MainFrame")).Content = view;
            if (view is IDisposable disposable)
            {
                dialog.Closed += (sender, args) => disposable.Dispose();
            }
        }

        private static Type FindViewType(Type viewModelType)
        {
            for (var type = viewModelType; type != null; type = type.BaseType)
            {
                if (NamedOtherwise.TryGetValue(type, out var named))
                {
                    return named;
                }

                var name = type.Name.Split('`')[0];
                if (name.EndsWith("ViewModel", StringComparison.Ordinal))
                {
                    var stem = $"{type.Namespace}.{name.Substring(0, name.Length - "ViewModel".Length)}";
                    var view = type.Assembly.GetType(stem + "View") ?? type.Assembly.GetType(stem);
                    if (view != null && typeof(UserControl).IsAssignableFrom(view))
                    {
                        return view;
                    }
                }
            }

            throw new InvalidOperationException($"No view for {viewModelType.FullName}");
        }
    }
}
