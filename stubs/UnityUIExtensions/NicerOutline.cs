// Stand-in for UnityEngine.UI.Extensions (Unity UI Extensions package): the outline effect holds its colour; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : EventSystems.UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }
}
