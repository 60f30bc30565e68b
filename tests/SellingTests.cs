/*
 * Check the selling screen for field3. Screen saves a level, a harvester state, 100 coins and four
 * task scores, fills every public GameObject and Text field of SellingScript with fresh objects,
 * then starts it. The tests call a sale handler and step frames to watch the field reset, the
 * panels switch and the reward counted into the coins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SellingTests : Host
{
    /// <summary>The selling screen for field3, with the saved scores, loaded and started.</summary>
    static SellingScript Screen(string harvester)
    {
        selectionOfField.field = "field3";
        PlayerPrefs.SetInt("levelNumber3", 4);
        PlayerPrefs.SetString("Harvester", harvester);
        PlayerPrefs.SetInt("TotalCoins", 100);
        PlayerPrefs.SetInt("PlowingScore", 10);
        PlayerPrefs.SetInt("SeedingScore", 6);
        PlayerPrefs.SetInt("WateringScore", 4);
        PlayerPrefs.SetInt("HarvestingScore", 8);
        new GameObject("Score", typeof(tk2dTextMesh));
        // Built inactive so every field is wired before the script's startup code runs on
        // activation.
        var o = Inactive("selling");
        var selling = o.AddComponent<SellingScript>();
        foreach (var f in typeof(SellingScript).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(selling, new GameObject(f.Name, typeof(BoxCollider2D), typeof(tk2dSprite)));
            if (f.FieldType == typeof(Text))
                f.SetValue(selling, new GameObject(f.Name).AddComponent<Text>());
        }
        // All crop colliders start off, so the test can see which one the script turns on.
        foreach (var crop in new[] { selling.wheat, selling.corn, selling.rice, selling.pumpkin, selling.sunflower, selling.cabbage })
            crop.GetComponent<BoxCollider2D>().enabled = false;
        selling.Particles.SetActive(false);
        selling.misionComplete.SetActive(false);
        o.SetActive(true);
        Frames(1);
        return selling;
    }

    [Fact]
    public void SellingTheCropResetsTheFieldAndCountsUpTheReward()
    {
        var selling = Screen("rented");
        Assert.Equal("100", GameObject.Find("Score").GetComponent<tk2dTextMesh>().text);
        var rice = selling.rice.GetComponent<tk2dSprite>();
        Assert.True(selling.rice.GetComponent<BoxCollider2D>().enabled);
        // Level 4 on field3 enables only the rice, shown with sprite 21 at sorting order 4.
        Assert.Equal((21, 4), (rice.spriteId, rice.SortingOrder));
        Assert.False(selling.wheat.GetComponent<BoxCollider2D>().enabled);

        selling.RiceSold();
        Assert.Equal(0, PlayerPrefs.GetInt("levelNumber3"));
        Assert.Equal("", PlayerPrefs.GetString("Harvester"));
        Assert.True(selling.Particles.activeSelf);
        Assert.False(selling.dropHere.activeSelf);
        Frames(21);
        Assert.False(selling.Particles.activeSelf);
        Assert.True(selling.misionComplete.activeSelf);
        // Coins stay at 100 until two frames later, when they reach 128, that is 100 plus 10 + 6 +
        // 4 + 8.
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Frames(2);
        Assert.Equal(128, PlayerPrefs.GetInt("TotalCoins"));
        Frames(60);
        Assert.Equal(new[] { "10", "6", "4", "8", "28" },
            new[] { selling.plowing, selling.seeding, selling.watering, selling.harvesting, selling.total }.Select(t => t.text));
    }

    [Fact]
    public void ABoughtHarvesterStaysAfterASale()
    {
        // Only a rented harvester is cleared by a sale.
        Screen("bought").WheatSold();
        Assert.Equal("bought", PlayerPrefs.GetString("Harvester"));
    }
}
