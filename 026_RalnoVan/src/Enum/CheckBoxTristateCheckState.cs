namespace RalnoVan.Enum
{
  /// <summary>
  /// The saved states of the network table's header checkbox (the int setting HeaderCheckboxCheckState):
  /// -1 unchecked, 0 indeterminate, 1 checked, as the table view and the Wi-Fi controller read them.
  /// </summary>
  public static class CheckBoxTristateCheckState
  {
    public const int Unchecked = -1;
    public const int Indeterminate = 0;
    public const int Checked = 1;
  }
}
