/*
 * Mediator type for panels; it adds nothing to MediatorBase.
 */
namespace Modules.Mediators.Base
{
    public class PanelViewMediator : MediatorBase
    {
    }
}
