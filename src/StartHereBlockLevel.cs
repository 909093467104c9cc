using UnityEngine;
using System.Collections;

public partial class StartHereBlock : MonoBehaviour
{
    /// <summary>
    /// Enters the data centre from the glowing block: the round's instructions show with the Play
    /// button flashing, and the block goes, so the next Play ends the setup phase.
    /// </summary>
    public IEnumerator StartLevel()
    {
        yield return null;
        GUIManager.Instance.ChangeView(GameView.BeginRound);
        Destroy(gameObject);
    }
}
