/*
 * Drives the menu scene through its buttons, toggles and the cat's OnMouseDown handler, then
 * checks scene loading, panel switching, lineup and rune-set editing, the sliding panel, the cat's
 * element cycle, drag and orbit motion, and the GameManager's battle data. Each test starts from
 * World's cleared engine and loads the menu with Menu(). Time moves forward through
 * EngineLoop.Step or Run, so each timing assertion counts in those simulated frames and seconds.
 * GameManager.gm is the shared object the menu writes into and the battle reads from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 5, 12 and 14 of shared/jobs.md: the scenes, the menu and the data calls.
/// </summary>
public class MenuTests : World
{
    [Fact]
    public void SceneSwitchLoadsOnTheNextFrameKeepsOneGameManagerAndSwapsTheMusic()
    {
        MenuScene menu = Menu();
        GameManager gm = GameManager.gm;
        AudioSource music = gm.GetComponent<AudioSource>();

        // Invoking onClick directly skips the engine step that Program.Press may add, so the frame
        // timing below can be observed.
        menu.play.onClick.Invoke();
        Assert.NotNull(GameObject.Find("Canvas"));
        // The canvas is still found right after the click and is gone after one step, so the load
        // happens on the next frame.
        EngineLoop.Step();
        Assert.Null(GameObject.Find("Canvas"));
        Assert.NotNull(GameObject.Find("CardManager"));
        Assert.Equal(gm.soundBattle, music.clip);

        Program.Press(Scenes.battle.continueButton);
        Assert.NotNull(GameObject.Find("Canvas"));
        Assert.Same(gm, GameManager.gm);
        // The menu scene's own GameManager compares as false, and the object found by name is the
        // kept instance, so only one remains.
        Assert.False(Scenes.menu.gameManager);
        Assert.Same(gm.gameObject, GameObject.Find("GameManager"));
        // Coming back swaps the clip to soundOthers and the source keeps playing.
        Assert.Equal(gm.soundOthers, music.clip);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void OnePanelOpensAtATimeFollowsTheSynergyOptionAndStopsTheCat()
    {
        MenuScene menu = Menu();
        ActivateCanvas canvas = menu.activateCanvas;
        Program.Press(menu.alineacion);
        Program.Press(menu.setRunas);
        // Opening a second panel closes the first, so of the four panels only canvasSetRunas stays
        // active.
        Assert.Equal(new[] { false, true, false, false }, new[] { canvas.canvasAlineacion, canvas.canvasSetRunas, canvas.canvasBatalla, canvas.canvasHowToPlay }.Select(_panel => _panel.activeSelf));
        // With the synergy option off, the synergy container of the rune-set panel stays hidden.
        Assert.False(canvas.containerSetSynergy.activeSelf);
        // While a panel is open, the cat ignores clicks and keeps Element.None.
        menu.cat.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(Element.None, menu.cat.element);

        Program.Click(menu.synergyToggle);
        Program.Press(menu.howToPlay);
        Assert.False(canvas.canvasSetRunas.activeSelf);
        // After the toggle, how-to-play shows the with-synergy variant and points the private
        // scrollRect, read through Field, at that variant's container.
        Assert.True(canvas.panelWithSynergy.gameObject.activeSelf);
        Assert.False(canvas.panelSinSynergy.gameObject.activeSelf);
        Assert.Same(canvas.containerWithSynergy, Field<ScrollRect>(canvas, "scrollRect").content);
        Program.Press(menu.batalla);
        Assert.True(canvas.containerSetBattle.activeSelf);

        // Closing the third panel frees the cat, so one click now sets Fire.
        Program.Press(menu.close[2]);
        menu.cat.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(Element.Fire, menu.cat.element);
    }

    [Fact]
    public void LineupMovesAndSwapsMonstersAndSavesTheTeam()
    {
        MenuScene menu = Menu();
        Program.Press(menu.alineacion);
        ScriptableSummoners first = menu.roster[0].monster;
        ScriptableSummoners second = menu.roster[1].monster;

        // A monster moves by selecting a roster toggle and then a team toggle: the empty team slot
        // takes it and the roster slot is cleared.
        Program.Click(menu.roster[0].toggleCard);
        Program.Click(menu.team[0].toggleCard);
        Assert.Same(first, menu.team[0].monster);
        Assert.Null(menu.roster[0].monster);
        // The filled slot shows "3" in txt_mana and the summon sprite, and the emptied roster slot
        // hides its image.
        Assert.Equal("3", menu.team[0].txt_mana.text);
        Assert.True(menu.team[0].img_monster.gameObject.activeSelf);
        Assert.Same(first.summon.img_pj, menu.team[0].img_monster.sprite);
        Assert.False(menu.roster[0].img_monster.gameObject.activeSelf);

        // Moving onto an occupied team slot swaps the two monsters, and both toggles end off.
        Program.Click(menu.roster[1].toggleCard);
        Program.Click(menu.team[0].toggleCard);
        Assert.Same(second, menu.team[0].monster);
        Assert.Same(first, menu.roster[1].monster);
        Assert.False(menu.team[0].toggleCard.isOn);
        Assert.False(menu.roster[1].toggleCard.isOn);

        // Saving keeps the filled team slots in slot order and skips empty ones: slot 0 holds
        // second and slot 3 the third roster monster, so the list has two entries.
        Program.Click(menu.roster[2].toggleCard);
        Program.Click(menu.team[3].toggleCard);
        Program.Press(menu.saveTeam);
        Assert.Equal(new[] { second, Scenes.playerMonsters[2] }, GameManager.gm.PrefabTeamPlayer);
    }

    [Fact]
    public void SelectingSwappingAndSavingARuneSet()
    {
        MenuScene menu = Menu();
        Program.Click(menu.synergyToggle);
        Program.Press(menu.setRunas);
        SetController set = menu.sets[0];
        // Copy of set 0's runes, because the set's own list is later edited in place.
        List<Rune> saved = set.runePlayer.ToList();

        // Selecting the set fills the rune slots with its runes and the synergy slots with the
        // first two synergy runes, and hands the set's own lists to the GameManager.
        Program.Click(set.GetComponent<Toggle>());
        Assert.Equal(saved, menu.runeSlots.Select(_slot => _slot.rune));
        Assert.Equal(Scenes.synergyRunes.GetRange(0, 2), menu.synergySlots.Select(_slot => _slot.synergyRune));
        Assert.Same(set.runePlayer, GameManager.gm.runesPlayer);
        Assert.Same(set.SynergyRunesPlayer, GameManager.gm.runesSynergy);
        AbstracToggle[] collection = menu.collection.containerCards.GetComponentsInChildren<AbstracToggle>();
        // The collection then holds every rune not in the set and the one synergy rune the set
        // lacks.
        Assert.Equal(Scenes.runes.Except(saved), collection.Where(_card => _card.isRune).Select(_card => _card.rune));
        Assert.Equal(new[] { Scenes.synergyRunes[2] }, collection.Where(_card => _card.isSynergy).Select(_card => _card.synergyRune));
        Assert.Equal("Seleccionado: Set 1", set.txt_setSelected.text);

        // Selecting a filled slot shows its rune's name and description.
        Program.Click(menu.runeSlots[14].GetComponent<Toggle>());
        Assert.Equal(saved[14].name, menu.collection.txt_name.text);
        Assert.Equal(saved[14].descripcion, menu.collection.txt_description.text);
        AbstracToggle ground = collection.First(_card => _card.isRune && _card.rune.element == Element.Ground);
        Rune groundRune = ground.rune;
        // Clicking a collection card while slot 14 is selected swaps the two: the slot gets the
        // ground rune and the card takes the slot's old rune.
        Program.Click(ground.GetComponent<Toggle>());
        Assert.Same(groundRune, menu.runeSlots[14].rune);
        Assert.Same(saved[14], ground.rune);

        // Saving writes the slot into the set's list, which the GameManager shares, so both see
        // the ground rune.
        Program.Press(menu.saveSets[0]);
        Assert.Equal("Guardado Exitoso", menu.collection.txt_message.text);
        Assert.Same(groundRune, set.runePlayer[14]);
        Assert.Same(groundRune, GameManager.gm.runesPlayer[14]);

        // Set 1 starts empty, so its slots clear, saving it is refused with the incomplete-set
        // message, and its list stays empty.
        Program.Click(menu.sets[1].GetComponent<Toggle>());
        Assert.All(menu.runeSlots, _slot => Assert.Null(_slot.rune));
        Program.Press(menu.saveSets[1]);
        Assert.StartsWith("El Set (Runas y Sinergias) debe estar completo", menu.collection.txt_message.text);
        Assert.Empty(menu.sets[1].runePlayer);

        // Selecting and then deselecting set 0 starts the slide, and after one simulated second
        // the panel rests at -300.
        Program.Click(set.GetComponent<Toggle>());
        Program.Click(set.GetComponent<Toggle>());
        EngineLoop.Run(1f);
        Assert.Equal(-300f, menu.setsPanel.anchoredPosition.y);
    }

    [Fact]
    public void PanelSlidesAlongTheCurveAfterTheDelayAndBack()
    {
        MenuScene menu = Menu();
        Program.Press(menu.setRunas);
        // Traced times: at 0.1 s the panel has not moved, at 0.36 s it is partway (between -170
        // and -130), and by 0.76 s it ends at -300.
        menu.slide.FadeInOut();
        EngineLoop.Run(0.1f);
        Assert.Equal(0f, menu.setsPanel.anchoredPosition.y);
        EngineLoop.Run(0.26f);
        Assert.InRange(menu.setsPanel.anchoredPosition.y, -170f, -130f);
        EngineLoop.Run(0.4f);
        Assert.Equal(-300f, menu.setsPanel.anchoredPosition.y);

        // A second FadeInOut brings it back to 0 within a second.
        menu.slide.FadeInOut();
        EngineLoop.Run(1f);
        Assert.Equal(0f, menu.setsPanel.anchoredPosition.y);
    }

    [Fact]
    public void CatCyclesThroughTheElementsOneChangeAtATime()
    {
        TransformGato cat = Menu().cat;
        List<Element> seen = new List<Element>();
        // Each round sends two clicks but only the first counts, moving one step along Fire,
        // Water, Ground, Air and back to Fire.
        for (int i = 0; i < 5; i++)
        {
            Material before = cat.catEffect.materials.ElementAtOrDefault(1);
            cat.gameObject.SendMessage("OnMouseDown");
            cat.gameObject.SendMessage("OnMouseDown");
            seen.Add(cat.element);
            // One second after the click the second material of catEffect is still the old one, so
            // the swap lands later. The extra two seconds let the change finish before the next
            // round.
            EngineLoop.Run(1f);
            Assert.Same(before, cat.catEffect.materials.ElementAtOrDefault(1));
            EngineLoop.Run(2f);
        }
        Assert.Equal(new[] { Element.Fire, Element.Water, Element.Ground, Element.Air, Element.Fire }, seen);
        Assert.Equal(new[] { "IsLava", "IsAqua", "IsGround", "IsAir", "IsLava" }, cat.GetComponent<Animator>().triggers);
        // Each accepted change fires one animator trigger and one one-shot sound, five of each.
        Assert.Equal(5, cat.GetComponent<AudioSource>().oneShots.Count);
        Assert.True(Field<ParticleSystem>(cat, "groundEffect").isPlaying);
        Assert.Same(cat.catFire, cat.catEffect.materials[1]);
        Assert.Same(cat.glassFire, cat.catGlass.materials[1]);

        // A cat whose next click picks the element it already has.
        cat.count = 0;
        cat.gameObject.SendMessage("OnMouseDown");
        cat.gameObject.SendMessage("OnMouseDown");
        // The click does not repeat Fire but moves on to Water.
        Assert.Equal(Element.Water, cat.element);
    }

    [Fact]
    public void DragTurnsTheCatTheOrbitTurnsAndBillboardsAndLightFollow()
    {
        MenuScene menu = Menu();
        // A moved touch of 10 pixels on x turns the cat by 5 degrees, which makes forward.x equal
        // to -sin 5°.
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10f, 0f) } };
        EngineLoop.Step();
        Input.touches = new Touch[0];
        Assert.Equal(-System.MathF.Sin(5f * System.MathF.PI / 180f), menu.cat.transform.forward.x, 4);

        Vector3 before = menu.orbit.transform.position;
        EngineLoop.Run(1f);
        Vector3 after = menu.orbit.transform.position;
        // Over one second the orbit turns its position by 20 degrees about the origin and keeps
        // the same radius.
        Assert.Equal(System.MathF.Cos(20f * System.MathF.PI / 180f), Vector3.Dot(before.normalized, after.normalized), 3);
        Assert.Equal(before.magnitude, after.magnitude, 3);
        Vector4 light = Shader.GetGlobalVector("_LightDirectionVec");
        // The global shader vector _LightDirectionVec carries the negated light forward, checked
        // on y.
        Assert.Equal(-menu.light.transform.forward.y, light.y, 4);

        menu.play.onClick.Invoke();
        EngineLoop.Step();
        // In the battle scene, after the camera turns 30 degrees, the label's forward follows the
        // camera's within one step.
        Camera.main.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        EngineLoop.Step();
        Assert.Equal(Camera.main.transform.forward.x, Scenes.battle.label.transform.forward.x, 4);
    }

    [Fact]
    public void NewBattleDataSharesTheCallersListsAndClearEmptiesThem()
    {
        Menu();
        GameManager gm = GameManager.gm;
        List<ScriptableSummoners> team = Scenes.playerMonsters.GetRange(0, 2);
        List<Rune> runes = Scenes.runes.GetRange(0, 15);
        List<SynergyRunes> synergies = Scenes.synergyRunes.GetRange(0, 1);
        // The four-list call stores the caller's lists themselves, not copies.
        gm.NewBattleData(team, Scenes.enemyMonsters, runes, synergies);
        Assert.Same(team, gm.PrefabTeamPlayer);
        Assert.Same(runes, gm.runesPlayer);
        Assert.Same(synergies, gm.runesSynergy);

        List<Rune> other = Scenes.runes.GetRange(1, 15);
        // The three-list call replaces the runes but keeps the stored synergies.
        gm.NewBattleData(team, new List<ScriptableSummoners>(Scenes.enemyMonsters), other);
        Assert.Same(other, gm.runesPlayer);
        Assert.Same(synergies, gm.runesSynergy);

        // Because the lists are shared, clearing also empties the caller's runes and synergies,
        // and it resets target.
        gm.ClearGameManager();
        Assert.Empty(gm.PrefabTeamPlayer);
        Assert.Empty(gm.PrefabTeamEnemy);
        Assert.Empty(other);
        Assert.Empty(synergies);
        Assert.Null(gm.target);
    }
}
