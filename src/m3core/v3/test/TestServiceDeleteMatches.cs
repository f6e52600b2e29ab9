/*
 * Drives the match-three core by hand inside Unity and writes what happens to the console. Start
 * builds a CoreConfigurator, loads the config pointer and level 3, restarts the level, and caches
 * the core logic, game loop, field and target in fields that every other method reads, so Start
 * has to run before any scenario. Each scenario lays out jewels, stones and booster powers through
 * addElement, addRock and direct power assignments. It then triggers either a swap through
 * loop.input followed by logic.action, or a cascade of loop.activateMatches and
 * loop.fillGameField, and logs the grid and the collected score before and after. The debug
 * helpers dump the grid row by row, with i outer and j inner, as colors, types, substrate layers
 * or ids, each dump in a single Debug.Log entry.
 */
using UnityEngine;
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.impl;
using m3core.v3.service;

namespace m3core.v3.test{
	public class TestServiceDeleteMatches : MonoBehaviour{
		/// <summary>
		/// Concrete Target cast from logic.target in Start; the cast is what gives the scenarios
		/// access to userScore.collected.
		/// </summary>
		private Target target;
		/// <summary>
		/// Field of the restarted level, taken from logic after restartGameLevel. Every grid helper
		/// indexes it as boxes[i,j] with i below size.i and j below size.j.
		/// </summary>
		private IField field;
		private CoreConfigurator configurator;
		private CoreLogic logic;
		private CoreLoop loop;
		/// <summary>
		/// Setup order matters: the config pointer and level are loaded before core and loop are
		/// read from the configurator, and the level is restarted before field and target are
		/// fetched, so the scenario works on the restarted level's grid.
		/// </summary>
		private void Start (){
			configurator = new CoreConfigurator();
			configurator.loadPointerToConfig("GameData/configPath");
			configurator.loadLevel(3);
			logic = configurator.core;
			loop = configurator.loop;
			loop.restartGameLevel(true);

			field = logic.field;
			// Two cells that are neighbours in row i=2 (j=4 and j=5) both get the 3x3 bomb power.
			// Their existing elements and colors are kept, so the swap below combines two bombs on
			// an otherwise live level.
			field.boxes[2,4].element.power = TypePower.BOOSTER_BOMB_3x3;
			field.boxes[2,5].element.power = TypePower.BOOSTER_BOMB_3x3;


			// The cast throws an InvalidCastException if logic.target is not a Target.
			target = (Target)logic.target;

			testStepWithFalling(
				new PVector2(2,4),
				new PVector2(2,5)
			);
		}


		/// <summary>
		/// Runs one swap and then the full cascade, logging the grid as types and as colors around
		/// every step. The positions go straight to loop.input as the swap pair. activateMatches is
		/// then called once, and for as long as it returns a non-null list the field is refilled
		/// with fillGameField and matches are activated again. A null result is the only way out of
		/// the loop.
		/// </summary>
		private void testStepWithFalling( params PVector2[] pos ){
			Debug.Log("Test Step With Falling : action match 3");
			debugField();
			debugFieldColor();

			loop.input( pos );
			debugField();
			debugFieldColor();

			List<IPackage> matches = loop.activateMatches();

			debugField();
			debugFieldColor();
			// Refill always comes before the next activateMatches, so every pass sees the grid
			// after the previous resolution has been filled in.
			while( matches != null ){
				debugField();
				debugFieldColor();
				loop.fillGameField();
				debugField();
				debugFieldColor();
				matches = loop.activateMatches();
			}
			debugField();
			debugFieldColor();
		}

		/// <summary>
		/// Puts a horizontal line booster on cell (6,7), swaps (7,1) with (6,1), and resolves with
		/// logic.action, printing substrate layers rather than element types. The field is not
		/// reset first, so the scenario runs on whatever level Start loaded.
		/// </summary>
		private void test_Substrate(){
			Debug.Log("Test 1 : action match 3");

			IBox box = field.getBox(6,7);
			box.element.power = TypePower.BOOSTER_LINE_HOR;

			debugSubstrate();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			// The value input returns is logged directly. Its meaning is whatever loop.input
			// reports for this swap pair.
			Debug.Log(loop.input(new PVector2(7, 1), new PVector2(6, 1)));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			// The closing grid and END line are printed only when action returns a non-null list,
			// so a run with no result logs just the two scores.
			if (matches != null){
				debugSubstrate();
				debugFieldColor();
				Debug.Log("Test 1 : END ");
			}
		}


		/// <summary>
		/// Resets the boxes, then builds a run of three color-1 jewels along i at column j=1, rows
		/// 0 to 2. Stones sit directly on both sides of the run at j=0 and j=2. No swap is made:
		/// logic.action is called on the prepared grid as it stands.
		/// </summary>
		private void test_1_ActionMatch3(){
			Debug.Log("Test 1 : action match 3");

			field.resetBoxes();

			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box = field.getBox(2, 1);
			addElement(box,1);
			IBox boxStone1 = field.getBox(0,0);
			addRock(boxStone1);
			IBox boxStone2 = field.getBox(1,0);
			addRock(boxStone2);
			IBox boxStone3 = field.getBox(2,0);
			addRock(boxStone3);
			IBox boxStone4 = field.getBox(0,2);
			addRock(boxStone4);
			IBox boxStone5 = field.getBox(1,2);
			addRock(boxStone5);
			IBox boxStone6 = field.getBox(2,2);
			addRock(boxStone6);
			
			debugField();
			
			Debug.Log(target.userScore.collected);

			List<IPackage> matches = logic.action();

			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 1 : END ");
			}
		}


		/// <summary>
		/// Every cell gets a stone first, and then color-1 jewels are created in the 2x2 corner
		/// (0,0), (0,1), (1,0), (1,1). The only jewel group is therefore a square, with no straight
		/// line of three.
		/// </summary>
		private void test_1_ActionMatchRect(){
			Debug.Log("Test 1 : action match Rect");
			
			field.resetBoxes();

			// Full-field stone fill. It visits size.i times size.j cells, for example 8 x 8 = 64
			// stones on an 8 x 8 field.
			for (int i = 0; i < field.size.i; i++)
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);
				}

			addElement(field.getBox(0, 0),1);
			addElement(field.getBox(0, 1),1);
			addElement(field.getBox(1, 0),1);
			addElement(field.getBox(1, 1),1);
			
			debugField();
			Debug.Log(target.userScore.collected);

			List<IPackage> matches = logic.action();

			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 1 : END ");
			}
		}

		/// <summary>
		/// A straight run of four color-1 jewels at rows i=0 to 3 in column j=1 on a freshly reset
		/// field, resolved with logic.action without a swap.
		/// </summary>
		private void test_2_ActionMatch4(){
			Debug.Log("Test 2 : action match 4");

			field.resetBoxes();

			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box = field.getBox(2, 1);
			addElement(box,1);
			box = field.getBox(3, 1);
			addElement(box,1);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 2 : END ");
			}
		}


		/// <summary>
		/// T shape: three color-1 jewels across row i=0 at j=0, 1 and 2, plus a stem down column
		/// j=1 at i=1 and i=2. That is five jewels sharing the centre cell (0,1).
		/// </summary>
		private void test_3T_ActionMatchT(){
			Debug.Log("Test 3T : action match T");

			field.resetBoxes();
			
			// Add Usual red elements to field
			IBox box = field.getBox(0,1);
			addElement(box, 1);
			box = field.getBox(0,0);
			addElement(box, 1);
			box = field.getBox(0,2);
			addElement(box, 1);
			box = field.getBox(1,1);
			addElement(box, 1);
			box = field.getBox(2,1);
			addElement(box, 1);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 3T : END ");
			}
		}

		/// <summary>
		/// Second T orientation: a stem of three along column j=1 at i=0, 1 and 2, capped by (2,0)
		/// and (2,2). The crossbar is at the far end, row i=2.
		/// </summary>
		private void test_3T2_ActionMatchT(){
			Debug.Log("Test 3T2 : action match T");
			
			field.resetBoxes();
			
			// Add Usual red elements to field
			IBox box = field.getBox(0,1);
			addElement(box, 1);
			box = field.getBox(1,1);
			addElement(box, 1);
			box = field.getBox(2,2);
			addElement(box, 1);
			box = field.getBox(2,0);
			addElement(box, 1);
			box = field.getBox(2,1);
			addElement(box, 1);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 3T2 : END ");
			}
		}

		/// <summary>
		/// Line of three color-1 jewels along column j=1, where the middle one at (1,1) carries a
		/// vertical line booster. The three jewels with colors 2, 4 and 3 near (1,3) differ from
		/// each other and from the run, so they add no second match. Everything else is stone.
		/// </summary>
		private void test_3_ActionMatch3WithBooster(){
			Debug.Log("Test 3 : action match 3 with booster");
			
			field.resetBoxes();

			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);

				}
			}

			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			// The power is set after addElement because addElement creates a new element and
			// writes only its color.
			box.element.power = TypePower.BOOSTER_LINE_VER;
			box = field.getBox(2, 1);
			addElement(box,1);

			box = field.getBox(1, 3);
			addElement(box,2);
			box = field.getBox(1, 4);
			addElement(box,4);
			box = field.getBox(2, 3);
			addElement(box,3);

			debugField();
			
			Debug.Log(target.userScore.collected);

			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 3 : END ");
			}
		}

		/// <summary>
		/// Line of four color-1 jewels at i=0 to 3 in column j=1, with a horizontal line booster on
		/// (1,1). The color-2 jewel at (4,1) ends the run, so it stays exactly four long.
		/// </summary>
		private void test_4_ActionMatch4WithBooster(){
			Debug.Log("Test 4 : action match 4 with booster");

			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++)
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);
			}
			
			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box.element.power = TypePower.BOOSTER_LINE_HOR;
			box = field.getBox(2, 1);
			addElement(box,1);
			box = field.getBox(3, 1);
			addElement(box,1);

			box = field.getBox(4, 1);
			addElement(box,2);
			box = field.getBox(1, 2);
			addElement(box,2);
			box = field.getBox(1, 4);
			addElement(box,4);
			box = field.getBox(2, 3);
			addElement(box,3);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 4 : END ");
			}
		}

		/// <summary>
		/// Like the four-run with one booster, but with two boosters inside the run: vertical at
		/// (1,1) and horizontal at (2,1). Cells (1,2) and (0,0) are given stones again after the
		/// full stone fill.
		/// </summary>
		private void test_5_ActionMatch4WithBoosters(){
			Debug.Log("Test 5 : action match 4 with booster");

			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++)
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);
				}
			
			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box.element.power = TypePower.BOOSTER_LINE_VER;
			box = field.getBox(2, 1);
			addElement(box,1);
			box.element.power = TypePower.BOOSTER_LINE_HOR;
			box = field.getBox(3, 1);
			addElement(box,1);

			box = field.getBox(4, 1);
			addElement(box,2);
			box = field.getBox(2, 2);
			addElement(box,2);
			box = field.getBox(2, 3);
			addElement(box,3);

			box = field.getBox(1, 2);
			addRock(box);
			box = field.getBox(0, 0);
			addRock(box);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 5 : END ");
			}
		}


		/// <summary>
		/// Two boosters inside the color-1 run and a third, vertical, on the color-3 jewel at
		/// (2,3). No stone fill is done, so apart from the listed cells the grid is whatever
		/// resetBoxes leaves. (0,3) holds a separate color-1 jewel cut off from the run by the
		/// stones at (1,3) and (1,2).
		/// </summary>
		private void test_6_ActionMatch4WithBoosters(){
			Debug.Log("Test 6 : action match 4 with booster");
			
			field.resetBoxes();
			
			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box.element.power = TypePower.BOOSTER_LINE_VER;
			box = field.getBox(2, 1);
			addElement(box,1);
			box.element.power = TypePower.BOOSTER_LINE_HOR;
			box = field.getBox(3, 1);
			addElement(box,1);
			
			box = field.getBox(4, 1);
			addElement(box,2);
			box = field.getBox(2, 2);
			addElement(box,2);
			box = field.getBox(2, 3);
			addElement(box,3);
			box.element.power = TypePower.BOOSTER_LINE_VER;

			box = field.getBox(0, 3);
			addElement(box,1);

			box = field.getBox(1, 3);
			addRock(box);
			box = field.getBox(1, 2);
			addRock(box);
			box = field.getBox(0, 0);
			addRock(box);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 6 : END ");
			}
		}

		/// <summary>
		/// A super booster sits at (2,2) with color 0 and its active flag set, surrounded by
		/// two-cell arms of four different colors: 1 to the left along j, 2 to the right, 3 above
		/// along i and 4 below. No input is given, so whatever fires comes from logic.action
		/// working on the active flag.
		/// </summary>
		private void test_7_SuperBooster(){
			Debug.Log("Test 7 : Super Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++)
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);
				}

			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_SUPER;
			box.element.active = true;
			box = field.getBox(2, 0);
			addElement(box,1);
			box = field.getBox(2, 1);
			addElement(box,1);
			box = field.getBox(2, 3);
			addElement(box,2);
			box = field.getBox(2, 4);
			addElement(box,2);
			box = field.getBox(0, 2);
			addElement(box,3);
			box = field.getBox(1, 2);
			addElement(box,3);
			box = field.getBox(3, 2);
			addElement(box,4);
			box = field.getBox(4, 2);
			addElement(box,4);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 7 : END ");
			}
		}

		/// <summary>
		/// Same layout as the active super booster scenario, but active is not set. Instead the
		/// color-2 jewel at (2,3) is swapped into the booster through loop.input before action
		/// runs.
		/// </summary>
		private void test_7_1_SuperBooster(){
			Debug.Log("Test 7 : Super Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addRock(field.boxes[i,j]);
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_SUPER;
			box = field.getBox(2, 0);
			addElement(box,1);
			box = field.getBox(2, 1);
			addElement(box,1);
			box = field.getBox(2, 3);
			addElement(box,2);
			box = field.getBox(2, 4);
			addElement(box,2);
			box = field.getBox(0, 2);
			addElement(box,3);
			box = field.getBox(1, 2);
			addElement(box,3);
			box = field.getBox(3, 2);
			addElement(box,4);
			box = field.getBox(4, 2);
			addElement(box,4);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 3), new PVector2(2, 2));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 7 : END ");
			}
		}

		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so (1,7) gives colors 1 to 6.
		/// Every cell then holds a random jewel, and the layout, and any extra matches in it,
		/// differ from run to run.
		/// </summary>
		private void test_7_2_ClusterBooster(){
			Debug.Log("Test 7_2 : Cluster Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}

			// The cluster bomb at (2,2) is given color 0. Its neighbour (2,3) keeps its random
			// color, and the two are swapped.
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;

			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldColor();
				Debug.Log("Test 7_2 : END ");
			}
		}
		
		/// <summary>
		/// Cluster bomb at (2,2) swapped with a 3x3 bomb at (2,3). The bomb cell keeps its random
		/// color 1 to 6; only its power is changed.
		/// </summary>
		private void test_7_3_ClusterBooster(){
			Debug.Log("Test 7_3 : Cluster Booster + BOMB");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;
			box = field.getBox(2, 3);
			box.element.power = TypePower.BOOSTER_BOMB_3x3;
			
			debugField();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldColor();
				debugField();
				Debug.Log("Test 7_3 : END ");
			}
		}

		/// <summary>
		/// Cluster bomb combined with a horizontal line booster on the neighbouring cell (2,3),
		/// which keeps its random color.
		/// </summary>
		private void test_7_4_ClusterBooster(){
			Debug.Log("Test 7_4 : Cluster Booster + HOR");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;
			box = field.getBox(2, 3);
			box.element.power = TypePower.BOOSTER_LINE_HOR;
			
			debugField();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldColor();
				debugField();
				Debug.Log("Test 7_4 : END ");
			}
		}

		/// <summary>
		/// Cluster bomb combined with a vertical line booster on (2,3), swapped the same way as the
		/// other cluster scenarios.
		/// </summary>
		private void test_7_5_ClusterBooster(){
			Debug.Log("Test 7_5 : Cluster Booster + VER");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;

			box = field.getBox(2, 3);
			box.element.power = TypePower.BOOSTER_LINE_VER;
			
			debugField();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldColor();
				debugField();
				Debug.Log("Test 7_5 : END ");
			}
		}

		/// <summary>
		/// Two cluster bombs swapped into each other. Unlike the single-booster partners, the
		/// second one is also set to color 0, matching the first.
		/// </summary>
		private void test_7_6_ClusterBooster(){
			Debug.Log("Test 7_6 : Cluster Booster + Cluster Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;
			box = field.getBox(2, 3);
			box.element.color = 0;
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;
			
			debugField();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if( matches != null ){
				debugFieldColor();
				debugField();
				Debug.Log("Test 7_6 : END ");
			}
		}


		/// <summary>
		/// Cluster bomb swapped with a color-0 super booster. Tiles whose typeTile is HIDE are
		/// skipped during the random fill, so on a level with hidden tiles those boxes get no new
		/// jewel from this loop.
		/// </summary>
		private void test_7_7_ClusterBooster(){
			Debug.Log("Test 7_7 : Cluster Booster + Super Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					ITile tile = field.tiles[i,j];
					if( tile.typeTile != TypeTile.HIDE ){
            			addElement(field.boxes[i,j], Random.Range(1,7));
					}
				}
			}
			
			IBox box = field.getBox(2, 2);
			addElement(box, 0);
			box.element.power = TypePower.BOOSTER_CLUSTER_BOMB;
			box = field.getBox(2, 3);
			box.element.color = 0;
			box.element.power = TypePower.BOOSTER_SUPER;
			
			debugField();
			debugFieldColor();
			
			Debug.Log(target.userScore.collected);
			loop.input(new PVector2(2, 2), new PVector2(2, 3));
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldColor();
				debugField();
				Debug.Log("Test 7_7 : END ");
			}
		}






		/// <summary>
		/// Five color-1 jewels in a row, i=0 to 4 in column j=1, resolved without a swap, to see
		/// what a five-long line produces.
		/// </summary>
		private void test_8_CreateSuperBooster(){
			Debug.Log("Test 8 : Create Super Booster");
			
			field.resetBoxes();
			
			// Add Usual red elements to field
			IBox box = field.getBox(0, 1);
			addElement(box,1);
			box = field.getBox(1, 1);
			addElement(box,1);
			box = field.getBox(2, 1);
			addElement(box,1);
			box = field.getBox(3, 1);
			addElement(box,1);
			box = field.getBox(4, 1);
			addElement(box,1);
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 8 : END ");
			}
		}

		/// <summary>
		/// Random six-color field with an active color-0 super booster at (2,2) and a vertical line
		/// booster on the random-colored jewel at (2,3). No input is made; the two cells are only
		/// named click and substitute.
		/// </summary>
		private void test_9_ActivateSuperBoosterWithBooster(){
			Debug.Log("Test 9 : Activate Super Booster With booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,7));
				}
			}


			IBox click = field.boxes[2,2];
			IBox substitute = field.boxes[2,3];
			click.element.color = 0;
			click.element.power = TypePower.BOOSTER_SUPER;
			click.element.active = true;
			substitute.element.power = TypePower.BOOSTER_LINE_VER;
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 9 : END ");
			}
		}

		/// <summary>
		/// Random.Range(1,4) gives only colors 1 to 3, so the field is far more uniform than with
		/// six colors. The super booster is paired with a 3x3 bomb at (2,3) and resolved without
		/// input.
		/// </summary>
		private void test_10_SuperBoosterWithBomb(){
			Debug.Log("Test 10 : Activate Super Booster With Bomb");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,4));
				}
			}

			IBox click = field.boxes[2,2];
			IBox substitute = field.boxes[2,3];
			click.element.color = 0;
			click.element.power = TypePower.BOOSTER_SUPER;
			click.element.active = true;
			substitute.element.power = TypePower.BOOSTER_BOMB_3x3;
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 10 : END ");
			}
		}

		/// <summary>
		/// Both cells get color 0 and the super power, but only (2,2) is flagged active. The END
		/// log reuses the label "Test 3".
		/// </summary>
		private void test_11_SuperBoosterWithSuperBooster(){
			Debug.Log("Test 11 : Activate Super Booster With Super Booster");
			
			field.resetBoxes();
			
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					addElement(field.boxes[i,j], Random.Range(1,4));
				}
			}
			
			IBox click = field.boxes[2,2];
			IBox substitute = field.boxes[2,3];
			click.element.color = 0;
			click.element.power = TypePower.BOOSTER_SUPER;
			click.element.active = true;
			substitute.element.color = 0;
			substitute.element.power = TypePower.BOOSTER_SUPER;
			
			debugField();
			
			Debug.Log(target.userScore.collected);
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 3 : END ");
			}
		}


		/// <summary>
		/// Colors are dealt in a repeating 1 to 6 cycle instead of at random, so every run gets the
		/// same layout. With 8 columns, row 0 gets 1,2,3,4,5,6,1,2 and row 1 continues from 3.
		/// Neighbours along j always differ, so no line forms along a row, while neighbours along i
		/// share a color only when the width is a multiple of 6.
		/// </summary>
		private void test_12_ComboHorVerBooster(){
			Debug.Log("Test 12 : Combo Booster Hor Ver");
			
			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					// The counter is wrapped before use and then post-incremented, so 7 is never
					// assigned: after 6 the next cell gets 1.
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			IBox click = field.boxes[2,2];
			IBox substitute = field.boxes[2,3];
			click.element.power = TypePower.BOOSTER_LINE_HOR;
			substitute.element.power = TypePower.BOOSTER_LINE_VER;
			
			Debug.Log(target.userScore.collected);
			debugField();
			// Swap of the horizontal booster at (2,2) with the vertical one at (2,3) through
			// PVector2.create; the input result is logged before action resolves.
			Debug.Log(loop.input(PVector2.create(2,2), PVector2.create(2,3)));
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test 12 : END ");
			}
		}


		/// <summary>
		/// A color-0 super booster is put on the cycled field. The net power-up is activated, and
		/// loop.input is then called with the single position (2,2), the super booster cell,
		/// instead of a swap pair.
		/// </summary>
		private void test_PowerUpHumptyDumpty(){
			Debug.Log("Test ? : Activate PowerUp Humpty Dumpty");

			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			field.boxes[2,2].element.color = 0;
			field.boxes[2,2].element.power = TypePower.BOOSTER_SUPER;
			
			Debug.Log(target.userScore.collected);
			debugField();
			// activatePowerUp is called before input, so the single-cell input is handled with the
			// net power-up already selected.
			loop.activatePowerUp(TypePower.POWER_UP_NET);
			Debug.Log(loop.input(new PVector2(2,2)));
			
			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test ? : END ");
			}
		}

		/// <summary>
		/// The power-up is activated and loop.input is called with no positions at all. The params
		/// array is empty, so the power-up runs without any cell being chosen.
		/// </summary>
		private void test_PowerUpSnozzcumber(){
			Debug.Log("Test Snozzcumber : Activate PowerUp Snozzcumber");
			
			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			Debug.Log(target.userScore.collected);

			debugField();
			loop.activatePowerUp(TypePower.POWER_UP_SNOZZCUMBER);
			Debug.Log(loop.input());

			List<IPackage> matches = logic.action();
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test Snozzcumber : END ");
			}
		}

		/// <summary>
		/// Same no-position pattern as the previous power-up scenario, with the frobscottle
		/// power-up; the returned match list itself is also logged. The start label reads
		/// "Snozzcumber" although the END label names Frobscottle.
		/// </summary>
		private void test_PowerUpFrobscottle(){
			Debug.Log("Test Snozzcumber : Activate PowerUp Frobscottle");
			
			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			Debug.Log(target.userScore.collected);
			
			debugField();
			loop.activatePowerUp(TypePower.POWER_UP_FROBSCOTTLE);
			Debug.Log(loop.input());
			
			List<IPackage> matches = logic.action();
			Debug.Log(matches);
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugField();
				Debug.Log("Test Frobscottle : END ");
			}
		}
		
		/// <summary>
		/// Uses debugFieldID rather than debugField, so the before and after dumps show element ids
		/// and a change of elements can be told apart from a change of color.
		/// </summary>
		private void test_PowerUpCase(){
			Debug.Log("Test Case : Activate PowerUp Case");
			
			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			Debug.Log(target.userScore.collected);
			
			debugFieldID();
			loop.activatePowerUp(TypePower.POWER_UP_CASE);
			Debug.Log(loop.input());
			
			List<IPackage> matches = logic.action();
			Debug.Log(matches);
			Debug.Log(target.userScore.collected);
			if (matches != null){
				debugFieldID();
				Debug.Log("Test Case : END ");
			}
		}


		/// <summary>
		/// Swaps (0,0) with (3,3), cells that are not neighbours, twice: first with isDebugSwap off
		/// and then with it on. The id dumps between the calls show whether each attempt moved
		/// elements.
		/// </summary>
		private void test_DebugSwap(){
			Debug.Log("Test DebugSwap : Activate DebugSwap");

			
			field.resetBoxes();
			
			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}
			
			
			debugFieldID();
			Debug.Log(loop.input(new PVector2(0, 0), new PVector2(3, 3)));

			debugFieldID();
			loop.isDebugSwap = true;
			Debug.Log(loop.input(new PVector2(0, 0), new PVector2(3, 3)));
			// The flag is switched back off right after use, so later input calls on the same loop
			// go back to normal swap handling.
			loop.isDebugSwap = false;

			debugFieldID();

			Debug.Log("Test DebugSwap : END ");
		}




		/// <summary>
		/// Does not reset the field. It turns the existing elements at (4,3) and (4,4), neighbours
		/// along j, into 3x3 bombs and sets their property.numberLayer to 2. It then uses the same
		/// activateMatches and fillGameField cascade as testStepWithFalling instead of
		/// logic.action. The start label is shared with the next scenario.
		/// </summary>
		private void test_16_0_BoosterBomb5x4() {
			Debug.Log("Test 16_0 : Booster Bomb 5x4");
			field.boxes[4,3].element.power = TypePower.BOOSTER_BOMB_3x3;
			field.boxes[4,4].element.power = TypePower.BOOSTER_BOMB_3x3;
			field.boxes[4,3].element.property.numberLayer = 2;
			field.boxes[4,4].element.property.numberLayer = 2;
			
			debugField();
			loop.input(new PVector2(4,3), new PVector2(4,4));
			
			debugField();
			debugFieldColor();
			
			List<IPackage> matches = loop.activateMatches();
			
			debugField();
			debugFieldColor();
			// Each pass refills and re-resolves, and the loop ends only once activateMatches
			// returns null.
			while( matches != null ){
				debugField();
				debugFieldColor();
				loop.fillGameField();
				debugField();
				debugFieldColor();
				matches = loop.activateMatches();
			}
			debugField();
			debugFieldColor();
			
		}
		
		/// <summary>
		/// Two 3x3 bombs on cells (4,4) and (5,4), neighbours along i, on a cycled-color field,
		/// swapped and resolved with logic.action. The field needs at least 6 rows and 5 columns
		/// for these indexes.
		/// </summary>
		private void test_16_0_BoosterBomb4x5() {
			Debug.Log("Test 16_0 : Booster Bomb 5x4");

			field.resetBoxes();

			int num = 1;
			for (int i = 0; i < field.size.i; i++){
				for (int j = 0; j < field.size.j; j++){
					if( num > 6 ){
						num = 1;
					}
					addElement(field.boxes[i,j], num++);
				}
			}

			field.boxes[4,4].element.power = TypePower.BOOSTER_BOMB_3x3;
			field.boxes[5,4].element.power = TypePower.BOOSTER_BOMB_3x3;

			debugField();
			loop.input(new PVector2(4,4), new PVector2(5,4));
			
			List<IPackage> matches = logic.action();
			if (matches != null){
				debugField();				
				Debug.Log("Test 16_0 : END");
			}
		}



		/// <summary>
		/// Walks every tile and switches on both the affect and move flags of each non-null link.
		/// The loop reads links[0] to links[3] directly, so every tile's links array must have at
		/// least four entries, or an IndexOutOfRangeException is thrown. Null entries are skipped.
		/// </summary>
		private void settingField(IField field){
			for (int i = 0; i < field.size.i; i++)
				for (int j = 0; j < field.size.j; j++){
					ITile tile = field.tiles[i,j];
					ITileLink<ITile>[] links = tile.links;
					for (int t=0; t<4; t++){
						if( links[t] != null ){
							links[t].affect = true;
							links[t].move = true;
						}
					}
				}
		}

		private void setupServiceRemoval(){
		}
		
		private void setupSearchMatch(){
		}

		private void setupCreater(){
		}
		private void setupBoosters(){
		}

		/// <summary>
		/// Creates a new JEWEL element in the box through the logic's element factory, and only
		/// then sets its color. Callers that want a booster set power, and sometimes active, on
		/// box.element afterwards. The scenarios pass 0 for booster cells and 1 to 6 for plain
		/// jewels.
		/// </summary>
		private void addElement( IBox box, int color ){
			IElement element = logic.sCreateElements.createElement( TypeElement.JEWEL, box);
			element.color = color;
		}
		/// <summary>
		/// Creates a STONE element in the box through the same factory; no color is set.
		/// </summary>
		private void addRock(IBox box){
			logic.sCreateElements.createElement( TypeElement.STONE, box);
		}

		private void addGag(IBox box){
			logic.sCreateElements.createElement( TypeElement.GAG, box);
		}


		/// <summary>
		/// Prints one line per row i and one bracket per column j, with the element's color and its
		/// property.typeElement. Empty boxes print "color = n" with a blank type. The whole grid
		/// goes out as a single log entry, so it can be compared before and after a step.
		/// </summary>
		private void debugField(  ){
			string str = "Debug Field (" + field.size.i + ", " + field.size.j + ") \n";
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IElement element = field.boxes[i, j].element;
					if (element != null) {
						str = str + "[ color = " + element.color + "; type = " + element.property.typeElement + "] ";
					} else {
						str = str + "[ color = n; type = ;] ";
					}
				}
				str = str + "\n";
			}
			Debug.Log( str );
		}

		/// <summary>
		/// Compact form of the grid showing only colors, with "n" for an empty box. Its layout
		/// matches debugField, so the two dumps can be read side by side.
		/// </summary>
		private void debugFieldColor(  ){
			string str = "Debug Field (" + field.size.i + ", " + field.size.j + ") \n";
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IElement element = field.boxes[i, j].element;
					if (element != null) {
						str = str + "[ " + element.color + " ]";
					} else {
						str = str + "[ n ]";
					}
				}
				str = str + "\n";
			}
			Debug.Log( str );
		}


		/// <summary>
		/// Prints the substrate layer count of each box instead of its element, with "n" where a
		/// box has no substrate.
		/// </summary>
		private void debugSubstrate(  ){
			string str = "Debug Field (" + field.size.i + ", " + field.size.j + ") \n";
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					ISubstrate substrate = field.boxes[i, j].substrate;
					if (substrate != null) {
						str = str + "[ " + substrate.numberLayer + " ]";
					} else {
						str = str + "[ n ]";
					}
				}
				str = str + "\n";
			}
			Debug.Log( str );
		}
	
		/// <summary>
		/// Same layout as debugField, but with the element id in place of its type. This is what
		/// shows elements moving or being replaced when colors alone look unchanged.
		/// </summary>
		private void debugFieldID(  ){
			string str = "Debug Field (" + field.size.i + ", " + field.size.j + ") \n";
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IElement element = field.boxes[i, j].element;
					if (element != null) {
						str = str + "[ color = " + element.color + "; id = " + element.id + "] ";
					} else {
						str = str + "[ color = n; id = ;] ";
					}
				}
				str = str + "\n";
			}
			Debug.Log( str );
		}
	

	}
}
