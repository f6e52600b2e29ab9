using System.Collections.Generic;
using Newtonsoft.Json;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.impl
{
    /// <summary>
    /// A seed: the start field of a level (primaryField) and the colour balance of its steps.
    /// </summary>
    public class SeedConfig
    {
        public int id;
        public TypeSid typeSID;
        public List<TuningStep> balancing;
        public List<ElementConfig> primaryField;

        public SeedConfig()
        {
            balancing = new List<TuningStep>();
            primaryField = new List<ElementConfig>();
        }

        public static SeedConfig deserializeSIDConfig(string config)
        {
            if (config == null)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<SeedConfig>(config);
        }

        public string serializeSIDConfig()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Brings data of an older version to today's form (a balance entry per colour).
        /// </summary>
        public void adaptaionBalanc()
        {
            if (balancing == null)
            {
                balancing = new List<TuningStep>();
            }
            if (primaryField == null)
            {
                primaryField = new List<ElementConfig>();
            }
            foreach (TuningStep step in balancing)
            {
                step.adaptaionData();
            }
        }

        /// <summary>
        /// True when the seed already holds a generated start field: one that is not empty and
        /// has no preset jewel still waiting for its colour.
        /// </summary>
        public bool isGenerateSeed()
        {
            if (primaryField == null || primaryField.Count == 0)
            {
                return false;
            }
            foreach (ElementConfig config in primaryField)
            {
                if (config.preset && config.color == 0 && config.power == TypePower.NO_POWER &&
                    config.properties.Count > 0 && config.properties[0].typeElement == TypeElement.JEWEL)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
