/// <summary>
/// A vehicle whose parts can be skinned, found by part type.
/// </summary>
public interface ISkinnable
{
    ISkin GetPart(int type);
    int GetCategoryType();
}
