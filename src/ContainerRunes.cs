using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coleccion de runas y runas de sinergia del jugador, mostradas como cartas junto a los slots del
/// set. Solo ofrece las que los slots del set no tienen, y muestra el detalle de la runa elegida.
/// </summary>
public class ContainerRunes : MonoBehaviour
{
    //Runas que tiene el jugador
    public List<Rune> runesPlayer;
    public List<SynergyRunes> synergyRunesPlayer;

    //Slots del set
    public AbstracToggle[] cardRune;
    public AbstracToggle[] cardSynergyRune;

    //Cartas de la coleccion
    public AbstracToggle prefabCard;
    public Transform containerCards;
    private List<AbstracToggle> cardsRunes = new List<AbstracToggle>();
    private List<AbstracToggle> cardsSynergyRunes = new List<AbstracToggle>();

    //Detalle de la runa
    public TextMeshProUGUI txt_name;
    public TextMeshProUGUI txt_description;
    public Image img_rune;
    public TextMeshProUGUI txt_message;

    //Sonidos
    public AudioClip audioRight;
    public AudioClip audioError;

    /// <summary>
    /// Vacia la coleccion
    /// </summary>
    public void ClearData()
    {
        ClearCards(cardsRunes);
        ClearCards(cardsSynergyRunes);
    }

    /// <summary>
    /// Crea una carta por runa del jugador que no esté en los primeros _slots slots del set; sin
    /// número no se revisa ningún slot. Las cartas de una llamada anterior se reemplazan.
    /// </summary>
    public void InstantiateCardRunes(int _slots = 0)
    {
        ClearCards(cardsRunes);
        foreach (Rune rune in runesPlayer)
        {
            if (System.Array.FindIndex(cardRune, 0, _slots, _card => _card.rune == rune) < 0)
            {
                NewCard(cardsRunes, true).ChargeDataRune(rune);
            }
        }
    }

    public void InstantiateCardSynergyRunes(int _slots = 0)
    {
        ClearCards(cardsSynergyRunes);
        foreach (SynergyRunes synergyRune in synergyRunesPlayer)
        {
            if (System.Array.FindIndex(cardSynergyRune, 0, _slots, _card => _card.synergyRune == synergyRune) < 0)
            {
                NewCard(cardsSynergyRunes, false).ChargeDataRune(synergyRune);
            }
        }
    }

    /// <summary>
    /// The card swaps with the set's slots like another slot, so it takes the selected set's
    /// controller, which the slots already hold.
    /// </summary>
    private AbstracToggle NewCard(List<AbstracToggle> _cards, bool _isRune)
    {
        AbstracToggle card = Instantiate(prefabCard, containerCards);
        card.sController = cardRune[0].sController;
        card.isRune = _isRune;
        card.isSynergy = !_isRune;
        _cards.Add(card);
        return card;
    }

    private void ClearCards(List<AbstracToggle> _cards)
    {
        foreach (AbstracToggle card in _cards)
        {
            Destroy(card.gameObject);
        }
        _cards.Clear();
    }

    public void ShowRune(Rune _rune)
    {
        ShowDetails(_rune.name, _rune.descripcion, _rune.image);
    }

    public void ShowRune(SynergyRunes _synergyRune)
    {
        ShowDetails(_synergyRune.name, _synergyRune.descripcion, _synergyRune.image);
    }

    private void ShowDetails(string _name, string _description, Sprite _image)
    {
        txt_name.text = _name;
        txt_description.text = _description;
        img_rune.sprite = _image;
    }

    /// <summary>
    /// Muestra el mensaje que recibe, de error o de exito
    /// </summary>
    public void EquipError(string _message)
    {
        txt_message.text = _message;
    }
}
