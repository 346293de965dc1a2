/*
 * Generates a dungeon in two passes over a square grid of 2×nb_room cells. Start repeatedly clears
 * the grid and runs map_format from the centre cell until enough rooms are carved or 50 tries
 * pass. map_format grows a random tree by recursion and marks each used cell nonzero.
 * map_generator then walks the nonzero cells from the centre, places a room prefab in each, and
 * joins each room to its parent with a hallway. The cond and give arrays are shared state and must
 * stay index-aligned, so the check at index i matches the offset at index i.
 */
using System.Collections.Generic;
using UnityEngine;

public class Create_Map : MonoBehaviour
{
    /// <summary>
    /// Tells whether the neighbour of (x, y) in one direction is inside the grid and still empty
    /// (0).
    /// </summary>
    public delegate bool FunctionPtr(int x, int y);
    /// <summary>
    /// Returns the grid offset of the direction whose check sits at the same index.
    /// </summary>
    public delegate Vector2Int Giver();

    public List<GameObject> room_list;
    public int nb_room = 10;
    public GameObject hallway_h;
    public GameObject hallway_v;
    public GameObject door;

    private int[,] map;
    /// <summary>
    /// Both arrays are shuffled in place by map_format, so their order changes between calls.
    /// </summary>
    private FunctionPtr[] cond = new FunctionPtr[4];
    private Giver[] give = new Giver[4];

    public float cell;
    void map_generator(int x, int y, GameObject prev_room, char pos)
    {
        GameObject room = Instantiate(room_list[Random.Range(0, room_list.Count)]);
        Room prev = null;
        Room actual = room.GetComponent<Room>();

        // Zeroing the cell marks it as placed, so the neighbour tests below never visit it twice.
        map[x, y] = 0;

        if (prev_room == null)
        {
            room.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            prev = prev_room.GetComponent<Room>();
            GameObject hallway;
            if (pos == 'u' || pos == 'd')
                hallway = Instantiate(hallway_v);
            else
                hallway = Instantiate(hallway_h);
            hallway.transform.position = prev_room.transform.position;
            room.transform.position = prev_room.transform.position;
            if (pos == 'u')
            {
                // 'u' moves along +x in world space. With prev.size.x 4, cell 1 and a new room
                // width of 6, the hallway sits 2 + 0.8 = 2.8 from the previous centre and the new
                // room sits 2 + 1.6 + 3 = 6.6.
                hallway.transform.position += new Vector3(prev.size.x / 2 * cell + 0.8f, 0);
                room.transform.position += new Vector3(prev.size.x / 2 * cell + 1.6f + (actual.size.x / 2 * cell), 0);
            }
            else if (pos == 'd')
            {
                hallway.transform.position -= new Vector3(prev.size.x / 2 * cell + 0.8f, 0);
                room.transform.position -= new Vector3(prev.size.x / 2 * cell + 1.6f + (actual.size.x / 2 * cell), 0);
            }
            else if (pos == 'r')
            {
                // 'r' and 'l' move along world y, using the room heights.
                hallway.transform.position += new Vector3(0, prev.size.y / 2 * cell + 0.8f);
                room.transform.position += new Vector3(0, prev.size.y / 2 * cell + 1.6f + (actual.size.y / 2 * cell));
            }
            else if (pos == 'l')
            {
                hallway.transform.position -= new Vector3(0, prev.size.y / 2 * cell + 0.8f);
                room.transform.position -= new Vector3(0, prev.size.y / 2 * cell + 1.6f + (actual.size.y / 2 * cell));
            }
        }
        
        // Nonzero cells are carved rooms (a branch count, or -1 for a leaf), so these calls visit
        // exactly the tree map_format built.
        if (x + 1 < nb_room * 2 && map[x + 1, y] != 0)
            map_generator(x + 1, y, room, 'u');
        // The test is > 0, so index 0 is never entered in either axis.
        if (x - 1 > 0 && map[x - 1, y] != 0)
            map_generator(x - 1, y, room, 'd');
        if (y + 1 < nb_room * 2 && map[x, y + 1] != 0)
            map_generator(x, y + 1, room, 'r');
        if (y - 1 > 0 && map[x, y - 1] != 0)
            map_generator(x, y - 1, room, 'l');
    }
    bool check_up(int x, int y)
    {
        return x + 1 < nb_room * 2 && map[x + 1, y] == 0;
    }
    Vector2Int give_up()
    {
        return new Vector2Int(1, 0);
    }
    bool check_down(int x, int y)
    {
        return x - 1 > 0 && map[x - 1, y] == 0;
    }
    Vector2Int give_down()
    {
        return new Vector2Int(-1, 0);
    }
    bool check_right(int x, int y)
    {
        return y + 1 < nb_room * 2 && map[x, y + 1] == 0;
    }
    Vector2Int give_right()
    {
        return new Vector2Int(0, 1);
    }
    bool check_left(int x, int y)
    {
        return y - 1 > 0 && map[x, y - 1] == 0;
    }
    Vector2Int give_left()
    {
        return new Vector2Int(0, -1);
    }
    /// <summary>
    /// Carves one branch of the room tree and returns the updated count of rooms carved so far. p
    /// is the depth.
    /// </summary>
    int map_format(int x, int y, int gen_room, int p)
    {
        int path = 0;
        FunctionPtr swap;
        Giver giving;

        Vector2Int coords;

        int random_switch1 = Random.Range(0, 4);
        int random_switch2 = Random.Range(0, 4);
        int random_switch3 = Random.Range(0, 4);
        int random_switch4 = Random.Range(0, 4);

        // This holds the branch target. At p = 0 the range is (3, 4), giving 3, and at p = 1 it is
        // (1, 2), giving 1. The nonzero value also makes this cell count as occupied to the deeper
        // calls.
        map[x,y] = Random.Range(3 / (p + 1), 4 - p * 2);
        // The two random swaps apply the same indices to cond and give, which shuffles the
        // direction order while keeping each check paired with its offset.
        swap = cond[random_switch1];
        cond[random_switch1] = cond[random_switch2];
        cond[random_switch2] = swap;

        giving = give[random_switch1];
        give[random_switch1] = give[random_switch2];
        give[random_switch2] = giving;

        swap = cond[random_switch3];
        cond[random_switch3] = cond[random_switch4];
        cond[random_switch4] = swap;

        giving = give[random_switch3];
        give[random_switch3] = give[random_switch4];
        give[random_switch4] = giving;

        // The loop stops after four directions, once the target is met, or once the global room
        // limit is reached.
        for (int i = 0; i < 4 && path < map[x, y] && gen_room < nb_room; i++)
        {
            if (cond[i](x, y))
            {
                coords = give[i]();
                path++;
                gen_room++;
                // The recursive call returns the total count, so rooms carved deep in the tree are
                // not lost.
                gen_room = map_format(x + coords.x, y + coords.y, gen_room, p + 1);
            }
        }
        // The target is replaced by the real branch count. A leaf becomes -1 so it stays nonzero
        // and is still recognised as a room.
        map[x, y] = path;
        if (map[x,y] == 0)
            map[x, y] = -1;
        return gen_room;
    }
    void Start()
    {
        int gen_room = 0;
        int retry = 0;
        map = new int[nb_room * 2,nb_room * 2];

        cond[0] = check_up;
        give[0] = give_up;
        cond[1] = check_down;
        give[1] = give_down;
        cond[2] = check_left;
        give[2] = give_left;
        cond[3] = check_right;
        give[3] = give_right;
        // The centre room is never counted. Stopping at gen_room ≥ nb_room − 1 therefore means at
        // least nb_room rooms, for example 9 counted plus the centre when nb_room is 10.
        while (gen_room < nb_room - 1 && retry < 50)
        {
            gen_room = 0;
            for (int x = 0; x < nb_room * 2; x++)
            {
                for (int y = 0; y < nb_room * 2; y++)
                {
                    map[x, y] = 0;
                }
            }
            gen_room = map_format(nb_room, nb_room, gen_room, 0);
            retry++;
        }
        // Placement runs once, on the last layout produced, even if all 50 tries fell short.
        map_generator(nb_room, nb_room, null, 'x');
    }
}
