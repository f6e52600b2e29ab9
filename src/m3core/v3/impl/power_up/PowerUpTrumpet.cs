/*
 * Implements a two-position swap power-up that fires a line booster along a row or column. The two
 * positions give a direction: a mostly horizontal change picks POWER_UP_TRUMPET_HOR, anchored at
 * column 0 of the last position's row. A mostly vertical one picks POWER_UP_TRUMPET_VER, anchored
 * at row 0 of its column. selected asks the matching BoosterMask which cells it would hit, and
 * input builds the action package through the core.
 */
using System.Collections.Generic;
using System;

using m3core.v3.api;
using m3core.v3.service;
using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.impl.booster;

namespace m3core.v3.impl.power_up
{
	class PowerUpTrumpet : IPowerUp
	{
		private const int DEFAULT_SIZE 	= 2;
		private const double DEGREE_45 	= 45d;
		private const double DEGREE_135 	= 135d;
		
		public PowerUpTrumpet (PowerUpManager manager)
		{
			this.manager 		= manager;
			manager.addPowerUp (this);

			this.typeInput 	= TypeInput.SWAP;
			this.typePower 	= TypePower.POWER_UP_TRUMPET;
		}

		public PowerUpManager manager { get; set; }

		public TypeInput typeInput { get; set; }
		public TypePower typePower { get; set; }

		private CoreLogic core { get { return manager.core; } }
		private IField field { get { return manager.core.field; } }

		public bool isInputable (PVector2 position)
		{
			return position != null;
		}

		public TypeInputResult valid (params PVector2 [] position)
		{
			if (position.Length != DEFAULT_SIZE)
				return TypeInputResult.INCORRECT;

			if (isHaveNull(position))
				return TypeInputResult.INCORRECT;

			ITile[] arrTile = createTileArr (position);
			
			if (isHaveNullOrHideTile(arrTile))
				return TypeInputResult.INCORRECT;

			return TypeInputResult.CORRECT;
		}

		/// <summary>
		/// Resolves direction and anchor box the same way action does, then passes the anchor's
		/// tile position to the booster's selected. The preview is dropped when none of the
		/// returned cells holds an element.
		/// </summary>
		public IPowerUpAffect selected (params PVector2[] position)
		{
			if (position.Length != DEFAULT_SIZE)
				return null;

			if (isHaveNull(position))
				return null;

			ITile[] arrTile 	= createTileArr (position);

			if (isHaveNullOrHideTile(arrTile))
				return null;

			Direction dir 		= convertPointsToDirection (arrTile);
			IBox lastBox       	= findLastBox (arrTile [arrTile.Length-1], dir);
			TypePower typeBooter 	= typeActionHD (dir);

			BoosterMask booster 	= core.getBoosterByType (typeBooter);
			
			PowerUpAffect view 	= new PowerUpAffect ();
			view.power 			= typeBooter;
			view.positions 		= booster.selected (core.target, field, new PVector2[] {field.getTile(lastBox).position.Clone ()});
			
			// Handling additional condition
			if (isAllEmptyTiles(view.positions))
				return null;
			
			return view;
		}
		
		/// <summary>
		/// The same malformed cases that valid reports as INCORRECT give ERROR here; the remove
		/// iteration begins before any check.
		/// </summary>
		public TypeInputResult input (params PVector2 [] position)
		{
			core.beginNewRemoveIteration ();

			if (position == null || position.Length != DEFAULT_SIZE)
				return TypeInputResult.ERROR;

			if (isHaveNull(position))
				return TypeInputResult.ERROR;
				
			ITile[] arrTile 		= createTileArr (position);

			if (isHaveNullOrHideTile(arrTile))
				return TypeInputResult.ERROR;

			this.action (arrTile);

			return TypeInputResult.CORRECT;
		}
		
		private void action (ITile[] arrTiles)
		{
			Direction dir			= convertPointsToDirection (arrTiles);
			IBox lastBox 			= findLastBox (arrTiles[arrTiles.Length-1], dir);
			
			core.buildPowerUpActionPackage (this.typeActionHD(dir), lastBox.position);

			core.sFieldAnalyzer.isMakeStep = true;
		}
		
		/// <summary>
		/// convertPointsToDirection returns only DIR_0 or DIR_1, so NO_POWER is not reached from
		/// within this class.
		/// </summary>
		private TypePower typeActionHD (Direction dir)
		{
			switch (dir) {
				case Direction.DIR_0:	return TypePower.POWER_UP_TRUMPET_HOR;
				case Direction.DIR_1:	return TypePower.POWER_UP_TRUMPET_VER;
			}

			return TypePower.NO_POWER;
		}
		
		/// <summary>
		/// DIR_0 gives the box at column 0 of the tile's row, DIR_1 the box at row 0 of its column,
		/// and any other direction null.
		/// </summary>
		private IBox findLastBox (ITile tile, Direction dir)
		{
			IBox box 		= core.field.getBox (tile);

			switch (dir) {
				case Direction.DIR_0:	return core.field.getBox (box.position.i, 0);
				case Direction.DIR_1:	return core.field.getBox (0, box.position.j);
			}

			return null;
		}
		
		/// <summary>
		/// Subtracts the last position from the first and takes the absolute angle of Atan2(i, j)
		/// in degrees. Below 45 or above 135 gives DIR_0; 45 to 135 inclusive gives DIR_1. Example:
		/// (2,3) to (2,4) gives (0,-1), which is 180 degrees, so DIR_0. (2,3) to (3,3) gives
		/// (-1,0), which is -90, taken as 90, so DIR_1.
		/// </summary>
		private Direction convertPointsToDirection (ITile[] tiles)
		{
			ITile startTile = tiles [0];
			ITile endTile = tiles [tiles.Length - 1];

			PVector2 point = new PVector2 (startTile.position);
			point -= endTile.position;

			double radian = Math.Atan2 (point.i, point.j);
			double res = Math.Abs (radian / Math.PI * 180);

			if (res < DEGREE_45 || res > DEGREE_135)
				return Direction.DIR_0;
			
			return Direction.DIR_1;
		}
		
		private Direction findDirectionTiles (ITile tileA, ITile tileB)
		{
			ITileLink<ITile> linkTileAToTileB = tileA.findLinkByTile (tileB);
			ITileLink<ITile> linkTielBToTileA = tileB.findLinkByTile (tileA);
			
			if (linkTileAToTileB == null || linkTielBToTileA == null)
				return Direction.DIR_NON;
			
			if (!linkTileAToTileB.move || !linkTielBToTileA.move) 
				return Direction.DIR_NON;
			
			return linkTileAToTileB.direction;
		}

		private ITile[] createTileArr(PVector2[] positions)
		{
			ITile[] tiles = new ITile[positions.Length];
			for (int counter = 0; counter < tiles.Length; counter++) 
				tiles[counter] = core.field.getTile (positions[counter]);

			return tiles;
		}
		
		/// <summary>
		/// True as soon as any position has no tile in the field.
		/// </summary>
		private bool isHaveNull (PVector2[] positions)
		{
			foreach (PVector2 pos in positions) {
				ITile tile = core.field.getTile (pos);

				if (tile == null)
					return true;
			}
			
			return false;
		}
		
		private bool isHaveNullOrHideTile (ITile[] tiles)
		{
			foreach (ITile tile in tiles) {
				if (tile == null || tile.typeTile == TypeTile.HIDE)
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// True when no position maps to a box holding an element; an empty list also gives true.
		/// </summary>
		private bool isAllEmptyTiles(List<PVector2> positions)
		{
			foreach (PVector2 pos in positions) {
				IBox box = core.field.getBox(pos);

				if (box != null && box.element != null)
					return false;
			}

			return true;
		}
	}
}
