/*
 * Drives the game's input from held keys, drags, touches and a Steam query through to the objects
 * that receive it, stepping the test engine frame by frame. InputObject puts Input_Manager and
 * InputReceiver on one object and points the static input list at the receiver's log. Frame then
 * clears that log, steps one engine frame and returns exactly the messages sent in that frame, so
 * InputObject must run first in any test that calls Frame. Dispose resets the static settings and
 * the environment variable the cases change, so a later test starts from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Stands where a screen's script sits beside Input_Manager, and writes down what it is sent.</summary>
public class InputReceiver : MonoBehaviour
{
    /// <summary>
    /// Every message received, in arrival order; InputObject hands this same list to the tests
    /// through the static input field.
    /// </summary>
    public List<string> heard = new List<string>();

    /// <summary>
    /// Adding 0f turns a negative zero into a positive one, so a direction of (0, -0) is written
    /// "0,0" and the expected strings compare directly.
    /// </summary>
    void DirectionInput(Vector2 v) { heard.Add((v.x + 0f) + "," + (v.y + 0f)); }
    void DirectionInput_Ended() { heard.Add("ended"); }
    void FireButtonPressed() { heard.Add("fire"); }
    void FireButtonReleased() { heard.Add("release"); }
}

public class InputTests : EngineTest
{
    /// <summary>
    /// These statics outlive a single test, so the dragger setting goes back to on, the spawned-pad
    /// flag to false, and the Steam players variable is removed.
    /// </summary>
    public override void Dispose()
    {
        ConquestProgress.useDragger = true;
        ConquestProgress.staticDPadSpawned = false;
        Environment.SetEnvironmentVariable("STEAM_CURRENT_PLAYERS", null);
        base.Dispose();
    }

    /// <summary>
    /// Log of the most recent InputReceiver; it is null until InputObject runs, and Frame reads it.
    /// </summary>
    static List<string> input;

    /// <summary>The screen's input object, and what it hears in the next frame.</summary>
    static GameObject InputObject()
    {
        GameObject go = Make("Input", typeof(Input_Manager), typeof(InputReceiver));
        input = go.GetComponent<InputReceiver>().heard;
        return go;
    }

    /// <summary>
    /// Clearing first drops anything heard during setup or earlier frames, and the copy keeps later
    /// frames from changing the returned array.
    /// </summary>
    static string[] Frame()
    {
        input.Clear();
        Engine.Frame();
        return input.ToArray();
    }

    /// <summary>Two animation frames of a touch control's image.</summary>
    static Sprite[] Frames()
    {
        return new[] { new Sprite { name = "open" }, new Sprite { name = "closed" } };
    }

    /// <summary>
    /// Presses or releases all the given keys together, as a player holding several at once.
    /// </summary>
    static void Keys(bool held, params KeyCode[] keys) { foreach (KeyCode k in keys) Input.SetKey(k, held); }

    [Fact]
    public void KeysAndADragReachTheScreenScriptOnlyWhileControlIsAllowed()
    {
        GameObject go = InputObject();
        CanvasDragController stick = Make<CanvasDragController>("Stick", s => { s.inputDestination = go; s.transform.position = new Vector3(100f, 100f, 0f); });

        // Before GivePlayerControl, neither the held keys nor the resting stick sends anything.
        Keys(true, KeyCode.RightArrow, KeyCode.Space);
        Assert.Empty(Frame());
        go.SendMessage("GivePlayerControl");
        // Input_Manager's keys first, then the stick, which sends every frame (zero while it is at rest).
        Assert.Equal(new[] { "fire", "1,0", "0,0" }, Frame());
        // Letting go sends release and no direction from the keys; the single 0,0 comes from the
        // resting stick.
        Keys(false, KeyCode.RightArrow, KeyCode.Space);
        Assert.Equal(new[] { "release", "0,0" }, Frame());

        // The stick sends the way the knob is dragged.
        Input.mousePosition = new Vector3(300f, 300f, 0f);
        stick.BeginDrag();
        // The knob moves 60 pixels up, past the 48-pixel dead zone, so the stick sends straight up
        // as 0,1.
        Input.mousePosition = new Vector3(300f, 360f, 0f);
        stick.OnDrag();
        Assert.Equal(new[] { "0,1" }, Frame());
        Assert.True(stick.dragging);
        // A click in the middle of a drag is ignored, so the receiver hears nothing.
        input.Clear();
        stick.OnClick();
        Assert.Empty(input);
        // Ending the drag puts the stick back where it was placed, at (100, 100), not where the
        // pointer let go.
        stick.EndDrag();
        Assert.Equal(new Vector3(100f, 100f, 0f), stick.transform.position);
        Assert.Equal(new[] { "0,0" }, Frame());
        input.Clear();
        // After the drag has ended, a click sends release straight to the receiver without waiting
        // for a frame.
        stick.OnClick();
        Assert.Equal(new[] { "release" }, input);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SticksGiveEightDirectionsOutsideTheirDeadZonesAndDraggableFollowsTheDraggerSetting()
    {
        GameObject go = InputObject();
        // Control is switched on through the field rather than the message, and no key is held, so
        // only the stick's output is expected.
        go.GetComponent<Input_Manager>().allowControl = true;
        CanvasDragController stick = Make<CanvasDragController>("Stick", s => s.inputDestination = go);
        Engine.Frame();
        // Knob moved by (x, y) pixels; the stick sends that way; within 48 pixels it sends nothing.
        var sent = new List<string>();
        // Every pair starts a new drag from the origin; (40, 0) stays inside the dead zone and
        // gives 0,0, and a diagonal such as (50, 50) is about 70.7 pixels out, so both axes give
        // 1.
        foreach ((float x, float y) in new[] { (40f, 0f), (60f, 0f), (50f, 50f), (0f, 60f), (-50f, 50f), (-60f, 0f), (-50f, -50f), (0f, -60f), (50f, -50f) })
        {
            Input.mousePosition = Vector3.zero;
            stick.BeginDrag();
            Input.mousePosition = new Vector3(x, y, 0f);
            stick.OnDrag();
            // Only the first message of each frame is kept.
            sent.Add(Frame()[0]);
            stick.EndDrag();
        }
        Assert.Equal(new[] { "0,0", "1,0", "1,1", "0,1", "-1,1", "-1,0", "-1,-1", "0,-1", "1,-1" }, sent);

        // Draggable, in the world under the main camera (4 pixels a unit): the touch panel is named on mouse down,
        // lockX keeps the knob on its vertical line, and it sends only while the dragger is in use.
        UnityEngine.Object.Destroy(stick.gameObject);
        MakeProgress();
        Draggable knob = Make<Draggable>("Knob", d => { d.inputDestination = go; d.lockX = true; d.touchPanelID = 2; d.transform.position = new Vector3(128f, 96f, 0f); });
        Engine.Frame();
        // At 4 pixels a unit, pointer (512, 384) is world (128, 96), right on the knob.
        Input.mousePosition = new Vector3(512f, 384f, 0f);
        knob.SendMessage("OnMouseDown");
        Assert.Equal(2, go.GetComponent<Input_Manager>().touchPanelID);
        // The pointer moves 200 pixels right and up, 50 units each way; lockX drops the sideways
        // part, so the knob ends at (128, 146) and sends 0,1.
        Input.mousePosition = new Vector3(712f, 584f, 0f);
        knob.SendMessage("OnMouseDrag");
        Assert.Equal(new Vector3(128f, 146f, 0f), knob.transform.position);
        Assert.Equal(new[] { "0,1" }, Frame());
        // With the dragger turned off, the held knob goes silent even though it still counts as
        // dragging.
        ConquestProgress.useDragger = false;
        Assert.Empty(Frame());
        Assert.True(knob.dragging);
        knob.SendMessage("OnMouseUp");
        Engine.Frame();
        Assert.False(knob.dragging);

        // Joystick_checker: the index of the screen marker nearest the first touch, 0 with none.
        GameObject[] markers = { Make("Marker 0"), Make("Marker 1"), Make("Marker 2") };
        markers[1].transform.position = new Vector3(500f, 0f, 0f);
        markers[2].transform.position = new Vector3(500f, 500f, 0f);
        Make<Joystick_checker>("Checker", c => c.screenMarker = markers);
        // The touch at (480, 400) is about 102 pixels from marker 2, against about 400 from marker
        // 1 and 625 from marker 0, so index 2 is expected.
        Input.SetTouches(new Touch { position = new Vector2(480f, 400f) });
        Engine.Frame();
        Assert.Equal(2, Joystick_checker.Joystick_Direction);
        Input.SetTouches();
        Engine.Frame();
        Assert.Equal(0, Joystick_checker.Joystick_Direction);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TouchControlsFollowTheDraggerSettingAndTheCameras()
    {
        // The pad, the thumb and the touch area all start hidden, so the asserts show what
        // spawning with the dragger off switches on.
        Sprite[] frames = Frames();
        GameObject group = Engine.Prefab("Group_TacticalMap");
        GameObject pad = Make("Static Joystick", group.transform, typeof(Image), typeof(Joystick_Toggler));
        pad.GetComponent<Image>().enabled = false;
        pad.GetComponent<Joystick_Toggler>().frames = frames;
        Make("Thumb", pad.transform, typeof(Image)).GetComponent<Image>().enabled = false;
        Make("Touch Area", group.transform, typeof(Image), typeof(ETCArea)).GetComponent<ETCArea>().show = false;
        Make("Axis Target", group.transform, typeof(ETCSetDirectActionTransform)).GetComponent<ETCSetDirectActionTransform>().axisName1 = "Horizontal";
        Make("Hit Box", group.transform, typeof(BoxCollider2D), typeof(CollisionOffset));
        ConquestProgress cp = MakeProgress(c => c.game_Group = new[] { group });
        Make("Static Camera").transform.position = new Vector3(8f, 6f, -10f);
        // With the dragger off before scene 0 is spawned, the static pad is expected in place of
        // the dragger; half a second of play lets the spawned controls update.
        ConquestProgress.useDragger = false;
        cp.SpawnNewScene(0);
        Engine.RunFor(0.5f);
        // Looked up under the (Clone) name so the asserts read the spawned copy, not the group the
        // test built.
        Image padImage = GameObject.Find("Group_TacticalMap(Clone)/Static Joystick").GetComponent<Image>();
        Assert.True(padImage.enabled && padImage.raycastTarget);
        Assert.Same(frames[0], padImage.sprite);
        Assert.True(GameObject.Find("Group_TacticalMap(Clone)/Static Joystick/Thumb").GetComponent<Image>().enabled);
        Assert.True(ConquestProgress.staticDPadSpawned);
        // The touch area had show set to false and is expected to stay hidden after spawning.
        Assert.False(GameObject.Find("Group_TacticalMap(Clone)/Touch Area").GetComponent<Image>().enabled);
        Assert.Equal(new Vector2(120f, 90f), GameObject.Find("Group_TacticalMap(Clone)/Hit Box").GetComponent<BoxCollider2D>().offset);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LollipopFollowsAMovedTouchLeftOfTheFireButtonAndStaysOnScreen()
    {
        Sprite[] frames = Frames();
        Transform ui = Make("Touch UI").transform;
        // The fire button sits at x = 900, and with a width of 100 its left edge, 850, is the
        // limit used below.
        Make("Fire Button", ui, typeof(RectTransform)).transform.position = new Vector3(900f, 100f, 0f);
        // Disabled so the ship runs no update of its own; only its freezeShip flag is used.
        PlayerShip ship = Make<PlayerShip>("Ship", s => s.enabled = false);
        GameObject go = Make("Lollipop", ui, typeof(Image), typeof(Lollipop_Controls));
        var lollipop = go.GetComponent<Lollipop_Controls>();
        lollipop.panelCam = Make<Camera>("Panel Camera");
        lollipop.frames = frames;
        go.transform.position = new Vector3(200f, 100f, -5f);
        Engine.Run(2);

        // The fire button is 100 wide, so the lollipop follows touches left of x = 850.
        Input.SetTouches(new Touch { position = new Vector2(210f, 110f), phase = TouchPhase.Began });
        lollipop.OnBeginDrag();
        // The touch starts 10 pixels up and right of the lollipop, so the move to 400 puts it at
        // (390, 290); 860 is past the 850 edge, and 500 comes while the ship is frozen, so both
        // later moves are ignored.
        foreach ((float x, bool frozen) in new[] { (400f, false), (860f, false), (500f, true) })
        {
            ship.freezeShip = frozen;
            Input.SetTouches(new Touch { position = new Vector2(x, 300f), phase = TouchPhase.Moved });
            lollipop.OnDrag();
        }
        Assert.Equal(new Vector3(390f, 290f, -10f), go.transform.position);

        // Switched on, it is kept within the screen and the fire button's edge, and takes touches again.
        go.GetComponent<Image>().raycastTarget = false;
        lollipop.DraggerOn();
        // Placed beyond the fire button's edge; after 0.2 seconds it is expected at x 850 and y
        // Screen.height, keeping its z of -5.
        go.transform.position = new Vector3(1000f, 900f, -5f);
        Engine.RunFor(0.2f);
        Assert.Equal(new Vector3(850f, Screen.height, -5f), go.transform.position);
        // Switching on also resets the image to the first animation frame.
        Assert.Same(frames[0], go.GetComponent<Image>().sprite);
        Assert.True(go.GetComponent<Image>().raycastTarget);
        lollipop.DraggerOff();
        Assert.False(go.GetComponent<Image>().raycastTarget);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpaceAsksSteamForTheCurrentPlayersAndTheAnswerArrivesOnALaterFrame()
    {
        // The expected answer, 42 players, is set through this variable, which Dispose clears.
        Environment.SetEnvironmentVariable("STEAM_CURRENT_PLAYERS", "42");
        SteamScript steam = Make<SteamScript>("Steam");
        Engine.Frame();

        // Steam is up, so OnEnable made the call result. OnNumberOfCurrentPlayers keeps nothing, so the test hears
        // the answer on its way there.
        FieldInfo field = typeof(SteamScript).GetField("m_NumberOfCurrentPlayers", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.NotNull(field.GetValue(steam));
        var toScript = (CallResult<NumberOfCurrentPlayers_t>.APIDispatchDelegate)Delegate.CreateDelegate(
            typeof(CallResult<NumberOfCurrentPlayers_t>.APIDispatchDelegate), steam, "OnNumberOfCurrentPlayers");
        var answers = new List<(int players, byte success, int frame)>();
        // The replacement call result logs each answer with its frame, then passes it to the
        // script's own handler so the script still sees it.
        field.SetValue(steam, CallResult<NumberOfCurrentPlayers_t>.Create((r, failure) =>
        {
            answers.Add((r.m_cPlayers, r.m_bSuccess, Time.frameCount));
            toScript(r, failure);
        }));

        // Holding Space makes the script ask, and no answer is delivered within the frame that
        // asked.
        Input.SetKey(KeyCode.Space, true);
        Engine.Frame();
        int asked = Time.frameCount;
        Assert.Empty(answers);
        Engine.Run(2);
        // Exactly one answer is expected, with a success flag of 1, one frame after the asking
        // frame.
        Assert.Equal(new[] { (42, (byte)1, asked + 1) }, answers);
        Assert.Empty(Engine.Errors);
    }
}
