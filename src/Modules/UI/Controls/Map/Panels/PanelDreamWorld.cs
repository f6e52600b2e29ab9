/*
 * A view type with no members beyond those inherited from UIViewBase.
 */
using Modules.UI.Base;

namespace Modules.UI.Controls.Map.Panels
{
    public class PanelDreamWorld : UIViewBase
    {

    }
}
