/*
 * Assigns power buttons to characters. When a character's element switch is raised and it has at
 * least costRunes runes, the container already bound to it is shown again. Otherwise the first
 * unbound container is bound to it and shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerPowersAttacks : MonoBehaviour
{
    public List<PowerContainer> powerContainer;
    AbstracCharacters pjActivate;
    int indice = -1;

    private void OnEnable()
    {
        EventManager.GEventSwitchElement += setActivePower;
    }

    private void OnDisable()
    {

        EventManager.GEventSwitchElement -= setActivePower;
    }

    public void setActivePower(AbstracCharacters _pj)
    {
        bool ChekMatch = false;

        if (_pj.costRunes <= _pj.runes.Count)
        {

            foreach (var item in powerContainer)
            {
                // indice ends at the matched container's position; if the match is second in the
                // list, it reaches 1.
                indice++;
                if (item.pj == _pj)
                {
                    ChekMatch = true;
                    break;
                }
            }

            if (ChekMatch)
            {
                powerContainer[indice].containerPower.gameObject.SetActive(true);
            }

            if (!ChekMatch)
            {
                foreach (var item in powerContainer)
                {
                    if (item.pj == null)
                    {
                        // If no container is free, the character gets none.
                        item.ChargeDataPj(_pj);
                        item.mpa = this;
                        item.containerPower.gameObject.SetActive(true);
                        item.gameObject.SetActive(true);
                        break;
                    }
                }
            }
            // The counter is reset so the next call counts from the start again.
            indice = -1;
        }
    }
    public void DiscointIndice()
    {
        indice--;
    }
}
