/*
 * Namespaces that the older programs import and that hold nothing they use.
 */
namespace Bridezo.Collections
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Controls.Animations
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Controls.Layouts
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Input
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Traits
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Sound
{
    internal static class NamespaceDoc
    {
    }
}

namespace Bridezo.Debug
{
    internal static class NamespaceDoc
    {
    }
}
