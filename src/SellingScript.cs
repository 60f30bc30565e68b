/*
 * Start shows the saved TotalCoins on the "Score" text mesh. For the crop matching
 * selectionOfField.field, it enables the collider and sets the sprite and sorting order. Any of
 * the six *Sold methods starts ParticlesPlay, which resets that field's level key, clears a rented
 * harvester and shows particles for 2 seconds. It then shows the mission-complete object and adds
 * the four stage scores to TotalCoins. Once isMissionCompleted is set, Update counts the plowing,
 * seeding, watering, harvesting and total labels up by 2 per step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SellingScript : MonoBehaviour
{


    public GameObject wheat;
    public GameObject corn;
    public GameObject rice;
    public GameObject pumpkin;
    public GameObject sunflower;
    public GameObject cabbage;
    public GameObject Particles;
    public GameObject misionComplete;
    public GameObject dropHere;
    public bool isMissionCompleted;
    /// <summary>
    /// One counter shared by all five labels; it only grows and marks how far the combined count
    /// has gone.
    /// </summary>
    private int step;
    private int plowingPrice;
    private int seedingPrice;
    private int wateringPrice;
    private int harvestingPrice;
    private int totalPrice;
    public Text plowing;
    public Text harvesting;
    public Text seeding;
    public Text watering;
    public Text total;
    private int totalScore;


    // Use this for initialization
    void Start()
    {
        int coins  = PlayerPrefs.GetInt("TotalCoins");
        GameObject.Find("Score").GetComponent<tk2dTextMesh>().text =  coins + "";

        // Only the crop of the chosen field gets its collider enabled and sorting order 4; a field
        // value other than field1 to field6 leaves all six crops as they are in the scene.
        if (selectionOfField.field == "field1")
        {
            wheat.GetComponent<BoxCollider2D>().enabled = true;
            wheat.GetComponent<tk2dSprite>().spriteId = 18;
            wheat.GetComponent<tk2dSprite>().SortingOrder = 4;

        }
        if (selectionOfField.field == "field2")
        {
            corn.GetComponent<BoxCollider2D>().enabled = true;
            corn.GetComponent<tk2dSprite>().spriteId = 17;
            corn.GetComponent<tk2dSprite>().SortingOrder = 4;
        }
        if (selectionOfField.field == "field3")
        {
            rice.GetComponent<BoxCollider2D>().enabled = true;
            rice.GetComponent<tk2dSprite>().spriteId = 21;
            rice.GetComponent<tk2dSprite>().SortingOrder = 4;
        }
        if (selectionOfField.field == "field4")
        {
            pumpkin.GetComponent<BoxCollider2D>().enabled = true;
            pumpkin.GetComponent<tk2dSprite>().spriteId = 20;
            pumpkin.GetComponent<tk2dSprite>().SortingOrder = 4;
        }
        if (selectionOfField.field == "field5")
        {
            sunflower.GetComponent<BoxCollider2D>().enabled = true;
            sunflower.GetComponent<tk2dSprite>().spriteId = 22;
            sunflower.GetComponent<tk2dSprite>().SortingOrder = 4;
        }
        if (selectionOfField.field == "field6")
        {
            cabbage.GetComponent<BoxCollider2D>().enabled = true;
            cabbage.GetComponent<tk2dSprite>().spriteId = 19;
            cabbage.GetComponent<tk2dSprite>().SortingOrder = 4;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Counts up one step per pass while step is inside a stage's range, and each step adds 2.
        // The ranges follow one after another at half the running sums of the scores, so each
        // label ends at its own score. Crossing a boundary lets the next stage step in the same
        // frame.
        if (isMissionCompleted)
        {
            // Example: with PlowingScore 10 and SeedingScore 6, this range takes five passes (step
            // 0 to 4) and plowing ends at 10. The seeding range then takes three passes (step 5 to
            // 7) and seeding ends at 6. Integer division drops odd halves, so a PlowingScore of 7
            // ends the plowing label at 6.
            if (step < PlayerPrefs.GetInt("PlowingScore") / 2)
            {
                step++;

                plowingPrice = plowingPrice + 2;
                plowing.text = plowingPrice + "";
            }
            if (step >= PlayerPrefs.GetInt("PlowingScore") / 2 && step < (PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("PlowingScore")) / 2)
            {
                step++;

                seedingPrice = seedingPrice + 2;
                seeding.text = seedingPrice + "";
            }
            if (step >= (PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("SeedingScore")) / 2 && step < (PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("WateringScore")) / 2)
            {
                step++;
                wateringPrice = wateringPrice + 2;
                watering.text = wateringPrice + "";
            }
            if (step >= (PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("WateringScore")) / 2 && step < (PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("WateringScore") + PlayerPrefs.GetInt("HarvestingScore")) / 2)
            {
                step++;
                harvestingPrice = harvestingPrice + 2;
                harvesting.text = harvestingPrice + "";
            }
            // The total range runs from half the sum up to the full sum, so its label lands on the
            // sum: with scores adding to 20, step goes from 10 to 19 and total ends at 20. The
            // score keys are read again on every pass, so changing one during the count moves
            // these ranges.
            if (step >= (PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("WateringScore") + PlayerPrefs.GetInt("HarvestingScore")) / 2 && step < PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("WateringScore") + PlayerPrefs.GetInt("HarvestingScore"))
            {
                step++;
                totalPrice = totalPrice + 2;
                total.text = totalPrice + "";
            }
        }
    }
    public void WheatSold()
    {
        // All six sale methods do the same thing. Each call starts its own ParticlesPlay, so two
        // calls add the reward twice.
        StartCoroutine("ParticlesPlay");
    }
    public void CabbageSold()
    {
        StartCoroutine("ParticlesPlay");
    }
    public void CornSold()
    {
        StartCoroutine("ParticlesPlay");
    }
    public void RiceSold()
    {
        StartCoroutine("ParticlesPlay");
    }
    public void SunFlowerold()
    {
        StartCoroutine("ParticlesPlay");
    }
    public void PumpkinSold()
    {
        StartCoroutine("ParticlesPlay");
    }
    IEnumerator ParticlesPlay()
    {
        // Resets the selected field's level key to 0; field1 uses levelNumber with no suffix.
        if (selectionOfField.field == "field1")
        {
            PlayerPrefs.SetInt("levelNumber", 0);
        }
        if (selectionOfField.field == "field2")
        {
            PlayerPrefs.SetInt("levelNumber2", 0);
        }
        if (selectionOfField.field == "field3")
        {
            PlayerPrefs.SetInt("levelNumber3", 0);
        }
        if (selectionOfField.field == "field4")
        {
            PlayerPrefs.SetInt("levelNumber4", 0);
        }
        if (selectionOfField.field == "field5")
        {
            PlayerPrefs.SetInt("levelNumber5", 0);
        }
        if (selectionOfField.field == "field6")
        {
            PlayerPrefs.SetInt("levelNumber6", 0);
        }

        // Only the value "rented" is cleared; any other Harvester value is kept.
        if(PlayerPrefs.GetString("Harvester") == "rented")
        {
            PlayerPrefs.SetString("Harvester", "");
        }
        dropHere.SetActive(false);
        Particles.SetActive(true);
        // Scaled time, so a Time.timeScale of 0 keeps the particles showing.
        yield return new WaitForSeconds(2);
        Particles.SetActive(false);

        misionComplete.SetActive(true);


        yield return new WaitForSeconds(0.2f);
        // Setting this flag starts Update's count-up on the next frame. The coins are saved right
        // after, in the same frame, so the labels count toward an amount that is already stored.
        isMissionCompleted = true;

        // ADD TOTAL REWARD
        PlayerPrefs.SetInt("TotalCoins" ,PlayerPrefs.GetInt("TotalCoins") + (PlayerPrefs.GetInt("SeedingScore") + PlayerPrefs.GetInt("PlowingScore") + PlayerPrefs.GetInt("WateringScore") + PlayerPrefs.GetInt("HarvestingScore")));
        yield return new WaitForSeconds(20);
    }
}
