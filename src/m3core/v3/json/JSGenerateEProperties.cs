/*
 * Builds the fixed table of per-element behaviour settings as EProperty objects and converts it to
 * and from JSON with Newtonsoft.Json. Each static factory creates a fresh EProperty, sets its
 * typeElement and switches on only the flags that element needs, so every other field keeps the
 * EProperty default. generateEPropertiesConfig calls twelve of these factories in a fixed order,
 * generateEPropertiesJsonConfig serializes that list, and deserializeJsonConfig turns such a
 * string back into a list. The class holds no state, so these calls may come in any order.
 */
using System.Collections.Generic;
using m3core.v3.type;
using m3core.v3.cmp;
using Newtonsoft.Json;

namespace m3core.v3.json
{
	public class JSGenerateEProperties
	{
		public JSGenerateEProperties()
		{
		}
        /// <summary>
        /// 专门用于调整各个元素基础属性意外的配置
        /// </summary>
        /// <returns>The e properties json config.</returns>
		public string generateEPropertiesJsonConfig()
		{
            // A new list is built on every call, so the JSON always matches the current factory
            // code and never a cached copy.
            List<EProperty> eps = generateEPropertiesConfig();

            return JsonConvert.SerializeObject(eps);
		}

        public List<EProperty> generateEPropertiesConfig()
        {
            List<EProperty> eProperties = new List<EProperty>();

            // The list order is the order of the calls below, and it is also the order of the JSON
            // array. Trogglehumpers comes last, after grab, even though its factory sits right
            // after the jewel one in this class.
            eProperties.Add(createJewelProperty());
            eProperties.Add(createGagProperty());
            eProperties.Add(createStoneProperty());
            eProperties.Add(createStopperProperty());
            eProperties.Add(createColorStoneProperty());
            eProperties.Add(createLockedProperty());
            eProperties.Add(createFreezeProperty());
            eProperties.Add(createColorBombProperty());
            eProperties.Add(createPlagueProperty());
            eProperties.Add(createPlagueBaseProperty());
            eProperties.Add(createGrabProperty());
            eProperties.Add(createTrogglehmpersProperty());

            return eProperties;
        }

        /// <summary>
        /// This is the reverse of generateEPropertiesJsonConfig: a string it produced gives back a
        /// list of the same twelve entries. Malformed JSON makes Newtonsoft throw, and the JSON
        /// literal null gives back null rather than an empty list.
        /// </summary>
        public List<EProperty> deserializeJsonConfig(string config)
        {
            return JsonConvert.DeserializeObject<List<EProperty>>(config);
        }

        /**
         * Дефолтный налор.
         */
        public static EProperty createJewelProperty()
        {
            // An ordinary jewel turns on all eight of these movement and match flags. It does not
            // assign numberLayer, so that field keeps whatever default EProperty gives it.
            EProperty ep = new EProperty();
            ep.typeElement = TypeElement.JEWEL;
            ep.remove = true;
            ep.falling = true;
            ep.impactFloor = true;
            ep.match = true;
            ep.swap = true;
            ep.shuffling = true;
            ep.usingPower = true;

            return ep;
        }

		/// <summary>
		/// Sets exactly the same flags as createJewelProperty; only typeElement differs.
		/// </summary>
		public static EProperty createTrogglehmpersProperty()
		{
			EProperty ep = new EProperty ();
			ep.typeElement = TypeElement.TROGGLEHUMPERS;
			ep.remove = true;
			ep.falling = true;
			ep.impactFloor = true;
			ep.match = true;
			ep.swap = true;
			ep.shuffling = true;
			ep.usingPower = true;

			return ep;
		}

        /// <summary>
        /// Unlike the stopper, the gag does not fall or swap. It can be removed, reacts to nearby
        /// matches through impactMatch, and sets stopsBooster.
        /// </summary>
        public static EProperty createGagProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.impactMatch = true;
            ep.typeElement = TypeElement.GAG;
            ep.stopsBooster = true;
            ep.numberLayer = 1;

            return ep;
        }

        /// <summary>
        /// This has the same layer and removal flags as the stone, and it also sets falling and
        /// swap.
        /// </summary>
        public static EProperty createStopperProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.impactMatch = true;
            ep.falling = true;
            ep.swap = true;
            ep.typeElement = TypeElement.STOPPER;
            ep.numberLayer = 1;
            return ep;
        }

        public static EProperty createStoneProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.typeElement = TypeElement.STONE;
            ep.impactMatch = true;
            ep.numberLayer = 1;
            return ep;
        }

        public static EProperty createColorStoneProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.match = true;
            ep.typeElement = TypeElement.COLOR_STONE;
            ep.numberLayer = 1;
            return ep;
        }

        /// <summary>
        /// Locked and freeze both set additionProperty. Locked keeps match on, while freeze instead
        /// reacts through impactMatch and impactBooster.
        /// </summary>
        public static EProperty createLockedProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.typeElement = TypeElement.LOCKED;
            ep.additionProperty = true;
            ep.match = true;
            ep.numberLayer = 1;
            return ep;
        }

        public static EProperty createFreezeProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.typeElement = TypeElement.FREEZE;
            ep.additionProperty = true;
            ep.impactMatch = true;
            ep.impactBooster = true;
            ep.numberLayer = 1;
            return ep;
        }

		/// <summary>
		/// Sets the same eight flags as the jewel.
		/// </summary>
		public static EProperty createColorBombProperty()
		{
			EProperty ep = new EProperty();
			ep.remove = true;
			ep.typeElement = TypeElement.COLOR_BOMB;
			ep.falling = true;
			ep.impactFloor = true;
			ep.match = true;
			ep.swap = true;
			ep.shuffling = true;
			ep.usingPower = true;

			return ep;
		}

        public static EProperty createPlagueProperty()
        {
            EProperty ep = new EProperty();
            ep.remove = true;
            ep.typeElement = TypeElement.PLAGUE;
            ep.impactMatch = true;
            ep.numberLayer = 1;
            return ep;
        }

        /// <summary>
        /// Only typeElement and numberLayer are set here, so remove and every other boolean flag
        /// stay at their EProperty defaults.
        /// </summary>
        public static EProperty createPlagueBaseProperty()
        {
            EProperty ep = new EProperty();
            ep.typeElement = TypeElement.PLAGUE_BASE;
            ep.numberLayer = 1;
            return ep;
        }

        /// <summary>
        /// This is the only factory that sets grab. It also moves like a tile through swap and
        /// falling.
        /// </summary>
        public static EProperty createGrabProperty()
        {
            EProperty ep = new EProperty();
            ep.typeElement = TypeElement.GRAB;
            ep.grab = true;
            ep.swap = true;
            ep.falling = true;
            ep.numberLayer = 1;
            return ep;
        }
    }
}
