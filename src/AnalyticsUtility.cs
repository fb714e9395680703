/*
 * Sends Unity Analytics custom events for promotions and stage clears. Stage-clear events are sent
 * at most once per stage key, using GameDataManager to remember which keys were already reported.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class AnalyticsUtility 
{
	public static void SendPromotionEvent(string promotionType, bool isPushedYes)
	{
		// For example, a promotionType of "Review" gives the event name "Promotion_Review".
		string eventName = "Promotion_" + promotionType;

		var eventData = new Dictionary<string, object> {
			{"IsPushedYes", isPushedYes}
		};

		Analytics.CustomEvent(eventName, eventData);

		Debug.Log("SendEvent : Promotion_" + promotionType + " : " + isPushedYes);
	}

	public static void SendClearStageNum(string stageKey)
	{
		// Skips keys already reported, so repeated clears of one stage send nothing.
		if (SingletonMonoBehaviour<GameDataManager>.Instance.LoadSentClearStage(stageKey)) {
			return;
		}

		int stageNum = SingletonMonoBehaviour<GameDataManager>.Instance.LoadSentClearStageNum();
		// A stored number of 3 gives the value "Lv3".
		string stageName = "Lv" + stageNum.ToString();

		string eventName = "ClearTheStage";

		var eventData = new Dictionary<string, object> {
			{"StageLv", stageName}
		};

		Analytics.CustomEvent(eventName, eventData);

		// Marks the key as sent after the event, which is what makes the check above stop later
		// sends.
		SingletonMonoBehaviour<GameDataManager>.Instance.SaveSentClearStage(stageKey);

		Debug.Log("ClearTheStage : StageLv : " + stageName);
	}

}
