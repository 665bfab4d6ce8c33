using UnityEngine;

/// <summary>
/// One skinnable part of a vehicle: its part type, the components it skins with their paths from
/// the vehicle root, and the swaps.
/// </summary>
public interface ISkin
{
    int type { get; }
    Component[] Targets { get; }
    string[] GameObjectPath { get; }

    void SetMesh(int index);
    void SetTexture(int index, int layer);
    void RemoveTexture(int layer);
    void SetColor(int index);
}
