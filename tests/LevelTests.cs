using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Host
{
    ColliderDetectionForMesh level;
    GameObject[] plots, seeds, crops;
    GameObject carCamera, carCanvas;
    RectTransform bar;

    /// <summary>The level scene, loaded anew: the vehicle with the script and its wired objects, and
    /// the plots, seeds and crops. Start runs at the first frame.</summary>
    void Level(string mode, string field, int stage, int plotCount = 0, int seedCount = 0, int cropCount = 0)
    {
        Engine.Reset();
        modeSelection.mode = mode;
        selectionOfField.field = field;
        PlayerPrefs.SetInt(field == "field1" ? "levelNumber" : "levelNumber" + field.Substring(5), stage);
        carCamera = new GameObject("RCCMainCamera", typeof(RCCCarCamera));
        carCanvas = new GameObject("RCCCanvas");
        new GameObject("arrowPosition").transform.position = new Vector3(10, 0, 10);
        var vehicle = Inactive("vehicle", typeof(AudioSource));
        level = vehicle.AddComponent<ColliderDetectionForMesh>();
        foreach (var f in typeof(ColliderDetectionForMesh).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(level, Inactive(f.Name));
            if (f.FieldType == typeof(GameObject[]))
                f.SetValue(level, Enumerable.Range(0, 6).Select(i => Inactive(f.Name + i)).ToArray());
        }
        level.tractor.SetActive(true);
        level.instruction = new GameObject("instruction").AddComponent<Text>();
        level.instructionToTap = new GameObject("instructionToTap").AddComponent<Text>();
        bar = (RectTransform)new GameObject("progressbar", typeof(RectTransform)).transform;
        bar.parent = new GameObject("progress").transform;
        level.objectRectTransform = bar;
        var crop = field == "field1" || field == "field3" ? typeof(SpriteRenderer) : typeof(MeshRenderer);
        plots = Make(plotCount, "field", typeof(MeshRenderer));
        seeds = Make(seedCount, "seed", typeof(MeshRenderer));
        crops = Make(cropCount, "cuttingReady", crop);
        vehicle.SetActive(true);
    }

    static GameObject[] Make(int count, string tag, System.Type renderer) =>
        Enumerable.Range(0, count).Select(i => new GameObject(tag + i, typeof(BoxCollider), renderer) { tag = tag }).ToArray();

    void Drive(params GameObject[] over)
    {
        foreach (var o in over)
            level.gameObject.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());
    }

    bool Completed() => level.levelComplete.activeSelf && level.stars.activeSelf && ColliderDetectionForMesh.isLevelCompleted;

    [Fact]
    public void PloughingSetUpHidesThePlotsGivesHintsAndPointsTheCarCamera()
    {
        Level("plough", "field1", 0, plotCount: 3, seedCount: 2);
        Frames(1);
        Assert.True(level.plowTool.activeSelf);
        Assert.False(level.seedingTool.activeSelf);
        Assert.All(plots, p => Assert.False(p.GetComponent<MeshRenderer>().enabled));
        Assert.All(plots, p => Assert.True(p.GetComponent<BoxCollider>().enabled));
        Assert.All(seeds, s => Assert.False(s.GetComponent<BoxCollider>().enabled));
        Assert.Same(level.transform, carCamera.GetComponent<RCCCarCamera>().playerCar);
        Assert.False(level.instructionToTap.enabled);
        Assert.Equal("跟随黄色箭头", level.instruction.text);
        Frames(35);
        Assert.Equal("前往田野犁地", level.instruction.text);
        Frames(30);
        Assert.Equal("", level.instruction.text);
    }

    [Fact]
    public void WateringSetUpSwitchesToTheFieldCamera()
    {
        Level("plough", "field2", 2, seedCount: 2);
        Frames(1);
        Assert.True(level.fieldCams[1].activeSelf);
        Assert.True(level.wateringButton.activeSelf);
        Assert.True(level.cornWPlane.activeSelf);
        Assert.Equal("Tap and hold\nto Water", level.instructionToTap.text);
        Assert.False(carCamera.activeSelf);
        Assert.False(carCanvas.activeSelf);
        Assert.All(seeds, s => Assert.True(s.GetComponent<MeshRenderer>().enabled));

        buttons.waterPressed = true;
        Frames(10);
        buttons.waterPressed = false;
        Assert.True(bar.sizeDelta.x > 0);
    }

    [Fact]
    public void HarvestSetUpSwapsTheTractorForTheHarvesterAndShowsTheCrops()
    {
        Level("harvest", "field3", 3, cropCount: 2);
        crops[0].GetComponent<SpriteRenderer>().enabled = false;
        crops[0].GetComponent<BoxCollider>().enabled = false;
        Frames(1);
        Assert.True(level.harvester.activeSelf);
        Assert.False(level.tractor.activeSelf);
        Assert.True(crops[0].GetComponent<SpriteRenderer>().enabled);
        Assert.True(crops[0].GetComponent<BoxCollider>().enabled);
        Frames(35);
        Assert.Equal("前往田野收割", level.instruction.text);
    }

    [Fact]
    public void PloughingShowsEachPlotOnceAndCompletesAt620()
    {
        Level("plough", "field1", 0, plotCount: 620);
        var hint = new GameObject("hint", typeof(BoxCollider)) { tag = "ShowHints" };
        var edge = new GameObject("edge", typeof(BoxCollider)) { tag = "field1" };
        Frames(1);
        Drive(hint);
        Assert.True(level.machinDownBtn.activeSelf);
        Assert.True(level.instructionToTap.enabled);
        Drive(plots.Take(619).ToArray());
        Drive(plots[0]);
        Frames(1);
        Assert.Equal(619, level.fieldCount);
        Assert.True(plots[0].GetComponent<MeshRenderer>().enabled);
        Assert.True(level.DustParticles.activeSelf);
        Assert.False(Completed());
        Drive(plots[619]);
        Frames(1);
        Assert.True(Completed());
        Assert.Equal(381, bar.sizeDelta.x, 2);
        level.gameObject.SendMessage("OnTriggerExit", edge.GetComponent<Collider>());
        Assert.False(level.DustParticles.activeSelf);
    }

    [Theory]
    [InlineData("field4", true)]
    [InlineData("field6", true)]
    [InlineData("field1", false)]
    public void PloughingCompletesAt200PlotsOnlyOnField4And6(string field, bool completes)
    {
        Level("plough", field, 0, plotCount: 200);
        Frames(1);
        Drive(plots);
        Frames(1);
        Assert.Equal(completes, Completed());
    }

    [Fact]
    public void SowingShowsEachSeedOnceAndCompletesOnTheLast()
    {
        Level("plough", "field1", 1, seedCount: 4);
        foreach (var s in seeds)
            s.GetComponent<MeshRenderer>().enabled = false;
        Frames(1);
        Assert.True(level.seedingTool.activeSelf);
        Assert.True(level.wheatPlane.activeSelf);
        Drive(seeds[0], seeds[1], seeds[2], seeds[2]);
        Frames(1);
        Assert.Equal(3, level.seedCount);
        Assert.True(seeds[2].GetComponent<MeshRenderer>().enabled);
        Assert.False(Completed());
        Drive(seeds[3]);
        Frames(1);
        Assert.True(Completed());
        Assert.Equal(346, bar.sizeDelta.x, 2);
    }

    [Fact]
    public void HarvestCutsEachCropOnceAndCompletesWithOneLeft()
    {
        Level("harvest", "field1", 1, cropCount: 3);
        Frames(1);
        Assert.False(Completed());
        Drive(crops[0]);
        Frames(1);
        Assert.False(crops[0].GetComponent<SpriteRenderer>().enabled);
        Assert.Null(crops[0].GetComponent<BoxCollider>());
        Assert.Equal(346f / 3, bar.sizeDelta.x, 2);
        Assert.False(Completed());
        Drive(crops[1]);
        Frames(1);
        Assert.True(Completed());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Field2HarvestCutsItsRetaggedSeedsAndField4HarvestStopsTime()
    {
        Level("harvest", "field2", 3, seedCount: 3);
        Frames(1);
        Assert.All(seeds, s => Assert.Equal("cuttingReady", s.tag));
        Drive(seeds[0], seeds[0]);
        Frames(1);
        Assert.False(seeds[0].GetComponent<MeshRenderer>().enabled);
        Assert.Equal(346f / 3, bar.sizeDelta.x, 2);
        Assert.False(Completed());
        Drive(seeds[1]);
        Frames(1);
        Assert.True(Completed());

        Level("harvest", "field4", 3, cropCount: 2);
        Frames(1);
        Drive(crops[0]);
        Frames(1);
        Assert.True(Completed());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WateringGrowsTheBarThenSwapsThePlaneAndCompletes()
    {
        var progress = new GameObject("progressbar", typeof(RectTransform));
        var host = Inactive("watering");
        var watering = host.AddComponent<wateringPlants>();
        foreach (var f in typeof(wateringPlants).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(watering, new GameObject(f.Name));
        watering.wateredPlane.SetActive(false);
        watering.levelComplete.SetActive(false);
        host.SetActive(true);
        buttons.waterPressed = true;
        try
        {
            Frames(99);
            Assert.True(((RectTransform)progress.transform).sizeDelta.x > 0);
            Assert.False(watering.wateredPlane.activeSelf);
            Frames(3);
            Assert.True(watering.wateredPlane.activeSelf);
            Assert.False(watering.defaultPlane.activeSelf);
            Frames(50);
            Assert.True(watering.water1.activeSelf);
            Frames(5);
            Assert.True(ColliderDetectionForMesh.isLevelCompleted);
            Frames(6);
            Assert.True(watering.levelComplete.activeSelf);
            Assert.False(watering.water1.activeSelf || watering.water2.activeSelf || watering.water3.activeSelf || watering.water4.activeSelf);
        }
        finally
        {
            buttons.waterPressed = false;
        }
    }

    [Fact]
    public void FeedingSendsTheTruckToTheFirstAnimalWithFood()
    {
        Level("feed", "field1", 0);
        PlayerPrefs.SetInt("GoatFood", 2);
        PlayerPrefs.SetInt("ChickenFood", 2);
        Frames(1);
        Assert.Equal(new[] { false, true, false }, level.feedingPoints.Take(3).Select(p => p.activeSelf));
        Assert.True(level.food.activeSelf);
        Assert.False(level.chickenFood.activeSelf);
        Assert.True(level.feedingTruck.activeSelf && level.truckControls.activeSelf && level.truckCam.activeSelf);
        Assert.False(bar.gameObject.activeInHierarchy);
        Assert.Equal("快去喂养动物吧", level.instruction.text);
    }

    [Fact]
    public void SellingSendsTheTruckToTheFirstFieldReadyToSell()
    {
        Level("sell", "field5", 4);
        PlayerPrefs.SetInt("levelNumber6", 4);
        selectionOfField.field = "field1";
        Frames(1);
        Assert.Equal("field5", selectionOfField.field);
        Assert.Equal(new[] { false, true, false }, level.SellingPoint.Take(3).Select(p => p.activeSelf));
        Assert.True(level.sacks.activeSelf && level.feedingTruck.activeSelf);
        Assert.Equal("跟随红色箭头", level.instruction.text);
        Frames(55);
        Assert.Equal("", level.instruction.text);
    }

    [Fact]
    public void TheArrowPointsTheWayOnlyOutsideTripsAndSales()
    {
        Level("plough", "field1", 0);
        Frames(1);
        Assert.Equal(45, level.arrow.transform.eulerAngles.y, 3);

        Level("plough", "field1", 0);
        PlayerPrefs.SetInt("levelNumber3", 4);
        Frames(1);
        Assert.Equal(0, level.arrow.transform.eulerAngles.y);

        Level("feed", "field1", 0);
        Frames(1);
        Assert.Equal(0, level.arrow.transform.eulerAngles.y);
    }
}
