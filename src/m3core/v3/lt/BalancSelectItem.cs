/*
 * Provides a list entry for one TuningStep in the balance editor. setTuningStep binds the entry to
 * its BalanceController and shows the step number. Its two button actions call back into that
 * controller to remove the entry or to load the entry's step for editing.
 */
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.cmp;

namespace m3core.v3.lt
{
    public class BalancSelectItem : MonoBehaviour
    {
        // ------------------------------- Variable ------------------------------ //
        private BalanceController controller;

        // ------------------------------- Inspector ------------------------------ //
        public TuningStep item;
        public Text label;

        // ------------------------------- Function ------------------------------ //
        public void setTuningStep(BalanceController controller, TuningStep item)
        {
            this.item = item;
            this.controller = controller;
            this.label.text = item.numberStep + string.Empty;
        }

        public void actionRemoveItem()
        {
            this.controller.actionRemoveBalanceItem(this);
        }

        public void actionViewConfig()
        {
            // The step must become current first, because actionViewConfig reads the controller's
            // current step.
            this.controller.setConfig(item);
            this.controller.actionViewConfig();
        }
    }
}
