/*
 * Value object that gathers every settings group needed to initialize a game. The same
 * HintsSettings type is used twice, once for regular hints and once for tutorial hints, so each
 * can be tuned separately.
 */
using Modules.Game.Core.Data.Objects.Settings;

namespace Modules.Game.Core.Data.Objects.VO.Initialize
{
    public class InitializeGameVO
    {
        #region Fields

        public DebugSettings DebugSettings;
        public CoreSettings CoreSettings;
        public PoolSettings PoolSettings;
        public AssetLibrarySettings AssetLibrarySettings;
        public HintsSettings HintsSettings;
        public HintsSettings TutorialHintsSettings;
        public InputSettings InputSettings;
        public FieldSettings FieldSettings;

        #endregion Fields
    }
}
