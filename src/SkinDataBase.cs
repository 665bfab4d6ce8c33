/*
 * Catalogues skin bundles found on disk under RootPath into a name-keyed dictionary of
 * SkinBundleData. It keeps that dictionary across Unity serialization by mirroring it into
 * parallel key and value lists. UpdateData rebuilds everything: each subfolder of RootPath becomes
 * a bundle, and CollectMeshes treats each subfolder of a bundle as one skin. For each skin it
 * records the first .fbx name and the files in its Textures and Textures/Thumbs folders. OnEnable
 * publishes the asset as Inst, and GetBundle looks bundles up by folder name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class SkinDataBase : ScriptableObject, ISerializationCallbackReceiver
{
	public static SkinDataBase Inst { get { return instance; } }
	public const string NO_MESH = "NO_MESH";
	public const string NO_TEXTURE = "NO_TEXTURE";

	/// <summary>
	/// Unity does not serialize a Dictionary, so this is rebuilt by UpdateData or
	/// OnAfterDeserialize and saved through _keys and _values.
	/// </summary>
	public Dictionary<string, SkinBundleData> database;
	private static SkinDataBase instance;
	public string[] Bundles;

	public string RootPath = "Assets/AirRace/Resources/Skins";
	public string RelativePath = "Skins";

	/// <summary>
	/// _keys[i] pairs with _values[i].
	/// </summary>
	[SerializeField] private List<string> _keys = new List<string>();
	[SerializeField] private List<SkinBundleData> _values = new List<SkinBundleData>();

	public void OnAfterDeserialize()
	{
		database = new Dictionary<string, SkinBundleData>();
		
		// Pairs only up to the shorter list, so an unmatched trailing entry is dropped; a
		// duplicate key makes Add throw.
		for(int index = 0; index != Mathf.Min(_keys.Count, _values.Count); index++)
		{
			database.Add(_keys[index], _values[index]);
		}
	}
	
	public void OnBeforeSerialize()
	{
		// With no dictionary built, the lists keep the last saved pairs.
		if(database == null)
			return;
		
		_keys.Clear();
		_values.Clear();
		
		foreach(var pair in database)
		{
			_keys.Add(pair.Key);
			_values.Add(pair.Value);
		}
	}

	void OnEnable()
	{
		// The most recently enabled asset becomes Inst.
		instance = this;
	}

	public SkinBundleData GetBundle(string name)
	{
		SkinBundleData bundle = null;

		// An unknown name returns null rather than throwing.
		database.TryGetValue (name, out bundle);

		return bundle;
	}

	public void UpdateData()
	{
		database = new Dictionary<string, SkinBundleData>();
		var path = RootPath;
		var dir = new DirectoryInfo(path);

		var Dirs = dir.GetDirectories ().Where (s=>!s.Name.EndsWith(".meta")).ToArray();
		
		Bundles = new string[Dirs.Length];

		for (int i = 0; i < Dirs.Length; i ++)
		{
			Bundles[i] = Dirs[i].Name;

			SkinBundleData bundleData = new SkinBundleData();
			bundleData.BundleName = Dirs[i].Name;
			// For a bundle folder Jets this gives Assets/AirRace/Resources/Skins/Jets and
			// Skins/Jets.
			bundleData.ResourcePath = RootPath + "/" + bundleData.BundleName;
			bundleData.RelativeResourcePath = RelativePath + "/" + bundleData.BundleName;
			// The texture paths are relative names, Textures and Textures/Thumbs, not full paths.
			bundleData.TextureResourcePath = "Textures";
			bundleData.TextureThumbResourcePath = bundleData.TextureResourcePath + "/Thumbs";
			bundleData.MeshThumbsNames = "thumb";

			CollectMeshes(bundleData.ResourcePath, bundleData);
			
			database.Add(Bundles[i], bundleData);
		}
	}

	void CollectMeshes(string path, SkinBundleData bundle)
	{
		var dir = new DirectoryInfo(path);

		var Dirs = dir.GetDirectories ().Where (s=>!s.Name.EndsWith(".meta")).ToArray();

		// All six arrays are sized by the skin folder count and share index i for each skin.
		bundle.MeshNames = new string[Dirs.Length];
		bundle.Colors = new ColorCollection[Dirs.Length];
		bundle.DisplayNames = new string[Dirs.Length];
		bundle.SkinResourcePath = new string[Dirs.Length];
		bundle.TextureNames = new StringCollection[Dirs.Length];
		bundle.TextureThumbNames = new StringCollection[Dirs.Length];
		
		for (int i = 0; i < Dirs.Length; i ++)
		{
			var MeshNames = Dirs[i].GetFiles("*.fbx");
			FileInfo meshFile = null;

			if (MeshNames.Length > 0)
			{
				meshFile = MeshNames.First();
			}

			// Stores the first .fbx that GetFiles returns without its extension, so plane.fbx
			// gives plane, or NO_MESH when the folder has none.
			bundle.MeshNames[i] = meshFile != null ? Path.GetFileNameWithoutExtension(meshFile.Name) : bundle.MeshNames[i] = NO_MESH;
			bundle.SkinResourcePath[i] = Dirs[i].Name;

			// Display names start out as the mesh name.
			bundle.DisplayNames[i] = bundle.MeshNames[i];

			// Each skin folder needs a Textures folder, since GetFiles on a missing directory
			// throws; .meta and .db files are skipped.
			var textures = new DirectoryInfo(path + "/" + Dirs[i].Name + "/Textures").GetFiles ().Where (s=>!s.Name.EndsWith(".meta")&!s.Name.EndsWith(".db")).ToArray();
			
			bundle.TextureNames[i] = new StringCollection();
			bundle.TextureNames[i].Collection = new string[textures.Length];
			
			for (int j = 0; j < textures.Length; j ++)
			{
				bundle.TextureNames[i].Collection[j] = textures[j].Name;
			}

			// Thumbnails are listed the same way into their own array, in whatever order GetFiles
			// returns.
			var thumbs = new DirectoryInfo(path + "/" + Dirs[i].Name + "/Textures/Thumbs").GetFiles ().Where (s=>!s.Name.EndsWith(".meta")&!s.Name.EndsWith(".db")).ToArray();

			bundle.TextureThumbNames[i] = new StringCollection();
			bundle.TextureThumbNames[i].Collection = new string[thumbs.Length];
			
			for (int j = 0; j < thumbs.Length; j ++)
			{
				bundle.TextureThumbNames[i].Collection[j] = thumbs[j].Name;
			}
		}
	}
}

/// <summary>
/// Serializable record of an item's name, price and unlocked state.
/// </summary>
[System.Serializable]
public class PurchasableMeta
{
	public string Name;
	public int price;
	public bool unlocked;
}

/// <summary>
/// Wraps an array of PurchasableMeta in a serializable object.
/// </summary>
[System.Serializable]
public class PurchasableMetaCollection
{
	public PurchasableMeta[] PMeta;
}

/// <summary>
/// Wraps a bool array in a serializable object.
/// </summary>
[System.Serializable]
public class BoolCollection
{
	public bool[] Bools;
}
