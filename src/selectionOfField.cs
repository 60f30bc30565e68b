/*
 * Runs the field-selection screen. BtnHandler takes a button name from field1 to field6 and reads
 * that field's progress counter, ready flag, unlock flag and the Harvester string from
 * PlayerPrefs. It then either stores the choice in the static field string and loads a scene, or
 * opens the popup or the purchase panel. Locked fields 2 to 6 are bought through the SDK's Pay
 * with pay index fieldNumber − 2. PayResult, OnQueryDone and Retry each turn a purchase into a
 * levelNumber{n}Unlocked flag of 1. Start resets finished counters, may show an interstitial and
 * queries earlier orders.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class selectionOfField : MonoBehaviour
{
	public GameObject hand;
	public GameObject popup;
	public GameObject field1Button;
	public GameObject field2Button;
	public GameObject field3Button;
	public GameObject field4Button;
	public GameObject field5Button;
	public GameObject field6Button;
	public GameObject loadingPanel;
	/// <summary>
	/// Holds "field1" to "field6" for the chosen field, set just before a scene loads; being
	/// static, it keeps its value across the scene change.
	/// </summary>
	public static string field="";
	public GameObject purchasePanel;
	public GameObject tips;
	/// <summary>
	/// Number (2 to 6) of the locked field whose purchase panel BtnHandler opened; PayField and
	/// PayResult both read it, and it is 0 until such a button is pressed.
	/// </summary>
	private int fieldNumber;
	private bool isFirstEnter = true;

	// Use this for initialization
	void Start ()
	{
		// Wraps any counter left at 4 back to 0 before a button press can read it.
		ResetFields();
		// Stores "bought" on every start; BtnHandler's harvest branches treat "bought" and
		// "rented" alike.
		PlayerPrefs.SetString("Harvester", "bought");
		if(PlayerPrefs.GetString("Harvester")=="rented")
		{
			PlayerPrefs.SetString("Harvester","");
		}

		// The interstitial is shown only when the active scene has exactly this name.
		if(SceneManager.GetActiveScene().name == "selectionOfIeldScene")
		{
			ADManager.Instance.ShowInterstitial();
		}
		// Publishes this instance through ADManager's static field.
		ADManager.field=this;
	    //付费查询
		if(isFirstEnter)
		{
			// OnQueryDone gets a pay index and unlocks field index + 2; the flag is cleared after
			// the first call so the query is issued once per instance.
			APPTUTTi.SuperSDK.Instance.OrderQuery(OnQueryDone);
		    isFirstEnter = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(Input.touchCount>0)
		{
			// The first touch that begins while the hand is visible hides it; later touches do
			// nothing.
			if(Input.GetTouch(0).phase==TouchPhase.Began && hand.activeSelf==true)
				hand.SetActive(false);
		}
	}

	public void HidePopUp()
	{
		popup.SetActive(false);
	}

	/// <summary>
	/// Only a counter equal to exactly 4 is reset to 0; a key never saved reads as 0 and is left
	/// alone.
	/// </summary>
	void ResetFields()
	{
		if(PlayerPrefs.GetInt("levelNumber")==4)
			PlayerPrefs.SetInt("levelNumber",0);
		if(PlayerPrefs.GetInt("levelNumber2")==4)
			PlayerPrefs.SetInt("levelNumber2",0);
		if(PlayerPrefs.GetInt("levelNumber3")==4)
			PlayerPrefs.SetInt("levelNumber3",0);
		if(PlayerPrefs.GetInt("levelNumber4")==4)
			PlayerPrefs.SetInt("levelNumber4",0);
		if(PlayerPrefs.GetInt("levelNumber5")==4)
			PlayerPrefs.SetInt("levelNumber5",0);
		if(PlayerPrefs.GetInt("levelNumber6")==4)
			PlayerPrefs.SetInt("levelNumber6",0);
		}

	/// <summary>
	/// In harvest mode a field opens only when its counter is 1 and its ready flag is 1: "bought"
	/// or "rented" loads scene 4, an empty Harvester loads scene 5, and anything else shows the
	/// popup. Outside harvest mode, fields 2 to 6 first need their unlock flag.
	/// </summary>
	public void BtnHandler(string btn)
	{
		if(btn == "field1")
		{
			if(modeSelection.mode=="harvest")
			{		
				Debug.Log(PlayerPrefs.GetInt("levelNumber"));
				Debug.Log(PlayerPrefs.GetInt("field1isReady"));
				// Example: levelNumber 1, field1isReady 1, Harvester "bought" gives field =
				// "field1" and scene 4; with Harvester "" the same field goes to scene 5.
				if(PlayerPrefs.GetInt("levelNumber")==1 && PlayerPrefs.GetInt("field1isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field1";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
				else if(PlayerPrefs.GetInt("levelNumber")==1 && PlayerPrefs.GetInt("field1isReady")==1 && PlayerPrefs.GetString("Harvester")=="")
				{
					field="field1";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}
			}
			else
			{
				// Field 1 has no unlock flag; outside harvest mode it loads unless its counter is
				// 1, and otherwise the press does nothing.
				if(PlayerPrefs.GetInt("levelNumber")!=1)
				{
					field="field1";
					Debug.Log(field);
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}
		}
		else if(btn == "field2")
		{
			if(modeSelection.mode=="harvest")
			{
				Debug.Log(PlayerPrefs.GetInt("field2isReady"));
				Debug.Log(PlayerPrefs.GetString("Harvester"));
				Debug.Log(PlayerPrefs.GetInt("levelNumber2"));
				if(PlayerPrefs.GetInt("levelNumber2")==1 && PlayerPrefs.GetInt("field2isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field2";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);

				}
				else if(PlayerPrefs.GetInt("levelNumber2")==1 && PlayerPrefs.GetInt("field2isReady")==1 && PlayerPrefs.GetString("Harvester") == "")
				{
					field="field2";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}
			}
			else
			{
				// A missing unlock key defaults to 0, so a never-bought field opens the purchase
				// panel and remembers its number for PayField.
				if(PlayerPrefs.GetInt("levelNumber2Unlocked",0)!=1)
				{
				    fieldNumber = 2;
				    purchasePanel.SetActive(true);
					return;
				}

				// An unlocked field 2 to 6 loads scene 4 unless its counter is 3, in which case
				// the press does nothing.
				if(PlayerPrefs.GetInt("levelNumber2")!=3)
				{
					field="field2";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}
		}
		else if(btn == "field3")
		{
			if(modeSelection.mode=="harvest")
			{
				if(PlayerPrefs.GetInt("levelNumber3")==1 && PlayerPrefs.GetInt("field3isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field3";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);

				}
				else if(PlayerPrefs.GetInt("levelNumber3")==1 && PlayerPrefs.GetInt("field3isReady")==1 && PlayerPrefs.GetString("Harvester") == "")
				{
					field="field3";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}
			}
			else
			{
				if(PlayerPrefs.GetInt("levelNumber3Unlocked",0)!=1)
				{
					fieldNumber = 3;
					purchasePanel.SetActive(true);
					return;
				}
				if(PlayerPrefs.GetInt("levelNumber3")!=3)
				{
					field="field3";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}
		}
		else if(btn == "field4")
		{
			if(modeSelection.mode=="harvest")
			{
				if(PlayerPrefs.GetInt("levelNumber4")==1 && PlayerPrefs.GetInt("field4isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field4";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);

				}
				else if(PlayerPrefs.GetInt("levelNumber4")==1 && PlayerPrefs.GetInt("field4isReady")==1 && PlayerPrefs.GetString("Harvester") == "")
				{
					field="field4";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}
			}
			else
			{
				if(PlayerPrefs.GetInt("levelNumber4Unlocked",0)!=1)
				{
					fieldNumber = 4;
					purchasePanel.SetActive(true);
				return;
				}
				if(PlayerPrefs.GetInt("levelNumber4")!=3)
				{
					field="field4";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}
		}
		else if(btn == "field5")
		{
			if(modeSelection.mode=="harvest")
			{
				if(PlayerPrefs.GetInt("levelNumber5")==1 && PlayerPrefs.GetInt("field5isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field5";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);

				}
				else if(PlayerPrefs.GetInt("levelNumber5")==1 && PlayerPrefs.GetInt("field5isReady")==1 && PlayerPrefs.GetString("Harvester") == "")
				{
					field="field5";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}
			}
			else
			{
				if(PlayerPrefs.GetInt("levelNumber5Unlocked",0)!=1)
				{
					fieldNumber = 5;
					purchasePanel.SetActive(true);
				return;
				}
				if(PlayerPrefs.GetInt("levelNumber5")!=3)
				{
					field="field5";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}

		}
		else if(btn == "field6")
		{
			if(modeSelection.mode=="harvest")
			{
				if(PlayerPrefs.GetInt("levelNumber6")==1 && PlayerPrefs.GetInt("field6isReady")==1 && (PlayerPrefs.GetString("Harvester") == "bought" || PlayerPrefs.GetString("Harvester") == "rented"))
				{
					field="field6";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
				else if(PlayerPrefs.GetInt("levelNumber6")==1 && PlayerPrefs.GetInt("field6isReady")==1 && PlayerPrefs.GetString("Harvester") == "")
				{
					field="field6";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(5);
				}
				else
				{
					popup.SetActive(true);
				}	
			}
			else
			{	
				if(PlayerPrefs.GetInt("levelNumber6Unlocked",0)!=1)
				{
					fieldNumber = 6;
					purchasePanel.SetActive(true);
				return;
				}
				if(PlayerPrefs.GetInt("levelNumber6")!=3)
				{
					field="field6";
					loadingPanel.SetActive(true);
					SceneManager.LoadScene(4);
				}
			}
		}
	}

	public void PayField()
	{
		// The pay index is fieldNumber − 2, so field 2 pays index 0 and field 6 pays index 4; a
		// failure is only logged and the panel stays open.
		APPTUTTi.SuperSDK.Instance.Pay(fieldNumber-2,(payIndex)=>
		{
			PayResult(payIndex);
		},errorMsg=>
		    {
			Debug.Log("pay failed, errorMsg="+errorMsg);
		    });
	}

	/// <summary>
	/// 购买结果
	/// </summary>
	/// <param name="result"></param>
	private void PayResult(int result)
	{
		Debug.Log ("Pay success!");
		Debug.Log("Unlock Field Number:" + result);
		purchasePanel.SetActive(false);
		// The unlock key comes from fieldNumber, not from result, which is only logged; for
		// fieldNumber 4 this writes levelNumber4Unlocked = 1.
		PlayerPrefs.SetInt(string.Format("levelNumber{0}Unlocked",fieldNumber),1);
		StartCoroutine(ShowTips());
	}

	private void OnQueryDone(int lostPayIndex)
	{
		Debug.Log("query success!");
		Debug.Log("Unlock Field Number:" + (lostPayIndex + 2));
		// Maps the pay index back to a field: index 1 sets levelNumber3Unlocked to 1.
		PlayerPrefs.SetInt(string.Format("levelNumber{0}Unlocked",lostPayIndex + 2),1);
	}

	public void Retry(string result)
	{
		purchasePanel.SetActive(false);
		// result must be a decimal pay index, or int.Parse throws before anything is saved; "0"
		// unlocks field 2.
		PlayerPrefs.SetInt(string.Format("levelNumber{0}Unlocked",int.Parse(result) + 2),1);
		StartCoroutine(ShowTips());
	}

	public void HidePurchasePanel()
	{
		purchasePanel.SetActive(false);
	}

	IEnumerator ShowTips()
	{
		// Shows the tips object for one second, then hides it again.
		tips.SetActive(true);
		yield return new WaitForSeconds(1f);
		tips.SetActive(false);
	}

	public void Back()
	{
		// Returns to the scene at build index 2.
		SceneManager.LoadScene(2);
	}
}
