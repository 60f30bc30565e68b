/*
 * Check the skybox rotator, the camera switch menu, the follow camera and the timed activator and
 * destructor by stepping frames through Host. Components that need setup are built inactive and
 * configured, directly or through Wire by field name, before activation. The timing checks bracket
 * each event between two frame counts and fit about ten frames per unit of delay or timeout.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class UtilityTests : Host
{
    [Fact]
    public void SkyboxTurnsWithTime()
    {
        RenderSettings.skybox = new Material();
        new GameObject("sky").AddComponent<skyboxRotation>().speedMultiplier = 2;
        Frames(5);
        // Rotation grows 0.2 per frame at multiplier 2: 1 after five frames, 2 after ten.
        Assert.Equal(1, RenderSettings.skybox.GetFloat("_Rotation"), 4);
        Frames(5);
        Assert.Equal(2, RenderSettings.skybox.GetFloat("_Rotation"), 4);
    }

    [Fact]
    public void CameraMenuActivatesTheNextObjectOnlyAndWraps()
    {
        var o = Inactive("menu");
        var menu = o.AddComponent<SimpleActivatorMenu>();
        menu.camSwitchButton = new GameObject("label").AddComponent<GUIText>();
        menu.objects = new[] { new GameObject("front"), Inactive("top"), Inactive("back") };
        o.SetActive(true);
        // On enable the label names the active object; each NextCamera leaves only the next object
        // active and wraps from the last back to the first.
        Assert.Equal("front", menu.camSwitchButton.text);
        menu.NextCamera();
        menu.NextCamera();
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(menu.objects, x => x.activeSelf));
        Assert.Equal("back", menu.camSwitchButton.text);
        menu.NextCamera();
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(menu.objects, x => x.activeSelf));
        Assert.Equal("front", menu.camSwitchButton.text);
    }

    [Fact]
    public void FollowCameraSettlesBehindAndAboveTheTargetLookingAtIt()
    {
        var target = new GameObject("car").transform;
        target.position = new Vector3(5, 1, 0);
        target.eulerAngles = new Vector3(0, 90, 0);
        var follow = new GameObject("camera").AddComponent<SmoothFollow>();
        Wire(follow, "rotationDamping", 2f);
        Wire(follow, "heightDamping", 2f);
        Frames(3);
        // Without a target the camera does not move.
        Assert.Equal(0, follow.transform.position.y);

        Wire(follow, "target", target);
        Frames(1);
        Assert.InRange(follow.transform.position.y, 1, 5);
        Frames(200);
        var p = follow.transform.position;
        // The target faces +x from (5, 1, 0), so behind it is -x; settling at (-5, 6, 0) means 10
        // units back and 5 up, with the camera's yaw matching the target's 90.
        Assert.Equal((-5f, 6f, 0f), ((float)System.Math.Round(p.x, 2), (float)System.Math.Round(p.y, 2), (float)System.Math.Round(p.z, 2)));
        Assert.Equal(90, follow.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TimedActivatorActsOnEachEntryAfterItsDelay()
    {
        var shown = Inactive("shown");
        var hidden = new GameObject("hidden");
        var doomed = new GameObject("doomed");
        var o = Inactive("activator");
        // Delays 1 to 4 fall between checks ten frames apart, so each entry acts in its own
        // window.
        o.AddComponent<TimedObjectActivator>().entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Activate, delay = 1 },
            new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Deactivate, delay = 2 },
            new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 3 },
            new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 4 },
        };
        o.SetActive(true);
        Frames(11);
        Assert.True(shown.activeSelf);
        Assert.True(hidden.activeSelf);
        Frames(10);
        Assert.False(hidden.activeSelf);
        // A Unity object converts to false once destroyed, so these checks test whether it still
        // exists.
        Assert.True(doomed);
        Frames(10);
        Assert.False(doomed);
        Assert.True(shown);
        // Reloading the level removes scene objects, shown included, and leaves level 0 loaded.
        Frames(10);
        Assert.False(shown);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TimedDestructorDestroysItsObjectAndDetachesChildrenWhenAsked()
    {
        GameObject Destructor(bool detach, GameObject child)
        {
            var o = Inactive("destructor");
            var d = o.AddComponent<TimedObjectDestructor>();
            Wire(d, "m_TimeOut", 2f);
            Wire(d, "m_DetachChildren", detach);
            child.transform.parent = o.transform;
            o.SetActive(true);
            return o;
        }
        var kept = new GameObject("kept");
        var lost = new GameObject("lost");
        var detaching = Destructor(true, kept);
        var plain = Destructor(false, lost);
        // A timeout of 2 keeps both objects through frame 19 and destroys them by frame 21.
        Frames(19);
        Assert.True(detaching && plain);
        Frames(2);
        Assert.False(detaching || plain);
        // With detaching on, the child is unparented and survives; without it, the child goes with
        // its parent.
        Assert.True(kept);
        Assert.Null(kept.transform.parent);
        Assert.False(lost);
    }
}
