/*
 * Drives the game from outside, as a player would: each test loads a scene, then feeds input,
 * contacts and time through Host, and reads back what the scripts left in the engine's objects and
 * in RuntimeManager's records of FMOD events. Time moves only through Host.Step and Host.Run, so
 * each timing below is seconds of simulated frames since the previous step. Pressed input is down
 * only for the next frame and contacts last until Untouch, so Press and Touch each step once.
 * Static state such as PlayerPrefs, Application.quitRequested and the collection outlives a test,
 * so tests that change it put it back at the end.
 */
using System.Linq;
using cakeslice;
using Cinemachine;
using FMOD.Studio;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the game offers, started where Unity would start it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SplashScreenSetsVolumesFadesAndLoadsTheMenu()
    {
        // The music volume is saved before loading so the splash picks it up; the SFX level of 0.5
        // is the default when nothing is saved. The image is still clear at 0.9 s and nearly
        // opaque at 2.5 s, and the menu comes only between 2.5 and 3.1 s.
        PlayerPrefsManager.SetMasterMusicVolume(0.3f);
        Load("SplashScreen");
        Image image = Get<Image>("Splash Image");
        Assert.Equal(0.3f, RuntimeManager.vcaVolumes["vca:/Music"]);
        Assert.Equal(0.5f, RuntimeManager.vcaVolumes["vca:/SFX"]);
        Host.Run(0.9f);
        Assert.Equal(0f, image.color.a);
        Host.Run(1.6f);
        Assert.True(image.color.a > 0.95f);
        Assert.Equal("SplashScreen", ActiveScene);
        Host.Run(0.6f);
        Assert.Equal("MainMenu", ActiveScene);
        PlayerPrefsManager.ClearEverythingNoReturn();
    }

    [Fact]
    public void FadeInGoesFromOpaqueToTransparent()
    {
        // Loaded directly, the menu's fader starts opaque, is about half at 0.5 s and nearly clear
        // by 1.1 s, so the fade takes about a second.
        Load("MainMenu");
        Image fader = Get<Image>("Fader");
        Assert.Equal(1f, fader.color.a);
        Host.Run(0.5f);
        Assert.InRange(fader.color.a, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.True(fader.color.a < 0.05f);
    }

    [Fact]
    public void OptionsShowSetAndSaveTheVolumes()
    {
        PlayerPrefsManager.SetMasterMusicVolume(0.8f);
        // Started from the splash so the music player it keeps is present in the menu. The sliders
        // show the saved 0.8 and the SFX default of 0.5.
        LoadMenuFromSplash();
        OptionsController options = Get<OptionsController>("Options");
        Slider music = Get<Slider>("Music Slider");
        Slider sfx = Get<Slider>("SFX Slider");
        Assert.Equal(0.8f, music.value);
        Assert.Equal(0.5f, sfx.value);
        // A slider here only holds its value and raises no change event, so the test also calls
        // the handler the UI would call.
        music.value = 0.6f;
        options.SetMusicMixerVolume(0.6f);
        sfx.value = 0.2f;
        options.SetSFXMixerVolume(0.2f);
        Assert.Equal(0.6f, RuntimeManager.vcaVolumes["vca:/Music"]);
        Assert.Equal(0.2f, RuntimeManager.vcaVolumes["vca:/SFX"]);
        // The music player volumes expected fit 0.4 times the music setting: 0.6 gives 0.24 here,
        // and the default 0.5 gives the 0.2 in the music test.
        Assert.Equal(0.24f, Get<AudioSource>("Music Player").volume, 4);
        options.SaveAndExit();
        Assert.Equal(0.6f, PlayerPrefsManager.GetMasterMusicVolume());
        Assert.Equal(0.2f, PlayerPrefsManager.GetMasterSFXVolume());
        // Clearing restores the 0.5 default and leaves no saved values for later tests.
        PlayerPrefsManager.ClearEverythingNoReturn();
        Assert.Equal(0.5f, PlayerPrefsManager.GetMasterMusicVolume());
    }

    [Fact]
    public void MenuMusicSurvivesTheMenuAndGoesWithTheLevel()
    {
        Load("SplashScreen");
        AudioSource source = Get<AudioSource>("Music Player");
        Assert.Equal("Menu Theme", source.clip.name);
        Assert.True(source.loop);
        // One play at load and still one after reaching the menu: the menu does not restart the
        // theme.
        Assert.Equal(1, source.plays);
        Assert.Equal(0.2f, source.volume, 4);
        Host.Run(3.1f);
        Assert.Equal("MainMenu", ActiveScene);
        Assert.True(source);
        Assert.Equal(1, source.plays);
        // Loaded by hand rather than with Load, because Load destroys a kept MusicPlayer itself;
        // here the level must be what removes it.
        SceneManager.LoadScene("MainLevel");
        Host.Step();
        Host.Step();
        Assert.False(source);
    }

    [Fact]
    public void PlayButtonAndSceneLoadsChangeScenes()
    {
        Load("MainMenu");
        EventState menuMusic = Instance("event:/music/music_loop_entry");
        // Scene numbers are build indexes: 2 leads to MainLevel, 3 to Finish. MusicMelody1 is
        // zeroed at once, but the scene changes only on the next step.
        Get<GameSession>("Game Session").EditorLoadScene(2);
        Assert.Equal(0f, menuMusic.parameters["MusicMelody1"]);
        Host.Step();
        Assert.Equal("MainLevel", ActiveScene);
        GameSession.LoadScene(3);
        Host.Step();
        Assert.Equal("Finish", ActiveScene);
        GameSession.LoadScene("MainMenu");
        Host.Step();
        GameSession menuSession = Get<GameSession>("Game Session");
        // Restarting reloads the menu, so the session taken before it is destroyed and tests as
        // false.
        GameSession.RestartScene();
        Host.Step();
        Assert.Equal("MainMenu", ActiveScene);
        Assert.False(menuSession);
    }

    [Fact]
    public void PauseMapAndQuit()
    {
        Load("MainLevel");
        GameSession session = Get<GameSession>("Game Session");
        GameObject pausePanel = Field<GameObject>(session, "pausePanel");
        GameObject mapPanel = Field<GameObject>(session, "mapPanel");
        Press("Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pausePanel.activeSelf);
        Assert.True(Instance("snapshot:/pause").playing);
        // The map still toggles while timeScale is 0, so input is read during the pause.
        Press("MapToggle");
        Assert.True(mapPanel.activeSelf);
        Press("MapToggle");
        Assert.False(mapPanel.activeSelf);
        session.ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pausePanel.activeSelf);
        Assert.False(Instance("snapshot:/pause").playing);
        // Escape only sets the static quit flag, which is reset so later tests start without it.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
    }

    [Fact]
    public void WalkAndJump()
    {
        Load("MainLevel");
        GameObject player = GameObject.Find("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Animator animator = player.GetComponent<Animator>();
        // Two frames with the axis at -1 bring the velocity to -4, turn the sprite left by a
        // negative x scale, start rolling and play the walking event.
        Host.SetAxis("Horizontal", -1f);
        Host.Run(2 * Host.FrameTime);
        Assert.Equal(-4f, body.velocity.x);
        Assert.True(player.transform.localScale.x < 0f);
        Assert.True(animator.bools["isRolling"]);
        Assert.True(Instance("event:/movement/walking").playing);
        Host.SetAxis("Horizontal", 0f);
        // The jump sound is not on the press: none by 0.2 s, one by 0.3 s, with the body already
        // rising faster than 5.
        Press("Jump");
        Assert.Contains("jumpStart", animator.triggers);
        Host.Run(0.2f);
        Assert.Equal(0, OneShots("event:/movement/jump"));
        Host.Run(0.1f);
        Assert.Equal(1, OneShots("event:/movement/jump"));
        Assert.True(body.velocity.y > 5f);
        Host.Run(0.5f);
        // By 0.8 s the jump triggers ran start, fall, finish in that order, one landing sound
        // played and walking stopped.
        Assert.Equal(new[] { "jumpStart", "jumpFall", "jumpFinish" }, animator.triggers.Where(t => t.StartsWith("jump")));
        Assert.Equal(1, OneShots("event:/movement/land_1"));
        Assert.False(Instance("event:/movement/walking").playing);
    }

    [Fact]
    public void GrapplingHookSticksClimbsSwingsAndReturns()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        DistanceJoint2D joint = player.GetComponent<DistanceJoint2D>();
        Transform hook = GameObject.Find("Grappling Hook").transform;
        Rigidbody2D hookBody = hook.GetComponent<Rigidbody2D>();
        // Aimed three units right and three up, the hook leaves with both velocity parts above 5.
        FireAt(player.position + new Vector3(3f, 3f));
        Assert.True(hookBody.velocity.x > 5f && hookBody.velocity.y > 5f);
        Assert.True(Instance("event:/movement/hook_fire").playing);
        Host.Run(0.2f);
        // Floor contact stops the hook; the grapple sets the joint to the current player-to-hook
        // distance and turns gravity off.
        Touch("Grappling Hook", "Floor");
        Assert.Equal(Vector2.zero, hookBody.velocity);
        Assert.True(movement.Grappled);
        Assert.True(joint.enabled);
        Assert.Equal(Vector3.Distance(player.position, hook.position), joint.distance, 3);
        Assert.Equal(0f, body.gravityScale);

        float length = joint.distance;
        Host.SetAxis("Vertical", 1f);
        Host.Run(0.5f);
        Assert.True(joint.distance < length);
        Host.SetAxis("Vertical", 0f);
        // Velocity is zeroed so the push is measured alone: two frames of right input give speed
        // 0.4, and a near-zero dot product with the rope shows the push is across it, not along
        // it.
        body.velocity = Vector2.zero;
        Host.SetAxis("Horizontal", 1f);
        Host.Run(2 * Host.FrameTime);
        Host.SetAxis("Horizontal", 0f);
        Vector2 rope = hook.position - player.position;
        Assert.Equal(0.4f, body.velocity.magnitude, 3);
        Assert.Equal(0f, body.velocity.x * rope.x + body.velocity.y * rope.y, 2);

        // Jumping lets go, and the hook's velocity relative to the player points back at the
        // player; touching the Magnet stops it and hides the rope.
        Press("Jump");
        Assert.False(movement.Grappled);
        Vector2 toPlayer = player.position - hook.position;
        Vector2 returning = hookBody.velocity - body.velocity;
        Assert.True(returning.x * toPlayer.x + returning.y * toPlayer.y > 0f);
        Touch("Grappling Hook", "Magnet");
        Assert.Equal(Vector2.zero, hookBody.velocity);
        Assert.False(player.GetComponentInChildren<LineRenderer>().enabled);
    }

    [Fact]
    public void HookOnAGlitchedSurfaceGlitchesThePlayer()
    {
        Load("MainLevel");
        PlayerStatus status = Get<PlayerStatus>("Player");
        GrapplingHook hook = Get<GrapplingHook>("Grappling Hook");
        FireAt(GameObject.Find("Glitched Wall").transform.position);
        // Hooking the glitched wall turns the player's capsule collider off, the overlay on, plays
        // the glitched snapshot and sets glitchedPara to 1.
        Touch("Grappling Hook", "Glitched Wall");
        Assert.True(status.Glitched);
        Assert.False(status.GetComponent<CapsuleCollider2D>().enabled);
        Assert.True(Field<GameObject>(status, "glitchOverlay").activeSelf);
        Assert.True(Instance("snapshot:/glitched").playing);
        Assert.Equal(1f, Instance("event:/music/music_loop_entry").parameters["glitchedPara"]);
        Press("Jump");
        Touch("Grappling Hook", "Magnet");
        Assert.False(status.Glitched);
        Assert.True(status.GetComponent<CapsuleCollider2D>().enabled);
        Assert.False(Instance("snapshot:/glitched").playing);
        // The wall contact was never removed, so CheckGlitched glitches the player again; after
        // Untouch it does not.
        hook.CheckGlitched();
        Assert.True(status.Glitched);
        Untouch("Grappling Hook", "Glitched Wall");
        hook.CheckGlitched();
        Assert.False(status.Glitched);
    }

    [Fact]
    public void DeathFreezesThenRespawnsAboveTheStandingPlace()
    {
        Load("MainLevel");
        PlayerStatus status = Get<PlayerStatus>("Player");
        PlayerMovement movement = status.GetComponent<PlayerMovement>();
        SpriteRenderer sprite = status.GetComponent<SpriteRenderer>();
        int deaths = PlayerStatus.GetTotalDeaths();
        // The hazard contact is held two frames. Death fires die, one death sound and a freeze; a
        // second later the count is one higher and the player is back at (0, 3), immune.
        Touch("Player", "Hazard");
        Host.Step();
        Untouch("Player", "Hazard");
        Assert.Contains("die", status.GetComponent<Animator>().triggers);
        Assert.Equal(1, OneShots("event:/movement/death"));
        Assert.True(movement.Frozen);
        Host.Run(1f);
        Assert.Equal(deaths + 1, PlayerStatus.GetTotalDeaths());
        AssertAt(new Vector3(0f, 3f), status.transform.position);
        Assert.Contains("respawn", status.GetComponent<Animator>().triggers);
        Assert.True(status.Immune);
        // At 0.05 s of immunity the sprite is invisible; by 2.25 s immunity and the freeze have
        // ended and alpha is 1.
        Host.Run(0.05f);
        Assert.Equal(0f, sprite.color.a);
        Host.Run(2.2f);
        Assert.False(status.Immune);
        Assert.False(movement.Frozen);
        Assert.Equal(1f, sprite.color.a);
    }

    [Fact]
    public void FeetLeavingTheGroundStoreTheStandingPlace()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        player.position = new Vector3(-2f, 4f);
        // Feet leaving the floor at (-2, 4) store that place; a death there respawns two units
        // above, at (-2, 6).
        Untouch("Feet", "Floor");
        Vector3 left = player.position;
        Press("Suicide");
        Host.Run(1f);
        AssertAt(left + new Vector3(0f, 2f), player.position);
    }

    [Fact]
    public void GravityZonesSetThePlayersGravity()
    {
        Load("MainLevel");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        Animator animator = body.GetComponent<Animator>();
        // The bubble gives gravity 1.5 and leaving it 0 with inVoid set; the sensor re-entering
        // the level bounds gives 3 and clears inVoid; the flipper gives 0.
        Touch("Feet", "Gravity Bubble");
        Assert.Equal(1.5f, body.gravityScale);
        Untouch("Feet", "Gravity Bubble");
        Assert.Equal(0f, body.gravityScale);
        Assert.True(animator.bools["inVoid"]);
        Untouch("Gravity Sensor", "Level Bounds");
        Touch("Gravity Sensor", "Level Bounds");
        Assert.Equal(3f, body.gravityScale);
        Assert.False(animator.bools["inVoid"]);
        Touch("Player", "Gravity Flipper");
        Assert.Equal(0f, body.gravityScale);
    }

    [Fact]
    public void TeleportsMoveThePlayerAndResetItsState()
    {
        Load("MainLevel");
        PlayerStatus status = Get<PlayerStatus>("Player");
        Transform player = status.transform;
        Touch("Player", "Teleporter");
        AssertAt(GameObject.Find("Teleporter Endpoint").transform.position, player.position);

        // The calls chain: teleport to (5, 5), then shift by (1, -1) to (6, 4). The hook moves
        // along, velocity is cleared and the confiner takes the last zone given, Keyzone 1.
        Teleporter.TeleportPlayer(new Vector3(5f, 5f), CameraManager.levelBounds.Keyzone2);
        Teleporter.TranslatePlayer(new Vector3(1f, -1f), CameraManager.levelBounds.Keyzone1);
        AssertAt(new Vector3(6f, 4f), player.position);
        AssertAt(player.position, GameObject.Find("Grappling Hook").transform.position);
        Assert.Equal(Vector2.zero, status.GetComponent<Rigidbody2D>().velocity);
        Assert.Same(Get<Collider2D>("Keyzone 1 Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
        Assert.True(status.Immune);
        // Immunity lasts under 0.15 s. Respawning at (6, 6), two above (6, 4), shows the move also
        // set the standing place.
        Host.Run(0.15f);
        Assert.False(status.Immune);
        Press("Suicide");
        Host.Run(1f);
        AssertAt(new Vector3(6f, 6f), player.position);
    }

    [Fact]
    public void CollectingThePiecesTeleportsThenShowsTheFixedResetButton()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        Collectible ball = Get<Collectible>("Ball");
        GameObject ballIcon = Field<GameObject>(ball, "myMapIcon");
        GameObject door = GameObject.Find("Piece Door");
        GameObject fixedResetButton = Field<GameObject>(ball, "myResetButton");
        MapController map = Field<MapController>(ball, "mapController");
        // Locked first so the pickup can be seen to unlock it.
        map.LockPosition = true;
        // The ball hides its map icon, destroys itself and the piece door, plays one collecting
        // sound and moves the player to (30, 10) in Keyzone 1.
        Touch("Player", "Ball");
        Assert.False(ballIcon.activeSelf);
        Assert.False(map.LockPosition);
        Assert.False(ball);
        Assert.False(door);
        Assert.Equal(1, OneShots("event:/world/collecting_button"));
        AssertAt(new Vector3(30f, 10f), player.position);
        Assert.Same(Get<Collider2D>("Keyzone 1 Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
        // The left piece moves the player to (30, -10) without the fixed reset button; the right
        // one shows it and keeps x.
        Touch("Player", "Left Piece");
        AssertAt(new Vector3(30f, -10f), player.position);
        Assert.False(fixedResetButton.activeSelf);
        Vector3 before = player.position;
        Touch("Player", "Right Piece");
        Assert.True(fixedResetButton.activeSelf);
        Assert.Equal(before.x, player.position.x);
        // Reset so the pieces collected here do not carry into later tests.
        Collectible.ResetCollection();
    }

    [Fact]
    public void MapIconFollowsThePlayerUnlessLocked()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        Press("MapToggle");
        Host.Step();
        MapController map = Get<MapController>("Map");
        RectTransform icon = (RectTransform)GameObject.Find("Player Icon").transform;
        player.position = new Vector3(10f, 2f);
        Host.Step();
        // The icon sits at four times the player's position, so (10, 2) gives (40, 8); once locked
        // it stays put.
        AssertAt(player.position * 4f, icon.anchoredPosition);
        map.LockPosition = true;
        Vector2 locked = icon.anchoredPosition;
        player.position = new Vector3(-10f, 2f);
        Host.Step();
        Assert.Equal(locked, icon.anchoredPosition);
    }

    [Fact]
    public void StartingDoorAndResetButtonSendThePlayerIntoTheVoid()
    {
        Load("MainLevel");
        StartingDoor door = Get<StartingDoor>("Starting Door");
        GameObject errorMessage = Field<GameObject>(door, "errorMessage");
        GameObject resetButton = Field<GameObject>(door, "resetButton");
        Outline outline = door.GetComponent<Outline>();
        // The outline stays erased until the player touches the door. Interacting shows the error
        // and reset button, plays the error event and destroys the outline; at 2 s the message and
        // sound stop, and by 2.1 s the door is gone.
        Assert.True(outline.eraseRenderer);
        Touch("Player", "Starting Door");
        Assert.False(outline.eraseRenderer);
        Press("Interact");
        Assert.True(errorMessage.activeSelf);
        Assert.True(Instance("event:/world/error").playing);
        Assert.True(resetButton.activeSelf);
        Assert.False(outline);
        Host.Run(2f);
        Assert.False(errorMessage.activeSelf);
        Assert.False(Instance("event:/world/error").playing);
        Host.Run(0.1f);
        Assert.False(door);

        Transform player = GameObject.Find("Player").transform;
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        // The reset button flashes and shows the error again. Movement is off at 0.5 s and back by
        // 2 s, the player 23 units right, the camera on Void Bounds and the collectible icons
        // shown; the message goes 0.1 s later.
        Touch("Player", "Reset Button");
        Press("Interact");
        Assert.Contains("flashButton", resetButton.GetComponent<Animator>().triggers);
        Assert.True(errorMessage.activeSelf);
        Host.Run(0.5f);
        Assert.False(movement.enabled);
        float x = player.position.x;
        Host.Run(1.5f);
        Assert.True(movement.enabled);
        Assert.Equal(x + 23f, player.position.x, 3);
        Assert.Same(Get<Collider2D>("Void Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
        Assert.True(Field<GameObject>(resetButton.GetComponent<ResetButton>(), "collectibleMapIcons").activeSelf);
        Host.Run(0.1f);
        Assert.False(errorMessage.activeSelf);
    }

    [Fact]
    public void FixedResetButtonAndFinishDoorEndTheGame()
    {
        Load("MainLevel");
        GameObject fixedResetButton = Field<GameObject>(Get<Collectible>("Ball"), "myResetButton");
        // Shown by hand and given a frame. Using it shows the reset message, puts the player at
        // the elevator and confines the camera to Finish Bounds; the finish door loads Finish on
        // its press.
        fixedResetButton.SetActive(true);
        Host.Step();
        Touch("Player", "Fixed Reset Button");
        Press("Interact");
        Assert.True(Field<GameObject>(fixedResetButton.GetComponent<FixedResetButton>(), "resetMessage").activeSelf);
        AssertAt(GameObject.Find("Elevator").transform.position, GameObject.Find("Player").transform.position);
        Assert.Same(Get<Collider2D>("Finish Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
        Touch("Player", "Finish Door");
        Press("Interact");
        Assert.Equal("Finish", ActiveScene);
    }

    [Fact]
    public void LevelMusicStartsAndTriggersSetItsParameters()
    {
        Load("MainLevel");
        EventState music = Instance("event:/music/music_loop_entry");
        Assert.True(music.playing);
        // Level1 becomes 1 on entering its trigger; MusicMelody1 is 1 inside the melody zone and 0
        // after leaving.
        Touch("Player", "Level One Music Trigger");
        Assert.Equal(1f, music.parameters["Level1"]);
        Touch("Player", "Melody Zone");
        Assert.Equal(1f, music.parameters["MusicMelody1"]);
        Untouch("Player", "Melody Zone");
        Assert.Equal(0f, music.parameters["MusicMelody1"]);
    }

    [Fact]
    public void InfoTriggersTypeTheirTextOnceEachInTurn()
    {
        Load("MainLevel");
        Animator box = Get<Animator>("Info Box");
        TextMeshProUGUI text = Get<TextMeshProUGUI>("Info Text");
        // The second trigger is touched while the first text runs, so only one openBox fires; the
        // second box opens between 2 and 3.55 s, after the first closes.
        Touch("Player", "Info Trigger 1");
        Touch("Player", "Info Trigger 2");
        Assert.Equal(new[] { "openBox" }, box.triggers);
        Host.Run(2f);
        Assert.StartsWith("Power low.", text.text);
        Host.Run(1.55f);
        Assert.Equal(new[] { "openBox", "closeBox", "openBox" }, box.triggers);
        Host.Run(2.5f);
        Assert.StartsWith("Find the pieces.", text.text);
        Host.Run(1.5f);
        Assert.Equal(4, box.triggers.Count);
        // Re-entering the first trigger adds nothing: each text runs once.
        Untouch("Player", "Info Trigger 1");
        Touch("Player", "Info Trigger 1");
        Host.Run(1f);
        Assert.Equal(4, box.triggers.Count);
        Transform follower = GameObject.Find("Info Box").transform;
        Vector3 screen = Camera.main.WorldToScreenPoint(GameObject.Find("Player").transform.position);
        // The box follows the player 120 screen pixels above it, about 1.1 units at 108 pixels per
        // unit.
        AssertAt(screen + new Vector3(0f, 120f), follower.position);
    }

    [Fact]
    public void TreadRobotsPatrolBetweenTheirLimits()
    {
        Load("MainLevel");
        Transform robot = GameObject.Find("Tread Robot").transform;
        Transform climber = GameObject.Find("Vertical Tread Robot").transform;
        // After a second the robot is near x 12 and the climber near y 4 at x 12; after two both
        // have turned, with negative x scale, the climber near y 2.
        Host.Run(1f);
        Assert.InRange(robot.position.x, 11.9f, 12.1f);
        Assert.InRange(climber.position.y, 3.9f, 4.1f);
        Assert.Equal(12f, climber.position.x, 3);
        Host.Run(1f);
        Assert.True(robot.localScale.x < 0f);
        Assert.InRange(robot.position.x, 11.8f, 12.2f);
        Assert.True(climber.localScale.x < 0f);
        Assert.InRange(climber.position.y, 1.8f, 2.2f);
        // Cleared so only the robot's lines count: two, the first blue and starting 3 units right
        // of it.
        Gizmos.lines.Clear();
        robot.gameObject.SendMessage("OnDrawGizmosSelected");
        Assert.Equal(2, Gizmos.lines.Count);
        Assert.Equal(Color.blue, Gizmos.lines[0].color);
        Assert.Equal(robot.position.x + 3f, Gizmos.lines[0].from.x, 3);
    }

    [Fact]
    public void AnimationRandomizerTriggersAVariantOncePastMaxLoops()
    {
        Load("MainLevel");
        GameObject prop = GameObject.Find("Animated Prop");
        // Four completed loops are enough to fire the random trigger.
        for (int i = 0; i < 4; i++)
        {
            prop.SendMessage("LoopCompleted");
        }
        Assert.Contains("random", prop.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ButtonSoundsPlayTheirOneShots()
    {
        Load("MainMenu");
        UISounds sounds = Get<UISounds>("UI Sounds");
        sounds.SelectSound();
        sounds.ConfirmationSound();
        // One-shots are recorded in call order.
        Assert.Equal(new[] { "event:/ui/UI_select", "event:/ui/UI_confirmation" }, RuntimeManager.oneShots.Select(s => s.path));
    }

    [Fact]
    public void CameraManagerPointsTheConfinerAtTheNamedBounds()
    {
        Load("MainLevel");
        Get<CameraManager>("Camera Manager").setNewBounds(CameraManager.levelBounds.Void);
        Assert.Same(Get<Collider2D>("Void Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
    }
}
