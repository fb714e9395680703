/*
 * Drives one play session. StartGame loads the stage data and arms the countdown. Update ticks the
 * limit, raises the BGM pitch near the end and turns a horizontal drag into a turn. EndTurn
 * advances enemies, floors and spawning before waiting for input again. The state moves from
 * NotPlaying to WaitTap, PlayingTurn and back to WaitTap; GameOver and GameClear return it to
 * NotPlaying once and ignore later calls.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {
	[SerializeField] private Rescue _rescue;                    //レスキューの参照
	public Rescue Rescue {
		get {
			return _rescue;
		}
	}
	private GameState _state;                                   //ゲームステート
	public GameState State {
		get {
			return _state;
		}
	}
	private int _score;											//プレイヤーのスコア
	public int Score {
		get {
			return _score;
		}
	}
	private float _limit;										//残りターン数
	private float _initialLimit;								//残りターン数（初期値）
	public float LimitRate {
		get {
			return _limit / _initialLimit;
		}
	}
	private GameUISet _uISet;									//UI
	public GameUISet UISet {
		get {
			return _uISet;
		}
	}
	private float _touchPoint;									//フリックベースのタッチ位置

	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}

		//読み込んで最初に一回だけレスキューゲームオブジェクトを消す
		_rescue.gameObject.SetActive(false);
	}

	void Start() {
		//フリックを扱うので、一部かぶるレイヤーだと開始できない
		FallThroughCatcher.Instance.onPressStart += onPressStart;

		//UIを割当
		_uISet = (GameUISet)CommonUIManager.Instance.UISetDict[UIType.GameUI];
	}

	void Update () {
		//ゲーム中じゃない時はなにもしない
		if(_state == GameState.NotPlaying) {
			return;
		}

		//残りターン数を更新
		_limit = Mathf.Max(0.0f, _limit - Time.deltaTime);
		// _limit drops by the frame time, so it counts seconds, and it is clamped at 0.
		_uISet.LimitLabel.SetValue(_limit, 0.0f);

		//タイムリミット残り10秒で、BGMを緩やかに早くしていく
		if(_limit < 10.0f) {
			float rate = 10.0f - _limit;
			float max = 1.4f;
			// Pitch climbs 0.4 per second once the limit is below 10 and is capped: a limit of 9.5
			// gives 1.2, and 9 or less gives 1.4.
			float pitch = 1.0f + (max - 1.0f) * rate / 1.0f;
			pitch = Mathf.Min(pitch, max);
			BGMManager.Instance.ChangePitch(pitch);
		}

		//残りターンがゼロかつ、タッチされ始めてなかったらタイムアップ
		if(_limit == 0.0f && _state == GameState.WaitTap) {
			GameOver(true);
			return;
		}

		//押されている場合は前に進んでいるか後ろに進んでいるかを判定
		if(FallThroughCatcher.Instance.IsPressing) {
			Vector3 mousePosition = Input.mousePosition;
			// A drag of more than 5 pixels from the press point starts a turn, advancing if it
			// goes right. While the press is held, a new turn starts each time the state returns
			// to WaitTap.
			if(Mathf.Abs(mousePosition.x - _touchPoint) > 5.0f) {
				MovePlayer(Input.mousePosition.x > _touchPoint);
			}
		}
	}

	/// <summary>
	/// タップを開始
	/// </summary>
	void onPressStart() {
		_touchPoint = Input.mousePosition.x;
	}

	/// <summary>
	/// プレイヤーを移動させる
	/// </summary>
	/// <param name="isAdvance">true = 前進する/false = 後退する</param>
	private void MovePlayer(bool isAdvance) {
		//待機状態の時以外には移動を受け付けない
		if(_state != GameState.WaitTap) {
			return;
		}

		//ターン進行中のステートに変更
		_state = GameState.PlayingTurn;

		//ターンの処理を開始する
		CharacterManager.Instance.BeginTurn(isAdvance);
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	/// <param name="isTimeUp">タイムアップ時にtrue</param>
	public void GameOver(bool isTimeUp) {
		//ゲーム中じゃなかったら処理しない
		if(_state == GameState.NotPlaying) {
			return;
		}

		//ステートをゲーム外へ
		_state = GameState.NotPlaying;

		//BGM再生終了
		BGMManager.Instance.FadeOutBGM(0.5f);

		//ステータスUIを隠す
		StatusUIManager.Instance.HideStatusUI();

		//タイムアップの場合は、敵キャラを帰宅させてダイアログを有効化
		if(isTimeUp) {
			_uISet.TimeUpLabel.Play();
			CharacterManager.Instance.GoHomeEnemys();
		} else {
			//本来はプレイヤーが移動してすぐに表示するが、
			//レスキュー表示位置を遅くすると違和感が生じるため、残りターン数表示を消してから一秒
			_uISet.LimitLabel.StopCountDown();
			float delay = 1.0f;
			// On defeat, the lose label and the enemies leaving wait 1 s, unlike time-up, where
			// both happen at once.
			StartCoroutine(this.DelayMethod(delay, () => {
				//ゲームオーバー表示
				_uISet.LoseLabel.Play();

				//敵キャラを帰宅させる
				CharacterManager.Instance.GoHomeEnemys();
			}));
		}
	}

	/// <summary>
	/// ゲームクリア時に呼び出される
	/// </summary>
	public void GameClear() {
		//ゲーム外なら処理しない
		if(_state == GameState.NotPlaying) {
			return;
		}

		//ステートをゲーム外へ
		_state = GameState.NotPlaying;

		//残りターン数表示を止める
		_uISet.LimitLabel.StopCountDown();

		//ステージクリアフラグのセーブと送信
		string selectedStage = GameDataManager.Instance.LoadSelectedStageKey();
		GameDataManager.Instance.SetIsClearStage(selectedStage);
		CacheManager.Instance.IsClear = true;
		AnalyticsUtility.SendClearStageNum(selectedStage);

		//ステータスUIを隠す
		StatusUIManager.Instance.HideStatusUI();

		//ゲームクリア表示
		_uISet.ClearLabel.Play();

		//次のステージを選択可能にする
		string nextStage = StaticDataManager.Instance.GetNextStageKey(selectedStage);
		if(!string.IsNullOrEmpty(nextStage)) {
			// An empty or null key means there is no following stage to unlock.
			GameDataManager.Instance.SetCanSelectStage(nextStage);
		}

		//もしボックスマンでクリアしていたら、クリアカウント+1
		if(GameDataManager.Instance.LoadSelectedPlayerKey() == "BoxMan") {
			GameDataManager.Instance.IncreaseBoxManClearCount();
		}
	}

	/// <summary>
	/// ゲームを開始する
	/// </summary>
	public void StartGame() {
		//StageDataを取得
		BasicData.Detail data = StaticDataManager.Instance.GetDetailData(StaticDataType.StageData, GameDataManager.Instance.LoadSelectedStageKey());

		//とりあえず一応クリアフラグを切る
		CacheManager.Instance.IsClear = false;
		AnalyticsUtility.SendClearStageNum("First");

		//残りターン数を設定
		_initialLimit = int.Parse(data.List[4]);

		//残りターン数増加系の能力を持つ場合は処理
		if(CharacterManager.Instance.Player.Status.AbilityKeyList.Contains("LimitUp")) {
			// LimitUp is checked first, so a player with both keys gets only +3.
			_initialLimit += 3;
		} else if(CharacterManager.Instance.Player.Status.AbilityKeyList.Contains("LimitBigUp")) {
			_initialLimit += 5;
		}

		//残りターン数を初期化
		_limit = _initialLimit;
		_uISet.LimitLabel.SetValue(_limit, 0.6f);

		//スコアを初期化
		_score = 0;

		//敵生成の初期化
		EnemyCreater.Instance.Init(data);

		//ゲーム開始の演出
		CommonUIManager.Instance.ReadyLabel.Play(() => {
			//ゲーム中ステートへ遷移
			_state = GameState.WaitTap;

			//背景のBGMを再生
			BGMManager.Instance.PlayBGM("BGM_Game", 0.9f);
		});
	}

	/// <summary>
	/// ターン終了
	/// </summary>
	public void EndTurn() {
		//ステートをタップ待機へ
		_state = GameState.WaitTap;

		//全キャラクターのターン終了
		CharacterManager.Instance.EndTurn();

		//不要な床を更新
		MapManager.Instance.UpdateFloorIfNeeded();

		//敵キャラの生成
		EnemyCreater.Instance.CreateIfNeeded();
	}

	/// <summary>
	/// コインの増加（バトルによる増加）
	/// </summary>
	/// <param name="coinValue">増加するコイン量</param>
	public void AddCoin(int coinValue) {
		//加算後のスコアを保持
		_score = Mathf.Min(999999999, _score + coinValue);
		// The score is capped at 999,999,999 before the label shows it.
		_uISet.CoinLabel.SetValue(_score, true);
	}

	/// <summary>
	/// コインの初期化（死亡時など）
	/// </summary>
	public void ResetCoin() {
		_score = 0;
		_uISet.CoinLabel.SetValue(_score, true);
	}
}
