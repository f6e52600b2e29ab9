/*
 * Target tracks one level goal: a list of TrSetting counters, a TrLimitation and a list of
 * StarBorder thresholds. Game events call the incValue/decValue overloads to move collected
 * counts, and checkTarget and checkStars turn those counts into a completion flag and earned
 * stars. calculateProgress returns a weighted progress value, and calculationProgressValue with
 * calculationPercentStep return a raw count and a per-unit step chosen by the target type.
 * resetProgress clears the counters for a replay, and Clone gives an independent copy.
 */
namespace m3core.v3.impl
{
	using System.Collections.Generic;
	using m3core.v3.api;
	using m3core.v3.cmp;
	using m3core.v3.service;
	using m3core.v3.type;

	public class Target : ITarget
	{
		/// <summary>
		/// Cached on first read by userScore; it stays null and is searched again on each read
		/// while no USER_SCORE setting exists.
		/// </summary>
		private TrSetting _userScoer;

		/// <summary>
		/// Equal weight of each mandatory item, set by initialcalculations.
		/// </summary>
		private double percentageItem;
		private int numberImportantItem;

		public Target()
		{
			limitation = new TrLimitation();
			// An optional limitation is left out of the mandatory item count that
			// countImportantItem builds.
			limitation.optional = true;
			stars = new List<StarBorder>();
			configuration = new List<TrSetting>();
		}

		public bool complete { get; set; }

		public TypeTarget type { get; set; }

		public TrLimitation limitation { get; set; }

		public List<StarBorder> stars { get; set; }

		public List<TrSetting> configuration { get; set; }

		public TrSetting userScore
		{
			get
			{
				if (_userScoer == null) _userScoer = findSetting(TypeTrSetting.USER_SCORE);
				return _userScoer;
			}
		}

		public void defaultConfiguration()
		{
			var setting = new TrSetting();
			setting.type = TypeTrSetting.USER_SCORE;
			setting.optional = true;

			configuration.Add(setting);
		}

		public void resetProgress()
		{
			complete = false;
			limitation.reset();

			foreach (var s in stars) s.reset();
			foreach (var s in configuration) s.reset();
		}

		public void checkTarget()
		{
			// An empty configuration, or one where every setting is optional, counts as complete;
			// the limitation is not checked here.
			complete = true;
			foreach (var s in configuration)
			{
				if (!s.optional && !s.complete)
				{
					complete = false;
					break;
				}
			}
		}

		public void checkStars()
		{
			// Each star compares its own threshold against the collected USER_SCORE total.
			foreach (var s in stars) s.checkStart(userScore.collected);
		}

		public int getStarsCount()
		{
			int count = 0;
			foreach (var s in stars)
			{
				if (s.complet) count++;
			}
			return count;
		}

		public int getStarsCount(int score)
		{
			int count = 0;
			foreach (var s in stars)
			{
				// Counts stars whose numberPoints is strictly below score: with thresholds 100 and
				// 200, a score of 200 gives 1.
				if (s.numberPoints < score) count++;
			}
			return count;
		}

		public double calculateProgress()
		{
			// Each counted item, meaning a non-optional limitation and every non-optional setting,
			// adds its own progress using the same percentageItem weight.
			initialcalculations();

			var p = limitation.calculateProgress(percentageItem);
			foreach (var s in configuration)
			{
				if (!s.optional) p += s.calculateProgress(percentageItem);
			}

			return p;
		}

		public int calculationProgressValue()
		{
			switch (type)
			{
				case TypeTarget.HIGHT_SCORE:
					{
						var s = findSetting(TypeTrSetting.SCORE);
						return s.collected;
					}
				case TypeTarget.COLLECTS:
					{
						var p = 0;
						for (int i = 0; i < configuration.Count; i++)
						{
							var s = configuration[i];
							if (s.type == TypeTrSetting.ELEMENT)
							{
								p += s.collected;
							}
						}
						return p;
					}
				case TypeTarget.STANDOFF:
					{
						var p = 0;
						// Only settings that accept colour 0 with one of the four GRAB kinds are
						// summed; GRAB kinds that are absent add nothing.
						var s = findSettingByArgs(0, TypeElement.GRAB);
						if (s != null) p += s.collected;
						s = findSettingByArgs(0, TypeElement.GRAB_1);
						if (s != null) p += s.collected;
						s = findSettingByArgs(0, TypeElement.GRAB_2);
						if (s != null) p += s.collected;
						s = findSettingByArgs(0, TypeElement.GRAB_3);
						if (s != null) p += s.collected;
						return p;
					}
				case TypeTarget.DEEPER:
					{
						var s = findSetting(TypeTrSetting.FLOOR);
						return s.collected;
					}
			}
			return 0;
		}

		public float calculationPercentStep(ServiceConnectorDesigns sConnector)
		{
			switch (type)
			{
				case TypeTarget.HIGHT_SCORE:
				{
					var s = findSetting(TypeTrSetting.SCORE);
					var v = sConnector.findPointsPreProperty(TypeElement.JEWEL);
						// Gives the fraction of the goal one jewel adds: 50 points against a goal
						// of 1000 gives 50*100/1000/100 = 0.05.
						return v * 100f / s.needToCollected / 100f;
				}

				case TypeTarget.COLLECTS:
				{
						var count = 0;
						for (int i = 0; i < configuration.Count; i++)
						{
							var s = configuration[i];
							if (s.type == TypeTrSetting.ELEMENT)
							{
								count += s.needToCollected;
							}
						}
						// One collected element is this fraction of the total: needs of 20 and 30
						// give 100/50/100 = 0.02.
						return 100f / count / 100f;
				}

				case TypeTarget.STANDOFF:
				{
						var count = 0;
						var s = findSettingByArgs(0, TypeElement.GRAB);
						if (s != null) count += s.needToCollected;
						s = findSettingByArgs(0, TypeElement.GRAB_1);
						if (s != null) count += s.needToCollected;
						s = findSettingByArgs(0, TypeElement.GRAB_2);
						if (s != null) count += s.needToCollected;
						s = findSettingByArgs(0, TypeElement.GRAB_3);
						if (s != null) count += s.needToCollected;
						return 100f / count / 100f;
				}
				
				case TypeTarget.DEEPER:
				{
					var s = findSetting(TypeTrSetting.FLOOR);
					return 100f / s.needToCollected / 100f;
				}
			}

			return 0;
		}

		public void addExtraValue()
		{
			limitation.currentValue += limitation.extraValue;
		}

		public void incLimitation(int value)
		{
			limitation.currentValue += value;
		}

		public bool decLimitation()
		{
			return limitation.decValue();
		}

		public bool incValue(TypeTrSetting type, int value)
		{
			if (type == TypeTrSetting.USER_SCORE)
			{
				userScore.collected += value;
				// For these target types, user score also feeds the SCORE goal, and the result is
				// true only when a SCORE setting exists.
				if (this.type == TypeTarget.HIGHT_SCORE || this.type == TypeTarget.STANDOFF)
				{
					var ss = findSetting(TypeTrSetting.SCORE);
					if (ss != null)
					{
						ss.collected += value;
						return true;
					}
				}
			}
			else
			{
				var s = findSetting(type);
				if (s != null)
				{
					// A setting already marked complete takes no more changes, including
					// decrements sent through decValue.
					if (s.complete) return false;
					s.collected += value;
					return true;
				}
			}
			return false;
		}

		public bool incValue(IElement element)
		{
			if (element == null) return false;
			return incValue(element.color, element.property.typeElement, 1);
		}

		public bool incValue(int color, TypeElement typeElement)
		{
			return incValue(color, typeElement, 1);
		}

		public bool incValue(int color, TypeElement typeElement, int value)
		{
			foreach (var s in configuration)
			{
				// Only the first incomplete ELEMENT setting that accepts the element receives the
				// value, so matching settings fill in list order.
				if (s.complete) continue;
				if (s.type != TypeTrSetting.ELEMENT) continue;
				if (s.isValidElement(color, typeElement))
				{
					s.collected += value;
					return true;
				}
			}
			return false;
		}

		public bool decValue(TypeTrSetting type, int value)
		{
			return incValue(type, -value);
		}

		public bool decValue(IElement element)
		{
			if (element == null) return false;
			return incValue(element.color, element.property.typeElement, -1);
		}

		public bool decValue(int color, TypeElement typeElement)
		{
			return incValue(color, typeElement, -1);
		}

		public bool decValue(int color, TypeElement typeElement, int value)
		{
			return incValue(color, typeElement, -value);
		}

		public bool isRecipeColor(int color, TypeElement typeElement)
		{
			foreach (var s in configuration)
			{
				if (s.type != TypeTrSetting.ELEMENT) continue;
				// Unlike incValue, this match ignores completion, so finished settings still count
				// as recipe colours.
				if (s.isValidElement(color, typeElement))
				{
					return true;
				}
			}
			return false;
		}

		public TrSetting findSetting(TypeTrSetting type)
		{
			foreach (var s in configuration)
			{
				if (s.type == type)
				{
					return s;
				}
			}
			return null;
		}

		public TrSetting findSettingByArgs(int color, TypeElement type)
		{
			foreach (var s in configuration)
			{
				if (s.type != TypeTrSetting.ELEMENT) continue;
				if (s.isValidElement(color, type))
				{
					return s;
				}
			}
			return null;
		}

		private void initialcalculations()
		{
			// Counting happens once: after a nonzero count, later changes to configuration or to
			// limitation.optional are not recounted.
			if (numberImportantItem > 0) return;

			countImportantItem();
			// A mandatory limitation plus two mandatory settings gives 3 items and a weight of
			// 1/3.
			if (numberImportantItem > 0) percentageItem = 1.0 / numberImportantItem;
		}

		private void countImportantItem()
		{
			numberImportantItem = limitation.optional ? 0 : 1;
			foreach (var s in configuration)
			{
				if (!s.optional) numberImportantItem++;
			}
		}

		public ITarget Clone()
		{
			// The copy gets fresh stars and settings from their own Clone calls; complete and the
			// cached counts start unset.
			var target = new Target();
			target.type = type;
			target.limitation = limitation.Clone();
			for (int i = 0; i < stars.Count; i++)
			{
				target.stars.Add(stars[i].Clone());
			}
			for (int i = 0; i < configuration.Count; i++)
			{
				target.configuration.Add(configuration[i].Clone());
			}
			return target;
		}

		/// <summary>
		/// Builds the same copy as Clone but returns the concrete Target type.
		/// </summary>
		public Target CloneTarget()
		{
			var target = new Target();
			target.type = type;
			target.limitation = limitation.Clone();
			for (int i = 0; i < stars.Count; i++)
			{
				target.stars.Add(stars[i].Clone());
			}
			for (int i = 0; i < configuration.Count; i++)
			{
				target.configuration.Add(configuration[i].Clone());
			}
			return target;
		}
	}
}
