using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton holding the menu selection and battle state across scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gm;
    //Data del menu del usuario
    public List<ScriptableSummoners> PrefabTeamPlayer = new List<ScriptableSummoners>();
    public List<ScriptableSummoners> PrefabTeamEnemy = new List<ScriptableSummoners>();
  
    //Data de la batalla
    public List<AbstracCharacters> teamPlayer = new List<AbstracCharacters>();
    public List<AbstracCharacters> teamEnemy = new List<AbstracCharacters>();

    //Monstruomás cercano
    public AbstracCharacters target;
    public AbstracCharacters targetEnemy;

    //Posiciones de los personajes
    public Transform[] posPlayer = new Transform[4];
    public Transform[] posEnemy = new Transform[4];

    //Data de runas
    public List<Rune> runesPlayer = new List<Rune>();
    public List<SynergyRunes> runesSynergy = new List<SynergyRunes>();

    //Sonidos
    public AudioClip soundBattle;
    public AudioClip soundOthers;

    AudioSource audioSource;

    private void Awake()
    {
        // The first instance survives scene loads. Any copy that a later scene brings in destroys
        // itself.
        if(gm == null)
        {
            gm = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else{
            Destroy(this.gameObject);
        }

        // Runs even on a duplicate that is about to be destroyed. This is harmless, because
        // Destroy only takes effect at the end of the frame.
        audioSource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        EventManager.GEventSwitchScene += ChangeScene;
        // Every death goes through NewTarget, which is also where victory or defeat gets decided.
        EventManager.GEventDeadMonster += NewTarget; 
        EventManager.GEventChargeBattleData += ChargeDataBattle;
        EventManager.GEventSetTeam += SetTeam;
        EventManager.GEventSetRunes += SetRunes;
        EventManager.GEventSetSynergyRunes += SetSynergyRunes;
    }

    void OnDisable()
    {
        EventManager.GEventSwitchScene -= ChangeScene;
        EventManager.GEventDeadMonster -= NewTarget;
        EventManager.GEventChargeBattleData -= ChargeDataBattle;
        EventManager.GEventSetTeam -= SetTeam;
        EventManager.GEventSetRunes -= SetRunes;
        EventManager.GEventSetSynergyRunes -= SetSynergyRunes;
    }

    /// <summary>
    /// Guarda la seleccion del menu: el equipo, el set de runas y sus sinergias
    /// </summary>
    void SetTeam(List<ScriptableSummoners> _team)
    {
        PrefabTeamPlayer = _team;
    }

    void SetRunes(List<Rune> _runes)
    {
        runesPlayer = _runes;
    }

    void SetSynergyRunes(List<SynergyRunes> _synergyRunes)
    {
        runesSynergy = _synergyRunes;
    }

    /// <summary>
    /// Dependiendo cual sea el más cercano seleccionará el target más cercano
    /// </summary>
    void SelectTarget()
    {
        if(!target)
        {
            if(teamEnemy.Count > 0)
            {
                // Only the first three slots are checked, although four positions exist. With
                // fewer than three monsters left this indexes past the end of the list.
                for(int i = 0; i < 3; i++)
                {
                    // Unity's overloaded != also treats destroyed objects as null.
                    if(teamEnemy[i] != null)
                    {
                        target = teamEnemy[i];
                        return;
                    }
                }
            }
            else
            {
                Debug.Log("No quedan aliados");
            }
        }

       
    }

    void SelectTargetEnemy()
    {

        if(!targetEnemy)
        {
            if (teamPlayer.Count > 0)
            {
                for(int i = 0; i < 3; i++)
                {
                    if(teamPlayer[i] != null)
                    {
                        targetEnemy = teamPlayer[i];
                        return;
                    }
                }
            }
            else
            {
                Debug.Log("No quedan enemigos");
            }
        }
    }

    /// <summary>
    /// Selecciona de nuevo un target cuando el monstruo muere
    /// </summary>
    /// <param name="_monster"></param>
    public void NewTarget(AbstracCharacters _monster)
    {
       // team1 marks the player's side; a dead player monster means the enemy side must retarget.
       if(_monster.team1)
        {
            targetEnemy = null;
            // Removing the monster before counting makes the last death produce Count 0 and end
            // the battle.
            teamPlayer.Remove(_monster);
            if(teamPlayer.Count > 0)
            {
                SelectTargetEnemy();
                EventManager.TriggerSelectedTargetEnemy(targetEnemy);
            }
            else
            {
                EventManager.TriggerVictoryDefeat(false);
            }
        }
        else
        {
            target = null;
            teamEnemy.Remove(_monster);
            if (teamEnemy.Count > 0)
            {
                SelectTarget();
                EventManager.TriggerSelectedTarget(target);
            }
            else
            {
                EventManager.TriggerVictoryDefeat(true);
            }
        }
    }

    /// <summary>
    /// Pone todas las runas en posesion y equipadas a falsas
    /// </summary>
    public void ClearRunes()
    {
        foreach(Rune rune in runesPlayer)
        {
            rune.isEquiped = false;
            rune.isCardVisible = false;
        }
    }
    
    /// <summary>
    /// Cambia de escena
    /// </summary>
    /// <param name="nameScene"></param>

    void ChangeScene(string nameScene)
    {
        SceneManager.LoadScene(nameScene);
        // LoadScene takes effect next frame, so the music changes before the new scene appears.
        if(nameScene == "Battle2")
        {
            ChangeAudioMusic(true);
        }
        else
        {
            ChangeAudioMusic(false);
        }
    }

    /// <summary>
    /// Instancia los monstruos
    /// </summary>
    void InstantiateFighters()
    {
        // Both teams must be non-empty, or nothing is spawned. ChargeDataBattle then reads index 0
        // of an empty list and throws.
        if(PrefabTeamEnemy.Count > 0 && PrefabTeamPlayer.Count > 0)
        {
            teamEnemy.Clear();
            InstantiateEnemys();
            // The target is picked before the player team is cleared. Clear only touches
            // teamPlayer and does not affect target.
            SelectTarget();
            teamPlayer.Clear();
            InstantiatePlayer();
            SelectTargetEnemy();
        }
    }

    /// <summary>
    /// Instancia los prefabs de los enemigos
    /// </summary>
    void InstantiateEnemys()
    {
        if (PrefabTeamEnemy.Count > 0)
        {
            for (int i = 0; i < PrefabTeamEnemy.Count; i++)
            {
                // Slot i places monster i, so each team may hold at most as many monsters as there
                // are positions.
                AbstracCharacters temp = Instantiate(PrefabTeamEnemy[i].prefab, posEnemy[i].position, posEnemy[i].rotation).GetComponent<AbstracCharacters>();
                teamEnemy.Add(temp);
            }
        }
    }

    /// <summary>
    /// Envía a instanciar los monstruos, selecciona un target y los manda a información del prefab
    /// </summary>
    void ChargeDataBattle()
    {
        InstantiateFighters();
        // A target can survive from an earlier battle if it was never cleared. In that case it is
        // broadcast as-is.
        if(target == null)
        {
            Debug.Log("TargetNull");
            target = teamEnemy[0];
            EventManager.TriggerSelectedTarget(target);
        }
        else
        {
            
            EventManager.TriggerSelectedTarget(target);
        }

        if (targetEnemy == null)
        {
            Debug.Log("TargetNull");
            targetEnemy = teamPlayer[0];
            EventManager.TriggerSelectedTargetEnemy(targetEnemy);
        }
        else
        {
            EventManager.TriggerSelectedTargetEnemy(targetEnemy);
        }

        //Poner equipadas a false las runas
        ClearRunes();
    }

    /// <summary>
    /// Instancia los prefabs del alidos
    /// </summary>
    void InstantiatePlayer()
    {
        if (PrefabTeamPlayer.Count > 0)
        {
            for (int i = 0; i < PrefabTeamPlayer.Count; i++)
            {
                AbstracCharacters temp = Instantiate(PrefabTeamPlayer[i].prefab, posPlayer[i].position, posPlayer[i].rotation).GetComponent<AbstracCharacters>();
                teamPlayer.Add(temp);
            }
        }
    }

    /// <summary>
    /// Nuevos datos de la batalla
    /// </summary>
    /// <param name="_prefabTeamPlayer"></param>
    /// <param name="_prefabTeamEnemy"></param>
    /// <param name="_runesPlayer"></param>
    /// <param name="_synergyRunesPlayer"></param>
    public void NewBattleData(List<ScriptableSummoners> _prefabTeamPlayer, List<ScriptableSummoners> _prefabTeamEnemy, List<Rune> _runesPlayer, List<SynergyRunes> _synergyRunesPlayer)
    {
        // GameManager shares the caller's lists and does not copy them.
        PrefabTeamPlayer = _prefabTeamPlayer;
        PrefabTeamEnemy = _prefabTeamEnemy;
        runesPlayer = _runesPlayer;
        runesSynergy = _synergyRunesPlayer;
    }

    public void NewBattleData(List<ScriptableSummoners> _prefabTeamPlayer, List<ScriptableSummoners> _prefabTeamEnemy, List<Rune> _runesPlayer)
    {
        PrefabTeamPlayer = _prefabTeamPlayer;
        PrefabTeamEnemy = _prefabTeamEnemy;
        runesPlayer = _runesPlayer;
    }

    /// <summary>
    /// Vacía toda la data 
    /// </summary>
    public void ClearGameManager()
    {
        // Clears the shared lists in place, so any caller list passed to NewBattleData is emptied
        // too.
        PrefabTeamEnemy.Clear();
        PrefabTeamPlayer.Clear();
        teamEnemy.Clear();
        teamPlayer.Clear();
        target = null;
        targetEnemy = null;
        runesPlayer.Clear();
        runesSynergy.Clear();
    }

    /// <summary>
    /// Función que cambia la musica dependiendo si estás o no en el escenario de batalla
    /// </summary>
    public void ChangeAudioMusic(bool _isBattle)
    {
        if (_isBattle)
        {
            audioSource.Stop();
            audioSource.clip = soundBattle;
            audioSource.Play();
            
        }
        else
        {
            // Switches to the menu music only when leaving battle music; otherwise the current
            // menu track keeps playing.
            if(audioSource.clip == soundBattle)
            {
                audioSource.Stop();
                audioSource.clip = soundOthers;
                audioSource.Play();
            }
        }
    }
}
