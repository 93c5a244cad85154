/*
 * Namespaces that the programs import and that hold nothing else yet: each gets one empty class
 * so that its using directives compile.
 */
namespace Bridezo.Extensions
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Resources.Shapes
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Shapes.Effects
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Windows.Forms
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Collections
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Controls.Animations
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Controls.Layouts
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Input
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Traits
{
    public static class NamespaceDoc
    {
    }
}

namespace Bridezo.Sound
{
    public static class NamespaceDoc
    {
    }
}
