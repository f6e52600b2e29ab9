/*
 * Holds a dictionary from an int key to a BiDictionary of int pairs, one table per key. Initialize
 * makes an empty outer dictionary, Reset empties it and Release also nulls it, so Binding is null
 * before Initialize and after Release.
 */
using System.Collections.Generic;
using Common.Tools.Collections.Dictionary;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Binding
{
    ///////////////////////////////////////////////////////////////////////
    /// BindingModel holds the two-way id bindings, one table per tag
    public class BindingModel : ModelBase
    {
        #region Private Fields
        /// <summary>
        /// No inner table exists until one is added under its key; Reset removes the tables from
        /// the outer dictionary without clearing each one.
        /// </summary>
        private Dictionary<int, BiDictionary<int, int>> _binding;
        #endregion

        #region Constructor
        public BindingModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public Dictionary<int, BiDictionary<int, int>> Binding {
            get {
                return _binding;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            Release();

            _binding = new Dictionary<int, BiDictionary<int, int>>();
        }

        ////////////////
        public override void Reset() {
            if(_binding != null) { _binding.Clear(); }
        }

        /////////////////
        public override void Release() {
            Reset();

            _binding = null;
        }
        #endregion
        #endregion
    }
}
