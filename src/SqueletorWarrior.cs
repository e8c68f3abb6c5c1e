/*
 * Drives a skeleton character whose super attack is a charged slash. WaitForAnimationPower deducts
 * mana for team1, plays the charge particles and sound, and waits _secondPartycleCharge before
 * FinalAttack. WaitForPower then raises the AOE damage event 4 seconds later and launches the
 * slash VFX from aoeAttack. With the defaults, that is 2.5 + 4 = 6.5 seconds from SuperAttack to
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.VFX;

public class SqueletorWarrior : AbstracCharacters
{
    [SerializeField] private ParticleSystem chargeEffect;

    public float _secondPartycleCharge = 2.5f;
    public float detectingDistance = 0.1f;
    public VisualEffect vfxSlash;
    public AudioClip audioSlash;

    private bool stopped;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }


    protected override void DeadPlayer()
    {
        EventManager.TriggerDeadMonster(this);
        // Stopping coroutines keeps a pending super attack from dealing damage after death; the
        // object is destroyed 2.5 seconds later, leaving time for the Dead animation.
        StopAllCoroutines();
        animator.SetBool("BasicAttack", false);
        animator.SetTrigger("Dead");
        Object.Destroy(this.gameObject, 2.5f);
    }

    /// <summary>
    /// Always returns false and does no rune or mana check of its own.
    /// </summary>
    public override bool SuperAttack()
    {
        StartCoroutine(WaitForAnimationPower(_secondPartycleCharge));

        return false;

    }

    IEnumerator WaitForAnimationPower(float second)
    {
        if (team1)
        {
            EventManager.TriggerAddResMana(-costMana);
        }
        ParticleElement();
        yield return new WaitForSeconds(second);
        animator.SetBool("BasicAttack", false);
        animator.SetTrigger("FinalAttack");
        PlaySuperAttack();
    }

    public void ParticleElement()
    {
        SoundTransform();
        chargeEffect.Play();        
    }

    private void SoundTransform()
    {
        audioSource.PlayOneShot(audioAura);
    }

    public void PlaySuperAttack()
    {
        StartCoroutine(WaitForPower(4f));


    }

    IEnumerator WaitForPower(float _second)
    {
        yield return new WaitForSeconds(_second);
        EventManager.TriggerAOEDamage(element, powerAtk, team1);

        //fx slash
        vfxSlash.gameObject.transform.position = aoeAttack.position;
        audioSource.PlayOneShot(audioSlash);
        if (vfxSlash.gameObject.activeSelf == true)
        {
            vfxSlash.Play();
        }
        else
        {
            vfxSlash.gameObject.SetActive(true);
        }

        // Started by name, so this string must match the method name exactly. The slash's parent
        // Rigidbody then moves at 30 units per second along the character's forward axis until
        // waitForStopPower zeroes it, about 90 units after 3 seconds.
        StartCoroutine("waitForStopPower");
        vfxSlash.gameObject.GetComponentInParent<Rigidbody>().velocity = transform.forward * 30f;
        animator.SetBool("BasicAttack", true);
    }

    IEnumerator waitForStopPower() {
        yield return new WaitForSeconds(3f);
        vfxSlash.gameObject.GetComponentInParent<Rigidbody>().velocity = Vector3.zero;
        vfxSlash.gameObject.GetComponentInParent<Rigidbody>().angularVelocity = Vector3.zero;
        vfxSlash.Stop();
    }
}
