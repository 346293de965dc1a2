/*
 * A ScriptableObject asset holding a description and a sprite for each of two sides.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New bonus", menuName = "Bonus")]
public class BonusCard : ScriptableObject
{
    public string P_bonusdesc;
    public string E_bonusdesc;

    public Sprite bonusSprite_p;
    public Sprite bonusSprite_e;
}
