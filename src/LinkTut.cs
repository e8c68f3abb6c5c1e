/*
 * Holds one spawned line, its Connector, and the target name it is matched by.
 */
using UnityEngine;

public class LinkTut
{
    public GameObject link;
    public Connector connector;
    public string targetName;
}
