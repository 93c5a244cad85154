/*
 * Holds one Password in a static property that the whole app shares.
 */
namespace Passwords.Controllers
{
	using Bridezo;
	using Bridezo.Controls.Forms;

	using Passwords.Biz;

	public static class AppController
	{
		public static Password CurrentPassword { get; set; }
	}
}
