using UnityEngine;

public class modeSelection : MonoBehaviour
{
	// "plough", "harvest", "feed" or "sell", chosen on the mode-selection screen.
	public static string mode;
}
