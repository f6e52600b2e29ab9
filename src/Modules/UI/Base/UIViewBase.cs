using Common.Tools.Behaviour;

namespace Modules.UI.Base
{
    /// <summary>
    /// Base of every view: showing and hiding a view turns its GameObject on and off.
    /// </summary>
    public class UIViewBase : CachedBehaviour
    {
        protected override void Initialize()
        {
            base.Initialize();
        }

        public virtual void Show()
        {
            SetVisible(true);
        }

        public virtual void Hide()
        {
            SetVisible(false);
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }
    }
}
