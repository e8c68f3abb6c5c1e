/*
 * Raises EventManager's battle-data load and battle-start events; SynergyManager.ChargeGMData
 * listens for the first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayToScene : MonoBehaviour
{
    public void TriggerCharge()
    {
        EventManager.TriggerChargeBattleData();
    }

    public void TriggerStarBattle()
    {
        EventManager.TriggerStartBattle();
    }
}
