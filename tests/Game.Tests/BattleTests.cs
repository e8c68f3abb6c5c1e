/*
 * Runs whole battles through the World base class and checks their outcomes. Most tests build
 * three players against three enemies with a fire deck, press start, and then advance the engine
 * loop by seconds or by single steps. They then check health, mana, sounds, animator triggers and
 * UI state. Expected health is written as remaining over maximum points, so 111f / 120f means 9 of
 * 120 points are gone. Timed checks often come in pairs just either side of a moment, such as 5.9
 * and then 0.2 more seconds, to pin down when something happens.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 6 to 11 and 13 of shared/jobs.md: the battle.
/// </summary>
public class BattleTests : World
{
    /// <summary>
    /// The first rune is marked equipped before the charge to check that the charge clears that
    /// flag. The players are spawned as copies with their own canvases, not as the summon objects
    /// themselves. Targets cross over: the third player aims at the first enemy, and the third
    /// enemy aims at the first player.
    /// </summary>
    [Fact]
    public void ChargeSpawnsBothTeamsAtTheirPointsWithTargetsDeckAndSynergies()
    {
        List<Rune> deck = FireDeck();
        deck[0].isEquiped = true;
        BattleScene battle = Battle(3, deck);

        Assert.Equal(3, Players.Count);
        Assert.Equal(3, Enemies.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(battle.posPlayers[i].position, Players[i].transform.position);
            Assert.Equal(battle.posEnemy[i].position, Enemies[i].transform.position);
            Assert.NotSame(Scenes.playerMonsters[i].summon, Players[i]);
            Assert.True(Players[i].team1);
            Assert.False(Enemies[i].team1);
        }
        Assert.NotSame(Players[0].GetComponentInChildren<CanvasMonsters>(), Players[1].GetComponentInChildren<CanvasMonsters>());
        Assert.Same(Enemies[0], Players[2].target);
        Assert.Same(Players[0], Enemies[2].target);
        Assert.False(deck[0].isEquiped);
        Assert.Same(deck, battle.cardManager.cm_runesPlayer);
        // Both sides are sorted by name, so the deck only has to hold the same fifteen runes as
        // the start of the rune list, in any order.
        Assert.Equal(Scenes.runes.GetRange(0, 15).OrderBy(_rune => _rune.name), deck.OrderBy(_rune => _rune.name));
        Assert.True(battle.synergies[0].gameObject.activeSelf);
        Assert.Same(Scenes.synergyRunes[1].image, battle.synergies[1].imgSynergy.sprite);
        Assert.Equal("/2", battle.synergies[0].txt_synergyCount[0].text);
    }

    /// <summary>
    /// After the start press no further input is given, so every change below comes from the battle
    /// running by itself.
    /// </summary>
    [Fact]
    public void StartedBattleFightsOnItsOwnAndDealsTheHand()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        CanvasMonsters target = Enemies[0].GetComponentInChildren<CanvasMonsters>();
        // Three damage numbers of 3 on the first enemy account for the 9 points missing from 120.
        // The first player has lost 6 of 70.
        Assert.Equal(111f / 120f, Health(Enemies[0]), 4);
        Assert.Equal(new[] { "3", "3", "3" }, target.containerDaño.GetComponentsInChildren<TextMeshProUGUI>().Select(_text => _text.text));
        Assert.Equal(64f / 70f, Health(Players[0]), 4);
        Assert.True(battle.cardManager.containerCards.activeSelf);
        // The hand that is dealt holds five different runes.
        Assert.Equal(5, battle.cardManager.cards.Select(_card => _card.rune).Distinct().Count());

        // One more second takes another 9 points from the first enemy, and the slide-in sound has
        // played four times.
        EngineLoop.Run(1f);
        Assert.Equal(102f / 120f, Health(Enemies[0]), 4);
        Assert.Equal(4, battle.cardManager.GetComponent<AudioSource>().oneShots.Count(_clip => _clip == battle.cardManager.audioSlideEntry));

        // At 5.5 seconds after start, mana stands at 10 and its label shows the same number.
        EngineLoop.Run(4.5f);
        Assert.Equal(10f, battle.cardManager.manaNumber);
        Assert.Equal("10", battle.cardManager.manaNum.text);
        Assert.True(target.containerMana.activeSelf);
        Assert.Equal(Color.white, target.fillAmount.color);
        Assert.Contains("PreAttack", Enemies[2].GetComponent<Animator>().triggers);
        // The third enemy's final attack comes within 2.1 seconds of the PreAttack check and takes
        // 14 of 70 points from the third player. Over the same time the first enemy's fill image
        // turns from white to yellow, and 3 seconds later to red.
        float health = Health(Players[2]);
        EngineLoop.Run(2.1f);
        Assert.Contains("FinalAttack", Enemies[2].GetComponent<Animator>().triggers);
        Assert.True(((GatoElemental)Enemies[2]).vfxGround.gameObject.activeSelf);
        Assert.Equal(health - 14f / 70f, Health(Players[2]), 4);
        Assert.Equal(Color.yellow, target.fillAmount.color);
        EngineLoop.Run(3f);
        Assert.Equal(Color.red, target.fillAmount.color);
    }

    /// <summary>
    /// The test waits until mana covers the cost of the last fire rune in the hand, so that
    /// dropping that card onto the first cat succeeds.
    /// </summary>
    [Fact]
    public void DroppedRuneCardEquipsSlidesTheHandAndTwoOfAKindChangeTheCat()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        GatoElemental cat = (GatoElemental)Players[0];
        Cards[] cards = battle.cardManager.cards;
        Rune[] hand = cards.Select(_card => _card.rune).ToArray();
        int index = System.Array.FindLastIndex(hand, _rune => _rune.element == Element.Fire);
        float attack = Field<float>(cat, "atk");
        Program.WaitForMana(battle, hand[index].manaCost);
        float mana = battle.cardManager.manaNumber;

        Program.Drag(cards[index], cat);
        Assert.Equal(new[] { hand[index] }, cat.runes);
        Assert.True(hand[index].isEquiped);
        Assert.Equal(attack + hand[index].attack, Field<float>(cat, "atk"));
        Assert.Same(hand[index].image, cat.GetComponentInChildren<CanvasMonsters>().imgRunes[0].sprite);
        // The range allows up to one point of mana to be regained between the drag and the check.
        Assert.InRange(battle.cardManager.manaNumber, mana - hand[index].manaCost, mana - hand[index].manaCost + 1f);
        // The other four runes keep their order in the last four slots, and the first slot now
        // holds a rune that was not in the hand before.
        Assert.Equal(hand.Take(index).Concat(hand.Skip(index + 1)), cards.Skip(1).Select(_card => _card.rune));
        Assert.DoesNotContain(cards[0].rune, hand);
        // One rune gives the cat no element; after Equip adds a second fire rune, the cat becomes
        // Fire.
        Assert.Equal(Element.None, cat.element);

        Equip(battle, cat, Element.Fire);
        Assert.Equal(Element.Fire, cat.element);
        Assert.True(Field<ParticleSystem>(cat, "fireEffect").isPlaying);
        Assert.Contains("IsLava", cat.GetComponent<Animator>().triggers);
        // The fire materials are not applied at once; they are in place 3 seconds later.
        Assert.DoesNotContain(cat.catFire, cat.catEffect.materials);
        EngineLoop.Run(3f);
        Assert.Same(cat.catFire, cat.catEffect.materials[1]);
        Assert.Same(cat.glassFire, cat.catGlass.materials[1]);

        // Equipping two runes on the second cat and then stripping them all returns it to its
        // plain material after 3 seconds.
        GatoElemental other = (GatoElemental)Players[1];
        other.EquipCard(Scenes.runes[0]);
        other.EquipCard(Scenes.runes[1]);
        other.UnequipAllRunes();
        EngineLoop.Run(3f);
        Assert.Same(other.catNone, other.catEffect.materials[1]);
    }

    [Fact]
    public void PowerButtonSpendsManaCoolsDownAndHitsTheEnemiesOrRefusesWithoutMana()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        Equip(battle, Players[0], Element.Fire);
        // One fire rune leaves the first power slot hidden; a second one shows the slot, bound to
        // the first player.
        Assert.False(battle.powers.powerContainer[0].gameObject.activeSelf);
        Equip(battle, Players[0], Element.Fire);
        PowerContainer power = battle.powers.powerContainer[0];
        Assert.Same(Players[0], power.pj);
        Assert.True(power.containerPower.activeSelf);
        Image ring = Field<Image>(power, "img_ring");
        List<AudioClip> sounds = battle.cardManager.GetComponent<AudioSource>().oneShots;

        // Mana is lowered by 10 so that the press fails: the error sound plays and the cooldown
        // ring stays full.
        EventManager.TriggerAddResMana(-10f);
        Program.Press(power.btn);
        Assert.Same(power.audioError, sounds.Last());
        Assert.Equal(1f, ring.fillAmount);

        Program.WaitForMana(battle, Players[0].costMana);
        float mana = battle.cardManager.manaNumber;
        AbstracCharacters enemy = Enemies[2];
        float health = Health(enemy);
        Program.Press(power.btn);
        Assert.Same(power.audioClic, sounds.Last());
        // Mana falls by between 2 and 3 points, and the ring empties at once and is full again
        // when the cooldown ends.
        Assert.InRange(battle.cardManager.manaNumber, mana - 3f, mana - 2f);
        Assert.InRange(ring.fillAmount, 0f, 0.01f);
        // The hit on the third enemy comes between 5.9 and 6.1 seconds after the press and takes 7
        // of 120 points.
        EngineLoop.Run(5.9f);
        Assert.Equal(health, Health(enemy));
        EngineLoop.Run(0.2f);
        Assert.Equal(health - 7f / 120f, Health(enemy), 4);
        Assert.Equal(1f, ring.fillAmount, 2);

        // When the bound player dies, one step is enough to unbind the slot and hide it.
        Players[0].TakeDamage(1000f);
        EngineLoop.Step();
        Assert.Null(power.pj);
        Assert.False(power.containerPower.activeSelf);
    }

    /// <summary>
    /// The second enemy is a skeleton. At 7.2 seconds it is charging and has not attacked yet; by
    /// 9.7 seconds it has. By 13.7 seconds its slash is playing at the AOEAttackPlayer object with
    /// a velocity of 30 along z, and 3 seconds later it has stopped.
    /// </summary>
    [Fact]
    public void SkeletonChargesAndThrowsItsSlash()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        SqueletorWarrior skeleton = (SqueletorWarrior)Enemies[1];
        EngineLoop.Run(7.2f);
        Assert.True(Field<ParticleSystem>(skeleton, "chargeEffect").isPlaying);
        Assert.DoesNotContain("FinalAttack", skeleton.GetComponent<Animator>().triggers);
        EngineLoop.Run(2.5f);
        Assert.Contains("FinalAttack", skeleton.GetComponent<Animator>().triggers);
        Assert.False(skeleton.vfxSlash.gameObject.activeSelf);
        EngineLoop.Run(4f);
        Rigidbody slash = skeleton.vfxSlash.GetComponentInParent<Rigidbody>();
        Assert.True(skeleton.vfxSlash.isPlaying);
        Assert.Equal(GameObject.Find("AOEAttackPlayer").transform.position, skeleton.vfxSlash.transform.position);
        Assert.Equal(new Vector3(0f, 0f, 30f), slash.velocity);
        Assert.Contains(skeleton.audioSlash, skeleton.GetComponent<AudioSource>().oneShots);
        EngineLoop.Run(3f);
        Assert.Equal(Vector3.zero, slash.velocity);
        Assert.False(skeleton.vfxSlash.isPlaying);
    }

    /// <summary>
    /// Two fire runes on one player leave the lava synergy unlit; two more on a second player light
    /// it and show a count of 2.
    /// </summary>
    [Fact]
    public void LitSynergyHitsTheEnemiesCoolsDownAndStripsTheRunes()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        Synergy lava = battle.synergies[0];
        Synergy vapor = battle.synergies[1];
        List<AudioClip> sounds = battle.cardManager.GetComponent<AudioSource>().oneShots;
        Equip(battle, Players[0], Element.Fire);
        Equip(battle, Players[0], Element.Fire);
        Assert.False(lava.RuneRingEffect.activeSelf);
        Assert.False(vapor.RuneRingEffect.activeSelf);
        Equip(battle, Players[1], Element.Fire);
        Equip(battle, Players[1], Element.Fire);
        Assert.True(lava.RuneRingEffect.activeSelf);
        Assert.Equal("2", lava.txt_monstersCount[0].text);

        // The vapor synergy is not lit, so pressing it only plays the error sound.
        vapor.ActivateSynergyPower();
        Assert.Same(vapor.audioError, sounds.Last());
        lava.ShowDescription();
        // The description opens between 0.4 and 0.6 seconds after ShowDescription.
        EngineLoop.Run(0.4f);
        Assert.False(Field<GameObject>(lava, "containerDescripcion").activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(Field<GameObject>(lava, "containerDescripcion").activeSelf);
        lava.HideDescription();
        float health = Health(Enemies[2]);
        // A press after the description has actually opened fails, with the error sound and no
        // damage to the third enemy.
        lava.ActivateSynergyPower();
        Assert.Same(lava.audioError, sounds.Last());
        Assert.Equal(health, Health(Enemies[2]));

        lava.ShowDescription();
        lava.HideDescription();
        // This press comes right after an immediate show and hide, and it succeeds: the click
        // sound plays, the third enemy loses 11 of 120 points, the ring goes out and the cooldown
        // starts.
        lava.ActivateSynergyPower();
        Assert.Same(lava.audioClic, sounds.Last());
        Assert.Equal(health - 11f / 120f, Health(Enemies[2]), 4);
        Assert.False(lava.RuneRingEffect.activeSelf);
        Assert.True(lava.inCooldown);
        // Both players' runes are stripped between 2.9 and 3.1 seconds after the press. This
        // leaves the second player with no element and hides its power slot.
        EngineLoop.Run(2.9f);
        Assert.Equal(2, Players[1].runes.Count);
        EngineLoop.Run(0.2f);
        Assert.Empty(Players[0].runes);
        Assert.Empty(Players[1].runes);
        Assert.Equal(Element.None, Players[1].element);
        Assert.False(battle.powers.powerContainer[1].containerPower.activeSelf);
        // Equipping two runes on each player again during the cooldown still gives only the error
        // sound and no damage. Three seconds later the cooldown is over and its image is full.
        for (int i = 0; i < 4; i++)
        {
            Players[i / 2].EquipCard(Scenes.runes[i]);
        }
        lava.ActivateSynergyPower();
        Assert.Same(lava.audioError, sounds.Last());
        Assert.Equal(health - 11f / 120f, Health(Enemies[2]), 4);
        EngineLoop.Run(3f);
        Assert.False(lava.inCooldown);
        Assert.Equal(1f, lava.imgCooldown.fillAmount, 2);
    }

    /// <summary>
    /// Killing the first enemy removes it after one step, and every player turns to the enemy that
    /// is now first in the list.
    /// </summary>
    [Fact]
    public void DeathsRetargetAndTheLastOneWinsTheBattle()
    {
        BattleScene battle = Battle(3, FireDeck());
        Program.Press(battle.start);
        AbstracCharacters first = Enemies[0];
        first.TakeDamage(1000f);
        EngineLoop.Step();
        Assert.False(first);
        Assert.Equal(2, Enemies.Count);
        Assert.All(Players, _player => Assert.Same(Enemies[0], _player.target));

        // Killing the remaining enemies shows the victory screen with the text Ganaste, the
        // victory sprite, colour and sound, and hides the cards.
        foreach (AbstracCharacters enemy in Enemies.ToList())
        {
            enemy.TakeDamage(1000f);
        }
        EngineLoop.Step();
        CanvasBattle result = battle.canvasBattle;
        Assert.True(result.youWinLose.activeSelf);
        Assert.Equal("Ganaste", result.txtVictoryDefeat.text);
        Assert.Same(result.victory, result.backgrounVD.sprite);
        Assert.Equal(result.colorVictory, result.btnContinue.color);
        Assert.Contains(result.audioWiner, battle.cardManager.GetComponent<AudioSource>().oneShots);
        Assert.False(battle.cardManager.containerCards.activeSelf);
        // Once the battle is won, 3 more seconds change neither the mana nor the first player's
        // health, and no player keeps attacking.
        float mana = battle.cardManager.manaNumber;
        float health = Health(Players[0]);
        EngineLoop.Run(3f);
        Assert.Equal(mana, battle.cardManager.manaNumber);
        Assert.Equal(health, Health(Players[0]));
        Assert.All(Players, _player => Assert.False(_player.GetComponent<Animator>().bools["BasicAttack"]));
    }

    /// <summary>
    /// Without a start press, the detector already holds one link per enemy, in enemy order, each
    /// named after its enemy.
    /// </summary>
    [Fact]
    public void DetectorDrawsALineToEachEnemyInsideItAndDropsItWhenTheEnemyLeaves()
    {
        BattleScene battle = Battle(3, FireDeck());
        List<LinkTut> links = Field<List<LinkTut>>(battle.detector, "linksList");
        Assert.Equal(Enemies.Select(_enemy => _enemy.name), links.Select(_link => _link.targetName));

        // After the second enemy is moved, one step redraws its line from the detector to the
        // enemy's new position.
        Enemies[1].transform.position = new Vector3(3f, 1f, 6f);
        EngineLoop.Step();
        Assert.Equal(new[] { battle.detector.transform.position, Enemies[1].transform.position }, links[1].connector.lineRenderer.positions);
        LinkTut third = links[2];
        // Moving the third enemy to (10, 10, 5) destroys its link within one step. The first link
        // is still there at that point but is gone 3 seconds later.
        Enemies[2].transform.position = new Vector3(10f, 10f, 5f);
        EngineLoop.Step();
        Assert.False(third.link);
        Assert.True(links[0].link);
        EngineLoop.Run(3f);
        Assert.False(links[0].link);
    }
}
