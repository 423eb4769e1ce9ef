/*
 * Scene-level checks of gameplay rules, driven through the GameTest helpers: Load opens a scene,
 * Touch and Untouch start and end contacts between named objects, Press sends input, and Host.Step
 * or Host.Run advance simulated time before the asserts read positions, animator triggers, audio
 * instances and flags. Collected pieces and saved preferences outlast a scene load, so the tests
 * that change them call Collectible.ResetCollection or PlayerPrefsManager.ClearEverythingNoReturn
 * before finishing, keeping later tests from inheriting them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cinemachine;
using FMODUnity;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void OnlyAVulnerablePlayerDiesAndEachCauseKills()
    {
        Load("MainLevel");
        PlayerStatus status = Get<PlayerStatus>("Player");
        List<string> triggers = status.GetComponent<Animator>().triggers;
        status.Immune = true;
        Touch("Player", "Hazard");
        Host.Step();
        status.Immune = false;
        status.Glitched = true;
        // The hazard contact stays open across steps, so the player is checked again on each step
        // and can die only once both Immune and Glitched are off.
        Host.Step();
        Assert.DoesNotContain(triggers, t => t.StartsWith("die"));
        status.Glitched = false;
        Host.Step();
        Untouch("Player", "Hazard");
        // The 3.2 s runs let each death and respawn finish before the next cause is applied, so
        // each cause adds exactly one trigger to the list.
        Host.Run(3.2f);
        Touch("Player", "Glitched Wall");
        Host.Step();
        Untouch("Player", "Glitched Wall");
        Host.Run(3.2f);
        Untouch("Player", "Game Bounds");
        Assert.Equal(new[] { "die", "dieGlitched", "die" }, triggers.Where(t => t.StartsWith("die")));
    }

    [Fact]
    public void HangingDeathsRespawnOnTheRopeUntilTheFifthInARow()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        Transform hook = GameObject.Find("Grappling Hook").transform;
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        FireAt(player.position + new Vector3(0f, 5f));
        Touch("Grappling Hook", "Floor");
        Vector3 ropeEnd = player.position;
        Vector3 anchor = hook.position;
        // Feet leaving the ground while grappled keep the old standing place.
        Untouch("Feet", "Floor");
        // Each loop is one suicide: after 1 s both player and hook are back where the rope was
        // fixed, and another 2.2 s completes the 3.2 s cycle.
        for (int i = 0; i < 5; i++)
        {
            Press("Suicide");
            Host.Run(1f);
            AssertAt(ropeEnd, player.position);
            AssertAt(anchor, hook.position);
            player.gameObject.SendMessage("RespawnSetGrappled");
            // The first four respawns come back grappled; the fifth (i = 4) comes back with
            // Grappled false.
            Assert.Equal(i < 4, movement.Grappled);
            Host.Run(2.2f);
        }
        Press("Suicide");
        Host.Run(1f);
        // With the rope dropped, the sixth death respawns at the standing place instead of the
        // rope end.
        AssertAt(new Vector3(0f, 3f), player.position);
    }

    [Fact]
    public void InteractablesActOnceAndASharedErrorMessageHidesWithTheLast()
    {
        Load("MainLevel");
        GameObject errorMessage = Field<GameObject>(Get<StartingDoor>("Starting Door"), "errorMessage");
        Touch("Player", "Starting Door");
        Press("Interact");
        Press("Interact");
        // The second press finds the door already used, so only one error event is started.
        Assert.Single(RuntimeManager.instances, i => i.path == "event:/world/error");
        Host.Run(1f);
        Touch("Player", "Reset Button");
        Press("Interact");
        Host.Run(1.1f);
        // The button shows the same message at 1 s, so at 2.1 s after the door it is still up, and
        // it hides only after the later showing runs out.
        Assert.True(errorMessage.activeSelf);
        Host.Run(1f);
        Assert.False(errorMessage.activeSelf);
        // A message cut short by a scene load leaves no count behind to hold up the next one.
        Load("MainLevel");
        Touch("Player", "Starting Door");
        Press("Interact");
        Load("MainLevel");
        // The reload replaces the door, so its message object must be fetched again.
        errorMessage = Field<GameObject>(Get<StartingDoor>("Starting Door"), "errorMessage");
        Touch("Player", "Starting Door");
        Press("Interact");
        Host.Run(2.1f);
        Assert.False(errorMessage.activeSelf);
    }

    [Fact]
    public void PiecesCompleteTheSetInAnyOrderUntilReset()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        GameObject fixedResetButton = Field<GameObject>(Get<Collectible>("Ball"), "myResetButton");
        Touch("Player", "Right Piece");
        Touch("Player", "Left Piece");
        // Touching both pieces moves the player to (30, -10).
        AssertAt(new Vector3(30f, -10f), player.position);
        Touch("Player", "Ball");
        Assert.True(fixedResetButton.activeSelf);
        // Unity's bool conversion of a GameObject is false once it is destroyed or not found, so
        // this proves the door is gone.
        Assert.False(GameObject.Find("Piece Door"));
        // The collected set survives Load, so it is cleared before reloading to test a single
        // piece.
        Collectible.ResetCollection();
        Load("MainLevel");
        Touch("Player", "Right Piece");
        // With only one piece held, the player is sent to (20, 1) instead, and the reset button
        // stays hidden.
        AssertAt(new Vector3(20f, 1f), GameObject.Find("Player").transform.position);
        Assert.False(Field<GameObject>(Get<Collectible>("Ball"), "myResetButton").activeSelf);
        Collectible.ResetCollection();
    }

    [Fact]
    public void VolumesOutOfRangeAreRefusedAndTheSoundTestIsLimited()
    {
        Load("MainMenu");
        OptionsController options = Get<OptionsController>("Options");
        options.SFXTest();
        options.SFXTest();
        // The second call comes too soon and is ignored; after 0.25 s the test sound may play
        // again.
        Assert.Equal(1, OneShots("event:/movement/jump"));
        Host.Run(0.25f);
        options.SFXTest();
        Assert.Equal(2, OneShots("event:/movement/jump"));

        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the refusal messages can be counted.
        Console.SetOut(log);
        PlayerPrefsManager.SetMasterMusicVolume(0.4f);
        PlayerPrefsManager.SetMasterMusicVolume(1.5f);
        PlayerPrefsManager.SetMasterSFXVolume(-0.1f);
        Console.SetOut(console);
        Assert.Equal(0.4f, PlayerPrefsManager.GetMasterMusicVolume());
        // Both out-of-range values are refused: music stays 0.4 and SFX keeps 0.5, the value read
        // back when no SFX volume was set.
        Assert.Equal(0.5f, PlayerPrefsManager.GetMasterSFXVolume());
        // Splitting on the phrase gives one more piece than there are matches, so two refusals
        // make three pieces.
        Assert.Equal(2, log.ToString().Split("out of range").Length - 1);
        PlayerPrefsManager.ClearEverythingNoReturn();
    }

    [Fact]
    public void JumpsCancelAndAirborneInputNudgesOnlyUnderGravityWithSpeedCapped()
    {
        Load("MainLevel");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        Press("Jump");
        // Resetting the jump state right after the press cancels the jump, so no jump sound plays
        // in the next 0.4 s.
        body.gameObject.SendMessage("ResetJumpState");
        Host.Run(0.4f);
        Assert.Equal(0, OneShots("event:/movement/jump"));

        Untouch("Feet", "Floor");
        body.velocity = Vector2.zero;
        Host.SetAxis("Horizontal", 1f);
        Host.Run(2 * Host.FrameTime);
        // Airborne with gravity on, two frames of full right input nudge the velocity from 0 to
        // 0.4.
        Assert.Equal(0.4f, body.velocity.x, 3);
        Untouch("Gravity Sensor", "Level Bounds");
        float drift = body.velocity.x;
        Host.Run(0.1f);
        // Once the gravity sensor leaves the level bounds, input no longer changes the horizontal
        // velocity.
        Assert.Equal(drift, body.velocity.x);
        body.velocity = new Vector2(30f, 0f);
        Host.Step();
        // A 30 units/s velocity is cut to a magnitude of 10 within one step.
        Assert.Equal(10f, body.velocity.magnitude, 3);
    }

    [Fact]
    public void HookRetractsPastItsLengthAndGlitchedDoorsSendThePlayerThrough()
    {
        Load("MainLevel");
        Transform player = GameObject.Find("Player").transform;
        Rigidbody2D hookBody = Get<Rigidbody2D>("Grappling Hook");
        FireAt(player.position + new Vector3(5f, 0f));
        Host.Run(1.2f);
        Vector2 toPlayer = player.position - hookBody.transform.position;
        Vector2 returning = hookBody.velocity - player.GetComponent<Rigidbody2D>().velocity;
        // A positive dot product means the hook, relative to the player, is moving back toward the
        // player after passing its length.
        Assert.True(returning.x * toPlayer.x + returning.y * toPlayer.y > 0f);
        Touch("Grappling Hook", "Magnet");

        FireAt(GameObject.Find("Glitched Door").transform.position);
        Touch("Grappling Hook", "Glitched Door");
        AssertAt(GameObject.Find("Glitched Door Target").transform.position, player.position);
        Assert.True(Field<MapController>(Get<GlitchedDoor>("Glitched Door"), "mapController").LockPosition);
        // Passing the glitched door locks the map and confines the camera to the void bounds.
        Assert.Same(Get<Collider2D>("Void Bounds"), Get<CinemachineConfiner>("Virtual Camera").m_BoundingShape2D);
    }

    [Fact]
    public void TreadRobotTurnsOnContactAtMostOnceInThreeTenths()
    {
        Load("MainLevel");
        Transform robot = GameObject.Find("Tread Robot").transform;
        Touch("Tread Robot", "Floor");
        Assert.True(robot.localScale.x < 0f);
        Untouch("Tread Robot", "Floor");
        Touch("Tread Robot", "Floor");
        // An immediate second contact does not turn the robot again.
        Assert.True(robot.localScale.x < 0f);
        Host.Run(0.3f);
        Untouch("Tread Robot", "Floor");
        Touch("Tread Robot", "Floor");
        // After 0.3 s a new contact turns it back, so scale x is positive again.
        Assert.True(robot.localScale.x > 0f);
    }
}
