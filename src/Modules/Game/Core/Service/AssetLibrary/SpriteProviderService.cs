/*
 * Turns descriptions of game elements into Unity Sprite assets from SpriteLibrary keys, resolved
 * through the inherited _assetLibraryService. GetElementSprite is the entry point for a whole
 * element: it branches on TypeElement and hands off to the narrower helpers, which each pick a key
 * and call GetSprite. Gem sprites depend on both a color index and a TypePower, while hindrance
 * and tile sprites depend on a level or on nothing. Only GetElementSprite can return null without
 * consulting the library, which happens when the element type has no branch.
 */
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Service.Base;
using UnityEngine;

namespace Modules.Game.Core.Service.AssetLibrary
{
    /// <summary>
    /// Завязано на существующий SpriteLibrary в котором прописаны ресурсы до которых можно достучаться через ключ
    /// </summary>
    public class SpriteProviderService : ServiceBase
    {
        public SpriteProviderService(GameContext gameContext)
            : base(gameContext)
        {
        }

        /// <summary>
        /// Every helper funnels through this lookup, so it is the one place where a key becomes a
        /// Sprite.
        /// </summary>
        public Sprite     GetSprite(string key)
        {
            return _assetLibraryService.GetSprite(key);
        }

        /// <summary>
        /// Fixed key, so the result never varies between calls.
        /// </summary>
        public Sprite GetTileCellSprite()
        {
            return GetSprite(SpriteLibrary.TileCell);
        }

        public Sprite GetTileBaseSprite(int level)
        {
            // Levels 1 to 3 only; any other level leaves the key as string.Empty when it is looked
            // up.
            string key = string.Empty;
            switch (level)
            {
                case 1:
                    key = SpriteLibrary.TileBase1;
                    break;
                case 2:
                    key = SpriteLibrary.TileBase2;
                    break;
                case 3:
                    key = SpriteLibrary.TileBase3;
                    break;
            }

            return GetSprite(key);
        }

        public Sprite GetTileBottomArrow()
        {
            return GetSprite(SpriteLibrary.TileBottomArrow);
        }

        public Sprite GetGemSprite(int color, TypePower power)
        {
            // The outer switch picks the sprite family by power, and the inner switches pick the
            // color within that family.
            string key = string.Empty;

            switch (power)
            {
                case TypePower.NO_POWER:
                    switch (color)
                    {
                        case 1:
                            key = SpriteLibrary.GemJarBlue;
                            break;
                        case 2:
                            key = SpriteLibrary.GemJarGreen;
                            break;
                        case 3:
                            key = SpriteLibrary.GemJarOrange;
                            break;
                        case 4:
                            key = SpriteLibrary.GemJarPink;
                            break;
                        case 5:
                            key = SpriteLibrary.GemJarPurple;
                            break;
                        case 6:
                            key = SpriteLibrary.GemJarYellow;
                            break;
                        case 7:
                            // Color 7 has a sprite only when there is no power; the line and bomb
                            // booster tables stop at 6, so, for example, color 7 with
                            // BOOSTER_LINE_HOR leaves the key empty.
                            key = SpriteLibrary.GemJarTrogglehumpers;
                            break;
                    }
                    break;
                case TypePower.BOOSTER_LINE_HOR:
                    switch (color)
                    {
                        case 1:
                            key = SpriteLibrary.GemHBoosterBlue;
                            break;
                        case 2:
                            key = SpriteLibrary.GemHBoosterGreen;
                            break;
                        case 3:
                            key = SpriteLibrary.GemHBoosterOrange;
                            break;
                        case 4:
                            key = SpriteLibrary.GemHBoosterPink;
                            break;
                        case 5:
                            key = SpriteLibrary.GemHBoosterPurple;
                            break;
                        case 6:
                            key = SpriteLibrary.GemHBoosterYellow;
                            break;
                    }
                    break;
                case TypePower.BOOSTER_LINE_VER:
                    switch (color)
                    {
                        case 1:
                            key = SpriteLibrary.GemVBoosterBlue;
                            break;
                        case 2:
                            key = SpriteLibrary.GemVBoosterGreen;
                            break;
                        case 3:
                            key = SpriteLibrary.GemVBoosterOrange;
                            break;
                        case 4:
                            key = SpriteLibrary.GemVBoosterPink;
                            break;
                        case 5:
                            key = SpriteLibrary.GemVBoosterPurple;
                            break;
                        case 6:
                            key = SpriteLibrary.GemVBoosterYellow;
                            break;
                    }
                    break;
                case TypePower.BOOSTER_BOMB_3x3:
                    switch (color)
                    {
                        case 1:
                            key = SpriteLibrary.GemBBoosterBlue;
                            break;
                        case 2:
                            key = SpriteLibrary.GemBBoosterGreen;
                            break;
                        case 3:
                            key = SpriteLibrary.GemBBoosterOrange;
                            break;
                        case 4:
                            key = SpriteLibrary.GemBBoosterPink;
                            break;
                        case 5:
                            key = SpriteLibrary.GemBBoosterPurple;
                            break;
                        case 6:
                            key = SpriteLibrary.GemBBoosterYellow;
                            break;
                    }
                    break;
                // Cluster and super boosters have a single sprite each, so the color argument is
                // ignored for them.
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    key = SpriteLibrary.GemCBooster;
                    break;
                case TypePower.BOOSTER_SUPER:
                    key = SpriteLibrary.GemSBooster;
                    break;
            }

            // A power without a case here, or a color missing from its inner table, reaches
            // GetSprite with string.Empty.
            return GetSprite(key);
        }

        public Sprite GetHindranceStoneSprite()
        {
            return GetSprite(SpriteLibrary.HindranceStone);
        }

        public Sprite GetHindranceStopperSprite()
        {
            return GetSprite(SpriteLibrary.HindranceStopper);
        }

        public Sprite GetHindranceLockSprite()
        {
            return GetSprite(SpriteLibrary.HindranceLock);
        }

        public Sprite GetHindranceFreezeSprite(int level)
        {
            // Freeze levels 1 to 3 map to separate sprites; other levels leave the key empty.
            string key = string.Empty;
            switch (level)
            {
                case 1:
                    key = SpriteLibrary.HindranceFreeze1;
                    break;
                case 2:
                    key = SpriteLibrary.HindranceFreeze2;
                    break;
                case 3:
                    key = SpriteLibrary.HindranceFreeze3;
                    break;
            }

            return GetSprite(key);
        }

        public Sprite GetGemBottomSprite(int type)
        {
            // Initialised to GemBottom rather than left empty, so type 1 and any value outside 2
            // to 4 both give GemBottom; for example, type 9 returns the same sprite as type 1.
            string key = SpriteLibrary.GemBottom;
            switch (type)
            {
                case 1:
                    key = SpriteLibrary.GemBottom;
                    break;
                case 2:
                    key = SpriteLibrary.GemBottom1;
                    break;
                case 3:
                    key = SpriteLibrary.GemBottom2;
                    break;
                case 4:
                    key = SpriteLibrary.GemBottom3;
                    break;
            }
            return GetSprite(key);
        }

        public Sprite GetHindrancePlagueSprite()
        {
            // Always the first plague sprite; this method takes no level.
            return GetSprite(SpriteLibrary.HindrancePlague1);
        }

        public Sprite GetElementSprite(int color, TypePower power, TypeElement type, int level)
        {
            // Stays null for any TypeElement without a case, and that null is returned without a
            // library lookup.
            Sprite result = null;

            switch (type)
            {
                case TypeElement.JEWEL:
                    // Jewels and Trogglehumpers share the gem path: color and power choose the
                    // sprite, and level is unused.
                    result = GetGemSprite(color, power);
                    break;
                case TypeElement.TROGGLEHUMPERS:
                    result = GetGemSprite(color, power);
                    break;
                case TypeElement.STONE:
                    result = GetHindranceStoneSprite();
                    break;
                case TypeElement.LOCKED:
                    result = GetHindranceLockSprite();
                    break;
                case TypeElement.FREEZE:
                    // level is read only for FREEZE and SUBSTRATE, where it is passed on as the
                    // freeze stage or the tile base index.
                    result = GetHindranceFreezeSprite(level);
                    break;
                case TypeElement.SUBSTRATE:
                    result = GetTileBaseSprite(level);
                    break;
                case TypeElement.GRAB:
                    // The four GRAB variants pass 1 to 4 to GetGemBottomSprite, which map in turn
                    // to GemBottom, GemBottom1, GemBottom2 and GemBottom3.
                    result = GetGemBottomSprite(1);
                    break;
                case TypeElement.GRAB_1:
                    result = GetGemBottomSprite(2);
                    break;
                case TypeElement.GRAB_2:
                    result = GetGemBottomSprite(3);
                    break;
                case TypeElement.GRAB_3:
                    result = GetGemBottomSprite(4);
                    break;
                case TypeElement.PLAGUE:
                    result = GetHindrancePlagueSprite();
                    break;
                case TypeElement.STOPPER:
                    result = GetHindranceStopperSprite();
                    break;
            }

            return result;
        }
    }
}
