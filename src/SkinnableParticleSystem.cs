/*
 * Skins particle systems from a named SkinDataBase bundle: colours set each system's startColor,
 * and textures go on the materials of each system's renderer. Like the renderer part, it records
 * the last mesh, texture and colour picked, and texture and colour indices are resolved against
 * the current mesh. It is its own ISkinDataRetriever, with target paths filled in by
 * SkinnableVehicle.
 */
using UnityEngine;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

public class SkinnableParticleSystem : MonoBehaviour,ISkin,ISkinDataRetriever{
    /// <summary>
    /// Returned as type and used by SkinnableVehicle as this part's key; nothing here assigns it.
    /// </summary>
    protected int id;
    int currentMesh;
    int currentTexture;
    /// <summary>
    /// -1 means no colour has been picked yet.
    /// </summary>
    int currentColor = -1;
    public string SkinBundle = string.Empty;
    /// <summary>
    /// One path per particle system, in the same order as targets.
    /// </summary>
    private string[] TargetPath;
    public ParticleSystem[] targets;

  
    string[] ISkinDataRetriever.Targets {
        get { return TargetPath; }
    }

    protected virtual void Awake() {
        // Sized in Awake so SkinnableVehicle's Start can write each path into it.
        TargetPath = new string[targets.Length];
    }

    #region Swap Methods

    public void SetColor(int index) {
        foreach (var rend in targets) {
            // New particles take this colour; GetColor runs once per system, updating currentColor
            // each time.
            rend.startColor = GetColor(index);
        }
    }

    public void SetTexture(int index, int layer = 0) {
        foreach (var rend in targets) {
            // Uses the renderer on the particle system's own GameObject.
            var _render = rend.GetComponent<Renderer>();
            // layer must be a valid material index; only empty slots are skipped.
            if (_render.materials.GetValue(layer)!=null)
                _render.materials[layer].SetTexture("_MainTex", GetTexture(index));
        }
    }

    public void RemoveTexture(int layer) {
        foreach (var rend in targets) {
            var _render = rend.GetComponent<Renderer>();
            if (_render.materials.GetValue(layer) != null)
                _render.materials[layer].SetTexture("_MainTex", null);
        }
    }

    /// <summary>
    /// Empties _MainTex on every slot, then puts the current mesh's texture 0 back on slot 0.
    /// </summary>
    public void ClearTextures() {
        foreach (var rend in targets) {
            var _render = rend.GetComponent<Renderer>();
            for (int i = 0; i < _render.materials.Length; i++)
                _render.materials[i].SetTexture("_MainTex", null);

        }
        SetTexture(0);
    }
    
    public ISkinDataRetriever GetSkinData() {
        return this;
    }

    public int type {
        get { return id; }
    }

    public void SetMesh(int index) {
        
    }

    #endregion

    #region Getters

    /// <summary>
    /// Returns null for NO_MESH without changes; otherwise makes index the current mesh, which
    /// shifts later texture and colour lookups.
    /// </summary>
    public Mesh GetMesh(int index) {
        var targetMesh = SkinDataBase.Inst.GetBundle(SkinBundle).MeshNames[index];
        if (targetMesh == "NO_MESH") {
            return null;
        }
        currentMesh = index;
        return Resources.Load(SkinDataBase.Inst.GetBundle(SkinBundle).GetMeshFullPath(index), typeof(Mesh)) as Mesh;
    }

    public Texture GetTexture(int index) {
        // Texture paths follow the current mesh, e.g. index 3 with currentMesh 0 loads texture 3
        // of mesh 0.
        var currentTex = SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureFullPath(currentMesh, index);
        currentTexture = index;
        return Resources.Load(currentTex, typeof(Texture)) as Texture;
    }

    public Color GetColor(int index) {
        currentColor = index;
        // index must lie within the current mesh's colour list.
        return SkinDataBase.Inst.GetBundle(SkinBundle).Colors[currentMesh].Colors[index];
    }

    #endregion

    #region Info Getter

    public int CurrentMesh {
        get { return currentMesh; }
    }

    public int MeshLength {
        get { return SkinDataBase.Inst.GetBundle(SkinBundle).MeshNames.Length; }
    }

    /// <summary>
    /// Counts textures of the current mesh only.
    /// </summary>
    public int CurrentMeshTextureLength {
        get { return SkinDataBase.Inst.GetBundle(SkinBundle).TextureNames[currentMesh].Collection.Length; }
    }

    public ReadOnlyCollection<string> GetMeshNames() {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).MeshNames);
    }

    public ReadOnlyCollection<string> GetTextureNames() {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).TextureNames[currentMesh].Collection);
    }

    /// <summary>
    /// These overloads take a mesh index instead of the current mesh.
    /// </summary>
    public ReadOnlyCollection<string> GetTextureNames(int index) {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).TextureNames[index].Collection);
    }

    public ReadOnlyCollection<Color> GetColors(int index) {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).Colors[index].Colors);
    }

    public ReadOnlyCollection<Color> GetColors() {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).Colors[currentMesh].Colors);
    }

    public ReadOnlyCollection<string> GetTextureThumbNames() {
        return Array.AsReadOnly(SkinDataBase.Inst.GetBundle(SkinBundle).TextureThumbNames[currentMesh].Collection);
    }
    #endregion

    #region IDataProtector

    /// <summary>
    /// Changing the bundle leaves the stored mesh, texture and colour indices as they are.
    /// </summary>
    public string BundleName {
        get { return SkinBundle; }
        set { SkinBundle = value; }
    }


    /// <summary>
    /// Thumbnails belong to the current mesh; the next method loads the same path as a Sprite.
    /// </summary>
    public Texture GetTextureThumb(int index) {
        var currentTex = SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureThumbsFullPath(currentMesh, index);
        return Resources.Load(currentTex, typeof(Texture)) as Texture;
    }
    public Sprite GetTextureThumbAsSprite(int index) {
        var currentTex = SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureThumbsFullPath(currentMesh, index);
        return Resources.Load(currentTex, typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// False when the current mesh has no colours.
    /// </summary>
    public bool HasColors() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).Colors[currentMesh].Colors.Length > 0;
    }

    public string GetCurrentMeshPath() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).GetMeshFullPath(currentMesh);
    }

    /// <summary>
    /// Path of the texture last picked through GetTexture.
    /// </summary>
    public string GetCurrentTexturePath() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureFullPath(currentMesh, currentTexture);
    }

    public int CurrentTexture {
        get { return currentTexture; }
    }

    public int CurrentColor {
        get { return currentColor; }
    }
    /// <summary>
    /// Same array as the explicit Targets property; setting it replaces the one from Awake.
    /// </summary>
    public string[] GameObjectPath {
        get { return TargetPath; }
        set { TargetPath = value; }
    }
    /// <summary>
    /// Exposed as Component[] so SkinnableVehicle can read each system's transform.
    /// </summary>
    public Component[] Targets {
        get { return targets; }
    }
    #endregion
}
