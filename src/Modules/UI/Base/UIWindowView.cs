/*
 * Adds nothing to UIScreenView; windows share its show and hide behaviour.
 */
namespace Modules.UI.Base
{
    public class UIWindowView : UIScreenView
    {

    }


}
