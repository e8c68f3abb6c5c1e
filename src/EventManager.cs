using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static event hub for scene changes, battle flow and menu toggles. Every Trigger method checks
/// for null first, so raising an event with no subscribers does nothing.
/// </summary>
public static class EventManager
{
    #region CedidasEscena
    public delegate void GESwitchScene(string scene);
    public static event GESwitchScene GEventSwitchScene;

    /// <summary>
    /// Cambia de escena
    /// </summary>
    /// <param name="scene">Nombre de la escena</param>
    public static void TriggerSwitchScene(string scene)
    {
        // The null check is there because invoking an event with no subscribers throws
        // NullReferenceException.
        if (GEventSwitchScene != null)
        {
            GEventSwitchScene(scene);
        }
    }
    #endregion

#region BatllaManager

    /// <summary>
    /// Evento para cargar la escena de batalla con los datos del equipo
    /// </summary>
    public delegate void GEChargeBattleData();
    /// <summary>
    /// Raised when the battle scene needs the chosen teams spawned; GameManager handles it with
    /// ChargeDataBattle.
    /// </summary>
    public static event GEChargeBattleData GEventChargeBattleData;

    /// <summary>
    /// Cambia de escena con los datos del equipo seleccionado del jugador
    /// </summary>
    public static void TriggerChargeBattleData()
    {
        if (GEventChargeBattleData != null)
        {
            GEventChargeBattleData();
        }
    }

    public delegate void GEStartBattle();
    public static event GEStartBattle GEventStartBattle;

    public static void TriggerStartBattle()
    {
        if (GEventStartBattle != null)
        {
            GEventStartBattle();
        }
    }

    /// <summary>
    /// Evento para seleccionar un target 
    /// </summary>
    /// <param name="abstracCharacters">AbstracCharacter del objetivo</param>
    public delegate void GESelectedTarget(AbstracCharacters abstracCharacters);
    /// <summary>
    /// There are two target events: this one reports the player's target, taken from the enemy
    /// team.
    /// </summary>
    public static event GESelectedTarget GEventSelectedTarget;
    /// <summary>
    /// This one reports the enemy side's target, taken from the player's team.
    /// </summary>
    public static event GESelectedTarget GEventSelectedTargetEnemy;

    public static void TriggerSelectedTarget(AbstracCharacters abstracCharacters)
    {
        if(GEventSelectedTarget != null)
        {
            GEventSelectedTarget(abstracCharacters);
        }
    }

    public static void TriggerSelectedTargetEnemy(AbstracCharacters abstracCharacters)
    {
        if (GEventSelectedTargetEnemy != null)
        {
            GEventSelectedTargetEnemy(abstracCharacters);
        }
    }

    /// <summary>
    /// Evento de cuando muere algun monstruo
    /// </summary>
    /// <param name="_monster"></param>
    public delegate void GEDeadMonster(AbstracCharacters _monster);
    public static event GEDeadMonster GEventDeadMonster;

    public static void TriggerDeadMonster(AbstracCharacters _monster)
    {
        if(GEventDeadMonster != null)
        {
            // GameManager subscribes here and picks a new target or declares the result. Any
            // subscriber must not raise this again for the same monster, or the monster is removed
            // twice.
            GEventDeadMonster(_monster);
        }
    }

    /// <summary>
    /// Evento que cuando se produce hay ganador
    /// </summary>
    /// <param name="_isVictory"></param>
    public delegate void GEVictoryDefeat(bool _isVictory);
    public static event GEVictoryDefeat GEventVictoryDefeat;

    public static void TriggerVictoryDefeat(bool _isVictory)
    {
        if(GEventVictoryDefeat != null)
        {
            GEventVictoryDefeat(_isVictory);
        }
    }

    /// <summary>
    /// Evento para sumar la mana residual al final de la batalla
    /// </summary>
    /// <param name="_mana"></param>
    public delegate void GEAddResMana(float _mana);
    public static event GEAddResMana GEventAddResMana;

    /// <summary>
    /// Evento que le suma a la instancia de los mounstros el mana 
    /// </summary>
    /// <param name="_mana"></param>
    public static void TriggerAddResMana(float _mana)
    {
        if(GEventAddResMana != null)
        {
            GEventAddResMana(_mana);
        }
    }

    /// <summary>
    /// An event with a return type hands back only the last subscriber's value; earlier
    /// subscribers' results are lost.
    /// </summary>
    public delegate int GEAddReturnMana();
    public static event GEAddReturnMana GEventReturnMana;

    public static int TriggerReturnMana()
    {
        if(GEventReturnMana != null)
        {
            // With several subscribers, only the value from the last handler invoked is returned.
            return GEventReturnMana();
        }

        // With no subscriber, zero mana is returned.
        return 0;
    }
    /// <summary>
    /// Evento para dañar en grupo
    /// </summary>
    /// <param name="_element"></param>
    /// <param name="_damage"></param>
    public delegate void GEAOEDamage(Element _element, float _damage, bool _team1);
    /// <summary>
    /// _team1 tells which side is being hit, so subscribers can filter by their own team flag.
    /// </summary>
    public static event GEAOEDamage GEventAOEDamage;

    public static void TriggerAOEDamage(Element _element, float _damage, bool _team1)
    {
        if(GEventAOEDamage != null)
        {
            GEventAOEDamage(_element, _damage, _team1);
        }
    }

    /// <summary>
    /// Evento para cambiar el elemento del player
    /// </summary>
    public delegate void GEChangeElement(Element _element, Element _resElement);
    public static event GEChangeElement GEventChangeElement;

    public static void TriggerChangeElement(Element _element, Element _resElement)
    {
        if(GEventChangeElement != null)
        {
            GEventChangeElement(_element, _resElement);
        }
    }

    public delegate void GESwitchElement(AbstracCharacters _abstracCharacters);
    public static event GESwitchElement GEventSwitchElement;

    public static void TriggerSwitchElement(AbstracCharacters _abstracCharacters)
    {
        if (GEventSwitchElement != null)
        {
            GEventSwitchElement(_abstracCharacters);
        }
    }

#endregion

    #region UI
    /// <summary>
    /// Evento para activar el canvas de elegir equipo
    /// </summary>
    public delegate void GECanvasOn(bool _isOn);
    public static event GECanvasOn GEventCanvasOn;

    public static void TriggerCanvasOn(bool _isCanvasOn)
    {
        if(GEventCanvasOn != null)
        {
            GEventCanvasOn(_isCanvasOn);
        }
    }

    /// <summary>
    /// Evento que activa el prefab del monstruo seleccionado
    /// </summary>
    /// <param name="_team"></param>
    public delegate void GESetTeam(List<ScriptableSummoners> _team);
    public static event GESetTeam GEventSetTeam;

    public static void TriggerSetTeam(List<ScriptableSummoners> _team)
    {
        if(GEventSetTeam != null)
        {
            GEventSetTeam(_team);
        }
    }

    /// <summary>
    /// Evento que desactiva los demás toogle de los CardMonster
    /// </summary>
    /// <param name="_isActivate"></param>
    public delegate void GEToggleActive(bool _isActivate, CardMonster _cardActivate);
    /// <summary>
    /// Every CardMonster listens, so one card's selection is shared by all cards of that kind.
    /// </summary>
    public static event GEToggleActive GEeventToggleActive;

    public static void TriggerToggleActive(bool _isActivate, CardMonster _cardActivate)
    {
        if(GEeventToggleActive != null)
        {
            GEeventToggleActive(_isActivate, _cardActivate);
        }
    }

    /// <summary>
    /// Evento que activa el prefab de la runa seleccionada
    /// </summary>
    /// <param name="_setRunes"></param>
    public delegate void GESetRune(List<Rune> _setRunes);
    public static event GESetRune GEventSetRunes;

    public static void TriggerSetRunes(List<Rune> _setRunes)
    {
        if (GEventSetRunes != null)
        {
            GEventSetRunes(_setRunes);
        }
    }

    /// <summary>
    /// Evento que activa el prefab de la runa seleccionada
    /// </summary>
    /// <param name="_setSynergyRunes"></param>
    public delegate void GESetSynergyRune(List<SynergyRunes> _setSynergyRunes);
    public static event GESetSynergyRune GEventSetSynergyRunes;

    public static void TriggerSetSynergyRunes(List<SynergyRunes> _setSynergyRunes)
    {
        if (GEventSetSynergyRunes != null)
        {
            GEventSetSynergyRunes(_setSynergyRunes);
        }
    }

    /// <summary>
    /// Evento que desactiva los demás toogle de las runas y sinergias
    /// </summary>
    public delegate void GEToggleSynergyAndRuneActive(bool _isActivate, AbstracToggle _toggleSynergyRune);
    /// <summary>
    /// Rune and synergy toggles share this single channel; a rune toggle and a synergy toggle
    /// cannot both be pending at once.
    /// </summary>
    public static event GEToggleSynergyAndRuneActive GEeventToggleSynergyAndRuneActive;

    public static void TriggerToggleSynergyAndRuneActive(bool _isActivate, AbstracToggle _toggleSynergyRune)
    {
        if (GEeventToggleSynergyAndRuneActive != null)
        {
            GEeventToggleSynergyAndRuneActive(_isActivate, _toggleSynergyRune);
        }
    }

    /// <summary>
    /// Evento que reproduce sonidos en los canvas
    /// </summary>
    /// <param name="audioclip">AudioClip que se reproduce</param>
    public delegate void GEAudioCanvas(AudioClip audioclip);
    public static event GEAudioCanvas GEeventAudioCanvas;

    public static void TriggerAudioCanvas(AudioClip audioclip)
    {
        if (GEeventAudioCanvas != null)
        {
            GEeventAudioCanvas(audioclip);
        }
    }
    #endregion
}
