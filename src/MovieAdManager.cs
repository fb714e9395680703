/*
 * Singleton that wraps the reward-movie utility and turns its status callbacks into C# events.
 * Awake registers this object as the callback target; the utility then calls MovieRewardCallback
 * with a status list, which is mapped to one of the events. Callers check CanPlay before Play and
 * subscribe to the events for results.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class MovieAdManager : SingletonMonoBehaviour<MovieAdManager>
{
	[SerializeField]
	AdfurikunMovieRewardUtility _movieRewardUtility;
	
	/// <summary>
	/// Each event starts with a logging handler, so invoking it without a null check is fine even
	/// with no subscribers.
	/// </summary>
	public event Action OnPrepareSuccess = () => {
		Debug.Log ("OnPrepareSuccess");
	};

	public event Action OnFinishedPlaying = () => {
		Debug.Log ("OnFinishedPlaying");
	};
	
	public event Action OnFailedPlaying = () => {
		Debug.Log ("OnFailedPlaying");
	};
	
	public event Action OnAdClose = () => {
		Debug.Log ("OnAdClose");
	};
	
	public event Action<string> OnStartPlaying = (string str) => {
		Debug.Log ("OnStartPlaying : " + str);
	};	

	void Awake()
	{
		// Extra copies are destroyed, so only the singleton receives callbacks.
		if(this != MovieAdManager.Instance){
			Destroy(this.gameObject);
		} else {
			_movieRewardUtility.setMovieRewardSrcObject(this.gameObject);
		}
	}

	public bool CanPlay()
	{
		bool canPlay = _movieRewardUtility.isPreparedMovieReward();
		if (!canPlay) {
			// Starts preparation when nothing is ready; this call still returns false, so callers
			// retry later.
			_movieRewardUtility.initializeMovieReward();
		}
				
		return canPlay;
	}
	
	public void Play()
	{
		_movieRewardUtility.playMovieReward();
	}

	void MovieRewardCallback(ArrayList vars)
	{			
		// Item 0 holds the status number and item 2 the network key; item 1 is read but not used.
		int statusInt          = (int)vars[0];
		string testModeMessage = (string)vars[1];
		string adNetworkKey    = (string)vars[2];
		
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)statusInt;
					
		switch(status)
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
			OnPrepareSuccess();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
			OnStartPlaying(adNetworkKey);
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
			OnFinishedPlaying();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
			OnFailedPlaying();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
			OnAdClose();		
			// Closing the ad also resets the screen to portrait.
			Screen.orientation = ScreenOrientation.Portrait;		
			break;
		// Statuses with no case here are ignored.
		default:
		break;
		}
	}
}
