/*
 * Shows the substrate sprite for a level, using the level directly as the index into sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt.view
{
	public class SubstrateView : MonoBehaviour
	{	
		public Image spriteRenderer;
		public Sprite[] sprites;

		public void setSubstrateLevel(int level)
		{
			spriteRenderer.sprite = sprites[level];
		}
	}
}
