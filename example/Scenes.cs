// The game's scenes, built in code as Unity would load them from the scene files: the real scripts, blank
// placeholders where a scene holds art or plain objects (named Script.field, an array's items Script.field[i],
// inactive unless the scene shows them), and the scene data: prices, rewards, delays and places.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each builder below runs inside Engine.Flush with its building flag set, so no Awake runs while
/// fields are being filled. Flush wakes the active objects only after the builder returns, so Awake
/// sees the values set here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The keys are the names that LoadLevel is given. Flush builds a scene only when its name is
    /// found here, so an unregistered name loads an empty scene that keeps only the persistent
    /// objects.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["CharSelection"] = CharSelection;
        Engine.Scenes["Menu"] = () => Script<NewButtonActionsScript>();
        Engine.Scenes["GamePlay"] = GamePlay;
        Engine.Scenes["GameManagerMultiPlayer"] = Race;
    }

    /// <summary>The persistent objects that the game's first scene creates.</summary>
    public static void Persistent()
    {
        // Called from the Session constructor, outside any scene build, so each script's Awake
        // runs as soon as it is added, before the fields below are set. AdsManager, Purchaser and
        // PlayGameServicesHandler each call DontDestroyOnLoad there, so Flush keeps them on every
        // scene load.
        var ads = Script<AdsManager>();
        ads.levelCompleteAdDelay = 3;
        ads.levelFailAdDelay = 2;
        ads.coinsReward = 500;
        ads.rateUrl = "market://details?id=game";
        Script<Purchaser>();
        var games = Script<PlayGameServicesHandler>();
        games.leaderboardId = "leaderboard_cash";
        // UnlockAchievement looks an achievement up by index in this array, so its valid indices
        // are 0 to 4.
        games.achievementIds = new[] { "achievement_3_ramps", "achievement_5_ramps", "achievement_7_ramps", "achievement_9_ramps", "achievement_11_ramps" };
    }

    /// <summary>
    /// The object is named after the script's type, e.g. AdsManager, the name that Session's send
    /// and touch commands use. It is active, so GameObject.Find can reach it.
    /// </summary>
    static T Script<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    static T Trigger<T>() where T : Component
    {
        var script = Script<T>();
        // Session.Touch sends OnTriggerEnter only when the trigger's collider is enabled or
        // absent, and this box starts enabled.
        script.gameObject.AddComponent<BoxCollider>();
        return script;
    }

    static GameObject Blank(string name, bool active = false)
    {
        var g = new GameObject(name, typeof(RectTransform));
        // Inactive by default, so GameObject.Find and Wake skip it until On or a script activates
        // it.
        g.SetActive(active);
        return g;
    }

    static GameObject[] Blanks(string name, int count) => Enumerable.Range(0, count).Select(i => Blank(name + "[" + i + "]")).ToArray();

    static void On(params GameObject[] objects)
    {
        foreach (var g in objects) g.SetActive(true);
    }

    /// <summary>
    /// Gives the placeholder in the form the field needs: the GameObject itself, its transform for
    /// Transform and RectTransform fields (Blank's transform is already a RectTransform), or else a
    /// new component of the field's type.
    /// </summary>
    static Object Part(GameObject g, Type type) =>
        type == typeof(GameObject) ? g : typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AddComponent(type);

    /// <summary>Gives each public object field of the script that the scene left empty a placeholder; arrays get count items.</summary>
    static void Fill(Component script, int count = 1)
    {
        // DeclaredOnly skips fields inherited from a base class, and non-public fields are not
        // seen, so neither kind is filled.
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            // A field the scene already set is left alone, even an array shorter than count.
            // Fields whose type is not a UnityEngine.Object, such as numbers, strings and vectors,
            // are never filled.
            if (field.GetValue(script) != null || !typeof(Object).IsAssignableFrom(type)) continue;
            var name = script.GetType().Name + "." + field.Name;
            if (!field.FieldType.IsArray)
            {
                field.SetValue(script, Part(Blank(name), type));
                continue;
            }
            // Every empty array of the script gets the same count. E.g. Fill(init, 18) gives each
            // one eighteen items, CharInit.field[0] to CharInit.field[17].
            var items = Array.CreateInstance(type, count);
            for (int i = 0; i < count; i++) items.SetValue(Part(Blank(name + "[" + i + "]"), type), i);
            field.SetValue(script, items);
        }
    }

    static GameObject Car(string name)
    {
        // Engine.Asset then takes the car and its child out of Engine's object list, so the prefab
        // itself is never woken, found or destroyed by a scene load; only its clones from
        // Instantiate take part.
        var car = new GameObject(name) { tag = "Player" };
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        new GameObject("All Audio Sources").transform.parent = car.transform;
        return Engine.Asset(car);
    }

    static void CharSelection()
    {
        var list = Script<HorizontalScrollSnap>();
        list.panel = (RectTransform)Blank("HorizontalScrollSnap.panel", true).transform;
        list.centre = (RectTransform)Blank("HorizontalScrollSnap.centre", true).transform;
        // Button 0 at x 0, then a button every 400 units, children of the panel.
        list.bttn = Enumerable.Range(0, 9).Select(i =>
        {
            var button = Blank("HorizontalScrollSnap.bttn[" + i + "]", true);
            button.transform.parent = list.panel;
            ((RectTransform)button.transform).anchoredPosition = new Vector2(400 * i, 0);
            return button.AddComponent<Button>();
        }).ToArray();
        list.charPrices = new[] { 0, 1000, 2000, 3000, 4000, 5000, 6000, 8000 };
        // Set before Fill, so CharSets keeps its four items while Fill gives the script's other
        // empty arrays eight.
        list.CharSets = Blanks("HorizontalScrollSnap.CharSets", 4);
        Fill(list, 8);
        On(list.CharSets[0], list.RightBtn, list.charactersObj);
    }

    static void GamePlay()
    {
        var init = Script<CharInit>();
        init.maxPlayersPerRoom = 2;
        init.buildVersion = "1";
        init.charPostoInst = new[] { new Vector3(0, 0, 5), new Vector3(0, 0, 10) };
        // The player's car stands in vehicle class 1; the characters are models under the player's root.
        init.AllVehiclesClasses = Blanks("CharInit.AllVehiclesClasses", 3);
        // Tagged Player, but inactive in the hierarchy until AllVehiclesClasses[0] is active.
        // Session.Touch without a second name takes the first active Player-tagged object in
        // creation order.
        var car = init.playerVehicle = new GameObject("CharInit.playerVehicle") { tag = "Player" };
        car.transform.parent = init.AllVehiclesClasses[0].transform;
        car.AddComponent<Rigidbody>();
        init.rootOfPlayer = Blank("CharInit.rootOfPlayer", true);
        init.rootOfPlayer.AddComponent<RCC_EnterExitPlayer>().vehicle = car;
        init.AllChars = Blanks("CharInit.AllChars", 8);
        foreach (var character in init.AllChars)
        {
            character.tag = "Player";
            character.transform.parent = init.rootOfPlayer.transform;
        }
        init.CharPos = Blank("CharInit.CharPos").transform;
        init.CharPos.position = new Vector3(40, 0, 8);
        init.characterControls = Blank("CharInit.characterControls", true);
        Fill(init, 18);
        On(init.car1);

        var camera = Script<RCC_Camera>();
        var dashboard = Script<RCC_DashboardInputs>();
        dashboard.carController = car.AddComponent<RCC_CarControllerV3>();
        var starter = Script<RVehicleStarter>();
        // Set during the build, before RVehicleStarter.Awake reads it, so Awake maps the name C1
        // to index 0 in vehvalues.
        starter.vehicleprefabs = new[] { Car("C1") };
        Fill(starter);
        var tutorial = Script<TutorialManagerScript>();
        Fill(tutorial);
        On(tutorial.controls);

        var arrival = Trigger<InitTrigger>();
        // The arrival trigger shares the dashboard, camera, controls and characters with the other
        // scripts rather than getting placeholders of its own.
        arrival.Rcc_Canvas = dashboard.gameObject;
        arrival.RccCamera = camera.gameObject;
        arrival.CharacterControl = init.characterControls;
        arrival.AllChars = init.AllChars;
        Fill(arrival, 3);
        // Fill made CharPos three placeholder transforms, placed here at x 50, 60 and 70.
        for (int i = 0; i < 3; i++) arrival.CharPos[i].position = new Vector3(50 + 10 * i, 0, 0);

        var ride = Trigger<MakeAnimTrueScript>();
        ride.objToAnim = Blank("MakeAnimTrueScript.objToAnim", true);
        ride.objToAnim.AddComponent<Animator>().enabled = false;
        ride.controlsObj = dashboard.gameObject;
        ride.height = 4;
        ride.dist = 12;

        var boom = Trigger<Explosion>();
        boom.ExplosionOBj = Blank("Explosion.ExplosionOBj");
        boom.ExplosionOBj.transform.parent = boom.transform;

        var challenge = Trigger<NewChallengeModeControllerScript>();
        challenge.carControllers = dashboard.gameObject;
        Fill(challenge);
        On(challenge.challengeObj, challenge.currentRamp, challenge.currentRampControllers);
        Trigger<ChallengeModeLCControllerScript>();
        Trigger<ChallengeModeLFControllerScript>();
        Trigger<CompleteTriggerCheckerScript>().timeToCallLcPage = 2;
        Trigger<FailTriggerChecketScript>();

        var clear = Script<NewLCManagerScript>();
        clear.controlsCanvas = dashboard.gameObject;
        // Ramp n pays 500 (n + 1) cash; ShowFinalLc reads entry 18 before it caps the count at 18.
        clear.completeCash = Enumerable.Range(1, 19).Select(n => 500 * (n + 1)).ToArray();
        Fill(clear, 2);
        // The array is passed as On's params array, so each of its two items is activated.
        On(clear.allBgSounds);
        var fail = Script<NewLFManagerScript>();
        fail.controlsCanvas = dashboard.gameObject;
        fail.characterControls = init.characterControls;
        fail.allBgSounds = clear.allBgSounds;
        Fill(fail);
    }

    static void Race()
    {
        var race = Script<GameManagerMultiPlayer>();
        race.gameObject.AddComponent<PhotonView>();
        race.RCC_Camera = Script<RCC_Camera>();
        race.defaultPlayerPrefab = new[] { RaceCar("Car1"), RaceCar("Car2") };
        race.spawnpoints = Blanks("GameManagerMultiPlayer.spawnpoints", 2);
        race.spawnpoints[1].transform.position = new Vector3(6, 0, 0);
        Fill(race);
        On(race.rcc_Canvas);
        Trigger<CompleteTriggerCheckerMultiPlayer>().gameObject.AddComponent<PhotonView>();
    }

    static GameObject RaceCar(string name)
    {
        var car = Car(name);
        // The prefab's view has isMine false. PhotonNetwork.Instantiate sets it true on this
        // player's clone, while the clone made by OpponentJoins keeps false, so CheckForComnplete
        // shows the complete page for the player's car and the fail page for the opponent's.
        car.AddComponent<PhotonView>();
        car.AddComponent<PlayerCarMultiPlayer>();
        // The key is the name passed to PhotonNetwork.Instantiate. The dictionary outlives
        // Engine.Reset, and loading the race again replaces both entries.
        return PhotonNetwork.Prefabs[name] = car;
    }
}
