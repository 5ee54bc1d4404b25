// Stand-in for namespaces of missing plug-ins that the sources only name in `using`
// (Facebook SDK, ToolFramework): C# needs a type in a namespace for it to exist.
namespace Facebook.Unity
{
    // Placeholder: keeps the namespace in existence; nothing uses it.
    internal static class NamespacePlaceholder
    {
    }
}

namespace ToolFramework
{
    // Placeholder: keeps the namespace in existence; nothing uses it.
    internal static class NamespacePlaceholder
    {
    }
}
