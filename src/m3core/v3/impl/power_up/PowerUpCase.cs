/*
 * Implements a power-up that needs no target: it accepts any input, previews an empty set of
 * affected positions, and on activation reshuffles the field. The constructor registers the
 * instance with the given PowerUpManager, and the core and field are always reached through that
 * manager's core.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.service;
using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game;

namespace m3core.v3.impl.power_up
{
	public class PowerUpCase : IPowerUp
	{
		public PowerUpCase (PowerUpManager manager)
		{
			this.manager = manager;
			manager.addPowerUp (this);

			this.typeInput = TypeInput.NONE;
			this.typePower = TypePower.POWER_UP_CASE;
		}

		public PowerUpManager manager { get; set; }

		public TypeInput typeInput { get; set; }
		public TypePower typePower { get; set; }

		private CoreLogic core { get { return manager.core; } }
		private IField field { get { return manager.core.field; } }

		public bool isInputable (PVector2 position)
		{
			return true;
		}
		
		public TypeInputResult valid (params PVector2[] position)
		{
			return TypeInputResult.CORRECT;
		}

		public IPowerUpAffect selected (params PVector2[] position)
		{
			PowerUpAffect view = new PowerUpAffect();
			view.power = typePower;
			view.positions = new List<PVector2>();
			return view;
		}
		
		/// <summary>
		/// Starts a remove iteration and runs the shuffle; the result is CORRECT whatever positions
		/// arrive, since none are read.
		/// </summary>
		public TypeInputResult input (params PVector2[] position)
		{
			core.beginNewRemoveIteration();

			this.action(typePower);
			return TypeInputResult.CORRECT;
		}

		/// <summary>
		/// Stores the shuffle result (shuffleFieldWithInfo called with 3) in a PackagePowerUpCase,
		/// and puts it in a new cacheActionPackage list, so the cache holds this package alone and
		/// anything cached earlier is dropped.
		/// </summary>
		private void action(TypePower power) 
		{
			core.beginNewRemoveIteration();

			PackagePowerUpCase package = new PackagePowerUpCase();
			package.units = core.sShufflingField.shuffleFieldWithInfo(3);
			
			core.sDeletionMatches.cacheActionPackage = new List<IPackage>();
			core.sDeletionMatches.cacheActionPackage.Add(package);
		}

	}
}
