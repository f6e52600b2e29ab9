/*
 * Mediator type for popups; all its behaviour comes from MediatorBase.
 */
namespace Modules.Mediators.Base
{
    public class PopupViewMediator : MediatorBase
    {
    }
}
