/*
 * Builds the goal display from a level target. A high-score target fills and shows the score panel
 * from its SCORE setting. Recipe and clear-floor targets instead fill the element panel with one
 * item per goal and show it. Later calls to the Set…Progress methods update those same items, and
 * FindGoalPosition returns an element item's world position. Any other target type only clears the
 * element items and leaves panel visibility as it was.
 */
using System.Collections.Generic;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Goal;
using Modules.UI.Controls.Common.Panels.Goal.Items;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelGoals : UIOrientationControlView
	{
		[SerializeField]
		private PanelGoalElements _panelGoalElements;
		[SerializeField]
		private ItemGoalScores _panelGoalScores;

		public void Setup(ITarget target)
		{
			// Clearing first keeps a repeated Setup from stacking duplicate items.
			this._panelGoalElements.Clear();
            TypeTarget a=target.type;
			List<TrSetting> list = target.configuration;

		    switch (a)
		    {
		        case TypeTarget.HIGHT_SCORE:
		            {
		                TrSetting trSetting = list.Find(delegate(TrSetting settings)
		                {
		                    return settings.type == TypeTrSetting.SCORE;
		                });
		                // Passing false shows both the remaining amount and the completion state,
		                // not just completion.
		                this.SetScoresProgress(trSetting, false);
		                this.SetGoalPanelsVisible(false, true);
		                break;
		            }
		        case TypeTarget.RECIPE:
		        case TypeTarget.RECIPE_SPECIAL:
		        // These three types share one branch. Only CLEAR_FLOOR adds a single floor item;
		        // the recipe types add element items.
		        case TypeTarget.CLEAR_FLOOR:
		            {
		                if (a == TypeTarget.CLEAR_FLOOR)
		                {
		                    TrSetting trSetting2 = list.Find(delegate(TrSetting settings)
		                    {
		                        return settings.type == TypeTrSetting.FLOOR;
		                    });
		                    this._panelGoalElements.AddItem(GoalElementType.Floor, trSetting2.leftOfCollected, trSetting2.complete);
		                }
		                else
		                {
		                    List<TrSetting> list2 = list.FindAll(delegate(TrSetting settings)
		                    {
		                        // Optional element settings are excluded, so only required
		                        // elements get an item.
		                        return settings.type == TypeTrSetting.ELEMENT && !settings.optional;
		                    });
		                    TrSetting trSetting3 = default(TrSetting);
		                    for (int l = 0; l < list2.Count; l++)
		                    {
		                        trSetting3 = list2[l];
		                        GoalElementType elementType = PanelGoalElements.GetGoalElementType(trSetting3.component);
		                        this._panelGoalElements.AddItem(elementType, trSetting3.leftOfCollected, trSetting3.complete);
		                    }
		                }
		                this.SetGoalPanelsVisible(true, false);
		                break;
		            }
		    }
		}

		public void SetScoresProgress(TrSetting targetProgress, bool completionOnly)
		{
			// With completionOnly set, only the completion flag changes and the score text keeps
			// its last value.
			if (completionOnly)
			{
				this._panelGoalScores.SetComplete(targetProgress.complete);
				return;
			}
			this._panelGoalScores.SetProgress(targetProgress.leftOfCollected, targetProgress.complete);
		}

		public void SetFloorsProgress(TrSetting targetProgress)
		{
			// The floor item is addressed by type, so it must have been added by a CLEAR_FLOOR
			// Setup.
			this._panelGoalElements.SetItem(GoalElementType.Floor, targetProgress.leftOfCollected, targetProgress.complete);
		}

		public void SetElementsProgress(TrSetting targetProgress)
		{
			GoalElementType goalElementType = PanelGoalElements.GetGoalElementType(targetProgress.component);
			this._panelGoalElements.SetItem(goalElementType, targetProgress.leftOfCollected, targetProgress.complete);
		}

		public Vector2 FindGoalPosition(TrSetting targetProgress)
		{
			GoalElementType elementType = PanelGoalElements.GetGoalElementType(targetProgress.component);
			// The item for this element type is expected to exist, created by Setup from the same
			// component.
			ItemGoalElement itemGoalElement = this._panelGoalElements.FindItem(elementType);
			Vector3 position = itemGoalElement.transform.position;
			// The z coordinate is dropped; callers get a 2D world position.
			return new Vector2(position.x, position.y);
		}

		public void SetScoresTitle(string title)
		{
			this._panelGoalScores.SetScoresTitle(title);
		}

		private void SetGoalPanelsVisible(bool panelElementsVisible, bool panelScoresVisible)
		{
			this._panelGoalElements.gameObject.SetActive(panelElementsVisible);
			this._panelGoalScores.gameObject.SetActive(panelScoresVisible);
		}
	}
}
