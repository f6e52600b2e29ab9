/*
 * Edits one tutorial step record (SGTutorialConfig) in a level editor panel. createConfig starts a
 * new MATCH_SET record with empty input-position and path lists, and loadTutorialConfig adopts an
 * existing record. The two buttons cycle the tutorial type and the power-up through fixed rings
 * and refresh the labels, and the type decides whether a power-up applies at all. Cell picking and
 * panel removal are passed to the owning TutorialConstructor, which edits config.inputPosition in
 * place. getTutorialConfig therefore returns the live record with those edits.
 */
using m3core.v3;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.type;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt
{
    public class TutorialConfig : MonoBehaviour
    {
        public SGTutorialConfig config;

        public Text txtTypeTutorial;
        public Text txtTypePowerUp;
        public Button btnTypeTutorial;
        public Button btnTypePowerUp;
        public InputField inptNumberStep;
        public Button btnActiveElements;

        public TutorialConstructor constructor;

        public void loadTutorialConfig(SGTutorialConfig config)
        {
            // The reference is kept rather than copied, so edits land in the caller's object.
            this.config = config;

            txtTypeTutorial.text = config.type + string.Empty;
            // Passing false keeps a loaded activePowerUp on power-up types instead of resetting it
            // to POWER_UP_CASE. MATCH_SET, BACKLIGHT and HINT still get NO_POWER.
            updateTypeTutorialView(false);
            updateTypePowerUPView();
        }

        public SGTutorialConfig getTutorialConfig()
        {
            return config;
        }

        public void createConfig()
        {
            config = new SGTutorialConfig();
            config.type = TypeTutorial.MATCH_SET;
            config.inputPosition = new List<PVector2>();
            config.path = new List<Vector3>();

            txtTypeTutorial.text = config.type + string.Empty;
            // MATCH_SET is one of the power-less types, so this sets activePowerUp to NO_POWER and
            // hides the power-up button.
            updateTypeTutorialView();
            updateTypePowerUPView();
        }

        public void actionRemoveConfig()
        {
            // Without an owning constructor, the remove action does nothing and the panel stays.
            if (constructor != null)
            {
                constructor.actionRemoveConfig(this);
            }
        }

        public void actionChangeTypeTutorial()
        {
            changeTypeTutorial();
            updateTypeTutorialView();
        }

        public void actionChangeTypePowerUp()
        {
            changeTypePowerUp();
            updateTypePowerUPView();
        }

        public void actionSelectElementsForActive()
        {
            // The list itself is passed, and the constructor adds and removes positions on it
            // directly.
            constructor.actionSelectItems(config.inputPosition);
        }

        private void changeTypeTutorial()
        {
            // The ring runs NO_TYPE → MATCH_SET → POWER_UP_BUY → POWER_UP_ENABLE → POWER_UP_SET →
            // POWER_UP_ACTION → HINT → BACKLIGHT → MATCH_SET. NO_TYPE is never re-entered, and any
            // unlisted value stays unchanged.
            switch (config.type)
            {
                case TypeTutorial.NO_TYPE:
                    config.type = TypeTutorial.MATCH_SET;
                    break;
                case TypeTutorial.MATCH_SET:
                    config.type = TypeTutorial.POWER_UP_BUY;
                    break;
                case TypeTutorial.POWER_UP_BUY:
                    config.type = TypeTutorial.POWER_UP_ENABLE;
                    break;
                case TypeTutorial.POWER_UP_ENABLE:
                    config.type = TypeTutorial.POWER_UP_SET;
                    break;
                case TypeTutorial.POWER_UP_SET:
                    config.type = TypeTutorial.POWER_UP_ACTION;
                    break;
                case TypeTutorial.POWER_UP_ACTION:
                    config.type = TypeTutorial.HINT;
                    break;
                case TypeTutorial.HINT:
                    config.type = TypeTutorial.BACKLIGHT;
                    break;
                case TypeTutorial.BACKLIGHT:
                    config.type = TypeTutorial.MATCH_SET;
                    break;
            }
        }

        private void updateTypeTutorialView(bool changeArgs = true)
        {
            txtTypeTutorial.text = config.type + string.Empty;

            // These three types carry no power-up, so it is cleared and its button hidden.
            if (config.type == TypeTutorial.MATCH_SET ||
                config.type == TypeTutorial.BACKLIGHT ||
                config.type == TypeTutorial.HINT)
            {
                config.activePowerUp = TypePower.NO_POWER;
                btnTypePowerUp.gameObject.SetActive(false);
            }
            else
            {
                // When the type changes through the button, the power-up resets. For example,
                // MATCH_SET → POWER_UP_BUY turns NO_POWER into POWER_UP_CASE.
                if (changeArgs)
                {
                    config.activePowerUp = TypePower.POWER_UP_CASE;
                }
                btnTypePowerUp.gameObject.SetActive(true);
                updateTypePowerUPView();
            }
        }

        private void changeTypePowerUp()
        {
            // The ring covers the five power-ups, and TRUMPET wraps back to CASE. NO_POWER enters
            // the ring at CASE, and other values are left alone.
            switch (config.activePowerUp)
            {
                case TypePower.NO_POWER:
                    config.activePowerUp = TypePower.POWER_UP_CASE;
                    break;
                case TypePower.POWER_UP_CASE:
                    config.activePowerUp = TypePower.POWER_UP_FROBSCOTTLE;
                    break;
                case TypePower.POWER_UP_FROBSCOTTLE:
                    config.activePowerUp = TypePower.POWER_UP_NET;
                    break;
                case TypePower.POWER_UP_NET:
                    config.activePowerUp = TypePower.POWER_UP_SNOZZCUMBER;
                    break;
                case TypePower.POWER_UP_SNOZZCUMBER:
                    config.activePowerUp = TypePower.POWER_UP_TRUMPET;
                    break;
                case TypePower.POWER_UP_TRUMPET:
                    config.activePowerUp = TypePower.POWER_UP_CASE;
                    break;
                default:
                    break;
            }
        }

        private void updateTypePowerUPView()
        {
            txtTypePowerUp.text = converPowerUp(config.activePowerUp);
        }

        private string converPowerUp(TypePower power)
        {
            // Every value outside the five power-ups, NO_POWER included, shows "No Power".
            switch (power)
            {
                case TypePower.POWER_UP_CASE: return "Case";
                case TypePower.POWER_UP_FROBSCOTTLE: return "Frobscottle";
                case TypePower.POWER_UP_NET: return "Net";
                case TypePower.POWER_UP_SNOZZCUMBER: return "Snozzcumber";
                case TypePower.POWER_UP_TRUMPET: return "Trumpet";
                default: return "No Power";
            }
        }

        private string converDirection(Direction direction)
        {
            // DIR_0 to DIR_3 map to left, up, right and down. DIR_NON and any other value give
            // "NOT DIRECTION".
            switch (direction)
            {
                case Direction.DIR_NON: return "NOT DIRECTION";
                case Direction.DIR_0: return "LEFT";
                case Direction.DIR_1: return "UP";
                case Direction.DIR_2: return "RIGHT";
                case Direction.DIR_3: return "DOWN";
                default: return "NOT DIRECTION";
            }
        }

        private int parseInt(string value)
        {
            // Null or empty text yields 0. Any other text goes to int.Parse, which throws on
            // non-numeric input.
            if (value == null || value.Length == 0)
            {
                return 0;
            }
            return int.Parse(value);
        }

    }
}
