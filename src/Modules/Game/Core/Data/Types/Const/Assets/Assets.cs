/*
 * Holds the string keys of color, material, mesh, prefab and sprite assets, as five classes of
 * static readonly fields. Nothing here loads anything: callers pass these strings on to an asset
 * lookup, so a changed value must still match the id that lookup knows. Keys mostly follow the
 * field name in lowercase snake_case, with color, variant or letter suffixes; for example
 * BackdropFaceBorderBLR maps to backdrop_face_border_b_l_r. The same key string may appear in more
 * than one library, as tile_cell does in MeshLibrary and SpriteLibrary. Many prefab keys line up
 * with a same-named duration in AnimationConfigs, an FX label in EntityLabels and a depth in
 * SortingLayers.
 */
namespace Modules.Game.Core.Data.Types.Const.Assets
{
    /// <summary>
    /// Color keys come in sets per effect, and every set covers the same six colors: blue, green,
    /// orange, pink, purple and yellow. Some sets add a default or trogglehumper key, so code that
    /// picks a key by color and effect must only ask for variants that set has.
    /// </summary>
    public class ColorLibrary
    {
        public static readonly string JarCrashBlueColor             = "jar_crash_blue";
        public static readonly string JarCrashGreenColor            = "jar_crash_green";
        public static readonly string JarCrashOrangeColor           = "jar_crash_orange";
        public static readonly string JarCrashPinkColor             = "jar_crash_pink";
        public static readonly string JarCrashPurpleColor           = "jar_crash_purple";
        public static readonly string JarCrashYellowColor           = "jar_crash_yellow";
        /// <summary>
        /// The trogglehumper variant exists only in the jar crash and the two scores sets, not in
        /// the booster or hint dream sets.
        /// </summary>
        public static readonly string JarCrashTrogglehumperColor     = "jar_crash_trogglehumper";

        /// <summary>
        /// The HV and B booster sets have only the six colors and no default key, unlike the S
        /// booster set that follows.
        /// </summary>
        public static readonly string HVBoosterActivationBlueColor  = "hv_booster_activation_blue";
        public static readonly string HVBoosterActivationGreenColor = "hv_booster_activation_green";
        public static readonly string HVBoosterActivationOrangeColor= "hv_booster_activation_orange";
        public static readonly string HVBoosterActivationPinkColor  = "hv_booster_activation_pink";
        public static readonly string HVBoosterActivationPurpleColor= "hv_booster_activation_purple";
        public static readonly string HVBoosterActivationYellowColor= "hv_booster_activation_yellow";

        public static readonly string BBoosterActivationBlueColor  = "b_booster_activation_blue";
        public static readonly string BBoosterActivationGreenColor = "b_booster_activation_green";
        public static readonly string BBoosterActivationOrangeColor= "b_booster_activation_orange";
        public static readonly string BBoosterActivationPinkColor  = "b_booster_activation_pink";
        public static readonly string BBoosterActivationPurpleColor= "b_booster_activation_purple";
        public static readonly string BBoosterActivationYellowColor= "b_booster_activation_yellow";

        /// <summary>
        /// The S booster set opens with a default key before the six colors, the same shape as the
        /// hint dream set at the end.
        /// </summary>
        public static readonly string SBoosterActivationDefaultColor = "s_booster_activation_default";
        public static readonly string SBoosterActivationBlueColor    = "s_booster_activation_blue";
        public static readonly string SBoosterActivationGreenColor   = "s_booster_activation_green";
        public static readonly string SBoosterActivationOrangeColor  = "s_booster_activation_orange";
        public static readonly string SBoosterActivationPinkColor    = "s_booster_activation_pink";
        public static readonly string SBoosterActivationPurpleColor  = "s_booster_activation_purple";
        public static readonly string SBoosterActivationYellowColor  = "s_booster_activation_yellow";

        /// <summary>
        /// The scores face and outline sets are parallel: the same eight variants (default, six
        /// colors, trogglehumper), differing only by face or outline in the key.
        /// </summary>
        public static readonly string ScoresFaceDefaultColor        = "scores_face_default";
        public static readonly string ScoresFaceBlueColor           = "scores_face_blue";
        public static readonly string ScoresFaceGreenColor          = "scores_face_green";
        public static readonly string ScoresFaceOrangeColor         = "scores_face_orange";
        public static readonly string ScoresFacePinkColor           = "scores_face_pink";
        public static readonly string ScoresFacePurpleColor         = "scores_face_purple";
        public static readonly string ScoresFaceYellowColor         = "scores_face_yellow";
        public static readonly string ScoresFaceTrogglehumperColor   = "scores_face_trogglehumper";

        public static readonly string ScoresOutlineDefaultColor     = "scores_outline_default";
        public static readonly string ScoresOutlineBlueColor        = "scores_outline_blue";
        public static readonly string ScoresOutlineGreenColor       = "scores_outline_green";
        public static readonly string ScoresOutlineOrangeColor      = "scores_outline_orange";
        public static readonly string ScoresOutlinePinkColor        = "scores_outline_pink";
        public static readonly string ScoresOutlinePurpleColor      = "scores_outline_purple";
        public static readonly string ScoresOutlineYellowColor      = "scores_outline_yellow";
        public static readonly string ScoresOutlineTrogglehumperColor= "scores_outline_trogglehumper";

        public static readonly string HintDreamDefaultColor         = "hint_dream_default";
        public static readonly string HintDreamBlueColor            = "hint_dream_blue";
        public static readonly string HintDreamGreenColor           = "hint_dream_green";
        public static readonly string HintDreamOrangeColor          = "hint_dream_orange";
        public static readonly string HintDreamPinkColor            = "hint_dream_pink";
        public static readonly string HintDreamPurpleColor          = "hint_dream_purple";
        public static readonly string HintDreamYellowColor          = "hint_dream_yellow";
    }
}
namespace Modules.Game.Core.Data.Types.Const.Assets
{
    //
    // Base/Common library of material assets id's
    // Note: Library may contain only the main assets that are universal (in theory) for any copies of the game
    //

    public class MaterialLibrary
    {
        /// <summary>
        /// The only material key in the library, and the only one in any of these classes for the
        /// hint shine.
        /// </summary>
        public static readonly string HintShine = "hint_shine";
    }
}
namespace Modules.Game.Core.Data.Types.Const.Assets
{
    //
    // Base/Common library of mesh assets id's
    // Note: Library may contain only the main assets that are universal (in theory) for any copies of the game
    //

    public class MeshLibrary
    {
        public static readonly string TileCell1 = "tile_cell";
        public static readonly string TileCell2 = "tile_cell";
        public static readonly string TileCell3 = "tile_cell";
        public static readonly string TileCell4 = "tile_cell";
        public static readonly string TileCell5 = "tile_cell";
        public static readonly string TileCell6 = "tile_cell";
    }
}
namespace Modules.Game.Core.Data.Types.Const.Assets
{
    //
    // Base/Common library of prefab assets id's
    // Note: Library may contain only the main assets that are universal (in theory) for any copies of the game
    //

    public class PrefabLibrary
    {
        //
        // Dummy / Service
        //

        public static readonly string Container = "container";
        /// <summary>
        /// Container and Sprite are the two entries in the dummy / service group, ahead of the tile
        /// and element view prefabs.
        /// </summary>
        public static readonly string Sprite    = "sprite";

        public static readonly string TileView    = "tile_view";
        public static readonly string ElementView = "element_view";

        //
        // Background decoration
        //

        public static readonly string BackdropFace    = "backdrop_face";
        /// <summary>
        /// Face, outline and dim match the three backdrop depths in SortingLayers: -0.1, -0.2 and
        /// -0.3.
        /// </summary>
        public static readonly string BackdropOutline = "backdrop_outline";
        public static readonly string BackdropDim     = "backdrop_dim";

        /// <summary>
        /// Each of b, l, r and t leads two border keys, followed by the two letters of the other
        /// pair in both orders (b and t go with l and r; l and r go with b and t), giving eight
        /// keys.
        /// </summary>
        public static readonly string BackdropFaceBorderBLR = "backdrop_face_border_b_l_r";
        public static readonly string BackdropFaceBorderBRL = "backdrop_face_border_b_r_l";
        public static readonly string BackdropFaceBorderLBT = "backdrop_face_border_l_b_t";
        public static readonly string BackdropFaceBorderLTB = "backdrop_face_border_l_t_b";
        public static readonly string BackdropFaceBorderRBT = "backdrop_face_border_r_b_t";
        public static readonly string BackdropFaceBorderRTB = "backdrop_face_border_r_t_b";
        public static readonly string BackdropFaceBorderTLR = "backdrop_face_border_t_l_r";
        public static readonly string BackdropFaceBorderTRL = "backdrop_face_border_t_r_l";

        /// <summary>
        /// Corner empty, corner fill and inner groups each hold the same four letter pairs: b_l,
        /// b_r, t_l and t_r.
        /// </summary>
        public static readonly string BackdropFaceCornerEmptyBL = "backdrop_face_corner_empty_b_l";
        public static readonly string BackdropFaceCornerEmptyBR = "backdrop_face_corner_empty_b_r";
        public static readonly string BackdropFaceCornerEmptyTL = "backdrop_face_corner_empty_t_l";
        public static readonly string BackdropFaceCornerEmptyTR = "backdrop_face_corner_empty_t_r";

        public static readonly string BackdropFaceCornerFillBL = "backdrop_face_corner_fill_b_l";
        public static readonly string BackdropFaceCornerFillBR = "backdrop_face_corner_fill_b_r";
        public static readonly string BackdropFaceCornerFillTL = "backdrop_face_corner_fill_t_l";
        public static readonly string BackdropFaceCornerFillTR = "backdrop_face_corner_fill_t_r";

        public static readonly string BackdropFaceInnerBL = "backdrop_face_inner_b_l";
        public static readonly string BackdropFaceInnerBR = "backdrop_face_inner_b_r";
        public static readonly string BackdropFaceInnerTL = "backdrop_face_inner_t_l";
        public static readonly string BackdropFaceInnerTR = "backdrop_face_inner_t_r";

        /// <summary>
        /// The outline keys mirror the face keys one for one, with outline in place of face in both
        /// the field name and the key.
        /// </summary>
        public static readonly string BackdropOutlineBorderBLR = "backdrop_outline_border_b_l_r";
        public static readonly string BackdropOutlineBorderBRL = "backdrop_outline_border_b_r_l";
        public static readonly string BackdropOutlineBorderLBT = "backdrop_outline_border_l_b_t";
        public static readonly string BackdropOutlineBorderLTB = "backdrop_outline_border_l_t_b";
        public static readonly string BackdropOutlineBorderRBT = "backdrop_outline_border_r_b_t";
        public static readonly string BackdropOutlineBorderRTB = "backdrop_outline_border_r_t_b";
        public static readonly string BackdropOutlineBorderTLR = "backdrop_outline_border_t_l_r";
        public static readonly string BackdropOutlineBorderTRL = "backdrop_outline_border_t_r_l"; 

        public static readonly string BackdropOutlineCornerEmptyBL = "backdrop_outline_corner_empty_b_l";
        public static readonly string BackdropOutlineCornerEmptyBR = "backdrop_outline_corner_empty_b_r";
        public static readonly string BackdropOutlineCornerEmptyTL = "backdrop_outline_corner_empty_t_l";
        public static readonly string BackdropOutlineCornerEmptyTR = "backdrop_outline_corner_empty_t_r";

        public static readonly string BackdropOutlineCornerFillBL = "backdrop_outline_corner_fill_b_l";
        public static readonly string BackdropOutlineCornerFillBR = "backdrop_outline_corner_fill_b_r";
        public static readonly string BackdropOutlineCornerFillTL = "backdrop_outline_corner_fill_t_l";
        public static readonly string BackdropOutlineCornerFillTR = "backdrop_outline_corner_fill_t_r";

        public static readonly string BackdropOutlineInnerBL = "backdrop_outline_inner_b_l";
        public static readonly string BackdropOutlineInnerBR = "backdrop_outline_inner_b_r";
        public static readonly string BackdropOutlineInnerTL = "backdrop_outline_inner_t_l";
        public static readonly string BackdropOutlineInnerTR = "backdrop_outline_inner_t_r";

        /// <summary>
        /// BackdropCenter has no face or outline split, so it stands alone after the two mirrored
        /// sets.
        /// </summary>
        public static readonly string BackdropCenter = "backdrop_center";

        //
        // VFX (Platform specific graphics)
        //

        public static readonly string JarCrash = "jar_crash";
        public static readonly string BottomRow = "bottom_row";
        public static readonly string Portal = "portal";

        //
        // VFX (Hindrances)
        //

        public static readonly string Base1Crash = "base_1_crash";
        /// <summary>
        /// Base and freeze crash prefabs come in three numbered variants, matching the three
        /// TileBase and HindranceFreeze sprites in SpriteLibrary; stone, lock and stopper have one
        /// prefab each.
        /// </summary>
        public static readonly string Base2Crash = "base_2_crash";
        public static readonly string Base3Crash = "base_3_crash";

        public static readonly string StoneCrash = "stone_crash";
        public static readonly string LockCrash = "lock_crash";

        public static readonly string Freeze1Crash = "freeze_1_crash";
        public static readonly string Freeze2Crash = "freeze_2_crash";
        public static readonly string Freeze3Crash = "freeze_3_crash";

        public static readonly string StopperCrash = "stopper_crash";

        /// <summary>
        /// Plague keeps separate crash and spawn prefabs, each with a 1.2 duration in
        /// AnimationConfigs and a depth of -20 in SortingLayers.
        /// </summary>
        public static readonly string PlagueCrash = "plague_crash";
        public static readonly string PlagueSpawn = "plague_spawn";
        
        //
        // VFX (Booster activation)
        //

        public static readonly string HVBBoosterAppFlash = "hvb_booster_app_flash";
        /// <summary>
        /// These flash, ray, explosion and swirl prefabs each have a same-named duration in
        /// AnimationConfigs, an FX label in EntityLabels and an effect depth in SortingLayers.
        /// </summary>
        public static readonly string CBoosterAppFlash   = "c_booster_app_flash";
        public static readonly string SBoosterAppFlash   = "s_booster_app_flash";

        public static readonly string HVBoosterActRay = "hv_booster_act_ray";
        public static readonly string BBoosterActExplosion = "b_booster_act_explosion";
        public static readonly string SBoosterActSwirl = "s_booster_act_swirl";
        public static readonly string SSComboActSwirl = "ss_combo_act_swirl";

        //
        // VFX (Power up's special act)
        //

        public static readonly string LORVOZANet = "lorvoza_net";
        /// <summary>
        /// The LORVOZA case, net and trumpet keys and the bubble and splash keys below each have a
        /// matching duration in AnimationConfigs.
        /// </summary>
        public static readonly string LORVOZACase = "lorvoza_case";
        public static readonly string LORVOZATrumpet = "lorvoza_trumpet";

        public static readonly string FrobscottleBubble = "frobscottle_bubble";
        public static readonly string SnozzcumberSplash = "snozzcumber_splash";

        //
        // VFX (Points)
        //

        public static readonly string ScoresText = "scores_text";

        //
        // VFX (Hint)
        //

        public static readonly string HintDream = "hint_dream";

        //
        // VFX (Tutorial)
        //

        public static readonly string TutorialPointer = "tutorial_pointer";
    }
}
namespace Modules.Game.Core.Data.Types.Const.Assets
{
    //
    // Base/Common library of sprite assets id's
    // Note: Library may contain only the main assets that are universal (in theory) for any copies of the game
    //

    public class SpriteLibrary
    {
        //
        // Use sprite library to display contents of the game field
        //

        public static readonly string TileCell = "tile_cell";

        /// <summary>
        /// Three numbered base sprites, one per Base crash prefab variant.
        /// </summary>
        public static readonly string TileBase1 = "tile_base_1";
        public static readonly string TileBase2 = "tile_base_2";
        public static readonly string TileBase3 = "tile_base_3";

        public static readonly string TileBottomArrow = "tile_bottom_arrow";

        /// <summary>
        /// Stone, stopper and lock have one sprite each, freeze has three numbered levels and
        /// plague only a first.
        /// </summary>
        public static readonly string HindranceStone    = "hindrance_stone";
        public static readonly string HindranceStopper  = "hindrance_stopper";
        public static readonly string HindranceLock     = "hindrance_lock";

        public static readonly string HindranceFreeze1 = "hindrance_freeze_1";
        public static readonly string HindranceFreeze2 = "hindrance_freeze_2";
        public static readonly string HindranceFreeze3 = "hindrance_freeze_3";
        public static readonly string HindrancePlague1 = "hindrance_plague_1";

        /// <summary>
        /// Jar gems have the six colors plus trogglehumpers; the H, V and B booster gems have the
        /// six colors; the C and S booster gems have one key each with no color suffix.
        /// </summary>
        public static readonly string GemJarBlue   = "gem_jar_blue";
        public static readonly string GemJarGreen  = "gem_jar_green";
        public static readonly string GemJarOrange = "gem_jar_orange";
        public static readonly string GemJarPink   = "gem_jar_pink";
        public static readonly string GemJarPurple = "gem_jar_purple";
        public static readonly string GemJarYellow = "gem_jar_yellow";
        public static readonly string GemJarTrogglehumpers = "gem_jar_trogglehumpers";

        /// <summary>
        /// H and V booster gems are separate sprite sets, while the color keys above use one HV
        /// prefix for their activation.
        /// </summary>
        public static readonly string GemHBoosterBlue   = "gem_hbooster_blue";
        public static readonly string GemHBoosterGreen  = "gem_hbooster_green";
        public static readonly string GemHBoosterOrange = "gem_hbooster_orange";
        public static readonly string GemHBoosterPink   = "gem_hbooster_pink";
        public static readonly string GemHBoosterPurple = "gem_hbooster_purple";
        public static readonly string GemHBoosterYellow = "gem_hbooster_yellow";

        public static readonly string GemVBoosterBlue   = "gem_vbooster_blue";
        public static readonly string GemVBoosterGreen  = "gem_vbooster_green";
        public static readonly string GemVBoosterOrange = "gem_vbooster_orange";
        public static readonly string GemVBoosterPink   = "gem_vbooster_pink";
        public static readonly string GemVBoosterPurple = "gem_vbooster_purple";
        public static readonly string GemVBoosterYellow = "gem_vbooster_yellow";

        public static readonly string GemBBoosterBlue   = "gem_bbooster_blue";
        public static readonly string GemBBoosterGreen  = "gem_bbooster_green";
        public static readonly string GemBBoosterOrange = "gem_bbooster_orange";
        public static readonly string GemBBoosterPink   = "gem_bbooster_pink";
        public static readonly string GemBBoosterPurple = "gem_bbooster_purple";
        public static readonly string GemBBoosterYellow = "gem_bbooster_yellow";

        public static readonly string GemCBooster = "gem_cbooster";
        public static readonly string GemSBooster = "gem_sbooster";

        /// <summary>
        /// One unnumbered bottom gem key, then three numbered ones.
        /// </summary>
        public static readonly string GemBottom     = "gem_bottom";
        public static readonly string GemBottom1    = "gem_bottom_1";
        public static readonly string GemBottom2    = "gem_bottom_2";
        public static readonly string GemBottom3    = "gem_bottom_3";

        public static readonly string HighlightBasicFull    = "highlight_basic_full";
    }
}
