/// <summary>
/// 販促UI（動画リワード・自社広告・レビュー依頼）を出すかどうかと、その種類
/// </summary>
public static class PromotionUtility
{
	public enum PromotionType
	{
		Reward,
		HouseAd,
		RequestReview,
	}

	private const int REWARD_LIMIT = 4;		//何回プレイごとに販促UIを出すか

	// 最初に選ばれるのがRewardになるように
	public static PromotionType CurrentPromotionType { get; set; } = PromotionType.RequestReview;
	public static HouseAdInfo TargetHouseAdInfo { get; set; }
	public static bool HasReward { get; set; }		//動画を見終えて報酬を受け取れる
	public static bool IsRewardUp { get; set; }		//報酬2倍の能力
	public static int RewardLimit { get; set; } = REWARD_LIMIT;	//次の販促UIまでの残りプレイ回数（0なら毎回）

	/// <summary>
	/// プレイ開始時に残りプレイ回数を減らす
	/// </summary>
	public static void CalcRewardLimit()
	{
		// The count stops at 0, which CanShowPromotion then treats as due.
		if(RewardLimit > 0) RewardLimit--;
	}

	/// <summary>
	/// 販促UIを出すなら次の種類を選んでtrue
	/// </summary>
	public static bool CanShowPromotion()
	{
		if(RewardLimit > 0) return false;
		// The count restarts even if no type turns out to be showable below.
		RewardLimit = REWARD_LIMIT;

		// Reward → HouseAd → RequestReview の順に、出せるものを選ぶ
		for(int i = 1; i <= 3; i++)
		{
			// Tries the three types after the current one, in enum order. From the starting
			// RequestReview (2), i=1 gives (2+1)%3 = 0, which is Reward; then come HouseAd and
			// RequestReview.
			var type = (PromotionType)(((int)CurrentPromotionType + i) % 3);
			if(CanShow(type))
			{
				CurrentPromotionType = type;
				return true;
			}
		}
		// When nothing is showable, CurrentPromotionType stays as it was, and the next due turn
		// starts after it.
		return false;
	}

	private static bool CanShow(PromotionType type)
	{
		switch(type)
		{
		case PromotionType.Reward:
			return SingletonMonoBehaviour<MovieAdManager>.Instance.CanPlay();
		case PromotionType.HouseAd:
			// Checking also stores the ad to show in TargetHouseAdInfo, or null when none is left.
			TargetHouseAdInfo = SingletonMonoBehaviour<HouseAdManager>.Instance.GetNotShownHouseAdInfo();
			return TargetHouseAdInfo != null;
		default:
			return !SingletonMonoBehaviour<SettingDataManager>.Instance.IsShownRequestReview();
		}
	}

	/// <summary>
	/// 動画リワードの報酬（前回のスコアの3.5倍、能力があればさらに2倍）
	/// </summary>
	public static int GetRewardValue()
	{
		// The cast truncates: a score of 3 gives 10, and IsRewardUp doubles that to 20.
		int value = (int)(SingletonMonoBehaviour<GameManager>.Instance.Score * 3.5f);
		return IsRewardUp ? value * 2 : value;
	}
}
