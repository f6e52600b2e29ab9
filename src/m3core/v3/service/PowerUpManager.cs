/*
 * Tracks the power-ups available to one CoreLogic and which of them is active. The constructor
 * creates five power-up objects, passing each this manager, and keeps no reference to them itself;
 * powerUps grows only through addPowerUp. activatePowerUp makes the first entry with the matching
 * typePower active and reports ACTIVATE or NO_ACTION. deactivatePowerUp clears the active
 * power-up.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.impl.power_up;
using m3core.v3.type;

namespace m3core.v3.service
{
	public class PowerUpManager
	{
		public IPowerUp activePowerUp;
		public List<IPowerUp> powerUps;
		public CoreLogic core;

		public PowerUpManager(CoreLogic core)
		{
			this.core = core;

			powerUps = new List<IPowerUp>();

			new PowerUpNet(this);
			new PowerUpTrumpet(this);
			new PowerUpSnozzcumber(this);
			new PowerUpFrobscottle(this);
			new PowerUpCase(this);
		}

		public TypeActivePowerUp activatePowerUp(TypePower powerUp)
		{
			// A type with no entry still clears any power-up that was active before.
			activePowerUp = findPowerUp(powerUp);

			if(activePowerUp != null)
			{
				return TypeActivePowerUp.ACTIVATE;
			}

			return TypeActivePowerUp.NO_ACTION;
		}

		public TypeActivePowerUp deactivatePowerUp()
		{
			if(activePowerUp == null)
			{
				return TypeActivePowerUp.NO_ACTION;
			}

			activePowerUp = null;
			return TypeActivePowerUp.DEACTIVATE;
		}

		public void addPowerUp(IPowerUp powerUp)
		{
			powerUps.Add(powerUp);
		}

		public IPackage actionPowerUp()
		{
			return null;
		}

		private IPowerUp findPowerUp(TypePower typePower)
		{
			foreach(IPowerUp value in powerUps)
			{
				if(value.typePower == typePower)
				{
					return value;
				}
			}

			return null;
		}
	}
}
