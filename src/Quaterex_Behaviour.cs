/*
 * Base MonoBehaviour that caches the game's manager singletons in Awake, so subclasses can reach
 * them as properties.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

public class Quaterex_Behaviour : MonoBehaviour {
    protected GameClient gameClient { get; private set; }
    protected TaskManager taskManager { get; private set; }
    protected ResourceManager resManager { get; private set; }
    protected SceneManager sceneManager { get; private set; }
    protected PlayerContext playerContext { get; private set; }

    void Awake()
    {
        this.gameClient = GameClient.instance;
        this.taskManager = TaskManager.instance;
        this.resManager = ResourceManager.instance;
        this.sceneManager = SceneManager.instance;
        // Read once from gameClient, so GameClient.instance must exist before Awake. A later
        // change to its playerContext isn't seen here.
        this.playerContext = gameClient.playerContext;
    }
}
