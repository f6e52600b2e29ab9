
/*
 * Numbers the tip kinds, with None = 0, which is the value of an uninitialized field of this type.
 */
namespace Modules.App.Domain.Types
{
    public enum TipType
    {
        None = 0,
        PowerUpCase = 1,

        /// <summary>
        /// Values 2–5 cover boosters and their combo, and values 1 and 6–9 cover power-ups.
        /// </summary>
        BoosterBomb = 2,
        BoosterCluster = 3,
        BoosterSuper = 4,

        BoostersCombo = 5,

        PowerUpFrobscottle = 6,
        PowerUpNet = 7,
        PowerUpSnozzcumber = 8,
        PowerUpTrumpet = 9,
    }
}
