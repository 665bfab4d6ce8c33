using UnityEngine;

//controller class for skins. When skin changes etc. replaces the model with the spcified path
//id is related to a specific model like the body, wing or tail etc.
//path(pre/sufix) for the prefab is specified in XML
public class AirCraftSkinnablePart : SkinnablePart
{
    public PlaneSkinType PartType;

    void OnValidate()
    {
        id = (int)PartType;
    }

    /// <summary>
    /// Sets the id again at runtime because OnValidate only runs in the editor.
    /// </summary>
    void Start()
    {
        id = (int)PartType;
    }
}
