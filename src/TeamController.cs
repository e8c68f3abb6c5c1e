using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controlador del canvas de alineacion. Guardar entrega los monstruos de las cartas del equipo como
/// el equipo del jugador.
/// </summary>
public class TeamController : MonoBehaviour
{
    //Cartas del equipo
    public CardMonster[] cardsTeam;

    /// <summary>
    /// Boton de guardar; las cartas vacias no cuentan
    /// </summary>
    public void SaveDataTeam()
    {
        List<ScriptableSummoners> team = new List<ScriptableSummoners>();
        foreach (CardMonster card in cardsTeam)
        {
            if (card.monster != null)
            {
                team.Add(card.monster);
            }
        }
        EventManager.TriggerSetTeam(team);
    }
}
