using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// What a part offers and has chosen from its skin bundle, read by the customisation menu.
/// </summary>
public interface ISkinDataRetriever
{
    string BundleName { get; }
    /// <summary>
    /// The paths of the skinned objects from the vehicle root.
    /// </summary>
    string[] Targets { get; }
    int CurrentMesh { get; }
    int CurrentTexture { get; }
    int CurrentColor { get; }

    ReadOnlyCollection<string> GetMeshNames();
    ReadOnlyCollection<string> GetTextureNames();
    ReadOnlyCollection<string> GetTextureThumbNames();
    ReadOnlyCollection<Color> GetColors();
    Texture GetTextureThumb(int index);
    string GetCurrentMeshPath();
    string GetCurrentTexturePath();
}
