/*
 * Builds a ServiceConnectorDesigns filled with fixed game-rule values and returns it: a firework
 * booster score, which booster each match shape creates, what two combined powers produce, and
 * point values for match shapes, elements, booster items and boosters. Each call to generateConfig
 * makes and fills a new object and keeps no state in this class, so callers get separate
 * instances. All values are literals set by plain registration calls in one method.
 */
using m3core.v3.service;
using m3core.v3.type;

namespace m3core.v3.json
{
    public class JSGConnectorDesigns
    {
        public JSGConnectorDesigns()
        {
        }

        /// <summary>
        /// Every call rebuilds the whole table from scratch, so a change to any value here affects
        /// each later caller.
        /// </summary>
        public ServiceConnectorDesigns generateConfig()
        {
            ServiceConnectorDesigns designs = new ServiceConnectorDesigns();

            // Set directly as a field and not through one of the add methods used below.
            designs.scoreFireworkBooster = 3000;

            // Both five-in-a-row shapes, horizontal and vertical, produce the same BOOSTER_SUPER,
            // so orientation does not matter at this size.
            designs.addTiedMatchBoosters(TypeMatchMask.MASK_MATCH5_HOR , TypePower.BOOSTER_SUPER);
            designs.addTiedMatchBoosters(TypeMatchMask.MASK_MATCH5_VER , TypePower.BOOSTER_SUPER);
            // Orientation is crossed on purpose: a horizontal match of four yields
            // BOOSTER_LINE_VER and a vertical one yields BOOSTER_LINE_HOR.
            designs.addTiedMatchBoosters (TypeMatchMask.MASK_MATCH4_HOR , TypePower.BOOSTER_LINE_VER);
            designs.addTiedMatchBoosters (TypeMatchMask.MASK_MATCH4_VER , TypePower.BOOSTER_LINE_HOR);
            // T and L shapes are set up the same way and both give BOOSTER_BOMB_3x3.
            designs.addTiedMatchBoosters(TypeMatchMask.MASK_T, TypePower.BOOSTER_BOMB_3x3);
            designs.addTiedMatchBoosters(TypeMatchMask.MASK_L, TypePower.BOOSTER_BOMB_3x3);
            designs.addTiedMatchBoosters (TypeMatchMask.MASK_MATCH_RECT , TypePower.BOOSTER_CLUSTER_BOMB);			

            // All three pairs of line boosters give COMBO_CROSS_LINE, whatever their orientations.
            // For mixed pairs only one argument order is listed, for example LINE_HOR then
            // LINE_VER.
            designs.addComboBooster( TypePower.BOOSTER_LINE_HOR , TypePower.BOOSTER_LINE_HOR , TypePower.COMBO_CROSS_LINE );
            designs.addComboBooster( TypePower.BOOSTER_LINE_HOR , TypePower.BOOSTER_LINE_VER , TypePower.COMBO_CROSS_LINE );
            designs.addComboBooster( TypePower.BOOSTER_LINE_VER , TypePower.BOOSTER_LINE_VER , TypePower.COMBO_CROSS_LINE );
			
            // A bomb combined with a line keeps the line's orientation: LINE_HOR gives
            // COMBO_LINE_3_HOR and LINE_VER gives COMBO_LINE_3_VER.
            designs.addComboBooster( TypePower.BOOSTER_BOMB_3x3 , TypePower.BOOSTER_BOMB_3x3 , TypePower.COMBO_BIG_BOMB );
            designs.addComboBooster( TypePower.BOOSTER_BOMB_3x3 , TypePower.BOOSTER_LINE_HOR , TypePower.COMBO_LINE_3_HOR );
            designs.addComboBooster( TypePower.BOOSTER_BOMB_3x3 , TypePower.BOOSTER_LINE_VER , TypePower.COMBO_LINE_3_VER );

            // Pairing BOOSTER_SUPER with NO_POWER gives BOOSTER_SUPER back, so a super used
            // without a partner power keeps its own type.
            designs.addComboBooster( TypePower.BOOSTER_SUPER , TypePower.NO_POWER , TypePower.BOOSTER_SUPER );
            designs.addComboBooster( TypePower.BOOSTER_SUPER , TypePower.BOOSTER_LINE_HOR , TypePower.COMBO_SUPER_LINES );
            designs.addComboBooster( TypePower.BOOSTER_SUPER , TypePower.BOOSTER_LINE_VER , TypePower.COMBO_SUPER_LINES );
            designs.addComboBooster( TypePower.BOOSTER_SUPER , TypePower.BOOSTER_BOMB_3x3 , TypePower.COMBO_SUPER_BOMB );
            designs.addComboBooster( TypePower.BOOSTER_SUPER , TypePower.BOOSTER_SUPER , TypePower.COMBO_SUPER_DUPER );

            // Set up the same way as the BOOSTER_SUPER group. With NO_POWER, BOOSTER_CLUSTER_BOMB
            // gives itself, and each partner power gives its own cluster combo.
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.NO_POWER , TypePower.BOOSTER_CLUSTER_BOMB );
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.BOOSTER_LINE_HOR , TypePower.COMBO_CLUSTER_LINE_HOR );
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.BOOSTER_LINE_VER , TypePower.COMBO_CLUSTER_LINE_VER );
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.BOOSTER_BOMB_3x3 , TypePower.COMBO_CLUSTER_BOMB );
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.BOOSTER_CLUSTER_BOMB , TypePower.COMBO_DOUBLE_CLUSTER );
            designs.addComboBooster( TypePower.BOOSTER_CLUSTER_BOMB , TypePower.BOOSTER_SUPER , TypePower.COMBO_SUPER_CLUSTER );

            //SCORE
            designs.addPointsPreMatch( TypeMatchMask.MASK_MATCH_RECT , 120);
            // Four-in-a-row matches score the same 120 as the rectangle match. T and L score 200,
            // and five-in-a-row scores 250.
            designs.addPointsPreMatch( TypeMatchMask.MASK_MATCH4_HOR , 120);
            designs.addPointsPreMatch( TypeMatchMask.MASK_MATCH4_VER , 120);
            designs.addPointsPreMatch( TypeMatchMask.MASK_MATCH5_HOR , 250);
            designs.addPointsPreMatch( TypeMatchMask.MASK_MATCH5_VER , 250);
            designs.addPointsPreMatch( TypeMatchMask.MASK_T , 200);
            designs.addPointsPreMatch( TypeMatchMask.MASK_L , 200);

            // Points are set per element type. GRAB is worth 500, which is 25 times the 20 given
            // to JEWEL.
            designs.addPointsPreProperty( TypeElement.JEWEL , 20 );
            designs.addPointsPreProperty( TypeElement.TROGGLEHUMPERS , 20 );
            designs.addPointsPreProperty( TypeElement.SUBSTRATE , 50 );
            designs.addPointsPreProperty( TypeElement.GRAB , 500 );

            // Every booster item listed here, combos included, is given the same 60 points.
            designs.addPointsPreBoosterItem( TypePower.BOOSTER_BOMB_3x3 , 60 );
            designs.addPointsPreBoosterItem( TypePower.BOOSTER_LINE_HOR , 60 );
            designs.addPointsPreBoosterItem( TypePower.BOOSTER_LINE_VER , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_BOMB_5x6 , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_BOMB_6x5 , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_CROSS_LINE , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_LINE_3_HOR , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_LINE_3_VER , 60 );
            designs.addPointsPreBoosterItem( TypePower.BOOSTER_SUPER , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_SUPER_DUPER , 60 );
            designs.addPointsPreBoosterItem( TypePower.BOOSTER_CLUSTER_BOMB , 60 );
            designs.addPointsPreBoosterItem( TypePower.COMBO_DOUBLE_CLUSTER , 60 );

            // The power-ups use the same flat 60 points as the booster items above.
            designs.addPointsPreBoosterItem( TypePower.POWER_UP_TRUMPET_HOR , 60 );
            designs.addPointsPreBoosterItem( TypePower.POWER_UP_TRUMPET_VER , 60 );
            designs.addPointsPreBoosterItem( TypePower.POWER_UP_SNOZZCUMBER , 60 );
            designs.addPointsPreBoosterItem( TypePower.POWER_UP_FROBSCOTTLE , 60 );
            designs.addPointsPreBoosterItem( TypePower.POWER_UP_NET , 60 );

            // Booster points are set separately from the item points above. For example,
            // BOOSTER_LINE_HOR gets 60 as an item here and 120 as a booster.
            designs.addPointsPreBooster( TypePower.BOOSTER_LINE_HOR , 120 );
            designs.addPointsPreBooster( TypePower.BOOSTER_LINE_VER , 120 );
            designs.addPointsPreBooster( TypePower.BOOSTER_BOMB_3x3 , 200 );
            designs.addPointsPreBooster( TypePower.BOOSTER_SUPER , 250 );

            // The caller gets the filled object and keeps no link to this class.
            return designs;
        }
    }
}
