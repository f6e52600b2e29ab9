/*
 * Shows a score goal as a title, a count and a completed mark, and SetProgress updates the count
 * and mark together.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Panels.Goal.Items
{
	public class ItemGoalScores : UIViewBase
	{
		// Exposed members.
		[SerializeField]
		private Text        _textScoresTitle;
		[SerializeField]
		private Text        _textScoresCount;
		[SerializeField]
		private GameObject  _imageComplete;

		// Public members.
		public void SetProgress(int count, bool isComplete)
		{
			SetCount(count);
			SetComplete(isComplete);
		}

		public void SetCount(int count)
		{
			_textScoresCount.text = count.ToString();
		}

		/// <summary>
		/// All three references must be assigned, since none is null-checked.
		/// </summary>
		public void SetComplete(bool isComplete)
		{
			_imageComplete.SetActive(isComplete);
		}

		public void SetScoresTitle(string title)
		{
			_textScoresTitle.text = title;
		}
	}
}
