/*
 * Turns clicks on the cat into a cycle of element changes and plays the matching transformation. A
 * click is accepted only while the canvas flag from EventManager is off and no change is running.
 * It advances count, picks the next element and hands it to ChangeElement. ChangeElement stores
 * the element at once, starts the particle effect and Animator trigger, and after a per-element
 * wait calls SwitchElement, which swaps the material arrays on both SkinnedMeshRenderers and
 * clears isChanging. None skips the wait and swaps materials at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransformGato : MonoBehaviour
{
    public Element element;
    public Material[] materialsEffect;
    public Material[] materialsCatGlass;
    public  List<Material> materials2;
    public SkinnedMeshRenderer catEffect, catGlass;
    public Material catEyes, catNose;
    public Material catFire, catWater, catAir, catGround, catNone;
    public Material glassFire, glassWater, glassAir, glassGround, glassNone;
    [SerializeField] private ParticleSystem fireEffect, waterEffect, airEffect, groundEffect;
    /// <summary>
    /// Seconds from the start of a transformation to its material swap; with wsFire 3 the fire
    /// materials appear 3 s after the click.
    /// </summary>
    public float wsFire = 3f, wsWater = 2f, wsAir = 1.5f, wsGround = 2f,waitSecond;
    Animator animator;

    /// <summary>
    /// Position in the click cycle. It rises before the switch and wraps from 5 back to 1, so
    /// clicks go Fire, Water, Ground, Air, Fire and case 0 is never reached by clicking. Being a
    /// float, a non-whole value set in the Inspector matches no case and gives None.
    /// </summary>
    public float count = 0;
    bool isChanging;

    bool isActiveCanvas;

    public AudioClip audioAura;
    AudioSource audioSource;

    void SoundTransform()
    {
        audioSource.PlayOneShot(audioAura);
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    #region ChangeElement
    private void OnEnable()
    {
        EventManager.GEventCanvasOn += ActiveCanvas;
    }
    private void OnDisable()
    {
        EventManager.GEventCanvasOn -= ActiveCanvas;
    }
    /// <summary>
    /// Set by the canvas event; while it is true, clicks on the cat do nothing.
    /// </summary>
    public void ActiveCanvas(bool _active)
    {
        isActiveCanvas = _active;
    }
    /// <summary>
    /// Unity sends OnMouseDown when this object's collider is clicked.
    /// </summary>
    private void OnMouseDown()
    {
        if (!isActiveCanvas)
        {
            TriggerChangeElement();
        }
    }

    /// <summary>
    /// When the element changes, isChanging stays true from here until SwitchElement runs after the
    /// wait, so extra clicks during the animation are ignored.
    /// </summary>
    void TriggerChangeElement()
    {
        if (!isChanging)
        {
            // The sound plays and count advances even when the chosen element equals the current
            // one.
            SoundTransform();

            count++;


            Element _element = Element.None;
            if (count > 4f)
            {
                count = 1;
            }
            switch (count)
            {
                case 0:
                    _element = Element.None;
                    break;
                case 1:
                    _element = Element.Fire;
                    break;
                case 2:
                    _element = Element.Water;
                    break;
                case 3:
                    _element = Element.Ground;
                    break;
                case 4:
                    _element = Element.Air;
                    break;
            }


            // If the chosen element equals the current one, ChangeElement does nothing and
            // SwitchElement never runs, so isChanging is not set and the next click goes on.
            isChanging = element != _element;
            ChangeElement(_element);
        }
    }
    #endregion

    /// <summary>
    /// Does nothing when the element is unchanged. element is set at once, so it already holds the
    /// new value during the wait, and the materials follow only when WaitForAnimation calls
    /// SwitchElement.
    /// </summary>
    public void ChangeElement(Element _element)
    {
        if (element != _element)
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
                    SelectElement(_element);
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
            }
        }
    }

    /// <summary>
    /// The coroutine belongs to this component, so deactivating its GameObject during the wait
    /// stops it, and SwitchElement with its reset of isChanging does not run.
    /// </summary>
    IEnumerator WaitForAnimation(Element _element,float second)
    {
        yield return new WaitForSeconds(second);
        SwitchElement(_element);
    }
    /// <summary>
    /// Runs the same steps as ChangeElement without checking whether the element differs, so it
    /// replays the transformation even for the current element.
    /// </summary>
    private void InicialChangeVerification(Element _element)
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
        }
    }

    /// <summary>
    /// Each array holds three slots, eyes, element material and nose, and Renderer.materials maps
    /// them to submeshes by index, so that order must stay. isChanging is cleared for any value,
    /// which accepts clicks again.
    /// </summary>
    public void SwitchElement(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                materialsEffect = new Material[] { catEyes, catNone, catNose };

                materialsCatGlass = new Material[] { catEyes, glassNone, catNose };

                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Fire:
                materialsEffect = new Material[] { catEyes, catFire, catNose };

                materialsCatGlass = new Material[] { catEyes, glassFire, catNose };

                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Air:
                materialsEffect = new Material[] { catEyes, catAir, catNose };

                materialsCatGlass = new Material[] { catEyes, glassAir, catNose };

                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Water:
                materialsEffect = new Material[] { catEyes, catWater, catNose };

                materialsCatGlass = new Material[] { catEyes, glassWater, catNose };

                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
            case Element.Ground:
                materialsEffect = new Material[] { catEyes, catGround, catNose };

                materialsCatGlass = new Material[] { catEyes, glassGround, catNose };

                catEffect.materials = materialsEffect;
                catGlass.materials = materialsCatGlass;
                break;
        }
        isChanging = false;
    }

    /// <summary>
    /// These trigger names must match parameters in the Animator Controller; Fire uses IsLava and
    /// Water uses IsAqua.
    /// </summary>
    public void ChangeAnimatorElement(Element _element)
    {
        switch (_element)
        {
            case Element.None:
                animator.SetTrigger("IsNone");
                break;
            case Element.Fire:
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
        }
    }

    /// <summary>
    /// None plays nothing, and no other system is stopped, so an earlier effect runs until it ends
    /// by itself.
    /// </summary>
    public void ParticleElement(Element _element)
    {
        switch (_element)
        {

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
        }
    }

    /// <summary>
    /// Sets element only for the five listed values; any other value leaves it as it is.
    /// </summary>
    public void SelectElement(Element _element)
    {
        if (element != _element)
        {
            switch (_element)
            {
                case Element.Fire:
                    element = Element.Fire;
                    break;
                case Element.Air:
                    element = Element.Air;
                    break;
                case Element.Water:
                    element = Element.Water;
                    break;
                case Element.Ground:
                    element = Element.Ground;
                    break;
                case Element.None:
                    element = Element.None;
                    break;
            }
        }
    }
}
