/*
 * Edits one board cell in the level editor. setElementSlot copies a source slot's values into this
 * panel's own elementSlot, hides every control, then shows only the controls that suit the types
 * in properties[0] and properties[1] and fills them from the copied values. While that rebuild
 * runs, activateSetting is false, so toggle and field callbacks fired by the code's own isOn and
 * value assignments do nothing. Once it is true again, user edits write straight into elementSlot,
 * and most of them ask DesignConstructor.instance to redraw the cell. properties[0] holds the main
 * element; properties[1] holds an optional LOCKED or FREEZE cover with its own layer count.
 */
using UnityEngine;
using UnityEngine.UI;

using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.lt
{
    public class ElementConstructor : MonoBehaviour
    {

        public Text position;

        public Image image;


        /// <summary>
        /// Mirrors elementSlot.preset and writes it back through presetChange.
        /// </summary>
        public Toggle presetElement;


        /// <summary>
        /// Holds the normal and three booster toggles; getTypePowerByToggle reads which one is on.
        /// </summary>
        public ToggleGroup toggleGroup;
        public Toggle normal;
        public Toggle boosterBomb;
        public Toggle boosterHor;
        public Toggle boosterVer;


        /// <summary>
        /// Holds the lock and freeze toggles that choose the cover type in properties[1].
        /// </summary>
        public ToggleGroup addingPropertyGroup;
        public Toggle addLocked;
        public Toggle addFreeze;


        /// <summary>
        /// numberLayer_1 edits properties[0].numberLayer (stones only); numberLayer_2 edits
        /// properties[1].numberLayer.
        /// </summary>
        public UINumeric numberLayer_1;
        public UINumeric numberLayer_2;



        /// <summary>
        /// The panel's working copy of the cell; all edits land here, not in the slot passed to
        /// setElementSlot.
        /// </summary>
        public ElementSlot elementSlot;


        public LevelCreator levelCreator;

        /// <summary>
        /// Gates every public change handler, so assignments made while the panel rebuilds don't
        /// write back into elementSlot.
        /// </summary>
        private bool activateSetting;


        /// <summary>
        /// Opens the panel for a cell. The order matters: copy the values, close the gate, hide
        /// everything, show what fits each layer, then open the gate.
        /// </summary>
        public void setElementSlot (ElementSlot slot)
        {
            gameObject.SetActive(true);

            elementSlot.setArgs(slot);

            // setArgs copies types, layer counts, preset, color and power but no sprites, so both
            // layer sprites are copied here.
            elementSlot.properties[0].image.sprite = slot.properties[0].image.sprite;

            elementSlot.properties[1].image.sprite = slot.properties[1].image.sprite;
            // The cover image is hidden when the cell has no cover type.
            elementSlot.properties[1].image.enabled = !(elementSlot.properties[1].type == TypeElement.NO_TYPE);

            // From here on, setting isOn or value fires callbacks; with the flag false they return
            // without touching elementSlot.
            activateSetting = false;

            // Starts from all controls hidden and unchecked, so only those the two view methods
            // enable remain visible.
            turnOffAllControllers();

            viewSettingsForLayer1();
            viewSettingsForLayer2();

            activateSetting = true;

        }


        public void presetChange(bool value)
        {

            if (activateSetting)
            {
                elementSlot.preset = value;
            }

        }


        /// <summary>
        /// Acts only on a toggle turning on; the toggle being switched off in the same change
        /// passes false and is ignored.
        /// </summary>
        public void changePower(bool value)
        {
            if (activateSetting)
            {

                if (value)
                {
                    int numLayer = 1;
                    elementSlot.typePower = getTypePowerByToggle();

                    // A 3x3 bomb gives the first jewel property two layers; every other power
                    // gives one. For example, choosing the bomb sets numberLayer to 2, and going
                    // back to normal sets it to 1.
                    if (elementSlot.typePower == TypePower.BOOSTER_BOMB_3x3) numLayer = 2;

                    for (int i=0; i < elementSlot.properties.Length; i ++)
                    {

                        if (elementSlot.properties[i].type == TypeElement.JEWEL)
                        {
                            elementSlot.properties[i].numberLayer = numLayer;
                            break;
                        }

                    }

                    DesignConstructor.instance.updateElementView(elementSlot, false);


                    // Copies the first layer's sprite into the panel's preview image after the
                    // redraw call.
                    image.sprite = elementSlot.properties[0].image.sprite;

                }

            }
        }


        /// <summary>
        /// int.Parse throws on empty or non-numeric text. This handler does not redraw the cell,
        /// unlike changeLayer2.
        /// </summary>
        public void changeLayer1 (string value)
        {
            if (activateSetting)
            {

                elementSlot.properties[0].numberLayer = int.Parse(value);

            }
        }

        public void changeLayer2 (string value)
        {
            if (activateSetting)
            {
                elementSlot.properties[1].numberLayer = int.Parse(value);

                DesignConstructor.instance.updateElementView(elementSlot, false);
            }
        }


        /// <summary>
        /// Chooses which controls to show from the main element's type; types with no case show
        /// nothing.
        /// </summary>
        private void viewSettingsForLayer1()
        {

            switch (elementSlot.properties[0].type)
            {
                case TypeElement.JEWEL:


                    // A colorless jewel shows only the preset toggle, and only when its power is
                    // super or cluster bomb.
                    if (elementSlot.color == 0)
                    {
                        if (elementSlot.typePower == TypePower.BOOSTER_SUPER || elementSlot.typePower == TypePower.BOOSTER_CLUSTER_BOMB)
                        {
                            presetElement.gameObject.SetActive(true);
                            presetElement.isOn = elementSlot.preset;
                            break;
                        }

                    }

                    // A colorless jewel with any other power gets no controls. Colored jewels get
                    // the power panel set to their current power.
                    if (elementSlot.color == 0) break;

                    activatePowerPanel();
                    settingPowerPanel();

                    break;


                case TypeElement.STONE:
                    numberLayer_1.gameObject.SetActive(true);
                    numberLayer_1.value = (elementSlot.properties[0].numberLayer);
                    break;


                // Shows preset, the cover count and both cover toggles. The cover toggles start
                // unchecked, and the count field is not filled from the slot.
                case TypeElement.TROGGLEHUMPERS:
                    presetElement.gameObject.SetActive(true);
                    presetElement.isOn = elementSlot.preset;


                    numberLayer_2.gameObject.SetActive(true);


                    addingPropertyGroup.SetAllTogglesOff();
                    addLocked.gameObject.SetActive(true);

                    addFreeze.gameObject.SetActive(true);

                    break;


                case TypeElement.STOPPER:
                    presetElement.gameObject.SetActive(true);
                    presetElement.isOn = elementSlot.preset;
                    break;


                case TypeElement.GRAB:
                    presetElement.gameObject.SetActive(true);
                    presetElement.isOn = elementSlot.preset;
                    break;


                // These types need no settings, so the panel stays empty.
                case TypeElement.PLAGUE:
                case TypeElement.PLAGUE_BASE:
                case TypeElement.SUBSTRATE:
                    break;

            }

        }

        /// <summary>
        /// Cover controls are offered only for colored jewels.
        /// </summary>
        private void viewSettingsForLayer2()
        {

            if (elementSlot.properties[0].type != TypeElement.JEWEL) return;
            if (elementSlot.properties[0].type == TypeElement.JEWEL && elementSlot.color == 0) return;

            addLocked.gameObject.SetActive(true);
            addFreeze.gameObject.SetActive(true);


            // Checks the toggle that matches the current cover and shows its layer count. With
            // NO_TYPE, both toggles stay unchecked and the count stays hidden.
            if (elementSlot.properties[1].type == TypeElement.LOCKED)
            {
                addLocked.isOn = (elementSlot.properties[1].type == TypeElement.LOCKED);
                numberLayer_2.gameObject.SetActive(addLocked.gameObject.activeSelf);

                numberLayer_2.value = (elementSlot.properties[1].numberLayer);

            } else 
            if (elementSlot.properties[1].type == TypeElement.FREEZE)
            {
                addFreeze.isOn = (elementSlot.properties[1].type == TypeElement.FREEZE);
                numberLayer_2.gameObject.SetActive(addFreeze.gameObject.activeSelf);

                numberLayer_2.value = (elementSlot.properties[1].numberLayer);
            }

        }



        /// <summary>
        /// Toggle events are ignored while the toggle is hidden, as well as during setElementSlot.
        /// </summary>
        public void actionAddLocked (bool value)
        {
            if (activateSetting && addLocked.gameObject.activeSelf)
            {

                if (value)
                {
                    // Adding a cover forces preset to true and hides the preset toggle. Removing
                    // the cover sets preset to false and shows the toggle again.
                    presetChange(true);
                    presetElement.gameObject.SetActive(false);
                    
                    elementSlot.properties[1].type = TypeElement.LOCKED;
                    numberLayer_2.gameObject.SetActive(true);
                    numberLayer_2.value = (elementSlot.properties[1].numberLayer);

                    DesignConstructor.instance.updateElementView(elementSlot, false);

                } else
                {
                    presetChange(false);
                    presetElement.gameObject.SetActive(true);
                    presetElement.isOn = elementSlot.preset;

                    // Removing the cover resets both its type and its layer count, so no stale
                    // count is left on a NO_TYPE layer.
                    elementSlot.properties[1].type = TypeElement.NO_TYPE;
                    numberLayer_2.gameObject.SetActive(false);
                    numberLayer_2.value = (0);
                    elementSlot.properties[1].numberLayer = 0;

                    DesignConstructor.instance.updateElementView(elementSlot, false);
                }
            }
        }

        /// <summary>
        /// Behaves like actionAddLocked, but with FREEZE as the cover type.
        /// </summary>
        public void actionAddFreeze(bool value)
        {
            if (activateSetting && addFreeze.gameObject.activeSelf)
            {

                if (value)
                {
                    presetChange(true);
                    presetElement.gameObject.SetActive(false);

                    elementSlot.properties[1].type = TypeElement.FREEZE;
                    numberLayer_2.gameObject.SetActive(true);
                    numberLayer_2.value = (elementSlot.properties[1].numberLayer);

                    DesignConstructor.instance.updateElementView(elementSlot, false);

                }
                else
                {
                    presetChange(false);
                    presetElement.gameObject.SetActive(true);
                    presetElement.isOn = elementSlot.preset;

                    elementSlot.properties[1].type = TypeElement.NO_TYPE;
                    numberLayer_2.gameObject.SetActive(false);
                    numberLayer_2.value = (0);
                    elementSlot.properties[1].numberLayer = 0;

                    DesignConstructor.instance.updateElementView(elementSlot, false);
                }
            }
        }




        /// <summary>
        /// Clears the toggle groups before hiding them, so no earlier selection reappears when a
        /// control is shown again.
        /// </summary>
        private void turnOffAllControllers()
        {
            presetElement.gameObject.SetActive(false);

            toggleGroup.SetAllTogglesOff();
            normal.gameObject.SetActive(false);
            boosterBomb.gameObject.SetActive(false);
            boosterHor.gameObject.SetActive(false);
            boosterVer.gameObject.SetActive(false);

            numberLayer_1.gameObject.SetActive(false);
            numberLayer_2.gameObject.SetActive(false);

            addingPropertyGroup.SetAllTogglesOff();
            addLocked.gameObject.SetActive(false);
            addFreeze.gameObject.SetActive(false);
        }

        private void activatePowerPanel()
        {
            presetElement.gameObject.SetActive(true);

            normal.gameObject.SetActive(true);
            boosterBomb.gameObject.SetActive(true);
            boosterHor.gameObject.SetActive(true);
            boosterVer.gameObject.SetActive(true);

        }

        /// <summary>
        /// Powers other than these four, such as BOOSTER_SUPER, leave every power toggle off.
        /// </summary>
        private void settingPowerPanel()
        {
            presetElement.isOn = elementSlot.preset;

            switch (elementSlot.typePower)
            {
                case TypePower.NO_POWER:
                    normal.isOn = true;
                    break;

                case TypePower.BOOSTER_BOMB_3x3:
                    boosterBomb.isOn = true;
                    break;

                case TypePower.BOOSTER_LINE_HOR:
                    boosterHor.isOn = true;
                    break;

                case TypePower.BOOSTER_LINE_VER:
                    boosterVer.isOn = true;
                    break;

            }

        }


        /// <summary>
        /// Checks the boosters in this order; if only normal is on, or none is, the result is
        /// NO_POWER.
        /// </summary>
        private TypePower getTypePowerByToggle()
        {

            if (boosterBomb.isOn) return TypePower.BOOSTER_BOMB_3x3;

            if (boosterHor.isOn) return TypePower.BOOSTER_LINE_HOR;

            if (boosterVer.isOn) return TypePower.BOOSTER_LINE_VER;


            return TypePower.NO_POWER;
        }

    }

}
