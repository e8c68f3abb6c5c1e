/*
 * Draws a two-point line between the positions given to MakeConnection, refreshes it every frame,
 * and destroys its object three seconds after it starts.
 */
using UnityEngine;

public class Connector : MonoBehaviour
{
    public LineRenderer lineRenderer;
    private Vector3 startPosition;
    private Vector3 endPosition;

    private bool makeConnection;

    void Start()
    {
        Destroy(gameObject, 3);
    }

    public void MakeConnection(Vector3 startPos, Vector3 endPos)
    {
        startPosition = startPos;
        endPosition = endPos;
        makeConnection = true;
    }
    void Update()
    {
        // Nothing is drawn until MakeConnection has been called.
        if (makeConnection)
        {
            lineRenderer.SetPosition(0, startPosition);
            lineRenderer.SetPosition(1, endPosition);
        }
    }
}
