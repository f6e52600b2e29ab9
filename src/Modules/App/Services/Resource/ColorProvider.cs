/*
 * Unity component holding a colour palette as public serialized Color32 fields, set in the
 * inspector and read directly by other code. The groups cover level outline states, the two
 * ask-friends toggle states and the goal trail colours. It has no logic of its own.
 */
using UnityEngine;

namespace Modules.App.Services.Resource
{
	public class ColorProvider : MonoBehaviour
	{
		public Color32 OutlineCompletedColor;
		public Color32 OutlineSelectedColor;
		public Color32 OutlineLockedColor;
		public Color32 OutlineDifficultColor;
		public Color32 OutlineGiantColor;

		public Color32 AskFriendsToggleActiveColor;
		public Color32 AskFriendsToggleUnactiveColor;

		public Color32 GoalTrailBlueColor;
		public Color32 GoalTrailGreenColor;
		public Color32 GoalTrailOrangeColor;
		public Color32 GoalTrailPinkColor;
		public Color32 GoalTrailPurpleColor;
		public Color32 GoalTrailYellowColor;
		public Color32 GoalTrailGrabColor;
	}
}
