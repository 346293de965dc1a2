/*
 * Rolls one random stat change for the player and one for the enemies, then shows both on a card
 * and applies them when RaiseStats is called. Start decides a single sign for both changes, picks
 * each stat, sets the matching icon, and writes the descriptions. RaiseStats relies on the choices
 * made in Start. Called before Start, the stat indices are still 0 and nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mutations : MonoBehaviour
{
    private Stats stats;
    public BonusCard card;
    public GameObject bonuses;
    public List<Sprite> effect_art;

    private int statToChange_p;
    private int changeValue_p;
    private int statToChange_e;
    private int changeValue_e;
    /// <summary>
    /// 0 means both changes raise stats, 1 means both lower them.
    /// </summary>
    private int negative;
    private string displayStat_p;
    private string displayStat_e;

    public TMP_Text bonusDesc_p;
    public TMP_Text bonusDesc_e;

    public Image bonusImage_p;
    public Image bonusImage_e;
    void Start()
    {
        negative = Random.Range(0, 2);

        stats = Stats.GetInstance();
        PlayerMutation();
        EnnemyMutation();
        DisplayMutation();
    }
    private void PlayerMutation()
    {
        // The integer Range excludes its maximum, so this gives 1–3, the raise gives 1–5 and the
        // decrease gives −5 to −1.
        statToChange_p = Random.Range(1, 4);
        if (negative == 0)
            changeValue_p = Random.Range(1, 6);
        else 
            changeValue_p = Random.Range(-5, 0);

        if (statToChange_p == 1)
        {
            displayStat_p = "ATK";
            // effect_art needs at least three sprites, ordered ATK, DEF, SPD.
            bonusImage_p.sprite = effect_art[0];
        }
        if (statToChange_p == 2)
        {
            displayStat_p = "DEF";
            bonusImage_p.sprite = effect_art[1];
        }
        if (statToChange_p == 3)
        {
            displayStat_p = "SPD";
            bonusImage_p.sprite = effect_art[2];
        }

    }
    private void EnnemyMutation()
    {
        statToChange_e = Random.Range(1, 4);
        if (negative == 0)
            changeValue_e = Random.Range(1, 6);
        else
            changeValue_e = Random.Range(-5, 0);

        if (statToChange_e == 1)
        {
            displayStat_e = "ATK";
            bonusImage_e.sprite = effect_art[0];
        }
        if (statToChange_e == 2)
        {
            displayStat_e = "DEF";
            bonusImage_e.sprite = effect_art[1];
        }
        if (statToChange_e == 3)
        {
            displayStat_e = "SPD";
            bonusImage_e.sprite = effect_art[2];
        }
    }
    private void DisplayMutation()
    {
        if (negative == 0)
        {
            card.P_bonusdesc = "Raises Leafboy " + displayStat_p + " by " + changeValue_p;
            card.E_bonusdesc = "Raises Ennemies " + displayStat_e + " by " + changeValue_e;
        }    
        else
        {
            // The value is negated so the text shows a positive amount, for example "by 3" for −3.
            card.P_bonusdesc = "Decreases Leafboy " + displayStat_p + " by " + (-changeValue_p);
            card.E_bonusdesc = "Decreases Ennemies " + displayStat_e + " by " + (-changeValue_e);
        }
        bonusDesc_p.text = card.P_bonusdesc;
        bonusDesc_e.text = card.E_bonusdesc;
    }
    public void RaiseStats()
    {
        if (statToChange_p == 1)
            stats.p_atk += changeValue_p;
        if (statToChange_p == 2)
            stats.p_def += changeValue_p;
        if (statToChange_p == 3)
            stats.p_spd += changeValue_p / 10f;

        if (statToChange_e == 1)
            stats.e_atk += changeValue_e;
        if (statToChange_e == 2)
            stats.e_def += changeValue_e;
        if (statToChange_e == 3)
            stats.e_spd += changeValue_e / 10f;

        // Hiding the bonus panel ends the choice.
        bonuses.SetActive(false);

    }
}
