// Stand-in for Prism's XAML namespace mapping (Prism is not served here): xmlns "http://prismlibrary.com/".
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Services.Dialogs")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Commands")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]
