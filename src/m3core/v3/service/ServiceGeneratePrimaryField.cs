/*
 * Generates a level's starting layout into its seed config. generateSIDPrimaryField builds a
 * temporary field from the level config and points the match searchers and the sloughing service
 * at it. It places the preset elements, runs sloughing, then colours every plain uncoloured jewel
 * through generateField. generateField aims to leave no ready-made match and steers colours away
 * from low-priority step shapes where it can. The result is written into seedConfig.primaryField
 * element by element, and the services get back the field and level config they had before.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.service.intellij;
using m3core.v3.type;
using UnityEngine;
using Random = System.Random;

namespace m3core.v3.service
{
    public class ServiceGeneratePrimaryField
    {

        private SColorize sColorize;
        public ServiceCreateFieldElements creator;
        public ServiceSearchStepMatch searchMatchSteps;
        public ServiceSearchMatch searchMatch;
        public ServiceSloughingField serviceSloughing;

        protected IField field;

        /// <summary>
        /// Low-priority step shapes, fetched in generateSIDPrimaryField; isFindStepMatch tests each
        /// of them against a box.
        /// </summary>
        private List<MShapeStep> lowerPriorityStepMatch;

        /// <summary>
        /// Palette colour that generateField turns into a TROGGLEHUMPERS element at its end.
        /// </summary>
        private readonly int COLOR_TROGGLEHUMPERS = 7;

        public ServiceGeneratePrimaryField()
        {
 
        }

        public virtual void generateSIDPrimaryField(LevelConfig levelConfig)
        {
            if (sColorize == null)
            {
                sColorize = new SColorize();
            }
            
            // The services' current field and sloughing level config are saved here and restored
            // at the end, so they point back at what they had before generation.
            IField sIntellijField = searchMatchSteps.field;
            LevelConfig sloughingLevelConfig = serviceSloughing.levelConfig;
            
            field = new Field(levelConfig.typeField, levelConfig.sizeField);
            
            sColorize.field = field;

            
            levelConfig.applyMaskMove(field);

            // generateField checks matches through searchMatch and searchMatchSteps, which read
            // their own field, so they must point at the new field before generating.
            searchMatchSteps.field = field;
            searchMatch.field = field;
            serviceSloughing.field = field;
            serviceSloughing.levelConfig = levelConfig;
            

            lowerPriorityStepMatch = searchMatchSteps.getListMaskByPriority(TypePriority.LOW);

            creator.createNewCacheElements();

            List<ElementConfig> presetElements = levelConfig.getPresetElements();

            Dictionary<int, ElementConfig> mapPresetElements = new Dictionary<int, ElementConfig>();

            for (int i = 0; i < presetElements.Count; i++)
            {
                PVector2 pos = presetElements[i].position;

                IElement element = presetElements[i].convertToElement(field.getBox(pos), creator);
                creator.addElementToCache(element);

                // Presets are keyed by element id so their configs can be found after generation;
                // Dictionary.Add throws if two presets share an id.
                mapPresetElements.Add(element.id, presetElements[i]);

            }

            // Sloughing runs after presets are placed and before the non-preset elements are
            // applied and coloured.
            serviceSloughing.sloughingField();

            levelConfig.applyUnPresetElements(field);

            generateField (field, levelConfig);
            
            levelConfig.seedConfig.primaryField = new List<ElementConfig>();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes[i, j];
                    
                    if (box.element == null) {
                        continue;
                    }

                    IElement element = box.element;
                    if (mapPresetElements.ContainsKey(element.id))
                    {
                        ElementConfig elementConfig = mapPresetElements[element.id];
                        // A preset plain jewel without colour or power takes the generated colour.
                        // This writes into the level's own preset config, and the clone stored
                        // below carries it.
                        if (elementConfig.preset && elementConfig.properties[0].typeElement == TypeElement.JEWEL && elementConfig.color == 0 && elementConfig.power == 0)
                        {
                            elementConfig.color = element.color;
                        }
                        
                        levelConfig.seedConfig.primaryField.Add(elementConfig.Clone());
                    }
                    else
                    {
                        // Non-preset elements are converted fresh from the generated element.
                        levelConfig.seedConfig.primaryField.Add(ElementConfig.convertToConfig(box.element));    
                    }
                    
               
                }
            }

            mapPresetElements = null;
                 
            presetElements = null;

            field = null;
            
            searchMatch.field = sIntellijField;
            searchMatchSteps.field = sIntellijField;
            serviceSloughing.field = sIntellijField;
            serviceSloughing.levelConfig = sloughingLevelConfig;


        }

        /// <summary>
        /// Compares each pair's element by reference.
        /// </summary>
        private bool isRandomPreset(IElement element, List<KeyValuePair<PVector2, IElement>> randomPresetList)
        {
            for (int i = 0, ni = randomPresetList.Count; i < ni; i++) {
                if (randomPresetList[i].Value == element) {
                    return true;
                }
                
            }
            
            return false;
        }

        /// <summary>
        /// For each listed position, stores a copy of its preset config with the generated colour.
        /// Positions are skipped when they have no preset, the preset already has a colour, or
        /// primaryField already contains it by Equals.
        /// </summary>
        private void setConfigRandomPreset(List<KeyValuePair<PVector2, IElement>> randomPresetList, LevelConfig levelConfig)
        {

            for (int i = 0, ni = randomPresetList.Count; i < ni; i++)
            {
                IBox box = field.getBox(randomPresetList[i].Key);
                ElementConfig elementConfig = isPressetElement(box, levelConfig);
                if (elementConfig==null) {
                    continue;
                }

                if (elementConfig.color>0) {
                    continue;
                }
                
                if (!levelConfig.seedConfig.primaryField.Contains(elementConfig)) {
                    ElementConfig ec = elementConfig.Clone();
                    ec.color = box.element.color;
                    levelConfig.seedConfig.primaryField.Add(ec);
                }
                
            }
        }

        /// <summary>
        /// Returns the first preset config at the box's position, searching levelDesign before
        /// seedConfig.primaryField, or null.
        /// </summary>
        protected ElementConfig isPressetElement(IBox box, LevelConfig levelConfig)
        {

            foreach (ElementConfig elementConfig in levelConfig.levelDesign)
            {
                if (elementConfig.position.Equals(box.position) && elementConfig.preset)
                {
                    return elementConfig;
                }
            }
            foreach (ElementConfig elementConfig in levelConfig.seedConfig.primaryField)
            {
                if (elementConfig.position.Equals(box.position) && elementConfig.preset)
                {
                    return elementConfig;
                }
            }
            return null;
        }

        private void activateElements(List<IElement> elements, bool state)
        {
            foreach (IElement element in elements)
            {
                element.active = state;
            }
        }

        /// <summary>
        /// Expects searchMatch to point at the same field, since isFindMatch goes through it. Runs
        /// four colouring passes over plain uncoloured jewels, then converts the
        /// COLOR_TROGGLEHUMPERS colour into the TROGGLEHUMPERS type.
        /// </summary>
        public virtual void generateField(IField field, LevelConfig levelConfig)
        {
            this.field = field;

            Random rand = new Random();

           
            
            if (levelConfig.paletteConfig == null) {
                levelConfig.createPaletteConfig();
            }
            
            int[] colors = levelConfig.paletteConfig.getArrayColors();

            List<IElement> elements = getElementsForGenerator();

            int start = rand.Next(0, colors.Length);

            // Pass one: from a random palette index, each jewel takes the first colour that none
            // of its eight linked neighbours has. For example, palette {1,2,3} with start 2 tries
            // 3, 1, 2. If every colour clashes, the jewel is left at 0.
            foreach (IElement element in elements)
            {
                for (int z = 0; z < colors.Length; z++) {
                    element.color = colors[(z+start)%colors.Length];	
                    if (!isHaveColorAround(element)) {
                        break;
                    }
                    element.color = 0;
                }
                start = rand.Next(0, colors.Length);
            }				

            // Pass two: a coloured jewel that completes a low-priority step shape tries the other
            // colours in palette order. It stops at the first colour that removes the step shape
            // or forms no match, and is cleared to 0 for pass three if a match remains.
            for (int i=0, ni = elements.Count; i<ni; i++) {
                if (elements[i].color ==0) {
                    continue;
                }

                if (!isFindStepMatch(elements[i].parent)) {
                    continue;
                }
                
                int color = elements[i].color;

                // If no colour triggers a break, the last palette colour tried is kept.
                for (int j = 0; j < colors.Length; j++) {
                    int newColor = colors[j];
                    if (newColor == color) {
                        continue;
                    }

                    elements[i].color = newColor;

                    if (!isFindStepMatch(elements[i].parent)) {
                        break;
                    }
                    
                    if (!isFindMatch(elements[i].parent)) {
                        break;
                    }

                }
                
                if (isFindMatch(elements[i].parent)) {
                    elements[i].color = 0;
                }
      
            }
            
            // Pass three: each jewel still at 0 takes the first colour, from a fresh random start,
            // that forms no match; if all colours match, the last one tried stays.
            start = rand.Next(0, colors.Length);
            
            foreach (IElement element in elements)
            {
                if (element.color != 0) {
                    continue;
                }
                
                for (int z = 0; z < colors.Length; z++) {
                    element.color = colors[(z+start)%colors.Length];
                    if (!isFindMatch(element.parent)) {
                        break;
                    }
                }

            }

            // Pass four: for each jewel still in a match, every box of that match tries palette
            // colours in order. Each box keeps the first colour that leaves it without a match;
            // otherwise its original colour is restored.
            foreach (IElement element in elements)
            {
                if (!isFindMatch(element.parent)) {
                    continue;
                }
                IBox[] match = getMatch(element);
                for (int z = 0; z < match.Length; z++) {
                    int baseColor = match[z].element.color;
                    for (int j = 0; j < colors.Length; j++) {
                        match[z].element.color = colors[j];
                        if (!isFindMatch(match[z])) {
                            break;
                        }
                        match[z].element.color = baseColor;
                    }
                }
            }
			
			
			foreach (IElement element in elements)
			{
				if (element.color==COLOR_TROGGLEHUMPERS) {
					element.property.typeElement = TypeElement.TROGGLEHUMPERS;
				}
			}

        }

        private bool isFindMatch(IBox box)
        {
            MShapeContainer mShape = searchMatch.findMatch(box.position, false);
            return !(mShape == null);
        }

        /// <summary>
        /// Assumes a match exists at the element; callers check isFindMatch first.
        /// </summary>
        private IBox[] getMatch(IElement element)
        {
            MShapeContainer mShape = searchMatch.findMatch(element.parent.position, false);
            return mShape.elements;
        }

        /// <summary>
        /// Tests the shapes against this.field, not against searchMatchSteps.field.
        /// </summary>
        private bool isFindStepMatch(IBox box)
        {
            for (int i = 0; i < lowerPriorityStepMatch.Count; i++) {
                MShapeStep shape = lowerPriorityStepMatch[i];
                if (shape.isFindShape(field, box, true)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks up to sides links of the element's tile, 8 by default, for a neighbour of the
        /// same colour, skipping missing links and empty boxes.
        /// </summary>
        protected bool isHaveColorAround(IElement element, int sides = 8)
        {
            IBox box = element.parent;
            ITile tile = field.getTile(box);
            for (int i = 0; i < sides; i++) {
                if (tile.links[i] == null) {
                    continue;
                }
                IBox sidebox = field.getBox(tile.links[i].tile);
                if (sidebox == null || sidebox.element == null) {
                    continue;
                }
                if (element.color == sidebox.element.color) {
                    return true;
                }

            }
            return false;
        }

        protected List<IElement> getElementsForGenerator()
        {
            List<IElement> elements = new List<IElement>();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    if (isValidElement(i, j)) {
                        elements.Add(field.boxes[i, j].element);
                    }
                }
            }
            return elements;
        }

        /// <summary>
        /// Only plain jewels qualify: visible tile, element present, type JEWEL, colour 0 and no
        /// power. Presets that already have a colour or power therefore keep it.
        /// </summary>
        private bool isValidElement(int i, int j)
        {
            if (field.tiles[i, j] == null || field.tiles[i, j].typeTile == TypeTile.HIDE) {
                return false;
            }
            IBox box = field.boxes[i, j];
            if (box == null || box.element == null) {
                return false;
            }
            if (box.element.property.typeElement == TypeElement.JEWEL && box.element.color == 0 && box.element.power == TypePower.NO_POWER) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places a new jewel from the creator into an empty box on a visible tile. Returns false
        /// when the tile is missing or hidden, or when the box is missing or already filled.
        /// </summary>
        private bool tryCreateElement(int i, int j)
        {
            if (field.tiles[i, j] == null || field.tiles[i, j].typeTile == TypeTile.HIDE) {
                return false;
            }
            IBox box = field.boxes[i, j];
            if (box == null) {
                return false;
            }
            if (box.element != null) {
                return false;
            }
            box.element = creator.createElement(TypeElement.JEWEL, box);
            return true;
        }
    }
}
