/*
 * Checks the battle and menu rules one at a time: damage with a floor, how rune majorities set an
 * element, equip capacity, mana clamping, the deck draw, synergy recipes, slot kinds, defeat and
 * power-button assignment. Most tests build a battle with World.Battle, which fills the
 * GameManager, loads the battle scene and presses its charge button. They then call monster
 * methods or EventManager triggers directly and read back UI and fields. Players and Enemies are
 * the GameManager's live teams, so a death or equip in one step is seen by the next.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: damage, elements, equipping, mana, the deck, synergy recipes,
/// slot kinds, defeat and power buttons.
/// </summary>
public class RuleTests : World
{
    [Fact]
    public void DamageIsAttackLessDefenceWithAMinimumOfOne()
    {
        Battle(1, FireDeck());
        AbstracCharacters cat = Players[0];
        // 0.5 is below the floor, so one point is taken and health drops from 70 to 69.
        cat.TakeDamage(0.5f);
        Assert.Equal(69f / 70f, Health(cat), 4);
        // 4.7 takes 3.7, leaving 65.3, which matches attack less a defence of 1.
        cat.TakeDamage(4.7f);
        Assert.Equal(65.3f / 70f, Health(cat), 4);
        // Each hit adds a text to containerDaño, and the 3.7 hit is shown as 3.
        Assert.Equal(new[] { "1", "3" }, cat.GetComponentInChildren<CanvasMonsters>().containerDaño.GetComponentsInChildren<TextMeshProUGUI>().Select(_text => _text.text));
    }

    [Fact]
    public void ElementNeedsAStrictMajorityOfAtLeastTwoRunesAndATieKeepsTheCurrentOne()
    {
        Battle(1, FireDeck());
        AbstracCharacters cat = Players[0];
        Rune fire = Scenes.runes[0];
        Rune water = Scenes.runes[13];
        cat.runes = new List<Rune> { fire };
        // A single rune is too few to set an element.
        Assert.Equal(Element.None, cat.CheckRunesGato());
        cat.runes = new List<Rune> { fire, water };
        // A one-to-one tie with no current element stays None.
        Assert.Equal(Element.None, cat.CheckRunesGato());
        cat.runes = new List<Rune> { water, Scenes.runes[14], fire };
        // Two water runes against one fire rune is a strict majority, so the result is Water.
        Assert.Equal(Element.Water, cat.CheckRunesGato());
        cat.element = Element.Fire;
        cat.runes = new List<Rune> { water, Scenes.runes[14], fire, Scenes.runes[1] };
        // At two against two, the current element Fire is kept.
        Assert.Equal(Element.Fire, cat.CheckRunesGato());
    }

    [Fact]
    public void OnlyThePlayersMonstersEquipAndOnlyUpToTheirCapacity()
    {
        Battle(1, FireDeck());
        Assert.True(Players[0].EquipCard(Scenes.runes[13]));
        Assert.True(Players[0].EquipCard(Scenes.runes[0]));
        // A monster holds two runes: the third equip returns false and the list stays at two.
        Assert.False(Players[0].EquipCard(Scenes.runes[1]));
        Assert.Equal(2, Players[0].runes.Count);
        // Enemy monsters refuse any rune.
        Assert.False(Enemies[0].EquipCard(Scenes.runes[2]));
        Assert.Empty(Enemies[0].runes);
    }

    [Fact]
    public void ManaStaysBetweenZeroAndTen()
    {
        CardManager manager = Battle(1, FireDeck()).cardManager;
        // 15 is clamped to 10, a full bar, and taking 12.5 from 10 is clamped to 0. Adding 7.9
        // then shows as 7 and fills 0.79 of the bar, while TriggerReturnMana gives the whole 7.
        EventManager.TriggerAddResMana(15f);
        Assert.Equal(10f, manager.manaNumber);
        Assert.Equal(1f, manager.manaBar.fillAmount);
        EventManager.TriggerAddResMana(-12.5f);
        Assert.Equal(0f, manager.manaNumber);
        EventManager.TriggerAddResMana(7.9f);
        Assert.Equal("7", manager.manaNum.text);
        Assert.Equal(0.79f, manager.manaBar.fillAmount, 4);
        Assert.Equal(7, EventManager.TriggerReturnMana());
    }

    [Fact]
    public void TheDeckSkipsEquippedRunesAndReshufflesWhenItRunsOut()
    {
        CardManager manager = Battle(1, FireDeck()).cardManager;
        // Only runes 3 to 5 are left unequipped, so all twelve draws must come from them, more
        // than one distinct rune must appear, and the deck's contents stay unchanged.
        List<Rune> free = manager.cm_runesPlayer.Skip(3).Take(3).ToList();
        foreach (Rune rune in manager.cm_runesPlayer.Except(free))
        {
            rune.isEquiped = true;
        }
        List<Rune> drawn = Enumerable.Range(0, 12).Select(_draw => manager.ChargueRunes()).ToList();
        Assert.All(drawn, _rune => Assert.Contains(_rune, free));
        Assert.True(drawn.Distinct().Count() > 1);
        Assert.Equal(FireDeck().OrderBy(_rune => _rune.name), manager.cm_runesPlayer.OrderBy(_rune => _rune.name));

        // With every rune equipped, refilling slot 0 leaves the card without a rune, and dragging
        // that empty card onto a monster equips nothing.
        free.ForEach(_rune => _rune.isEquiped = true);
        manager.NextCards(0);
        Assert.Null(manager.cards[0].rune);
        Program.Drag(manager.cards[0], Players[0]);
        Assert.Empty(Players[0].runes);
    }

    [Fact]
    public void SynergyLightsOnlyWhileEachRecipeElementIsHeldByExactlyThatManyMonsters()
    {
        BattleScene battle = Battle(1, FireDeck());
        Synergy lava = battle.synergies[0];
        Synergy vapor = battle.synergies[1];
        // elementCount is the recipe indexed by element: lava wants two of one element and reports
        // Fire, while vapor wants one each of two elements.
        Assert.Equal(new[] { 0, 2, 0, 0, 0 }, lava.elementCount);
        Assert.Equal(Element.Fire, lava.element);
        Assert.Equal(new[] { 0, 1, 1, 0, 0 }, vapor.elementCount);

        // TriggerChangeElement takes the new element and then the old one. After Fire and Ground
        // vapor is off. After Water it lights with one fire and one water, while lava is off at
        // one fire.
        EventManager.TriggerChangeElement(Element.Fire, Element.None);
        EventManager.TriggerChangeElement(Element.Ground, Element.None);
        Assert.False(vapor.RuneRingEffect.activeSelf);
        EventManager.TriggerChangeElement(Element.Water, Element.None);
        Assert.True(vapor.RuneRingEffect.activeSelf);
        Assert.False(lava.RuneRingEffect.activeSelf);
        // Ground turning into Fire gives two fires, so lava lights and vapor goes out because fire
        // is no longer held by exactly one. A third Fire turns lava off again, and its count text
        // reads 3.
        EventManager.TriggerChangeElement(Element.Fire, Element.Ground);
        Assert.True(lava.RuneRingEffect.activeSelf);
        Assert.False(vapor.RuneRingEffect.activeSelf);
        EventManager.TriggerChangeElement(Element.Fire, Element.None);
        Assert.False(lava.RuneRingEffect.activeSelf);
        Assert.Equal("3", lava.txt_monstersCount[0].text);
    }

    [Fact]
    public void DeathsChangeTheSynergyCountsOfThePlayersSideOnly()
    {
        BattleScene battle = Battle(1, FireDeck());
        Synergy vapor = battle.synergies[1];
        // Two fire runes make the player's monster Fire, and together with the Water event this
        // lights vapor.
        Players[0].EquipCard(Scenes.runes[0]);
        Players[0].EquipCard(Scenes.runes[1]);
        EventManager.TriggerChangeElement(Element.Water, Element.None);
        Assert.True(vapor.RuneRingEffect.activeSelf);
        // An enemy death leaves the water count at 1 and vapor lit. The player's death drops fire
        // to 0 and turns vapor off.
        Enemies[0].TakeDamage(1000f);
        Assert.Equal(1, vapor.characterCount[(int)Element.Water]);
        Assert.True(vapor.RuneRingEffect.activeSelf);
        Players[0].TakeDamage(1000f);
        Assert.Equal(0, vapor.characterCount[(int)Element.Fire]);
        Assert.False(vapor.RuneRingEffect.activeSelf);
    }

    [Fact]
    public void SlotsTakeOnlyTheirOwnKindARefusedMoveDeselectsBothAndASavedSetReachesTheBattle()
    {
        MenuScene menu = Menu();
        // Saves a one-monster team, turns synergies on and opens the empty set 1.
        Program.Press(menu.alineacion);
        Program.Click(menu.roster[0].toggleCard);
        Program.Click(menu.team[0].toggleCard);
        Program.Press(menu.saveTeam);
        Program.Click(menu.synergyToggle);
        Program.Press(menu.setRunas);
        SetController set = menu.sets[1];
        Program.Click(set.GetComponent<Toggle>());
        AbstracToggle[] collection = menu.collection.containerCards.GetComponentsInChildren<AbstracToggle>();
        AbstracToggle[] toggles = collection.Concat(menu.runeSlots).Concat(menu.synergySlots).ToArray();
        AbstracToggle lava = collection.First(_card => _card.synergyRune == Scenes.synergyRunes[0]);
        AbstracToggle fire = collection.First(_card => _card.rune == Scenes.runes[0]);

        // A synergy card aimed at a rune slot is refused: the slot stays empty, and every toggle
        // ends off with no runeActive.
        Program.Click(lava.GetComponent<Toggle>());
        Program.Click(menu.runeSlots[0].GetComponent<Toggle>());
        Assert.Null(menu.runeSlots[0].synergyRune);
        Assert.All(toggles, _toggle => Assert.False(_toggle.GetComponent<Toggle>().isOn));
        Assert.All(toggles, _toggle => Assert.Null(_toggle.runeActive));
        // The same card dropped on a synergy slot moves into it and leaves the card empty.
        Program.Click(lava.GetComponent<Toggle>());
        Program.Click(menu.synergySlots[0].GetComponent<Toggle>());
        Assert.Same(Scenes.synergyRunes[0], menu.synergySlots[0].synergyRune);
        Assert.Null(lava.synergyRune);
        // A slot that takes both kinds can't hand its synergy to a rune-only card.
        Program.Click(fire.GetComponent<Toggle>());
        menu.synergySlots[0].isSynergy = false;
        Program.Click(menu.synergySlots[0].GetComponent<Toggle>());
        Assert.Same(Scenes.synergyRunes[0], menu.synergySlots[0].synergyRune);
        Assert.Same(Scenes.runes[0], fire.rune);
        menu.synergySlots[0].isSynergy = true;

        // A rune card aimed at a synergy slot is refused and deselected, while onto a rune slot it
        // moves.
        Program.Click(fire.GetComponent<Toggle>());
        Program.Click(menu.synergySlots[1].GetComponent<Toggle>());
        Assert.Null(menu.synergySlots[1].rune);
        Assert.False(fire.GetComponent<Toggle>().isOn);
        Program.Click(fire.GetComponent<Toggle>());
        Program.Click(menu.runeSlots[0].GetComponent<Toggle>());
        Assert.Same(Scenes.runes[0], menu.runeSlots[0].rune);
        Assert.Null(fire.rune);

        // Fills the other fourteen rune slots from the first card still holding a rune, then the
        // second synergy slot, so the set is complete and saves.
        for (int i = 1; i < 15; i++)
        {
            Program.Click(collection.First(_card => _card.rune != null).GetComponent<Toggle>());
            Program.Click(menu.runeSlots[i].GetComponent<Toggle>());
        }
        Program.Click(collection.First(_card => _card.synergyRune != null).GetComponent<Toggle>());
        Program.Click(menu.synergySlots[1].GetComponent<Toggle>());
        Program.Press(menu.saveSets[1]);
        Assert.Equal("Guardado Exitoso", menu.collection.txt_message.text);
        Assert.Same(set.runePlayer, GameManager.gm.runesPlayer);
        Assert.Same(set.SynergyRunesPlayer, GameManager.gm.runesSynergy);

        // In the battle, the set's own list of 15 runes becomes the card manager's deck, and the
        // first drawn card comes from it.
        Program.Press(menu.close[1]);
        Program.Press(menu.batalla);
        Program.Press(menu.play);
        Program.Press(Scenes.battle.charge);
        Assert.Equal(15, set.runePlayer.Count);
        Assert.Same(set.runePlayer, Scenes.battle.cardManager.cm_runesPlayer);
        Program.Press(Scenes.battle.start);
        Assert.Contains(Scenes.battle.cardManager.cards[0].rune, set.runePlayer);
    }

    [Fact]
    public void LosingTheLastPlayerMonsterIsADefeatAndTheEnemiesStop()
    {
        BattleScene battle = Battle(2, FireDeck());
        Program.Press(battle.start);
        AbstracCharacters second = Players[1];
        // When the first player dies, every enemy retargets the remaining one.
        Players[0].TakeDamage(1000f);
        Assert.All(Enemies, _enemy => Assert.Same(second, _enemy.target));
        // The last death shows the defeat text, sprite and button colour, and plays audioLose.
        second.TakeDamage(1000f);
        CanvasBattle result = battle.canvasBattle;
        Assert.Equal("Perdiste", result.txtVictoryDefeat.text);
        Assert.Same(result.defet, result.backgrounVD.sprite);
        Assert.Equal(result.colorDefeat, result.btnContinue.color);
        Assert.Contains(result.audioLose, battle.cardManager.GetComponent<AudioSource>().oneShots);
        // The enemy's private mana is read before and after two seconds. It stays the same, so
        // enemies stop acting, and their targets are cleared.
        float mana = Field<float>(Enemies[0], "mana");
        EngineLoop.Run(2f);
        Assert.Equal(mana, Field<float>(Enemies[0], "mana"));
        Assert.All(Enemies, _enemy => Assert.Null(_enemy.target));
    }

    [Fact]
    public void PowerButtonsStayWithTheirMonsterAndFreedOnesAreTakenFirst()
    {
        BattleScene battle = Battle(3, FireDeck());
        List<PowerContainer> containers = battle.powers.powerContainer;
        // The first monster to reach two runes takes container 0, the next takes container 1, and
        // the last two stay free.
        Players[0].EquipCard(Scenes.runes[0]);
        Players[0].EquipCard(Scenes.runes[1]);
        Players[1].EquipCard(Scenes.runes[2]);
        Players[1].EquipCard(Scenes.runes[3]);
        Assert.Equal(new[] { Players[0], Players[1], null, null }, containers.Select(_container => _container.pj));

        // An element switch on Players[1] reshows its own hidden container instead of taking
        // container 2.
        containers[1].containerPower.SetActive(false);
        EventManager.TriggerSwitchElement(Players[1]);
        Assert.True(containers[1].containerPower.activeSelf);
        Assert.Null(containers[2].pj);

        AbstracCharacters third = Players[2];
        // After Players[0] dies, the third monster takes the freed container 0 rather than the
        // unused container 2.
        Players[0].TakeDamage(1000f);
        third.EquipCard(Scenes.runes[4]);
        third.EquipCard(Scenes.runes[5]);
        Assert.Same(third, containers[0].pj);
        Assert.Null(containers[2].pj);
    }
}
