/*
 * Checks each top-level XAML file under src by reading every attribute whose whole value is a
 * {Binding ...} expression. It works out the binding path and the type it binds against, then
 * resolves the path one property at a time through reflection. That type is the nearest
 * DataTemplate's DataType, or MainViewModel outside templates and for RelativeSource bindings
 * through DataContext. Unresolved paths, and Command attributes whose target is not an ICommand,
 * are gathered so one failure lists them all.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Xml.Linq;
using GalriRix.ViewModels;

namespace EclipseOverlay.Tests;

public sealed partial class WindowBindingTests
{
    private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

    public static TheoryData<string> Windows() => new(Directory.GetFiles(TestPaths.Source, "*.xaml").Select(Path.GetFileName)!);

    [Theory]
    [MemberData(nameof(Windows))]
    public void EveryBindingNamesAMemberOfItsDataContext(string file)
    {
        var document = XDocument.Load(Path.Combine(TestPaths.Source, file));
        var missing = new List<string>();
        foreach (var attribute in document.Descendants().SelectMany(element => element.Attributes()))
        {
            var binding = BindingPattern().Match(attribute.Value);
            if (!binding.Success || binding.Value.Contains("ElementName=", StringComparison.Ordinal))
            {
                continue;
            }

            var first = binding.Groups[1].Value.Split(',')[0].Trim();
            // Example: "Name, Mode=TwoWay" gives Name; "Mode=OneWay" gives an empty path, which
            // Resolve answers with the context type itself.
            var path = PathPattern().Match(binding.Groups[1].Value) is { Success: true } named ? named.Groups[1].Value.Trim() : first.Contains('=') ? string.Empty : first;
            var context = ContextOf(attribute.Parent!, document);
            if (binding.Value.Contains("RelativeSource", StringComparison.Ordinal))
            {
                // Only paths through DataContext are checked, and they are resolved from
                // MainViewModel.
                if (!path.StartsWith("DataContext.", StringComparison.Ordinal))
                {
                    continue;
                }

                path = path["DataContext.".Length..];
                context = typeof(MainViewModel);
            }

            var type = Resolve(context, path);
            if (type is null || (attribute.Name.LocalName.EndsWith("Command", StringComparison.Ordinal) && !typeof(ICommand).IsAssignableFrom(type)))
            {
                missing.Add($"{attribute.Parent!.Name.LocalName}.{attribute.Name.LocalName}: {path} on {context.Name}");
            }
        }

        Assert.Empty(missing);
    }

    private static Type ContextOf(XElement element, XDocument document)
    {
        var template = element.AncestorsAndSelf().FirstOrDefault(ancestor => ancestor.Name.LocalName is "DataTemplate" or "HierarchicalDataTemplate");
        var dataType = template?.Attribute("DataType")?.Value;
        if (template is null || dataType is null)
        {
            return typeof(MainViewModel);
        }

        // Both "{x:Type vm:Foo}" and "vm:Foo" become "vm:Foo". The prefix must be declared on the
        // root element, and the clr-namespace part of its value, up to ';', goes before the type
        // name.
        var name = Regex.Replace(dataType, @"^\{x:Type\s+|\}$", string.Empty).Trim();
        var prefix = name.Split(':')[0];
        var clrNamespace = document.Root!.Attributes().First(attribute => attribute.IsNamespaceDeclaration && attribute.Name.LocalName == prefix).Value;
        var typeName = clrNamespace.Split(';')[0].Replace("clr-namespace:", string.Empty) + "." + name.Split(':')[1];
        return typeof(MainViewModel).Assembly.GetType(typeName) ?? throw new InvalidOperationException("Unknown DataType " + dataType);
    }

    private static Type? Resolve(Type type, string path)
    {
        foreach (var part in path.Split('.', StringSplitOptions.RemoveEmptyEntries))
        {
            var property = type.GetProperty(Regex.Replace(part, @"\[.*\]$", string.Empty), BindingFlags.Public | BindingFlags.Instance);
            if (property is null)
            {
                return null;
            }

            // An indexed part such as Items[0] moves to the array's element type, else to the type
            // of an Item indexer, else to object, on which any further part fails.
            type = part.EndsWith(']') ? property.PropertyType.GetElementType() ?? property.PropertyType.GetProperty("Item")?.PropertyType ?? typeof(object) : property.PropertyType;
        }

        return type;
    }

    [GeneratedRegex(@"^\{Binding\s*(.*)\}$")]
    private static partial Regex BindingPattern();

    [GeneratedRegex(@"(?:^|,)\s*Path=([^,]+)")]
    private static partial Regex PathPattern();
}
