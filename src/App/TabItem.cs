/*
 * One tab entry: caption, its key in the bar, caller data.
 */
namespace App
{
  public class TabItem
  {
    public string Caption;
    public int Index;
    public object Tag;
  }
}
