/*
 * Presentation attributes that extend the MvvmCross WPF window and content attributes with add-in
 * options: an owner type and startup location for windows, and a settings store, key and dock
 * restriction for task panes.
 */
using System;
using System.Configuration;
using AddinExpress.MSO;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using Newtonsoft.Json;

namespace garriTra.Theme.Extensions.Mvx.Presenters.Attributes
{
    public class MetroMvxWindowPresentationAttribute : MvxWindowPresentationAttribute
    {
        public MetroMvxWindowPresentationAttribute() : base()
        {
            // Startup location defaults to centred on screen, and a value set on the attribute
            // overrides it after construction.
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        public Type Owner { get; set; }
        public System.Windows.WindowStartupLocation WindowStartupLocation { get; set; }
    }



    public class MetroMvxContentPresentationAttribute : MvxContentPresentationAttribute
    {
        public MetroMvxContentPresentationAttribute() : base()
        {
        }
    }




    public class MetroMvxTaskPanePresentationAttribute : MvxContentPresentationAttribute
    {
        public MetroMvxTaskPanePresentationAttribute() : base()
        {
        }

        public System.Configuration.ApplicationSettingsBase SettingsBase { get; set; }

        public string SettingKey { get; set; }


        public ADXCTPDockPositionRestrict DockPositionRestrict { get; set; }
    }
}
