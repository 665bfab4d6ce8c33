/// <summary>
/// The views of the customisation menu, in the order the menu moves through them.
/// </summary>
public enum MenuView
{
    MainHub,
    PartSelection,
    Customization
}
