/*
 * Asset pairing a character component with its prefab; SynergyManager reads the prefab's
 * AbstracCharacters.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Summoner", menuName = "NewSummoner")]
public class ScriptableSummoners : ScriptableObject
{
    public AbstracCharacters summon;
    public GameObject prefab;
}
