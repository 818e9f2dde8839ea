// Stand-in for the OxyPlot.Wpf package (not served): maps the XAML namespace the trend views use.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]
