// The Windows files import these namespaces without naming a type of them. A namespace of a
// referenced assembly exists only while it holds a type, so each holds an empty anchor.
namespace WorkSpacesClient.Common.Models
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.Entity.Exceptions
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.UseCases.Infrastructure
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.Ipc
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.UseCases.PreferencesUseCase
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.InSession.Application
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.InSession.Plugins.Clipboard
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.UseCases.CommonCompositionRoot
{
    internal static class NamespaceAnchor
    {
    }
}

namespace WorkSpacesClient.Common.Resources.Properties
{
    internal static class NamespaceAnchor
    {
    }
}
