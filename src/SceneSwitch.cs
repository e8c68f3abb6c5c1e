/*
 * Forwards a scene name to EventManager's switch-scene event rather than loading the scene here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitch : MonoBehaviour
{ 
    public void ChangeScene(string nameScene)
    {
        EventManager.TriggerSwitchScene(nameScene);
    }
}
