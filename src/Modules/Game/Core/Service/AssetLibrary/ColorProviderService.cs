/*
 * Resolves Unity Color values for game visuals. Each method turns an integer color index into a
 * ColorLibrary key and looks that key up through _assetLibraryService, a field this class
 * inherits. Each Get...Color method is a switch from index to key for one effect or UI element,
 * and all of them end in GetColor, so every lookup takes the same path. Indices 1 to 6 follow the
 * same order in every table: blue, green, orange, pink, purple, yellow. Where a table has a
 * seventh entry, it is the Trogglehumper one. Some tables have a default key for other indices and
 * some do not.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Service.Base;
using UnityEngine;

namespace Modules.Game.Core.Service.AssetLibrary
{
    /// <summary>
    /// Завязано на существующий ColorLibrary в котором прописаны ресурсы до которых можно достучаться через ключ
    /// </summary>
    public class ColorProviderService : ServiceBase
    {
        /// <summary>
        /// Holds no state of its own; the game context goes to the base class, which supplies the
        /// _assetLibraryService used by every lookup below.
        /// </summary>
        public ColorProviderService(GameContext gameContext)
            : base(gameContext)
        {
        }

        /// <summary>
        /// Single point through which every other method resolves its key; callers may also pass
        /// any ColorLibrary key directly, and get back whatever the asset library returns for it.
        /// </summary>
        public Color     GetColor(string key)
        {
            return _assetLibraryService.GetColor(key);
        }

        public Color GetJarCrashColor(int color)
        {
            // Starts as string.Empty and there is no default branch, so an index outside 1 to 7
            // reaches GetColor with that empty key; for example, color 0 skips every case.
            string key = string.Empty;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.JarCrashBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.JarCrashGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.JarCrashOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.JarCrashPinkColor;
                    break;
                case 5:
                    key = ColorLibrary.JarCrashPurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.JarCrashYellowColor;
                    break;
                case 7:
                    // Index 7 is mapped here and in the two scores tables, but not in the booster
                    // activation or hint tables.
                    key = ColorLibrary.JarCrashTrogglehumperColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetHVBoosterActColor(int color)
        {
            // Only indices 1 to 6 are mapped; 7 and any other value leave the key as string.Empty,
            // unlike GetJarCrashColor.
            string key = string.Empty;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.HVBoosterActivationBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.HVBoosterActivationGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.HVBoosterActivationOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.HVBoosterActivationPinkColor;
                    break;
                case 5:
                    key = ColorLibrary.HVBoosterActivationPurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.HVBoosterActivationYellowColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetBBoosterActColor(int color)
        {
            // Same six-entry table as the HV booster one, with B booster keys and likewise no
            // default.
            string key = string.Empty;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.BBoosterActivationBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.BBoosterActivationGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.BBoosterActivationOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.BBoosterActivationPinkColor;
                    break;
                case 5:
                    key = ColorLibrary.BBoosterActivationPurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.BBoosterActivationYellowColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetSBoosterActColor(int color)
        {
            // Declared without a value because the default branch always assigns one, so every
            // index resolves to a named ColorLibrary key; for example, both 7 and 0 give
            // SBoosterActivationDefaultColor.
            string key;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.SBoosterActivationBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.SBoosterActivationGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.SBoosterActivationOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.SBoosterActivationPinkColor;
                    break;
                case 5:
                    key = ColorLibrary.SBoosterActivationPurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.SBoosterActivationYellowColor;
                    break;
                default:
                    key = ColorLibrary.SBoosterActivationDefaultColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetScoresFaceColor(int color)
        {
            // Covers 1 to 7 plus a default, so this method and GetScoresOutlineColor are the only
            // tables here that map every int to a named key, Trogglehumper included.
            string key;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.ScoresFaceBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.ScoresFaceGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.ScoresFaceOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.ScoresFacePinkColor;
                    break;
                case 5:
                    key = ColorLibrary.ScoresFacePurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.ScoresFaceYellowColor;
                    break;
                case 7:
                    key = ColorLibrary.ScoresFaceTrogglehumperColor;
                    break;
                default:
                    key = ColorLibrary.ScoresFaceDefaultColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetScoresOutlineColor(int color)
        {
            // Mirrors GetScoresFaceColor index for index, so a face and an outline fetched with
            // the same index come from the matching entries of the two key sets.
            string key;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.ScoresOutlineBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.ScoresOutlineGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.ScoresOutlineOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.ScoresOutlinePinkColor;
                    break;
                case 5:
                    key = ColorLibrary.ScoresOutlinePurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.ScoresOutlineYellowColor;
                    break;
                case 7:
                    key = ColorLibrary.ScoresOutlineTrogglehumperColor;
                    break;
                default:
                    key = ColorLibrary.ScoresOutlineDefaultColor;
                    break;
            }

            return GetColor(key);
        }

        public Color GetHintDreamColor(int color)
        {
            // Indices 1 to 6 have their own keys; 7 has no entry here and falls to
            // HintDreamDefaultColor along with every other unmatched value.
            string key;
            switch (color)
            {
                case 1:
                    key = ColorLibrary.HintDreamBlueColor;
                    break;
                case 2:
                    key = ColorLibrary.HintDreamGreenColor;
                    break;
                case 3:
                    key = ColorLibrary.HintDreamOrangeColor;
                    break;
                case 4:
                    key = ColorLibrary.HintDreamPinkColor;
                    break;
                case 5:
                    key = ColorLibrary.HintDreamPurpleColor;
                    break;
                case 6:
                    key = ColorLibrary.HintDreamYellowColor;
                    break;
                default:
                    key = ColorLibrary.HintDreamDefaultColor;
                    break;
            }

            return GetColor(key);
        }
    }
}
