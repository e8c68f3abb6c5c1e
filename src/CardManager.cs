/*
 * Runs the player's side of a battle: a five-slot hand of rune cards drawn from a shuffled deck,
 * and a mana pool shown on a bar and a number. Work is driven by EventManager events. ChargeData
 * loads and shuffles the GameManager's rune list, so it must run before StartBattle, which starts
 * mana gathering, fills the hand and shows the cards. A new draw always lands in slot 0 and pushes
 * older runes to the right. Mana grows every manaSpeed seconds, is kept between 0 and 10, and
 * stops growing after VictoryDefeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardManager : MonoBehaviour
{
    public GameObject containerCards;
    public GameObject containerManaBar;
    public List<Rune> cm_runesPlayer = new List<Rune>();
    public List<SynergyRunes> cm_synergyRunes = new List<SynergyRunes>();
    public Cards[] cards = new Cards[5];

    public int index;
    public float manaSpeed = 0.5f;
    public float manaNumber;
    public float addMana;

    public Image manaBar;
    public TextMeshProUGUI manaNum;
    public bool starGame;
    public GameManager gm;
    AudioSource audioSource;
    public AudioClip audioSlideEntry;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public void ChargeData()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // This assigns the same List instance, not a copy, so the shuffle below also reorders
        // gm.runesPlayer.
        cm_runesPlayer = gm.runesPlayer;
        Shuffle(cm_runesPlayer);
    }

    public void StartBattle()
    {
        starGame = true;
        StartCoroutine(GatherMana());
        InitialCharge();
        VisibleCards(true);
    }

    /// <summary>
    /// Each subscription is undone in OnDisable, so a disabled manager gets no battle events and
    /// keeps no stale handlers.
    /// </summary>
    private void OnEnable()
    {
        EventManager.GEeventAudioCanvas += soundEffect;
        EventManager.GEventChargeBattleData += ChargeData;
        EventManager.GEventStartBattle += StartBattle;
        EventManager.GEventVictoryDefeat += VictoryDefeat;
        EventManager.GEventAddResMana += ManaAddRes;
        EventManager.GEventReturnMana += GetMana;
    }

    private void OnDisable()
    {
        EventManager.GEeventAudioCanvas -= soundEffect;
        EventManager.GEventChargeBattleData -= ChargeData;
        EventManager.GEventStartBattle -= StartBattle;
        EventManager.GEventVictoryDefeat -= VictoryDefeat;
        EventManager.GEventAddResMana -= ManaAddRes;
        EventManager.GEventReturnMana -= GetMana;
    }

    public void ChargeCard(List<Rune> _runes)
    {
        cm_runesPlayer = _runes;
    }
    /// <summary>
    /// This is an in-place Fisher–Yates shuffle: for n from Count down to 2, it swaps position n-1
    /// with a random position from 0 to n-1. Lists with 0 or 1 items are left unchanged.
    /// </summary>
    void Shuffle<T>(List<T> _runes)
    {
        System.Random r = new System.Random();
        int n = _runes.Count;
        while (n > 1)
        {
            int k = r.Next(n);
            n--;
            T value = _runes[k];
            _runes[k] = _runes[n];
            _runes[n] = value;
        }
    }

    public void InitialCharge()
    {
        // Slot 0 takes the deck's first rune directly, without the equipped check, so
        // cm_runesPlayer must hold at least one rune.
        cards[0].ChargueRune(cm_runesPlayer[0]);
        for (int i = 1; i < 5; i++)
        {
            NextCards(i);
        }
    }

    /// <summary>
    /// Slots are visited from _pos down to 0, so each slot copies its left neighbour before that
    /// neighbour is overwritten. For _pos = 2: slot 2 takes slot 1's rune, slot 1 takes slot 0's,
    /// and slot 0 draws. Slots after _pos are untouched.
    /// </summary>
    public void NextCards(int _pos)
    {
        for (int i = _pos; i >= 0; i--)
        {
            if (i != 0)
            {
                cards[i].ChargueRune(cards[i - 1].rune);
            }
            else
            {
                cards[i].ChargueRune(ChargueRunes());
            }
        }
    }

    public Rune ChargueRunes()
    {
        // Equipped runes are skipped by advancing the index and drawing again until an unequipped
        // one is found; with none left there is nothing to draw.
        if (cm_runesPlayer.TrueForAll(_rune => _rune.isEquiped))
        {
            return null;
        }
        if (index + 1 < cm_runesPlayer.Count)
        {
            if (cm_runesPlayer[index + 1].isEquiped == false)
            {
                IndexAdd();
                return cm_runesPlayer[index];
            }
            else
            {
                IndexAdd();
                return ChargueRunes();
            }
        }
        else
        {
            // When index is already at the last rune, IndexAdd wraps it to -1 and reshuffles, so
            // the recursive call checks position 0.
            IndexAdd();
            return ChargueRunes();
        }
    }

    private void IndexAdd()
    {
        index++;
        // Passing the last rune reshuffles the deck, and the next draw starts at position 0.
        if (index >= cm_runesPlayer.Count)
        {
            index = -1;
            Shuffle(cm_runesPlayer);

        }
    }

    /// <summary>
    /// Any slot holding an equipped rune is replaced by shifting the slots to its left one place
    /// right and drawing into slot 0.
    /// </summary>
    public void VerificateCards()
    {
        for (int i = 0; i < 5; i++)
        {
            if (cards[i].rune.isEquiped == true)
            {
                NextCards(i);
            }
        }
    }

    public IEnumerator GatherMana()
    {
        while (starGame == true)
        {
            // Once starGame turns false, the loop ends after the current wait.
            ManaAddRes(addMana);
            yield return new WaitForSeconds(manaSpeed);
        }
    }

    /// <summary>
    /// A negative num spends mana. Example: 9.7 + 0.5 = 10.2, which is clamped to 10. The label
    /// truncates, so 9.7 shows "9".
    /// </summary>
    public void ManaAddRes(float num)
    {
        manaNumber += num;
        if (manaNumber > 10)
        {
            manaNumber = 10;
        }
        if (manaNumber < 0)
        {
            manaNumber = 0;
        }
        ManaBarAddRes(manaNumber);
        manaNum.text = ((int)manaNumber).ToString();
    }

    public void ManaBarAddRes(float _num)
    {
        // Mana tops out at 10, so dividing by 10 maps it to fillAmount's 0–1 range; 4 mana gives
        // 0.4.
        manaBar.fillAmount = _num / 10;
    }

    /// <summary>
    /// The flag is ignored; both outcomes hide the hand and stop mana gathering.
    /// </summary>
    public void VictoryDefeat(bool _bool)
    {
        VisibleCards(false);
        starGame = false;
    }

    public void VisibleCards(bool _bool)
    {
        containerCards.SetActive(_bool);
        containerManaBar.SetActive(_bool);
        if (_bool == true)
        {
            StartCoroutine(SoundCardsEntry());
        }
    }

    IEnumerator SoundCardsEntry()
    {
        // Four slide sounds 0.2 s apart are sent through EventManager, and soundEffect plays them
        // on this object's AudioSource.
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(0.2f);
            EventManager.TriggerAudioCanvas(audioSlideEntry);
        }
    }

    public int GetMana()
    {
        return (int)manaNumber;
    }

    public void soundEffect(AudioClip _audio)
    {
        audioSource.PlayOneShot(_audio);
    }
}
