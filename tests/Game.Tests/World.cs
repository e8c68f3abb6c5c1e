using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world with the example's scenes registered; the static
/// EventManager events are shared, so tests run one at a time.
/// </summary>
public abstract class World
{
    protected World()
    {
        EngineLoop.Reset();
        Scenes.Register();
    }

    protected static MenuScene Menu()
    {
        SceneManager.LoadScene("Menu");
        EngineLoop.Step();
        return Scenes.menu;
    }

    /// <summary>
    /// The menu's GameManager takes a team of the first players, the enemies (all three unless
    /// named) and a deck, then the battle scene loads and its charge button is pressed.
    /// </summary>
    protected static BattleScene Battle(int _players, List<Rune> _deck, params ScriptableSummoners[] _enemies)
    {
        Menu();
        List<ScriptableSummoners> enemies = new List<ScriptableSummoners>(_enemies.Length > 0 ? _enemies : Scenes.enemyMonsters.ToArray());
        GameManager.gm.NewBattleData(Scenes.playerMonsters.GetRange(0, _players), enemies, _deck, Scenes.synergyRunes.GetRange(0, 2));
        EventManager.TriggerSwitchScene("Battle2");
        EngineLoop.Step();
        Program.Press(Scenes.battle.charge);
        return Scenes.battle;
    }

    /// <summary>
    /// Thirteen fire runes and two water runes.
    /// </summary>
    protected static List<Rune> FireDeck()
    {
        return Scenes.runes.GetRange(0, 15);
    }

    protected static List<AbstracCharacters> Players
    {
        get { return GameManager.gm.teamPlayer; }
    }

    protected static List<AbstracCharacters> Enemies
    {
        get { return GameManager.gm.teamEnemy; }
    }

    /// <summary>
    /// Drags a card of the element from the hand onto the monster, once the mana pays for it.
    /// </summary>
    protected static Rune Equip(BattleScene _battle, AbstracCharacters _monster, Element _element)
    {
        Cards card = System.Array.Find(_battle.cardManager.cards, _card => _card.rune.element == _element);
        Rune rune = card.rune;
        Program.WaitForMana(_battle, rune.manaCost);
        Program.Drag(card, _monster);
        return rune;
    }

    protected static float Health(AbstracCharacters _monster)
    {
        return _monster.GetComponentInChildren<CanvasMonsters>().fillAmount.fillAmount;
    }

    protected static T Field<T>(object _target, string _name)
    {
        return (T)Scenes.SerializedField(_target, _name).GetValue(_target);
    }
}
