/*
 * Gives a view a screen orientation that is set only in the Unity inspector, through a serialized
 * private field, and exposes it read-only; no code here writes it.
 */
#region Using Directives

using Modules.App.Services.Display.Types;
using UnityEngine;

#endregion

namespace Modules.UI.Base
{
	public class UIOrientationControlView : UIViewBase
	{

		#region Fields

		//==================================================
		[SerializeField]
		private ScreenOrientationType _orientationType;

		//==================================================

		#endregion

		#region Properties

		//==================================================
		public ScreenOrientationType OrientationType
		{
			get { return _orientationType; }
		}
		//==================================================

		#endregion

	}
}
