/*
 * Builds the MainMenu and Game scenes in code and registers each builder under its scene name, for
 * the engine to run when that scene loads. Builders run while the engine holds back activation, so
 * every field set below is in place before any Awake; afterwards the engine wakes the new root
 * objects and skips prefabs. The Game builder makes a follower prefab, a GameManager, a player and
 * three AI leaders with follower slots and indicators, a camera and the UI. Both scenes share
 * Common.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>Builds the two scenes as Unity would load them from their files: the objects, their
/// components and the values set in the inspector.</summary>
public static class Scenes
{
    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.Register("MainMenu", MainMenuScene);
        UnityEngine.SceneManagement.SceneManager.Register("Game", GameScene);
    }

    /// <summary>
    /// Only x and z are set and y stays 0. The position is set after the parent, so it is relative
    /// to that parent. With active false the object is hidden, which keeps its scripts from waking
    /// or updating until it is shown.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, z);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent) => Obj(name, parent).AddComponent<Text>();

    static void MainMenuScene()
    {
        var canvas = Obj("Canvas");
        var menu = canvas.AddComponent<MainMenu>();
        menu.Menu = Obj("Menu", canvas.transform);
        menu.Loading = Obj("Loading", canvas.transform);
        var ad = Obj("AdPage", canvas.transform);
        var page = ad.AddComponent<MenuAdPage>();
        page.MenuAdImg = ad.AddComponent<Image>();
        page.CloseBtn = Obj("Close", ad.transform);
        Common(canvas.transform);
        Obj("ScreenShot").AddComponent<takeScreenShot>();
    }

    /// <summary>The sound toggle, the music and exitGame, in both scenes.</summary>
    static exitGame Common(Transform canvas)
    {
        var toggle = Obj("Sound", canvas).AddComponent<sound>();
        toggle.playIng = Obj("PlayIng", toggle.transform);
        toggle.mute = Obj("Mute", toggle.transform);
        var music = Obj("Music");
        music.AddComponent<bgmusic>().AudioSource = music.AddComponent<AudioSource>();
        // Returned so GameScene can set its ga field; MainMenuScene ignores it.
        return Obj("ExitGame").AddComponent<exitGame>();
    }

    static void GameScene()
    {
        // The true flag makes this an asset: it and its children stay out of frames, Find and
        // Activate, and serve only as the original that Instantiate copies.
        var prefab = new GameObject("Follower", true);
        var follower = prefab.AddComponent<Follower>();
        follower.speed = 10;
        // Overlap is tested on X and Z only: a follower of radius 0.5 and a leader of radius 2
        // touch when their centres are less than 2.5 apart.
        prefab.AddComponent<CapsuleCollider>().radius = 0.5f;
        follower.thisNavmeshAgent = prefab.AddComponent<NavMeshAgent>();
        var body = Obj("Body", prefab.transform);
        body.AddComponent<Animator>();
        follower.thisMeshrenderer = body.AddComponent<MeshRenderer>();
        follower.thisMeshrenderer.material = new Material { name = "Free" };
        follower.Heart = Obj("Heart", prefab.transform, active: false);

        var manager = Obj("GameManager").AddComponent<GameManager>();
        // The prefab goes into a private field by reflection, as the inspector would set it; if
        // GameManager has no such field, GetField returns null and this line throws.
        typeof(GameManager).GetField("_prefabShips", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, prefab);
        manager.HeartObj = new GameObject("Heart", true);
        // Four spawn points at the corners, as children of the manager: i from 0 to 3 gives
        // (-40,-40), (40,-40), (-40,40) and (40,40).
        for (int i = 0; i < 4; i++) Obj("SpawnPoint", manager.transform, i % 2 == 0 ? -40 : 40, i < 2 ? -40 : 40);

        // NumOfShip is read before GameManager's Awake has run, so the slot count is whatever it
        // gives on a freshly constructed manager.
        var player = Leader("Player", 0, 0, true, manager.NumOfShip, out var slots, out var indicator);
        var control = player.AddComponent<PlayerController>();
        control.movementSpeed = 8;
        control.FollowerPosition = slots;
        control.IndicatorArea = indicator;
        control.xinshou = Obj("Xinshou", player.transform, active: false);
        manager.playercontrol = control;
        manager.topone.Add(player);
        manager.aicharacter = new AICharacter[3];
        manager.aifollower = new int[3];
        for (int i = 0; i < 3; i++)
        {
            // The rivals stand at (-30,0), (0,30) and (30,0) for i of 0, 1 and 2, and are named
            // AiCharacter1 to AiCharacter3.
            var rival = Leader("AiCharacter" + (i + 1), i == 1 ? 0 : (i - 1) * 30, i == 1 ? 30 : 0, false, manager.NumOfShip, out slots, out indicator);
            rival.AddComponent<NavMeshAgent>().speed = 4;
            var ai = manager.aicharacter[i] = rival.AddComponent<AICharacter>();
            ai.movementSpeed = 2;
            ai.FollowerPosition = slots;
            ai.IndicatorArea = indicator;
            manager.topone.Add(rival);
        }

        var camera = Obj("Main Camera").AddComponent<camFollower>();
        camera.target = player.transform;
        camera.positionOffset = new Vector3(0, 30, -20);

        var canvas = Obj("Canvas");
        var ui = canvas.AddComponent<InGameUI>();
        ui.maxgameTime = 90;
        ui.HUDUi = Obj("HUDUi", canvas.transform);
        ui.TimeText = Label("TimeText", ui.HUDUi.transform);
        ui.followercoun = Label("followercoun", ui.HUDUi.transform);
        ui.DefeatUI = Obj("DefeatUI", canvas.transform);
        ui.WinText = Obj("WinText", ui.DefeatUI.transform);
        ui.DefeatText = Obj("DefeatText", ui.DefeatUI.transform);
        ui.PlayerRanks = Label("PlayerRanks", ui.DefeatUI.transform);
        Obj("Restart", ui.DefeatUI.transform);
        Obj("Home", ui.DefeatUI.transform);
        ui.PlayerKills = Label("PlayerKills", canvas.transform);
        ui.First = Label("First", canvas.transform);
        ui.Second = Label("Second", canvas.transform);
        ui.Third = Label("Third", canvas.transform);
        var icon = Obj("Icon", canvas.transform);
        icon.AddComponent<Image>();
        icon.AddComponent<ShowInGameIcon>();
        Common(canvas.transform).ga = Obj("Tutorial", canvas.transform, active: false);
    }

    /// <summary>A leader: its collider, a first child body with its own material, a slot for every
    /// follower it could gather, and its indicator, a separate object kept on it by spawner.</summary>
    static GameObject Leader(string name, float x, float z, bool isplayer, int followers, out List<Transform> slots, out GameObject indicator)
    {
        var leader = Obj(name, null, x, z);
        leader.AddComponent<CapsuleCollider>().radius = 2;
        Obj("Body", leader.transform).AddComponent<MeshRenderer>().material = new Material { name = name };
        slots = new List<Transform>();
        for (int i = 0; i < followers; i++)
        {
            // Slots lie on a spiral with radius 1.5 + 0.5√i and 2.4 radians per step. So i 0 sits
            // at (1.5, 0), and i 4, at radius 2.5 and angle 9.6, sits near (-2.46, -0.44). As
            // children of the leader, the slots move with it.
            float r = 1.5f + 0.5f * MathF.Sqrt(i), angle = i * 2.4f;
            slots.Add(Obj("Slot", leader.transform, r * MathF.Cos(angle), r * MathF.Sin(angle)).transform);
        }
        indicator = Obj(name + "Indicator");
        indicator.AddComponent<spawner>().target = leader.transform;
        leader.AddComponent<Counter>().isplayer = isplayer;
        return leader;
    }
}
