/*
 * Keeps the camera at a fixed horizontal offset from the player during play, leaves Y and Z alone,
 * and offers a screen shake. Awake stores the start position and scales the field of view by the
 * screen-size rate. Init must run after the player exists, because it resets the position and
 * captures the offset.
 */
using UnityEngine;

public class CameraController : SingletonMonoBehaviour<CameraController> {
	private Vector3 _initialPosition;			//初期位置
	private GameObject _player;					//プレイヤー
	private float _distanceToPlayer;			//プレイヤーとの距離
	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}

		_initialPosition = this.transform.position;
		SetZoom();
	}

	/// <summary>
	/// ゲーム開始時に初期化
	/// </summary>
	public void Init() {
		//位置のリセット
		this.transform.position = _initialPosition;

		//プレイヤーの参照を取得
		_player = CharacterManager.Instance.Player.gameObject;
		// The offset is positive when the camera starts right of the player, and LateUpdate adds
		// it back every frame.
		_distanceToPlayer = this.transform.position.x - _player.transform.position.x;
	}

	/// <summary>
	/// ズーム率の変更
	/// </summary>
	private void SetZoom() {
		//カメラの画角をデフォルトから変更
		GetComponent<Camera>().fieldOfView = 60 * Config.GetScreenSizeRate(Config.SCREEN_SIZE_640_1136);
	}

	// Update is called once per frame
	void LateUpdate () {
		//プレイヤーを参照していない、またはゲーム中ではない場合は何もしない
		if(_player == null || GameManager.Instance.State == GameState.NotPlaying) {
			return;
		}
		//カメラのX軸の値のみをプレイヤーに合わせて編集する
		this.transform.setPositionX(_player.transform.position.x + _distanceToPlayer);
	}

	/// <summary>
	/// 画面をシェイクさせる
	/// </summary>
	public void Shake(float time, Vector2 power) {
		iTween.ShakePosition(this.gameObject, iTween.Hash("x", power.x, "y", power.y, "time", time));
	}
}
