/*
 * Checks how SkinDataBase scans a Resources/Skins folder tree and how its data survives a
 * serialization round trip. Catalogue writes empty files and folders under DataFolder, points a
 * new database at the Skins root and calls UpdateData. The first test reads back bundles, per-skin
 * mesh and texture lists and every path helper. The second test calls OnBeforeSerialize and
 * OnAfterDeserialize around a dropped dictionary.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkinTests : EngineTest
{
    /// <summary>
    /// Paths are relative to the Skins root; only names and layout matter, not file contents.
    /// </summary>
    SkinDataBase Catalogue(params string[] files)
    {
        foreach (string f in files)
        {
            string path = Path.Combine(DataFolder, "Resources/Skins", f);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A trailing slash marks a folder-only entry, such as an empty Thumbs folder, so no
            // file is written.
            if (!f.EndsWith("/"))
                File.WriteAllBytes(path, new byte[0]);
        }
        SkinDataBase db = ScriptableObject.CreateInstance<SkinDataBase>();
        db.RootPath = DataFolder + "/Resources/Skins";
        db.UpdateData();
        return db;
    }

    [Fact]
    public void CatalogueListsBundlesWithMeshTextureAndThumbPaths()
    {
        // Jets holds F16, with a mesh, a texture, their .meta files, a thumbnail and a Thumbs.db,
        // and Bare, with only an empty thumbnail folder. Props holds P1 with a mesh only.
        SkinDataBase db = Catalogue("Jets/F16/jet.fbx", "Jets/F16/jet.fbx.meta", "Jets/F16/Textures/camo.png",
            "Jets/F16/Textures/camo.png.meta", "Jets/F16/Textures/Thumbs/camo.png", "Jets/F16/Textures/Thumbs/Thumbs.db",
            "Jets/Bare/Textures/Thumbs/", "Props/P1/prop.fbx", "Props/P1/Textures/Thumbs/");
        // Building and updating the database makes it the static Inst.
        Assert.Same(db, SkinDataBase.Inst);
        Assert.Equal(new[] { "Jets", "Props" }, db.Bundles.OrderBy(b => b));
        SkinBundleData jets = db.GetBundle("Jets");
        // Skin order inside a bundle is not fixed, so F16's index is looked up and Bare takes the
        // other of the two slots.
        int f16 = Array.IndexOf(jets.SkinResourcePath, "F16"), bare = 1 - f16;
        // Bare has no mesh file, so it gets NO_MESH and HasMesh is false.
        Assert.Equal(new[] { "jet", SkinDataBase.NO_MESH }, new[] { jets.MeshNames[f16], jets.MeshNames[bare] });
        Assert.False(jets.HasMesh(bare));
        // The .meta files and Thumbs.db are not listed; only camo.png appears, as both a texture
        // and a thumbnail.
        Assert.Equal(new[] { "camo.png" }, jets.TextureNames[f16].Collection);
        Assert.Equal(new[] { "camo.png" }, jets.TextureThumbNames[f16].Collection);
        Assert.Empty(jets.TextureNames[bare].Collection);
        Assert.Equal("prop", db.GetBundle("Props").MeshNames.Single());
        Assert.Null(db.GetBundle("Tanks"));

        // Default paths are relative to Resources and drop the extension. Complete gives the full
        // file path, and turning stripping off keeps .png.
        Assert.Equal("Skins/Jets/F16/jet", jets.GetMeshFullPath(f16));
        Assert.Equal(DataFolder + "/Resources/Skins/Jets/F16/jet", jets.GetMeshFullPath(f16, SkinBundleData.PathType.Complete));
        Assert.Equal("Skins/Jets/F16/Textures/camo", jets.GetTextureFullPath(f16, 0));
        Assert.Equal(DataFolder + "/Resources/Skins/Jets/F16/Textures/camo.png",
            jets.GetTextureFullPath(f16, 0, SkinBundleData.PathType.Complete, false));
        Assert.Equal("Skins/Jets/F16/Textures/Thumbs/camo", jets.GetTextureThumbsFullPath(f16, 0));
        Assert.Equal("Skins/Jets/F16/Textures/Thumbs/camo.png", jets.GetTextureThumbsFullPath(f16, 0, stripExtention: false));
        Assert.Equal("Skins/Jets/F16/thumb", jets.GetMeshThumb(f16));
        // Pointing the asset path at DataFolder lets the particle system resolve F16's mesh from
        // the bundle name alone.
        PlayerLoop.AssetsPath = DataFolder;
        SkinnableParticleSystem trail = PlayerLoop.Prefab("Trail").AddComponent<SkinnableParticleSystem>();
        trail.SkinBundle = "Jets";
        Assert.NotNull(trail.GetMesh(f16));
    }

    [Fact]
    public void SerializationKeepsTheDictionaryThroughItsLists()
    {
        SkinDataBase db = Catalogue("Jets/F16/Textures/Thumbs/");
        SkinBundleData jets = db.GetBundle("Jets");
        // Serializing, dropping the dictionary, serializing again and then deserializing still
        // returns the same bundle object. The rebuilt dictionary has a single entry.
        db.OnBeforeSerialize();
        db.database = null;
        db.OnBeforeSerialize();
        db.OnAfterDeserialize();
        Assert.Same(jets, db.GetBundle("Jets"));
        Assert.Single(db.database);
    }
}
