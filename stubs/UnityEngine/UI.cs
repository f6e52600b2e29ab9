// Stand-in for UnityEngine.UI and UnityEngine.EventSystems (Unity UI): controls hold their values and invoke their listeners; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public abstract class Graphic : UIBehaviour, IRequiresRectTransform
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        // Text sizes itself to the text's length at a nominal 10 units per character.
        public override void SetNativeSize() { if (rectTransform != null) rectTransform.sizeDelta = new Vector2((text ?? "").Length * 10, 20); }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
        float _fill = 1f;
        public override void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
    }

    public class Selectable : UIBehaviour, IRequiresRectTransform
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool _isOn;
        ToggleGroup _group;
        public ToggleGroup group
        {
            get => _group;
            set { _group?.Unregister(this); _group = value; _group?.Register(this); if (_isOn) _group?.NotifyOn(this); }
        }
        // Setting a new value tells the listeners; turning one on turns off the others in its group.
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                if (!value && _group != null && !_group.allowSwitchOff && _group.ActiveToggles().All(t => t == this)) return;
                _isOn = value;
                if (value) _group?.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> _toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal void Register(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        internal void Unregister(Toggle t) => _toggles.Remove(t);
        internal void NotifyOn(Toggle on) { foreach (var t in _toggles.ToList()) if (t != on && t.isOn) { bool keep = allowSwitchOff; allowSwitchOff = true; t.isOn = false; allowSwitchOff = keep; } }
        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn);
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in _toggles.ToList()) t.isOn = false; allowSwitchOff = keep; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        string _text = "";
        public string text
        {
            get => _text;
            set { value ??= ""; if (_text == value) return; _text = value; onValueChanged.Invoke(value); }
        }
    }

    public abstract class LayoutGroup : UIBehaviour, IRequiresRectTransform { }

    public class GridLayoutGroup : LayoutGroup
    {
        public int constraintCount { get; set; } = 2;
    }

    public class ScrollRect : UIBehaviour, IRequiresRectTransform
    {
        /// <summary>
        /// Rebuild does nothing in this stub, while Unity's ScrollRect refreshes its content bounds
        /// and scrollbars here after layout.
        /// </summary>
        public void Rebuild(CanvasUpdate executing) { }
    }
}
