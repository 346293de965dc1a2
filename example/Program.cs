// Runs the game, playing Unity's part over the stand-in in stubs/. It builds the scenes' objects as the
// scenes would, calls the lifecycle methods, routes input, contacts and animation events, and prints
// what the scripts compute.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays one fixed run over the stubs. Every scene load empties the object list, and the handler
// refills it with either a menu or the level. The statements after it then click Start, use the
// card and walk the leafboy. He swings until the first enemy dies, then walks into the second
// enemy until the level reloads. Host sends the lifecycle calls by name, and the loads counter is
// what tells the last loop that a reload came.
static void Say(string line) => System.Console.WriteLine(line);
static string At(Vector3 p) => $"({p.x:0.##}, {p.y:0.##})";

// Counts every scene load, menus included.
int loads = 0;
SceneManager.sceneLoaded += scene =>
{
    loads++;
    Say($"Scene {scene.name} loaded");
    if (scene.name == "Level")
        Host.BuildLevel();
    else
        Host.Make().AddComponent<MainMenu>().leveltoload = "Level";
};
Application.quitting += () => Say("Application.quitting raised: the game ends");
Random.InitState(7);

SceneManager.LoadScene("Menu");
Say("Menu: Start Game");
Object.FindObjectsOfType<MainMenu>()[0].StartGame();

// Only active objects are found, so the inactive room prefabs are left out.
var rooms = Object.FindObjectsOfType<Room>();
Say($"{rooms.Length} rooms at " + string.Join(" ", rooms.Select(r => At(r.transform.position))));

var card = Object.FindObjectsOfType<Mutations>()[0];
Say($"Card: \"{card.bonusDesc_p.text}\", \"{card.bonusDesc_e.text}\"");
card.RaiseStats();
var stats = Stats.GetInstance();
Say($"Card clicked: Leafboy ATK {stats.p_atk} DEF {stats.p_def} SPD {stats.p_spd}, "
    + $"Ennemies ATK {stats.e_atk} DEF {stats.e_def} SPD {stats.e_spd}; panel shown: {card.bonuses.activeSelf}");

var leafboy = Object.FindObjectsOfType<PlayerController>()[0];
Host.Walk(leafboy, Vector2.right, 10);
Say($"Leafboy walked to {At(leafboy.transform.position)}, facing "
    + (leafboy.GetComponent<SpriteRenderer>().flipX ? "right" : "left"));

var enemy = Object.FindObjectsOfType<EnnemyBehaviour>()[0];
// The first enemy is the one at x 2, which is created before the other, and a Frame after its life
// runs out sets isDead.
while (!enemy.ennemy_anim.GetBool("isDead"))
{
    // stopSword disables the hitbox, which also drops its contacts in Physics2D, so each swing
    // counts as a new hit.
    leafboy.lockMove();
    leafboy.gameObject.SendMessage("OnFire");
    Host.Frame();
    leafboy.stopSword();
    leafboy.unlockMove();
    Say($"Swing: the first enemy's life is {enemy.life}");
}
enemy.DeathAnim();
Say($"The first enemy is gone: {Object.FindObjectsOfType<EnnemyBehaviour>().Length} enemy left");

// level holds the count from before, so the loop runs until the next scene load.
for (int life = stats.p_life, level = loads; loads == level; )
{
    Host.Walk(leafboy, Vector2.left, 1);
    // A changed p_life means a new contact; walking back out lets the next approach count as new,
    // since only new contacts are reported.
    if (stats.p_life != life)
    {
        life = stats.p_life;
        Say($"Leafboy walked into the second enemy: p_life {life}");
        Host.Walk(leafboy, Vector2.right, 10);
    }
}
// stats still holds the Stats of the level before the reload, so the values come through
// GetInstance.
Say($"Level reloaded: p_life {Stats.GetInstance().p_life}, p_atk {Stats.GetInstance().p_atk}");

SceneManager.LoadScene("Menu");
Say("Menu: Exit Game");
Object.FindObjectsOfType<MainMenu>()[0].ExitGame();

public static class Host
{
    public static void All(string message)
    {
        // The list is taken first, so objects made while it is being handled, like the dungeon's
        // rooms, miss this message, and inactive prefabs get none.
        foreach (var o in Object.FindObjectsOfType<GameObject>())
            o.SendMessage(message);
    }
    public static void StartAll()
    {
        All("Awake");
        All("Start");
    }
    public static void Frame()
    {
        // A hit landed in Simulate is seen by Update in the same Frame.
        All("FixedUpdate");
        Physics2D.Simulate(Time.fixedDeltaTime);
        All("Update");
    }
    // Holds the move input for some frames, then lets it go.
    public static void Walk(PlayerController player, Vector2 direction, int frames)
    {
        player.gameObject.SendMessage("OnMove", new InputValue(direction));
        for (int i = 0; i < frames; i++)
            Frame();
        player.gameObject.SendMessage("OnMove", new InputValue(Vector2.zero));
    }
    public static GameObject Make(float x = 0, string tag = "Untagged")
    {
        var o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, 0);
        return o;
    }
    // Prefabs are assets, not in the scene: inactive here; their copies are live.
    static GameObject Prefab(string tag)
    {
        var o = Make(0, tag);
        o.SetActive(false);
        return o;
    }
    static GameObject RoomPrefab(float width, float height)
    {
        var o = Prefab("Room");
        o.AddComponent<Room>().size = new Vector2(width, height);
        return o;
    }
    public static PlayerController Player()
    {
        var leafboy = Make(0, "Player");
        leafboy.AddComponent<Rigidbody2D>();
        leafboy.AddComponent<BoxCollider2D>();
        leafboy.AddComponent<Animator>();
        leafboy.AddComponent<SpriteRenderer>();
        // With the leafboy at the origin, the -0.5 is also the sword's offset from him; its 0.6
        // trigger stays off until an attack.
        var sword = Make(-0.5f);
        sword.transform.parent = leafboy.transform;
        var hitbox = sword.AddComponent<BoxCollider2D>();
        hitbox.size = new Vector2(0.6f, 0.6f);
        hitbox.isTrigger = true;
        hitbox.enabled = false;
        var controller = leafboy.AddComponent<PlayerController>();
        controller.sword = sword.AddComponent<SwordAttack>();
        return controller;
    }
    public static EnnemyBehaviour Enemy(float x)
    {
        var o = Make(x, "Enemy");
        // A trigger box does not stop the leafboy's Cast, so he walks into the enemy and Simulate
        // reports the contact.
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        var enemy = o.AddComponent<EnnemyBehaviour>();
        enemy.ennemy_anim = o.AddComponent<Animator>();
        return enemy;
    }
    // The level scene: its objects with their public fields set as the Inspector would, then Awake and Start.
    public static void BuildLevel()
    {
        Make().AddComponent<Stats>();
        var map = Make().AddComponent<Create_Map>();
        // Sizes count cells of map.cell, as the tests measure them: 10 by 8 at 0.5 spans 5 by 4.
        map.room_list = new List<GameObject> { RoomPrefab(10, 8), RoomPrefab(14, 10) };
        map.hallway_h = Prefab("Hallway_h");
        map.hallway_v = Prefab("Hallway_v");
        map.door = Prefab("Door");
        map.cell = 0.5f;
        var card = Make().AddComponent<Mutations>();
        card.card = new BonusCard();
        card.bonuses = Make();
        card.effect_art = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        card.bonusImage_p = Make().AddComponent<Image>();
        card.bonusImage_e = Make().AddComponent<Image>();
        card.bonusDesc_p = Make().AddComponent<TMP_Text>();
        card.bonusDesc_e = Make().AddComponent<TMP_Text>();
        Player();
        Enemy(2);
        Enemy(-2);
        StartAll();
    }
}
