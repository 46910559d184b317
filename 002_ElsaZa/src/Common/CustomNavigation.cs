/*
 * A NavigationPage subclass with only an empty constructor and no members of its own.
 */
using Xamarin.Forms;

namespace ElsaZa.Common
{
	public class CustomNavigation : NavigationPage
	{
		public CustomNavigation()
		{
		}
	}
}
