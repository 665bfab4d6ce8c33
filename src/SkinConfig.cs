/*
 * Serializable record of one customized part; each index field defaults to -1, which means unset.
 */
using UnityEngine;

[System.Serializable]
public class SkinConfig
{
    public string MeshPath;
    public string TexturePath;
    public int ColorIndex = -1;
    public int TextureIndex = -1;
    public int TextureLayer = -1;
    public int MeshIndex = -1;
    public int Category = -1;
    public int PartCategory = -1;
    public string BundleName;
    public string[] Targets;
}
