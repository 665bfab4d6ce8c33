/// <summary>
/// A button of the customisation menu that selects one part type.
/// </summary>
public interface ICategoryButton
{
    int Category { get; }
}
