/*
 * Runs one synergy slot in the battle UI. SynergyManager hands it a SynergyRunes asset and itself,
 * and ChargeData then counts the elements the rune requires and fills the slot's canvas. Each
 * change-element event updates how many team characters hold each element, and the rune ring
 * lights when every required element is held by exactly the required number. Activating a lit slot
 * deals AOE damage, plays the rune's VFX and starts the cooldown. The manager's shared active flag
 * blocks the other slots until runes are stripped 3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.VFX;

public class Synergy : MonoBehaviour
{
    private SynergyRunes synergy;

    [SerializeField] private GameObject containerDescripcion;
    public GameObject RuneRingEffect;
    public Image imgCooldown;
    public Image imgSynergy;

    public Element element;
    List<AbstracCharacters> charactersElement;
    private float damage;
    private float cooldown;
    public bool inCooldown;
    public bool runeRight;
    public bool isShowDescription;

    private int cost;

    private SynergyManager smg;
    public GameObject goVfxAttack;
    [SerializeField]private VisualEffectAsset vfxAttack;
    private VisualEffect vfxRightAttack;
    /// <summary>
    /// Indexed by (int)Element: how many of each element the rune requires, and how many team
    /// characters currently hold each.
    /// </summary>
    public int[] elementCount;
    public int[] characterCount;
    [SerializeField] private TextMeshProUGUI txt_description;
    public Image[] img_synergyCount;
    public TextMeshProUGUI[] txt_synergyCount;
    public TextMeshProUGUI[] txt_monstersCount;
    public Element[] elementsSynergy;
    public Sprite[] elementsSprites;

    private Transform aoeAttack;
    private Transform aoeAttackPlayer; 
    private VisualEffect aoeVisualAttack;
    private VisualEffect aoeVisualAttackPlayer;
    public AudioClip audioClic;
    public AudioClip audioEntry;
    public AudioClip audioError;
    bool oneShow;



    private void OnEnable()
    {
        EventManager.GEventChangeElement += CheckListCharacters;
    }

    private void OnDisable()
    {
        EventManager.GEventChangeElement -= CheckListCharacters;
    }


    public void ReciveSynergy(SynergyRunes _synergy)
    {
        synergy = _synergy;
        ChargeData();
    }

    private void ChargeData()
    {
        // elementCost runs first because it allocates both count arrays, which
        // ChargeDataSinergyCanvas reads.
        element = elementCost();
        damage = synergy.damage;
        cooldown = synergy.cooldown;
        cost = synergy.elements.Length;
        imgCooldown.sprite = synergy.image;
        imgSynergy.sprite = synergy.image;
        goVfxAttack = synergy.visualEffect;
        VisualEffect[] visualEffects = goVfxAttack.GetComponentsInChildren<VisualEffect>();
        if (visualEffects.Length != 0)
        {
            vfxAttack = visualEffects[0].visualEffectAsset;          
        }
        ChargeDataSinergyCanvas();
        CooldownFillAmount(1f);
        // Needs scene objects named exactly AOEAttack and AOEAttackPlayer; PlayVFXAttack spawns
        // under the first.
        aoeAttack = GameObject.Find("AOEAttack").transform;
        aoeVisualAttack = aoeAttack.GetComponentInChildren<VisualEffect>();
        aoeAttackPlayer = GameObject.Find("AOEAttackPlayer").transform;
        aoeVisualAttackPlayer = aoeAttackPlayer.GetComponentInChildren<VisualEffect>();


    }

    /// <summary>
    /// Resets both count arrays to one zeroed slot per Element value, then picks the most required
    /// element, starting from the current element field. A count replaces the current choice only
    /// when it is above 1 and above every earlier count, and a count tied with the current
    /// element's keeps the current element. Example: {Fire, Fire, Water} gives Fire=2 and Water=1,
    /// so the result is Fire; {Fire, Water} never gets past 1, so the result stays unchanged.
    /// </summary>
    private Element elementCost()
    {
        Element resultado = element;
        elementCount = new int [Enum.GetNames(typeof(Element)).Length];
        characterCount = new int[Enum.GetNames(typeof(Element)).Length];
        foreach (Element item in synergy.elements)
        {
            elementCount[(int)item]++;
        }
        int highest = 0;
        for (int i = 0; i < elementCount.Length; i++)
        {
            int count = elementCount[i];
            if (count > highest)
            {
                highest = count;
                if (highest > 1)
                {
                    if (elementCount[(int)element] == elementCount[i])
                    {
                        resultado = element;
                    }
                    else
                    {
                        resultado = (Element)i;
                    }                 
                }
            
            }

        }
        return resultado;
        
    }

    /// <summary>
    /// Moves one character from _resElement to _element and needs ReciveSynergy to have run first.
    /// Leaving None is not counted down. The ring is re-evaluated only outside cooldown, and the
    /// end of cooldown doesn't recheck it.
    /// </summary>
    public void CheckListCharacters(Element _element, Element _resElement)
    {
        if (_resElement != Element.None)
        {
            characterCount[(int)_resElement]--;
            AddCanvasSynergy(characterCount[(int)_resElement], (int)_resElement);
        }
        characterCount[(int)_element]++;
        AddCanvasSynergy(characterCount[(int)_element], (int)_element);
        if (!inCooldown)
        {
            CheckElements();
        }

    }

    /// <summary>
    /// Passes only on exact equality for each required element: for {Fire, Fire, Water}, two Fire
    /// and one Water pass, while three Fire fail. Elements the rune doesn't need are ignored.
    /// </summary>
    public void CheckElements()
    {
        bool _pass = true;
        for (int i = 0; i < elementCount.Length; i++)
        {
            if (elementCount[i] != 0)
            {
                if (elementCount[i] != characterCount[i])
                {
                    _pass = false;
                }
            }

        }

        if (_pass)
        {
            ActivateRuneRing(true);
            EventManager.TriggerAudioCanvas(audioEntry);
        }
        else
        {
            ActivateRuneRing(false);
        }

    }

    /// <summary>
    /// The manager flag is set before damage, and WaitForAnimacion clears it after removing runes.
    /// Turning the ring off keeps this slot from firing again until CheckElements lights it.
    /// </summary>
    private void ActivatePower()
    {

        smg.SynergyActivate(true);
        PlayVFXAttack();
        EventManager.TriggerAOEDamage(element, damage, true);
        StartCoroutine(WaitForAnimacion());
        CooldownFillAmount(0f);
        WaitForCooldown();
        runeRight = false;
        ActivateRuneRing(false);

    }

    private void WaitForCooldown()
    {
        inCooldown = true;
        StartCoroutine(FillAmountCooldown());
    }

    private void RemoveRunesCharacters()
    {
        smg.RemoveRunasCharacters(elementCount);
    }

    IEnumerator WaitForAnimacion()
    {
        yield return new WaitForSeconds(3.0f);
        RemoveRunesCharacters();
        smg.SynergyActivate(false);
    }

    /// <summary>
    /// The fill is elapsed seconds over cooldown, for example 0.5 after 5 seconds of a 10-second
    /// cooldown. Once elapsed time reaches cooldown, inCooldown is cleared and the loop ends after
    /// this frame.
    /// </summary>
    IEnumerator FillAmountCooldown()
    {

        float second = 0;
        float fill = cooldown;

        while (inCooldown == true)
        {
            second += Time.deltaTime;
            fill =  second/ cooldown ;
            CooldownFillAmount(fill);
            if (second >= cooldown)
            {
                inCooldown = false;
                StartCoroutine("FillAmountCooldown");
            }
            yield return null;
        }
    }

    private void CooldownFillAmount(float _fillamount)
    {

        imgCooldown.fillAmount = _fillamount;
    }

    public void ChargeSynergyManager(SynergyManager _synergyManager)
    {
        smg = _synergyManager;
    }

    /// <summary>
    /// After oneShow has stayed true for 0.5 seconds, the description shows and isShowDescription
    /// is set, so the next ActivateSynergyPower call is refused.
    /// </summary>
    public void ShowDescription()
    {
        oneShow = true;
        StartCoroutine(ShowDescriptionCooldown());
    }

    IEnumerator ShowDescriptionCooldown()
    {

        float second = 0;
        while (oneShow == true)
        {
            second += Time.deltaTime;
            if (second >= 0.5f)
            {
                containerDescripcion.SetActive(true);
                isShowDescription = true;
            }
            yield return null;
        }

    }

    public void HideDescription()
    {
        oneShow = false;
        containerDescripcion.SetActive(false);
    }


    /// <summary>
    /// runeRight follows the ring, so a slot whose ring is off can't be activated.
    /// </summary>
    private void ActivateRuneRing(bool _active)
    {
        RuneRingEffect.SetActive(_active);
        runeRight = _active;
    }

    /// <summary>
    /// Fires only when the ring is lit, no description has been shown since the last call, the
    /// counts still match and no synergy is active. Every other case plays the error sound, and
    /// isShowDescription is always cleared.
    /// </summary>
    public void ActivateSynergyPower()
    {
        if (runeRight)
        {
            if (!isShowDescription)
            {
                bool _pass = true;
                for (int i = 0; i < elementCount.Length; i++)
                {
                    if (elementCount[i] != 0)
                    {
                        if (elementCount[i] != characterCount[i])
                        {
                            _pass = false;
                        }
                    }

                }

                if (_pass == true && !smg.isSynergyActive())
                {
                    EventManager.TriggerAudioCanvas(audioClic);
                    ActivatePower();
                }
                else
                {
                    EventManager.TriggerAudioCanvas(audioError);
                    Debug.Log("nose se puede activar la wea aweonao");
                }
            }
            else
            {
                EventManager.TriggerAudioCanvas(audioError);
            }
        }
        else
        {
            EventManager.TriggerAudioCanvas(audioError);
            Debug.Log("La runa no esta lista");
        }
        isShowDescription = false;

    }

    private void ChargeDataSinergyCanvas()
    {
        txt_description.text = synergy.descripcion;
        CheckSynergies();
    }

    /// <summary>
    /// Fills canvas slots in Element order with the required elements only. For example, {Fire,
    /// Fire, Water} puts Fire with /2 in slot 0 and Water with /1 in slot 1, so the UI arrays need
    /// one entry per distinct required element.
    /// </summary>
    private void CheckSynergies()
    {
        int indice = 0;
        for (int i = 0; i < elementCount.Length; i++)
        {
            if (elementCount[i] > 0)
            {
                indice++;
                ActivateImageCanvasSynergy(indice, elementCount[i], i);
            }
        }
    }

    /// <summary>
    /// Converts the 1-based index to 0-based. The element is recorded first so that
    /// AddCanvasSynergy resets this slot's count to 0.
    /// </summary>
    private void ActivateImageCanvasSynergy(int _indice, int _count, int _element)
    {
        _indice--;
        img_synergyCount[_indice].sprite = elementsSprites[_element];
        elementsSynergy[_indice] = (Element)_element;
        AddCanvasSynergy(0, _element);
        img_synergyCount[_indice].gameObject.SetActive(true);
        txt_synergyCount[_indice].text = "/" + _count.ToString();        
    }

    private void AddCanvasSynergy(int _count, int _element)
    {
        for (int i = 0; i < elementsSynergy.Length; i++)
        {
            if (_element == (int)elementsSynergy[i])
            {
                txt_monstersCount[i].text = _count.ToString();
            }
        }
    }

    /// <summary>
    /// The first use instantiates the rune's VFX under aoeAttack, destroys it after 4 seconds and
    /// caches its first VisualEffect. Later uses replay the cached effect. A destroyed instance
    /// compares equal to null in Unity, so the next use instantiates a new one.
    /// </summary>
    private void PlayVFXAttack()
    {
        if (vfxRightAttack != null)
        {
            vfxRightAttack.Play();
            StartCoroutine(TimerVFXAttack());
        }
        else
        {
            GameObject objamostrar = Instantiate(goVfxAttack, aoeAttack);
            VisualEffect[] visualEffects = objamostrar.GetComponentsInChildren<VisualEffect>();
            Destroy(objamostrar, 4.0f);
            if (visualEffects.Length !=0)
            {
                vfxRightAttack = visualEffects[0];
                StartCoroutine(TimerVFXAttack());
            }
        }      
    }

    IEnumerator TimerVFXAttack()
    {
        yield return new WaitForSeconds(3f);
        vfxRightAttack.Stop();
    }


}
