using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.service;
using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game;

namespace m3core.v3.impl.power_up
{
	/// <summary>
	/// A whole-board power-up taking no target; it always reports CORRECT and previews no
	/// positions.
	/// </summary>
	public class PowerUpSnozzcumber : IPowerUp
	{
		public PowerUpSnozzcumber (PowerUpManager manager)
		{
			this.manager = manager;
			manager.addPowerUp (this);
			
			this.typeInput = TypeInput.NONE;
			this.typePower = TypePower.POWER_UP_SNOZZCUMBER;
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
		
		public TypeInputResult input (params PVector2[] position)
		{
			core.beginNewRemoveIteration();
			
			this.action(typePower);
			return TypeInputResult.CORRECT;
		}
		
		private void action(TypePower power) 
		{		
			// Marks the use as a move, then builds the package at PVector2.zero because there is
			// no tapped cell.
			core.sFieldAnalyzer.isMakeStep = true;
			core.buildPowerUpActionPackage(typePower, PVector2.zero);
		} 
	} 	
} 
