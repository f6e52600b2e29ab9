/*
 * Edits the step value at slot idx of a TargetConstructor. Typed text goes to changeStepInjection,
 * and isCanChange is false only while setValue writes the text.
 */
using UnityEngine;

using m3core.v3.cmp;
using m3core.v3.type;

using UnityEngine.UI;

namespace m3core.v3.lt {
    public class StepConstructor : MonoBehaviour {
        public InputField inputField;
        public TargetConstructor targetConstructor;
        public int idx;

        public bool isCanChange {get;set;}

        public void setValue(int value) {
            isCanChange = false;
            inputField.text = value + string.Empty;
            isCanChange = true;
        }

        public void changeValue(string value) {
            targetConstructor.changeStepInjection(idx, value);
        }
    }
}
