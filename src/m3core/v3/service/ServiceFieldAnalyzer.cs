/*
 * Inspects the board and builds action packages for two board rules: plague spreading and removal
 * of grab elements that reached output tiles. firstAnalyze must run first to record the spore
 * count. After that, analyze lets plague take over one jewel, but only when isMakeStep is set and
 * the spore count still matches the stored expectation. analyze also sweeps output tiles for grab
 * elements on every call, adding score and target progress for each one removed.
 * addedLowerRowElement is a separate query that picks which grab-type element, if any, to inject
 * next from the target configuration.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.type;
using UnityEngine;

namespace m3core.v3.service
{
	public class ServiceFieldAnalyzer
	{
		public ITarget target;
		public IField field;
		
		public ServiceIntellij sIntellij;
		
		public ServiceCreateFieldElements sCreateElements;
		
		public ServiceDeletionMatches sDeletionMatches;

		public ServiceConnectorDesigns sConnector;
		/// <summary>
		/// Expected number of plague elements on the field, or -1 once plague has died out. -1
		/// turns off spore counting and growth until firstAnalyze runs again.
		/// </summary>
		public int numberSporeInField = 0;

		/// <summary>
		/// Gate for plague growth: tryGrowPlague clears it whenever it gets past the -1 check, so
		/// one set flag allows at most one growth attempt.
		/// </summary>
		public bool isMakeStep = false;

		public ServiceFieldAnalyzer ()
		{
		}
		
		public void firstAnalyze()
		{
			isMakeStep = false;
			List<IElement> spores = findSpore(true);
			// findSpore(true) skips the -1 check and returns a list, so the stored count here is
			// zero or more.
			numberSporeInField = spores != null ? spores.Count : -1;
		}

		/// <summary>
		/// Returns null rather than an empty list when neither rule produced anything; the plague
		/// package, when present, comes before the grab package.
		/// </summary>
		public List<IPackage> analyze ()
		{
			List<IPackage> packages = new List<IPackage> ();

			Package pgPlague = tryGrowPlague ();
			if (pgPlague != null) {
				packages.Add (pgPlague);

			}
			
			Package pgGrabLowRows = grabLowerRows();
			if (pgGrabLowRows != null) {
				packages.Add (pgGrabLowRows);
			}
			
			if (packages.Count > 0) {
				return packages;
			}
			


			return null;
		}
		
		private Package tryGrowPlague ()
		{
			if (numberSporeInField == -1) {
				return null;
			}
			
			if (!isMakeStep) {
				return null;
			}
			
			isMakeStep = false;
			
			List<IElement> spores = findSpore (false);
			if (spores == null) {
				return null;
			}
			
			// A changed count means spores were removed or added since the last check, so the new
			// count is adopted and nothing grows this turn. For example, expected 4 and found 3
			// stores 3 and waits; found 0 stores -1, and plague stays off.
			if (spores.Count != numberSporeInField) {
				numberSporeInField = spores.Count;
				if (numberSporeInField == 0) {
					numberSporeInField = -1;	
				}
				return null;
			}
			
			numberSporeInField = spores.Count;
			
			spores = sporesCanGrow(spores);
			
			if (spores.Count == 0) {
				return null;
			}
			
			// Counts the jewel about to be converted so the next check matches: 3 spores that grow
			// are expected as 4, and finding 4 next time allows another growth.
			numberSporeInField++;
		
			IElement element = getElementForSpore (spores);
			
			Package package = new Package (); 
			package.typePackage = TypeActionPackage.PLAGUE_GROW;
			
			ActionUnit au = new ActionUnit ();
			au.typeModified = TypeModified.UPDATE;
			// lastState is taken before the jewel is turned into plague and element after it.
			// Power, colour and all properties are replaced by the single plague property.
			au.lastState = element.convertToGObject ();
			element.power = TypePower.NO_POWER;
			element.color = 0;
			element.properties = new LinkedList<EProperty> ();
			element.addProperty (sCreateElements.getProperty (TypeElement.PLAGUE));
			au.element = element.convertToGObject ();
			
			package.packageUnits.Add (au);
			return package;
		}

		/// <summary>
		/// Returns the first candidate whose colour equals the colorizer's maximum colour,
		/// otherwise the first candidate. The list is non-empty here, and a jewel next to two
		/// spores can appear in it twice.
		/// </summary>
		private  IElement getElementForSpore (List<IElement> spores)
		{
			int maxColor = sIntellij.sColorize.getMaximumColor ();
			for (int i = 0; i < spores.Count; i++) {
                if (spores[i].color == maxColor) {
                    return spores[i];
				}
			}
			return spores [0];
		}

		/// <summary>
		/// Each grab element standing on an OUTPUT tile is flagged for removal and recorded as a
		/// DELETE unit worth the points configured for GRAB. The target is credited at once, and
		/// checkTarget runs after every grab rather than once per sweep.
		/// </summary>
		private Package grabLowerRows ()
		{
			Package package = new Package ();
			package.typePackage = TypeActionPackage.GRAB_BOOTS;
			
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IBox box = field.boxes [i, j];
					ITile tile = field.tiles [i, j];
					if (tile == null || tile.typeTile!=TypeTile.OUTPUT) {
						continue;
					}
					if (box == null || box.element == null) {
						continue;
					}

					if (!box.element.property.grab) {
						continue;
					}
					box.element.remove = true;

                    ActionUnit au = new ActionUnit();
                    au.numberPoints = sConnector.findPointsPreProperty(TypeElement.GRAB);
                    au.typeModified = TypeModified.DELETE;
                    au.lastState = box.element.convertToGObject();
                    au.element = box.element.convertToGObject();

					// The element returned by action(null) is what target.incValue counts toward
					// element progress.
					IElement copy = box.element.action(null);

                    package.packageUnits.Add(au);

					target.incValue(copy);

                    target.incValue(TypeTrSetting.USER_SCORE, au.numberPoints);
                    target.checkTarget();
					
				}	
			}

			if (package.packageUnits.Count > 0) {
				return package;
			}
			
			return null;
		}

		/// <summary>
		/// Only incomplete ELEMENT settings of a grab type are considered, in configuration order.
		/// A setting qualifies when its steps value is positive and the limitation's howMuchTake
		/// has reached it; enjection is called on the chosen one.
		/// </summary>
		public TypeElement addedLowerRowElement ()
		{
			int numRows = isHaveLowerRows ();
			if (numRows > 0) {
				foreach (TrSetting trSetting in target.configuration) {
					if (trSetting.type == TypeTrSetting.ELEMENT && isLowerRowsType (trSetting.component.typeElement) && !trSetting.complete) {
						int stepsEnjection = trSetting.component.getStepsEnjection ();
						
						if (stepsEnjection > 0 && target.limitation.howMuchTake >= stepsEnjection) {
							trSetting.component.enjection ();
							return trSetting.component.typeElement;
						}	
					}
				}
			} else {
				// With no grab element on the field, the same search runs first. If it finds
				// nothing, the fallback below takes the first open grab setting regardless of
				// steps, so a grab type is returned whenever any such setting is still incomplete.
				foreach (TrSetting trSetting in target.configuration) {
					if (trSetting.type == TypeTrSetting.ELEMENT && isLowerRowsType (trSetting.component.typeElement) && !trSetting.complete) {
						int stepsEnjection = trSetting.component.getStepsEnjection ();
						if (stepsEnjection > 0 && target.limitation.howMuchTake >= stepsEnjection) {
							trSetting.component.enjection ();
							return trSetting.component.typeElement;
						}
					}
				}

				foreach (TrSetting trSetting in target.configuration) {
					if (trSetting.type == TypeTrSetting.ELEMENT && isLowerRowsType (trSetting.component.typeElement) && !trSetting.complete) {
						trSetting.component.enjection ();
						return trSetting.component.typeElement;
					}
				}
			}
			return TypeElement.NO_TYPE;
		}

		/// <summary>
		/// Collects every PLAGUE and PLAGUE_BASE element on the field; with first false it returns
		/// null while plague is off (-1).
		/// </summary>
		private List<IElement> findSpore(bool first=false)
		{
			if (!first) {
				if (numberSporeInField == -1) {
					return null;
				}
			}

			List<IElement> spores = new List<IElement> ();
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IBox box = field.boxes [i, j];
					if (box == null || box.element == null) {
						continue;
					}
					if (box.element.property.typeElement == TypeElement.PLAGUE ||
						box.element.property.typeElement == TypeElement.PLAGUE_BASE) {
						spores.Add (box.element);
					}
				}	
			}
			
			return spores;
		}

		/// <summary>
		/// Unpowered jewels are preferred as plague targets; powered ones are taken only when no
		/// unpowered candidate exists.
		/// </summary>
		private List<IElement> sporesCanGrow (List<IElement> elements)
		{
			List<IElement> result = sporesCanGrow (elements, false);

			if (result.Count == 0) {
				result = sporesCanGrow(elements, true);
			}

			return result;
		}

		/// <summary>
		/// Gathers jewels reached through the first four links of each spore's tile. It skips null
		/// links, HIDE tiles, empty boxes, elements whose property does not allow removal, plague
		/// elements and any type other than JEWEL, and also powered jewels when adding is false.
		/// </summary>
		private List<IElement> sporesCanGrow (List<IElement> elements, bool adding)
		{
			List<IElement> result = new List<IElement> ();

			foreach (IElement element in elements) {
				ITile tile = field.getTile (element.parent);

				for (int i = 0; i < 4; i++) {
					if (tile.links [i] == null) {
						continue;
					}
					ITile otherTile = tile.links [i].tile;
                    
					if (otherTile.typeTile == TypeTile.HIDE) {
						continue;
					}
					
					IBox box = field.getBox (otherTile);
					
					if (box == null || box.element == null) {
						continue;
					}
					
					if (!box.element.property.remove) {
						continue;
					}
					if (box.element.property.typeElement == TypeElement.PLAGUE ||
						box.element.property.typeElement == TypeElement.PLAGUE_BASE) {
						continue;
					}

					if (box.element.property.typeElement != TypeElement.JEWEL) {
						continue;
					}
					
					if (!adding && box.element.power!=TypePower.NO_POWER) {
						continue;
					}
					
					result.Add (box.element);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Counts grab elements anywhere on the field, not only on output tiles;
		/// addedLowerRowElement only tests whether the count is above zero.
		/// </summary>
		private int isHaveLowerRows ()
		{
			int number = 0;
			for (int i = 0; i < field.size.i; i++) {
				for (int j = 0; j < field.size.j; j++) {
					IBox box = field.boxes [i, j];
					if (box == null || box.element == null) {
						continue;
					}
					if (box.element.property.grab) {
						number++;
					}
				}	
			}
			return number;
		}

		private bool isLowerRowsType (TypeElement type)
		{
			switch (type) {
			case TypeElement.GRAB:
			case TypeElement.GRAB_1:
			case TypeElement.GRAB_2:
			case TypeElement.GRAB_3:
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a STANDOFF package with one UPDATE unit per box, both snapshots taken from the
		/// unchanged element. Returns null without the pair flag or with no boxes; every box given
		/// must hold an element.
		/// </summary>
		private Package tryStandoff (bool isHavePair, IBox[] elements)
		{
			if (!isHavePair) {
				return null;
			}

			if (elements == null || elements.Length == 0) {
				return null;
			}
			
			Package package = new Package ();
			package.typePackage = TypeActionPackage.STANDOFF;

			for (int i = 0, ni = elements.Length; i < ni; i++) {
				IElement element = elements [i].element;
				ActionUnit au = new ActionUnit ();
				au.typeModified = TypeModified.UPDATE;
				au.lastState = element.convertToGObject ();
				au.element = element.convertToGObject ();
				package.packageUnits.Add (au);
			}
			
			
			return package;
		}

	}

}
