/*
 * Asset describing a synergy rune: the elements required, damage, cooldown, display and experience
 * data, and the VFX prefab that Synergy spawns.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="Runes", menuName = "NewSynergyRune")]
public class SynergyRunes : ScriptableObject
{
    public string name;
    [TextArea(3, 10)]
    public string descripcion;
    /// <summary>
    /// Repeats count: each occurrence requires one more character of that element.
    /// </summary>
    public Element [] elements;
    public Sprite image;

 
    public int star;
    public int level;
    public int levelMax;

    public float damage;
    /// <summary>
    /// Seconds, compared against accumulated Time.deltaTime.
    /// </summary>
    public int cooldown;


    public float exp;
    public float expMax;
    public float expDelivers;

    public bool isEquiped;
    public bool isCardVisible;

    public GameObject visualEffect;

}



/// <summary>
/// The order sets the integer indices used by every per-element array in Synergy and
/// SynergyManager, with None as 0.
/// </summary>
public enum Element
{
    None,
    Fire,
    Water,
    Ground,
    Air
}
