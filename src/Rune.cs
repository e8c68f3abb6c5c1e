/*
 * Asset holding one rune's display data, element, level limits, mana cost, combat stats and
 * experience values, created from the NewRune asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Rune", menuName = "NewRune")]
public class Rune : ScriptableObject
{
    public string name;
    [TextArea(3, 10)]
    public string descripcion;

    public Element element;
    public Sprite image;

    public int star;
    public int level;
    public int levelMax;
    public int manaCost;

    public int attack;
    public int def;
    public int speed;

    public float exp;
    public float expMax;
    public float expDelivers;

    public bool isEquiped;
    public bool isCardVisible;

}
