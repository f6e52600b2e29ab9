/*
 * Edits a level's design on a grid. It builds one ElementSlot per cell from the level's size and
 * tile mask, fills the slots from the level design and the seed's primary field, and keeps both
 * lists in step with slot edits. Each slot has two property layers: layer 0 picks the main sprite
 * and layer 1 an overlay. updateElementView draws a slot and, when asked, writes it to an
 * ElementConfig at the slot's position, placing preset colour-0 jewels in primaryField and the
 * rest in levelDesign. The first instance to wake is kept in the static instance field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.impl;
using m3core.v3.cmp;

namespace m3core.v3.lt
{
    public class DesignConstructor : MonoBehaviour
    {
        // ------------------------------- Declaration Component ------------------------------ //
        public SpritePackage[] spritesheet;

        // ------------------------------- Variable ------------------------------ //
        public static DesignConstructor instance;

        // ------------------------------- Inspector ------------------------------ //
        public GameObject cellHide;

        public GameObject cellDefault;

        public GridLayoutGroup gridLayout;
        
        /// <summary>
        /// Grid size, with i as the row count and j as the column count.
        /// </summary>
        private PVector2 sizeField;
        
        public ElementConstructor elementConstructor;

        public LevelCreator levelCreator;

        // ------------------------------- Properties ------------------------------ //
        public List<ElementSlot> grid { get; set; }

        // ------------------------------- Function ------------------------------ //
        private void Awake()
        {
            // Later instances keep their own grid but do not replace the static reference.
            if (null == instance)
            {
                instance = this;
            }
            this.grid = new List<ElementSlot>();
        }

        public void selectElementSlot(GameObject selectObject)
        {
            Toggle toggle = selectObject.GetComponent<Toggle>();
            // Acts only when the toggle turns on, so deselecting leaves the element constructor
            // unchanged.
            if (toggle.isOn)
            {
                ElementSlot element = selectObject.GetComponent<ElementSlot>();
                this.elementConstructor.setElementSlot(element);
            }
        }

        public void recreateField(bool recreate)
        {
            if (recreate)
            {
                LevelConfig level = this.levelCreator.levelConfig;
                // The level design is applied before the primary field, so a primaryField entry at
                // the same position is drawn over it.
                this.createGrid(level.sizeField, level.maskMoveField);
                this.updateElements(level.levelDesign);
				this.updateElements(level.seedConfig.primaryField);
            }
        }

        // ------------------------------- Create Grid Methods ------------------------------ //
        public void createGrid(PVector2 size, TileConfig[] maskField)
        {
            this.destroyAll();
            this.sizeField = new PVector2(size);
            // The layout's constraint count is set to the column count j.
            this.gridLayout.constraintCount = this.sizeField.j;
            // The mask is read in row-major order: in a 3×4 grid, cell (1,2) uses maskField[1·4+2]
            // = maskField[6], so the mask needs at least i·j entries.
            for (int i = 0, ip = 0; i < this.sizeField.i; i++)
            {
                for (int j = 0; j < this.sizeField.j; j++, ip++)
                {
                    ElementSlot go = this.createElementSlot(maskField[ip]);
                    go.position = new PVector2(i, j);
                    this.grid.Add(go);
                }
            }
        }
        
        public void updateElements(List<ElementConfig> levelDesign)
        {
            // Removals are collected and done after the loop, because removing from levelDesign
            // while iterating it would make the foreach throw.
            List<ElementConfig> removeConfigs = new List<ElementConfig>();
            foreach (ElementConfig config in levelDesign)
            {
                foreach (ElementSlot element in this.grid)
                {
                    // Only the first slot at a matching position is used.
                    if (config.position.Equals(element.position))
                    {
                        // Configs whose slot has no layer-0 image are dropped; the removal always
                        // targets levelDesign, whichever list was passed in.
                        if (null == element.properties[0].image)
                        {
                            removeConfigs.Add(config);
                        }
                        else
                        {
                            this.udpateElementView(element, config);
                        }
                            
                        break;
                    }
                }
            }

            if (removeConfigs.Count > 0)
            {
                foreach (ElementConfig config in removeConfigs)
                {
                    this.levelCreator.levelConfig.levelDesign.Remove(config);
                }
            }
        }
        
        private ElementSlot createElementSlot(TileConfig tile)
        {
            GameObject go = null;
            if (tile.typeTile == TypeTile.HIDE)
            {
                go = Instantiate(this.cellHide, Vector3.zero, Quaternion.identity) as GameObject;
            }
            else
            {
                go = Instantiate(this.cellDefault, Vector3.zero, Quaternion.identity) as GameObject;
            }
            
            go.SetActive(true);
            go.transform.SetParent(this.gridLayout.transform);
            // The name comes from the tile's stored position, not from the loop indices.
            go.name = "Element [" + tile.position.i + ", " + tile.position.j + "]";
            go.transform.localScale = new Vector3(1, 1, 1);
            return go.GetComponent<ElementSlot>();
        }

        public void setElementSlot(ElementSlot element)
        {
            // Copies the element constructor's current slot settings, then redraws and saves to
            // the config lists.
            element.setArgs(this.elementConstructor.elementSlot);
            this.updateElementView(element, true);
        }
        
        public void deleteElementSlot(ElementSlot element)
        {
            // Resets the slot to empty before it is redrawn.
            element.color = 0;
            element.typePower = TypePower.NO_POWER;
            element.preset = false;

            element.properties[0].type = TypeElement.NO_TYPE;
            element.properties[0].numberLayer = 0;
            element.properties[1].type = TypeElement.NO_TYPE;
            element.properties[1].numberLayer = 0;

            this.updateElementView(element);

            // Looks in primaryField first, then in levelDesign; whatever is found is removed from
            // both lists.
            ElementConfig developConfig = this.findElemenSIDConfigByPos(element.position);

            if (null == developConfig)
            {
                developConfig = this.findElementLevelConfigByPos(element.position);
            }

            if (null != developConfig)
            {
                this.levelCreator.levelConfig.levelDesign.Remove(developConfig);
                this.levelCreator.levelConfig.seedConfig.primaryField.Remove(developConfig);
            }
        }

        public void updateElementView(ElementSlot element, bool toConfig = false)
        {
            // Colour 0 maps to the second-to-last package.
            SpritePackage package = getPackageByColor(element.color);
            Sprite sprite = null;
            Sprite sprite2 = null;

            if (element.properties[0].type == TypeElement.NO_TYPE)
            {
                // An empty slot shows the last sprite of its colour package.
                sprite = package.sprites[package.sprites.Length - 1];
            }
            else if (element.properties[0].type == TypeElement.JEWEL)
			{
                sprite = this.getSpriteByPower(element.typePower, package);
                // A jewel's main sprite depends on its power, and its overlay comes from the
                // colour-0 package using the overlay's layer count.
                sprite2 = this.getSpriteByTElement(element.properties[1].type, getPackageByColor(0), element.properties[1].numberLayer);
            }
            else {
                sprite = this.getSpriteByTElement(element.properties[0].type, package);
            }

            if (element.properties[0].type == TypeElement.TROGGLEHUMPERS)
            {
                sprite2 = this.getSpriteByTElement(element.properties[1].type, getPackageByColor(0), element.properties[1].numberLayer);
            }

            element.properties[0].image.sprite = sprite;
            // The overlay image is hidden when layer 1 has no type.
            element.properties[1].image.enabled = element.properties[1].type == TypeElement.NO_TYPE ? false : true;
            element.properties[1].image.sprite = sprite2;

            if (toConfig)
            {
                // Any primaryField entry at this position is removed first, so the slot is
                // re-saved from scratch. An existing levelDesign entry is then reused even if the
                // slot now qualifies for primaryField.
                ElementConfig developConfig = this.findElemenSIDConfigByPos(element.position);
                if (developConfig != null)
                {
                    this.levelCreator.levelConfig.seedConfig.primaryField.Remove(developConfig);
                    developConfig = null;
                }
                if (null == developConfig)
                {
                    developConfig = this.findElementLevelConfigByPos(element.position);
                }
                if (null == developConfig)
                {
                    developConfig = new ElementConfig();
                    developConfig.position = new PVector2(element.position);
                    
                    // Only a preset colour-0 jewel goes to primaryField; every other new config
                    // goes to levelDesign.
                    if (element.color == 0 && element.preset && element.properties[0].type == TypeElement.JEWEL)
                    {
                        this.levelCreator.levelConfig.seedConfig.primaryField.Add(developConfig);
                    }
                    else
                    {
                        this.levelCreator.levelConfig.levelDesign.Add(developConfig);
                    }

                }

                developConfig.color = element.color;
                developConfig.preset = element.preset;
                developConfig.power = element.typePower;
                // The property list is rebuilt from a freshly created element each time, replacing
                // the earlier properties.
                developConfig.properties = new List<EProperty>();

                TypeElement type = element.properties[0].type;
                // When the overlay layer has a type, it decides which element is built.
                if (element.properties[1].type != TypeElement.NO_TYPE)
                {
                    type = element.properties[1].type;
                }

                IElement tempElement = null;
                if (type == TypeElement.TROGGLEHUMPERS)
                {
                    // TROGGLEHUMPERS is built as a jewel and then relabelled, so its properties
                    // are those of a jewel.
                    tempElement = this.levelCreator.sCreateElements.createElement(TypeElement.JEWEL);
                    tempElement.property.typeElement = type;
                }
                else
                {
                    tempElement = this.levelCreator.sCreateElements.createElement(type);
                }
                // Only FREEZE overlays with more than one layer carry their layer count into the
                // config.
                if (element.properties[1].type == TypeElement.FREEZE && element.properties[1].numberLayer > 1)
                {
                    tempElement.property.numberLayer = element.properties[1].numberLayer;
                }
                foreach (EProperty item in tempElement.properties)
                {
                    developConfig.properties.Add(item);
                }
            }
        }

        public void udpateElementView(ElementSlot element, ElementConfig config)
        {
            // Layer 0 comes from the first property. Layer 1 comes from the last property when
            // there are several, so any middle entries are ignored.
            element.properties[0].type = config.properties[0].typeElement;
            element.properties[0].numberLayer = config.properties[0].numberLayer;

            if (config.properties.Count > 1)
            {
                element.properties[1].type = config.properties[config.properties.Count - 1].typeElement;
                element.properties[1].numberLayer = config.properties[config.properties.Count - 1].numberLayer;
            }
            
            element.typePower = config.power;
            element.preset = config.preset;
            element.color = config.color;

            this.updateElementView(element);
        }
        
        private SpritePackage getPackageByColor(int color)
        {
            // For example, colour 3 gives spritesheet[2].
            if (color > 0)
                return this.spritesheet[color - 1];
            return this.spritesheet[this.spritesheet.Length - 2];
        }

        private ElementConfig findElementLevelConfigByPos(PVector2 position)
        {
            foreach (ElementConfig config in this.levelCreator.levelConfig.levelDesign)
            {
                if (config.position.Equals(position))
                {
                    return config;
                }
            }
            return null;
        }

        private ElementConfig findElemenSIDConfigByPos(PVector2 position)
        {
            foreach (ElementConfig config in this.levelCreator.levelConfig.seedConfig.primaryField)
            {
                if (config.position.Equals(position))
                {
                    return config;
                }
            }
            return null;
        }


        private Sprite getSpriteByPower(TypePower typePower, SpritePackage sprites)
        {
            // Uses fixed indices: the first four powers index from the start of the package and
            // the last two from its end. Any other power falls back to index 0.
            switch (typePower)
            {
                case TypePower.NO_POWER:
                    return sprites.sprites[0];
                case TypePower.BOOSTER_BOMB_3x3:
                    return sprites.sprites[1];
                case TypePower.BOOSTER_LINE_HOR:
                    return sprites.sprites[2];
                case TypePower.BOOSTER_LINE_VER:
                    return sprites.sprites[3];
                case TypePower.BOOSTER_SUPER:
                    return sprites.sprites[sprites.sprites.Length - 3];
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    return sprites.sprites[sprites.sprites.Length - 2];
            }

            return sprites.sprites[0];
        }

        private Sprite getSpriteByTElement(TypeElement typeElement, SpritePackage sprites, int number = 0)
        {
            // GRAB variants ignore the passed package and use spritesheet[7]. FREEZE uses the
            // layer count: 0 or 1 gives index 5, 2 gives 6, and 3 or more gives 7. Types not
            // listed return null.
            switch (typeElement)
            {
                case TypeElement.STONE:
                    return sprites.sprites[1];
                case TypeElement.STOPPER:
                    return sprites.sprites[9];
                case TypeElement.TROGGLEHUMPERS:
                    return sprites.sprites[8];
                case TypeElement.GRAB:
                    return spritesheet[7].sprites[0];
                case TypeElement.GRAB_1:
                    return spritesheet[7].sprites[1];
                case TypeElement.GRAB_2:
                    return spritesheet[7].sprites[2];
                case TypeElement.GRAB_3:
                    return spritesheet[7].sprites[3];
                case TypeElement.PLAGUE:
                    return sprites.sprites[3];
                case TypeElement.LOCKED:
                    return sprites.sprites[4];
                case TypeElement.FREEZE:
                    switch (number)
                    {
                        case 0:
                        case 1:
                            return sprites.sprites[5];
                        case 2:
                            return sprites.sprites[6];
                        case 3:
                            return sprites.sprites[7];
                        default:
                            return sprites.sprites[7];
                    }
                default:
                    return null;
            }
        }

        private void destroyAll()
        {
            // Destroys every slot object and starts a new empty list before a grid is rebuilt.
            foreach (ElementSlot item in this.grid)
            {
                Destroy(item.gameObject);
            };

            this.grid = new List<ElementSlot>();
        }
    }
}
