/*
 * Turns a stored level into a live field in stages. createField builds the field and applies the
 * tile mask, and applySubstrate adds the floors. applyPresetElemenets then places the seed's start
 * field and the designer's preset elements into empty visible cells. Once the field has been
 * filled, applyUnPresetElements rewrites the elements at the designer's other cells. The lists
 * start empty from the constructor, but text read by deserializeLevelConfig sets them to whatever
 * the JSON holds. getLevelDescription counts tiles, portals, floor breaks, blockers and grab goals
 * from the same data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.service;
using m3core.v3.type;

namespace m3core.v3.impl
{
    /// <summary>
    /// A level as it is stored (GameData/lv{N}/config): the field's shape and links, the designed
    /// elements and floors, the spawn walk points, the palette, the target and the seed.
    /// </summary>
    public class LevelConfig
    {
        public int id;
        public int numberLevel;
        public TypeField typeField;
        public PVector2 sizeField;
        public bool colorChange;

        /// <summary>
        /// Only the sized constructor creates it; getLevelDescription skips the grab count when it
        /// is null.
        /// </summary>
        public Target levelTarget;
        public PaletteConfig paletteConfig;
        /// <summary>
        /// Null means the level has no seed; every method that reads it checks for null first.
        /// </summary>
        public SeedConfig seedConfig;

        // one TileConfig a cell, row by row
        public TileConfig[] maskMoveField;
        /// <summary>
        /// Entries marked preset are placed before the fill; the others overwrite already filled
        /// elements afterwards.
        /// </summary>
        public List<ElementConfig> levelDesign;
        public List<SubstrateConfig> substrateDesign;
        // the cells the fall starts from (the bottom of each column)
        public List<PVector2> pointSoughing;

        /// <summary>
        /// maskMoveField, sizeField and levelTarget stay null here, so applyMaskMove and
        /// getLevelDescription need maskMoveField set before they run.
        /// </summary>
        public LevelConfig()
        {
            levelDesign = new List<ElementConfig>();
            substrateDesign = new List<SubstrateConfig>();
            pointSoughing = new List<PVector2>();
        }

        public LevelConfig(int numberLevel, PVector2 size) : this()
        {
            this.numberLevel = numberLevel;
            this.sizeField = new PVector2(size);
            // One slot per cell, for example 81 for a 9 by 9 field, all null until filled; each
            // slot must hold a TileConfig before applyMaskMove or getLevelDescription reads its
            // fields.
            this.maskMoveField = new TileConfig[size.i * size.j];
            this.levelTarget = new Target();
        }

        public static LevelConfig deserializeLevelConfig(string config)
        {
            // A null text gives a null config rather than an exception; malformed JSON makes
            // JsonConvert throw.
            if (config == null)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<LevelConfig>(config);
        }

        public string serializeLevelConfig()
        {
            return JsonConvert.SerializeObject(this);
        }

        public LevelConfig clone()
        {
            // The JSON round trip gives a deep copy, so the clone shares no list or nested config
            // with this one; it carries over only what Newtonsoft serializes.
            LevelConfig clone = deserializeLevelConfig(serializeLevelConfig());
            clone.numberLevel = numberLevel;
            return clone;
        }

        public IField createField()
        {
            IField field = new Field(typeField, sizeField);
            applyMaskMove(field);
            return field;
        }

        /// <summary>
        /// Types first, then links: a link reads the type of the tile it leads to.
        /// </summary>
        public void applyMaskMove(IField field)
        {
            foreach (TileConfig config in maskMoveField)
            {
                // Configs whose position lies outside the field get no tile and are skipped in
                // both passes.
                ITile tile = field.getTile(config.position);
                if (tile != null)
                {
                    config.setType(tile);
                }
            }
            foreach (TileConfig config in maskMoveField)
            {
                ITile tile = field.getTile(config.position);
                if (tile != null)
                {
                    config.setLinks(field, tile);
                }
            }
        }

        public List<ISubstrate> applySubstrate(ServiceCreateFieldElements creator, IField field)
        {
            List<ISubstrate> result = new List<ISubstrate>();
            foreach (SubstrateConfig config in substrateDesign)
            {
                IBox box = field.getBox(config.position);
                // A floor off the field or with no layers is skipped, so the result may be shorter
                // than substrateDesign.
                if (box == null || config.number <= 0)
                {
                    continue;
                }
                // The creator gives the floor a fresh id and caches it only when its cache is on;
                // numberLayer then takes the designed count, for example 2 hits to clear.
                ISubstrate substrate = creator.createSubstrate(box);
                substrate.numberLayer = config.number;
                result.Add(substrate);
            }
            return result;
        }

        /// <summary>
        /// The designer's preset elements, and the seed's preset jewels waiting for a colour.
        /// </summary>
        public List<ElementConfig> getPresetElements()
        {
            List<ElementConfig> result = new List<ElementConfig>();
            // The designer's presets go first, so a seed preset on the same cell is dropped by
            // isHavePosition and each cell appears once.
            foreach (ElementConfig config in levelDesign)
            {
                if (config.preset)
                {
                    result.Add(config);
                }
            }
            if (seedConfig != null)
            {
                foreach (ElementConfig config in seedConfig.primaryField)
                {
                    // applyPresetElemenets places the seed first, so on a shared cell the field
                    // holds the seed's element while this list holds the designer's entry.
                    if (config.preset && !isHavePosition(result, config.position))
                    {
                        result.Add(config);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Places the seed's start field, then the designer's presets on the cells it left empty.
        /// </summary>
        public List<IElement> applyPresetElemenets(ServiceCreateFieldElements creator, IField field)
        {
            List<IElement> result = new List<IElement>();
            if (seedConfig != null)
            {
                // Every start-field entry is placed here, not only those marked preset.
                foreach (ElementConfig config in seedConfig.primaryField)
                {
                    placeElement(config, creator, field, result);
                }
            }
            // A designer preset lands only where the seed left the box empty, because placeElement
            // skips occupied boxes.
            foreach (ElementConfig config in levelDesign)
            {
                if (config.preset)
                {
                    placeElement(config, creator, field, result);
                }
            }
            return result;
        }

        /// <summary>
        /// After the fill, the designer's other elements take over the cells they name: their
        /// layers and power replace the filled element's, and a colour of 0 keeps its colour.
        /// </summary>
        public void applyUnPresetElements(IField field)
        {
            foreach (ElementConfig config in levelDesign)
            {
                if (config.preset)
                {
                    continue;
                }
                IBox box = field.getBox(config.position);
                // An entry without layers changes nothing, not even colour or power.
                if (box == null || box.element == null || config.properties.Count == 0)
                {
                    continue;
                }
                IElement element = box.element;
                // The element's own layers are dropped before the design's copies are added, so
                // none of the filled element's layers remain.
                element.properties = new LinkedList<EProperty>();
                foreach (EProperty property in config.properties)
                {
                    element.addCloneProperty(property);
                }
                if (config.color != 0)
                {
                    element.color = config.color;
                }
                // Power is always replaced, so NO_POWER in the design clears any power the fill
                // gave.
                element.power = config.power;
            }
        }

        public void createPaletteConfig()
        {
            // Replaces any palette already held with a new default one.
            paletteConfig = new PaletteConfig();
        }

        public LevelDescription getLevelDescription()
        {
            LevelDescription description = new LevelDescription();
            foreach (TileConfig config in maskMoveField)
            {
                // Hidden cells are not playable tiles and are left out of the count.
                if (config.typeTile != TypeTile.HIDE)
                {
                    description.numberTiles++;
                }
                // Only tiles where isHavePortalMain is true add to the portal count.
                if (config.isHavePortalMain())
                {
                    description.numberPortals++;
                }
            }
            // Math.Min caps the count at the three slots, so a 5-layer floor counts once in each
            // slot like a 3-layer one, a 2-layer floor adds to slots 0 and 1, and 0 or fewer
            // layers count nothing.
            foreach (SubstrateConfig config in substrateDesign)
            {
                // a floor of n layers breaks once at each layer left, n-1 down to 0
                for (int layer = 0; layer < System.Math.Min(config.number, 3); layer++)
                {
                    description.numberSubstrate[layer]++;
                }
            }
            // A copy, so adding the seed's entries does not grow levelDesign itself; an entry in
            // both lists is counted once for each.
            List<ElementConfig> elements = new List<ElementConfig>(levelDesign);
            if (seedConfig != null)
            {
                elements.AddRange(seedConfig.primaryField);
            }
            foreach (ElementConfig config in elements)
            {
                foreach (EProperty property in config.properties)
                {
                    // Each layer of an entry is counted, not only its top one.
                    countProperty(description, property);
                }
            }
            if (levelTarget != null)
            {
                // Grabs come from the goals, not the field: two grab goals needing 5 and 3 give 8.
                foreach (TrSetting setting in levelTarget.configuration)
                {
                    if (setting.type == TypeTrSetting.ELEMENT && setting.component != null && isGrab(setting.component.typeElement))
                    {
                        description.numberGrabs += setting.needToCollected;
                    }
                }
            }
            return description;
        }

        private void countProperty(LevelDescription description, EProperty property)
        {
            // Types not listed here add nothing to the description.
            switch (property.typeElement)
            {
                case TypeElement.STONE:
                    description.numberStone++;
                    break;
                case TypeElement.STOPPER:
                    description.numberStopper++;
                    break;
                case TypeElement.LOCKED:
                    description.numberLocked++;
                    break;
                case TypeElement.PLAGUE_BASE:
                    description.numberPlague[0]++;
                    break;
                case TypeElement.PLAGUE:
                    description.numberPlague[1]++;
                    break;
                case TypeElement.FREEZE:
                    // Sand slots fill like floor slots: a 2-layer freeze adds to slots 0 and 1.
                    for (int layer = 0; layer < System.Math.Min(property.numberLayer, 3); layer++)
                    {
                        description.numberSand[layer]++;
                    }
                    break;
            }
        }

        private static bool isGrab(TypeElement type)
        {
            return type == TypeElement.GRAB || type == TypeElement.GRAB_1 || type == TypeElement.GRAB_2 || type == TypeElement.GRAB_3;
        }

        private static bool isHavePosition(List<ElementConfig> configs, PVector2 position)
        {
            foreach (ElementConfig config in configs)
            {
                if (config.position.Equals(position))
                {
                    return true;
                }
            }
            return false;
        }

        private static void placeElement(ElementConfig config, ServiceCreateFieldElements creator, IField field, List<IElement> result)
        {
            IBox box = field.getBox(config.position);
            ITile tile = field.getTile(config.position);
            // A missing or occupied box, or a missing or hidden tile, makes the entry place
            // nothing, so the first element placed on a cell keeps it.
            if (box == null || box.element != null || tile == null || tile.typeTile == TypeTile.HIDE)
            {
                return;
            }
            IElement element = config.convertToElement(box, creator);
            // Goes into the creator's cache only when its cache is on; the result list gets it
            // either way.
            creator.addElementToCache(element);
            result.Add(element);
        }
    }
}
