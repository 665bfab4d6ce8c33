/*
 * Gathers the skinnable parts on the vehicle's root object into a dictionary keyed by each part's
 * type, so customisers can fetch a part by type. While collecting at Start, it writes each part
 * target's path of names below the vehicle root into that part.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SkinnableVehicle : MonoBehaviour, ISkinnable {

    public VehicleCategory CategoryType;

    private Dictionary<int, ISkin> skinnableObjects;

	// Use this for initialization
    void Awake(){
        
        // Created in Awake so AddSkinnable works before Start collects the parts.
        skinnableObjects = new Dictionary<int, ISkin>();
    }
	void Start () {
        CollectAllSkinnableParts();

    
	}
	
    public Dictionary<int,ISkin> skins{
        get { return skinnableObjects; }
    }

    public void AddSkinnable(ISkin s,int type) {
        // Dictionary.Add throws on a type already present, so parts on one vehicle need distinct
        // types.
        skinnableObjects.Add(type,s);
    }

    public ISkin GetPart(int type) {
        
        ISkin s;
        // Leaves s null for an unknown type.
        skinnableObjects.TryGetValue(type, out s);
        
        return s;
    }
    public void RemoveSkinnable(int type) {
        skinnableObjects.Remove(type);
    }


    public void CollectAllSkinnableParts() {
        // Only components on this object are scanned, not on its children.
        var allMB = GetComponents<MonoBehaviour>();
        var allSkinnables = (from a in allMB
                            where a.GetType().GetInterfaces().Any(k=>k==typeof(ISkin))
                            select (ISkin)a).ToArray();
       for(int i=0;i<allSkinnables.Length;i++){
                var item = allSkinnables[i];
                var basePath = transform;
                for (var j = 0; j<item.Targets.Length;j++) {
                    var findPath = item.Targets[j].gameObject.transform.parent;
                    var key = item.Targets[j].gameObject.name;
                    // Prepends parent names up to but not including the root, e.g. a target Left
                    // under Wing under Body gets Body/Wing/Left.
                    while (findPath != null && findPath != basePath) {
                        if (findPath != null)
                            key = findPath.name + "/" + key;
                        findPath = findPath.parent;
                    }
                    // The part's array must have a slot for every target.
                    item.GameObjectPath[j] = key;
                }
                AddSkinnable(allSkinnables[i], allSkinnables[i].type);
        }
    }

    public int GetCategoryType(){ 
        return (int)CategoryType; }
}
