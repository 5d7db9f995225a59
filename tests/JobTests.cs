/*
 * Each test opens a scene, presses words and runs whole frames of 0.125 s, so one second is 8
 * frames and a scene load is 10. It then checks what is active, the texts and PlayerPrefs. Find
 * gives null for hidden objects, so Assert.False on it means hidden. PlayerPrefs,
 * AudioListener.pause, Time.timeScale and the shared rewarded video outlive Open.
 */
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
    /// <summary>
    /// Resets timeScale first, since a paused run can leave it at 0 and freeze every timer. The one
    /// frame runs Awake and Start, which the player loop puts off until a frame has run, so the
    /// countdown already reads 3 afterwards.
    /// </summary>
    static void Open(string scene) {
        Time.timeScale = 1;
        Scenes.Open(scene);
        PlayerLoop.Frame();
    }

    static GameObject Find(string name) => Scenes.Find(name);

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void SceneButtonsLoadTheirScenesBehindTheLoadingScreen() {
        foreach (var (from, button, to) in new[] { ("Menu", "Play", "Level"), ("Menu", "SelectLevel", "Demo"), ("Level", "BacktoMenu", "Menu") }) {
            Open(from);
            Scenes.Press(button);
            Assert.True(Find("Click").GetComponent<AudioSource>().isPlaying);
            Scenes.Run(0.5f);
            Assert.True(Find("LoadingScreen"));
            // 0.4 is 4 of the 10 load frames. The load counts from the press, and the 4 frames of
            // Run(0.5) give progress 0.4. The 8 more frames of Run(1) pass the tenth, where the
            // new scene opens.
            Assert.Equal(0.4f, Find("LoadingBar").GetComponent<Slider>().value, 3);
            Scenes.Run(1);
            Assert.Equal(to, SceneManager.GetActiveScene().name);
        }
        foreach (var (button, to) in new[] { ("Restart", "Level"), ("Exit", "Menu") }) {
            Open("Level");
            // Restart and Exit are pressed while paused. Afterwards timeScale must be 1 again and
            // no loading screen shows, yet the scene still changes within 12 frames.
            Scenes.Press("Pause");
            Scenes.Press(button);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Find("LoadingScreen"));
            Scenes.Run(1.5f);
            Assert.Equal(to, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void ButtonNamedNoneOfThemOnlyPlaysTheClick() {
        Open("Menu");
        Scenes.Press("Sound");
        // Sixteen frames outlast a 10-frame load, so still being in Menu shows that no load began.
        Scenes.Run(2);
        Assert.True(Find("Click").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(Find("LoadingScreen"));
    }

    [Fact]
    public void PauseFreezesTheCountdownAndResumeLetsItGoOn() {
        Open("Level");
        Scenes.Press("Pause");
        // Twenty-four paused frames add nothing to PlayerLoop.time, so the count stays at 3. The
        // eight frames after Resume make one second and bring it to 2.
        Scenes.Run(3);
        Assert.Equal("3", Text("CountDown"));
        Scenes.Press("Resume");
        Scenes.Run(1);
        Assert.Equal("2", Text("CountDown"));
    }

    [Fact]
    public void SoundChoiceIsShownAndReadBackByTheNextScene() {
        Open("Menu");
        Scenes.Press("SoundOff");
        Assert.True(AudioListener.pause && Find("bgOff") && !Find("bgOn"));
        // AudioListener.pause and the stored soundStatus outlive the scene change, and the new
        // scene's buttons show them.
        Open("Level");
        Assert.True(AudioListener.pause && Find("SoundOff") && !Find("SoundOn"));
        Scenes.Press("SoundOn");
        Assert.Equal(1, PlayerPrefs.GetInt("soundStatus"));
        Open("Menu");
        Assert.True(!AudioListener.pause && Find("bgOn") && !Find("bgOff"));
    }

    [Fact]
    public void LevelSelectionFadesAndStepsThroughFourPanels() {
        Open("Demo");
        Assert.True(Find("Panel0") && Find("Next") && !Find("Previous"));
        Scenes.Press("Next");
        // Four frames into the fade, the Animator is on and the panel has already changed. Four
        // more frames end the fade and show Previous.
        Scenes.Run(0.5f);
        Assert.True(Find("FadeScreen").GetComponent<Animator>().enabled && Find("Panel1") && !Find("Panel0"));
        Scenes.Run(0.5f);
        Assert.True(!Find("FadeScreen").GetComponent<Animator>().enabled && Find("Previous"));
        Scenes.Press("Next");
        Scenes.Run(1);
        // A second press before the fade swaps stops at the last panel, and at the first.
        Scenes.Press("Next");
        Scenes.Press("Next");
        Scenes.Run(1);
        Assert.True(Find("Panel3") && !Find("Next"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelIndex"));
        Scenes.Press("Previous");
        Scenes.Run(1);
        Assert.True(Find("Panel2") && !Find("Panel3"));
        Scenes.Press("Previous");
        Scenes.Run(1);
        Scenes.Press("Previous");
        Scenes.Press("Previous");
        Scenes.Run(1);
        Assert.True(Find("Panel0") && !Find("Panel1") && !Find("Previous"));
    }

    [Fact]
    public void RaceStartsWithTheStoredLevelAndCarAfterTheCountdown() {
        // These are stored before Open, so the first frame already finds level 2 and car 1.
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
        // Each turn of the loop is one second. 3, 2 and 1 show with the HUD hidden, and after the
        // third second GO shows.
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
    public void TimerCountsFromGo() {
        Open("Level");
        // Open's frame plus 23 more make 3 s, when the Timer is still off. 497 more frames bring
        // the total to 65.125 s, of which the timer, counting only from GO, holds 62 whole
        // seconds, shown as 1:02.
        Scenes.Run(2.875f);
        Assert.False(Find("Timer").GetComponent<Timer>().enabled);
        Scenes.Run(62.125f);
        Assert.Equal("1:02", Text("Timer"));
    }

    [Fact]
    public void CrashShowsGameOverAndFiveCheckpointsWin() {
        Open("Level");
        Scenes.Press("crash");
        PlayerLoop.Frame();
        Assert.True(Find("GameOver") && !Find("HideHUD") && !Find("GameWon"));
        Open("Level");
        for (int i = 0; i < 4; i++) Scenes.Press("checkpoint");
        PlayerLoop.Frame();
        Assert.True(Find("HideHUD") && !Find("GameWon"));
        Scenes.Press("checkpoint");
        PlayerLoop.Frame();
        Assert.True(Find("GameWon") && !Find("HideHUD") && !Find("GameOver"));
    }

    [Fact]
    public void ControlModesShowTheirButtonsAndMoveTheBrake() {
        Open("Level");
        var user = Scenes.Find<CarUserControl>();
        var brake = Find("Brake").transform;
        // Tilt sets useAccel, hides Left, Right and Steer, and moves Brake to Right's x of 3.
        // Tilt, Arrow and Steering store 1, 0 and 2 as MyControl.
        Scenes.Press("Tilt");
        Assert.True(user.useAccel && !Find("Left") && !Find("Right") && !Find("Steer"));
        Assert.Equal(new Vector3(3, -2, 0), brake.position);
        Assert.Equal(1, PlayerPrefs.GetInt("MyControl"));
        Scenes.Press("Arrow");
        Assert.True(!user.useAccel && Find("Left") && Find("Right") && !Find("Steer"));
        Assert.Equal(new Vector3(2, -2, 0), brake.position);
        Assert.Equal(0, PlayerPrefs.GetInt("MyControl"));
        Scenes.Press("Steering");
        Assert.True(!user.useAccel && !Find("Left") && Find("Steer"));
        Assert.Equal(2, PlayerPrefs.GetInt("MyControl"));
    }

    [Fact]
    public void ControlIndexOutsideZeroToTwoChangesNothing() {
        Open("Level");
        var user = Scenes.Find<CarUserControl>();
        // Called directly, since no button sends 3. The Arrow layout of a fresh level stays.
        Find("Tilt").GetComponent<ChangeController>().ChangeControl(3);
        Assert.True(!user.useAccel && Find("Left") && Find("Right") && !Find("Steer"));
        Assert.Equal(new Vector3(2, -2, 0), Find("Brake").transform.position);
    }

    [Fact]
    public void CameraButtonTogglesTheCloseView() {
        PlayerPrefs.SetInt("vehicleIndex", 1);
        Open("Level");
        var follow = Find("Main Camera").GetComponent<SmoothFollow>();
        Scenes.Press("Camera");
        Assert.Same(Find("Car1").transform.FindChild("Look"), follow.target);
        // The close view follows the car's Look child at distance 2, height 0 and damping 100.
        Assert.Equal((2f, 0f, 100f), (follow.distance, follow.height, follow.rotationDamping));
        Scenes.Press("Camera");
        Assert.Same(Find("Car1").transform, follow.target);
        Assert.Equal((10f, 5f, 1f), (follow.distance, follow.height, follow.rotationDamping));
    }

    [Fact]
    public void DriverIKPinsHandsElbowsAndFeet() {
        Open("Level");
        var anim = Find("Driver").GetComponent<Animator>();
        foreach (var goal in new[] { AvatarIKGoal.LeftHand, AvatarIKGoal.RightHand, AvatarIKGoal.LeftFoot, AvatarIKGoal.RightFoot }) {
            // The goals' names match the child targets built for Driver, so each goal is checked
            // against its target's position after Open's one frame.
            Assert.Equal(Find(goal.ToString()).transform.position, anim.GetIKPosition(goal));
            Assert.Equal(1, anim.GetIKPositionWeight(goal));
        }
        Assert.Equal(Find("LeftElbow").transform.position, anim.GetIKHintPosition(AvatarIKHint.LeftElbow));
        Assert.Equal(Find("RightElbow").transform.position, anim.GetIKHintPosition(AvatarIKHint.RightElbow));
    }

    [Fact]
    public void InterstitialIsShownAsSoonAsItLoads() {
        var output = new StringWriter();
        var console = Console.Out;
        // The console is redirected only while Open runs its first frame, where the loaded
        // interstitial prints that it was shown.
        Console.SetOut(output);
        Open("Level");
        Console.SetOut(console);
        Assert.Contains("Interstitial ad interstitial-unit shown", output.ToString());
    }

    [Fact]
    public void RewardedVideoAddsMoneyAndReloadsFiveSecondsAfterClosing() {
        PlayerPrefs.SetInt("myMoney", 0);
        Open("Menu");
        // The video loaded in Open's frame, so the press pays 500 at once.
        Scenes.Press("Video");
        Assert.Equal("500", Text("MoneyText"));
        Assert.True(Find("RewardedMessage").GetComponent<Animation>().isPlaying);
        // The 39 frames are 4.875 s after the close, so the video is not loaded yet and the press
        // adds nothing. The 40th frame reaches 5 s, the reload succeeds, and the next press pays
        // another 500.
        Scenes.Run(4.875f);
        Scenes.Press("Video");
        Assert.Equal(500, PlayerPrefs.GetInt("myMoney"));
        PlayerLoop.Frame();
        Scenes.Press("Video");
        Assert.Equal(1000, PlayerPrefs.GetInt("myMoney"));
        Assert.Equal("1000", Text("MoneyText"));
    }

    [Fact]
    public void VideoPressedWhileNothingIsLoadedDoesNothingAndAFailedLoadIsRequestedAgain() {
        // Opens by hand so the ad unit is emptied before the first frame. The stub's load with an
        // empty id clears the shared Instance's loaded flag, so the press pays nothing. Restoring
        // the id and running 40 frames lets a retry succeed.
        Time.timeScale = 1;
        Scenes.Open("Menu");
        var video = Scenes.Find<GoogleAdmobUniversal>();
        video.AndroidVideoAdUnit = "";
        PlayerLoop.Frame();
        Scenes.Press("Video");
        Assert.Equal("0", Text("MoneyText"));
        video.AndroidVideoAdUnit = "rewarded-video-unit";
        Scenes.Run(5);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }
}
