/*
 * Coordinates the synergy slots with a grid of team characters, one row per Element value and one
 * column per team member. The battle-data event gives each Synergy slot its rune and builds the
 * grid. Each switch-element event moves the sender into the first free cell of its element's row.
 */
using System.Collections.Generic;
using UnityEngine;

public class SynergyManager : MonoBehaviour
{
    public Synergy[] synergies;
    private SynergyRunes[] synergyRunes;
    private GameManager gm;
    private GameObject btnSynergies;
    [SerializeField] List<AbstracCharacters> characters = new List<AbstracCharacters>();
    [SerializeField] private AbstracCharacters [,] charactersElements;
    public int length;
    public int width;
    bool isSynergyActivate = false;

    void OnEnable()
    {
        EventManager.GEventChargeBattleData += ChargeGMData;
        EventManager.GEventSwitchElement += ChangeOfElement;
    }

    void OnDisable()
    {
        EventManager.GEventChargeBattleData -= ChargeGMData;
        EventManager.GEventSwitchElement -= ChangeOfElement;
    }

    private void Awake()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Sized at Awake; ChargeGMData indexes synergies with the same counter, so synergies needs
        // at least this many entries.
        synergyRunes = new SynergyRunes[gm.runesSynergy.Count];
    }

    public void ChargeGMData()
    {
        for (int i = 0; i < gm.runesSynergy.Count; i++)
        {
            synergyRunes[i] = gm.runesSynergy[i];
            synergies[i].ReciveSynergy(synergyRunes[i]);
            synergies[i].ChargeSynergyManager(this);
            synergies[i].gameObject.SetActive(true);
        }
        ChargeCharacters();
    }

    private void ChargeCharacters()
    {        
        foreach (ScriptableSummoners item in gm.PrefabTeamPlayer)
        {
            characters.Add(item.prefab.GetComponent<AbstracCharacters>());
        }
        chargeArray2D();
    }

    /// <summary>
    /// For each element that needs n characters, unequips all runes on the first n cells of that
    /// row, which must be filled. Example: Fire=2 clears Fire's columns 0 and 1.
    /// </summary>
    public void RemoveRunasCharacters(int[] _elements)
    {
        for (int i = 0; i < _elements.Length; i++)
        {
            if (_elements[i] !=0)
            {
                int count = _elements[i];

                for (int d = 0; d < count; d++)
                {
                    charactersElements[i, d].UnequipAllRunes();
                }
            }
        }
    }
    private void chargeArray2D()
    {
        length = System.Enum.GetNames(typeof(Element)).Length;
        width = characters.Count;
        charactersElements = new AbstracCharacters[length, width];
        for (int i = 0; i < charactersElements.GetLength(0); i++)
        {
            for (int j = 0; j < charactersElements.GetLength(1); j++)
            {
                charactersElements[i, j] = null;
            }
        }
    }
    /// <summary>
    /// The break leaves only the inner loop, so every row is scanned. The character then takes the
    /// first null cell in its current element's row, and is left out if that row is full.
    /// </summary>
    private void ChangeOfElement(AbstracCharacters _character)
    {

        for (int i = 0; i < charactersElements.GetLength(0); i++)
        {
            for (int j = 0; j < charactersElements.GetLength(1); j++)
            {
                if (_character == charactersElements[i, j])
                {
                    charactersElements[i, j] = null;
                    break;
                }
            }
        }

        for (int d = 0; d< charactersElements.GetLength(1); d++)
        {
            if (charactersElements[(int)_character.element, d] == null)
            {
                charactersElements[(int)_character.element, d] = _character;
                break;
            }
        }

    }

    public void SynergyActivate(bool _isTrue)
    {
        isSynergyActivate = _isTrue;
    }

    public bool isSynergyActive()
    {
        return isSynergyActivate;
    }



}
