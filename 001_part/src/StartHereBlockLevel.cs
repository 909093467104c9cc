using UnityEngine;
using System.Collections;

public partial class StartHereBlock : MonoBehaviour
{
    /// <summary>
    /// Starts the round from the glowing block: the setup phase ends, and the block goes.
    /// </summary>
    public IEnumerator StartLevel()
    {
        yield return null;
        MissionStatus.Instance.EndPhase(true);
        Destroy(gameObject);
    }
}
