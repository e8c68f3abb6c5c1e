/*
 * Draws link lines from this object to each object tagged Enemy inside its trigger. Entering
 * spawns a line, staying moves its ends, and leaving destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Detector : MonoBehaviour
{
    public GameObject linkPrefab;
    /// <summary>
    /// Links are matched by target name, so enemies sharing a name are updated and removed
    /// together.
    /// </summary>
    private List<LinkTut> linksList = new List<LinkTut>();

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy" && linkPrefab != null)
        {
            LinkTut tmpLinkTut = new LinkTut();
            tmpLinkTut.link = Instantiate(linkPrefab);
            tmpLinkTut.connector = tmpLinkTut.link.GetComponent<Connector>();
            tmpLinkTut.targetName = other.name;
            linksList.Add(tmpLinkTut);

            if(tmpLinkTut.connector != null)
            {
                // The ends are set here so the line has them before its first Update.
                tmpLinkTut.connector.MakeConnection(transform.position,other.transform.position);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(linksList.Count > 0)
        {
            for (int i = 0; i < linksList.Count; i++)
            {
                if (other.name == linksList[i].targetName)
                {
                    // Both ends are refreshed because either object may have moved.
                    linksList[i].connector.MakeConnection(transform.position, other.transform.position);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(linksList.Count > 0)
        {
            for(int i = 0; i < linksList.Count; i++)
            {
                if(other.name == linksList[i].targetName)
                {
                    // Every line for this name is destroyed before their entries are removed
                    // below.
                    Destroy(linksList[i].link);
                }
            }
            // The enemy's entries go with their lines.
            linksList.RemoveAll(_link => _link.targetName == other.name);
        }
    }
}
