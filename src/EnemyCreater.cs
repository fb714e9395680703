/*
 * Spawns enemies every third turn end, drawing from the stage's enemy key list until the stage's
 * enemy count runs out. The boss is kept for the last spawn, once the field is empty. Init reads
 * the stage data, and CreateIfNeeded is called from GameManager.EndTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCreater : SingletonMonoBehaviour<EnemyCreater> {
	private const int CREATE_SPAN = 3;	//何ターンごとに生成するか

	private int _createLimit;																//生成するまでのターン数
	private List<string> _enemyKeyList;														//敵キャラの名前リスト
	private string _bossKey;																//ボスの名前
	private int _enemyNum;																	//現在の生成できる敵の数

	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	//初期化
	public void Init(BasicData.Detail stageDetail) {
		//敵キャラのキーリストをstageDataから取得
		_enemyKeyList = new List<string>(stageDetail.List[2].Split("_"));
		//ボスをstageDataから取得
		_bossKey = stageDetail.List[3];
		//現在の生成できる敵の数をstageDataから取得
		_enemyNum = int.Parse(stageDetail.List[5]);
	}

	/// <summary>
	/// 生成条件を満たす場合には生成を行う
	/// </summary>
	public void CreateIfNeeded() {
		//生成間隔を一つ減らす
		_createLimit--;

		//生成間隔が残っている場合や、もう最初から敵がいない場合にはミニオン・ボスどちらも生成しない
		if(_createLimit > 0 || _enemyNum == 0) {
			// The counter starts at zero, so the first turn end brings it to -1 and spawns at
			// once.
			return;
		}

		//もしボスを倒すまでのターゲットでボスがもう生成されている場合には生成しない
		if(_enemyNum == 1 && CharacterManager.Instance.EnemyList.Count > 0) {
			// While only the boss is left, the counter keeps falling below zero, so the boss
			// appears at the first turn end after the last enemy is gone. Example with a count of
			// 3: two random enemies spawn three turns apart, then the boss follows.
			return;
		}

		//生成間隔を初期化
		_createLimit = CREATE_SPAN;

		//空いている敵オブジェクトを取得
		Enemy enemy = MapManager.Instance.MapObjectPool.Get(MapObjectType.Enemy).GetComponent<Enemy>();
		
		//敵キーリストからランダムで選出して初期化
		string key = _enemyKeyList[Random.Range(0, _enemyKeyList.Count)];
		if(_enemyNum == 1) {
			//もし生成可能な敵の数が１であれば、生成するのはボスのみ
			key = _bossKey;
			GameManager.Instance.UISet.WarningLabel.Play();	//ワーニングを表示する
		}
		enemy.Init(key);

		//生成位置を設定
		enemy.transform.position = new Vector3(GetNewEnemyPostionX(), 0.0f, 0.0f);

		//回転を設定
		enemy.transform.rotation = Quaternion.Euler(0.0f, -120.0f, 0.0f);

		//敵に初期化し、EnemyManagerに宣言
		CharacterManager.Instance.SetEnemy(enemy);

		//生成可能な敵の数をデクリメント
		_enemyNum--;
	}

	/// <summary>
	/// 新しい敵を生成する位置を決定する
	/// </summary>
	/// <returns></returns>
	private float GetNewEnemyPostionX() {
		//ステージの定義上の最も左に生成
		float positionX = CharacterManager.Instance.Player.transform.position.x + 6;

		//生成済みの敵キャラの一番右に距離で生成
		foreach(Enemy enemy in CharacterManager.Instance.EnemyList) {
			// New enemies spawn 6 units ahead of the player or 1 unit beyond the rightmost enemy,
			// whichever is larger.
			positionX = Mathf.Max(positionX, enemy.transform.position.x + 1.0f);
		}

		//敵の位置
		return positionX;
	}
}
