/*
 * Creates one status widget per character under a shared panel, and shows or fades that panel as a
 * whole.
 */
using UnityEngine;

public class StatusUIManager : SingletonMonoBehaviour<StatusUIManager> {
	[SerializeField] private GameObject _statusUIPanel;		//親パネルの参照

	//起動前に呼ばれる
	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	/// <summary>
	/// 新しい敵が生成されるタイミングで呼び出してSATUS-UIを生成する
	/// </summary>
	public void SetCharacter(Character character) {
		//敵かプレイヤーかで生成するステータスUIを変化させる
		string filePath = "Prefabs/UI/EnemyStatusUI";
		if(character.Status.IsPlayer) {
			filePath = "Prefabs/UI/PlayerStatusUI";
		}

		//StatusUIを生成
		GameObject statusUI = Instantiate(Resources.Load(filePath) as GameObject);
		// Passing false keeps the prefab's local layout instead of preserving its world position.
		statusUI.transform.SetParent(_statusUIPanel.transform, false);
		statusUI.SetActive(true);

		//キャラの参照を割当
		statusUI.GetComponent<StatusUI>().Init(character);
	}

	/// <summary>
	///  SATUS-UIを表示させる
	/// <summary>
	public void ShowStatusUI() {
		_statusUIPanel.GetComponent<UIPanel>().alpha = 1.0f;
	}

	/// <summary>
	///  SATUS-UIをフェードアウトさせる
	/// <summary>
	public void HideStatusUI() {
		// Fades the panel to 0 over 1 s and removes the tween component when it finishes;
		// ShowStatusUI sets the alpha back to 1 directly.
		TweenAlpha tw = TweenAlpha.Begin(_statusUIPanel, 1.0f, 0.0f);
		EventDelegate.Set(tw.onFinished, () => {
			Destroy(tw);
		});
	}
}
