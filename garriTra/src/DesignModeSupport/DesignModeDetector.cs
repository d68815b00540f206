/*
 * Reports whether the code is running inside a WPF designer, reading the design-mode property's
 * default metadata once and caching it.
 */
using System.Windows;

namespace DesignModeSupport
{
    internal static class DesignModeDetector
    {
        private static bool? isInDesignMode;
        public static bool GetIsInDesignMode()
        {
            var result = isInDesignMode ?? (bool) System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
            isInDesignMode = new bool?(result);
            return result;
        }
    }
}
