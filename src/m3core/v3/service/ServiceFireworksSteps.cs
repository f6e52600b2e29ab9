/*
 * Turns the remaining limitation value into boosters. Each call spends up to five units of the
 * counter and gives that many randomly chosen plain jewels an ADD2 or ADD1 power, scoring each
 * one. It then releases the boosters one at a time into passive booster activation, chaining the
 * first package returned onto the matching booster's unit. field, target and sConnector must be
 * assigned before actionFireworkStep runs.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using UnityEngine;

namespace m3core.v3.service
{
    public class ServiceFireworksSteps
    {
        private const int NUM_CREATE_BOOSTER = 5;

        public IField field;

        public ITarget target;

        public ServiceConnectorDesigns sConnector;

        private ServiceDeletionMatches sDeletionMatches;

        public ServiceFireworksSteps(ServiceDeletionMatches sDeletionMatches, ServiceConnectorDesigns sConnector)
        {
            this.sConnector = sConnector;
            this.sDeletionMatches = sDeletionMatches;
        }
        
		public Package actionFireworkStep()
		{
			if (target.configuration == null) {
				return null;
			}
			
			if (target.limitation.currentValue == 0) {
				return null;
			}

			List<IElement> listCanBecomeBoosters = getElementsCanBeBoosters();
			
			int numberBooster = NUM_CREATE_BOOSTER;
			
			// The shortfall below five reduces the booster count, and the counter keeps the
			// subtracted value: 3 remaining gives left -2, a counter of -2 and three boosters.
			int left = target.limitation.currentValue - NUM_CREATE_BOOSTER;
			target.limitation.currentValue = left;
			if (left < 0) {
				numberBooster += left;
			}
			
			Package package = new Package ();
			package.typePackage = TypeActionPackage.FIREWORKS;
				
			List<IElement> booster = placeTheBoosters(listCanBecomeBoosters, numberBooster);
			// Returns null when no plain jewel was found, after the limitation counter has already
			// been reduced.
			if (booster.Count == 0) {
				return null;
			}
			
			// Every booster is marked busy while the units are built; busy is cleared one booster
			// at a time in the next loop.
			foreach (IElement element in booster) {
				element.busy = true;
				
				ActionUnit au = new ActionUnit();
				au.typeModified = TypeModified.UPDATE_POWER;
				au.element = element.convertToGObject();

				au.numberPoints = sConnector.scoreFireworkBooster;
				
				au.color = au.element.color;
				
				target.incValue(TypeTrSetting.USER_SCORE, au.numberPoints);
				
				package.packageUnits.Add(au);
			}	
			
			// Each booster is released just before passive activation runs, so the ones after it
			// are still busy during that call. The first package returned becomes the chain of the
			// unit whose element id matches.
			foreach (IElement element in booster) {
				element.busy = false;

				List<Package> packages = sDeletionMatches.passiveActivationBoosters(null);
				
				if (packages == null) {
					continue;
				}
				if (package.packageUnits.Count > 0) {
					for (int i = 0, ni = package.packageUnits.Count; i < ni; i++) {
						ActionUnit au = package.packageUnits [i];
						if (element.id==au.element.id) {
							au.chain = packages[0];
						}
					}
				}
				
			}
			return package;
		}
		
		/// <summary>
		/// Takes the first numberBooster entries of the shuffled list, alternating ADD2 and ADD1
		/// and starting with ADD2, resetting number and marking them active. Fewer boosters are
		/// returned when the list is short.
		/// </summary>
		private List<IElement> placeTheBoosters(List<IElement> elements, int numberBooster)
		{
			List<IElement> result = new List<IElement>();
			bool up = false;
			for (int i = 0; i < numberBooster; i++) {
				if (elements.Count > i && elements[i] != null) {
					elements[i].number = 0;
					elements[i].power = up ? TypePower.ADD1 : TypePower.ADD2;
					elements[i].active = true;
					up = !up;
					result.Add(elements[i]);
				}
			}
			return result;
		}

		private List<IElement> getElementsCanBeBoosters()
		{
			List<IElement> result = new List<IElement>();
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IBox box = field.boxes[i, j];
					if (box != null && box.element != null) {
						if (box.element.property.typeElement == TypeElement.JEWEL) {
							if (box.element.power == TypePower.NO_POWER) {
								result.Add(box.element);	
							}
						}
					}
				}
			}
			mixList(result);
			return result;
		}
		
		/// <summary>
		/// Shuffles in place with as many random pair swaps as the list has entries, using a new
		/// System.Random on each call.
		/// </summary>
		private void mixList(List<IElement> elements)
		{
			System.Random rand = new System.Random();
			for (int i = 0; i < elements.Count; i++) {
				int one = rand.Next(0, elements.Count);
				int two = rand.Next(0, elements.Count);
				IElement element = elements[one];
				elements[one] = elements[two];
				elements[two] = element;
			}
		}
		
	}
}
