/*
 * Lists the goals of a level in a fixed set of item slots. Clear hides every slot and restarts
 * filling at slot 0. AddItem fills the slots in order, and SetItem later finds a slot by goal type
 * to update it and play its animation. GetGoalElementType turns a match-three component into that
 * lookup key.
 */
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Goal.Items;
using UnityEngine;

namespace Modules.UI.Controls.Common.Panels.Goal
{
	public class PanelGoalElements : UIViewBase
	{
		[SerializeField]
		private ItemGoalElement[]   _items;
		private int _actualItemsCount;

		public void Clear()
		{
			for (int i = 0, iMax = _items.Length; i < iMax; i++)
			{
				ItemGoalElement item = _items[i];
				item.SetVisible(false);
			}

			_actualItemsCount = 0;
		}

		/// <summary>
		/// TROGGLEHUMPERS maps to the trogglehumper jar, JEWEL colours 1 to 6 to the six coloured
		/// jars, and GRAB to boots. Any other jewel colour or element type gives None, and Floor is
		/// never returned here.
		/// </summary>
		public static GoalElementType GetGoalElementType(m3core.v3.cmp.TrComponent targetComponent)
		{
			GoalElementType goalElementType = GoalElementType.None;

			m3core.v3.type.TypeElement typeElementTarget = targetComponent.typeElement;
			int colorTarget = targetComponent.color;

			switch (typeElementTarget)
			{
				case m3core.v3.type.TypeElement.TROGGLEHUMPERS:
				{
					goalElementType = GoalElementType.JarTrogglehumper;
					break;
				}
				case m3core.v3.type.TypeElement.JEWEL:
				{
					switch (colorTarget)
					{
						case 1:
						{
							goalElementType = GoalElementType.JarBlue;
							break;
						}
						case 2:
						{
							goalElementType = GoalElementType.JarGreen;
							break;
						}
						case 3:
						{
							goalElementType = GoalElementType.JarOrange;
							break;
						}
						case 4:
						{
							goalElementType = GoalElementType.JarPink;
							break;
						}
						case 5:
						{
							goalElementType = GoalElementType.JarPurple;
							break;
						}
						case 6:
						{
							goalElementType = GoalElementType.JarYellow;
							break;
						}
					}
					break;
				}
				case m3core.v3.type.TypeElement.GRAB:
				{
					goalElementType = GoalElementType.Boots;
					break;
				}
				default:
				{
					goalElementType = GoalElementType.None;
					break;
				}
			}

			return goalElementType;
		}

		public void AddItem(GoalElementType goalElementType, int count, bool isComplete)
		{
			ItemGoalElement itemGoalElement = _items[_actualItemsCount];
			itemGoalElement.Setup(goalElementType, count, isComplete);

			_actualItemsCount++;
			// After the last slot the index wraps to 0, so a further AddItem overwrites the first
			// goal.
			if (_actualItemsCount >= _items.Length)
			{
				_actualItemsCount = 0;
			}
		}

		public void SetItem(GoalElementType goalElementType, int count, bool isComplete)
		{
			ItemGoalElement targetItem = FindItem(goalElementType);
			if (targetItem == null)
			{
				return;
			}
			
			targetItem.SetCount(count);
			targetItem.SetComplete(isComplete);

			// The animation plays only for values strictly between None and Total in enum order,
			// and the slot needs an Animation component.
			if (goalElementType > GoalElementType.None && goalElementType < GoalElementType.Total)
			{
				targetItem.GetComponent<Animation>().Play();
			}
		}

		public ItemGoalElement FindItem(GoalElementType goalElementType)
		{
			ItemGoalElement targetItem = null;

			// The first match wins. Clear only hides slots, so a hidden slot keeps its last type
			// and can still match.
			for (int i = 0, iMax = _items.Length; i < iMax; i++)
			{
				ItemGoalElement item = _items[i];
				if (item.Type == goalElementType)
				{
					targetItem = item;
					break;
				}
			}

			return targetItem;
		}
	}
}
