/*
 * Declares an empty class with only a default constructor.
 */
using System.Windows.Forms;

namespace PictoPocket
{
	public class NoSipMenu
	{
		public NoSipMenu()
		{
		}

	}
}
