/*
 * Holds the avatar image of one slot in a row of user pictures.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelUserItem : MonoBehaviour
	{
		public Image   Avatar;
	}
}
