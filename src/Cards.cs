/*
 * Makes a UI card draggable onto a character. While dragged, the card shrinks and follows the
 * pointer; on release it snaps back and raycasts from the pointer. If a character is hit, mana
 * covers the rune's cost and the character accepts the rune, then the rune is marked equipped,
 * mana is spent and the card manager deals the next card.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Cards : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public Rune rune;
    public Image imageElement;
    public TextMeshProUGUI txtAtk;
    public TextMeshProUGUI txtDef;
    public TextMeshProUGUI txtSpeed;
    public TextMeshProUGUI txtMana;

    [SerializeField] private Vector3 postInicial;
    private RaycastHit hit;

    public float Z = 10f;

    [SerializeField] CardManager cardManager;

    
    public int indicador;

    public AudioClip audioSlideEntry;
    public AudioClip audioSlide;
    public AudioClip audioShove;



    void Start()
    {
        // Looks the manager up by the scene object name "CardManager".
        cardManager = GameObject.Find("CardManager").GetComponent<CardManager>();
    }

    public void ChargueRune(Rune _rune)
    {
        rune = _rune;
        ChargueData();

    }

    void ChargueData()
    {
        if(rune != null)
        {       

            imageElement.sprite = rune.image;
            txtAtk.text = rune.attack.ToString();
            txtDef.text = rune.def.ToString();
            txtSpeed.text = rune.speed.ToString();
            txtMana.text = rune.manaCost.ToString();

            // This toggles the flag rather than setting it, so each call flips it.
            RuneIsCardVisible();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        EventManager.TriggerAudioCanvas(audioSlide);
        postInicial = transform.position;            
        transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 pos = Input.mousePosition;
        pos.z = Z;
        // Z is the distance from the camera, so by default the card moves on a plane 10 units in
        // front of it.
        transform.position = Camera.main.ScreenToWorldPoint(pos);

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        EventManager.TriggerAudioCanvas(audioShove);
        // The card returns home before the raycast, so a failed drop needs no further cleanup.
        transform.position = postInicial;
        transform.localScale = new Vector3(1f, 1f, 1f);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 100f))
        {
            if (rune != null && hit.collider.GetComponent<AbstracCharacters>() != null)
            {
                if (cardManager.manaNumber >= rune.manaCost)
                {

                    if (hit.collider.GetComponent<AbstracCharacters>().EquipCard(rune))
                    {
                        RuneEquiped();
                    }
                }
            }
        }
    }

    public void RuneEquiped()
    {
        if (cardManager.manaNumber >= rune.manaCost)
        {
            rune.isEquiped = true;
            RuneIsCardVisible();
            // Mana is spent by sending a negative amount; for example, a cost of 3 sends -3.
            EventManager.TriggerAddResMana(-rune.manaCost);
            // indicador identifies this card to NextCards.
            cardManager.NextCards(indicador);
        }
        else
        {
            Debug.Log("Maná insuficiente");
        }
    }

    public void RuneIsCardVisible()
    {
        rune.isCardVisible = !rune.isCardVisible;
    }
}
