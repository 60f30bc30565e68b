using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Host
{
    [Fact]
    public void SplashPausesSoundThenLoadsTheMenuAndLaterLoadsGoStraightThere()
    {
        new GameObject("Splash").AddComponent<Splash>();
        Assert.True(AudioListener.pause);
        Frames(19);
        Assert.Null(SceneManager.GetActiveScene().name);
        Frames(1);
        Assert.Equal("MainMenuTemp", SceneManager.GetActiveScene().name);
        Assert.False(AudioListener.pause);

        SceneManager.LoadScene(0);
        new GameObject("Splash").AddComponent<Splash>();
        Assert.Equal("MainMenuTemp", SceneManager.GetActiveScene().name);
    }
}
