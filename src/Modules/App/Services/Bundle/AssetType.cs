/*
 * Numbers asset kinds from TextAsset = 1 through SceneAsset = 6, keeping 0 for None.
 */
using Modules.App.Services.State.Types;

namespace Modules.App.Services.Bundle
{
    public enum AssetType
    {
        None = 0,

        TextAsset = 1,

        Texture2D = 2,
        AudioClip = 3,

        GameObject = 4,
        Material = 5,

        SceneAsset = 6
    }
}
