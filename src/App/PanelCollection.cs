/*
 * Declares no members of its own, reusing Theme's behaviour under IStyle.
 */
namespace App
{
	public class PanelCollection : Theme, IStyle
	{
	}
}
