// Tests of the game's scripts, joined as example/ joins them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts with the previous test's objects
    /// cleared; the engine state is static, hence the tests run one at a time.
    /// </summary>
    public GameTests() => SceneManager.LoadScene("Test");

    [Fact]
    public void MainMenuStartsTheLevelAndExits()
    {
        string loaded = null;
        bool quit = false;
        SceneManager.sceneLoaded += scene => loaded = scene.name;
        Application.quitting += () => quit = true;
        var menu = Host.Make().AddComponent<MainMenu>();
        menu.leveltoload = "Level";
        menu.StartGame();
        Assert.Equal("Level", loaded);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        menu.ExitGame();
        Assert.True(quit);
    }

    static bool Near(float a, float b) => Math.Abs(a - b) < 1e-3f;

    // b stands beside a along (ux, uy), 1.6 from edge to edge, with the hallway halfway between.
    static bool Joined(Room a, Room b, int ux, int uy, float cell, GameObject[] halls)
    {
        Vector3 pa = a.transform.position, pb = b.transform.position;
        // Example: rooms 10 and 14 cells wide, with cell 0.5 and ux 1, give half 2.5 and step 2.5
        // + 1.6 + 3.5 = 7.6, with the hallway 3.3 right of a.
        float half = (ux != 0 ? a.size.x : a.size.y) / 2 * cell;
        float step = half + 1.6f + (ux != 0 ? b.size.x : b.size.y) / 2 * cell;
        string tag = ux != 0 ? "Hallway_v" : "Hallway_h";
        return Near(pb.x, pa.x + ux * step) && Near(pb.y, pa.y + uy * step)
            && halls.Any(h => h.tag == tag && Near(h.transform.position.x, pa.x + ux * (half + 0.8f))
                && Near(h.transform.position.y, pa.y + uy * (half + 0.8f)));
    }

    [Fact]
    public void DungeonLaysEveryRoomBesideAnotherWithAHallway()
    {
        var steps = new[] { (1, 0), (-1, 0), (0, 1), (0, -1) };
        for (int seed = 0; seed < 20; seed++)
        {
            SceneManager.LoadScene("Test");
            Random.InitState(seed);
            Host.BuildLevel();
            var map = Object.FindObjectsOfType<Create_Map>()[0];
            var rooms = Object.FindObjectsOfType<Room>();
            // Inactive prefabs are not found, so only placed hallways count.
            var halls = Object.FindObjectsOfType<GameObject>().Where(o => o.tag.StartsWith("Hallway")).ToArray();
            // rooms[0] is the first room created, since results follow creation order and the
            // prefabs are inactive.
            Assert.Equal(10, rooms.Length);
            Assert.Equal(9, halls.Length);
            Assert.Equal(new Vector3(0, 0), rooms[0].transform.position);
            foreach (var room in rooms.Skip(1))
                Assert.Contains(rooms, a => steps.Any(u => Joined(a, room, u.Item1, u.Item2, map.cell, halls)));
        }
    }

    [Fact]
    public void PlayerWalksSlidesAlongAWallAndStopsWhenLocked()
    {
        Host.Make().AddComponent<Stats>();
        var player = Host.Player();
        // A solid wall 1 wide and 10 high, centred at x 2, so its left edge is at 1.5.
        Host.Make(2).AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        Host.StartAll();
        var animator = player.GetComponent<Animator>();
        float step = Stats.GetInstance().p_spd * Time.fixedDeltaTime;

        Host.Walk(player, Vector2.right, 1);
        Assert.Equal(step, player.transform.position.x, 5);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(animator.GetBool("Jaja"));

        Host.Walk(player, Vector2.right, 50);
        float stop = player.transform.position.x;
        // The 1-wide player overlaps the wall once his centre passes 1, and a move into overlap is
        // refused, so he stops less than one step short of 1.
        Assert.InRange(stop, 0.9f, 1f);
        // The x part is blocked while y still gains a full step, so he slides along the wall.
        Host.Walk(player, new Vector2(1, 1), 1);
        Assert.Equal((stop, step), (player.transform.position.x, player.transform.position.y));

        player.lockMove();
        // While he is locked, move input does not move him.
        Host.Walk(player, new Vector2(0, 1), 1);
        Assert.Equal(step, player.transform.position.y, 5);
        player.unlockMove();
        Host.Walk(player, new Vector2(0, 1), 1);
        Assert.Equal(2 * step, player.transform.position.y, 5);
        // With the input released, a plain frame clears Jaja.
        Host.Frame();
        Assert.False(animator.GetBool("Jaja"));
    }

    [Fact]
    public void PlayerDeathReloadsTheLevel()
    {
        SceneManager.LoadScene("Level");
        string loaded = null;
        // It is subscribed after the load above, so only a later load sets it.
        SceneManager.sceneLoaded += scene => loaded = scene.name;
        Host.Make().AddComponent<Stats>();
        Host.Player();
        Host.StartAll();
        Host.Frame();
        Assert.Null(loaded);
        Stats.GetInstance().p_life = 0;
        Host.Frame();
        Assert.Equal("Level", loaded);
        // The reload cleared every object, and nothing rebuilds them here.
        Assert.Empty(Object.FindObjectsOfType<PlayerController>());
    }

    [Fact]
    public void SwordHitsTheEnemyOnTheSideThePlayerFaces()
    {
        Host.Make().AddComponent<Stats>();
        var player = Host.Player();
        player.transform.position = new Vector3(3, 0);
        var enemy = Host.Enemy(4.5f);
        Host.StartAll();
        var hitbox = player.sword.GetComponent<BoxCollider2D>();
        var renderer = player.GetComponent<SpriteRenderer>();

        renderer.flipX = true;
        player.gameObject.SendMessage("OnFire");
        Assert.True(hitbox.enabled);
        // Facing right, the sword must reach past 3.7, because its 0.6 box meets the enemy's
        // 1-wide box only when the centres are under 0.8 apart.
        Assert.True(player.sword.transform.position.x > 3.5f);
        Assert.True(player.GetComponent<Animator>().GetBool("isAttacking"));
        Physics2D.Simulate(Time.fixedDeltaTime);
        Assert.Equal(100 - Stats.GetInstance().p_atk, enemy.life);
        // Disabling the hitbox also drops its contact, so the next swing counts afresh.
        player.stopSword();
        Assert.False(hitbox.enabled);

        renderer.flipX = false;
        player.gameObject.SendMessage("OnFire");
        // Facing left, the sword sits at 2.5, two from the enemy, so the life stays at 80, which
        // is what the first hit left.
        Assert.Equal(2.5f, player.sword.transform.position.x, 3);
        Physics2D.Simulate(Time.fixedDeltaTime);
        Assert.Equal(80, enemy.life);
    }

    [Fact]
    public void EnemyTakesItsStatsHurtsThePlayerAndDies()
    {
        var stats = Host.Make().AddComponent<Stats>();
        // These are set before StartAll, so the enemy copies them as it starts.
        stats.e_life = 50;
        stats.e_atk = 7;
        stats.e_def = 3;
        stats.e_spd = 2;
        var player = Host.Player();
        var enemy = Host.Enemy(1.5f);
        Host.StartAll();
        Assert.Equal((50, 7, 3, 2f), (enemy.life, enemy.atk, enemy.def, enemy.spd));

        Host.Walk(player, Vector2.right, 20);
        // Twenty frames of overlap cost a single hit of 7, since only a new contact is reported.
        Assert.Equal(93, stats.p_life);
        // A solid box on the enemy makes a new contact that is not the player's, and the player
        // loses nothing.
        Host.Make(1.5f).AddComponent<BoxCollider2D>();
        Physics2D.Simulate(Time.fixedDeltaTime);
        Assert.Equal(93, stats.p_life);

        enemy.life = 0;
        // A Frame with no life left sets isDead; only DeathAnim removes the enemy.
        Host.Frame();
        Assert.True(enemy.ennemy_anim.GetBool("isDead"));
        enemy.DeathAnim();
        Assert.Empty(Object.FindObjectsOfType<EnnemyBehaviour>());
    }

    [Theory]
    [InlineData(7)] // a decrease
    [InlineData(13)] // a raise
    public void MutationCardChangesWhatItSays(int seed)
    {
        Random.InitState(seed);
        Host.BuildLevel();
        var card = Object.FindObjectsOfType<Mutations>()[0];
        var s = Stats.GetInstance();
        // Speeds are scaled by 10 so that, once rounded, a speed change of 0.3 reads as 3, the
        // number the text is expected to show.
        float[] Read() => new[] { s.p_atk, s.p_def, s.p_spd * 10, s.e_atk, s.e_def, s.e_spd * 10 };
        var before = Read();
        card.RaiseStats();
        var change = Read().Select((v, i) => (int)Math.Round(v - before[i])).ToArray();
        string[] names = { "ATK", "DEF", "SPD" };
        foreach (var (first, who, text, image) in new[] {
            (0, "Leafboy", card.bonusDesc_p.text, card.bonusImage_p), (3, "Ennemies", card.bonusDesc_e.text, card.bonusImage_e) })
        {
            // k is the place of the first changed stat among this side's three, and v is its
            // change.
            int k = Array.FindIndex(change, first, 3, c => c != 0) - first, v = change[first + k];
            Assert.Single(change.Skip(first).Take(3), c => c != 0);
            Assert.Equal($"{(v > 0 ? "Raises" : "Decreases")} {who} {names[k]} by {Math.Abs(v)}", text);
            // effect_art is indexed in ATK, DEF, SPD order.
            Assert.Same(card.effect_art[k], image.sprite);
        }
        Assert.False(card.bonuses.activeSelf);
    }
}
