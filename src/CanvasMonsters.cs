/*
 * Drives a world-space display over a character. It turns to match the camera each frame, colours
 * and fills a health bar, and spawns short-lived damage numbers. It also shows equipped runes in
 * five slots and reveals the health and mana containers when a battle starts.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CanvasMonsters : MonoBehaviour
{
    public Transform containerDaño;
    public GameObject containerVida;
    public GameObject containerMana;
    public GameObject prefabDamage;

    public float duracionDaño;
    public Image fillAmount;
    public Image manaBar;

    public Image[] imgRunes = new Image[5];
    private Rune[] runes = new Rune[5];
    public Sprite runeBase;

    void Update()
    {
        // Copying the camera's forward vector makes the canvas face the same way as the camera,
        // rather than toward the camera's position.
        transform.forward = Camera.main.transform.forward;
    }

    private void OnEnable()
    {
        EventManager.GEventStartBattle += BattleStart;
    }

    private void OnDisable()
    {
        EventManager.GEventStartBattle -= BattleStart;
    }
    public void UpdateBar(float fill)
    {
        // A fill above 0.5 leaves the colour as it was; 0.35 turns the bar yellow and 0.1 turns it
        // red.
        if (fill <= 0.5 && fill > 0.2)
        {
            fillAmount.color = Color.yellow;
        }
        else if (fill <= 0.2)
        {
            fillAmount.color = Color.red;
        }
        fillAmount.fillAmount = fill;
    }

    public void ShowDamage(int damage)
    {
        GameObject gO = Instantiate(prefabDamage, containerDaño);
        TMPro.TextMeshProUGUI txt = gO.GetComponent<TMPro.TextMeshProUGUI>();

        // Zero or negative damage is shown as MISS.
        if (damage > 0)
        {
         txt.text = damage.ToString();
        }
        else
        {
         txt.text = "MISS";
        }
        
        Destroy(gO, duracionDaño);
    }

    public void EquipRune(Rune _rune)
    {
        // The rune takes the first empty slot; if all five slots are filled, nothing is stored.
        for (int i = 0; i < runes.Length; i++)
        {
            if (runes[i] == null)
            {
                runes[i] = _rune;
                imgRunes[i].sprite = runes[i].image;
                return;
            }
        }
    }

    public void UnequipRune(Rune _rune)
    {
        for (int i = 0; i < runes.Length; i++)
        {
            // Only the first slot holding this rune is cleared.
            if (runes[i] == _rune)
            {
                runes[i] = null;
                imgRunes[i].sprite = runeBase;
                return;
            }
        }
    }

    public void UnequipAllRunes()
    {
        for (int i = 0; i < runes.Length; i++)
        {
            runes[i] = null;
            imgRunes[i].sprite = runeBase;
            
        }
    }


    public void CapacityRune(int _capacity)
    {
        // This only turns slots on, never off. A capacity above imgRunes.Length would index past
        // the array.
        for (int i = 0; i < _capacity; i++)
        {
            imgRunes[i].gameObject.SetActive(true);
        }
    }

    public void BattleStart()
    {
        // Only team1 characters get rune slots, but the health bar appears for every character.
        if (gameObject.GetComponentInParent<AbstracCharacters>().team1)
        {
            CapacityRune(gameObject.GetComponentInParent<AbstracCharacters>().capacity);
        }

        containerVida.SetActive(true);
    }


    public void ActivateManaBar()
    {
        containerMana.SetActive(true);
    }

    public void UpdateManaBar(float fill)
    {
        manaBar.fillAmount = fill;
    }

    
}
