/*
 * Tracks the result screen's coin target as a world position and routes coin changes through saved
 * data to the result UI. Start takes the UI set. UpdateRewardCoinGoal then maps the UI's target
 * point through the UI camera's viewport into the other camera's world space at depth 5.
 */
using UnityEngine;

public class ResultManager : SingletonMonoBehaviour<ResultManager> {
	private ResultUISet _uISet;                                 //UI
	private Vector3 _rewardCoinGoal;                            //リザルトでのレスキューブースターの座標
	public Vector3 RewardCoinGoal {
		get {
			return _rewardCoinGoal;
		}
	}

	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	void Start() {
		//UIを割当
		_uISet = (ResultUISet)CommonUIManager.Instance.UISetDict[UIType.ResultUI];

		//座標取得
		UpdateRewardCoinGoal();
	}

	//座標情報の更新
	public void UpdateRewardCoinGoal() {
		//初回はすぐに帰ってくる
		if(_uISet == null) {
			// Until Start has assigned the UI set, the call does nothing and the goal keeps its
			// old value.
			return;
		}

		//リザルト情報の表示位置からワールド座標を取得
		Vector3 position = CommonUIManager.Instance.UICamera.WorldToViewportPoint(_uISet.RewardCoinGoal);
		position.z = 5.0f;
		_rewardCoinGoal = CommonUIManager.Instance.PriorToUICamera.ViewportToWorldPoint(position);
	}

	//すべての情報の更新
	public virtual void UpdateAllUI() {
		UpdateRewardCoinGoal();
		_uISet.UpdateAllUI();
	}

	//コインを増やす
	public void AddCoin(int coinValue) {
		//レスキューコインを増やして画面表示を更新
		GameDataManager.Instance.AddHaveCoin(coinValue);
		_uISet.CoinLabel.SetValue(GameDataManager.Instance.LoadHaveCoin(), true);
		UpdateAllUI();
	}

	//コインを減らす
	public void UseCoin(int coinValue) {
		//レスキューコインを減らして画面表示を更新
		GameDataManager.Instance.AddHaveCoin(-coinValue);
		_uISet.CoinLabel.SetValue(GameDataManager.Instance.LoadHaveCoin(), true);
	}
}
