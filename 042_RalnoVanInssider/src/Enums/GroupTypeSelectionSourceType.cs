/*
 * Names where a group type selection came from; Menu aliases ViewMenu (0).
 */
namespace RalnoVan.Inssider.Enums
{
    public enum GroupTypeSelectionSourceType
    {
        ViewMenu,
        Buttons,
        Link,
        Dropdown,
        Menu = ViewMenu
    }
}
