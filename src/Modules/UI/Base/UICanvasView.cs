/*
 * Adds nothing to UIOrientationControlView; a canvas view behaves exactly like it.
 */
namespace Modules.UI.Base
{
    public class UICanvasView : UIOrientationControlView
    {

    }
}
