/*
 * Stores only a room's size; Start and Update do nothing.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public Vector2 size;
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
