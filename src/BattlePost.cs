/*
 * On Awake, passes this scene's player and enemy spawn points to the GameManager object.
 */
using UnityEngine;

public class BattlePost : MonoBehaviour
{
    GameManager gm;
    [SerializeField] Transform[] posPlayers;
    [SerializeField] Transform[] posEnemy;

    void Awake()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        gm.posPlayer = posPlayers;
        gm.posEnemy = posEnemy;
    }
}
