/*
 * A window that an application shows as one of its screens.
 */
namespace Bridezo.Controls
{
    public class Page : Window
    {
    }
}
