/*
 * Finds a DataTemplate resource keyed T{type name}_{value}, for example TState_Open; returns null
 * if none exists.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Controls.Selectors
{
  public class EnumToDataTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var itemName = item?.GetType().Name;
      if (container is not FrameworkElement element) return null;

      return element.TryFindResource($"T{itemName}_{item}") as DataTemplate;
    }
  }
}
