/*
 * Holds the numeric codes of the Win32 ShowWindow commands from 0 to 12, so a member cast to int
 * can be passed as a show command.
 */
namespace RalnoVan.Enum
{
  public enum NativeShowWindowConstants
  {
    SW_HIDE = 0,
    SW_NORMAL = 1,
    SW_MINIMIZED = 2,
    SW_MAXIMIZED = 3,
    SW_NOACTIVATE = 4,
    SW_SHOW = 5,
    SW_MINIMIZE = 6,
    SW_MINNOACTIVE = 7,
    SW_NA = 8,
    SW_RESTORE = 9,
    SW_DEFAULT = 10,
    SW_FORCEMINIMIZE = 11,
    SW_MAXIMIZE = 12
  }
}
