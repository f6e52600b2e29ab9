/*
 * Fills a fixed set of avatar slots from a friend list.
 */
using System.Collections.Generic;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using UnityEngine;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelUsersItem : MonoBehaviour
	{
		public List<PanelUserItem> PanelUserItems;
		
		public void SetFriends(SpriteProvider spriteProvider, List<FBFriend> friends)
		{
			Reset();

			// Shows only as many friends as there are slots: 5 slots and 3 friends show 3, and 3
			// slots and 5 friends show the first 3. Reset has already hidden the rest.
			int count = Mathf.Min(PanelUserItems.Count, friends.Count);

			for (int i = 0; i < count; i++)
			{
				if (friends[i].Sprite == null)
				{
					PanelUserItems[i].Avatar.sprite = spriteProvider.ProfileEmpty;
				}
				else
				{
					PanelUserItems[i].Avatar.sprite = friends[i].Sprite;
				}

				PanelUserItems[i].gameObject.SetActive(true);
			}
		}

		public void Reset()
		{
			foreach (PanelUserItem item in PanelUserItems)
			{
				item.gameObject.SetActive(false);
			}
		}
	}
}
