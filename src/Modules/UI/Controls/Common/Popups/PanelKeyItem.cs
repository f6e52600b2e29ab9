/*
 * Shows a key in one of two states by swapping two objects, so exactly one of them is active after
 * SetObjectActive.
 */
using UnityEngine;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelKeyItem : MonoBehaviour
	{
		[SerializeField]
		private GameObject  _objectActive;
		[SerializeField]
		private GameObject  _objectUnactive;

		public void SetObjectActive(bool isActive)
		{
			_objectActive.SetActive(isActive);
			_objectUnactive.SetActive(!isActive);
		}
	}
}
