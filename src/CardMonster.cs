/*
 * Drives one team slot card that shows a monster's mana cost, level and image, and exchanges
 * monsters with another card. All enabled cards share a static event. The first card turned on
 * broadcasts itself, so every card records it as cardActive. Turning on a second card then moves
 * or swaps monsters between the two and switches them off. Card data comes from the
 * AbstracCharacters component on each monster's prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardMonster : MonoBehaviour
{
    public TeamController tController;
    public TextMeshProUGUI txt_mana; 
    public TextMeshProUGUI txt_lvl;
    public Image img_monster;
    public GameObject img_marco;
    public GameObject img_marcoLight;
    public ScriptableSummoners monster;
    //Monstruo de respaldo
    public ScriptableSummoners monsterWaiting;
    
    //Si la fuuncion del toggle ha sido activada
    [SerializeField] bool isActiveToggle;

    //El toggle que está activado
    [SerializeField] CardMonster cardActive;

    /// <summary>
    /// Start reassigns this from this object's Toggle, replacing any value set in the inspector.
    /// </summary>
    public Toggle toggleCard;
    // Start is called before the first frame update
    void Start()
    {
        toggleCard = gameObject.GetComponent<Toggle>();
    }

    void OnEnable()
    {
        EventManager.GEeventToggleActive += ToggleActive;
    }

    void OnDisable()
    {
        EventManager.GEeventToggleActive -= ToggleActive;
    }

    /// <summary>
    /// Funcion que controla el estado del toggle
    /// </summary>
    /// <param name="_isActive"></param>
    /// <param name="_cardActivate"></param>
    public void ToggleActive(bool _isActive, CardMonster _cardActivate)
    {
        // Every card receives the broadcast. On true, each card records the sender; on false, only
        // cards that recorded that sender reset and switch off.
        if(_isActive)
        {
            isActiveToggle = _isActive;
            cardActive = _cardActivate;
        }
        else
        {
            if(cardActive == _cardActivate)
            {
                cardActive = null;
                isActiveToggle = _isActive;

                if(toggleCard != null)
                {
                    toggleCard.isOn = _isActive;
                }
            }
        }
    }

    public void ActivateToogle()
    {
       
        if (toggleCard.isOn == true)
        {
            // No selection yet, so this card becomes the selection for every card.
            if (isActiveToggle == false)
            {
                EventManager.TriggerToggleActive(true, this);
              
            }
            else
            {
                // This card is empty, so it takes the active card's monster and the active card is
                // emptied, which is a move.
                if (monster == null)
                {
                    ChargeDataMonster(cardActive.monster);
                    if (cardActive != null)
                    {
                        cardActive.ClearDataCard();
                        cardActive.toggleCard.isOn = false;
                    }
                }
                else if (monster != null && cardActive.monster == null)
                {
                    // Only this card holds a monster, so the monster moves into the active card
                    // and this card empties.
                    cardActive.ChargeDataMonster(monster);
                    cardActive.toggleCard.isOn = false;

                    ClearDataCard();
                }
                else if (monster != null && cardActive.monster != null)
                {
                    // Both cards hold monsters, so this card's monster is held back, the active
                    // monster loads here, and the held-back one goes to the active card. Example:
                    // A here and B active ends with B here and A active.
                    monsterWaiting = monster;
                    ChargeDataMonster(cardActive.monster);
                    if (cardActive != null)
                    {
                        cardActive.ClearDataCard();
                        cardActive.ChargeDataMonster(monsterWaiting);
                        monsterWaiting = null;
                        cardActive.toggleCard.isOn = false;
                    }
                }
                else
                {
                    cardActive.toggleCard.isOn = false;
                }

                // Ends the exchange by switching this card off as well.
                toggleCard.isOn = false;
            }
        }

        else
        {
            // Only the card recorded as the selection ends the selection when switched off.
            if(isActiveToggle == true && cardActive == this)
            {
                EventManager.TriggerToggleActive(false, this);
            }
        }
    }

    public void ChargeDataMonster(ScriptableSummoners _monster)
    {
        if(_monster != null)
        {
            img_marco.SetActive(true);
            monster = _monster;
            // The prefab must carry AbstracCharacters, since cost, level and image all come from
            // it.
            AbstracCharacters temp = _monster.prefab.GetComponent<AbstracCharacters>();
            txt_mana.text = temp.costMana.ToString();
            txt_mana.gameObject.SetActive(true);
            txt_lvl.text = temp.level.ToString();
            txt_lvl.gameObject.SetActive(true);
            img_monster.sprite = temp.img_pj;
            img_monster.gameObject.SetActive(true);
        }
        else
        {
            // A null monster broadcasts false with the recorded selection, which ends it on every
            // card that recorded it.
            EventManager.TriggerToggleActive(false, cardActive);
        }
    }

    /// <summary>
    /// Funcion de la card que te vacía todos los datos
    /// </summary>
    public void ClearDataCard()
    {
        if(monster != null)
        {
            monster = null;
        } 
       
        // Hides the frame, texts and image; their values stay until the next load.
        img_marco.SetActive(false);
        txt_mana.gameObject.SetActive(false);
        txt_lvl.gameObject.SetActive(false);
        img_monster.gameObject.SetActive(false);
    }
}
