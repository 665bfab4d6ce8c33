/*
 * Serializable description of one skin bundle. Parallel arrays indexed by skin index hold folder,
 * mesh, display and thumbnail names, along with per-skin texture lists, colors and purchase
 * metadata. The helpers build resource paths from these, starting from ResourcePath or
 * RelativeResourcePath depending on PathType.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;


[Serializable]
public class SkinBundleData
{
    public enum PathType
    {
        Relative,
        Complete
    }

    public string BundleName;
    public string ResourcePath;
    public string RelativeResourcePath;
    public string TextureThumbResourcePath;
    public string TextureResourcePath;
    public string MeshThumbsNames;
    public string[] SkinResourcePath;
    public string[] MeshNames;
    public string[] DisplayNames;
    public StringCollection[] TextureNames;
    public StringCollection[] TextureThumbNames;
    public ColorCollection[] Colors;
    public PurchasableMeta[] MeshMeta;
    public PurchasableMetaCollection[] TextureMeta;
    public PurchasableMetaCollection[] ColorMeta;
 
    public bool HasMesh(int index)
    {
        // The string NO_MESH marks a skin slot that has no mesh of its own.
        return MeshNames[index] != "NO_MESH";
    }

    public bool HasColors()
    {
        if(Colors == null)
        {
            return false;
        }
        return Colors.Length > 0;
    }

    /// <summary>
    /// Returns false when the texture table or this skin's entry is absent, so callers can check
    /// this before using the texture path helpers.
    /// </summary>
    public bool HasTextures(int meshIndex)
    {
        if(TextureNames == null)
        {
            return false;
        }
        if(TextureNames[meshIndex] == null)
        {
            return false;
        }
        return TextureNames[meshIndex].Collection.Length > 0;
    }

    public string GetMeshFullPath(int skinIndex, PathType t = PathType.Relative)
    {
        // With RelativeResourcePath "Skins", SkinResourcePath[0] "Body" and MeshNames[0] "Body01",
        // skin 0 gives "Skins/Body/Body01".
        return (t == PathType.Complete ? ResourcePath : RelativeResourcePath) + "/" + SkinResourcePath[skinIndex] + "/" + MeshNames[skinIndex];
    }

    public string GetTextureFullPath(int skinIndex, int textureIndex, PathType t = PathType.Relative, bool stripExtention = true)
    {
        // Stripping keeps the text before the first dot, so "wing.png" becomes "wing" and
        // "a.b.png" becomes "a".
        return (t == PathType.Complete ? ResourcePath : RelativeResourcePath) + "/"
            + SkinResourcePath[skinIndex] + "/"
            + TextureResourcePath + "/"
            + (stripExtention ? TextureNames[skinIndex].Collection[textureIndex].Split('.').First() : TextureNames[skinIndex].Collection[textureIndex]);
    }

    public string GetTextureThumbsFullPath(int skinIndex, int textureIndex, PathType t = PathType.Relative, bool stripExtention = true)
    {
        return (t == PathType.Complete ? ResourcePath : RelativeResourcePath) + "/"
            + SkinResourcePath[skinIndex] + "/"
            + TextureThumbResourcePath + "/"
            + (stripExtention ? TextureThumbNames[skinIndex].Collection[textureIndex].Split('.').First() : TextureThumbNames[skinIndex].Collection[textureIndex]);
    }

    /// <summary>
    /// The same MeshThumbsNames is appended for every skin, so only the skin folder differs between
    /// results.
    /// </summary>
    public string GetMeshThumb(int skinIndex, PathType t = PathType.Relative, bool stripExtention = true)
    {
        return (t == PathType.Complete ? ResourcePath : RelativeResourcePath) + "/"
            + SkinResourcePath[skinIndex] + "/"
            + MeshThumbsNames;
    }
}

[Serializable]
public class ColorCollection
{
    public Color[] Colors;
}

[Serializable]
public class StringCollection
{
    public string[] Collection;
}
