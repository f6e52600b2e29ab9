
/*
 * Numbers the name-change types from 1 to 4, with NO_TYPE = 0.
 */
namespace Modules.App.Services.Network
{
    public enum CarmaTypeChange
    {
        NO_TYPE = 0,

        NAME_TYPE_1 = 1,
        NAME_TYPE_2 = 2,
        NAME_TYPE_3 = 3,
        NAME_TYPE_4 = 4
    }
}
