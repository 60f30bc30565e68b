/*
 * Drives the watering level. While the water button is held, a static timer grows, widening the
 * progress bar; after 10 s the watered plane replaces the default one, and from 15.5 s the
 * completion coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class wateringPlants : MonoBehaviour 
{
	public GameObject water1;
	public GameObject water2;
	public GameObject water3;
	public GameObject water4;
	public GameObject levelComplete;
	public GameObject water;

	private RectTransform objectRectTransform;
	public static float counter;


	public GameObject wateredPlane;
	public GameObject defaultPlane;

	// Use this for initialization
	void Start () 
	{
		counter = 0f;

		objectRectTransform = GameObject.Find ("progressbar").GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (buttons.waterPressed == true) 
		{
			counter += Time.deltaTime;

			// Width grows by counter/20 each frame, so growth speeds up: at 10 s each frame adds
			// 0.5.
			objectRectTransform.sizeDelta = new Vector2 (objectRectTransform.rect.width + counter / 20, objectRectTransform.rect.height);

			if (counter >= 15.5f) 
			{
				StartCoroutine ("wateringComplete");
			} 
			if (counter > 10f)
			{
				wateredPlane.SetActive (true);
				defaultPlane.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Flags the level complete at once, then after half a second hides the four water objects and
	/// shows levelComplete.
	/// </summary>
	IEnumerator wateringComplete()
	{
		ColliderDetectionForMesh.isLevelCompleted = true;

		yield return new WaitForSeconds(0.5f);

		water1.SetActive (false);
		water2.SetActive (false);
		water3.SetActive (false);
		water4.SetActive (false);

		levelComplete.SetActive (true);

	}
}
