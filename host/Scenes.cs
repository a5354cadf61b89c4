// The scenes "Menu" and "Level1" and the prefab "Player1", built with plain engine calls: the objects each
// script looks up or is wired to, with blank placeholder assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Host.Boot registers Menu and Level1 as scene builders, which create root objects, and Player1 as
/// the prefab builder, which fills the root it is given.
/// </summary>
public static class Scenes
{
    // Keeps a boat flat on the water: the integrator has no hull to right it.
    const RigidbodyConstraints Flat = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

    /// <summary>
    /// Under a parent, the local position is reset to zero, so the child starts at the parent's
    /// origin. The active flag is applied last.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object holding one component and returns the component; callers reach the object
    /// through gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Sets the world position and returns the same object, so calls can be chained.
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Returns the new body so a caller can set more, as Level1 does with isKinematic.
    /// </summary>
    static Rigidbody Body(GameObject go, float drag, float angularDrag, RigidbodyConstraints constraints)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.drag = drag;
        body.angularDrag = angularDrag;
        body.constraints = constraints;
        return body;
    }

    // A collider to enter or hit.
    static GameObject Zone(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = Obj(name, parent);
        // The tag defaults to "Untagged" for plain zones.
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    static Image Img(string name, GameObject parent = null, bool active = true)
    {
        // The sprite takes the object's name, so Show prints it in place of a blank asset.
        Image image = Obj(name, parent, active).AddComponent<Image>();
        image.sprite = Spr(name);
        return image;
    }

    static Sprite Spr(string name)
    {
        // Every placeholder sprite is a blank 4x4 texture with its pivot at the centre.
        Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Numbered from 1: Clips("CaptainIntro", 10) gives CaptainIntro1 through CaptainIntro10.
    /// </summary>
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => Clip(name + i)).ToArray();

    static Material Mat(string name) => new Material { name = name };

    // The inspector's way into private [SerializeField] fields.
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Sets the timer's duration, whether it fades out and whether it destroys its object.
    /// </summary>
    static DestroyTimed Timed(GameObject go, float time, bool fadeOut, bool destroy)
    {
        DestroyTimed d = go.AddComponent<DestroyTimed>();
        d.time = time;
        d.isfadeOut = fadeOut;
        d.isDestroy = destroy;
        return d;
    }

    // stubs/promo/promo.xml, found upward from the program's folder (bin of host or tests).
    static string PromoList()
    {
        // The search starts in the program's folder and climbs one parent per pass. The file must
        // be there or in an ancestor: past the root, GetDirectoryName returns null and
        // Path.Combine throws, so Menu can't be built.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs", "promo", "promo.xml")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return Path.Combine(dir, "stubs", "promo", "promo.xml");
    }

    public static void Menu()
    {
        Add<GameManager>("GameManager");
        // SoundManager.Awake keeps only the first instance across loads. Its four sources are
        // children of its own object.
        SoundManager sound = Add<SoundManager>("SoundManager");
        sound.musicSrc = Add<AudioSource>("Music", sound.gameObject);
        sound.effectsSrc = Add<AudioSource>("Effects", sound.gameObject);
        sound.captainsVoice = Add<AudioSource>("CaptainsVoice", sound.gameObject);
        sound.OtherSoundSrc = Add<AudioSource>("OtherSound", sound.gameObject);
        // One clip per Sounds name in enum order, as PlayOneShot indexes clips[(int)sound].
        sound.clips = Array.ConvertAll(Enum.GetNames(typeof(SoundManager.Sounds)), Clip);
        sound.captainsVoiceClips = Clips("CaptainIntro", 10);
        sound.captainsArrivalVoiceClips = Clips("CaptainArrival", 10);
        sound.otherVoiceClips = new[] { Clip("Horn"), Clip("PlaneCrash") };
        Add<GoogleMobileAdsDemoScript>("Ads");
        // PromoList finds the promo list, and ReadXML keeps at most three promos from it.
        Add<ReadXML>("ReadXML").url = PromoList();

        // MenuUi shares its object with an AudioSource.
        MenuUi ui = Add<AudioSource>("MenuUi").gameObject.AddComponent<MenuUi>();
        string[] names = { "Background", "Logo", "Ship", "Frame", "Footer", "Title", "TapToContinue", "Panel1", "Panel2",
            "Panel3", "Loader", "Loading", "LoadingText", "Panel4", "CreditsPage", "SettingsPage" };
        ui.menuUI = new GameObject[16];
        // The array length, the loop bound and the names table must all stay 16. Indexes 5, 6, 11
        // and 12 are Title, TapToContinue, Loading and LoadingText.
        for (int i = 0; i < 16; i++)
        {
            // The title, the tap button and the loading pair are shown later by MenuUi.
            ui.menuUI[i] = Obj(names[i], null, i != 5 && i != 6 && i != 11 && i != 12);
        }
        // Index 5, the title, starts at a tenth of its size.
        ui.menuUI[5].transform.localScale = new Vector3(0.1f, 0.1f, 1);
        // Panel1 to Panel3 (7 to 9) and Panel4 (13) start 1500 units to the left of their origin.
        foreach (int i in new[] { 7, 8, 9, 13 })
        {
            ui.menuUI[i].transform.localPosition = new Vector3(-1500, 0, 0);
        }
        // Index 10, the loader, gets an opaque black image.
        ui.menuUI[10].AddComponent<Image>().color = new Color(0, 0, 0, 1);
        // Each sprite, button and clip slot, named after its field.
        foreach (FieldInfo f in typeof(MenuUi).GetFields())
        {
            Type t = f.FieldType;
            // Only public fields of type Sprite, GameObject or AudioClip are filled. A GameObject
            // slot gets a new root Image object named after the field. Any other field, such as
            // the menuUI array, is written back unchanged.
            f.SetValue(ui, t == typeof(Sprite) ? Spr(f.Name) : t == typeof(GameObject) ? Img(f.Name).gameObject
                : t == typeof(AudioClip) ? Clip(f.Name) : f.GetValue(ui));
        }
        // A Text field isn't one of the types the loop fills, so it is set by hand.
        ui.menu_score = Add<Text>("MenuScore");

        // After ReadXML: the panel's OnEnable reads the loaded textures.
        DownloadOtherGameScript promo = Add<DownloadOtherGameScript>("DownloadOtherGame");
        for (int i = 0; i < 3; i++)
        {
            // Three promo images as children of the panel, one per texture slot ReadXML keeps.
            promo.showDownloadOtherGamesImage[i] = Img("Promo" + (i + 1), promo.gameObject);
        }
    }

    public static void Level1()
    {
        Obj("PlayerPos");
        // The ocean and its WaterInterface share one object.
        Add<Ocean>("Ocean").gameObject.AddComponent<WaterInterface>();
        // Host.Steer reads this position as the wheel's centre in screen pixels.
        SteeringWheel wheel = At(Obj("SteeringWheel"), 200, 200, 0).AddComponent<SteeringWheel>();
        Add<MenuManager>("MenuManager")._LevelNumber = 1;
        Add<FPSDisplay>("FPSDisplay");
        // The main camera starts inactive and the intro camera active. camObj lists the intro
        // camera first.
        GameObject mainCam = Add<Camera>("MainCamera", null, false).gameObject;
        GameObject intro = Add<Camera>("IntroCam").gameObject;
        intro.AddComponent<IntroCameraScript>().camObj = new[] { intro, mainCam };

        IngameUiManager ui = Add<IngameUiManager>("IngameUiManager");
        ui.fuelBar = Img("FuelBar");
        ui.damageBar = Img("DamageBar");
        // The damage bar starts full; the fuel bar keeps the Image default.
        ui.damageBar.fillAmount = 1;
        ui.star = Img("Star");
        ui.star.enabled = false;
        // StarTray1 to StarTray3 sit at x 700, 760 and 820, y 500. Their star objects start
        // inactive, and their flashes are hidden.
        for (int i = 0; i < 3; i++)
        {
            ui.starflash[i] = Img("StarFlash" + (i + 1));
            ui.starflash[i].enabled = false;
            ui.starTray[i] = At(Obj("StarTray" + (i + 1)), 700 + 60 * i, 500, 0);
            ui.starObj[i] = Obj("StarObj" + (i + 1), null, false);
        }
        ui.levelCompleteScreen = Obj("LevelComplete", null, false);
        ui.levelFailedScreen = Obj("LevelFailed", null, false);
        ui.captainsSpeechText = Add<Text>("CaptainsSpeech");
        ui.captainVoiceTiming = 1;
        // One speech entry: three intro lines and three arrival lines.
        ui.captainVoiceText = new[] { new IngameUiManager.captainsSpeech
        {
            captainsVoiceText = new[] { "Welcome aboard, sailor.", "Take her out of the harbour.", "Mind the buoys and the rocks." },
            captainsArrivalVoiceText = new[] { "Well done, we made it.", "Bring her into the berth.", "Easy on the throttle." }
        } };
        // Both views start centred at 0.5; only the main view is also driven by
        // InputAxisScrollbar.
        ui.MainViewScroll = Add<Scrollbar>("MainViewScroll");
        ui.MainViewScroll.value = 0.5f;
        ui.MainViewScroll.gameObject.AddComponent<InputAxisScrollbar>();
        ui.CabinViewScroll = Add<Scrollbar>("CabinViewScroll");
        ui.CabinViewScroll.value = 0.5f;
        ui.PopUpAnimator = Add<Animator>("PopUp");
        Image black = Img("BlackBG");
        black.color = new Color(0, 0, 0, 1);
        ui.blackBG = black.gameObject;
        ui.fuelObj = Img("FuelObj");
        ui.fuelObj.enabled = false;
        ui.introCam = intro;
        ui.arrow = Obj("Arrow");
        ui.arrow.AddComponent<MeshRenderer>().enabled = false;
        // Five empty player slots.
        ui.Players = new GameObject[5];

        HelpManager help = Add<HelpManager>("HelpManager");
        // The taught controls start inactive; HelpManager.showTutorial turns on Horn, Camera,
        // Steer and Break for their steps.
        help.Throttle = Obj("Throttle", null, false);
        help.Steer = Obj("Steer", null, false);
        help.Break = Obj("Break", null, false);
        help.Horn = Img("Horn", null, false).gameObject;
        help.Camera = Obj("CameraBtn", null, false);
        help.PauseBtn = Obj("PauseBtn", null, false);
        help.starBlankTray = Obj("StarBlankTray", null, false);
        // Both pop-ups last 5 seconds and then destroy themselves, with no fade.
        help.PauseHelp = Timed(Obj("PauseHelp", null, false), 5, false, true).gameObject;
        help.DamageHelp = Timed(Obj("DamageHelp", null, false), 5, false, true).gameObject;
        help.destinationHelp = Obj("DestinationHint", null, false);
        help.introCam = intro;
        help.SkipButton = Obj("SkipButton");
        help.faded = Img("Faded");
        // 60% black, hidden until showTutorial enables it.
        help.faded.color = new Color(0, 0, 0, 0.6f);
        help.faded.enabled = false;
        GameObject hints = Obj("Hints");
        ui.HelpObj = hints;
        // The hints are inactive children of Hints. Their names must match the step names
        // showTutorial is given.
        help.hints = Array.ConvertAll(new[] { "horn", "camera", "steer", "radar", "star", "fuel", "parking", "stop" }, n => Obj(n, hints, false));
        // These five fade after 5 seconds and are kept; radar, fuel and parking get no timer.
        foreach (string n in new[] { "horn", "camera", "steer", "star", "stop" })
        {
            Timed(hints.transform.Find(n).gameObject, 5, true, false);
        }
        // The steer hint's timer also moves it on x between +40 and -40 at speed 1.
        DestroyTimed hand = hints.transform.Find("steer").GetComponent<DestroyTimed>();
        hand.isMovement = true;
        hand.dir = "x";
        hand.upPos = 40;
        hand.downPos = -40;
        hand.speed = 1;

        LevelManager level = Add<LevelManager>("LevelManager");
        // The effects start as inactive children; LevelManager switches them on and off.
        level.StormTide = Obj("StormTide", level.gameObject, false);
        level.Rain = Obj("Rain", level.gameObject, false);
        level.Lightning = Obj("Lightning", level.gameObject, false);
        level.Plane = Obj("Plane", level.gameObject, false);
        PlaneCrashManager crash = Add<PlaneCrashManager>("PlaneCrashManager");
        crash.Explosion1 = Obj("Explosion1", crash.gameObject, false);

        // The parking target stands at z 300, with a renderer, a material and a Front collider
        // child.
        GameObject park = At(Obj("ParkHere"), 0, 0, 300);
        park.AddComponent<MeshRenderer>().material = Mat("ParkHere");
        Zone("Front", park);

        // The named triggers of BoatController; the tutorial's own lie under helpColliders.
        foreach (string n in new[] { "TideOn", "TideOff", "RainON", "RainOff", "PlaneTakeOff", "PlaneCrash", "PlaneCrash Sound",
            "DestinationTrigger", "StartAnimation", "EyesBlink" })
        {
            // Untagged root colliders named after the triggers BoatController checks.
            Zone(n);
        }
        GameObject helpColliders = Obj("HelpColliders");
        ui.helpColliders = helpColliders;
        foreach (string n in new[] { "CameraHelp", "SteerHelp", "RadarHelp", "StarHelp", "FuelHelp", "ParkHelp", "DestinationHelp", "BreakHelp" })
        {
            // The tutorial's step colliders, grouped under one parent the UI manager holds.
            Zone(n, helpColliders);
        }
        Zone("ThrottleHelp", helpColliders).AddComponent<CheckCollision>();
        Zone("CheckPoint1").AddComponent<CheckPointController>();
        Zone("CheckPoint2").AddComponent<CheckPointController>();
        // Pickups, and an obstacle for each tag that BoatController tells apart ("name tag").
        foreach (string z in new[] { "Medal1 Medal", "Medal2 Medal", "Medal3 Medal", "Fuel1 Fuel", "Fuel2 Fuel", "Buoy Bouy", "Ship Ai",
            "SmallBoat smallAi", "Pier ParkingArea", "Rock Untagged" })
        {
            // Each entry splits on its one space into a name and a tag. Example: "Fuel1 Fuel"
            // gives an object Fuel1 tagged Fuel, and "Buoy Bouy" is taken exactly as written.
            Zone(z.Split(' ')[0], null, z.Split(' ')[1]);
        }

        // The computer boat: still until BreakHelp, then round its five waypoints.
        GameObject ai = At(Zone("AiBoat", null, "Ai"), 100, 0, 0);
        // Drag and angular drag of 2, kept flat.
        Body(ai, 2, 2, Flat);
        ai.AddComponent<Boyant>();
        BoatController aiBoat = ai.AddComponent<BoatController>();
        // The private motor list is set through reflection; the AI boat gets an empty one.
        SetField(aiBoat, "m_motors", new List<GameObject>());
        aiBoat.particleMat = Mat("AiWake");
        aiBoat.reverseParticleMat = Mat("AiReverseWake");
        aiBoat._Particle = Obj("AiWakeSpray", ai);
        aiBoat._crackers = Obj("AiBlast", ai, false);
        for (int i = 0; i < 5; i++)
        {
            float a = i * 72 * Mathf.Deg2Rad;
            // Five points 72 degrees apart on a circle of radius 150 centred at (100, 0, 210).
            // Example: i = 0 gives (100, 0, 60), and i = 1 gives about (242.7, 0, 163.6).
            aiBoat.wayPoint[i] = At(Obj("WayPoint" + (i + 1)), 100 + 150 * Mathf.Sin(a), 0, 150 - 150 * Mathf.Cos(a) + 60);
        }
        aiBoat.enabled = false;
        // The UI manager gets the boat's object, not its controller.
        ui.aiBoat = ai;

        // Props.
        At(Obj("Radar"), 50, 10, 50).AddComponent<AutoRotate>().y_speed = 90;
        // One odd and one even light.
        Add<Light>("LightOdd").gameObject.AddComponent<BlinkingLight>().is_Odd = true;
        Add<Light>("LightEven").gameObject.AddComponent<BlinkingLight>();
        // The left bridge runs with is_negative set.
        Add<BridgeAnimation>("BridgeLeft").is_negative = true;
        Add<BridgeAnimation>("BridgeRight");
        Add<GearRotate>("Cog");

        GameObject cart = Obj("Cart");
        // The cart's two wheels are collider children.
        Zone("front wheel", cart);
        Zone("rear wheel", cart);
        GameObject rotBase = Obj("RotaterBase");
        // No constraints, but kinematic, so the base moves only when set by code.
        Body(rotBase, 0, 0, 0).isKinematic = true;
        GameObject group1 = Obj("Group1", rotBase);
        // The nesting is Group1, then Circle, then circleround.
        Obj("circleround", Obj("Circle", group1));
        Grouprotater rotater = Zone("Rotater").AddComponent<Grouprotater>();
        rotater.Rotateobject = group1;
        rotater.Rotaterparent = rotBase;
        // Turns Group1 by 90 degrees about y over 2.
        rotater.Axis = "y";
        rotater.Rotvalue = 90;
        rotater.Timetofinish = 2;
        rotater.Group1 = group1;
        rotater.Group2 = Obj("Group2");
        rotater.Diablecollidergrp = Zone("ColliderGroup");
        Zone("Flashend");

        GameObject bridge = Zone("Fallbridge");
        // The bridge and its falling deck are separate bodies, both frozen at start.
        Body(bridge, 0, 0, RigidbodyConstraints.FreezeAll);
        bridge.AddComponent<Fallbridge>().Fallingobject = Body(Obj("BridgeDeck"), 0, 0, RigidbodyConstraints.FreezeAll).transform;
        GameObject fallobj = Zone("Fallobj");
        GameObject gear = Zone("Gear");
        Falloncollision trap = gear.AddComponent<Falloncollision>();
        // The gear collider and the object it drops.
        trap.Fallobj = fallobj;
        trap.Gear = gear;
        trap.Axis = "z";
        trap.Value = 90;
        // The trigger's lift is a Loopmove object.
        Zone("LiftTrigger").AddComponent<enabellift>().Liftbase = Add<Loopmove>("Liftbase").gameObject;

        GameObject simple = At(Obj("boat"), -100, 0, 0);
        // The simple boat has drag 1 and angular drag 5, is kept flat and is steered by the
        // scene's wheel.
        Body(simple, 1, 5, Flat);
        simple.AddComponent<boat>()._steerControl = wheel;
    }

    public static void Player1(GameObject root)
    {
        // Builds onto the root the engine passes in; the "Player" tag marks it.
        root.tag = "Player";
        Body(root, 1, 2, Flat);
        root.AddComponent<BoxCollider>();
        root.AddComponent<Boyant>();
        AudioSource engine = root.AddComponent<AudioSource>();
        engine.clip = Clip("Engine");
        BoatController boat = root.AddComponent<BoatController>();
        boat.isPlayer = true;
        // Two motor children, set through reflection because the field is private.
        SetField(boat, "m_motors", new List<GameObject> { Obj("Motor1", root), Obj("Motor2", root) });
        // The engine clip plays through this source.
        SetField(boat, "m_boatAudioSource", engine);
        boat.particleMat = Mat("Wake");
        boat.reverseParticleMat = Mat("ReverseWake");
        // All four effect children start inactive.
        boat.blastEffect = Obj("Blast", root, false);
        boat._Particle = Obj("Splash", root, false);
        boat._crackers = Obj("Crackers", root, false);
        boat._fuelParticle = Obj("FuelSplash", root, false);
        // A collider child, apart from the one on the root.
        Zone("SpeedBoat", root);

        // The four views (behind, cabin, side, top), then the radar.
        CamSwitchManager cams = root.AddComponent<CamSwitchManager>();
        string[] views = { "BackCam", "CabinCam", "SideCam", "TopCam" };
        // offsets, aims and views share indexes: behind, cabin, side, top.
        Vector3[] offsets = { new Vector3(0, 6, -15), new Vector3(0, 3, 0), new Vector3(15, 5, 0), new Vector3(0, 40, -1) };
        Vector3[] aims = { new Vector3(0, 2, 0), new Vector3(0, 3, 10), new Vector3(0, 2, 0), Vector3.zero };
        cams.cameras = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Only BackCam, index 0, starts active. Its offset is both its start position and the
            // follow offset.
            GameObject cam = Obj(views[i], root, i == 0);
            cam.transform.localPosition = offsets[i];
            cam.AddComponent<Camera>();
            CameraController follow = cam.AddComponent<CameraController>();
            follow._Target = root.transform;
            follow._PositionOffset = offsets[i];
            follow._RotationOffset = aims[i];
            cams.cameras[i] = cam;
        }
        // The radar camera starts inactive.
        cams.RadarCam = Add<Camera>("RadarCam", root, false);
    }
}
