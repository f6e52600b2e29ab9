/*
 * Builds a fixed catalogue of booster shape definitions in code, turns it into JSON with
 * Newtonsoft.Json, and reads such JSON back into runtime BoosterMask objects.
 * generateBoosterConfig calls eleven private factory methods. Each one fills a JSBooster with a
 * field type, a power type, a size and a flat mask list of JSBTile cells, where a cell carries a
 * number and a list of Direction links. generateBoosterJsonConfig serializes that list, and
 * deserializeJsonConfigToB parses JSON into JSBooster objects and passes them to
 * convertConfigToBoosters, which calls convertToObject on each one. In every factory the count of
 * tiles added equals the product of the two size components, and the class keeps no state between
 * calls.
 */
using m3core.v3.cmp;
using m3core.v3.type;
using System.Collections.Generic;
using Newtonsoft.Json;
using m3core.v3.impl.booster;

namespace m3core.v3.json
{
    /// <summary>
    /// Has no fields, so its methods can be called in any order and on any instance. Each factory
    /// builds fresh tiles on every call.
    /// </summary>
    public class JSGenerateBoosters
    {

        /// <summary>
        /// Serializes the full generated catalogue with default Newtonsoft settings. A tile
        /// instance added to a mask several times is written once for each occurrence. After a
        /// round trip through deserializeJsonConfigToJSB, those occurrences become independent
        /// objects.
        /// </summary>
        public string generateBoosterJsonConfig()
        {
            return JsonConvert.SerializeObject(generateBoosterConfig());
        }

        /// <summary>
        /// Builds one entry per booster kind, eleven in all, and returns them in the order shown.
        /// That order becomes the order of the JSON array. Entries are told apart by their
        /// typePower.
        /// </summary>
        public List<JSBooster> generateBoosterConfig()
        {
            List<JSBooster> generatedBooster = new List<JSBooster>();
            generatedBooster.Add(createBoosterBomb3x3());
            generatedBooster.Add(createBoosterBomb5x6());
            generatedBooster.Add(createBoosterBomb6x5());
            generatedBooster.Add(createBoosterCrossLine());
            generatedBooster.Add(createBoosterLine3Hor());
            generatedBooster.Add(createBoosterLine3Ver());
            generatedBooster.Add(createBoosterLineHor());
            generatedBooster.Add(createBoosterLineVer());
            generatedBooster.Add(createPowerUpNet());
            generatedBooster.Add(createPowerUpTrumpetHor());
            generatedBooster.Add(createPowerUpTrumpetVer());
            return generatedBooster;
        }

        /// <summary>
        /// Parses a JSON array of booster definitions. An empty array gives an empty list, the JSON
        /// literal null gives null, and malformed text makes Newtonsoft throw.
        /// </summary>
        public List<JSBooster> deserializeJsonConfigToJSB(string config)
        {
            return JsonConvert.DeserializeObject<List<JSBooster>>(config);
        }
        /// <summary>
        /// Parses the JSON and converts it in a single step. If the parsed list is null, the
        /// foreach in convertConfigToBoosters throws a NullReferenceException.
        /// </summary>
        public List<BoosterMask> deserializeJsonConfigToB(string config)
        {
            return convertConfigToBoosters(deserializeJsonConfigToJSB(config));
        }

        /// <summary>
        /// Converts each JSBooster to a BoosterMask with convertToObject and keeps the input order,
        /// one output per input. A null list or a null element throws.
        /// </summary>
        public List<BoosterMask> convertConfigToBoosters(List<JSBooster> jsBooster)
        {
            List<BoosterMask> res = new List<BoosterMask>();
            foreach (JSBooster one in jsBooster)
            {
                res.Add(one.convertToObject());
            }
            return res;
        }

        /// <summary>
        /// Builds one row of 21 cells. The centre cell at index 10 links both ways. Each side cell
        /// links only on its own side, and its number equals its distance from the centre. For
        /// example, index 3 holds 9 - (3 - 1) = 7, and index 13 holds 3.
        /// </summary>
        private JSBooster createBoosterLineHor()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.BOOSTER_LINE_HOR;
            // 1 x 21 matches the 21 tiles added below: an end cell, nine left cells, the centre,
            // nine right cells and another end cell.
            booster.size = new PVector2(1, 21);
            // The centre cell has no number set, only the two opposite links DIR_0 and DIR_2.
            JSBTile grp = new JSBTile();
            grp.links.Add(Direction.DIR_0);
            grp.links.Add(Direction.DIR_2);
            // The end cell carries 10, one more than the farthest linked cell, and has no links.
            JSBTile cl = new JSBTile();
            cl.number = 10;
            JSBTile et = new JSBTile();
            et.number = 9;
            et.links.Add(Direction.DIR_0);
            JSBTile dt = new JSBTile();
            dt.number = 1;
            dt.links.Add(Direction.DIR_2);
            booster.mask.Add(cl);
            // et is renumbered right after each add, so every entry is added through clone()
            // rather than through et itself.
            booster.mask.Add(et.clone());
            et.number = 8;
            booster.mask.Add(et.clone());
            et.number = 7;
            booster.mask.Add(et.clone());
            et.number = 6;
            booster.mask.Add(et.clone());
            et.number = 5;
            booster.mask.Add(et.clone());
            et.number = 4;
            booster.mask.Add(et.clone());
            et.number = 3;
            booster.mask.Add(et.clone());
            et.number = 2;
            booster.mask.Add(et.clone());
            et.number = 1;
            booster.mask.Add(et.clone());
            // The centre goes between the descending DIR_0 run (9 to 1) and the ascending DIR_2
            // run (1 to 9).
            booster.mask.Add(grp);
            booster.mask.Add(dt.clone());
            dt.number = 2;
            booster.mask.Add(dt.clone());
            dt.number = 3;
            booster.mask.Add(dt.clone());
            dt.number = 4;
            booster.mask.Add(dt.clone());
            dt.number = 5;
            booster.mask.Add(dt.clone());
            dt.number = 6;
            booster.mask.Add(dt.clone());
            dt.number = 7;
            booster.mask.Add(dt.clone());
            dt.number = 8;
            booster.mask.Add(dt.clone());
            dt.number = 9;
            booster.mask.Add(dt);
            // The same cl instance closes both ends of the row.
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Same layout as createBoosterLineHor turned on its side. There are 21 cells in one
        /// column, with DIR_1 cells numbered 9 down to 1, a centre linking DIR_1 and DIR_3, then
        /// DIR_3 cells numbered 1 up to 9, and number-10 end cells.
        /// </summary>
        private JSBooster createBoosterLineVer()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.BOOSTER_LINE_VER;
            booster.size = new PVector2(21, 1);
            JSBTile grp = new JSBTile();
            grp.links.Add(Direction.DIR_1);
            grp.links.Add(Direction.DIR_3);
            JSBTile cl = new JSBTile();
            cl.number = 10;
            JSBTile et = new JSBTile();
            et.number = 9;
            et.links.Add(Direction.DIR_1);
            JSBTile dt = new JSBTile();
            dt.number = 1;
            dt.links.Add(Direction.DIR_3);
            booster.mask.Add(cl);
            booster.mask.Add(et.clone());
            et.number = 8;
            booster.mask.Add(et.clone());
            et.number = 7;
            booster.mask.Add(et.clone());
            et.number = 6;
            booster.mask.Add(et.clone());
            et.number = 5;
            booster.mask.Add(et.clone());
            et.number = 4;
            booster.mask.Add(et.clone());
            et.number = 3;
            booster.mask.Add(et.clone());
            et.number = 2;
            booster.mask.Add(et.clone());
            et.number = 1;
            booster.mask.Add(et.clone());
            booster.mask.Add(grp);
            booster.mask.Add(dt.clone());
            dt.number = 2;
            booster.mask.Add(dt.clone());
            dt.number = 3;
            booster.mask.Add(dt.clone());
            dt.number = 4;
            booster.mask.Add(dt.clone());
            dt.number = 5;
            booster.mask.Add(dt.clone());
            dt.number = 6;
            booster.mask.Add(dt.clone());
            dt.number = 7;
            booster.mask.Add(dt.clone());
            dt.number = 8;
            booster.mask.Add(dt.clone());
            dt.number = 9;
            booster.mask.Add(dt.clone());
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds a one-sided line of 20 cells. It starts at an unnumbered origin linking DIR_2, so
        /// each following cell's number equals its index. For example, index 5 holds 5. The run
        /// ends at index 19 with a link-less cell numbered 19.
        /// </summary>
        private JSBooster createPowerUpTrumpetHor()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.POWER_UP_TRUMPET_HOR;
            booster.size = new PVector2(1, 20);
            JSBTile grp = new JSBTile();
            grp.links.Add(Direction.DIR_2);
            JSBTile cl = new JSBTile();
            cl.number = 19;
            JSBTile et = new JSBTile();
            et.number = 1;
            et.links.Add(Direction.DIR_2);
            // The origin comes first, so the numbers count outward from it in one direction only.
            booster.mask.Add(grp);
            booster.mask.Add(et.clone());
            et.number = 2;
            booster.mask.Add(et.clone());
            et.number = 3;
            booster.mask.Add(et.clone());
            et.number = 4;
            booster.mask.Add(et.clone());
            et.number = 5;
            booster.mask.Add(et.clone());
            et.number = 6;
            booster.mask.Add(et.clone());
            et.number = 7;
            booster.mask.Add(et.clone());
            et.number = 8;
            booster.mask.Add(et.clone());
            et.number = 9;
            booster.mask.Add(et.clone());
            et.number = 10;
            booster.mask.Add(et.clone());
            et.number = 11;
            booster.mask.Add(et.clone());
            et.number = 12;
            booster.mask.Add(et.clone());
            et.number = 13;
            booster.mask.Add(et.clone());
            et.number = 14;
            booster.mask.Add(et.clone());
            et.number = 15;
            booster.mask.Add(et.clone());
            et.number = 16;
            booster.mask.Add(et.clone());
            et.number = 17;
            booster.mask.Add(et.clone());
            et.number = 18;
            // The last linked cell is added as et itself, because et is not changed afterwards.
            booster.mask.Add(et);
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// The vertical form of createPowerUpTrumpetHor. It has 20 cells in one column, an origin
        /// linking DIR_3, cells numbered 1 to 18 that link DIR_3, and a final link-less 19.
        /// </summary>
        private JSBooster createPowerUpTrumpetVer()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.POWER_UP_TRUMPET_VER;
            booster.size = new PVector2(20, 1);
            JSBTile grp = new JSBTile();
            grp.links.Add(Direction.DIR_3);
            JSBTile et = new JSBTile();
            et.number = 1;
            et.links.Add(Direction.DIR_3);
            JSBTile cl = new JSBTile();
            cl.number = 19;
            booster.mask.Add(grp);
            booster.mask.Add(et.clone());
            et.number = 2;
            booster.mask.Add(et.clone());
            et.number = 3;
            booster.mask.Add(et.clone());
            et.number = 4;
            booster.mask.Add(et.clone());
            et.number = 5;
            booster.mask.Add(et.clone());
            et.number = 6;
            booster.mask.Add(et.clone());
            et.number = 7;
            booster.mask.Add(et.clone());
            et.number = 8;
            booster.mask.Add(et.clone());
            et.number = 9;
            booster.mask.Add(et.clone());
            et.number = 10;
            booster.mask.Add(et.clone());
            et.number = 11;
            booster.mask.Add(et.clone());
            et.number = 12;
            booster.mask.Add(et.clone());
            et.number = 13;
            booster.mask.Add(et.clone());
            et.number = 14;
            booster.mask.Add(et.clone());
            et.number = 15;
            booster.mask.Add(et.clone());
            et.number = 16;
            booster.mask.Add(et.clone());
            et.number = 17;
            booster.mask.Add(et.clone());
            et.number = 18;
            booster.mask.Add(et.clone());
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds three runs of 20 tiles, 60 in total for size 3 x 20. Each run is cl, eight DIR_0
        /// cells, a centre cell at index 9, nine DIR_2 cells and cl. Only the middle run's centre
        /// links all eight directions. The outer runs' centres are plain cells numbered 1.
        /// </summary>
        private JSBooster createBoosterLine3Hor()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.COMBO_LINE_3_HOR;
            booster.size = new PVector2(3, 20);
            // The only tile with all eight links. It sits at index 9 of the second run, at overall
            // position 29.
            JSBTile all = new JSBTile();
            all.links.Add(Direction.DIR_0);
            all.links.Add(Direction.DIR_2);
            all.links.Add(Direction.DIR_1);
            all.links.Add(Direction.DIR_3);
            all.links.Add(Direction.DIR_4);
            all.links.Add(Direction.DIR_5);
            all.links.Add(Direction.DIR_6);
            all.links.Add(Direction.DIR_7);
            JSBTile cl = new JSBTile();
            cl.number = 10;
            JSBTile et = new JSBTile();
            et.number = 1;
            JSBTile dt;
            JSBTile ft = new JSBTile();
            ft.number = 9;
            ft.links.Add(Direction.DIR_0);
            JSBTile gt = new JSBTile();
            gt.number = 1;
            gt.links.Add(Direction.DIR_2);
            booster.mask.Add(cl);
            // Each clone is taken before ft.number is lowered. As a result, the added cells run 9
            // down to 2, and the value 1 left in ft afterwards is never added to the run.
            ft.number = 9;
            dt = ft.clone();
            ft.number = 8;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 7;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 6;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 5;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 4;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 3;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 2;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 1;
            booster.mask.Add(dt);
            // Outer-run centre: a shared cell numbered 1 with no links.
            booster.mask.Add(et);
            ft.number = 1;
            // Same clone-then-raise pattern on gt. The clones here run 1 up to 9, and the extra
            // clone at the end of the block adds the 9.
            dt = gt.clone();
            gt.number = 2;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 3;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 4;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 5;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 6;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 7;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 8;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 9;
            booster.mask.Add(dt);
            dt = gt.clone();
            booster.mask.Add(dt);
            booster.mask.Add(cl);
            // Two consecutive cl entries: the first closes run one and the second opens run two.
            booster.mask.Add(cl);
            // Resets ft to 9, because the previous run left it at 1. Without the reset the second
            // run would restart from the wrong number.
            ft.number = 9;
            dt = ft.clone();
            ft.number = 8;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 7;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 6;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 5;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 4;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 3;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 2;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 1;
            booster.mask.Add(dt);
            // The centre of the middle run, in place of the plain et used in the outer runs.
            booster.mask.Add(all);
            ft.number = 1;
            dt = gt.clone();
            gt.number = 2;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 3;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 4;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 5;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 6;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 7;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 8;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 9;
            booster.mask.Add(dt);
            dt = gt.clone();
            booster.mask.Add(dt);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            ft.number = 9;
            dt = ft.clone();
            ft.number = 8;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 7;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 6;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 5;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 4;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 3;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 2;
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 1;
            booster.mask.Add(dt);
            booster.mask.Add(et);
            ft.number = 1;
            dt = gt.clone();
            gt.number = 2;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 3;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 4;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 5;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 6;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 7;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 8;
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 9;
            booster.mask.Add(dt);
            dt = gt.clone();
            booster.mask.Add(dt);
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds 20 groups of three, 60 tiles for size 20 x 3. One group of cl comes first, then
        /// eight groups of DIR_1 cells numbered 9 down to 2. Next comes the centre group of et,
        /// all-directions, et, then nine groups of DIR_3 cells numbered 1 up to 9, and a final
        /// group of cl.
        /// </summary>
        private JSBooster createBoosterLine3Ver()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.COMBO_LINE_3_VER;
            booster.size = new PVector2(20, 3);
            JSBTile all = new JSBTile();
            all.links.Add(Direction.DIR_0);
            all.links.Add(Direction.DIR_1);
            all.links.Add(Direction.DIR_2);
            all.links.Add(Direction.DIR_3);
            all.links.Add(Direction.DIR_4);
            all.links.Add(Direction.DIR_5);
            all.links.Add(Direction.DIR_6);
            all.links.Add(Direction.DIR_7);
            JSBTile cl = new JSBTile();
            cl.number = 10;
            JSBTile et = new JSBTile();
            et.number = 1;
            JSBTile dt;
            JSBTile ft = new JSBTile();
            ft.number = 9;
            ft.links.Add(Direction.DIR_1);
            JSBTile gt = new JSBTile();
            gt.number = 1;
            gt.links.Add(Direction.DIR_3);

            // The first group consists of three references to the same end cell numbered 10.
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            // Each group adds one freshly cloned dt three times. The three positions share an
            // instance, but later changes to ft do not reach it because dt is already a separate
            // clone.
            dt = ft.clone();
            ft.number = 8;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 7;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 6;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 5;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 4;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 3;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 2;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = ft.clone();
            ft.number = 1;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            // Centre group: the all-directions tile between two plain number-1 cells.
            booster.mask.Add(et);
            booster.mask.Add(all);
            booster.mask.Add(et);
            // gt starts at 1, so the first group below the centre is numbered 1 and the last,
            // added after the final clone, is numbered 9.
            dt = gt.clone();
            gt.number = 2;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 3;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 4;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 5;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 6;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 7;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 8;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            gt.number = 9;
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            dt = gt.clone();
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            booster.mask.Add(dt);
            // The closing group of three end cells brings the total to 60.
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds a 3 x 3 block of nine tiles. The centre cell at index 4 links all eight
        /// directions, and the eight cells around it are the same number-1 instance.
        /// </summary>
        private JSBooster createBoosterBomb3x3()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.BOOSTER_BOMB_3x3;
            booster.size = new PVector2(3, 3);
            // A local alias to the booster's own list, so adds through mask land in booster.mask.
            List<JSBTile> mask = booster.mask;

            JSBTile cl = new JSBTile();
            cl.number = 1;
            // The centre cell gets no number assignment, only the full set of eight links.
            JSBTile cl1 = new JSBTile();
            cl1.links.Add(Direction.DIR_0);
            cl1.links.Add(Direction.DIR_1);
            cl1.links.Add(Direction.DIR_2);
            cl1.links.Add(Direction.DIR_3);
            cl1.links.Add(Direction.DIR_4);
            cl1.links.Add(Direction.DIR_5);
            cl1.links.Add(Direction.DIR_6);
            cl1.links.Add(Direction.DIR_7);
            mask.Add(cl);
            mask.Add(cl);
            mask.Add(cl);
            mask.Add(cl);
            mask.Add(cl1);
            mask.Add(cl);
            mask.Add(cl);
            mask.Add(cl);
            mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds 30 tiles for size 6 x 5. Read in rows of 5, it is a number-1 frame around a 4 x 3
        /// inner block. The inner block's left column links DIR_0, its right column DIR_2, its top
        /// row DIR_1 and its bottom row DIR_3. Each corner adds one of DIR_4 to DIR_7, and the
        /// upper middle cell links all eight.
        /// </summary>
        private JSBooster createBoosterBomb6x5()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.COMBO_BOMB_6x5;
            booster.size = new PVector2(6, 5);
            JSBTile cl = new JSBTile();
            cl.number = 1;
            // Corner tiles: each holds the two side directions of its corner plus one diagonal.
            // The inner block uses cl1 top-left (DIR_4), cl2 top-right (DIR_5), cl3 bottom-right
            // (DIR_6) and cl4 bottom-left (DIR_7).
            JSBTile cl1 = new JSBTile();
            cl1.number = 1;
            cl1.addLink(Direction.DIR_0);
            cl1.addLink(Direction.DIR_1);
            cl1.addLink(Direction.DIR_4);
            JSBTile cl2 = new JSBTile();
            cl2.number = 1;
            cl2.addLink(Direction.DIR_1);
            cl2.addLink(Direction.DIR_2);
            cl2.addLink(Direction.DIR_5);
            JSBTile cl3 = new JSBTile();
            cl3.number = 1;
            cl3.addLink(Direction.DIR_2);
            cl3.addLink(Direction.DIR_3);
            cl3.addLink(Direction.DIR_6);
            JSBTile cl4 = new JSBTile();
            cl4.number = 1;
            cl4.addLink(Direction.DIR_0);
            cl4.addLink(Direction.DIR_3);
            cl4.addLink(Direction.DIR_7);
            // Edge tiles: cl5 for the left column, cl6 for the right column, cl7 for the top row
            // and cl8 for the bottom row.
            JSBTile cl5 = new JSBTile();
            cl5.number = 1;
            cl5.links.Add(Direction.DIR_0);
            JSBTile cl6 = new JSBTile();
            cl6.number = 1;
            cl6.links.Add(Direction.DIR_2);
            JSBTile cl7 = new JSBTile();
            cl7.number = 1;
            cl7.links.Add(Direction.DIR_1);
            JSBTile cl8 = new JSBTile();
            cl8.number = 1;
            cl8.links.Add(Direction.DIR_3);
            // Upper middle cell of the inner block, with all eight links and no number set.
            JSBTile cl9 = new JSBTile();
            cl9.links.Add(Direction.DIR_0);
            cl9.links.Add(Direction.DIR_1);
            cl9.links.Add(Direction.DIR_2);
            cl9.links.Add(Direction.DIR_3);
            cl9.links.Add(Direction.DIR_4);
            cl9.links.Add(Direction.DIR_5);
            cl9.links.Add(Direction.DIR_6);
            cl9.links.Add(Direction.DIR_7);
            // Lower middle cell. It links DIR_3 with the two diagonals of the bottom corners,
            // DIR_6 and DIR_7, because it sits directly above the bottom edge.
            JSBTile cl10 = new JSBTile();
            cl10.number = 1;
            cl10.links.Add(Direction.DIR_3);
            cl10.links.Add(Direction.DIR_6);
            cl10.links.Add(Direction.DIR_7);

            // The blank-line grouping below does not match the rows. These six cells are the first
            // row of 5 plus the left frame cell of the second row. Grouping by 5 gives: frame,
            // then cl1 cl7 cl2, then cl5 cl9 cl6, then cl5 cl10 cl6, then cl4 cl8 cl3, each
            // flanked by cl, then frame.
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl1);
            booster.mask.Add(cl7);
            booster.mask.Add(cl2);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl5);
            booster.mask.Add(cl9);
            booster.mask.Add(cl6);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl5);
            booster.mask.Add(cl10);
            booster.mask.Add(cl6);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl4);
            booster.mask.Add(cl8);
            booster.mask.Add(cl3);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            // Four cells complete the last row of 5, so there are 30 tiles.
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// The transposed counterpart of createBoosterBomb6x5. It has 30 tiles for size 5 x 6, and
        /// read in rows of 6 the number-1 frame surrounds a 3 x 4 inner block. The two middle cells
        /// of that block are the all-direction cl9 and cl10.
        /// </summary>
        private JSBooster createBoosterBomb5x6()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.COMBO_BOMB_5x6;
            booster.size = new PVector2(5, 6);
            JSBTile cl = new JSBTile();
            cl.number = 1;
            JSBTile cl1 = new JSBTile();
            cl1.number = 1;
            cl1.addLink(Direction.DIR_0);
            cl1.addLink(Direction.DIR_1);
            cl1.addLink(Direction.DIR_4);
            JSBTile cl2 = new JSBTile();
            cl2.number = 1;
            cl2.addLink(Direction.DIR_1);
            cl2.addLink(Direction.DIR_2);
            cl2.addLink(Direction.DIR_5);
            JSBTile cl3 = new JSBTile();
            cl3.number = 1;
            cl3.addLink(Direction.DIR_2);
            cl3.addLink(Direction.DIR_3);
            cl3.addLink(Direction.DIR_6);
            JSBTile cl4 = new JSBTile();
            cl4.number = 1;
            cl4.addLink(Direction.DIR_0);
            cl4.addLink(Direction.DIR_3);
            cl4.addLink(Direction.DIR_7);
            JSBTile cl5 = new JSBTile();
            cl5.number = 1;
            cl5.links.Add(Direction.DIR_0);
            JSBTile cl6 = new JSBTile();
            cl6.number = 1;
            cl6.links.Add(Direction.DIR_2);
            JSBTile cl7 = new JSBTile();
            cl7.number = 1;
            cl7.links.Add(Direction.DIR_1);
            JSBTile cl8 = new JSBTile();
            cl8.number = 1;
            cl8.links.Add(Direction.DIR_3);
            JSBTile cl9 = new JSBTile();
            cl9.links.Add(Direction.DIR_0);
            cl9.links.Add(Direction.DIR_1);
            cl9.links.Add(Direction.DIR_2);
            cl9.links.Add(Direction.DIR_3);
            cl9.links.Add(Direction.DIR_4);
            cl9.links.Add(Direction.DIR_5);
            cl9.links.Add(Direction.DIR_6);
            cl9.links.Add(Direction.DIR_7);
            // Right-hand middle cell. It links DIR_2 plus DIR_5 and DIR_6, the diagonals of the
            // two right corners, because it sits next to the right edge.
            JSBTile cl10 = new JSBTile();
            cl10.number = 1;
            cl10.links.Add(Direction.DIR_5);
            cl10.links.Add(Direction.DIR_2);
            cl10.links.Add(Direction.DIR_6);

            // Seven cells: the full first row of 6 plus the left frame cell of the second row. The
            // rows then read cl1 cl7 cl7 cl2, cl5 cl9 cl10 cl6 and cl4 cl8 cl8 cl3, each flanked
            // by cl, then a closing frame row.
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl1);
            booster.mask.Add(cl7);
            booster.mask.Add(cl7);
            booster.mask.Add(cl2);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            booster.mask.Add(cl5);
            booster.mask.Add(cl9);
            booster.mask.Add(cl10);
            booster.mask.Add(cl6);
            booster.mask.Add(cl);
            booster.mask.Add(cl);

            // The next six tiles straddle a line break: the inner bottom row plus the right frame
            // cell, then the last row of 6 starts in the block below.
            booster.mask.Add(cl4);
            booster.mask.Add(cl8);
            booster.mask.Add(cl8);
            booster.mask.Add(cl3);

            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            booster.mask.Add(cl);
            return booster;
        }
        /// <summary>
        /// Builds a 20 x 20 cross of 400 tiles from a text grid. The centre at row 9, column 10
        /// links DIR_0 to DIR_3. The cells on the cross arms link toward the arm's own side, and
        /// every other cell is a link-less tile numbered 1.
        /// </summary>
        private JSBooster createBoosterCrossLine()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.COMBO_CROSS_LINE;
            booster.size = new PVector2(20, 20);
            // The centre tile has four links and no number assignment.
            JSBTile dt = new JSBTile();
            dt.links.Add(Direction.DIR_0);
            dt.links.Add(Direction.DIR_1);
            dt.links.Add(Direction.DIR_2);
            dt.links.Add(Direction.DIR_3);
            // et and ft have the same content, number 1 and no links, but are separate instances.
            // The grid uses e for the background and d for the four arm ends.
            JSBTile et = new JSBTile();
            et.number = 1;
            JSBTile ft = new JSBTile();
            ft.number = 1;
            // The arm tiles: gt (DIR_1) goes above the centre, ht (DIR_3) below, it (DIR_0) to the
            // left and jt (DIR_2) to the right. Each is numbered 1.
            JSBTile gt = new JSBTile();
            gt.links.Add(Direction.DIR_1);
            gt.number = 1;
            JSBTile ht = new JSBTile();
            ht.links.Add(Direction.DIR_3);
            ht.number = 1;
            JSBTile it = new JSBTile();
            it.links.Add(Direction.DIR_0);
            it.number = 1;
            JSBTile jt = new JSBTile();
            jt.links.Add(Direction.DIR_2);
            jt.number = 1;

            // Each string is one row of 20 space-separated tokens. Row 9 holds the horizontal arm
            // and column 10 of every row holds the vertical arm. The left arm is nine lf cells and
            // the right arm eight rg cells, with d at both row ends.
            string[] lines = new string[]{
                "e e e e e e e e e e d e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "e e e e e e e e e e up e e e e e e e e e",
                "d lf lf lf lf lf lf lf lf lf c rg rg rg rg rg rg rg rg d",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e dw e e e e e e e e e",
                "e e e e e e e e e e d e e e e e e e e e",
            };
            // The bounds are fixed at 20, matching the size and the grid. A row with fewer than 20
            // tokens would throw IndexOutOfRangeException at cells[ni].
            for (int mi = 0; mi < 20; mi++)
            {
                // Splits on single spaces only. A doubled space would yield an empty token, which
                // matches no case.
                string[] cells = lines[mi].Split(' ');
                for (int ni = 0; ni < 20; ni++)
                {
                    // There is no default branch, so an unknown token adds nothing and leaves the
                    // mask shorter than 400.
                    switch (cells[ni])
                    {
                        case "e": booster.mask.Add(et); break;
                        case "d": booster.mask.Add(ft); break;
                        case "c": booster.mask.Add(dt); break;
                        case "up": booster.mask.Add(gt); break;
                        case "dw": booster.mask.Add(ht); break;
                        case "lf": booster.mask.Add(it); break;
                        case "rg": booster.mask.Add(jt); break;
                    }
                }
            }
            return booster;
        }
        /// <summary>
        /// A single 1 x 1 cell numbered 0 with no links.
        /// </summary>
        private JSBooster createPowerUpNet()
        {
            JSBooster booster = new JSBooster();
            booster.typeField = TypeField.RECT;
            booster.typePower = TypePower.POWER_UP_NET;
            booster.size = new PVector2(1, 1);
            JSBTile cl = new JSBTile();
            cl.number = 0;
            booster.mask.Add(cl);
            return booster;
        }
    }
}
