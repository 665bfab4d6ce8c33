/*
 * Skins a set of renderers from a named SkinDataBase bundle: meshes, textures and colours are
 * picked by index, loaded from Resources and applied to every target. It records the last mesh,
 * texture and colour picked, and texture, colour and thumbnail lookups are indexed by the current
 * mesh, so a mesh choice changes what later indices select. It acts as its own ISkinDataRetriever,
 * reporting those choices and each target's path below the vehicle, which SkinnableVehicle fills
 * in.
 */
using UnityEngine;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

public class SkinnablePart : MonoBehaviour,ISkin, ISkinDataRetriever{
    /// <summary>
    /// Returned as type, which SkinnableVehicle uses as this part's key; nothing here assigns it,
    /// so it stays 0 unless a subclass does.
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
    /// One path per target, in the same order as targets.
    /// </summary>
    private string[] TargetPath;
    public Renderer[] targets;

  
    string[] ISkinDataRetriever.Targets {
        get { return TargetPath; }
    }

    protected virtual void Awake() {
        // Sized in Awake, before SkinnableVehicle's Start writes the paths in.
        TargetPath = new string[targets.Length];
    }

    #region Swap Methods

    public void SetColor(int index) {
        foreach (var rend in targets) {
           
            // Accessing material gives each renderer its own material copy; GetColor runs once per
            // target, setting currentColor each time.
            rend.material.SetColor("_Color", GetColor(index));
        }
    }

    public void SetTexture(int index, int layer = 0) {
        foreach (var rend in targets) {
            // layer must be a valid material index; the check skips only empty slots.
            if (rend.materials.GetValue(layer) != null)
                rend.materials[layer].SetTexture("_MainTex", GetTexture(index));
        }
    }

    public void RemoveTexture(int layer) {
        foreach (var rend in targets) {
            if(rend.materials.GetValue(layer)!=null)
            rend.materials[layer].SetTexture("_MainTex", null);
        }
    }

    /// <summary>
    /// Empties _MainTex on every material, then puts the current mesh's texture 0 back on slot 0.
    /// </summary>
    public void ClearTextures() {
        foreach (var rend in targets) {
            
                for(int i=0;i<rend.materials.Length;i++){
                    rend.materials[i].SetTexture("_MainTex", null);
                }
            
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
        // Nothing changes when the bundle marks this index NO_MESH; otherwise only targets with a
        // MeshFilter get the new mesh.
        if (GetMesh(index) == null)
            return;
        foreach (var rend in targets) {
            var target = rend.GetComponent<MeshFilter>();
            if (target != null) {
               
                target.mesh = GetMesh(index);
            }
        }
    }

    #endregion

    #region Getters

    /// <summary>
    /// Returns null for NO_MESH without moving currentMesh; otherwise records index as the current
    /// mesh before loading, which changes what later texture and colour indices refer to.
    /// </summary>
    public Mesh GetMesh(int index) {
        var targetMesh = SkinDataBase.Inst.GetBundle(SkinBundle).MeshNames[index];
        if (targetMesh == "NO_MESH") {
            return null;
        }
        currentMesh = index;
        // Loads from Resources at the mesh's relative path, so mesh assets must live under a
        // Resources folder.
        return Resources.Load(SkinDataBase.Inst.GetBundle(SkinBundle).GetMeshFullPath(index), typeof(Mesh)) as Mesh;
    }

    public Texture GetTexture(int index) {
        // Texture paths depend on the current mesh, e.g. index 2 with currentMesh 1 loads texture
        // 2 of mesh 1.
        var currentTex = SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureFullPath(currentMesh, index);
        currentTexture = index;
        return Resources.Load(currentTex, typeof(Texture)) as Texture;
    }

    public Color GetColor(int index) {
        currentColor = index;
        // index must lie within the colour list of the current mesh.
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
    /// Changing the bundle does not reset the stored mesh, texture and colour indices.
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
        return Resources.Load(currentTex,typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// False when the current mesh has an empty colour list.
    /// </summary>
    public bool HasColors() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).Colors[currentMesh].Colors.Length > 0;
    }

    public string GetCurrentMeshPath() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).GetMeshFullPath(currentMesh);
    }

    /// <summary>
    /// Path of the texture last picked through GetTexture, for the current mesh.
    /// </summary>
    public string GetCurrentTexturePath() {
        return SkinDataBase.Inst.GetBundle(SkinBundle).GetTextureFullPath(currentMesh, currentTexture);
    }

    /// <summary>
    /// Same array as the explicit Targets property; setting it replaces the one Awake made.
    /// </summary>
    public string[] GameObjectPath {
        get { return TargetPath; }
        set { TargetPath = value; }
    }

    /// <summary>
    /// Typed as Component[] so SkinnableVehicle can walk renderers and particle systems alike.
    /// </summary>
    public Component[] Targets {
        get { return targets; }
    }

    public int CurrentTexture {
        get { return currentTexture; }
    }

    public int CurrentColor {
        get { return currentColor; }
    }
    #endregion
}
