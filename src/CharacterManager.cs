/*
 * Owns the player and enemy references and runs each turn as a chain of timed steps. BeginTurn has
 * every character pick an action and queues the attackers. PlayAttack and PlayMove each schedule
 * PlayNextAction, which takes queued attacks first, runs one movement pass when none remain, and
 * then calls GameManager.EndTurn. Init copies the player's ability keys into shared reward, BGM
 * and voice settings, and Reset hands the pooled objects back to the map pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : SingletonMonoBehaviour<CharacterManager> {
	private Player _player;																	//プレイヤーの参照
	public Player Player {
		get {
			return _player;
		}
	}
	private List<Enemy> _enemyList = new List<Enemy>();										//敵の参照リスト
	public List<Enemy> EnemyList {
		get {
			return _enemyList;
		}
	}
	private bool _isFinishedMove;															//全員が移動動作を完了したか
	private List<Character> _attackerList = new List<Character>();							//攻撃をするキャラクターのリスト

	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	/// <summary>
	/// ゲーム開始時に初期化
	/// </summary>
	public void Init() {
		//プレイヤーの参照を取得
		_player = MapManager.Instance.MapObjectPool.Get(MapObjectType.Player).GetComponent<Player>();

		//報酬上限変更系の能力を持つ場合は能力を有効化
		if(_player.Status.AbilityKeyList.Contains("EveryReward")) {
			PromotionUtility.RewardLimit = 0;	//上限０で無制限
		}
		//全報酬額増加系の能力を持つかどうかを保持
		PromotionUtility.IsRewardUp = _player.Status.AbilityKeyList.Contains("RewardUp");

		//BGMを差し替える
		CacheManager.Instance.ChangeBGMFlag = 0;
		// Only the highest-numbered key present is used, so 3 wins over 2 and 1.
		if(_player.Status.AbilityKeyList.Contains("ChangeBGM3")) {
			CacheManager.Instance.ChangeBGMFlag = 3;
		} else if(_player.Status.AbilityKeyList.Contains("ChangeBGM2")) {
			CacheManager.Instance.ChangeBGMFlag = 2;
		} else if(_player.Status.AbilityKeyList.Contains("ChangeBGM1")) {
			CacheManager.Instance.ChangeBGMFlag = 1;
		}

		//キャラボイスを追加する
		CacheManager.Instance.AddtionalVoiceFlag = 0;
		if(_player.Status.AbilityKeyList.Contains("Voice3")) {
			CacheManager.Instance.AddtionalVoiceFlag = 3;
		} else if(_player.Status.AbilityKeyList.Contains("Voice2")) {
			CacheManager.Instance.AddtionalVoiceFlag = 2;
		} else if(_player.Status.AbilityKeyList.Contains("Voice1")) {
			CacheManager.Instance.AddtionalVoiceFlag = 1;
		}
	}

	/// <summary>
	/// リザルト表示時にオブジェクトを初期化
	/// </summary>
	public void Reset() {
		//プレイヤーを解放
		MapManager.Instance.MapObjectPool.Relase(_player.gameObject);

		//全ての敵を解放
		foreach(Enemy enemy in _enemyList) {
			MapManager.Instance.MapObjectPool.Relase(enemy.gameObject);
		}

		//データ類の初期化
		_player = null;
		_enemyList.Clear();
		_attackerList.Clear();
	}

	/// <summary>
	/// 新たなターンを開始する
	/// </summary>
	/// <param name="isAdvance">true = 前進する/false = 後退する</param>
	public void BeginTurn(bool isAdvance) {
		//プレイヤーの新しい行動を決定する
		_player.IsAdvance = isAdvance;
		//プレイヤーが攻撃を選択したら、攻撃者リストに追加
		if(_player.SelectAction() == CharacterAction.Attack) {
			// The player is queued before any enemy, so when it attacks it is at index 0 and
			// strikes first.
			_attackerList.Add(_player);
		}

		//敵の状態を初期化
		foreach(Enemy enemy in _enemyList) {
			enemy.ResetNextAction();
		}

		//敵の新しい行動を決定する
		foreach(Enemy enemy in _enemyList) {
			//敵が攻撃を選択したら、攻撃者リストに追加
			if(enemy.SelectAction() == CharacterAction.Attack) {
				_attackerList.Add(enemy);
			}
		}

		//移動終了フラグを初期化
		_isFinishedMove = false;

		//プレイヤーが攻撃する場合は優先して攻撃、そうでなければ移動
		if(_attackerList.Contains(_player)) {
			// When the player does not attack, movement runs first and queued enemy attacks follow
			// it; otherwise every attack comes before the single movement pass.
			PlayAttack();
		} else {
			PlayMove();
		}
	}

	/// <summary>
	///ターン終了処理を実行
	/// <summary>
	public void EndTurn() {
		//敵の行動カウントを一つ減らす
		foreach(Enemy enemy in _enemyList) {
			enemy.DecreaseActionCount();
		}
	}

	/// <summary>
	/// 次の行動を起こす
	/// </summary>
	private void PlayNextAction() {
		//もし、ゲーム中ではなくなっていたら（ゲームオーバーになっていたら）、処理を終了
		if(GameManager.Instance.State == GameState.NotPlaying) {
			// Returning here leaves any queued attackers in the list until Reset clears it.
			return;
		}

		// Example: the player and two enemies attack. Three PlayAttack calls drain the queue,
		// PlayMove then sets _isFinishedMove, and the next call ends the turn.
		if(_attackerList.Count == 0 && _isFinishedMove) {
			//全体の行動が終了していたら、ターン終了へ
			GameManager.Instance.EndTurn();
		} else if(_attackerList.Count != 0) {
			//攻撃リストが埋まっていたら、攻撃を実行
			PlayAttack();
		} else {
			//攻撃リストが空であれば、移動を実行
			PlayMove();
		}
	}

	/// <summary>
	///移動を実行
	/// </summary>
	private void PlayMove() {
		//移動を行ったかどうかのフラグ
		//まずはプレイヤーが移動するなら移動を実行
		bool isMoved = _player.MoveIfNeeded();

		//次に敵が移動するなら移動を実行
		foreach(Enemy enemy in _enemyList) {
			//移動した場合は、フラグをtrueに
			isMoved = (enemy.MoveIfNeeded()) ? true : isMoved;
		}

		//全員が移動完了したらフラグをtrue
		_isFinishedMove = true;

		//移動を行ったら少し待機、移動しなかった場合はすぐに次の行動へ
		float delay = (isMoved) ? 0.2f : 0.0f;
		// Waits 0.2 s only if someone moved; otherwise the next step is scheduled with no delay.
		StartCoroutine(this.DelayMethod(delay, PlayNextAction));
	}

	/// <summary>
	/// 攻撃を実行
	/// </summary>
	private void PlayAttack() {
		// Attackers are taken from the front, so they act in the order they were queued.
		Character attacker = _attackerList[0];

		//攻撃を実行
		_attackerList.Remove(attacker);

		//攻撃動作の時間だけ待機後、次の行動を実行
		float time = attacker.PlayAttack();
		StartCoroutine(this.DelayMethod(time, PlayNextAction));
	}

	/// <summary>
	/// 攻撃者の移動先にターゲットがいるかを判定する
	/// </summary>
	/// <returns>同じ位置にいる場合はtrue</returns>
	private bool CheckSamePosition(Character attacker, Character target) {
		//同じキャラであればfalse
		if(attacker == target) {
			return false;
		}

		//プレイヤーは行動を終えた場所を現在地とみなすため
		if(attacker.Status.IsPlayer) {
			// The player is compared with where others stand now, and enemies with where others
			// will stand, so enemies see each other's planned moves.
			return attacker.NextPosition == target.CurrentPosition;
		}
		return attacker.NextPosition == target.NextPosition;
	}

	/// <summary>
	///  前方のキャラクターを取得
	/// </summary>
	/// <returns>前のキャラ、前のキャラがいない場合はnull</returns>
	public Character GetFrontCharacter(Character target) {
		//まずはプレイヤーがいるか確認
		if(CheckSamePosition(target, _player)) {
			// The player is checked first, so it wins over an enemy in the same cell. A null
			// result means the cell is free.
			return _player;
		}

		//次に敵がいるかを確認
		foreach(Enemy enemy in _enemyList) {
			if(CheckSamePosition(target, enemy)) {
				return enemy;
			}
		}

		//となりに誰もいない
		return null;
	}

	/// <summary>
	/// 指定した敵を除外
	/// </summary>
	/// <param name="target">除外する敵</param>
	public void RemoveEnemy(Enemy target) {
		//もしその敵が攻撃していたら、攻撃キャンセル
		if(_attackerList.Contains(target)) {
			_attackerList.Remove(target);
		}

		//敵リストから除外
		if(_enemyList.Contains(target)) {
			_enemyList.Remove(target);
		}

		//少し待ってから、退場
		StartCoroutine(this.DelayMethod(1.5f, () => {
			// The enemy leaves the lists at once, but its object returns to the pool only 1.5 s
			// later.
			MapManager.Instance.MapObjectPool.Relase(target.gameObject);
		}));
	}

	/// <summary>
	///  指定した敵を追加する
	/// </summary>
	public void SetEnemy(Enemy enemy) {
		//リストに追加
		_enemyList.Add(enemy);

		//StatusUIを生成
		StatusUIManager.Instance.SetCharacter(enemy);
	}

	/// <summary>
	/// タイムアップ時に敵キャラを帰宅させる
	/// </summary>
	public void GoHomeEnemys() {
		// Each enemy turns to face away over 0.2 s, and GoOutSide is scheduled for the moment that
		// turn finishes.
		foreach(Enemy enemy in _enemyList) {
			//後ろを振り向く
			TweenRotation.Begin(enemy.gameObject, 0.2f, Quaternion.Euler(0.0f, 90.0f, 0.0f));

			//退場させる
			StartCoroutine(this.DelayMethod(0.2f, enemy.GoOutSide, true));
		}
	}
}
