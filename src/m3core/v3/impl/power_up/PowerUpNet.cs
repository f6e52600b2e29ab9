/*
 * Implements a single-tap power-up aimed at one field cell. A cell qualifies when it has a box and
 * holds a removable element, or holds no element but a substrate with at least one layer. valid
 * and selected also reject a missing or hidden tile, and selected previews just the tapped
 * position. input repeats these checks on the live field and, on success, records the cell as a
 * match point and has the core build the action package.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.service;
using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game;

namespace m3core.v3.impl.power_up
{
	public class PowerUpNet : IPowerUp
	{
		/// <summary>
		/// A tap supplies exactly one position; any other count is rejected.
		/// </summary>
		private const int DEFAULT_SIZE = 1;

		public PowerUpNet (PowerUpManager manager)
		{
			this.manager = manager;
			manager.addPowerUp (this);

			this.typeInput = TypeInput.TAP;
			this.typePower = TypePower.POWER_UP_NET;
		}

		public PowerUpManager manager { get; set; }

		public TypeInput typeInput { get; set; }
		public TypePower typePower { get; set; }

		private CoreLogic core { get { return manager.core; } }
		private IField field { get { return manager.core.field; } }

		/// <summary>
		/// A null position or a missing box gives false; otherwise true for a removable element, or
		/// for an empty cell whose substrate still has layers.
		/// </summary>
		public bool isInputable (PVector2 position)
		{
			if (position == null)
				return false;

			IBox box = field.getBox (position);
			if (box == null)
				return false;

			if (box.element != null && box.element.property.remove)
				return true;
			
			if (box.element == null && box.substrate != null && box.substrate.numberLayer > 0)
				return true;
				
			return false;
		}
		
		public TypeInputResult valid (params PVector2 [] position)
		{
			if (position.Length != DEFAULT_SIZE)
				return TypeInputResult.INCORRECT;
			
			if (isEmptyPosition (position [0]))
				return TypeInputResult.INCORRECT;
			
			if (isEmptyTile (position [0]))
				return TypeInputResult.INCORRECT;
			
			return TypeInputResult.CORRECT;
		}
		
		public IPowerUpAffect selected (params PVector2[] position)
		{
			if (position.Length != DEFAULT_SIZE)
				return null;
			
			if (isEmptyPosition (position [0]))
				return null;
			
			if (isEmptyTile (position [0]))
				return null;

			PowerUpAffect view = new PowerUpAffect ();
			view.power = typePower;
			view.positions = new List<PVector2> (position);
			return view;
		}
		
		/// <summary>
		/// Splits failures in two: a wrong count, a missing box, an empty cell with no substrate
		/// layers, or a null or hidden tile give ERROR, while an element that cannot be removed
		/// gives INCORRECT. The remove iteration begins before any check, so it also starts for
		/// refused input.
		/// </summary>
		public TypeInputResult input (params PVector2 [] position)
		{
			core.beginNewRemoveIteration ();
			
			if (position.Length != DEFAULT_SIZE)
				return TypeInputResult.ERROR;
				
			IBox box = core.field.getBox (position [0]);
			
			if (box == null)
				return TypeInputResult.ERROR;
			
			if (box.element == null) {
				if (box.substrate == null || box.substrate.numberLayer == 0)
					return TypeInputResult.ERROR;
			}
				
			ITile tile = core.field.getTile (box);
			
			if (box.element != null && !box.element.property.remove) {
				return TypeInputResult.INCORRECT;
			}

			if (tile == null || tile.typeTile == TypeTile.HIDE) {
				return TypeInputResult.ERROR;
			}
				
			this.action (typePower, box.position);
			
			return TypeInputResult.CORRECT;
		}
		
		private void action (TypePower power, PVector2 position)
		{			
			core.sFieldAnalyzer.isMakeStep = true;
			core.addPointMatch(position);
			
			core.buildPowerUpActionPackage (this.typePower, position);
		}
		
		private IElement getElementByPosition (PVector2 position)
		{
			IBox box = core.field.getBox (position);
			return (box == null) ? null : box.element;
		}
		
		private bool isEmptyPosition (PVector2 position)
		{
			IBox box = core.field.getBox (position);
			if (box == null)
				return true;
			
			if (box.element == null) {
				if (box.substrate == null || box.substrate.numberLayer == 0) {
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// valid and selected call this only after isEmptyPosition has returned false, so the box
		/// passed to getTile here is not null.
		/// </summary>
		private bool isEmptyTile (PVector2 position)
		{
			IBox box = core.field.getBox (position);
			ITile tile = core.field.getTile (box);
			
			return tile == null || tile.typeTile == TypeTile.HIDE;
		}
	}
}
