/*
 * One power button bound to a character. It shows the character's picture and mana cost, fires the
 * character's super attack on click, and animates a cooldown ring. When that character dies, it
 * unbinds itself and hides so ManagerPowersAttacks can reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerContainer : MonoBehaviour
{
    [SerializeField] Image img_ring;
    [SerializeField] Image img_pj;
    [SerializeField] TextMeshProUGUI txt_manaCost;

    public Button btn;
    public AbstracCharacters pj;
    public ManagerPowersAttacks mpa;
    private float cooldown;
    private bool inCooldown;

    public AudioClip audioClic;
    public AudioClip audioEntry;
    public AudioClip audioError;

    public GameObject containerPower;


    private void OnEnable()
    {
        EventManager.GEventDeadMonster += VerificateDeadTarget;
        EventManager.TriggerAudioCanvas(audioEntry);
    }
    private void OnDisable()
    {
        EventManager.GEventDeadMonster -= VerificateDeadTarget;
    }
    public void ChargeDataPj(AbstracCharacters _pj)
    {
        // Gives the character a reference back to this container.
        _pj.pwSelected = this;

        pj = _pj;
        cooldown = pj.cooldownPower;

        img_pj.sprite = pj.img_pj;
        txt_manaCost.text = pj.costMana.ToString();
        // A container freed by a death is taken again, so its earlier listener goes first.
        btn.onClick.RemoveListener(ActivatePower);
        btn.onClick.AddListener(ActivatePower);
    }

    public void ActivatePower()
    {
        if (inCooldown == false)
        {
            // The cooldown only starts when SuperAttack reports success; a failed click or a click
            // during cooldown plays the error sound.
            if (pj.SuperAttack())
            {
                EventManager.TriggerAudioCanvas(audioClic);
                inCooldown = true;
                StartCoroutine(FillAmountCooldown());                 
            }else
            {
                EventManager.TriggerAudioCanvas(audioError);
            }
        }else
        {
            EventManager.TriggerAudioCanvas(audioError);
        }
    }


    IEnumerator FillAmountCooldown()
    {
        float seconds = 0;
        float fill = cooldown;
             

        while (inCooldown)
        {
            seconds += Time.deltaTime;
          
            // The ring fills from 0 to 1 over the cooldown; with a cooldown of 4, one second in
            // gives 0.25.
            fill = seconds / cooldown;

          

            CooldownFillAmount(fill);


            // Clearing the flag ends the loop after this frame's yield and lets ActivatePower fire
            // again.
            if (seconds >= cooldown)
            {
                inCooldown = false;
                StartCoroutine("FillAmountCooldown");

            }
            yield return null;
        }

    }



    void CooldownFillAmount(float _fillamount)
    {
        img_ring.fillAmount = _fillamount;
    }


    public void ClearStats()
    {
        pj = null;
        containerPower.SetActive(false);        
    }

    public void VerificateDeadTarget(AbstracCharacters _target)
    {
        if (pj == _target)
        {                      
            // Clearing pj frees this container for the first-free search in ManagerPowersAttacks.
            pj = null;
            inCooldown = false;
            img_ring.fillAmount = 1;
            // Stops the cooldown run so it cannot keep writing the ring after the reset.
            StopAllCoroutines();
            ClearStats();
        }
    }




}
