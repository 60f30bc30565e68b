using UnityEngine;

public class skyboxRotation : MonoBehaviour
{

	public float speedMultiplier=1;
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		RenderSettings.skybox.SetFloat("_Rotation", Time.time * speedMultiplier);
	}
}
