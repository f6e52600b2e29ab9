/*
 * Builds ready-to-use actors for the game field: each Get method creates an actor through
 * ActorManagerService.Create from a PrefabLibrary name, so every result comes from the pool and is
 * registered. Sprite-based pieces reuse the generic sprite actor and set a sprite chosen by
 * SpriteProviderService, and colored effects turn a color index into a color through
 * ColorProviderService before applying it. Crash effects that take a level pick one of three
 * prefabs from it. Results are registered actors, so they leave through
 * ActorManagerService.Remove.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Effects.Boosters.Activation;
using Modules.Game.Core.View.Actor.Effects.Boosters.Appearance;
using Modules.Game.Core.View.Actor.Effects.Crash;
using Modules.Game.Core.View.Actor.Effects.Jars;
using Modules.Game.Core.View.Actor.Effects.Plague;
using Modules.Game.Core.View.Actor.Effects.Text;
using Modules.Game.Core.View.Actor.Effects.Tutorial;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;
using m3core.v3.type;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Data.Types.Const.Assets;

namespace Modules.Game.Core.Service.Actor
{
    public class ActorProviderService : ServiceBase
    {
        public ActorProviderService(GameContext gameContext) : base(gameContext)
        {
        }

        // Base
        public GameActor GetContainer()
        {
            // Returns null when the pooled prefab has no component of the requested type, as do
            // the other plain Create calls here.
            var gameActor = _actorManagerService.Create<GameActor>(PrefabLibrary.Container);
            return gameActor;
        }

        public SpriteActor GetSprite()
        {
            var spriteActor = _actorManagerService.Create<SpriteActor>(PrefabLibrary.Sprite);
            return spriteActor;
        }

        // Views
        public TileView GetTileView()
        {
            var tileView = _actorManagerService.Create<TileView>(PrefabLibrary.TileView);
            return tileView;
        }

        public ElementView GetElementView()
        {
            var elementView = _actorManagerService.Create<ElementView>(PrefabLibrary.ElementView);
            return elementView;
        }

        // Sprites
        public SpriteActor GetTileCell()
        {
            // Tile pieces share one sprite prefab; only the assigned sprite differs between them.
            var sprite = _spriteProviderService.GetTileCellSprite();
            var spriteActor = GetSprite();
            spriteActor.SetSprite(sprite);
            return spriteActor;
        }

        public SpriteActor GetTileBase(int level)
        {
            // The level goes to the sprite provider, which picks the base sprite; the actor is the
            // same generic sprite prefab.
            var sprite = _spriteProviderService.GetTileBaseSprite(level);
            var spriteActor = GetSprite();
            spriteActor.SetSprite(sprite);
            return spriteActor;
        }

        public SpriteActor GetTileBottomArrow()
        {
            var sprite = _spriteProviderService.GetTileBottomArrow();
            var spriteActor = GetSprite();
            spriteActor.SetSprite(sprite);
            return spriteActor;
        }

        public SpriteActor GetElement(int color, TypePower power, TypeElement type, int level)
        {
            // The sprite depends on all four of color, power, type and level.
            var sprite = _spriteProviderService.GetElementSprite(color, power, type, level);
            var spriteActor = GetSprite();
            spriteActor.SetSprite(sprite);
            return spriteActor;
        }

        // Effects
        public EffectActor GetPortal()
        {
            // Effects created without a color or sprite argument keep whatever the prefab carries.
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.Portal);
            return effect;
        }

        public EffectActor GetBottomRow()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.BottomRow);
            return effect;
        }

        public JarCrash GetJarSimpleCrash(int color)
        {
            // The color is looked up before the actor is created and applied to it right after.
            var jarCrashColor = _colorProviderService.GetJarCrashColor(color);
            var effect = _actorManagerService.Create<JarCrash>(PrefabLibrary.JarCrash);
            effect.SetColor(jarCrashColor);
            return effect;
        }

        public CustomExplosionCrash GetBaseCrash(int level)
        {
            string prefabName = string.Empty;
            // Levels 0, 1 and 2 pick Base1Crash, Base2Crash and Base3Crash; any other level keeps
            // the name set above and passes it to Create as is.
            switch (level)
            {
                case 0:
                    prefabName = PrefabLibrary.Base1Crash;
                    break;
                case 1:
                    prefabName = PrefabLibrary.Base2Crash;
                    break;
                case 2:
                    prefabName = PrefabLibrary.Base3Crash;
                    break;
            }
            var effect = _actorManagerService.Create<CustomExplosionCrash>(prefabName);
            return effect;
        }

        public CustomExplosionCrash GetStoneCrash()
        {
            var effect = _actorManagerService.Create<CustomExplosionCrash>(PrefabLibrary.StoneCrash);
            return effect;
        }

        public CustomExplosionCrash GetLockCrash()
        {
            var effect = _actorManagerService.Create<CustomExplosionCrash>(PrefabLibrary.LockCrash);
            return effect;
        }

        public CustomExplosionCrash GetFreezeCrash(int level)
        {
            string prefabName = string.Empty;
            // Same mapping as GetBaseCrash, to Freeze1Crash through Freeze3Crash; other levels
            // keep the name set above.
            switch (level)
            {
                case 0:
                    prefabName = PrefabLibrary.Freeze1Crash;
                    break;
                case 1:
                    prefabName = PrefabLibrary.Freeze2Crash;
                    break;
                case 2:
                    prefabName = PrefabLibrary.Freeze3Crash;
                    break;
            }
            var effect = _actorManagerService.Create<CustomExplosionCrash>(prefabName);
            return effect;
        }

        public CustomExplosionCrash GetStopperCrash()
        {
            var effect = _actorManagerService.Create<CustomExplosionCrash>(PrefabLibrary.StopperCrash);
            return effect;
        }

        public PlagueTransformation GetPlagueCrash()
        {
            // Plague crash and spawn share the PlagueTransformation type and differ only in
            // prefab.
            var effect = _actorManagerService.Create<PlagueTransformation>(PrefabLibrary.PlagueCrash);
            return effect;
        }

        public PlagueTransformation GetPlagueSpawn()
        {
            var effect = _actorManagerService.Create<PlagueTransformation>(PrefabLibrary.PlagueSpawn);
            return effect;
        }

        public HVBBoosterAppFlash GetHVBBoosterAppFlash(int color)
        {
            // Uses the same color lookup as GetHVBoosterActRay, so for one color index both
            // effects get the same color.
            var hvbBoosterColor = _colorProviderService.GetHVBoosterActColor(color);
            var effect = _actorManagerService.Create<HVBBoosterAppFlash>(PrefabLibrary.HVBBoosterAppFlash);
            effect.SetColor(hvbBoosterColor);
            return effect;
        }

        public EffectActor GetCBoosterAppFlash()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.CBoosterAppFlash);
            return effect;
        }

        public SBoosterAppFlash GetSBoosterAppFlash()
        {
            // Takes no arguments and always uses the BOOSTER_SUPER jewel sprite at color 0 and
            // level 0.
            var sprite = _spriteProviderService.GetElementSprite(0, TypePower.BOOSTER_SUPER, TypeElement.JEWEL, 0);
            var effect = _actorManagerService.Create<SBoosterAppFlash>(PrefabLibrary.SBoosterAppFlash);
            effect.SetSprite(sprite);
            return effect;
        }

        public EffectActor GetHVBoosterActRay(int color)
        {
            var hvbBoosterColor = _colorProviderService.GetHVBoosterActColor(color);
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.HVBoosterActRay);
            effect.SetColor(hvbBoosterColor);
            return effect;
        }

        public BBoosterActExplosion GetBBoosterActExplosion(int color)
        {
            var bBoosterActExplosionColor = _colorProviderService.GetBBoosterActColor(color);
            var effect = _actorManagerService.Create<BBoosterActExplosion>(PrefabLibrary.BBoosterActExplosion);
            effect.SetColor(bBoosterActExplosionColor);
            return effect;
        }

        public SBoosterActSwirl GetSBoosterActSwirl(int color)
        {
            // The color comes from GetSBoosterActColor.
            var hvbBoosterColor = _colorProviderService.GetSBoosterActColor(color);
            var effect = _actorManagerService.Create<SBoosterActSwirl>(PrefabLibrary.SBoosterActSwirl);
            effect.SetColor(hvbBoosterColor);
            return effect;
        }

        public SBoosterActSwirl GetSSComboActSwirl()
        {
            // Same type as the S booster swirl but a different prefab, and no color is set, so it
            // keeps the prefab's own.
            var effect = _actorManagerService.Create<SBoosterActSwirl>(PrefabLibrary.SSComboActSwirl);
            return effect;
        }

        public EffectActor GetFrobscottleBubble()
        {
            // This method and the four that follow differ only in the prefab they create.
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.FrobscottleBubble);
            return effect;
        }

        public EffectActor GetSnozzcumberSplash()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.SnozzcumberSplash);
            return effect;
        }

        public EffectActor GetLORVOZANet()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.LORVOZANet);
            return effect;
        }

        public EffectActor GetLORVOZACase()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.LORVOZACase);
            return effect;
        }

        public EffectActor GetLORVOZATrumpet()
        {
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.LORVOZATrumpet);
            return effect;
        }

        public PowerText GetScoresText(int color)
        {
            // Face and outline colors come from two separate lookups on the same color index.
            var scoresTextFaceColor = _colorProviderService.GetScoresFaceColor(color);
            var scoresTextOutlineColor = _colorProviderService.GetScoresOutlineColor(color);
            var effect = _actorManagerService.Create<PowerText>(PrefabLibrary.ScoresText);
            effect.SetColor(scoresTextFaceColor);
            effect.SetOutlineColor(scoresTextOutlineColor);
            // The underlay reuses the outline color rather than a lookup of its own.
            effect.SetUnderlayColor(scoresTextOutlineColor);
            return effect;
        }

        public EffectActor GetHintDream(int color)
        {
            // The color is applied after Create, as in the other colored effects.
            var hintHDreamColor = _colorProviderService.GetHintDreamColor(color);
            var effect = _actorManagerService.Create<EffectActor>(PrefabLibrary.HintDream);
            effect.SetColor(hintHDreamColor);
            return effect;
        }
        
        public GameActor GetHighlight(HighlightType highlightType)
        {
            GameActor actor = null;
            // Only HighlightType.Basic is handled; any other type returns null.
            switch (highlightType)
            {
                case HighlightType.Basic:
                    Sprite sprite = _spriteProviderService.GetSprite(SpriteLibrary.HighlightBasicFull);
                    // A missing sprite also yields null instead of a sprite actor without a
                    // sprite, so callers get null in both cases.
                    if (sprite != null)
                    {
                        var spriteActor = GetSprite();
                        spriteActor.SetSprite(sprite);

                        actor = spriteActor;
                    }
                    break;
            }
            return actor;
        }
        public TutorialPointer GetTutorialPointer()
        {
            // Created like the plain effects, with no color or sprite set.
            var effect = _actorManagerService.Create<TutorialPointer>(PrefabLibrary.TutorialPointer);
            return effect;
        }
    }
}
