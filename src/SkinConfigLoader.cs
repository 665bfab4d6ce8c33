/*
 * On Start, applies the stored vehicle config to renderers under this object. It loads each part's
 * texture from Resources and takes its color from SkinDataBase.
 */
using UnityEngine;

public class SkinConfigLoader : MonoBehaviour
{
    public void Start()
    {
        LoadConfig();
    }
    public void LoadConfig()
    {
        SkinConfigCollection col = GlobalGameManager.CurrentVehicleConfig;
        Transform t = transform;

        // Without a stored config, the object keeps its default look.
        if (GlobalGameManager.CurrentVehicleConfig == null) return;

        for (int i = 0; i < col.Configs.Length; i++)
        {
            SkinConfig cfg = col.Configs[i];
            if (cfg == null) continue;

            Texture texture = Resources.Load<Texture>(cfg.TexturePath);

            // Targets are child paths resolved under this transform, and every target gets the
            // same texture.
            for (int j = 0; j < cfg.Targets.Length; j++)
            {
                Transform target = t.Find(cfg.Targets[j]);
                Renderer r = target.GetComponent<Renderer>();

                r.material.SetTexture("_MainTex", texture);
                // A part saved without a colour (-1) keeps its own.
                if (cfg.ColorIndex < 0) continue;

                Color color;
                // The color is looked up by bundle, then by the saved MeshIndex, then by
                // ColorIndex; when that entry has no colors, white is used.
                if (SkinDataBase.Inst.database[cfg.BundleName].Colors[cfg.MeshIndex].Colors.Length > 0)
                { 
                    color = SkinDataBase.Inst.database[cfg.BundleName].Colors[cfg.MeshIndex].Colors[cfg.ColorIndex];
                }
                else color = Color.white;

                // The trail part is coloured through its ParticleSystem instead of the material.
                if (cfg.PartCategory == (int)PlaneSkinType.Trail)
                {
                    r.GetComponent<ParticleSystem>().startColor = color;
                }
                else
                {
                    r.material.SetColor("_Color", color);
                }
            }
        }
    }
}
