// The example that plays the host's part: it loads "Menu" and plays one session as a player would,
// pressing, clicking and dragging, and prints what the screen shows at each step. The game's
// scripts decide everything from this input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        EngineLoop.Step();
        MenuScene menu = Scenes.menu;
        Show("Menu; musica: " + Music());

        Press(menu.alineacion);
        Show("Panel abierto: alineacion " + menu.activateCanvas.canvasAlineacion.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            Click(menu.roster[i].toggleCard);
            Click(menu.team[i].toggleCard);
            Show("Equipo " + i + ": " + menu.team[i].monster.name + ", mana " + menu.team[i].txt_mana.text + ", nivel " + menu.team[i].txt_lvl.text);
        }
        Press(menu.saveTeam);
        Show("Equipo guardado: " + string.Join(", ", GameManager.gm.PrefabTeamPlayer.Select(_monster => _monster.name)));
        Press(menu.close[0]);

        Click(menu.synergyToggle);
        Press(menu.setRunas);
        Show("Sinergias visibles: " + menu.activateCanvas.containerSetSynergy.activeSelf);
        Click(menu.sets[0].GetComponent<Toggle>());
        Show(menu.sets[0].txt_setSelected.text);
        Show("Slots: " + string.Join(", ", menu.runeSlots.Select(_slot => _slot.rune.name)) + " | " + string.Join(", ", menu.synergySlots.Select(_slot => _slot.synergyRune.name)));
        Show("Coleccion: " + string.Join(", ", Collection().Select(_card => _card.rune != null ? _card.rune.name : _card.synergyRune.name)));
        Click(menu.runeSlots[14].GetComponent<Toggle>());
        Show("Detalle: " + menu.collection.txt_name.text + " - " + menu.collection.txt_description.text);
        Click(Collection().First(_card => _card.rune != null && _card.rune.element == Element.Ground).GetComponent<Toggle>());
        Show("Slot 14: " + menu.runeSlots[14].rune.name);
        Press(menu.saveSets[0]);
        Show(menu.collection.txt_message.text + "; runas en GameManager: " + GameManager.gm.runesPlayer.Count + ", sinergias: " + GameManager.gm.runesSynergy.Count);
        Press(menu.close[1]);

        menu.cat.gameObject.SendMessage("OnMouseDown");
        EngineLoop.Run(3.5f);
        Show("Gato: " + menu.cat.element + ", material " + menu.cat.catEffect.materials[1].name);

        Press(menu.batalla);
        Press(menu.play);
        BattleScene battle = Scenes.battle;
        Show("Batalla; musica: " + Music());
        Press(battle.charge);
        Show("Cartas del mazo: " + battle.cardManager.cm_runesPlayer.Count);
        ShowTeams();
        Press(battle.start);
        Show("Mano: " + string.Join(", ", battle.cardManager.cards.Select(_card => _card.rune.name)));

        List<AbstracCharacters> team = GameManager.gm.teamPlayer.ToList();
        EquipPair(battle, team[0], Element.Fire);
        PowerContainer power = battle.powers.powerContainer.FirstOrDefault(_power => _power.pj == team[0] && _power.containerPower.activeSelf);
        if (power != null)
        {
            WaitForMana(battle, team[0].costMana);
            Press(power.btn);
            Show("Poder de " + team[0].name + "; mana " + battle.cardManager.manaNum.text);
        }

        EquipPair(battle, team[1], Element.Fire);
        Synergy lit = battle.synergies.FirstOrDefault(_synergy => _synergy.RuneRingEffect.activeSelf);
        if (lit != null)
        {
            lit.ShowDescription();
            lit.HideDescription();
            lit.ActivateSynergyPower();
            Show("Sinergia activada: " + lit.imgSynergy.sprite.name);
        }

        for (int second = 0; !Over(battle) && second < 300; second++)
        {
            EngineLoop.Run(1f);
            if (second % 5 == 4)
            {
                ShowTeams();
            }
        }
        Show("Resultado: " + battle.canvasBattle.txtVictoryDefeat.text + " (" + battle.canvasBattle.backgrounVD.sprite.name + "); cartas visibles: " + battle.cardManager.containerCards.activeSelf);
        Press(battle.continueButton);
        Show("Menu; musica: " + Music());
        return 0;
    }

    static void Show(string _text)
    {
        Console.WriteLine("== " + _text);
    }

    static string Music()
    {
        return GameManager.gm.GetComponent<AudioSource>().clip.name;
    }

    public static void Press(Button _button)
    {
        _button.onClick.Invoke();
        EngineLoop.Step();
    }

    public static void Click(Toggle _toggle)
    {
        _toggle.isOn = !_toggle.isOn;
        EngineLoop.Step();
    }

    static IEnumerable<AbstracToggle> Collection()
    {
        return Scenes.menu.collection.containerCards.GetComponentsInChildren<AbstracToggle>();
    }

    static bool Over(BattleScene _battle)
    {
        return _battle.canvasBattle.youWinLose.activeSelf;
    }

    public static void WaitForMana(BattleScene _battle, int _mana)
    {
        while (_battle.cardManager.manaNumber < _mana && !Over(_battle))
        {
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Drags cards of one element onto the monster until it holds two runes.
    /// </summary>
    static void EquipPair(BattleScene _battle, AbstracCharacters _monster, Element _element)
    {
        while (_monster && _monster.runes.Count < 2 && !Over(_battle))
        {
            Cards card = _battle.cardManager.cards.FirstOrDefault(_card => _card.rune.element == _element);
            Rune rune = card.rune;
            WaitForMana(_battle, rune.manaCost);
            Drag(card, _monster);
            Show("Runa " + rune.name + " a " + _monster.name + "; mana " + _battle.cardManager.manaNum.text + "; elemento " + _monster.element);
        }
        EngineLoop.Run(3f);
        Show(_monster.name + " ahora es " + _monster.element + ", material " + ((GatoElemental)_monster).catEffect.materials[1].name);
    }

    /// <summary>
    /// Drags the card from the hand and drops it with the pointer over the monster.
    /// </summary>
    public static void Drag(Cards _card, AbstracCharacters _monster)
    {
        PointerEventData pointer = new PointerEventData();
        _card.OnBeginDrag(pointer);
        Input.mousePosition = Camera.main.WorldToScreenPoint(_monster.transform.position);
        _card.OnDrag(pointer);
        EngineLoop.Step();
        _card.OnEndDrag(pointer);
        EngineLoop.Step();
    }

    static void ShowTeams()
    {
        foreach (AbstracCharacters monster in GameManager.gm.teamPlayer.Concat(GameManager.gm.teamEnemy))
        {
            Show((monster.team1 ? "Jugador " : "Enemigo ") + monster.name + ": vida " + (int)(monster.GetComponentInChildren<CanvasMonsters>().fillAmount.fillAmount * 100) + "%, " + monster.element);
        }
    }
}
