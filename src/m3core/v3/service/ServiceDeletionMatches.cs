/*
 * Turns matched shapes, triggered boosters, booster combos and power-ups on the field into
 * packages of action units, cursor units and nested chain packages, adding their score to the
 * target as they are built. activation is the entry point. It first hands out any packages queued
 * by managerBuildBoosterCombo or buildPowerUpPackage, then fires bombs standing at layer 1, and
 * only then resolves shapeContainers through buildMathes together with the idle active boosters.
 * Every booster package passes through managerBuildBooster, which picks a builder by power and
 * then recursively expands each chain package left for a powered element the blast reached.
 * numberIterativeDeletion and indexPassivePackage are shared counters stamped into packages as
 * they are created, and field, target, sConnectorDesigns, the booster masks, sCreateElements and
 * sIntellij must be assigned before the builders that read them run.
 */
using System;
using System.Collections.Generic;

using m3core.v3;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl.booster;
using m3core.v3.type;

namespace m3core.v3.service {
	public class ServiceDeletionMatches {
		private IField _field;
		private ITarget _target;
		private ServiceConnectorDesigns _sConnectorDesigns;

		/// <summary>
		/// Running iteration counter: each package built by buildMathes or
		/// passiveActivationBoosters takes the current value and then increments it, while combo
		/// and power-up packages are stamped with it without advancing it.
		/// </summary>
		public int numberIterativeDeletion;
		/// <summary>
		/// Next index handed to a passive package; each assignment reads it and then increments it,
		/// while active packages built in activation and buildMathes take index 0 instead.
		/// </summary>
		public int indexPassivePackage;
		/// <summary>
		/// Positions that isFindPointMatches tests and findPointMatch consumes; a consumed point is
		/// overwritten with (-1, -1) in place, so it cannot select a second unit.
		/// </summary>
		public List<PVector2> pointsMatches;

		/// <summary>
		/// Booster instances live as long as this service; the sConnectorDesigns setter also hands
		/// its value to boosterSuper and boosterClusterBoomb.
		/// </summary>
		public BoosterSuper boosterSuper			= new BoosterSuper();
		public BoosterSnozzcumber boosterSnozzcumber;
		public BoosterFrobscottle boosterFrobscottle = new BoosterFrobscottle();
		public BoosterClusterBomb boosterClusterBoomb = new BoosterClusterBomb();

		public ServiceCreateFieldElements sCreateElements;
		public ServiceIntellij sIntellij;

		private Dictionary<TypePower, IBooster> dicBoosters;
		/// <summary>
		/// Booster masks keyed by power, rebuilt from scratch by the boosters setter and read by
		/// getBoosterByType; the map stays null until that setter runs.
		/// </summary>
		private Dictionary<TypePower, BoosterMask> boosterMasks;

		public IField field {
			get {
				return _field;
			}
			// Forwards to sDeleteItems as it stands now; an sDeleteItems object assigned later
			// does not receive a value set earlier, and the same holds for target and
			// sConnectorDesigns.
			set {
				_field = value;
				sDeleteItems.field = value;
			}
		}

		public ITarget target {
			get {
				return _target;
			}
			set {
				_target = value;
				sDeleteItems.target = value;
			}
		}

		public ServiceConnectorDesigns sConnectorDesigns {
			get {
				return _sConnectorDesigns;
			}
			// Also hands the value to boosterSuper and boosterClusterBoomb; the other two boosters
			// do not receive it here.
			set {
				_sConnectorDesigns = value;
				sDeleteItems.sConnectorDesigns = value;
				boosterSuper.sConnectorDesigns = value;
				boosterClusterBoomb.sConnectorDesigns = value;
			}
		}

		public List<BoosterMask> boosters {
			set {
				// Each assignment replaces the whole map, and Dictionary.Add throws
				// ArgumentException when two masks share a typePower, so the list must hold one
				// mask per power.
				boosterMasks = new Dictionary<TypePower, BoosterMask>();
				for(int i=0; i<value.Count; i++) {
					BoosterMask b = value[i];
					boosterMasks.Add(b.typePower, b);
				}
			}
		}

		/// <summary>
		/// Packages queued by managerBuildBoosterCombo or buildPowerUpPackage; each of those
		/// replaces the queue with a single package, and activation returns the queue once and then
		/// clears it.
		/// </summary>
		public List<IPackage> cacheActionPackage;
		/// <summary>
		/// Shapes found for this step; buildMathes turns them into match packages and then sets the
		/// field to null, so a second call without new shapes returns an empty list.
		/// </summary>
		public List<MShapeContainer> shapeContainers;
		public ServiceDeleteItems sDeleteItems;
		/// <summary>
		/// Match colour value for which tryCreateBoosterByMatch creates no booster.
		/// </summary>
		private readonly int COLOR_TRONGGLEHUMPERS = 7;

		public ServiceDeletionMatches() {
			// Built here rather than in a field initializer because it takes this service as an
			// argument, which a field initializer cannot reference.
			boosterSnozzcumber = new BoosterSnozzcumber(this);
			// sDeleteItems must exist before the field, target and sConnectorDesigns setters run,
			// since they write through to it.
			sDeleteItems = new ServiceDeleteItems();
		}

		/// <summary>
		/// Works through three tiers in order: queued packages, then layer-1 bombs, then matches
		/// plus idle boosters. Each tier returns as soon as it produces something, and null means
		/// there is nothing to play.
		/// </summary>
		public List<IPackage> activation() {
			if (cacheActionPackage != null && cacheActionPackage.Count > 0) {
				List<IPackage> buff = cacheActionPackage;
				// With more than one queued package, the first becomes active with index 0 and the
				// rest become passive with consecutive indices. For example, three packages with
				// indexPassivePackage at 5 get indices 0, 5 and 6, leaving the counter at 7. A
				// single package keeps the state it was built with.
				if (buff.Count > 1) {
					buff[0].packageIndex = 0;
					buff[0].packageState = PackageState.ACTIVE;
					for (int i=1; i<buff.Count; i++) {
						buff[i].packageIndex = indexPassivePackage;
						buff[i].packageState = PackageState.PASSIVE;
						indexPassivePackage++;
					}
				}
				// Clearing the queue before returning keeps the same packages from being handed
				// out again on the next call.
				cacheActionPackage = null;
				return buff;
			} 
			var result = actionPhaseOfBooster();
			if (result != null) {
				return result;
			}
			// action returns List<Package>, which is copied element by element into a
			// List<IPackage> because List<T> is not covariant.
			var action_ = action();
			if (action_ != null) {
				List<IPackage> results = new List<IPackage>();
				for (int i=0; i<action_.Count; i++) {results.Add(action_[i]);}
				return results;
			}
			return null;
		}

		/// <summary>
		/// buildMatches_ is passed in as the output list, so the idle boosters' packages are
		/// appended after the match packages in one list; element marks across the field are reset
		/// only after both have run.
		/// </summary>
		private List<Package> action() {
			var buildMatches_ = buildMathes();
			passiveActivationBoosters(buildMatches_);
			resetElementsMarksInField();
			if (buildMatches_.Count > 0) {
				return buildMatches_;
			}
			return null;
		}

		/// <summary>
		/// Only jewel bombs (3x3 or the two combo bombs) whose numberLayer is exactly 1 fire here.
		/// A bomb created by tryCreateBoosterByMatch starts at layer 2, and one set to layer 0 by
		/// buildBoosterMaskComboModifier is skipped.
		/// </summary>
		private List<IPackage> actionPhaseOfBooster() {
			var unitsBooster = new List<IBox>();
			for (int i=0; i<field.size.i; i++) {
				for (int j=0; j<field.size.j; j++) {
					var box = field.boxes[i,j];
					if (box.element == null || box.element.property.typeElement != TypeElement.JEWEL) continue;
					switch (box.element.power) {
					case TypePower.BOOSTER_BOMB_3x3:
					case TypePower.COMBO_BOMB_5x6:
					case TypePower.COMBO_BOMB_6x5:
						if (box.element.property.numberLayer == 1) {
							// passiveActivationBoosters skips busy elements, so this mark keeps it
							// from building a second package for the same bomb.
							box.element.busy = true;
							unitsBooster.Add(box);
						}
						break;
					}
				}
			}
			if(unitsBooster.Count == 0) return null;
			var results = new List<IPackage>();
			for (int i=0; i<unitsBooster.Count; i++) {
				// Uses the IBox overload of managerBuildBooster, which passes the element's
				// multiplier as the iteration number.
				var package_ = managerBuildBooster(unitsBooster[i]);
				results.Add(package_);
			}
			if (results.Count > 0) {
				return results;
			}
			return null;
		}

		/// <summary>
		/// Returns null for a power with no mask. It throws if the boosters setter has never run,
		/// because the map is still null.
		/// </summary>
		public BoosterMask getBoosterByType(TypePower typePower) {
			if (boosterMasks.ContainsKey(typePower)) {
				return boosterMasks[typePower];
			}
			return null;
		}

		/// <summary>
		/// Appends to outList when one is given, otherwise to a new list, and returns the list even
		/// when nothing was built.
		/// </summary>
		public List<Package> buildMathes(List<Package> outList = null) {
			if (outList == null) {
				outList = new List<Package>();
			}
			if (shapeContainers != null && shapeContainers.Count > 0) {
				for (int i=0; i<shapeContainers.Count; i++) {
					var package_ = buildMatchPackage(shapeContainers[i]);
					if (package_ == null) continue;
					// Only the package built while the counter is 1 can be active, and only if it
					// touches a point in pointsMatches. For example, with the counter at 1 and two
					// shapes, the first may become active, while the second, built at 2, always
					// becomes passive.
					if (numberIterativeDeletion == 1 && isFindPointMatches(package_)) {
						package_.packageIndex = 0;
						package_.packageState = PackageState.ACTIVE;
					} else {
						package_.packageIndex = indexPassivePackage;
						package_.packageState = PackageState.PASSIVE;
						indexPassivePackage++;
					}
					numberIterativeDeletion++;
					outList.Add(package_);
				}
				// Chain reactions for all packages run before any booster is created from a match,
				// and both loops also visit packages that were already in outList before this
				// call.
				for (int i=0; i<outList.Count; i++) {
					managerChainBoosterReaction(outList[i]);
				}
				for (int i=0; i<outList.Count; i++) {
					tryCreateBoosterByMatch(outList[i]);
				}
				shapeContainers = null;
			}
			return outList;
		}

		/// <summary>
		/// True when any unit of the package sits on any point in pointsMatches, compared with
		/// PVector2.Equals; false when the list is null or empty.
		/// </summary>
		private bool isFindPointMatches(Package package) {
			if (pointsMatches == null || pointsMatches.Count == 0) {
				return false;
			}
			for (int j=0; j<package.packageUnits.Count; j++) {
				for (int i=0; i<pointsMatches.Count; i++) {
					if (pointsMatches[i].Equals(package.packageUnits[j].getPosition)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// passiveActivationBoosters always returns a list, so this yields an empty list rather
		/// than null when no booster qualifies.
		/// </summary>
		public List<IPackage> activationActiveBoosters(List<Package> outList = null) {
			var buff = passiveActivationBoosters(null);
			if (buff != null) {
				List<IPackage> results = new List<IPackage>();
				for (int i=0; i<buff.Count; i++) {results.Add(buff[i]);}
				return results;
			}
			return null;
		}

		/// <summary>
		/// A booster fires only when it has a power and its property has usingPower set, and its
		/// element is active with none of busy, remove or removeImpact set. Each one found gets its
		/// own iteration number and a fresh copy of its position as centre and sole performer.
		/// </summary>
		public List<Package> passiveActivationBoosters(List<Package> outList = null) {
			if (outList == null) {
				outList = new List<Package>();
			}
			for (int i=0; i<this.field.size.i; i++) {
				for (int j=0; j<this.field.size.j; j++) {
					var box = this.field.boxes[i,j];
					if (box == null || box.element == null) continue;
					var element = box.element;
					if (element.power == TypePower.NONE || !element.property.usingPower) continue;
					if (	element.active && 
							!element.busy && 
							!element.remove &&
							!element.removeImpact) {
						var features = new BoosterFeatures {
							numberIteration = numberIterativeDeletion,
							centerAction = box.position.Clone(),
							typeAction = TypeActionPackage.BOOSTER,
							power = element.power,
							performers = new PVector2[1] {box.position.Clone()}
						};
						var package_ = managerBuildBooster(features);
						numberIterativeDeletion++;
						outList.Add(package_);
					}
				}
			}
			return outList;
		}

		/// <summary>
		/// The combo power comes from sConnectorDesigns.findComboBooster for the two powers. The
		/// result replaces cacheActionPackage, so the next activation call returns it first.
		/// </summary>
		public void managerBuildBoosterCombo(IBox boxA, IBox boxB) {
			var features = new BoosterFeatures();
			features.packageState 	= PackageState.ACTIVE;
			features.numberIteration = numberIterativeDeletion;
			features.typeAction		= TypeActionPackage.BOOSTER_COMBO;
			var power = sConnectorDesigns.findComboBooster(boxA.element.power, boxB.element.power);
			var powerConv = convertPowerCombob(power, boxA, boxB);
			features.power = power;
			// For the super and cluster families, features.power keeps the value from
			// findComboBooster so that buildSuperBoosterPackage takes its combo branch, and the
			// box holding the super or cluster bomb is placed first as centre. For example, a line
			// booster in A and a super in B gives performers {B, A}.
			if (powerConv == TypePower.BOOSTER_SUPER || powerConv == TypePower.BOOSTER_CLUSTER_BOMB) {
				if (boxA.element.power == TypePower.BOOSTER_SUPER || boxA.element.power == TypePower.BOOSTER_CLUSTER_BOMB) {
					features.performers = new PVector2[2] {boxA.position.Clone(), boxB.position.Clone()};
					features.centerAction = features.performers[0];
				} else {
					features.performers = new PVector2[2] {boxB.position.Clone(), boxA.position.Clone()};
					features.centerAction = features.performers[0];
				}
				if (features.performers.Length == 1) {
					features.typeAction = TypeActionPackage.BOOSTER;
				}
			} else if (power == TypePower.COMBO_BIG_BOMB) {
				features.power = powerConv;
				features.performers = comboBombProcessing(powerConv, boxA, boxB);
				features.centerAction = features.performers[0];
			} else {
				features.performers = new PVector2[2] {boxB.position.Clone(), boxA.position.Clone()};
				features.centerAction = features.performers[0];
			}
			cacheActionPackage = new List<IPackage>();
			cacheActionPackage.Add(managerBuildBooster(features));
		}

		/// <summary>
		/// Orders the pair along the bomb's axis: by row i for 6x5 and by column j for 5x6, with
		/// the lower value first. For example, 6x5 with A at (4,2) and B at (3,2) returns {B, A}.
		/// Any other power yields null.
		/// </summary>
		private PVector2[] comboBombProcessing(TypePower power, IBox boxA, IBox boxB) {
			if (power == TypePower.COMBO_BOMB_6x5) {
				if (boxA.position.i < boxB.position.i) {
					return new PVector2[2] {boxA.position.Clone(), boxB.position.Clone()};
				} else {
					return new PVector2[2] {boxB.position.Clone(), boxA.position.Clone()};
				}
			} else if (power == TypePower.COMBO_BOMB_5x6) {
				if (boxA.position.j < boxB.position.j) {
					return new PVector2[2] {boxA.position.Clone(), boxB.position.Clone()};
				} else {
					return new PVector2[2] {boxB.position.Clone(), boxA.position.Clone()};
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a power-up at position as an active package, relabels it POWER_UP after building,
		/// and queues it alone in cacheActionPackage for the next activation call.
		/// </summary>
		public void buildPowerUpPackage(TypePower typePowerUp, PVector2 position) {
			BoosterFeatures features = new BoosterFeatures {
				packageState = PackageState.ACTIVE,
				centerAction = position.Clone(),
				numberIteration = numberIterativeDeletion,
				power = typePowerUp,
				typeAction = TypeActionPackage.BOOSTER
			};
			var package_ = managerBuildBooster(features);
			package_.typePackage = TypeActionPackage.POWER_UP;
			var cursorUnit = new CursorUnit {
				type = TypeCursorUnit.CURSOR_POWER_UP,
				packageUnit = package_.findUnitByPosition(position)
			};
			// A cursor is added only when a unit was found at position and that unit has an
			// element; points and score are counted only if the element has a power.
			if (cursorUnit.packageUnit != null && cursorUnit.packageUnit.element != null) {
				cursorUnit.element = cursorUnit.packageUnit.element;
				if (cursorUnit.packageUnit.element.power != TypePower.NONE) {
					cursorUnit.packageUnit.numberPoints = getNumberPointForElement(package_, cursorUnit.packageUnit);
					if (target != null) target.incValue(TypeTrSetting.USER_SCORE, cursorUnit.packageUnit.score);
				}
				package_.cursorsUnits.Add(cursorUnit);
			}
			cacheActionPackage = new List<IPackage>();
			cacheActionPackage.Add(package_);
		}
		
		/// <summary>
		/// Turns a combo power into the power that decides performer order. The big bomb becomes a
		/// 5x6 or 6x5 bomb depending on the direction of the link between the two tiles, with DIR_0
		/// or DIR_2 giving 5x6. Super combos become BOOSTER_SUPER, cluster combos become
		/// BOOSTER_CLUSTER_BOMB, and anything else is returned as given.
		/// </summary>
		private TypePower convertPowerCombob(TypePower typePower, IBox boxA, IBox boxB) {
			if (typePower == TypePower.COMBO_BIG_BOMB) {
				var tileA = field.getTile(boxA);
				var tileB = field.getTile(boxB);
				var link = tileA.findLinkByTile(tileB);
				if (link.direction == Direction.DIR_0 || link.direction == Direction.DIR_2) {
					return TypePower.COMBO_BOMB_5x6;
				} else {
					return TypePower.COMBO_BOMB_6x5;					
				}
			}
			if (	typePower == TypePower.COMBO_SUPER_BOMB ||
					typePower == TypePower.COMBO_SUPER_LINES ||
					typePower == TypePower.COMBO_SUPER_DUPER) {
				return TypePower.BOOSTER_SUPER;
			} else if (	typePower == TypePower.COMBO_CLUSTER_BOMB ||
						typePower == TypePower.COMBO_CLUSTER_LINE_HOR ||
						typePower == TypePower.COMBO_CLUSTER_LINE_VER ||
						typePower == TypePower.COMBO_DOUBLE_CLUSTER ||
						typePower == TypePower.COMBO_SUPER_CLUSTER) {
				return TypePower.BOOSTER_CLUSTER_BOMB;
			}
			return typePower;
		}

		/// <summary>
		/// Builds one match package from a shape, which must hold at least one box because boxes[0]
		/// supplies the colour. Base points come from the mask type, and every box adds one unit:
		/// it is either removed through sDeleteItems or, for a powered jewel, kept as a cursor unit
		/// holding an empty chain package that managerChainBoosterReaction later fills.
		/// </summary>
		private Package buildMatchPackage(MShapeContainer shapeContainer) {
			var boxes = shapeContainer.elements;
			Package resultPackage = new Package {
				numberIteration = numberIterativeDeletion,
				numberPoints = sConnectorDesigns.findPointsPreMatch(shapeContainer.mask.type),
				typePackage = TypeActionPackage.MATCH,
				typeMatch = convertMatchType(shapeContainer.mask.type),
				colorMatch = PaletteConfig.convertColorWithIndent(boxes[0].element.color)
			};
			// Tells the colorizer which colour took part in this match.
			sIntellij.sColorize.activateInvolvedColor(resultPackage.colorMatch);
			// One ActivationFeature is shared by all units of this package.
			ActivationFeature af = new ActivationFeature {
				numberIteration = numberIterativeDeletion,
				packageType = resultPackage.typePackage,
				matchType = resultPackage.typeMatch,
				package = resultPackage
			};
			IBox first = null;
			for (int i = 0; i < boxes.Length; i++) {
				var box = boxes[i];
				if (first == null) {
					first = box;
				}
                box.element.busy = true;
                // Plain jewels and any non-jewel go through sDeleteItems; only a jewel with a
                // power becomes a chain.
                if (box.element.power == TypePower.NONE || box.element.property.typeElement != TypeElement.JEWEL) {
                    var unit_ = sDeleteItems.activationElement(box, af);
                    // Only a three-match adds per-unit points on top of the base; other shapes
                    // keep just the base from findPointsPreMatch in numberPoints.
                    if (resultPackage.typeMatch == TypeMatchShape.MASK_MATCH3) resultPackage.numberPoints += unit_.numberPoints;
                    resultPackage.packageUnits.Add(unit_);
                    // Offsets are measured from the first box of the shape.
                    resultPackage.packageUnits[resultPackage.packageUnits.Count - 1].offsetPosition = getRelativeOffset(first.position, box.position);
                } else {
					Package chainPackage = new Package {
						numberIteration = resultPackage.numberIteration,
						typePackage = TypeActionPackage.BOOSTER,
						typePower = box.element.power,
						colorMatch = PaletteConfig.convertColorWithIndent(box.element.color)
					};
					var actionUnit = new ActionUnit {
						parent = resultPackage,
						color = box.element.color,
						numberIteration = resultPackage.numberIteration,
						typeModified = TypeModified.CURSOR,
						element = GElement.convertToGObject(box.element),
						lastState = GElement.convertToGObject(box.element),
						offsetPosition = getRelativeOffset(first.position, box.position)
					};
					if (resultPackage.typeMatch == TypeMatchShape.MASK_MATCH3) {
						actionUnit.numberPoints = getNumberPointForElement(resultPackage, actionUnit);
						resultPackage.numberPoints += actionUnit.numberPoints;
					}
					// The unit and the chain point at each other; managerChainBoosterReaction
					// finds the chain and builds the booster around the unit's element position.
					actionUnit.chain = chainPackage;
					chainPackage.parent = actionUnit;
					sDeleteItems.activationImpactElements(box, actionUnit, af);
					resultPackage.packageUnits.Add(actionUnit);
				}
			}
			// target must be non-null here, unlike in the booster builders, which check it.
			target.incValue(TypeTrSetting.USER_SCORE, resultPackage.score);
			if (resultPackage.packageUnits.Count > 0) {
				return resultPackage;
			}
			return null;
		}

		/// <summary>
		/// Picks a builder by the first family that contains the power, then expands nested chains.
		/// A power outside every family yields null and leaves resultPackage untouched. When
		/// resultPackage is passed in, as for chains, the builder fills that package instead of
		/// creating one.
		/// </summary>
		public Package managerBuildBooster(BoosterFeatures features, Package resultPackage = null) {
			if (isBoosterMask(features.power)) {
				// The type is forced so that plain masks are labelled BOOSTER whatever the caller
				// passed; combo masks are forced to BOOSTER_COMBO below.
				features.typeAction = TypeActionPackage.BOOSTER;
				resultPackage = buildBoosterMaskPackge(features, resultPackage);
				managerChainBoosterReaction(resultPackage);
				return resultPackage;
			}
			if (isComboMaskBooster(features.power)) {
				features.typeAction = TypeActionPackage.BOOSTER_COMBO;
				resultPackage = buildBoosterMaskPackge(features, resultPackage);
				managerChainBoosterReaction(resultPackage);
				return resultPackage;
			}
			if (isSuperBooster(features.power)) {
				resultPackage = buildBoosterSuperPackage(features, resultPackage);
				managerChainBoosterReaction(resultPackage);
				return resultPackage;
			}
			if (isClusterBooster(features.power)) {
				resultPackage = buildClusterBombPackage(features, resultPackage);
				managerChainBoosterReaction(resultPackage);
				return resultPackage;
			}
			if (isSpecialBooster(features.power)) {
				resultPackage = buildSpecialBoosterPackage(features, resultPackage);
				managerChainBoosterReaction(resultPackage);
				return resultPackage;
			}
			return null;
		}

		private bool isBoosterMask(TypePower power) {
			return 	power == TypePower.BOOSTER_BOMB_3x3 || 
					power == TypePower.BOOSTER_LINE_HOR || 
					power == TypePower.BOOSTER_LINE_VER ||
					power == TypePower.POWER_UP_NET ||
					power == TypePower.POWER_UP_TRUMPET_HOR ||
					power == TypePower.POWER_UP_TRUMPET_VER;
		}

		private bool isComboMaskBooster(TypePower power) {
			return 	power == TypePower.COMBO_BOMB_5x6 || 
					power == TypePower.COMBO_BOMB_6x5 || 
					power == TypePower.COMBO_CROSS_LINE || 
					power == TypePower.COMBO_LINE_3_HOR || 
					power == TypePower.COMBO_LINE_3_VER;
		}

		private bool isSuperBooster(TypePower power) {
			return 	power == TypePower.BOOSTER_SUPER || 
					power == TypePower.COMBO_SUPER_BOMB ||
					power == TypePower.COMBO_SUPER_LINES ||
					power == TypePower.COMBO_SUPER_DUPER;
		}

		private bool isClusterBooster(TypePower power) {
			return 	power == TypePower.BOOSTER_CLUSTER_BOMB ||
					power == TypePower.COMBO_CLUSTER_BOMB ||
					power == TypePower.COMBO_CLUSTER_LINE_HOR ||
					power == TypePower.COMBO_CLUSTER_LINE_VER ||
					power == TypePower.COMBO_DOUBLE_CLUSTER ||
					power == TypePower.COMBO_SUPER_CLUSTER;
		}
		
		private bool isSpecialBooster(TypePower power) {
			return 	power == TypePower.POWER_UP_SNOZZCUMBER || 	
					power == TypePower.POWER_UP_FROBSCOTTLE;
		}

		private Package buildBoosterSuperPackage(BoosterFeatures features, Package package = null) {
			List<IBox> boxElements;
			boxElements = boosterSuper.activation(target, field, features.performers);
			return buildSuperBoosterPackage(boxElements, features, package);
		}

		private Package buildClusterBombPackage(BoosterFeatures features, Package package = null) {
			// Super and cluster boosters share buildSuperBoosterPackage; only their activation
			// differs.
			var boxes = boosterClusterBoomb.activation(target, field, features.performers);
			var resultPackage = buildSuperBoosterPackage(boxes, features, package);
			return resultPackage;
		}

		/// <summary>
		/// Creates a package only when none is supplied, taking either the active state or the next
		/// passive index from features; a supplied chain package keeps its state.
		/// </summary>
		private Package buildSuperBoosterPackage(List<IBox> elements, BoosterFeatures features, Package package = null) {
			if (package == null) {
				package = new Package();
				if (features.packageState == PackageState.ACTIVE) {
					package.packageState = PackageState.ACTIVE;
				} else {
					package.packageIndex = indexPassivePackage;
					package.packageState = PackageState.PASSIVE;
					indexPassivePackage++;
				}
			}
			package.numberIteration = features.numberIteration;
			package.typePower = features.power;
			switch(features.power) {
				case TypePower.BOOSTER_SUPER: 
				case TypePower.BOOSTER_CLUSTER_BOMB: 
					package.typePackage = TypeActionPackage.BOOSTER;
					// A cluster bomb takes its colour from the second box, when there is one.
					if (features.power == TypePower.BOOSTER_CLUSTER_BOMB && elements.Count > 1) {
						package.colorMatch = PaletteConfig.convertColorWithIndent(elements[1].element.color);
					}
					ActivationFeature af = new ActivationFeature {
						numberIteration = features.numberIteration,
						packageType = TypeActionPackage.MATCH,
						powerType = features.power,
						package = package
					};
					buildElementsForSuperBooster(af, features, package, elements);
					return package;
				case TypePower.COMBO_SUPER_LINES:
				case TypePower.COMBO_SUPER_BOMB:
				case TypePower.COMBO_SUPER_DUPER:
				case TypePower.COMBO_SUPER_CLUSTER:
				case TypePower.COMBO_CLUSTER_LINE_HOR:
				case TypePower.COMBO_CLUSTER_LINE_VER:
				case TypePower.COMBO_CLUSTER_BOMB:
				case TypePower.COMBO_DOUBLE_CLUSTER:
					package.typePackage = TypeActionPackage.BOOSTER_COMBO;
					package.preModification = createPreModificationForSuperBooster(elements);
					ActivationFeature af1 = new ActivationFeature {
						numberIteration = features.numberIteration,
						packageType = TypeActionPackage.BOOSTER,
						powerType = features.power,
						package = package
					};
					buildElementsForSuperBooster(af1, features, package, elements);
					for (int i=0; i<package.cursorsUnits.Count; i++) {
						package.cursorsUnits[i].type = TypeCursorUnit.CURSOR_PIECE_COMBOB;
					}
					return package;
				case TypePower.COMBO_BIG_BOMB:
				case TypePower.COMBO_BOMB_5x6:
				case TypePower.COMBO_BOMB_6x5:
				case TypePower.COMBO_LINE_3_VER:
				case TypePower.COMBO_CROSS_LINE:
				// managerBuildBooster routes only powers that have a case above to this method;
				// every other power yields null.
				default:
					return null;
			}
		}

		/// <summary>
		/// Both special boosters activate with an empty performer list, and the boxes they return
		/// go through the standard builder.
		/// </summary>
		private Package buildSpecialBoosterPackage(BoosterFeatures feature, Package package = null) {
			List<IBox> boxElements = null;
			switch (feature.power) {
				case TypePower.POWER_UP_SNOZZCUMBER:
					boxElements = boosterSnozzcumber.activation(target, field, new PVector2[0]);
					break;
				case TypePower.POWER_UP_FROBSCOTTLE:
					boxElements = boosterFrobscottle.activation(target, field, new PVector2[0]);
					break;
			}
			return buildBoosterPackageStandardActivation(boxElements, feature, package);
		}

		/// <summary>
		/// Starts at index 1, leaving the first returned box out. Every active element found is
		/// recorded, then set inactive and flagged remove, so passiveActivationBoosters will not
		/// fire it again.
		/// </summary>
		private Package createPreModificationForSuperBooster(List<IBox> elements) {
			var resultPackage = new Package { typePackage = TypeActionPackage.PRE_MODIFIER };
			for (int i=1; i<elements.Count; i++) {
				if (elements[i].element.active) {
					// An unset 3x3 multiplier is raised to 1 before the element is recorded; both
					// unit builders apply the same rule.
					if (elements[i].element.power == TypePower.BOOSTER_BOMB_3x3 && elements[i].element.multiplier == 0) {
						elements[i].element.multiplier = 1;
					}
					var actionUnit = new ActionUnit {
						color = elements[i].element.color,
						element = GElement.convertToGObject(elements[i].element)
					};
					resultPackage.packageUnits.Add(actionUnit);
					elements[i].element.active = false;
					elements[i].element.remove = true;
				}
			}
			return resultPackage;
		}

		/// <summary>
		/// Sends each returned box down one of three routes. A super or cluster performer is
		/// removed with zero points under a booster cursor. A plain, locked or frozen element is
		/// removed with score. Any other powered element becomes a chain to be expanded later.
		/// </summary>
		private void buildElementsForSuperBooster(ActivationFeature aF,
												 BoosterFeatures bF,
												 Package resultPackage, 
												 List<IBox> elements) {
			foreach(var box in elements) {
				var element = box.element;
				if (element == null) continue;

				if (element.power == TypePower.BOOSTER_BOMB_3x3 && element.multiplier == 0) {
					element.multiplier = 1;
				}
				if (bF.isPerformers(box.position)) {
					if (element.power == TypePower.BOOSTER_SUPER || element.power == TypePower.BOOSTER_CLUSTER_BOMB) {
						var cursorUnit = new CursorUnit {
							type = TypeCursorUnit.CURSOR_BOOSTER,
							element = GElement.convertToGObject(element)
						};
						// aF is shared across the loop, so recordScore is set before each
						// sDeleteItems call.
						aF.recordScore = false;
						var actionUnit = sDeleteItems.activationElement(box, aF);
						actionUnit.numberPoints = 0;
						actionUnit.offsetPosition = getRelativeOffset(bF.centerAction, actionUnit.element.position);
						actionUnit.idx = element.number;
						cursorUnit.packageUnit = actionUnit;
						element.number = 0;
						resultPackage.packageUnits.Add(actionUnit);
						resultPackage.cursorsUnits.Add(cursorUnit);
						continue;
					}
				}
				// A performer with some other power gets a combo-piece cursor and then falls
				// through to the routes below, which bind the cursor to its unit by element id.
				if (bF.isPerformers(box.position) && element.power != TypePower.NONE) {
					var cursorUnit = new CursorUnit {
						type = TypeCursorUnit.CURSOR_PIECE_COMBOB, 
						element = GElement.convertToGObject(element)
					};
					resultPackage.cursorsUnits.Add(cursorUnit);
				}
				if (element.power == TypePower.NONE || 
					element.property.typeElement == TypeElement.LOCKED ||
					element.property.typeElement == TypeElement.FREEZE) {
					aF.recordScore = true;
					var actionUnit = sDeleteItems.activationElement(box, aF);
					actionUnit.offsetPosition = getRelativeOffset(bF.centerAction, actionUnit.element.position);
					actionUnit.idx = element.number;
					element.number = 0;
					resultPackage.packageUnits.Add(actionUnit);
					// Binds the first cursor that still lacks a unit and whose element id matches
					// this one.
					for(int k=0; k<resultPackage.cursorsUnits.Count; k++) {
						if (resultPackage.cursorsUnits[k].packageUnit == null && resultPackage.cursorsUnits[k].element.id == actionUnit.element.id) {
							resultPackage.cursorsUnits[k].packageUnit = actionUnit;
							break;
						}
					}
				} else {
					Package chain = new Package {
						numberIteration = bF.numberIteration,
						typePackage = TypeActionPackage.BOOSTER,
						typePower = box.element.power,
						colorMatch = PaletteConfig.convertColorWithIndent(box.element.color)
					};
					var actionUnit = new ActionUnit {
						color = PaletteConfig.convertColorWithIndent(box.element.color),
						idx = box.element.number,
						parent = resultPackage,
						typeModified = TypeModified.CURSOR,
						element = GElement.convertToGObject(box.element)
					};
					// A cluster bomb reached by the blast takes its last state from
					// findRecreateElements when one is found; every other element records its
					// current state.
					if (box.element.power == TypePower.BOOSTER_CLUSTER_BOMB) {
						GElement lastState = boosterClusterBoomb.findRecreateElements(box.element);
						if (lastState != null) actionUnit.lastState = lastState;
					} else {
						actionUnit.lastState = GElement.convertToGObject(box.element);
					}
					actionUnit.offsetPosition = getRelativeOffset(bF.centerAction, actionUnit.element.position);
					actionUnit.chain = chain;
					chain.parent = actionUnit;
					// element.number moves into idx and is zeroed, as on every route here.
					box.element.number = 0;
					aF.recordScore = true;
					sDeleteItems.activationImpactElements(box, actionUnit, aF);
					resultPackage.packageUnits.Add(actionUnit);
					for(int k=0; k<resultPackage.cursorsUnits.Count; k++) {
						if (resultPackage.cursorsUnits[k].packageUnit == null && resultPackage.cursorsUnits[k].element.id == actionUnit.element.id) {
							resultPackage.cursorsUnits[k].packageUnit = actionUnit;
							break;
						}
					}
				}
			}
			// Score is added once for the whole package, after all units are built.
			if (target != null) target.incValue(TypeTrSetting.USER_SCORE, resultPackage.score);
		}

		// пакет активации стандартных бустеров
		private Package buildBoosterMaskPackge(BoosterFeatures features, 
											  Package resultPackage = null) {
			// A mask must exist for the requested power, since a null from getBoosterByType is not
			// checked. The mask is activated around centerAction alone, and its typePower becomes
			// the package power.
			var booster = getBoosterByType(features.power);
			var boxElements = booster.activation(target, field, new PVector2[1] {features.centerAction});
			features.power = booster.typePower;
			// Applies the combo side effects to the two performers before the units are built.
			buildBoosterMaskComboModifier(features.power, features.performers);
			return buildBoosterPackageStandardActivation(boxElements, features, resultPackage);
		}

		/// <summary>
		/// Does nothing unless at least two performers are given.
		/// </summary>
		private void buildBoosterMaskComboModifier(TypePower power, PVector2[] args) {
			if (args == null || args.Length < 2) {
				return;
			}
			var elementA = field.getBox(args[0]).element;
			var elementB = field.getBox(args[1]).element;
			switch (power) {
			case TypePower.COMBO_LINE_3_HOR:
			case TypePower.COMBO_LINE_3_VER:
				// For a three-line combo, the 3x3 bomb of the pair (A is checked first) drops to
				// layer 0, which keeps actionPhaseOfBooster, which fires layer 1 only, from firing
				// it.
				if (elementA.power == TypePower.BOOSTER_BOMB_3x3) {
					elementA.property.numberLayer = 0;
				} else if (elementB.power == TypePower.BOOSTER_BOMB_3x3) {
					elementB.property.numberLayer = 0;
				}
				break;
			case TypePower.COMBO_BOMB_6x5:
			case TypePower.COMBO_BOMB_5x6:
				// For a bomb combo, element A takes the combo power with multiplier 1;
				// actionPhaseOfBooster accepts that power once the jewel sits at layer 1.
				elementA.power = power;
				elementA.multiplier = 1;
				break;
			}
		}

		/// <summary>
		/// Turns the boxes hit by a mask or special booster into units. Performers are removed at
		/// zero points under a booster cursor. Plain, locked or frozen elements, and empty boxes
		/// with substrate layers, are removed with score. Other powered elements become chains.
		/// </summary>
		private Package buildBoosterPackageStandardActivation(List<IBox> elements, 
															 BoosterFeatures features,
															 Package resultPackage = null) {
			if (resultPackage == null) {
				// The Frobscottle power needs the FrobscottlePackage subtype, because
				// createFrobscottleParts is called through a cast at the end.
				if (features.power == TypePower.POWER_UP_FROBSCOTTLE) {
					resultPackage = new FrobscottlePackage();
				} else {
					resultPackage = new Package();
				}
				resultPackage.numberIteration = features.numberIteration;
				resultPackage.typePackage = features.typeAction;
				resultPackage.typePower = features.power;
				// Expects at least one box; an empty first box gives colour 0.
				resultPackage.colorMatch = PaletteConfig.convertColorWithIndent(elements[0].element == null ? 0 : elements[0].element.color);
			}
			// Unlike buildSuperBoosterPackage, the state is applied to a supplied package too, so
			// a chain gets either the active state or a new passive index here.
			if (features.packageState == PackageState.ACTIVE) {
				resultPackage.packageState = PackageState.ACTIVE;
			} else {
				resultPackage.packageIndex = indexPassivePackage;
				resultPackage.packageState = PackageState.PASSIVE;
				indexPassivePackage++;
			}
			if (resultPackage.packageUnits == null) resultPackage.packageUnits = new List<ActionUnit>();
			if (resultPackage.packageState == PackageState.NONE) {
				resultPackage.packageIndex = indexPassivePackage;
				resultPackage.packageState = PackageState.PASSIVE;
				indexPassivePackage++;
			}

			ActivationFeature af = new ActivationFeature {
				recordScore = false,
				numberIteration = features.numberIteration,
				packageType = TypeActionPackage.BOOSTER,
				powerType = features.power,
				package = resultPackage
			};
			foreach (var box in elements) {
				var element = box.element;
				if (element != null && element.power == TypePower.BOOSTER_BOMB_3x3 && element.multiplier == 0) {
					element.multiplier = 1;
				}
				// Performers take this route before any null check, so their box must hold an
				// element.
				if (features.isPerformers(box.position)) {
					var cursorUnit = new CursorUnit {
						type = TypeCursorUnit.CURSOR_BOOSTER, 
						element = GElement.convertToGObject(element)
					};
					af.recordScore = false;
					var actionUnit = sDeleteItems.activationElement(box, af);
					actionUnit.numberPoints = 0;
					actionUnit.offsetPosition = getRelativeOffset(features.centerAction, actionUnit.element.position);
					actionUnit.idx = element.number;
					cursorUnit.packageUnit = actionUnit;
					element.number = 0;
					resultPackage.packageUnits.Add(actionUnit);
					resultPackage.cursorsUnits.Add(cursorUnit);
					continue;
				}
				// && binds tighter than ||, so a unit is removed with score when the element is
				// plain, locked or frozen, or when the box has no element but a substrate with at
				// least one layer; in the latter case the substrate's number moves into idx.
				if (element != null && (element.power == TypePower.NONE || 
										element.property.typeElement == TypeElement.LOCKED ||
										element.property.typeElement == TypeElement.FREEZE) ||
					element == null && box.substrate != null && box.substrate.numberLayer > 0) {
					af.recordScore = true;
					var actionUnit = sDeleteItems.activationElement(box, af);
					actionUnit.offsetPosition = getRelativeOffset(features.centerAction, box.position);
					if (element != null) {
						actionUnit.idx = element.number;
						element.number = 0;
					} else {
						actionUnit.idx = box.substrate.number;
						box.substrate.number = 0;
					}
					resultPackage.packageUnits.Add(actionUnit);
				} else {
					Package chain = new Package {
						numberIteration = features.numberIteration,
						typePackage = TypeActionPackage.BOOSTER,
						typePower = box.element.power,
						colorMatch = PaletteConfig.convertColorWithIndent(box.element.color)
					};
					var actionUnit = new ActionUnit {
						idx = box.element.number,
						parent = resultPackage,
						color = box.element.color,
						typeModified = TypeModified.CURSOR,
						element = GElement.convertToGObject(box.element),
						lastState = GElement.convertToGObject(box.element)
					};
					actionUnit.offsetPosition = getRelativeOffset(features.centerAction, actionUnit.element.position);
					actionUnit.chain = chain;
					chain.parent = actionUnit;
					box.element.number = 0;
					af.recordScore = true;
					sDeleteItems.activationImpactElements(box, actionUnit, af);
					resultPackage.packageUnits.Add(actionUnit);
				}
			}
			if (features.power == TypePower.POWER_UP_FROBSCOTTLE) {
				((FrobscottlePackage)resultPackage).createFrobscottleParts();
			}
			if (target != null) target.incValue(TypeTrSetting.USER_SCORE, resultPackage.score);
			return resultPackage;
		}
		
		/// <summary>
		/// Builds features from a standing bomb. Its multiplier goes in as the iteration number,
		/// and its position, not a copy, serves as centre and sole performer.
		/// </summary>
		private Package managerBuildBooster(IBox box) {
			var boosterFeatures = new BoosterFeatures {
				numberIteration = box.element.multiplier,
				centerAction = box.position,
				power = box.element.power,
				performers = new PVector2[] { box.position }
			};
			return managerBuildBooster(boosterFeatures);
		}

		/// <summary>
		/// For each chain found in the package, clears the marks on the chain's box and builds the
		/// booster into the chain package itself. Because managerBuildBooster calls back here,
		/// chains found inside that package are expanded in turn, depth first.
		/// </summary>
		private void managerChainBoosterReaction(Package package) {
			List<Package> chains = package.findChainPackages();
			// A null list means the package has no chains.
			if (chains == null) return;
			for (int i=0; i<chains.Count; i++) {
				Package childPackage = chains[i];
				var chainBox = field.getBox(childPackage.parent.element.position);
				chainBox.resetElementMarks();
				BoosterFeatures boosterFeatures = new BoosterFeatures {
					numberIteration = childPackage.numberIteration,
					centerAction = childPackage.parent.element.position,
					power = childPackage.typePower,
					performers = new PVector2[1] { childPackage.parent.element.position}
				};
				managerBuildBooster(boosterFeatures, childPackage);
			}
		}

		/// <summary>
		/// Offset of posB from posA, using PVector2's minus operator; match units measure from the
		/// shape's first box, and booster units from the centre.
		/// </summary>
		private PVector2 getRelativeOffset(PVector2 posA, PVector2 posB) {
			return posB - posA;
		}

		/// <summary>
		/// Adds a new booster to a match package. No booster is added for non-match packages, for
		/// the excluded colour, when sConnectorDesigns ties no power to the shape, or when
		/// findPointMatch finds no unit; otherwise the booster appears at that unit's cell.
		/// </summary>
		private void tryCreateBoosterByMatch(Package package) {
			if (package.typePackage != TypeActionPackage.MATCH) return;
			if (package.colorMatch == COLOR_TRONGGLEHUMPERS) return;
			var power = sConnectorDesigns.findTiedMatchBooster(convertMatchType(package.typeMatch));
			if (power == TypePower.NONE) return;
			var actionUnit = findPointMatch(package);
			if (actionUnit == null) return;
			var element = field.getBox(actionUnit.element.position);
			// All unit offsets are rebased on the new booster's cell, replacing those measured
			// from the shape's first box.
			var baseMatchPosition = new PVector2(element.position);
			foreach (var action in package.packageUnits) {
				action.offsetPosition = getRelativeOffset(baseMatchPosition, action.element.position);
			}
			var elementNew = sCreateElements.createElement(TypeElement.JEWEL, element);
			elementNew.create = true;
			elementNew.power = power;
			sCreateElements.addElementToCache(elementNew);
			// Super and cluster bombs get colour 0; others take the matched unit's colour with the
			// indent removed.
			if (power == TypePower.BOOSTER_SUPER || power == TypePower.BOOSTER_CLUSTER_BOMB) {
				elementNew.color = 0;
			} else {
				elementNew.color = PaletteConfig.covertColorWithoutIndent(actionUnit.element.color);
			}
			if (elementNew.power == TypePower.BOOSTER_BOMB_3x3) {
				// A new 3x3 bomb starts at layer 2, so actionPhaseOfBooster, which fires layer 1
				// only, leaves it alone for now.
				elementNew.property.numberLayer = 2;
			}
			ActionUnit unit = new ActionUnit {
				parent = package,
				typeModified = TypeModified.CREATE,
				element = GElement.convertToGObject(elementNew),
			};
			CursorUnit cursorUnit = new CursorUnit {
				type = TypeCursorUnit.CURSOR_CREATE,
				element = GElement.convertToGObject(elementNew),
				packageUnit = unit
			};
			package.packageUnits.Add(unit);
			package.cursorsUnits.Add(cursorUnit);
		}

		/// <summary>
		/// An unpowered three-match scores by the element's property type, blockers included.
		/// Otherwise a non-blocker scores the booster-item points of the package power, except in
		/// an unpowered match of another shape, where it scores 0. A blocker outside the
		/// three-match case always scores 0.
		/// </summary>
		private int getNumberPointForElement(Package package, ActionUnit unit) {
			if (package.typePackage == TypeActionPackage.MATCH && 
				package.typePower == TypePower.NONE && 
				package.typeMatch == TypeMatchShape.MASK_MATCH3) {
				return sConnectorDesigns.findPointsPreProperty(unit.element.currentProperty.type);
			} else {
				if (package.typePackage != TypeActionPackage.MATCH && !isBlocker(unit.element)) {
					return sConnectorDesigns.findPointsPreBoosterItem(package.typePower);
				} else {
					if (package.typePackage == TypeActionPackage.MATCH &&
						package.typePower != TypePower.NONE &&
						!isBlocker(unit.element)) {
						return sConnectorDesigns.findPointsPreBoosterItem(package.typePower);
					} else {
						return 0;
					}
				}
			}
		}

		/// <summary>
		/// Stone, locked, frozen and plague count as blockers, read from the element's current
		/// property.
		/// </summary>
		public bool isBlocker(GElement element) {
			switch (element.currentProperty.type) {
				case TypeElement.STONE:
				case TypeElement.LOCKED:
				case TypeElement.FREEZE:
				case TypeElement.PLAGUE:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Chooses where a match's booster appears: first the first unit of an L or T shape unless
		/// it is a 3x3 bomb, then the first unit lying on an unused point of pointsMatches, then a
		/// random unit whose cell is now empty. Returns null when none fits.
		/// </summary>
		private ActionUnit findPointMatch(Package package) {
			if (package.typeMatch == TypeMatchShape.MASK_L || package.typeMatch == TypeMatchShape.MASK_T) {
				if (package.packageUnits[0].element.power != TypePower.BOOSTER_BOMB_3x3) {
					return package.packageUnits[0];
				}
			}
			var position = new PVector2(package.packageUnits[0].element.position);
			if (pointsMatches != null) {
				foreach (var unit in package.packageUnits) {
					foreach (var point in pointsMatches) {
						if (point.Equals(unit.element.position) && unit.element.power != TypePower.BOOSTER_BOMB_3x3) {
							position.setValue(point);
							// Overwrites the shared point so that a later package cannot pick it
							// again.
							point.setValue(-1, -1);
							return unit;
						}
					}
				}
			}
			var buff = new List<ActionUnit>();
			foreach (var unit in package.packageUnits) {
				var nextBox = field.getBox(unit.element.position);
				if (nextBox == null) continue;
				if (nextBox.element == null) {
					buff.Add(unit);
				}
			}
			System.Random random = new System.Random();
			if (buff.Count > 0) {
				return buff[random.Next(0, buff.Count)];
			}
			return null;
		}

		/// <summary>
		/// Visits every non-null cell of the field.
		/// </summary>
		private void resetElementsMarksInField() {
			for (int i=0; i<field.size.i; i++) {
				for (int j=0; j<field.size.j; j++) {
					var box = field.boxes[i,j];
					if (box != null) {
						box.resetElementMarks();
					}
				}
			}
		}

		/// <summary>
		/// Maps each mask type to the shape type of the same name; unknown values become NONE.
		/// </summary>
		private TypeMatchShape convertMatchType(TypeMatchMask type) {
			switch (type) {
				case TypeMatchMask.MASK_MATCH3:		return TypeMatchShape.MASK_MATCH3;
				case TypeMatchMask.MASK_MATCH_RECT:		return TypeMatchShape.MASK_MATCH_RECT;
				case TypeMatchMask.MASK_MATCH4_HOR:	return TypeMatchShape.MASK_MATCH4_HOR;
				case TypeMatchMask.MASK_MATCH4_VER:	return TypeMatchShape.MASK_MATCH4_VER;
				case TypeMatchMask.MASK_MATCH5_HOR:	return TypeMatchShape.MASK_MATCH5_HOR;
				case TypeMatchMask.MASK_MATCH5_VER:	return TypeMatchShape.MASK_MATCH5_VER;
				case TypeMatchMask.MASK_T:							return TypeMatchShape.MASK_T;
				case TypeMatchMask.MASK_L:							return TypeMatchShape.MASK_L;
				default:						return TypeMatchShape.NONE;
			}
		}

		/// <summary>
		/// Reverse mapping; shapes with no mask become (TypeMatchMask)(-1), which
		/// findTiedMatchBooster then receives.
		/// </summary>
		private TypeMatchMask convertMatchType(TypeMatchShape type) {
			switch (type) {
				case TypeMatchShape.MASK_MATCH3:		return TypeMatchMask.MASK_MATCH3;
				case TypeMatchShape.MASK_MATCH_RECT:	return TypeMatchMask.MASK_MATCH_RECT;
				case TypeMatchShape.MASK_MATCH4_HOR:	return TypeMatchMask.MASK_MATCH4_HOR;
				case TypeMatchShape.MASK_MATCH4_VER:	return TypeMatchMask.MASK_MATCH4_VER;
				case TypeMatchShape.MASK_MATCH5_HOR:	return TypeMatchMask.MASK_MATCH5_HOR;
				case TypeMatchShape.MASK_MATCH5_VER:	return TypeMatchMask.MASK_MATCH5_VER;
				case TypeMatchShape.MASK_T:				return TypeMatchMask.MASK_T;
				case TypeMatchShape.MASK_L:				return TypeMatchMask.MASK_L;
				default: return (TypeMatchMask) (-1);
			}
		}
	}
}
