
/*
 * Numbers message resource kinds, Life = 1 and Phizzwizard = 2, with None = 0.
 */
namespace Modules.App.Services.State.Types
{
    public enum MessageResourceType
    {
        None = 0,

        Life = 1,
        Phizzwizard = 2
    }
}
