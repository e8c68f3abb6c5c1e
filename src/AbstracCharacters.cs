/*
 * Runs one combat character's battle loop and its rune-based stats and element. Start caches the
 * child CanvasMonsters, Animator and AudioSource and sizes the rune list, while OnEnable wires
 * handlers to EventManager so target picks, deaths, battle start, results and area damage arrive
 * as events. StartBattle starts a coroutine that hits the target at speed hits per second. For the
 * non-team1 side it also starts a mana coroutine that calls SuperAttack when the bar fills.
 * Equipping or removing runes shifts atk, def and speed and can change the element, which team1
 * characters announce through EventManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manejo y codificacion de los personajes; si es de cualquier equipo, sus hp, atk, etc.
/// Contiene todos los metodos relacionados con el combate y algunos relacionados con UI
/// </summary>

public abstract class AbstracCharacters : MonoBehaviour
{
    public int level = 1;
    public int capacity = 2;
    public AbstracCharacters target;
    [SerializeField] protected float hp, hpMax, mana, manaMax, atk, powerAtk, def, speed;
    /// <summary>
    /// Each mana tick adds addMana and then waits manaSpeed seconds; with addMana 1, manaSpeed 0.5
    /// and manaMax 10 the bar fills in 10 ticks, about 5 seconds.
    /// </summary>
    [SerializeField] float addMana = 1f, manaSpeed = 0.5f;
    public Element element;
    protected bool damageRandom;
    protected bool pauseAll, slowAll;
    /// <summary>
    /// Side of the fight: it picks which target-selection event this character hears, whether it
    /// may equip runes, announce element changes or gather mana, and which area attacks hurt it.
    /// </summary>
    public bool team1;
    [SerializeField] protected CanvasMonsters canvasMonster;
    public List<Rune> runes;
    protected Animator animator;
    public int costMana;
    public int costRunes;
    public Transform aoeAttack;
    public float cooldownPower;
    private bool inCooldown;
    private bool startGame;
    public Sprite img_pj;
    public PowerContainer pwSelected;
    public AudioClip audioAura;
    protected AudioSource audioSource;

    protected void Start()
    {
        canvasMonster = gameObject.GetComponentInChildren<CanvasMonsters>();
        audioSource = gameObject.GetComponent<AudioSource>();

        // Replaces any serialized list with an empty one whose Capacity is capacity; EquipCard
        // compares Count with that Capacity, so with capacity 2 at most two runes fit.
        runes = new List<Rune>(capacity);

        animator = GetComponent<Animator>();

        FindAOEAttack();
    }

    /// <summary>
    /// Hits the current target once every 1/speed seconds while one is set, so with speed 2 a hit
    /// lands every 0.5 s. The BasicAttack flag stays raised for the whole loop, which ends when
    /// target becomes null or when VerificateDeadTarget stops it.
    /// </summary>
    public IEnumerator AttackTarget()
    {
        IsAttacking(true);
        while (target !=null)
        {           
            AtackEnemy();
            // speed is read again on each pass, so a rune change during battle alters the next
            // wait.
            yield return new WaitForSeconds(1f/speed);
        }
        IsAttacking(false);
    }

    public void AtackEnemy()
    {
        if(target != null)
        {
            target.TakeDamage(atk);
        }
        else
        {
            Debug.Log("Target No Asignado");
        }
    }
    /// <summary>
    /// Damage is atk minus def with a minimum of 1. For example, atk 3 against def 5 gives -2,
    /// which becomes 1. The shown value is cast to int, so 3.7 shows as 3 while the full 3.7 is
    /// taken from hp. Nothing happens when damageRandom is true, or once hp is down to 0, so a
    /// character dies only once.
    /// </summary>
    public void TakeDamage(float damage)
    {
        if(!damageRandom && hp > 0)
        {
            var value = damage - def;
            if (value < 0.5f)
            {
                value = 1;
            }
            else if (value < 1 && value >= 0.5f)
            {
                value = 1f;
            }
            if(value <= 0)
            {
                value = 1;
                canvasMonster.ShowDamage((int)value);
            }
            else
            {
                canvasMonster.ShowDamage((int)value);            
                hp -= value;
                canvasMonster.UpdateBar((hp / hpMax));
                if (hp <= 0)
                {
                    DeadPlayer();
                }
            }
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps handlers balanced, so a disabled or
    /// destroyed character gets no more events. team1 must not change while enabled, because
    /// OnDisable removes SelecteTarget from whichever event team1 names at that moment.
    /// </summary>
    private void OnEnable()
    {
        if (team1)
        {
            EventManager.GEventSelectedTarget += SelecteTarget;
        }
        else
        {

            EventManager.GEventSelectedTargetEnemy += SelecteTarget;
        }
        EventManager.GEventDeadMonster += VerificateDeadTarget;
        EventManager.GEventStartBattle += StartBattle;
        EventManager.GEventVictoryDefeat += VictoryDefeat;
        EventManager.GEventAOEDamage += AOEAttack;
    }
    private void OnDisable()
    {
        if (team1)
        {
            EventManager.GEventSelectedTarget -= SelecteTarget;
        }
        else
        {
            EventManager.GEventSelectedTargetEnemy -= SelecteTarget;
        }
        EventManager.GEventDeadMonster -= VerificateDeadTarget;
        EventManager.GEventStartBattle -= StartBattle;
        EventManager.GEventVictoryDefeat -= VictoryDefeat;
        EventManager.GEventAOEDamage -= AOEAttack;
    }

    #region Target
    /// <summary>
    /// Runs for every death on either side. Only a character whose target is the dead one clears
    /// it, and StopAllCoroutines then ends AttackTarget and, on the non-team1 side, GatherMana too.
    /// </summary>
    public void VerificateDeadTarget(AbstracCharacters _target)
    {
        if (target == _target)
        {
            target = null;
            StopAllCoroutines();
        }
    }

    public void SelecteTarget(AbstracCharacters _target)
    {
        target = _target;
    }
    #endregion

    /// <summary>
    /// The death event goes out before Destroy, so attackers clear their target while this object
    /// still exists. A team1 character also reports its element as replaced by None.
    /// </summary>
    protected virtual void DeadPlayer()
    {
        EventManager.TriggerDeadMonster(this);
        if (team1)
        {
            EventManager.TriggerChangeElement(Element.None, element);
        }
        Destroy(gameObject);
    }

    protected virtual void SkillCharacter()
    {

    }

    /// <summary>
    /// Only team1 can equip, and only while Count is below Capacity; otherwise it returns false and
    /// nothing changes. On success the rune's stats are added, the UI shows it, and CheckRunesGato
    /// recomputes the element, which needs at least two runes of one element to change it.
    /// </summary>
    public bool EquipCard(Rune _rune)
    {
        if (runes.Count < runes.Capacity && team1)
        {
            runes.Add(_rune);
            AddStates(_rune);
            canvasMonster.EquipRune(_rune);
            ChangeElement(CheckRunesGato());
            return true;
        }
        return false;
    }

    /// <summary>
    /// AddStates and ResStates are inverses, so equipping and then removing a rune restores the
    /// stats; atk 5 with a rune of attack 3 goes to 8 and back to 5.
    /// </summary>
    public void AddStates(Rune _rune)
    {
        addResAtack(_rune.attack);
        addResDef(_rune.def);
        addResSpeed(_rune.speed);
    }
    public void ResStates(Rune _rune)
    {
        addResAtack(-_rune.attack);
        addResDef(-_rune.def);
        addResSpeed(-_rune.speed);
    }

    public void addResAtack(int _num)
    {
        atk += _num;
    }
    public void addResDef(int _num)
    {
        def += _num;
    }
    public void addResSpeed(int _num)
    {
        speed += _num;
    }

    public void UnequipCard(Rune _rune)
    {
        _rune.isEquiped = false;
        ResStates(_rune);

        runes.Remove(_rune);
        canvasMonster.UnequipRune(_rune);
    }

    /// <summary>
    /// Reverses every rune's stats before emptying the list, so atk, def and speed return to their
    /// values from before any rune. The element is then reset to None through ChangeElement, which
    /// for team1 raises the change events.
    /// </summary>
    public void UnequipAllRunes()
    {
        pwSelected.ClearStats();
        foreach (var iter in runes)
        {
            iter.isEquiped = false;
            ResStates(iter);
        }
        runes.Clear();
        canvasMonster.UnequipAllRunes();
        ChangeElement(Element.None);

    }

    public void RemoveAllRunesElement(Element _element)
    {

    }

    /// <summary>
    /// Returns an element only when its rune count is strictly higher than every other count and at
    /// least 2; otherwise the current element is kept. Fire, Fire gives Fire, while Fire, Water is
    /// a tie and keeps the current element.
    /// </summary>
    public Element CheckRunes()
    {
        var _el = element;
        int fires = 0;
        int airs = 0;
        int waters = 0;
        int grounds = 0;
        int nones = 0;
        
        
        for (int i = 0; i < runes.Count; i++)
        {
            switch (runes[i].element)
            {
                case Element.Fire:
                    fires++;
                    break;
                case Element.Air:
                    airs++;
                    break;
                case Element.Water:
                    waters++;
                    break;
                case Element.Ground:
                    grounds++;
                    break;
                case Element.None:
                    nones++;
                    break;
            }
        }
        if(fires > airs && fires > waters && fires > grounds && fires > nones)
        {
            if(fires > 1)
            {
                _el = Element.Fire;
            }
        }
        else if(airs > fires && airs > waters && airs > grounds && airs > nones)
        {
            if( airs > 1 )
            {
                _el = Element.Air;
            }
        }
        else if (waters > fires && waters > airs && waters > grounds && waters > nones)
        {
            if( waters > 1)
            {
                _el = Element.Water;
            }
        }
        else if(grounds > fires && grounds > airs && grounds > waters && grounds > nones)
        {
            if (grounds > 1)
            {
                _el = Element.Ground;
            }
        }
        else if(nones > fires && nones > airs && nones > waters && grounds < nones)
        {
            if(nones > 1)
            {
                _el = Element.None;
            }
        }
        else
        {
            _el = element;
        }
        return _el;
    }
    /// <summary>
    /// Counts runes in an array indexed by the Element value, so the enum's values must run 0 to 4.
    /// Scanning in index order, a strictly higher count above 1 selects that element unless the
    /// current element has the same count. Current None with Fire, Fire gives arr[Fire] 2 against
    /// arr[None] 0, so Fire wins; one Water and one Air never pass 1, so nothing changes.
    /// </summary>
    public Element CheckRunesGato()
    {
        var _el = element;

        int[] arr = new int[5];
        foreach (var iter in runes)
        {
            arr[(int)iter.element]++;
        }
        int max = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            var item = arr[i];
            if (item > max)
            {
                max = item;
                if (max > 1)
                {
                    if (arr[(int)element] == arr[i])
                    {
                        _el = element;
                    }
                    else
                    {
                        _el = (Element)i;
                    }
                }
            }
        }
        return _el;
    }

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

    /// <summary>
    /// Virtual, so subclasses can override it. When the element differs it is stored, and a team1
    /// character raises the change event with new and old element, then the switch event with
    /// itself; an equal element does nothing.
    /// </summary>
    public virtual void ChangeElement(Element _element)
    {
        Debug.Log("abstrac");
        if (element != _element)
        {
            var _oldElement = element;
            print("cambio de elemento");
            switch (_element)
            {

                case Element.Fire:
                    SelectElement(_element);
                    if (team1)
                    {
                        // The element was saved before SelectElement set it to _element.
                        EventManager.TriggerChangeElement(_element, _oldElement);
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                case Element.Air:
                    SelectElement(_element);
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, _oldElement);
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                case Element.Water:
                    SelectElement(_element);
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, _oldElement);
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                case Element.Ground:
                    SelectElement(_element);
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, _oldElement);
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
                case Element.None:
                    SelectElement(_element);
                    if (team1)
                    {
                        EventManager.TriggerChangeElement(_element, _oldElement);
                        EventManager.TriggerSwitchElement(this);
                    }
                    break;
            }
        }
    }

    #region startBattle
    /// <summary>
    /// Both sides start the attack loop, which ends at once if no target has been picked yet; only
    /// the non-team1 side shows a mana bar and gathers mana.
    /// </summary>
    public void StartBattle()
    {
        startGame = true;
        StartCoroutine(AttackTarget());
        if (!team1)
        {
            canvasMonster.ActivateManaBar();
            StartCoroutine(GatherMana());
        }
    }
    #endregion

    #region events
    public void IsAttacking(bool _bool)
    {
        animator.SetBool("BasicAttack", _bool);
    }
    public void VictoryDefeat(bool _bool)
    {
        IsAttacking(false);
    }
    public virtual bool SuperAttack()
    {
        return false;
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has the name, and .transform would then
    /// throw, so the named object must exist when Start runs.
    /// </summary>
    public virtual void FindAOEAttack()
    {
        if (team1)
        {
            aoeAttack = GameObject.Find("AOEAttack").transform;
        }
        else
        {
            aoeAttack = GameObject.Find("AOEAttackPlayer").transform;
        }
    }
    /// <summary>
    /// Only characters on the other side from _team1 are hit, and through TakeDamage, so def and
    /// the minimum of 1 still apply; the element argument is not used here.
    /// </summary>
    private void AOEAttack(Element _element, float _damage, bool _team1)
    {
        if (_team1 != team1)
        {
            TakeDamage(_damage);
        }
    }
    #endregion

    #region ManaBar
    public IEnumerator GatherMana()
    {
        while (startGame)
        {
            ManaAddRes(addMana);
            yield return new WaitForSeconds(manaSpeed);
        }
    }
    /// <summary>
    /// calculo is mana / manaMax taken before the clamp, so manaMax 10 and mana 4 give 0.4. On the
    /// tick that reaches manaMax, mana resets to 0 and SuperAttack runs, while the bar gets a ratio
    /// of 1 or more and shows full until the next tick.
    /// </summary>
    private void ManaAddRes(float _mana)
    {
        mana += _mana;
        var calculo = mana * 100 / manaMax / 100;
        if(mana >= manaMax)
        {
            mana = manaMax;
        }
        if(mana == manaMax)
        {
            mana = 0;
            SuperAttack();
        }

        UpdateManaBar(calculo);
    }
    private void UpdateManaBar(float _fill)
    {
        canvasMonster.UpdateManaBar(_fill);
    }
    #endregion
}
