/*
 * Holds the map object pools and keeps a strip of floor tiles, one per integer X, around the
 * player. Awake caches every floor material by name, and Start applies each stage's material pair
 * once to a pooled floor. UpdateFloorIfNeeded creates missing tiles and releases far ones after
 * each turn, and Init and Reset move the current tiles in or out.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : SingletonMonoBehaviour<MapManager> {
	[SerializeField] private MapObjectPool _mapObjectPool;					//キャラクター用オブジェクトプーラー
	public MapObjectPool MapObjectPool {
		get {
			return _mapObjectPool;
		}
	}
	[SerializeField] private DecorationPool _decorationPool;                //オブジェクト用オブジェクトプーラー
	public DecorationPool DecorationPool {
		get {
			return _decorationPool;
		}
	}
	private Dictionary<int, GameObject> _floorDict = new Dictionary<int, GameObject>();        //床オブジェクトリスト
	private Dictionary<string, Material> _floorMaterialDict = new Dictionary<string, Material>();        //床に適用するマテリアルのリスト

	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}

		//先読み用に全床マテリアルを一括でロード
		List<Material> materialList = new List<Material>(Resources.LoadAll<Material>("Material/Floor"));

		//作成したマテリアルをキー：名前、バリュー：マテリアルの形でディクショナリを作成
		foreach(Material material in materialList) {
			// A later material with a duplicate name overwrites the earlier one.
			_floorMaterialDict[material.name] = material;
		}
	}

	/// <summary>
	/// 初起動時
	/// </summary>
	void Start() {
		//ステージデータ一個ごとに容量を食わないように、一回だけ床オブジェクトの生成を行う
		BasicData stageData = StaticDataManager.Instance.DataDict[StaticDataType.StageData];
		foreach(BasicData.Detail stageDetail in stageData.List) {
			//床に適用するマテリアルをセットする
			string materialKey = stageDetail.List[0] + "_Floor_{0}";
			// Expects materials named with the stage key plus _Floor_1 and _Floor_2; a missing
			// name makes the lookup throw.
			_mapObjectPool.SetFloorMaterial(_floorMaterialDict[string.Format(materialKey, 1)], _floorMaterialDict[string.Format(materialKey, 2)]);

			//床オブジェクトを生成し、すぐに破棄
			GameObject floor = _mapObjectPool.Get(MapObjectType.Floor);
			StartCoroutine(this.DelayMethod(0.15f, () => {
				// The floor taken here is destroyed outright after 0.15 s instead of being
				// released back to the pool.
				DestroyImmediate(floor);
			}));
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		//床に適用するマテリアルをセットする
		string materialKey = GameDataManager.Instance.LoadSelectedStageKey() + "_Floor_{0}";
		// This uses the selected stage's material pair, so the floors created next take this
		// stage's materials.
		_mapObjectPool.SetFloorMaterial(_floorMaterialDict[string.Format(materialKey, 1)], _floorMaterialDict[string.Format(materialKey, 2)]);

		//床オブジェクトの生成
		UpdateFloorIfNeeded();

		//移動位置を更新
		foreach(GameObject floor in _floorDict.Values) {
			floor.GetComponent<Floor>().Move(false);
		}
	}

	/// <summary>
	/// リザルトを表示する時に初期化
	/// </summary>
	public void Reset() {
		//床オブジェクトの解放
		foreach(GameObject floor in _floorDict.Values) {
			floor.GetComponent<Floor>().Move(true);
		}
		_floorDict.Clear();

		//リザルトの表示
		StartCoroutine(this.DelayMethod(0.25f, SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI, UIType.ResultUI));
	}

	/// <summary>
	/// プレイヤーポジション、表示範囲をベースに床を更新する
	/// </summary>
	public void UpdateFloorIfNeeded() {
		//プレイヤーポジションを取得
		int playerPositionX = 0;
		if(CharacterManager.Instance.Player != null) {
			// Before a player exists the window centres on 0. The cast truncates toward zero, so
			// an X of 4.7 gives 4.
			playerPositionX = (int)CharacterManager.Instance.Player.transform.position.x;
		}

		//床の生成を実行
		int forwardNum = 13;	//画面の何ステップ以下を床の生成の対象とするか
		int backwardNum = 3;    //プレイヤーより過去のステップで床が何ステップまで残っているか
		// The window covers 17 tiles; with the player at 5 that is -2 through 18.
		for(int i = playerPositionX - backwardNum; i <= playerPositionX + forwardNum; i++) {
			//床リストに存在しているかを確認
			if(_floorDict.ContainsKey(i)) {
				continue;
			}

			//存在していなかったら床オブジェクトを生成
			GameObject floor = _mapObjectPool.Get(MapObjectType.Floor);
			floor.transform.position = new Vector3(i, 0.0f, 0.0f);

			//floorDictに追加
			_floorDict[i] = floor;
		}

		//床の解放
		List<int> floorDictKeyList = new List<int>(_floorDict.Keys);
		// Keys are copied first because removing from the dictionary while enumerating it would
		// throw.
		foreach(int position in floorDictKeyList) {
			//まずは実行範囲外のオブジェクトを検出、解放し、リストから除外
			if(position > playerPositionX + forwardNum || position < playerPositionX - backwardNum) {
				_mapObjectPool.Relase(_floorDict[position]);
				_floorDict.Remove(position);
			}
		}
	}
}
