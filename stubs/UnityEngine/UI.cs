// Stand-in of the Unity engine: UnityEngine.UI, the UI components the scripts use, and the
// immediate-mode GUIContent. Nothing is drawn; each component keeps its state in serialized
// fields, so a prefab's copy keeps it too.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of everything on a canvas that has a colour.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>A Graphic that a mask could clip.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>A text label.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        string m_Text = string.Empty;

        /// <summary>The label's text; null is kept as the empty string.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    /// <summary>Shows a sprite, possibly only a filled part of it.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>The shown part, 0 to 1; other values are clamped.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    /// <summary>Shows a texture through a UV rectangle.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        Texture m_Texture;
        [SerializeField]
        Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>The part of the texture shown, in UV units; (0, 0, 1, 1) shows all of it.</summary>
        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }

    /// <summary>Base of the controls the user can operate.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// True when interactable and no enabled CanvasGroup on this object or a parent is
        /// non-interactable.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>A button: a click calls onClick while it is active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    /// <summary>Drop-shadow effect on a Graphic.</summary>
    public class Shadow : UIBehaviour
    {
        [SerializeField]
        Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    /// <summary>Outline effect on a Graphic.</summary>
    public class Outline : Shadow
    {
    }
}

namespace UnityEngine
{
    /// <summary>A label of the immediate-mode GUI: only its text is kept.</summary>
    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }
}
