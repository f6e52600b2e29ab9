/*
 * Holds a JSON-friendly form of a booster mask and converts it both ways. JSBooster carries the
 * booster's settings plus its grid of cells, flattened into a row-major list of JSBTile, each with
 * a number and the directions of its links. convertToJSON flattens an IBooster's mask;
 * convertToObject builds a BoosterMask, calls init, then rebuilds each cell's links by turning
 * stored directions back into neighbouring cells. Newtonsoft.Json turns the object into text and
 * back.
 */
using System.Collections.Generic;

using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.api;
using m3core.v3.impl;
using m3core.v3.impl.booster;

namespace m3core.v3.json
{
	public class JSBTile
	{
		public JSBTile ()
		{
			links = new List<Direction>();
		}

		public int number { get; set; }
		public List<Direction> links { get; set; }

		public void addLink (Direction dir)
		{
			links.Add (dir);
		}

		/// <summary>
		/// Copies the direction list into a new list, so links added to the clone do not reach this
		/// tile.
		/// </summary>
		public JSBTile clone ()
		{
			JSBTile tile = new JSBTile ();
			tile.number = number;
			
			foreach (Direction dir in links) {
				tile.links.Add (dir);
			}

			return tile;
		}
	}

	public class JSBooster
	{
		public JSBooster ()
		{
			this.mask = new List<JSBTile> ();
		}
		
		public TypeBalancePower	typeBalance { get; set; }
		public TypePower typePower { get; set; }
		public TypeField typeField { get; set; }
		public bool removeImpact { get; set; }
		public PVector2 size { get; set; }
		public List<JSBTile> mask { get; set; }

		public impl.booster.BoosterMask convertToObject ()
		{
			impl.booster.BoosterMask booster = new impl.booster.BoosterMask ();
			booster.typeBalance = typeBalance;
			booster.typePower = typePower;
			booster.impactRemove = removeImpact;
			booster.size = new PVector2 (size);

			booster.init ();
			bindMaskBooster (booster);
			
			return booster;
		}

		public static JSBooster convertToJSON (IBooster booster)
		{
			JSBooster jsBoster = new JSBooster ();
			jsBoster.typeBalance 	= booster.typeBalance;
			jsBoster.typePower 		= booster.typePower;
			jsBoster.typeField 		= booster.typeField;
			jsBoster.removeImpact 	= booster.removeImpact;
			jsBoster.size 			= new PVector2 (booster.size);
			
			jsBoster.mask 			= new List<JSBTile> ();
			convertMaskToJSMask (booster.size, jsBoster.mask, booster.mask);
			
			return jsBoster;
		}

		public string serializeJSON()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject (this);
		}

		public static JSBooster deserializeJSON (string value)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<JSBooster> (value);
		}
		
		private void bindMaskBooster (impl.booster.BoosterMask booster)
		{
			bindMaskRect (booster);
		}

		/// <summary>
		/// Walks i then j, so grid cell [i, j] reads list entry i * size.j + j; with size (2,3),
		/// cell [1,2] reads entry 5. The list needs at least size.i * size.j entries, in the order
		/// convertMaskToJSMask writes them.
		/// </summary>
		private void bindMaskRect (impl.booster.BoosterMask booster)
		{
			int jsIndex = 0;
			
			for (int i = 0; i < booster.size.i; i++) {
				for (int j = 0; j < booster.size.j; j++) {
					JSBTile tile = this.mask [jsIndex];
					BTile bTile = booster.mask [i, j];
					bindBTileRect (booster, bTile, tile);
					
					jsIndex++;
				}
			}
		}
		
		/// <summary>
		/// Replaces the cell's links; a stored direction whose neighbour getTile returns as null is
		/// dropped, not linked.
		/// </summary>
		private void bindBTileRect (impl.booster.BoosterMask booster, BTile bTile, JSBTile jsBTile)
		{
			bTile.number = jsBTile.number;
			bTile.links = new List<ITileLink<BTile>> ();
			
			foreach (Direction dir in jsBTile.links) {
				BTile endTile = getBTileByDirRect (booster, dir, bTile.pos);
				if (endTile != null)
					bTile.links.Add (new impl.TileLink<BTile> (endTile, dir));
			}
		}
		/// <summary>
		/// DIR_0 to DIR_3 step j-1, i-1, j+1 and i+1; DIR_4 to DIR_7 are the diagonals (i-1,j-1),
		/// (i-1,j+1), (i+1,j+1) and (i+1,j-1).
		/// </summary>
		private impl.BTile getBTileByDirRect (impl.booster.BoosterMask booster, Direction direction, PVector2 pos)
		{
			switch (direction) {
			case Direction.DIR_0:	return booster.getTile (pos.i	 , pos.j - 1);
			case Direction.DIR_1:	return booster.getTile (pos.i - 1, pos.j	  );
			case Direction.DIR_2:	return booster.getTile (pos.i	 , pos.j + 1);
			case Direction.DIR_3:	return booster.getTile (pos.i + 1, pos.j	  );
			case Direction.DIR_4:	return booster.getTile (pos.i - 1, pos.j - 1);
			case Direction.DIR_5:	return booster.getTile (pos.i - 1, pos.j + 1);
			case Direction.DIR_6:	return booster.getTile (pos.i + 1, pos.j + 1);
			case Direction.DIR_7:	return booster.getTile (pos.i + 1, pos.j - 1);
			}
			
			return null;
		}
		
		/// <summary>
		/// Keeps only each link's direction, not its target cell, since bindBTileRect finds the
		/// target again from the cell's position.
		/// </summary>
		private static void convertMaskToJSMask (PVector2 size, List<JSBTile> jsMask, BTile[,] mask)
		{
			for (int i = 0; i < size.i; i++) {
				for (int j = 0; j < size.j; j++) {
					JSBTile tile = new JSBTile ();
					tile.links = new List<Direction> ();
					
					BTile bTile = mask [i, j];
					tile.number = bTile.number;
					
					foreach (ITileLink<BTile> link in bTile.links) {
						tile.links.Add (link.direction);
					}

					jsMask.Add (tile);
				}
			}
		}
	}
}
