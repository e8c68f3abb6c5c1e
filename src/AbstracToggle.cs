/*
 * Drives one slot toggle on the rune set screen. The slot holds either a Rune or a SynergyRunes
 * and can move or swap that content with another slot. Every enabled instance listens to one
 * shared static event, so the first toggle turned on broadcasts itself and each instance records
 * it as runeActive. Turning on a second toggle resolves the exchange against that recorded toggle,
 * within the isRune and isSynergy slot limits. It then switches both toggles off and plays the
 * switch sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbstracToggle : MonoBehaviour
{
    /// <summary>
    /// Used only to reach cRunes, which shows the content of the slot that starts a selection.
    /// </summary>
    public SetController sController;
    public Rune rune;
    public SynergyRunes synergyRune;

    //Auxiliares
    private Rune runeWaiting;
    /// <summary>
    /// Together with runeWaiting, holds this slot's previous content during a swap until
    /// DesactiveRuneActive loads it into the active slot.
    /// </summary>
    private SynergyRunes synergyRuneWaiting;

    //Seleccionado
    public GameObject img_selected;
    //Elemento
    public Image img_Element;
    
    //Propio toogle
    Toggle toggleCard;

    //Toggle que está activo
    public AbstracToggle runeActive;

    //Qué tipo de toogle
    public bool isSynergy;
    /// <summary>
    /// Slot limits: an isRune slot refuses SynergyRunes and an isSynergy slot refuses Rune, as the
    /// checks in ActivateToogle apply them.
    /// </summary>
    public bool isRune;

    //Bool Multifunciones
    private bool isActiveToggle;

    //Sonidos
    public AudioClip audioSelected;
    public AudioClip audioSwitch;

    // Start is called before the first frame update
    void Start()
    {
        // The Toggle is cached only here, so toggleCard is null until Start runs; ToggleActive
        // checks for that because OnEnable subscribes before Start.
        toggleCard = gameObject.GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled slots out of the
        // static event's invocation list.
        EventManager.GEeventToggleSynergyAndRuneActive += ToggleActive;
    }

    void OnDisable()
    {
        EventManager.GEeventToggleSynergyAndRuneActive -= ToggleActive;
    }

    /// <summary>
    /// Funcion que controla el estado del toggle
    /// </summary>
    /// <param name="_isActive"></param>
    /// <param name="_runeActivate"></param>
    public void ToggleActive(bool _isActive, AbstracToggle _runeActivate)
    {
        // Every subscribed instance gets the broadcast, the sender included, so on true each one
        // records the same toggle as runeActive.
        if(_isActive)
        {
            isActiveToggle = _isActive;
            runeActive = _runeActivate;
        }
        else
        {
            // On false, only instances that recorded this exact sender forget it and switch their
            // own toggle off; any other false broadcast changes nothing.
            if(runeActive == _runeActivate)
            {
                runeActive = null;
                isActiveToggle = _isActive;

                if (toggleCard != null)
                {
                    toggleCard.isOn = _isActive;
                }
            }
        }
    }

    public void ChargeDataRune(Rune _rune)
    {
        if (_rune != null)
        {
            synergyRune = null;
            rune = _rune;
            img_Element.sprite = _rune.image;
            img_Element.gameObject.SetActive(true);
        }
        else
        {
            //Si se desactiva el toogle seleccionado
            EventManager.TriggerToggleSynergyAndRuneActive(false, runeActive);
        }
    }

    public void ChargeDataRune(SynergyRunes _synergyRune)
    {
        if (_synergyRune != null)
        {
            rune = null;
            synergyRune = _synergyRune;
            img_Element.sprite = _synergyRune.image;
            img_Element.gameObject.SetActive(true);
        }
        else
        {
            //Si se desactiva el toogle seleccionado
            EventManager.TriggerToggleSynergyAndRuneActive(false, runeActive);
        }
    }

    /// <summary>
    /// Empties both kinds and hides the element image; the sprite stays assigned until the next
    /// load.
    /// </summary>
    public void ClearDataCard()
    {
        if (rune != null)
        {
            rune = null;
        }

        if (synergyRune != null)
        {
            synergyRune = null;
        }

        img_Element.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finishes a move or swap: it empties the recorded active slot, loads into it any content this
    /// slot held back if that slot accepts the kind, and switches it off. Example: this slot holds
    /// rune A and the active slot holds rune B; ActivateToogle holds A back and loads B here, and
    /// this step leaves A in the active slot.
    /// </summary>
    private void DesactiveRuneActive()
    {
        if (runeActive != null)
        {
            runeActive.ClearDataCard();

            // Each held-back value is cleared only once it has been loaded into the active slot.
            if (synergyRuneWaiting != null  && !runeActive.isRune)
            {
                runeActive.ChargeDataRune(synergyRuneWaiting);
                synergyRuneWaiting = null;
            }

            if (runeWaiting != null && !runeActive.isSynergy)
            {
                runeActive.ChargeDataRune(runeWaiting);
                runeWaiting = null;
            }

            runeActive.toggleCard.isOn = false;
        }
    }
    /// <summary>
    /// Esta función controla la activación del toggle
    /// </summary>
    public void ActivateToogle()
    {
        // On means either starting a selection or completing one against runeActive; off can only
        // end a selection.
        if(toggleCard.isOn == true)
        {
            EventManager.TriggerAudioCanvas(audioSelected);

            //Si no hay toogle activo en escena
            if(isActiveToggle == false)
            {
                // No selection yet: broadcast this toggle as the selection, then show its content
                // in the rune panel.
                EventManager.TriggerToggleSynergyAndRuneActive(true, this);
                if(rune != null)
                {
                    sController.cRunes.ShowRune(rune);
                }

                if(synergyRune != null)
                {
                    sController.cRunes.ShowRune(synergyRune);
                }
            }

            else
            {
                //Si contiene ninguno tipo de runa
                if(synergyRune == null && rune == null)
                {
                    //Si la runa activa te contiene una runa de tipo SynergyRune y la runa de este toggle no contiene ni una SynergyRune ni una Rune
                    if(runeActive.synergyRune != null && runeActive.rune == null && !isRune)
                    {
                        // This slot is empty, so it takes the active slot's content if it may hold
                        // that kind, and the active slot is emptied; otherwise nothing moves.
                        ChargeDataRune(runeActive.synergyRune);
                        DesactiveRuneActive();
                    }
                    else if (runeActive.synergyRune == null && runeActive.rune != null && !isSynergy)
                    {
                        ChargeDataRune(runeActive.rune);
                        DesactiveRuneActive();
                    }
                }
                //Si contiene una SynergyRune
                else if(synergyRune != null && rune == null)
                {
                    //Si la runa activa te contiene una runa de tipo SynergyRune
                    if (runeActive.synergyRune != null && runeActive.rune == null && !isRune)
                    {
                        // Hold this slot's synergy back before overwriting it, so
                        // DesactiveRuneActive can hand it to the active slot and the two swap.
                        synergyRuneWaiting = synergyRune;
                        ChargeDataRune(runeActive.synergyRune);
                       
                        DesactiveRuneActive();
                    }
                    else if (runeActive.synergyRune == null && runeActive.rune != null && !isSynergy && !runeActive.isRune)
                    {
                        synergyRuneWaiting = synergyRune;
                        ChargeDataRune(runeActive.rune);
                       
                        DesactiveRuneActive();
                    
                    } //Si la runa que ahora está activa no contiene ningúna de los dos tipos
                    else if (runeActive.synergyRune == null && runeActive.rune == null && !runeActive.isRune)
                    {
                       // The active slot is empty, so this synergy moves there and this slot
                       // empties instead.
                       runeActive.ChargeDataRune(synergyRune);
                        runeActive.toggleCard.isOn = false;

                        ClearDataCard();
                    }
                }
                //Si contiene una Rune
                else if(synergyRune == null && rune != null)
                {
                    if (runeActive.synergyRune != null && runeActive.rune == null && !isRune && !runeActive.isSynergy)
                    {
                        runeWaiting = rune;
                        ChargeDataRune(runeActive.synergyRune);
                        
                        DesactiveRuneActive();
                    }
                    else if (runeActive.synergyRune == null && runeActive.rune != null && !isSynergy)
                    {
                        runeWaiting = rune;
                        ChargeDataRune(runeActive.rune);
                        
                        DesactiveRuneActive();
                    }
                    else if (runeActive.synergyRune == null && runeActive.rune == null && !runeActive.isSynergy)
                    {
                        runeActive.ChargeDataRune(rune);
                        runeActive.toggleCard.isOn = false;

                        ClearDataCard();
                    }
                }
                else
                {
                    //Si la runa activa no contiene ningúna, apagamos el toggle activo
                    runeActive.toggleCard.isOn = false;
                }

                // Whichever branch ran, even one that moved nothing, both toggles switch off and
                // the switch sound plays, ending the selection.
                if (runeActive != null)
                {
                    runeActive.toggleCard.isOn = false;
                }
                toggleCard.isOn = false;
                EventManager.TriggerAudioCanvas(audioSwitch);
            }
        }

        else
        {
            // Turning off ends the selection only for the recorded toggle; its false broadcast
            // then clears the record on every instance.
            if(isActiveToggle == true && runeActive == this)
            {
                EventManager.TriggerToggleSynergyAndRuneActive(false, this);
            }
        }
    }
}
