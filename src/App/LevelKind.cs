/*
 * Enumeration of five levels, ordinals 0 to 4, Level0 the default.
 */
namespace App
{
  public enum LevelKind
  {
    Level0,
    Level1,
    Level2,
    Level3,
    Level4,
  };
}
