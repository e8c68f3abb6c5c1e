/*
 * Drives an elemental cat character that can take one of five elements and fire an
 * element-specific area attack. ChangeElement, and InicialChangeVerification at Start, play the
 * element's particle burst and animator trigger. WaitForAnimation then swaps the materials of the
 * two skinned meshes after that element's delay, unless the element field has changed in the
 * meantime. SuperAttack checks runes and mana for team1, and WaitForAnimationPower charges for the
 * same per-element delay, fires the FinalAttack trigger and hands off to PlaySuperAttack. Its VFX
 * are followed by WaitForPower, which raises the AOE damage event. Both paths share the element
 * field and the ws* delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;


public class GatoElemental : AbstracCharacters
{
    /// <summary>
    /// Three-slot arrays that SwitchElement rebuilds on every swap and then assigns to catEffect
    /// and catGlass, so any values set in the inspector are replaced on the first swap.
    /// </summary>
    public Material[] materialsEffect;
    public Material[] materialsCatGlass;

    public List<Material> materials2;

    public SkinnedMeshRenderer catEffect;
    public SkinnedMeshRenderer catGlass;


    /// <summary>
    /// Shared by both meshes: eyes always go in slot 0 and the nose in slot 2, with the element
    /// material between them.
    /// </summary>
    public Material catEyes;
    public Material catNose;
    public Material catFire;
    public Material catWater;
    public Material catAir;
    public Material catGround;
    public Material catNone;

    public Material glassFire;
    public Material glassWater;
    public Material glassAir;
    public Material glassGround;
    public Material glassNone;


    [SerializeField] private ParticleSystem fireEffect;
    [SerializeField] private ParticleSystem waterEffect;
    [SerializeField] private ParticleSystem airEffect;
    [SerializeField] private ParticleSystem groundEffect;

    /// <summary>
    /// Seconds from the start of an element's transform to its material swap. SuperAttack reuses
    /// the same values as the charge time before the super attack lands; None has no field here and
    /// uses a fixed 1 second there.
    /// </summary>
    public float wsFire = 3f;
    public float wsWater = 2f;
    public float wsAir = 1.5f;
    public float wsGround = 2f;
    public float waitSecond;

    /// <summary>
    /// Super-attack effects per element, with Water using vfxIce. The Ice and Ground effects are
    /// moved to aoeAttack before they play, while the Fire and Air effects stay where they are.
    /// </summary>
    public VisualEffect vfxFire;
    public VisualEffect vfxAir;
    public VisualEffect vfxIce;
    public VisualEffect vfxGround;

    void Start()
    {
        base.Start();
        // A preset element other than None gets its particles, animation and delayed material swap
        // at startup; None keeps whatever materials the meshes already have.
        if (element != Element.None)
        {
            InicialChangeVerification(element);
        }
    }

    public override void ChangeElement(Element _element)
    {
        // Choosing the current element again does nothing, so no event, sound or animation
        // repeats.
        if (element != _element)
        {
            switch (_element)
            {
                // None skips the particle and animator steps and swaps materials immediately, with
                // no wait.
                case Element.None:
                    if (team1)
                    {
                        // Raised only for team1 and before SelectElement.
                        // Synergy.CheckListCharacters receives the new element first and this
                        // element field second, and counts the second one down as the element
                        // being left.
                        EventManager.TriggerChangeElement(_element, element);
                    }
                    SelectElement(_element);
                    SwitchElement(_element);
                    if (team1)
                    {
                        // The switch event goes out right away, while for the other elements the
                        // material swap is still pending. SynergyManager.ChangeOfElement reads the
                        // character's element field at this moment.
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                case Element.Fire:
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, element);
                    }
                    SelectElement(_element);
                    ParticleElement(Element.Fire);
                    ChangeAnimatorElement(Element.Fire);
                    // Example: switching to Fire triggers IsLava now and, with the default wsFire,
                    // swaps in catFire and glassFire 3 seconds later.
                    StartCoroutine(WaitForAnimation(Element.Fire, wsFire));
                    if (team1)
                    {
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;

                case Element.Air:
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, element);
                    }
                    SelectElement(_element);
                    ParticleElement(Element.Air);
                    ChangeAnimatorElement(Element.Air);
                    StartCoroutine(WaitForAnimation(Element.Air, wsAir));
                    if (team1)
                    {
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;

                case Element.Water:
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, element);
                    }
                    SelectElement(_element);
                    ParticleElement(Element.Water);
                    ChangeAnimatorElement(Element.Water);
                    StartCoroutine(WaitForAnimation(Element.Water, wsWater));
                    if (team1)
                    {
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;

                case Element.Ground:
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, element);
                    }
                    SelectElement(_element);
                    ParticleElement(Element.Ground);
                    ChangeAnimatorElement(Element.Ground);
                    StartCoroutine(WaitForAnimation(Element.Ground, wsGround));
                    if (team1)
                    {
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Delays the material swap so it lands after the transform animation. For example, Fire waits
    /// wsFire, which is 3 seconds by default. A swap whose element was replaced during the wait is
    /// skipped.
    /// </summary>
    IEnumerator WaitForAnimation(Element _element, float second)
    {
        yield return new WaitForSeconds(second);
        if (_element == element)
        {
            SwitchElement(_element);
        }
    }

    /// <summary>
    /// Same sequence as ChangeElement but without the EventManager calls, so Synergy counts and
    /// SynergyManager's grid don't learn the starting element through this path.
    /// </summary>
    void InicialChangeVerification(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                SelectElement(_element);
                SwitchElement(_element);
                break;
            case Element.Fire:
                SelectElement(_element);
                ParticleElement(Element.Fire);
                ChangeAnimatorElement(Element.Fire);
                StartCoroutine(WaitForAnimation(Element.Fire, wsFire));
                break;

            case Element.Air:
                ParticleElement(Element.Air);
                ChangeAnimatorElement(Element.Air);
                StartCoroutine(WaitForAnimation(Element.Air, wsAir));
                break;

            case Element.Water:
                SelectElement(_element);
                ParticleElement(Element.Water);
                ChangeAnimatorElement(Element.Water);
                StartCoroutine(WaitForAnimation(Element.Water, wsWater));
                break;

            case Element.Ground:
                SelectElement(_element);
                ParticleElement(Element.Ground);
                ChangeAnimatorElement(Element.Ground);
                StartCoroutine(WaitForAnimation(Element.Ground, wsGround));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds both material arrays with the element material in slot 1 and assigns each as a whole
    /// new list. Renderer material indices follow submesh order, so the slot order here must match
    /// both meshes. A value outside the five cases leaves the materials unchanged.
    /// </summary>
    public void SwitchElement(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                materialsEffect = new Material[3] { catEyes, catNone, catNose };
                materialsCatGlass = new Material[3] { catEyes, glassNone, catNose };
                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Fire:
                materialsEffect = new Material[3] { catEyes, catFire, catNose };
                materialsCatGlass = new Material[3] { catEyes, glassFire, catNose };
                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Air:
                materialsEffect = new Material[3] { catEyes, catAir, catNose };
                materialsCatGlass = new Material[3] { catEyes, glassAir, catNose };
                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Water:
                materialsEffect = new Material[3] { catEyes, catWater, catNose };
                materialsCatGlass = new Material[3] { catEyes, glassWater, catNose };
                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Ground:
                materialsEffect = new Material[3] { catEyes, catGround, catNose };
                materialsCatGlass = new Material[3] { catEyes, glassGround, catNose };
                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            default:
                break;
        }
    }

    public void ChangeAnimatorElement(Element _element)
    {
        // The aura sound plays on every call, before the trigger, even for None.
        SoundTransform();
        switch (_element)
        {
            case Element.None:
                animator.SetTrigger("IsNone");
                break;
            case Element.Fire:
                // Trigger names differ from the enum names (Fire uses IsLava and Water uses
                // IsAqua), and they must match the Animator Controller's parameters.
                animator.SetTrigger("IsLava");
                break;
            case Element.Air:
                animator.SetTrigger("IsAir");
                break;
            case Element.Water:
                animator.SetTrigger("IsAqua");
                break;
            case Element.Ground:
                animator.SetTrigger("IsGround");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// None plays nothing; each other element needs its serialized ParticleSystem assigned.
    /// </summary>
    public void ParticleElement(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                break;
            case Element.Fire:
                fireEffect.Play();
                break;
            case Element.Air:
                airEffect.Play();
                break;
            case Element.Water:
                waterEffect.Play();
                break;
            case Element.Ground:
                groundEffect.Play();
                break;
            default:
                break;
        }
    }

    private void SoundTransform()
    {
        audioSource.PlayOneShot(audioAura);
    }

    /// <summary>
    /// Returns whether a team1 attack was accepted. It needs at least costRunes entries in runes
    /// and at least costMana from TriggerReturnMana. The mana is deducted later, when
    /// WaitForAnimationPower starts; for example, a cost of 3 with 5 mana passes and leaves 2.
    /// </summary>
    public override bool SuperAttack()
    {
        if (team1)
        {
            if (costRunes <= runes.Count)
            {
                int manaPlayer = EventManager.TriggerReturnMana();
                if (costMana <= manaPlayer)
                {
                    // Charge time before the attack lands: the element's transform delay, or 1
                    // second for None.
                    float waitforElement = 0;
                    switch (element)
                    {
                        case Element.None:
                            waitforElement = 1f;
                            break;
                        case Element.Fire:
                            waitforElement = wsFire;
                            break;
                        case Element.Air:
                            waitforElement = wsAir;
                            break;
                        case Element.Water:
                            waitforElement = wsWater;
                            break;
                        case Element.Ground:
                            waitforElement = wsGround;
                            break;
                    }
                    StartCoroutine(WaitForAnimationPower(element, waitforElement));
                    return true;
                }
                else
                {
                    return false;
                   
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Other teams skip the rune and mana checks and always start the attack, yet this
            // branch returns false.
            float waitforElement = 0;
            switch (element)
            {
                case Element.None:
                    waitforElement = 1f;
                    break;
                case Element.Fire:
                    waitforElement = wsFire;
                    break;
                case Element.Air:
                    waitforElement = wsAir;
                    break;
                case Element.Water:
                    waitforElement = wsWater;
                    break;
                case Element.Ground:
                    waitforElement = wsGround;
                    break;

            }
            StartCoroutine(WaitForAnimationPower(element, waitforElement));
            return false;

        }

    }

    /// <summary>
    /// Fire and Air raise damage 3 seconds after their VFX start. Water and Ground move their VFX
    /// to aoeAttack and raise damage after a zero-second wait. An inactive VFX object is switched
    /// on instead of being told to Play.
    /// </summary>
    public void PlaySuperAttack(Element _element)
    {
        
        switch (_element)
        {
            case Element.None:
                // None only logs, so a None super attack raises no AOE damage.
                Debug.Log("Ataco como gato normal");
                break;
            case Element.Fire:
                if (vfxFire.gameObject.activeSelf == true)
                {
                    vfxFire.Play();
                    StartCoroutine(WaitForPower(3f));
                }
                else
                {
                    vfxFire.gameObject.SetActive(true);
                    StartCoroutine(WaitForPower(3f));
                }
                break;
            case Element.Air:
                if (vfxAir.gameObject.activeSelf == true)
                {
                    vfxAir.Play();
                    StartCoroutine(WaitForPower(3f));
                }
                else
                {
                    vfxAir.gameObject.SetActive(true);
                    StartCoroutine(WaitForPower(3f));
                }
                break;
            case Element.Water:
                vfxIce.gameObject.transform.position = aoeAttack.position; 
                if (vfxIce.gameObject.activeSelf == true)
                {
                    vfxIce.Play();
                    StartCoroutine(WaitForPower(0f));
                }
                else
                {
                    vfxIce.gameObject.SetActive(true);
                    StartCoroutine(WaitForPower(0f));
                }
                break;
            case Element.Ground:
                vfxGround.gameObject.transform.position = aoeAttack.position;
                if (vfxGround.gameObject.activeSelf == true)
                {
                    vfxGround.Play();
                    StartCoroutine(WaitForPower(0f));
                }
                else
                {
                    vfxGround.gameObject.SetActive(true);
                    StartCoroutine(WaitForPower(0f));
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Plays the same particle systems as ParticleElement; None only logs.
    /// </summary>
    public void AttackElement(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                Debug.Log("Ataco como gato normal");
                break;
            case Element.Fire:
                fireEffect.Play();
                break;
            case Element.Air:
                airEffect.Play();
                break;
            case Element.Water:
                waterEffect.Play();
                break;
            case Element.Ground:
                groundEffect.Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The cost is paid for team1 when charging begins, not when the attack lands. PreAttack plays
    /// during the charge, and FinalAttack plays right before the effects.
    /// </summary>
    IEnumerator WaitForAnimationPower(Element _element, float second)
    {
        if (team1)
        {
            EventManager.TriggerAddResMana(-costMana);
        }
        ParticleElement(_element);
        animator.SetTrigger("PreAttack");
        yield return new WaitForSeconds(second);
        animator.SetTrigger("FinalAttack");
        PlaySuperAttack(_element);
    }

    /// <summary>
    /// Damage uses the element field, powerAtk and team1 as they are when the wait ends, not the
    /// element that PlaySuperAttack was given.
    /// </summary>
    IEnumerator WaitForPower(float _second)
    {
        yield return new WaitForSeconds(_second);
        EventManager.TriggerAOEDamage(element, powerAtk, team1);
    }
}
