namespace RalnoVan.Enum
{
  public enum FileType
  {
    Wsx = 0,
    Wsxr = 1,
    /// <summary>
    /// Unknown is 2, not 0, so an unset FileType reads as Wsx.
    /// </summary>
    Unknown = 2,
    /// <summary>
    /// The main form's names: a recording (.wsx), a report project (.wsxr), a file it cannot open.
    /// </summary>
    Recording = Wsx,
    Report = Wsxr,
    Invalid = Unknown,
  }
}
