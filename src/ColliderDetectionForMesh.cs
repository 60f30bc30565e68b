/*
 * Runs one farm level from a component on the object the car camera follows. Start reads the mode
 * and the selected field, plus that field's saved stage from PlayerPrefs. It then shows the
 * matching tool, crop plane, camera and instruction text, and switches the colliders and renderers
 * of tagged objects on or off. As the vehicle drives through triggers, OnTriggerEnter counts
 * ploughed tiles, sown seeds or cut crops, retags each one "changed" so it counts once, and widens
 * a progress bar by a share of its width. Update watches those counters and shows the
 * level-complete panel and stars once a threshold is reached, while feed and sell modes bring up
 * the truck instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using APPTUTTi;

public class ColliderDetectionForMesh : MonoBehaviour {


	/// <summary>
	/// Start refills these by tag lookup, replacing any inspector values: field holds tiles to
	/// plough, seed holds sowing points and wheatSeed holds crops ready for cutting.
	/// </summary>
	public GameObject[] field;
	public GameObject[] seed;
	public GameObject[] wheatSeed;
	/// <summary>
	/// Counters raised by OnTriggerEnter, one per tile or seed first touched; Update compares them
	/// with the completion thresholds.
	/// </summary>
	public int fieldCount;
	public int seedCount;
	/// <summary>
	/// Static totals taken in Start from the tag lookups and used as divisors for the progress bar
	/// share; OnTriggerEnter skips the division when a total is 0.
	/// </summary>
	public static float seedQuantity=1;
	public static float fieldQuantity=1;
	public static float seedBeforeQuantity=1;
	/// <summary>
	/// Crops still to cut in harvest mode: Start sets it to the crop total and each cut subtracts
	/// one.
	/// </summary>
	public static float cuttedwheat;
	public GameObject levelComplete;
	public GameObject plowTool;
	public GameObject seedingTool;
	public GameObject carsPakage;
	public GameObject wateringButton;
	public GameObject seedsForPumpkin;
	public GameObject tractor;
	public GameObject harvester;
	public GameObject tractorwheel1;
	public GameObject tractorwheel2;
	public GameObject tractorwheel3;
	public GameObject tractorwheel4;
	public GameObject pumpkinAndCabbgeHarvester;
	public GameObject percentage;
	private int harvestedValue;
	/// <summary>
	/// Start sets this false and the first crop cut sets it true.
	/// </summary>
	public static bool arrowDisable;
	public GameObject DustParticles;
	public GameObject arrow;
	public AudioClip tractorOn;
	public AudioClip TractorRunning;
	public AudioClip TractorOff;
	AudioSource audio;
	/// <summary>
	/// Progress bar whose width grows with each counted tile, seed or crop and while the water
	/// button is held.
	/// </summary>
	public RectTransform objectRectTransform;
	public float levelScore =500;
	/// <summary>
	/// Width added per counted object; it keeps its last value when the matching total is 0.
	/// </summary>
	public float percent;

	//References to planes
	public GameObject wheatPlane;
	public GameObject cornPlane;
	public GameObject ricePlane;
	public GameObject sugarCanePlane;
	public GameObject cabbagePlane;
	public GameObject pumpkinPlane;

	/// <summary>
	/// Watering-stage planes, shown only when the selected field's saved stage is 2.
	/// </summary>
	public GameObject wheatWPlane;
	public GameObject cornWPlane;
	public GameObject riceWPlane;
	public GameObject sugarWCanePlane;
	public GameObject cabbageWPlane;
	public GameObject pumpkinWPlane;

	//UI gameobjects
	public GameObject mainPanel;
	public GameObject loadingPanel;
	public GameObject [] SellingPoint;
	public GameObject fadeInPanel;
	public GameObject stars;
	public GameObject stars1;
	/// <summary>
	/// Per-frame step added to the bar width while watering; see Update.
	/// </summary>
	public float counter;
	public static int assignedScore;
	public Text instruction;
	public Text instructionToTap;
	/// <summary>
	/// Static flag that Start resets and every reveal of the level-complete panel sets.
	/// </summary>
	public static bool isLevelCompleted;

	/// <summary>
	/// Indexed 0 to 5 in field order; the watering stage activates the entry for the selected
	/// field.
	/// </summary>
	public GameObject[] fieldCams;

	public GameObject machinDownBtn;

	public GameObject feeding;
	public GameObject feedingTruck;
	public GameObject truckControls;
	public GameObject truckCam;
	public GameObject food;
	public GameObject sacks;
	public GameObject chickenFood;

	/// <summary>
	/// Index 0 goes with CowFood, 1 with GoatFood and 2 with ChickenFood, as checked in Start's
	/// feed branch.
	/// </summary>
	public GameObject[] feedingPoints;

	/// <summary>
	/// Shows two instruction lines three seconds apart, the second chosen by plough or harvest
	/// mode, then clears the text. Start launches it by name, so renaming the method breaks those
	/// calls without a compile error. WaitForSeconds uses scaled time, so the steps stall while
	/// Time.timeScale is 0.
	/// </summary>
	IEnumerator textInstructions(){
		instruction.text="跟随黄色箭头";
		yield return new WaitForSeconds (3);

		if (modeSelection.mode == "plough") {
			instruction.text = "前往田野犁地";
		} else if (modeSelection.mode == "harvest") {
			instruction.text = "前往田野收割";
		}
		

		yield return new WaitForSeconds (3);
		instruction.text = string.Empty;
	}

	void Start () {

		// Statics outlive the component, so each start of the scene resets them before anything
		// reads them.
		isLevelCompleted = false;

		// The field4 harvest completion in Update sets timeScale to 0; without this reset the next
		// load would stay frozen.
		Time.timeScale = 1; 

		// The AudioSource on this object is cached here for AudiosHandling, which needs Start to
		// have run first.
		audio = gameObject.GetComponent<AudioSource> ();
		arrowDisable = false;

		// FindGameObjectsWithTag returns only active objects, so the totals below count what is
		// active when the scene starts.
		field = GameObject.FindGameObjectsWithTag ("field");
		seed = GameObject.FindGameObjectsWithTag ("seed");
		wheatSeed = GameObject.FindGameObjectsWithTag ("cuttingReady");
		fieldQuantity = field.Length;
		seedBeforeQuantity = seed.Length;
		// Example: 150 crops tagged cuttingReady give seedQuantity and cuttedwheat 150; the field2
		// harvest branch below replaces both with the seed count.
		seedQuantity = cuttedwheat = wheatSeed.Length;


		// If the truck is already active in the scene and the mode is anything but plough, the
		// tractor is hidden.
		if(feedingTruck.gameObject.activeSelf && modeSelection.mode != "plough"){
			tractor.SetActive(false);
		}
			

		 // Each field keeps its stage in its own key: levelNumber for field1, levelNumber2 to
		 // levelNumber6 for the rest. In plough mode, stage 1 sets up sowing in this chain and
		 // stage 0 sets up ploughing in the next. Only one field is selected, so at most one
		 // branch of each chain runs.
		 if (modeSelection.mode == "plough") {
			 
			if (PlayerPrefs.GetInt ("levelNumber") == 1 && selectionOfField.field == "field1") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				wheatPlane.SetActive (true);
				 
				// Seeds are stretched vertically for sowing, and the ready crops are hidden and
				// made untouchable so they cannot be cut early.
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].transform.localScale = new Vector3 (1, 1.5f, 1);
				}
				 
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = false;
				}
			 
			} else if (PlayerPrefs.GetInt ("levelNumber2") == 1 && selectionOfField.field == "field2") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				cornPlane.SetActive (true);
				 
				// Crops on field2, 4, 5 and 6 use MeshRenderer, while field1 and field3 use
				// SpriteRenderer. GetComponent returns null on a mismatch and the call then
				// throws, so the renderer type must match the objects in the scene.
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber3") == 1 && selectionOfField.field == "field3") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				ricePlane.SetActive (true);
				 
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].transform.localScale = new Vector3 (1, 1.5f, 1);
				}
				 
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = false;
				}
			 
			} else if (PlayerPrefs.GetInt ("levelNumber4") == 1 && selectionOfField.field == "field4") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				pumpkinPlane.SetActive (true);
				 
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber5") == 1 && selectionOfField.field == "field5") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				sugarCanePlane.SetActive (true);
				
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			 
			} else if (PlayerPrefs.GetInt ("levelNumber6") == 1 && selectionOfField.field == "field6") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击喂养";
				plowTool.SetActive (false);
				seedingTool.SetActive (true);
				cabbagePlane.SetActive (true);
				
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			}
			 
			// Stage 0, ploughing: seeds and crops are hidden and disabled. Field tiles keep their
			// colliders on but their renderers off, so each tile appears only when the trigger
			// handler marks it ploughed.
			if (PlayerPrefs.GetInt ("levelNumber") == 0 && selectionOfField.field == "field1") {
				StartCoroutine ("textInstructions");
				instructionToTap.text = "点击犁地按钮";
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= field.Length - 1; i++) {
					field [i].GetComponent<MeshRenderer> ().enabled = false;
					field [i].GetComponent<BoxCollider> ().enabled = true;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber2") == 0 && selectionOfField.field == "field2") {
				StartCoroutine ("textInstructions");
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				instructionToTap.text = "点击犁地按钮";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					if (seed [i].GetComponent<MeshRenderer> ()) {
						seed [i].GetComponent<MeshRenderer> ().enabled = false;
					}
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					if (wheatSeed [i].GetComponent<MeshRenderer> ()) {
						wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
					}
				}
			} else if (PlayerPrefs.GetInt ("levelNumber3") == 0 && selectionOfField.field == "field3") {
				StartCoroutine ("textInstructions");
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				instructionToTap.text = "点击犁地按钮";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber4") == 0 && selectionOfField.field == "field4") {
				StartCoroutine ("textInstructions");
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				instructionToTap.text = "点击犁地按钮";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber5") == 0 && selectionOfField.field == "field5") {
				StartCoroutine ("textInstructions");
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				instructionToTap.text = "点击犁地按钮";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber6") == 0 && selectionOfField.field == "field6") {
				StartCoroutine ("textInstructions");
				plowTool.SetActive (true);
				seedingTool.SetActive (false);
				instructionToTap.text = "点击犁地按钮";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = false;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
			}
		}


		// Harvest mode swaps the tractor for the harvester; field1 is harvested at stage 1 and the
		// other fields at stage 3.
		if (modeSelection.mode == "harvest") {
			 
			if (PlayerPrefs.GetInt ("levelNumber") == 1 && selectionOfField.field == "field1") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				instructionToTap.text = "点击收获";
				 
				wheatPlane.SetActive (true);
				 
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = true;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = true;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber2") == 3 && selectionOfField.field == "field2") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				
				cornPlane.SetActive (true);
				instructionToTap.text = "点击收获";
				
				// Field2 has no separate crops: its seeds are enlarged, made touchable and
				// retagged cuttingReady. The totals are then reset from the seed count so the bar
				// share and the completion check match them. The retag does not add them to
				// wheatSeed.
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = true;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
					seed [i].transform.localScale = new Vector3 (120, 120, 120);
					seed [i].transform.tag = "cuttingReady";
				}
				seedQuantity = cuttedwheat = seed.Length;
			} else if (PlayerPrefs.GetInt ("levelNumber3") == 3 && selectionOfField.field == "field3") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				
				ricePlane.SetActive (true);
				instructionToTap.text = "点击收获";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = true;
					wheatSeed [i].GetComponent<SpriteRenderer> ().enabled = true;
				}
			 
			} else if (PlayerPrefs.GetInt ("levelNumber4") == 3 && selectionOfField.field == "field4") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				pumpkinPlane.SetActive (true);
				instructionToTap.text = "点击收获";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = true;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
			} else if (PlayerPrefs.GetInt ("levelNumber5") == 3 && selectionOfField.field == "field5") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				
				sugarCanePlane.SetActive (true);
				instructionToTap.text = "点击收获";
				
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = true;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
			 
			} else if (PlayerPrefs.GetInt ("levelNumber6") == 3 && selectionOfField.field == "field6") {
				StartCoroutine ("textInstructions");
				harvester.SetActive (true);
				tractor.SetActive (false);
				cabbagePlane.SetActive (true);
				instructionToTap.text = "点击收获";
				
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = false;
				}
				for (int i = 0; i <= wheatSeed.Length - 1; i++) {
					wheatSeed [i].GetComponent<BoxCollider> ().enabled = true;
					wheatSeed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
			}
		}
		// Stage 2, watering: the selected field's camera, watering plane and button replace the
		// driving view, and the seeds are shown but not touchable.
		if (modeSelection.mode == "plough") {

			if (PlayerPrefs.GetInt ("levelNumber") == 2 && selectionOfField.field == "field1") {
				fieldCams [0].SetActive (true);
				wateringButton.SetActive (true);
				wheatWPlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";

				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}

				// GameObject.Find returns only active objects. After these are turned off, the
				// check at the end of Start skips the camera lookup, because the text set here
				// contains "Water".
				GameObject.Find ("RCCMainCamera").SetActive (false);
				GameObject.Find ("RCCCanvas").SetActive (false);

			} else if (PlayerPrefs.GetInt ("levelNumber2") == 2 && selectionOfField.field == "field2") {
				fieldCams [1].SetActive (true);
				wateringButton.SetActive (true);
				cornWPlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";

				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}

				GameObject.Find ("RCCCanvas").SetActive (false);
				GameObject.Find ("RCCMainCamera").SetActive (false);
			} else if (PlayerPrefs.GetInt ("levelNumber3") == 2 && selectionOfField.field == "field3") {

				fieldCams [2].SetActive (true);
				wateringButton.SetActive (true);
				riceWPlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";

				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}

				GameObject.Find ("RCCCanvas").SetActive (false);
				GameObject.Find ("RCCMainCamera").SetActive (false);
			}
			else if (PlayerPrefs.GetInt ("levelNumber4") == 2 && selectionOfField.field == "field4") {
				fieldCams [3].SetActive (true);
				wateringButton.SetActive (true);
				pumpkinWPlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
				GameObject.Find ("RCCCanvas").SetActive (false);
				GameObject.Find ("RCCMainCamera").SetActive (false);
			}
			else if (PlayerPrefs.GetInt ("levelNumber5") == 2 && selectionOfField.field == "field5") {
				fieldCams [4].SetActive (true);
				wateringButton.SetActive (true);
				sugarWCanePlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";

				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
				GameObject.Find ("RCCCanvas").SetActive (false);
				GameObject.Find ("RCCMainCamera").SetActive (false);
			}
			else if (PlayerPrefs.GetInt ("levelNumber6") == 2 && selectionOfField.field == "field6") {
				fieldCams [5].SetActive (true);
				wateringButton.SetActive (true);
				cabbageWPlane.SetActive (true);
				mainPanel.SetActive (false);
				instruction.text = string.Empty;
				instructionToTap.text = "Tap and hold\nto Water";
				for (int i = 0; i <= seed.Length - 1; i++) {
					seed [i].GetComponent<BoxCollider> ().enabled = false;
					seed [i].GetComponent<MeshRenderer> ().enabled = true;
				}
				GameObject.Find ("RCCCanvas").SetActive (false);
				GameObject.Find ("RCCMainCamera").SetActive (false);
			}
		}

		// Feed mode shows the first feeding point with stored food, in the order cow, goat,
		// chicken; chicken uses its own food object. With none stored, food is hidden, but the
		// truck is still enabled.
		if (modeSelection.mode == "feed") {
			sacks.SetActive (false);

			if (PlayerPrefs.GetInt ("CowFood")>0) {
				feedingPoints [0].SetActive (true);
				food.SetActive (true);
			} else if(PlayerPrefs.GetInt ("GoatFood")>0){
				feedingPoints [1].SetActive (true);
				food.SetActive (true);
			}else if(PlayerPrefs.GetInt ("ChickenFood")>0){
				feedingPoints [2].SetActive (true);
				chickenFood.SetActive (true);
			}else {
				food.SetActive (false);
			}
			EnableTruck ();
		}
		if (modeSelection.mode == "sell") {
			SellingFunc ();
		}
		// The tap hint stays hidden until the vehicle enters a ShowHints trigger in
		// OnTriggerEnter.
		instructionToTap.enabled = false;

		// The watering stage deactivates RCCMainCamera, which Find could then not return; every
		// other stage points the car camera at this object.
		if(!instructionToTap.text.Contains("Water")){
			GameObject.Find ("RCCMainCamera").GetComponent<RCCCarCamera>().playerCar = gameObject.transform;
		}
	}


	/// <summary>
	/// Picks the first of field4, field5 and field6 whose stage is 4, records it as the selected
	/// field, and shows its selling point, the sacks and the truck. If none is at stage 4, nothing
	/// is set up.
	/// </summary>
	void SellingFunc(){
		if(PlayerPrefs.GetInt ("levelNumber4") == 4){
			selectionOfField.field = "field4";
			TurnOnSelling ();
			SellingPoint [0].SetActive (true);
			food.SetActive (false);
			sacks.SetActive (true);

			EnableTruck ();

		}else if(PlayerPrefs.GetInt ("levelNumber5") == 4){
			
			TurnOnSelling ();
			SellingPoint [1].SetActive (true);
			food.SetActive (false);
			sacks.SetActive (true);
			selectionOfField.field = "field5";
			EnableTruck ();

		}else if(PlayerPrefs.GetInt ("levelNumber6") == 4){
		
			TurnOnSelling ();
			SellingPoint [2].SetActive (true);
			food.SetActive (false);
			sacks.SetActive (true);
			selectionOfField.field = "field6";

			EnableTruck ();

		}
	}

	/// <summary>
	/// Starts the timed selling message by method name and clears the tap hint.
	/// </summary>
	void TurnOnSelling(){
		StartCoroutine ("sellingText");
		instructionToTap.text = string.Empty;
	}

	/// <summary>
	/// Runs its setup only while the truck is inactive, so a second call does not repeat it. It
	/// hides the progress bar and its parent, then enables the truck, its controls and its camera.
	/// </summary>
	void EnableTruck(){
		if (!feedingTruck.gameObject.activeSelf) {
			feeding.SetActive (true);

			objectRectTransform.parent.gameObject.SetActive(false);
			
			feedingTruck.SetActive (true);
			truckControls.SetActive (true);
			truckCam.SetActive (true);
			objectRectTransform.gameObject.SetActive(false);
			if (modeSelection.mode == "feed")
				instruction.text = "快去喂养动物吧";
		}
	}

	/// <summary>
	/// Shows the arrow instruction for five seconds of scaled time, then clears it.
	/// </summary>
	IEnumerator sellingText(){
		instruction.text = "跟随红色箭头";
		yield return new WaitForSeconds (5);
		instruction.text = string.Empty;
	}

	/// <summary>
	/// Clears buttons.tractorOn, plays the start clip, then switches the same AudioSource to the
	/// running clip after five seconds of scaled time.
	/// </summary>
	IEnumerator AudiosHandling()
	{
		buttons.tractorOn = false;
		audio.clip = tractorOn;
		audio.Play ();
		yield return new WaitForSeconds (5);
		audio.clip = TractorRunning;
		audio.Play ();
	}
	void Update ()
	{
		Debug.Log ("ModeSelection_mode :"+modeSelection.mode);
		if (buttons.waterPressed == true) {   
			counter = counter + 1;
			// The counter settles towards 0.5, so holding the water button widens the bar by about
			// half a unit each frame.
			counter = counter / 3;
			Debug.Log ("counter val = " + counter + "and width = " + objectRectTransform.rect.width);
			// The new width builds on the bar's current rect width; the height is kept.
			objectRectTransform.sizeDelta = new Vector2 (objectRectTransform.rect.width + counter, objectRectTransform.rect.height);
		} 
		 
		// The guide arrow turns toward arrowPosition only outside feed and sell modes and while no
		// field's stage is 4. The name lookup runs every frame and throws if no active object has
		// that name.
		if (modeSelection.mode != "feed" && modeSelection.mode != "sell" &&
		    PlayerPrefs.GetInt ("levelNumber") != 4 &&
		    PlayerPrefs.GetInt ("levelNumber2") != 4 &&
		    PlayerPrefs.GetInt ("levelNumber3") != 4 &&
		    PlayerPrefs.GetInt ("levelNumber4") != 4 &&
		    PlayerPrefs.GetInt ("levelNumber5") != 4 &&
		    PlayerPrefs.GetInt ("levelNumber6") != 4
		) {
			arrow.transform.LookAt (GameObject.Find ("arrowPosition").transform.position);
		}


		// Ploughing ends at 620 touched tiles for field1, 2, 3, 5 and 6, or at 200 for field4.
		// Field6 appears in both groups, so it finishes at 200. Each reveal checks the panel's
		// active state, so it happens once.
		if (modeSelection.mode == "plough") {
			if (fieldCount >= 620) {
				if (selectionOfField.field == "field1" && PlayerPrefs.GetInt ("levelNumber") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field2" && PlayerPrefs.GetInt ("levelNumber2") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field3" && PlayerPrefs.GetInt ("levelNumber3") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field5" && PlayerPrefs.GetInt ("levelNumber5") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field6" && PlayerPrefs.GetInt ("levelNumber6") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
			}

			if (fieldCount >= 200) {
				if (selectionOfField.field == "field4" && PlayerPrefs.GetInt ("levelNumber4") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}

				if (selectionOfField.field == "field6" && PlayerPrefs.GetInt ("levelNumber6") == 0 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
			}


			// seedBeforeQuantity is a float, so the int count is widened for the comparison. With
			// 0 seeds counted in Start, this holds from the first frame.
			if (seedCount >= seedBeforeQuantity) {
				if (selectionOfField.field == "field1" && PlayerPrefs.GetInt ("levelNumber") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field2" && PlayerPrefs.GetInt ("levelNumber2") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field3" && PlayerPrefs.GetInt ("levelNumber3") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field4" && PlayerPrefs.GetInt ("levelNumber4") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field5" && PlayerPrefs.GetInt ("levelNumber5") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
				if (selectionOfField.field == "field6" && PlayerPrefs.GetInt ("levelNumber6") == 1 && !levelComplete.activeSelf) {
					stars.SetActive (true);
					stars1.SetActive (true);
					levelComplete.SetActive (true);
					isLevelCompleted = true;
				}
			}
		}
		// This check runs every frame in harvest mode. It ends the level as soon as cuttedwheat is
		// 1 or less, so one plant is allowed to stay uncut. Start sets cuttedwheat to the number of
		// crops to cut.
		if (modeSelection.mode == "harvest" && cuttedwheat <= 1) {
			if (selectionOfField.field == "field1" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);
				 
				levelComplete.SetActive (true);
				isLevelCompleted = true;
			}
			if (selectionOfField.field == "field2" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);

				levelComplete.SetActive (true);
				isLevelCompleted = true;
			}
			if (selectionOfField.field == "field3" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);
				isLevelCompleted = true;
				levelComplete.SetActive (true);
			}
			if (selectionOfField.field == "field4" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);
				// Only field4 pauses the game on completion; Start restores timeScale on the next
				// load.
				Time.timeScale=0; 
				levelComplete.SetActive (true);
				isLevelCompleted = true;
			}
			if (selectionOfField.field == "field5" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);
				
				levelComplete.SetActive (true);
				isLevelCompleted = true;
			}
			if (selectionOfField.field == "field6" && !levelComplete.activeSelf) {
				stars.SetActive (true);
				stars1.SetActive (true);
				levelComplete.SetActive (true);
				isLevelCompleted = true;
			}
		}

	}
	 
	/// <summary>
	/// Counts progress when the vehicle's trigger touches tagged objects. Each touched object is
	/// retagged "changed", so entering it again matches none of the tags and counts nothing.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{
		// A ShowHints marker reveals the machine-down button and the tap hint, then deactivates
		// itself so it fires only once.
		if (modeSelection.mode == "plough" && col.gameObject.tag == "ShowHints") {
			machinDownBtn.SetActive (true);
			instructionToTap.GetComponent<Text> ().enabled = true;
			col.gameObject.SetActive (false);
		}
		if (modeSelection.mode == "plough") {
			// && binds tighter than ||, so each stage test is paired with its own field name.
			if (PlayerPrefs.GetInt ("levelNumber") == 0 && selectionOfField.field == "field1" || PlayerPrefs.GetInt ("levelNumber2") == 0 && selectionOfField.field == "field2" || PlayerPrefs.GetInt ("levelNumber3") == 0 && selectionOfField.field == "field3" || PlayerPrefs.GetInt ("levelNumber4") == 0 && selectionOfField.field == "field4" || PlayerPrefs.GetInt ("levelNumber5") == 0 && selectionOfField.field == "field5" || PlayerPrefs.GetInt ("levelNumber6") == 0 && selectionOfField.field == "field6") {
				if (col.gameObject.transform.tag == "field") {
					if (fieldQuantity!=0) {
						// Bar share per tile is 381 over the tile total, in float division.
						// Example: 127 tiles give 3 each, so touching all of them adds 381 to the
						// width.
						percent = 381 / fieldQuantity;
					}
					objectRectTransform.sizeDelta = new Vector2 (objectRectTransform.rect.width + percent, objectRectTransform.rect.height);
					DustParticles.SetActive (true);
					// Showing the renderer reveals the ploughed tile; its collider stays on.
					col.gameObject.transform.GetComponent<MeshRenderer> ().enabled = true;
					col.gameObject.transform.tag = "changed";
					fieldCount = fieldCount + 1;
				}

			} else if (PlayerPrefs.GetInt ("levelNumber") == 1 && selectionOfField.field == "field1" || PlayerPrefs.GetInt ("levelNumber2") == 1 && selectionOfField.field == "field2" || PlayerPrefs.GetInt ("levelNumber3") == 1 && selectionOfField.field == "field3" || PlayerPrefs.GetInt ("levelNumber4") == 1 && selectionOfField.field == "field4" || PlayerPrefs.GetInt ("levelNumber5") == 1 && selectionOfField.field == "field5" || PlayerPrefs.GetInt ("levelNumber6") == 1 && selectionOfField.field == "field6") {
				if (col.gameObject.transform.tag == "seed") {
					if (seedBeforeQuantity!=0) {
						// Example: 173 seeds give a share of 2 each, adding 346 in all.
						percent = 346 / seedBeforeQuantity;
					}
					
					objectRectTransform.sizeDelta = new Vector2 (objectRectTransform.rect.width + percent, objectRectTransform.rect.height);
					col.gameObject.transform.GetComponent<MeshRenderer> ().enabled = true; 
					col.gameObject.transform.tag = "changed";
					seedCount = seedCount + 1;
				}
			} 
		}
		// Runs in harvest mode at any stage; for field2, the retagged seeds are what match here.
		if (col.gameObject.transform.tag == "cuttingReady" && modeSelection.mode == "harvest") {
			if (seedQuantity!=0) {
				// Example: 173 crops give a share of 2 each, so a full harvest widens the bar by
				// 346.
				percent = 346 / seedQuantity;
			}
			objectRectTransform.sizeDelta = new Vector2 (objectRectTransform.rect.width + percent, objectRectTransform.rect.height);
			arrowDisable = true;
			// Field1 and field3 crops are sprites and lose their BoxCollider. Other fields hide
			// the sprite if present, or else the mesh, keep the collider and rely on the tag
			// change.
			if (selectionOfField.field == "field1" || selectionOfField.field == "field3") {
				col.gameObject.transform.GetComponent<SpriteRenderer> ().enabled = false;
				Destroy (col.GetComponent<BoxCollider> ());
			} else {
				if(col.gameObject.transform.GetComponent<SpriteRenderer> () == null){
					col.gameObject.transform.GetComponent<MeshRenderer> ().enabled = false;
				}else  {
					col.gameObject.transform.GetComponent<SpriteRenderer> ().enabled = false;
				}
				 
			}
			// Update ends the harvest once this reaches 1 or less.
			cuttedwheat = cuttedwheat - 1;
			harvestedValue = harvestedValue + 1;
			col.gameObject.transform.tag = "changed";
		}
	}
	/// <summary>
	/// Hides the dust turned on by ploughing when the vehicle leaves an object tagged field1.
	/// </summary>
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.transform.tag == "field1") {
			DustParticles.SetActive (false);
		}
	}
 
	/// <summary>
	/// Shows the fade panel, then the loading panel after 1 second, then loads the scene at build
	/// index 5 half a second later. The waits use scaled time and stall while timeScale is 0.
	/// </summary>
	IEnumerator fadeIn ()
	{
		fadeInPanel.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		loadingPanel.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene (5);
	}
}
