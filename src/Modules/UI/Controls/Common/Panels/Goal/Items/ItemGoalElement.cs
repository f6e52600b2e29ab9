/*
 * Shows one level goal as an icon with either a remaining count or a completed mark. Setup first
 * sets the type, which picks a sprite from the app-wide sprite provider and resizes the image to
 * fit it. It then sets the completed state, the count and visibility. The owning panel later finds
 * an item by its Type and updates only the count and state.
 */
using Modules.App.Context;
using Modules.App.Services.Resource;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Panels.Goal.Items
{
	public class ItemGoalElement : UIViewBase
	{
		[SerializeField]
		private Image   _imageElement;

		[SerializeField]
		private RectTransform   _panelCounter;
		[SerializeField]
		private Text    _textCount;

		[SerializeField]
		private Image   _imageComplete;

		// Private members.
		private GoalElementType _type;

		// Public members.
		public GoalElementType Type
		{
			get
			{
				return _type;
			}
		}

		public void Setup(GoalElementType type, int count, bool isComplete)
		{
			SetType(type);

			SetComplete(isComplete);
			SetCount(count);
			SetVisible(true);
		}

		public void SetType(GoalElementType type)
		{
			_type = type;

			// Types without a case below, such as None, leave the sprite null.
			_imageElement.sprite = GetGoalElementSprite(type);
			_imageElement.SetNativeSize();
		}

		public void SetCount(int count)
		{
			// The count text is optional on the prefab, so a missing reference is skipped.
			if (_textCount == null)
			{
				return;
			}

			_textCount.text = count.ToString();
		}

		public void SetComplete(bool isComplete)
		{
			// Completed shows the mark and hides the counter panel, and not completed does the
			// reverse. Either reference may be missing.
			if (_imageComplete != null)
			{
				_imageComplete.gameObject.SetActive(isComplete);
			}

			if (_panelCounter != null)
			{
				_panelCounter.gameObject.SetActive(!isComplete);
			}
		}

		// Private members.
		private Sprite GetGoalElementSprite(GoalElementType type)
		{
			SpriteProvider spriteProvider = AppContext.Instance.SpriteProvider;
			Sprite sprite = null;

			switch (type)
			{
				case GoalElementType.JarBlue:
				{
					sprite = spriteProvider.SpriteJarBlue;
					break;
				}
				case GoalElementType.JarGreen:
				{
					sprite = spriteProvider.SpriteJarGreen;
					break;
				}
				case GoalElementType.JarOrange:
				{
					sprite = spriteProvider.SpriteJarOrange;
					break;
				}
				case GoalElementType.JarPink:
				{
					sprite = spriteProvider.SpriteJarPink;
					break;
				}
				case GoalElementType.JarPurple:
				{
					sprite = spriteProvider.SpriteJarPurple;
					break;
				}
				case GoalElementType.JarYellow:
				{
					sprite = spriteProvider.SpriteJarYellow;
					break;
				}
				case GoalElementType.JarTrogglehumper:
				{
					sprite = spriteProvider.SpriteJarTrogglehumper;
					break;
				}
				case GoalElementType.Boots:
				{
					sprite = spriteProvider.SpriteBoots;
					break;
				}
				case GoalElementType.Floor:
				{
					sprite = spriteProvider.SpriteFloor;
					break;
				}
			}

			return sprite;
		}
	}
}
