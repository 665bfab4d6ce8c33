/// <summary>
/// Edits the parts of one skinnable vehicle, one part at a time.
/// </summary>
public interface ISkinCustomizer
{
    void SetSkinnable(ISkinnable s);
    void SetCustomizePart(int index);
    bool HasPart(int type);
    int GetPartType();
    ISkinDataRetriever GetDataRetriever();
    void ChangeMesh(int index);
    void SetTexture(int index, int layer);
    void ChangeColor(int index);
}
