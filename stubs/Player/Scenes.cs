// The scenes' contents, as the Unity scene files would hold them (those files are not here): each
// builder creates only the GameObjects and components the game finds or looks up; the scene
// machinery then fills the serialized references. Art is blank.
using System.Reflection;
using Common.Managers.Audio;
using Common.Managers.Display;
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using Common.Managers.UI;
using CodeStage.AdvancedFPSCounter;
using m3core.v3.api;
using Modules.App.Context;
using Modules.App.Controller.Characters;
using Modules.App.Controller.Lobby;
using Modules.App.Controller.States;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Connection;
using Modules.App.Services.CrashHandler;
using Modules.App.Services.Network;
using Modules.App.Services.Resource.Colors;
using Modules.App.Services.Resource.Prefabs;
using Modules.App.Services.Resource.Prefabs.Const;
using Modules.App.Services.Resource.Sprites;
using Modules.App.Services.State;
using Modules.App.Services.Viber;
using Modules.Game.Setup;
using Modules.Map;
using Modules.Map.LevelNodes;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Animation = Spine.Animation;
using Event = Spine.Event;

public static class Scenes
{
    /// <summary>
    /// The map's locations and level nodes, as many as the bundled static data has.
    /// </summary>
    public const int Levels = 120;
    public const int Locations = 9;
    public const int LevelsPerLocation = 14;

    public static void Register()
    {
        SceneManager.RegisterBuilder(AppScenes.Preloader, () => new GameObject("Preloader").AddComponent<AppPreloader>());
        SceneManager.RegisterBuilder(AppScenes.App, BuildApp);
        SceneManager.RegisterBuilder(AppScenes.UI, () => new GameObject("UIManager").AddComponent<UIManager>());
        SceneManager.RegisterBuilder(AppScenes.Lobby, BuildLobby);
        Resources.Load<GameObject>("Prefabs/" + AppPrefabs.InGameFireworks).AddComponent<BoosterVFXControl>();
    }

    private static void BuildApp()
    {
        var context = new GameObject("AppContext");
        context.AddComponent<AppContext>();
        context.AddComponent<AppRoot>();
        Child<ScreenManager>(context);
        Child<EasyTouchInputManager>(context);
        Child<PoolManager>(context);
        Child<GameController>(context);
        Child<SpriteProvider>(context);
        Child<ColorProvider>(context);
        Child<PrefabProvider>(context);
        Child<NetworkService>(context);
        Child<ConnectionService>(context);
        Child<CrashHandlerService>(context);
        Child<ViberService>(context);
        Child<SoundManager>(context);
        Child<AFPSCounter>(context);
        var states = Child<StateManager>(context).gameObject;
        // A state's GameObject is active only while the state is (StateBase.SetActive).
        Child<MenuState>(states).gameObject.SetActive(false);
        Child<LoadingLobbyState>(states).gameObject.SetActive(false);
        Child<LobbyState>(states).gameObject.SetActive(false);
        Child<LoadingInGameState>(states).gameObject.SetActive(false);
        Child<InGameState>(states).gameObject.SetActive(false);
        var skeleton = Child<CatCharacterController>(context).gameObject.AddComponent<SkeletonAnimation>();
        skeleton.state.SkeletonData = new SkeletonData();
        skeleton.state.SkeletonData.Animations.Add(Boosted(CatCharacterAnimations.Boer, CatCharacterEvents.BoerAction));
        skeleton.state.SkeletonData.Animations.Add(Boosted(CatCharacterAnimations.Pick, CatCharacterEvents.PickAction));
        skeleton.state.SkeletonData.Animations.Add(Boosted(CatCharacterAnimations.TNT, CatCharacterEvents.TNTAction));
        skeleton.loop = true;
        skeleton.AnimationName = CatCharacterAnimations.Idle;
    }

    private static void BuildLobby()
    {
        var lobby = new GameObject("Lobby");
        lobby.AddComponent<LobbyController>();
        var map = Child<MapController>(lobby);
        lobby.AddComponent<MapInit>();
        var player = Child<PlayerController>(lobby);
        var nodesPanels = new GameObject[Locations];
        var stuff = new GameObject[Locations];
        var nodes = new NodeController[Levels];
        for (int location = 0; location < Locations; location++)
        {
            nodesPanels[location] = Child<RectTransform>(map.gameObject).gameObject;
            stuff[location] = Child<RectTransform>(map.gameObject).gameObject;
            for (int i = 0; i < LevelsPerLocation && location * LevelsPerLocation + i < Levels; i++)
            {
                var node = Child<NodeController>(nodesPanels[location]);
                Set(node, "_location", location);
                Set(node, "_nodesTextures", Sprites(3));
                Set(node, "_pathTextures", Sprites(2));
                Set(node, "_starsActive", Objects(node.gameObject, 3));
                Set(node, "_starsDisabled", Objects(node.gameObject, 3));
                var path = Objects(node.gameObject, 2);
                Set(node, "_pathGO", path);
                Set(node, "_pathImage", System.Array.ConvertAll(path, piece => piece.AddComponent<SpriteRenderer>()));
                Set(node, "_playerTransform", player.transform);
                nodes[location * LevelsPerLocation + i] = node;
            }
        }
        Set(map, "_backs", Sprites(Locations));
        Set(map, "_nodesPanelsGO", nodesPanels);
        Set(map, "_nodesPanels", System.Array.ConvertAll(nodesPanels, panel => (RectTransform)panel.transform));
        Set(map, "_stuffGO", stuff);
        Set(map, "_stuffPanels", System.Array.ConvertAll(stuff, panel => (RectTransform)panel.transform));
        Set(map, "_levelNodes", nodes);
        Set(map, "_contentLockers", new LockerController[0]);
    }

    private static T Child<T>(GameObject parent) where T : Component
    {
        var child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    private static GameObject[] Objects(GameObject parent, int count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject(parent.name + i);
            objects[i].transform.parent = parent.transform;
        }
        return objects;
    }

    private static Sprite[] Sprites(int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Resources.Load<Sprite>("Map/sprite_" + i);
        }
        return sprites;
    }

    /// <summary>
    /// Unity fills a component's serialized fields from the scene file when it loads the scene.
    /// This stub instead sets each private field by reflection, after the component has already
    /// been added.
    /// </summary>
    private static void Set(object owner, string field, object value)
    {
        owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
    }

    /// <summary>
    /// A booster animation whose event, half-way, lets the booster act.
    /// </summary>
    private static Animation Boosted(string animation, string action)
    {
        return new Animation(animation, AnimationState.DefaultDuration, new Event(AnimationState.DefaultDuration / 2, new EventData(action)));
    }
}
