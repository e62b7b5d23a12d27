// Stand-in for the NGUI toolkit, not NGUI: root of a UI hierarchy; keeps its virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
