/*
 * Enumeration of four options, ordinals 0 to 3, Option0 the default.
 */
namespace App
{
  public enum OptionKind
  {
    Option0,
    Option1,
    Option2,
    Option3,
  }
}
