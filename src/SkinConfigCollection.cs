/*
 * Serializable per-vehicle list of part configs, indexed by part type.
 */
using UnityEngine;

[System.Serializable]
public class SkinConfigCollection
{
    public SkinConfig[] Configs;
}
