/*
 * Routes customisation requests to one selected part of the current skinnable vehicle.
 * SetSkinnable must come first and selects the part of type 0; SetCustomizePart switches to
 * another part by type.
 */
using UnityEngine;

public class VehicleCustomizer : ISkinCustomizer {

    private ISkinnable currentSkinnable;

    private ISkin currentPart;

    public void SetCustomizePart(int index) {
        // currentPart is null when the vehicle has no part of that type; HasPart can check first.
        currentPart = currentSkinnable.GetPart(index);
    }

    public void ChangeTexture(int index) {
        // ChangeTexture always uses material slot 0.
        currentPart.SetTexture(index, 0);
    }
    public void ChangeColor(int index) {
         currentPart.SetColor(index);
    }


    public void SetTexture(int index,int layer) {
         currentPart.SetTexture(index, layer);
    }
    public void RemoveTexture(int layer) {
         currentPart.RemoveTexture(layer);
    }


    public void SetSkinnable(ISkinnable s) {
        currentSkinnable = s;
        SetCustomizePart(0);
    }

    public void ChangeMesh(int index) {
        currentPart.SetMesh(index);
    }

    public ISkinDataRetriever GetDataRetriever() {
        // Null when the part does not also implement ISkinDataRetriever.
        return currentPart as ISkinDataRetriever;
    }

    public bool HasPart(int type) {
        return currentSkinnable.GetPart(type) != null ? true : false;
    }
    
    public int GetPartType() {
        return currentPart.type;
    }

}
