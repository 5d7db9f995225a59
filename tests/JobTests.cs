using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// The jobs, through the example's scenes and the player loop. The tests share the engine's static
/// state, so they run one at a time, in this one class, and each sets what it relies on.
/// </summary>
public class JobTests {
    static void Open(string scene) {
        Time.timeScale = 1;
        Scenes.Open(scene);
        PlayerLoop.Frame();
    }

    static GameObject Find(string name) => Scenes.Find(name);

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void J5_RaceStartsWithTheStoredLevelAndCarAfterTheCountdown() {
        PlayerPrefs.SetInt("levelIndex", 2);
        PlayerPrefs.SetInt("vehicleIndex", 1);
        Open("Level");
        var car = Find("Car1");
        Assert.True(Find("Level2") && !Find("Level0") && !Find("Car0"));
        Assert.True(car.GetComponent<CarUserControl>());
        Assert.Null(car.GetComponent<CarAIControl>());
        Assert.Null(car.GetComponent<WaypointProgressTracker>());
        Assert.Null(car.transform.FindChild("Child5"));
        Assert.Same(Find("HealthSlider").GetComponent<Slider>(), car.GetComponent<CarController>().healthSlider);
        Assert.Same(car.transform, Find("Main Camera").GetComponent<SmoothFollow>().target);
        foreach (var count in new[] { "3", "2", "1" }) {
            Assert.Equal(count, Text("CountDown"));
            Assert.False(Find("HUD"));
            Scenes.Run(1);
        }
        Assert.Equal("GO..!!", Text("CountDown"));
        Assert.True(Find("GoSound").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("BGM") && Find("Car0") && Find("HUD") && Find("Timer").GetComponent<Timer>().enabled);
        Scenes.Run(0.5f);
        Assert.False(Find("CountDown"));
    }

    [Fact]
    public void J6_TimerCountsFromGo() {
        Open("Level");
        Scenes.Run(2.875f);
        Assert.False(Find("Timer").GetComponent<Timer>().enabled);
        Scenes.Run(62.125f);
        Assert.Equal("1:02", Text("Timer"));
    }
}
