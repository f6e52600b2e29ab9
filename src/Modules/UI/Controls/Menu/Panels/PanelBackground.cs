/*
 * An orientation-aware view type that adds no members of its own.
 */
using Modules.UI.Base;

namespace Modules.UI.Controls.Menu.Panels
{
    public class PanelBackground : UIOrientationControlView
    {
    }
}
