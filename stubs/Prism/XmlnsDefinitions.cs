// Stand-in for Prism (Prism.Wpf): maps Prism's XAML namespace to the stand-in's namespaces.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]
