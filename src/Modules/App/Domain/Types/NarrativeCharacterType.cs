
/*
 * Numbers the narrative characters, keeping None = 0 as the default value.
 */
namespace Modules.App.Domain.Types
{
    public enum NarrativeCharacterType 
    {
        None = 0,
        LORVOZA = 1,
        Sophie = 2
    }
}
