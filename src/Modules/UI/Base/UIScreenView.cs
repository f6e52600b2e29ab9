/*
 * Base for screens that track whether they are shown and raise events around each change. Show
 * initializes on first use and raises Showing; HandlingShow then sets the shown flag, updates
 * visibility and raises Showed. Hide mirrors this with Hiding and Hided but never initializes.
 * Subclasses can override the Handling methods or the On methods to change how the switch happens.
 */
#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Modules.UI.Base
{
	public class UIScreenView : UIViewBase
	{

		#region Constants

		//==================================================
		//==================================================

		#endregion

		#region Fields

		//==================================================
		protected bool _isShowed;
		/// <summary>
		/// Set once by Initialize; Show checks it to initialize lazily.
		/// </summary>
		protected bool _isInitialized;
		//==================================================

		#endregion

		#region Events

		//==================================================
		public event Action Showing;
		public event Action Showed;
		public event Action Hiding;
		public event Action Hided;
		//==================================================

		#endregion

		#region Properties

		//==================================================
		public GameObject Owner
		{
			get { return gameObject; }
		}
		//==================================================

		#endregion

		#region Methods

		//==================================================
		protected override void Initialize()
		{
			base.Initialize();

			// when UI was showed as was UI reference
			// and under control by inspector
			if (!_isInitialized && !_isShowed)
			{
				// Only a screen that is neither initialized nor shown is hidden here. When Show
				// triggers this, the screen is hidden and then made visible by HandlingShow right
				// after.
				SetVisible(false);
			}

			// Set after the check, so later Initialize calls never hide the screen again.
			_isInitialized = true;
		}

		public override void Show()
		{
			if (!_isInitialized)
			{
				Initialize();
			}

			OnShowing();
			HandlingShow();
		}

		public override void Hide()
		{
			OnHiding();
			HandlingHiding();
		}

		protected virtual void HandlingShow()
		{
			_isShowed = true;
			SetVisible(_isShowed);
			OnShowed();
		}

		protected virtual void HandlingHiding()
		{
			_isShowed = false;
			SetVisible(_isShowed);
			OnHided();
		}

		/// <summary>
		/// Each raiser checks for subscribers first, so raising an event with none attached does
		/// nothing.
		/// </summary>
		protected virtual void OnShowing()
		{
			if (Showing != null)
			{
				Showing();
			}
		}

        protected virtual void OnShowed()
        {
            if (Showed != null)
            {
                Showed();
            }
        }

        protected virtual void OnHiding()
        {
            if (Hiding != null)
            {
                Hiding();
            }
        }

        protected virtual void OnHided()
        {
            if (Hided != null)
            {
                Hided();
            }
        }
		//==================================================

		#endregion

	}
}
