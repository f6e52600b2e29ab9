/*
 * Exposes the gizmo anchor transform and the HUD canvas width, read from the canvas rect on each
 * call.
 */
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelField : UIOrientationControlView
	{
		[SerializeField]
		private RectTransform _anchorGizmo;
		[SerializeField]
		private RectTransform _canvasHUD;

		public RectTransform AnchorGizmo
		{
			get
			{
				return this._anchorGizmo;
			}
		}

		public float CanvasSizeX()
		{
			return this._canvasHUD.rect.size.x;
		}
	}
}
