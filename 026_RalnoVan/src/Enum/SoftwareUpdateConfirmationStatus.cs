namespace RalnoVan.Enum
{
  /// <summary>
  /// An enum for the different states that a confirmation for software update can have.
  /// Unknown(0) is the only state where the status is file is unknown and that means that there is no file. No file means that
  /// we don't allow the update.
  /// Confirmed(1) is the only state where the status is file is verified and that means that there is file and that the update is allowed.
  /// Denied(2) is the state where the status file is denied that means that the update is not allowed.
  /// </summary>
  public enum SoftwareUpdateConfirmationStatus
  {
    /// <summary>
    /// Only Confirmed allows an update. Unknown, which is also the default value, blocks it just as
    /// Denied does, so a missing status never permits updating.
    /// </summary>
    Unknown = 0,
    Confirmed = 1,
    Denied = 2
  }
}
