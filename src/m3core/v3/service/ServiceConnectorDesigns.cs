/*
 * Holds the design tables for boosters and scoring and round-trips them as JSON. The tables give
 * the power a match mask yields, the power two combined powers yield, and points per element
 * property, booster, booster item and match mask. The add methods fill the tables, and the find
 * methods look them up, returning NO_POWER or 0 when nothing is registered. serializerService and
 * deserializeService convert the whole object with Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.service
{
	/// <summary>
	/// Opt-in: only members marked JsonProperty are written or read, which includes the
	/// scoreFireworkBooster field.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServiceConnectorDesigns
	{
		[JsonProperty]
		public Dictionary<TypeMatchMask, TypePower> tiedMatchBoosters { get; set; }
		[JsonProperty]
		public List<KVPair<TypePower, TypePower>> combosBoosters { get; set; }
		[JsonProperty]
		public Dictionary<TypeElement, int> pointsPrePoperties { get; set; }
		[JsonProperty]
		public Dictionary<TypePower, int> pointsPreBooster { get; set; }
		[JsonProperty]
		public Dictionary<TypePower, int> pointsPreBoosterItems { get; set; }
		[JsonProperty]
		public Dictionary<TypeMatchMask, int> pointsPreMatch { get; set; }

		[JsonProperty]
		public int scoreFireworkBooster;

		public ServiceConnectorDesigns()
		{
			tiedMatchBoosters = new Dictionary<TypeMatchMask, TypePower>();
			combosBoosters = new List<KVPair<TypePower, TypePower>>();
			pointsPrePoperties = new Dictionary<TypeElement, int>();
			pointsPreBooster = new Dictionary<TypePower, int>();
			pointsPreBoosterItems = new Dictionary<TypePower, int>();
			pointsPreMatch = new Dictionary<TypeMatchMask, int>();
		}

		public void addTiedMatchBoosters(TypeMatchMask typeMatch, TypePower typePower)
		{
			// Dictionary.Add throws on a duplicate key, so each mask can be registered once; the
			// other dictionary add methods behave the same.
			tiedMatchBoosters.Add(typeMatch, typePower);
		}

		public void addComboBooster(TypePower powerA, TypePower powerB, TypePower combo)
		{
			KVPair<TypePower, TypePower> _combo = new KVPair<TypePower, TypePower>();
			_combo.key1 = powerA;
			_combo.key2 = powerB;
			_combo.value = combo;

			// The list accepts duplicates; findComboBooster returns the first entry whose keys
			// pass isKeysValid, in insertion order.
			combosBoosters.Add(_combo);
		}

		public void addPointsPreProperty(TypeElement typeElement, int points)
		{
			pointsPrePoperties.Add(typeElement, points);
		}

		public void addPointsPreBooster(TypePower typePower, int points)
		{
			pointsPreBooster.Add(typePower, points);
		}

		public void addPointsPreBoosterItem(TypePower typePower, int points)
		{
			pointsPreBoosterItems.Add(typePower, points);
		}

		public void addPointsPreMatch(TypeMatchMask typeMask, int points)
		{
			pointsPreMatch.Add(typeMask, points);
		}

		public TypePower findTiedMatchBooster(TypeMatchMask typeMask)
		{
			if(tiedMatchBoosters.ContainsKey(typeMask)) return tiedMatchBoosters[typeMask];

			return TypePower.NO_POWER;
		}

		public TypePower findComboBooster(TypePower powerA, TypePower powerB)
		{
			foreach(KVPair<TypePower, TypePower> value in combosBoosters)
			{
				if(value.isKeysValid(powerA, powerB))
				{
					return value.value;
				}
			}

			return TypePower.NO_POWER;
		}

		public int findPointsPreProperty(TypeElement typeElement)
		{
			if(pointsPrePoperties.ContainsKey(typeElement)) return pointsPrePoperties[typeElement];

			// Types with no entry score 0 points rather than failing.
			return 0;
		}

		public int findPointsPreBooster(TypePower typePower)
		{
			if(pointsPreBooster.ContainsKey(typePower)) return pointsPreBooster[typePower];

			return 0;
		}

		public int findPointsPreBoosterItem(TypePower typePower)
		{
			if(pointsPreBoosterItems.ContainsKey(typePower)) return pointsPreBoosterItems[typePower];

			return 0;
		}

		public int findPointsPreMatch(TypeMatchMask typeMask)
		{
			if(pointsPreMatch.ContainsKey(typeMask)) return pointsPreMatch[typeMask];

			return 0;
		}

		public string serializerService()
		{
			return JsonConvert.SerializeObject(this);
		}

		public static ServiceConnectorDesigns deserializeService(string config)
		{
			// Json.NET fills the collections the constructor created, so a table missing from the
			// JSON comes back empty, not null.
			return JsonConvert.DeserializeObject<ServiceConnectorDesigns>(config);
		}
	}
}
