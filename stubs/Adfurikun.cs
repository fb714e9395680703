// Stands in for the movie-reward ad SDK: it reports each step to the source object; no ad is shown.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus { PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }

    const string Network = "none";
    GameObject _srcObject;
    bool _isPrepared;

    public void setMovieRewardSrcObject(GameObject srcObject) { _srcObject = srcObject; }

    public void initializeMovieReward()
    {
        _isPrepared = true;
        Report(ADF_MovieStatus.PrepareSuccess);
    }

    public bool isPreparedMovieReward() => _isPrepared;

    public void playMovieReward()
    {
        if (_isPrepared) StartCoroutine(Play());
        else Report(ADF_MovieStatus.FailedPlaying);
    }

    IEnumerator Play()
    {
        // Sends start, finish and close one frame apart with no video shown, whereas the SDK plays
        // an ad before it finishes.
        Report(ADF_MovieStatus.StartPlaying);
        yield return null;
        Report(ADF_MovieStatus.FinishedPlaying);
        yield return null;
        Report(ADF_MovieStatus.AdClose);
    }

    void Report(ADF_MovieStatus status)
    {
        if (_srcObject != null) _srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "", Network });
    }
}
