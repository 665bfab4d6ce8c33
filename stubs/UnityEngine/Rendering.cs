// Stand-in of the Unity engine: rendering assets and components, particles, camera, canvas and
// gizmos. Nothing is drawn; each keeps the state the scripts set and reports it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An image asset.</summary>
    public class Texture : Object
    {
    }

    /// <summary>A 2D image asset (what Resources.Load gives for an image file).</summary>
    public class Texture2D : Texture
    {
    }

    /// <summary>A 2D image asset for the UI.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A mesh asset; only its number of sub-meshes is kept.</summary>
    public class Mesh : Object
    {
        int m_SubMeshCount = 1;

        public int subMeshCount
        {
            get { return m_SubMeshCount; }
            set { m_SubMeshCount = value; }
        }
    }

    /// <summary>A material: colours, textures and texture offsets by shader property name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        /// <summary>A copy of source with its name and all its properties.</summary>
        public Material(Material source)
        {
            this.name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        /// <summary>The colour last set under name, or (0, 0, 0, 0).</summary>
        public Color GetColor(string name)
        {
            Color value;
            m_Colors.TryGetValue(name, out value);
            return value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        /// <summary>The texture last set under name, or null.</summary>
        public Texture GetTexture(string name)
        {
            Texture value;
            m_Textures.TryGetValue(name, out value);
            return value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_TextureOffsets[name] = value;
        }

        /// <summary>The offset last set under name, or (0, 0).</summary>
        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            m_TextureOffsets.TryGetValue(name, out value);
            return value;
        }
    }

    /// <summary>
    /// Base of the renderers. sharedMaterial(s) are the assigned materials; material and
    /// materials give this renderer its own copies, made on first access and kept in place of
    /// the shared ones, as Unity does.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        Material[] m_Materials = new Material[0];

        // Which slots already hold this renderer's own copy; not serialized, so a copy made by
        // Instantiate makes its own copies again.
        bool[] m_Owned;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] slots = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                slots[0] = value;
                m_Materials = slots;
                if (m_Owned != null && m_Owned.Length > 0)
                {
                    m_Owned[0] = false;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Owned = null;
            }
        }

        /// <summary>This renderer's own copy of its first material (null when it has none).</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? OwnMaterial(0) : null; }
        }

        /// <summary>This renderer's own copies of all its materials, in a new array.</summary>
        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = OwnMaterial(i);
                }
                return result;
            }
        }

        Material OwnMaterial(int index)
        {
            if (m_Owned == null || m_Owned.Length != m_Materials.Length)
            {
                m_Owned = new bool[m_Materials.Length];
            }
            Material shared = m_Materials[index];
            if (shared == null || m_Owned[index])
            {
                return shared;
            }
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            // The array may be shared with the object this one was copied from: replace, not write.
            Material[] slots = (Material[])m_Materials.Clone();
            slots[index] = copy;
            m_Materials = slots;
            m_Owned[index] = true;
            return copy;
        }
    }

    /// <summary>Draws the mesh of the MeshFilter beside it.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds the mesh a MeshRenderer draws.</summary>
    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    /// <summary>
    /// A particle system: its start settings and its play state. Play, Stop and Pause act on the
    /// child systems too unless withChildren is false.
    /// </summary>
    public class ParticleSystem : Component
    {
        [SerializeField]
        Color m_StartColor = Color.white;
        [SerializeField]
        float m_StartSpeed = 5f;
        [SerializeField]
        bool m_EnableEmission = true;

        bool m_Playing;
        bool m_Paused;

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public float startSpeed
        {
            get { return m_StartSpeed; }
            set { m_StartSpeed = value; }
        }

        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Playing = true;
                system.m_Paused = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Playing = false;
                system.m_Paused = false;
            }
        }

        /// <summary>A playing system pauses; Play resumes it.</summary>
        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Paused = system.m_Paused || system.m_Playing;
                system.m_Playing = false;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }
    }

    /// <summary>
    /// A perspective camera looking along its transform's forward (+z). Camera.main is the
    /// enabled Camera on the active object tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_FieldOfView = 60f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                Camera camera = go != null ? go.GetComponent<Camera>() : null;
                return camera != null && camera.enabled ? camera : null;
            }
        }

        /// <summary>
        /// Viewport point of a world position: x and y from 0 (left, bottom) to 1 (right, top)
        /// inside the view, z the distance in world units in front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }
    }

    /// <summary>The root of a UI hierarchy.</summary>
    public class Canvas : Behaviour
    {
    }

    /// <summary>Alpha and input settings for a UI object and its children.</summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        float m_Alpha = 1f;
        [SerializeField]
        bool m_Interactable = true;
        [SerializeField]
        bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value; }
        }

        /// <summary>False makes the Selectables in the group and below it non-interactable.</summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }

    /// <summary>Editor drawing helpers; the draw calls do nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
        }
    }
}
