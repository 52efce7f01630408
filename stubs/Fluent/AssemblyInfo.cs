// Stands in for Fluent.Ribbon: the XML namespace and theme lookup of the Fluent assembly.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent.Converters")]
[assembly: XmlnsPrefix("urn:fluent-ribbon", "Fluent")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
