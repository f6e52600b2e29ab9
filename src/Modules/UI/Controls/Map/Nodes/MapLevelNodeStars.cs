/*
 * Shows zero to three star objects for a level's star count, always starting from all hidden.
 */
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNodeStars : UIViewBase
    {
        #region Fields

        [SerializeField]
        private GameObject _objectStar1;
        [SerializeField]
        private GameObject _objectStar2;
        [SerializeField]
        private GameObject _objectStar3;

        #endregion

        #region Public methods

        /// <summary>
        /// Reset runs first so stars from an earlier setup never linger, and each threshold gates
        /// the next. A count of 2 turns on stars one and two and returns before the third, 5 turns
        /// on all three, and 0 or a negative count leaves all hidden.
        /// </summary>
        public void Setup(int amountStars)
        {
            Reset();

            if (amountStars <= 0) { return; }

            if (amountStars >= 1)
                _objectStar1.SetActive(true);
            else
                return;

            if (amountStars >= 2)
                _objectStar2.SetActive(true);
            else
                return;

            if (amountStars >= 3)
                _objectStar3.SetActive(true);
        }

        public void Reset()
        {
            _objectStar1.SetActive(false);
            _objectStar2.SetActive(false);
            _objectStar3.SetActive(false);
        }

        #endregion
    }
}
