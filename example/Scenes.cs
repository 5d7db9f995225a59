/*
 * Builds the three scenes' objects in code, runs the player loop in fixed frames and turns words
 * into presses. The static constructor gives PlayerLoop the scene list and Build, so
 * PlayerLoop.Open only works once some member of Scenes has been touched. Open destroys every
 * object and calls Build. Press, Find and Shown then search the objects that are active at that
 * moment, in the order they were built.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Plays Unity's part: builds each scene's objects as its scene file would, runs the frames and
/// presses the buttons.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Runs before the first use of any member of Scenes. The array order gives the build indices
    /// 0, 1 and 2 that LoadSceneAsync(int) and Scene.buildIndex use.
    /// </summary>
    static Scenes() {
        PlayerLoop.scenes = new[] { "Menu", "Demo", "Level" };
        PlayerLoop.build = Build;
    }

    public static void Open(string scene) { PlayerLoop.Open(scene); }

    /// <summary>
    /// Frames are fixed at 0.125 s, so Run(1) is 8 frames and Run(0.5) is 4. A fraction rounds up,
    /// as Run(0.1) still runs one frame. Paused frames still run, only with a zero deltaTime.
    /// </summary>
    public static void Run(float seconds) {
        for (int i = 0; i < seconds / PlayerLoop.frameTime; i++) PlayerLoop.Frame();
    }

    /// <summary>
    /// Gives null for an object that is inactive or sits under an inactive parent, which is how
    /// callers check what shows. With a duplicate name, the first one built wins.
    /// </summary>
    public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    public static T Find<T>() => PlayerLoop.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Presses the UI button that the word names, plays the level's physics for crash and
    /// checkpoint, or gives a pointer-down to the object of that name.
    /// </summary>
    public static void Press(string word) {
        var pause = Find<Pause>();
        var selection = Find<LevelSelection>();
        switch (word) {
            // Next and Previous act only while that button's own object is active, so a hidden one
            // cannot be pressed.
            case "Next": if (selection && selection.nextButton.activeSelf) selection.Next(); break;
            case "Previous": if (selection && selection.previousButton.activeSelf) selection.Previous(); break;
            case "SoundOn": pause?.SetSound(1); break;
            case "SoundOff": pause?.SetSound(0); break;
            case "Pause": pause?.TimeScaleChanger(0); break;
            case "Resume": pause?.TimeScaleChanger(1); break;
            case "Video": Find<GoogleAdmobUniversal>()?.ShowVideoAdAdmob(); break;
            // The player's car is the one carrying CarUserControl. Its gameOver flag is set
            // directly because the car here runs no physics.
            case "crash": if (Find<CarUserControl>() is CarUserControl car) car.GetComponent<CarController>().gameOver = true; break;
            case "checkpoint": PlayerPrefs.SetInt("check", PlayerPrefs.GetInt("check") + 1); break;
            case "wait": break;
            default:
                // Any other word is an object name, such as Play, Restart, Tilt or Camera in the
                // level. The first IPointerDownHandler component of that object gets the press.
                var button = Find(word)?.GetComponent<IPointerDownHandler>();
                // An unknown or hidden name prints a line instead of throwing, so the run goes on.
                if (button == null) Console.WriteLine("no button " + word + " here");
                else button.OnPointerDown(new PointerEventData());
                break;
        }
    }

    /// <summary>
    /// The active scene and each active object with what it shows; a child only when it shows
    /// something.
    /// </summary>
    public static string Shown() {
        var shown = PlayerLoop.objects.Where(g => g.activeInHierarchy).Select(Shows).Where(s => s != null);
        return SceneManager.GetActiveScene().name + ": " + string.Join(", ", shown);
    }

    /// <summary>
    /// The line is the name plus one note per component, e.g. "Car1 at (5, 0, 0)" for the second
    /// car, or "LoadingBar 0" while its screen is up.
    /// </summary>
    static string Shows(GameObject g) {
        string s = g.name;
        // Only a root object away from the origin gets a position, since the default Vector3 is
        // (0, 0, 0).
        if (g.transform.parent == null && g.transform.position != default) s += " at " + g.transform.position;
        if (g.GetComponent<Text>() is Text text) s += " \"" + text.text + "\"";
        if (g.GetComponent<Slider>() is Slider slider) s += " " + slider.value;
        if (g.GetComponent<SmoothFollow>() is SmoothFollow follow) s += " following " + follow.target?.name + ", distance " + follow.distance;
        if (g.GetComponent<CarUserControl>() is CarUserControl user) s += " (user control, useAccel " + user.useAccel + ")";
        if (g.GetComponent<AudioSource>() is { isPlaying: true } || g.GetComponent<Animation>() is { isPlaying: true }) s += " (playing)";
        // Only an enabled Animator is noted. With an IKController beside it, the left-hand weight
        // and the positions are whatever the last OnAnimatorIK pass stored on the Animator, so
        // they can be read only after one frame has run.
        if (g.GetComponent<Animator>() is { enabled: true } animator) {
            s += !g.GetComponent<IKController>() ? " (animating)" : " (IK weight " + animator.GetIKPositionWeight(AvatarIKGoal.LeftHand)
                + ": hands " + animator.GetIKPosition(AvatarIKGoal.LeftHand) + animator.GetIKPosition(AvatarIKGoal.RightHand)
                + ", elbows " + animator.GetIKHintPosition(AvatarIKHint.LeftElbow) + animator.GetIKHintPosition(AvatarIKHint.RightElbow)
                + ", feet " + animator.GetIKPosition(AvatarIKGoal.LeftFoot) + animator.GetIKPosition(AvatarIKGoal.RightFoot) + ")";
        }
        // A root is always listed, but a child only when a note was added. So each car's Look and
        // Child1 to Child5 drop out, while LoadingBar with its Slider stays.
        return g.transform.parent == null || s != g.name ? s : null;
    }

    /// <summary>
    /// The GameObject constructor adds the object to PlayerLoop.objects, so build order is the
    /// order that every search here uses.
    /// </summary>
    static GameObject Make(string name, bool active = true, GameObject parent = null) {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent) g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// The position is not relative to the parent: a child's coordinates are given as world ones,
    /// as each Look shares its car's x.
    /// </summary>
    static GameObject At(string name, float x, float y, float z, GameObject parent = null) {
        var g = Make(name, true, parent);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, bool active = true) where T : Component, new() => Make(name, active).AddComponent<T>();

    /// <summary>
    /// The click sound, the loading screen with its bar, and a Pause button for each name.
    /// </summary>
    static Pause[] Buttons(params string[] names) {
        // Every Pause made here shares one click sound and one loading screen, which starts
        // inactive with its bar inside. The result keeps the order of the names, so index 0 is the
        // Sound button.
        var click = Add<AudioSource>("Click");
        var screen = Make("LoadingScreen", false);
        var bar = Make("LoadingBar", true, screen);
        bar.AddComponent<Slider>();
        return names.Select(name => {
            var pause = Add<Pause>(name);
            pause.button = click;
            pause.loadingScreen = screen;
            pause.loadingBar = bar;
            return pause;
        }).ToArray();
    }

    static void Build(string scene) {
        if (scene == "Menu") {
            var sound = Buttons("Sound", "Play", "SelectLevel")[0];
            sound.bgOn = Make("bgOn");
            sound.bgOff = Make("bgOff");
            var video = Add<GoogleAdmobUniversal>("Video");
            video.AndroidVideoAdUnit = "rewarded-video-unit";
            video.MoneyText = Add<Text>("MoneyText");
            video.MoneyText.text = "0";
            video.RewardedMessage = Make("RewardedMessage");
            video.RewardedMessage.AddComponent<Animation>();
        }
        if (scene == "Demo") {
            Buttons("Play", "BacktoMenu");
            var selection = Add<LevelSelection>("LevelSelection");
            selection.levels = Enumerable.Range(0, 4).Select(i => Make("Panel" + i, false)).ToArray();
            selection.nextButton = Make("Next");
            selection.previousButton = Make("Previous");
            selection.fadeScreen = Make("FadeScreen");
            selection.fadeScreen.AddComponent<Animator>().enabled = false;
        }
        if (scene == "Level") BuildLevel();
    }

    static void BuildLevel() {
        // The Sound button and GameController get the same SoundOn and SoundOff objects, so both
        // act on one pair.
        var sound = Buttons("Sound", "Restart", "Exit", "BacktoMenu")[0];
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        var game = Add<GameController>("GameController");
        game.smoothFollow = camera.AddComponent<SmoothFollow>();
        game.soundOn = sound.bgOn = Make("SoundOn");
        game.soundOff = sound.bgOff = Make("SoundOff");
        game.BGM = Make("BGM", false);
        game.countDownSound = Add<AudioSource>("CountDownSound");
        game.goSound = Add<AudioSource>("GoSound");
        game.countDown = Add<Text>("CountDown");
        game.timer = Make("Timer");
        game.timer.AddComponent<Text>().text = "0:00";
        game.timer.AddComponent<Timer>().enabled = false;
        game.healthSlider = Add<Slider>("HealthSlider");
        game.healthSlider.value = 1;
        // Builds Car0 at the origin and Car1 at x 5. Each has AI control, a waypoint tracker, a
        // Look child one up and one forward, and five children named Child1 to Child5.
        game.vehicles = Enumerable.Range(0, 2).Select(i => {
            var car = At("Car" + i, i * 5, 0, 0);
            car.AddComponent<CarController>();
            car.AddComponent<CarAIControl>();
            car.AddComponent<WaypointProgressTracker>();
            At("Look", i * 5, 1, 1, car);
            for (int child = 1; child < 6; child++) Make("Child" + child, true, car);
            return car;
        }).ToArray();
        game.levels = Enumerable.Range(0, 4).Select(i => Make("Level" + i)).ToArray();
        game.HUD = Make("HUD");
        game.gameOver = Make("GameOver", false);
        game.gameWon = Make("GameWon", false);
        game.hideHUD = Make("HideHUD");

        var left = At("Left", -3, -2, 0);
        var right = At("Right", 3, -2, 0);
        var brake = At("Brake", 2, -2, 0);
        var steer = Make("Steer", false);
        // Sits where Brake starts, at (2, -2, 0), which is the spot the tests find the brake at
        // again after Arrow. Tilt puts the brake at Right's x.
        var orgBrakePosition = At("OrgBrakePosition", 2, -2, 0);
        foreach (var mode in new[] { "Arrow", "Tilt", "Steering" }) {
            var control = Add<ChangeController>(mode);
            control.leftButton = left;
            control.rightButton = right;
            control.brakeButton = brake;
            control.steer = steer;
            control.orgBrakePosition = orgBrakePosition;
        }
        Add<ChangeCamera>("Camera");

        // Because the Animator is enabled, PlayerLoop sends OnAnimatorIK to the behaviours on
        // Driver every frame. The six children are the IK targets.
        var driver = Make("Driver");
        driver.AddComponent<Animator>();
        var ik = driver.AddComponent<IKController>();
        ik.leftIKHand = At("LeftHand", -1, 1, 0, driver).transform;
        ik.rightIKHand = At("RightHand", 1, 1, 0, driver).transform;
        ik.leftIKElbow = At("LeftElbow", -1, 0.5f, -1, driver).transform;
        ik.rightIKElbow = At("RightElbow", 1, 0.5f, -1, driver).transform;
        ik.leftIKFoot = At("LeftFoot", -0.5f, -1, 1, driver).transform;
        ik.rightIKFoot = At("RightFoot", 0.5f, -1, 1, driver).transform;

        var interstitial = Add<GoogleAdmobIntertitial>("Interstitial");
        interstitial.AndroidIntertitialAdUnit = "interstitial-unit";
        interstitial.LoadOnStart = true;
    }
}
