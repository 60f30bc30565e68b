using UnityEngine;

public class buttons : MonoBehaviour
{
	// Held true while the water button is pressed.
	public static bool waterPressed;
	public static bool tractorOn;
}
