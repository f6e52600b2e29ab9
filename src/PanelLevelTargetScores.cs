/*
 * Shows the level's top score text as given, without formatting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLevelTargetScores : MonoBehaviour
{
	[SerializeField]
	private Text _textTopScores;

	public void SetTopScoresText(string text)
	{
		_textTopScores.text = text;
	}
}
