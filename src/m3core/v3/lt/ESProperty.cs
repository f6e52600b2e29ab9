/*
 * Holds one visual layer of an element slot: its element type, layer count and the Image that
 * draws it.
 */
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.type;

namespace m3core.v3.lt
{
	public class ESProperty : MonoBehaviour
	{
		// ------------------------------- Inspector ------------------------------ //
		public int numberLayer;
		
		public TypeElement type;

		public Image image;
	}
}
