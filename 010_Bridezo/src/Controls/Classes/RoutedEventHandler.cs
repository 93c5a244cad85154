/*
 * An empty class with no members.
 */
namespace Bridezo.Controls.Classes
{
	public class RoutedEventHandler
	{
	}
}
