/*
 * Edits a grab goal. setSetting stores the TrSetting, writes its collect count and ejection steps
 * into two input fields, and shows the icon for its grab type. isCanChange blocks the fields'
 * change callbacks while the code fills the fields itself, so writing the text doesn't parse it
 * straight back; each setter raises the flag again when it finishes. After that, user edits parse
 * field text into setting.needToCollected and component.stepsEjection. A button cycles the grab
 * type GRAB → GRAB_1 → GRAB_2 → GRAB_3 → GRAB and refreshes the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

namespace m3core.v3.lt
{
    using m3core.v3.cmp;
    using m3core.v3.type;

    public class GrabPanelController : MonoBehaviour
    {

        public InputField needCollected;

        public InputField stepInjects;

        public TrSetting setting;

        public Image icon;

        public Sprite[] sprites;

        private bool isCanChange;

        /// <summary>
        /// Shortcut to setting.component, so setSetting must run before any member that uses it.
        /// </summary>
        public TrComponent component
        {
            get
            {
                return setting.component;
            }
        }


        public void setSetting(TrSetting setting)
        {
            // Stays false until setNeedToCollect sets it to true; setStepInjection then closes and
            // reopens it.
            isCanChange = false;

            this.setting = setting;
            setNeedToCollect(setting.needToCollected);
            setStepInjection(component.stepsEjection);
            setSpriteByType(component.typeElement);
        }

        /// <summary>
        /// Rebuilds the whole list on every edit. For example, "3, 7,12" becomes [3, 7, 12], since
        /// int.Parse accepts the space around 7. Empty text leaves an empty list. A non-numeric
        /// piece, including the empty one after a trailing comma, makes int.Parse throw after the
        /// earlier numbers are added.
        /// </summary>
        public void updateStepInjection(string value)
        {
            if (!isCanChange) return;

            component.stepsEjection = new List<int>();

            if (value.Length == 0) return;

            value = value.Trim(' ');

            string[] array = value.Split(',');

            if (array.Length == 0) return;

           for (int i = 0; i < array.Length; i++)
            {
                component.stepsEjection.Add(int.Parse(array[i]));
            }

        }


        public void changeNeedToCollect (string value)
        {
            if (isCanChange)
            {
                // Empty or non-numeric input counts as 0.
                int count;
                int.TryParse(value, out count);
                setting.needToCollected = count;
            }

        }


        /// <summary>
        /// Any type outside the grab cycle restarts at GRAB.
        /// </summary>
        public void changeTypeGrabElement ()
        {

            switch (component.typeElement)
            {
                case TypeElement.GRAB: component.typeElement = TypeElement.GRAB_1; break;
                case TypeElement.GRAB_1: component.typeElement = TypeElement.GRAB_2; break;
                case TypeElement.GRAB_2: component.typeElement = TypeElement.GRAB_3; break;
                case TypeElement.GRAB_3: component.typeElement = TypeElement.GRAB; break;
                default: component.typeElement = TypeElement.GRAB; break;
            }

            setSpriteByType(component.typeElement);
        }


        public void setNeedToCollect (int value)
        {
            isCanChange = false;
            needCollected.text = value + string.Empty;
            isCanChange = true;

        }

        /// <summary>
        /// Joins the steps with commas and no spaces, the form updateStepInjection reads back. For
        /// example, [3, 7, 12] gives "3,7,12", and null or an empty list gives "".
        /// </summary>
        public void setStepInjection (List<int> steps)
        {
            isCanChange = false;

            string strStep = string.Empty;

            if (steps != null && steps.Count > 0)
            {
                strStep = steps[0] + string.Empty;

                for (int i=1;i<steps.Count;i++)
                {
                    strStep += "," + steps[i];
                }

            }

            stepInjects.text = strStep;

            isCanChange = true;
        }


        /// <summary>
        /// sprites[0..3] follow the grab level; any other type keeps the current icon.
        /// </summary>
        public void setSpriteByType (TypeElement type)
        {
            switch (type)
            {

                case TypeElement.GRAB: icon.sprite = sprites[0]; break;
                case TypeElement.GRAB_1: icon.sprite = sprites[1]; break;
                case TypeElement.GRAB_2: icon.sprite = sprites[2]; break;
                case TypeElement.GRAB_3: icon.sprite = sprites[3]; break;
            }
        }
    }

}
