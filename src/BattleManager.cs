/*
 * Resolves one attack: damage comes from the attacker's ATK and both sides' ability keys, and a
 * delayed callback applies it to the target with a camera shake and a hit effect. Callers use the
 * returned 0.6 seconds to schedule the next step.
 */
using UnityEngine;

public class BattleManager : SingletonMonoBehaviour<BattleManager> {
	void Awake() {
		//重複生成の防止
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	/// <summary>
	///  攻撃側の参照を渡してバトルを実行
	/// </summary>
	/// <returns>バトルにかかる時間</returns>
	public float PlayBattle(Character attacker, Character target) {
		//ダメージ量を攻撃力依存で算出
		int damage = (int)(attacker.Status.ATK / 2.0f);

		//ダメージ低下系の能力を持つ場合はダメージを調整
		if(target.Status.AbilityKeyList.Contains("DamageDown")) {
			// Modifiers apply in this fixed order and each result is rounded. For example, ATK 40
			// gives 20, DamageDown makes it 15, DamageUp then 30 and DamageBothUp 45.
			damage = Mathf.RoundToInt(damage * 0.75f);
		}
		if(target.Status.AbilityKeyList.Contains("DamageBigDown")) {
			damage = Mathf.RoundToInt(damage * 0.5f);
		}
		if(attacker.Status.AbilityKeyList.Contains("DamageUp")) {
			damage = Mathf.RoundToInt(damage * 2.0f);
		}
		if(attacker.Status.AbilityKeyList.Contains("DamageBothUp") ||
			target.Status.AbilityKeyList.Contains("DamageBothUp")) {
			damage = Mathf.RoundToInt(damage * 1.5f);
		}
		if(target.Status.AbilityKeyList.Contains("SelfDamageUp")) {
			damage = Mathf.RoundToInt(damage * 10000.0f);
		}
		// This check runs last, so a successful roll zeroes the damage after every multiplier.
		if(target.Status.AbilityKeyList.Contains("DamageZero") && ProbabilityCalclator.DetectFromPercent(5)) {
			damage = 0;
		}

		//アニメーション完了直前にダメージ量を確定させるために、DelayMethodを利用
		StartCoroutine(this.DelayMethod(0.2f, () => {
			//ターゲットにダメージを適用
			target.ApplyDamage(damage);

			//カメラを揺らす
			CameraController.Instance.Shake(0.2f, new Vector2(0.1f, 0.1f));

			//エフェクトを表示
			GameObject damageEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Effect/DamageEffect"));
			damageEffect.transform.SetParent(target.transform);
			damageEffect.transform.localPosition = new Vector3(0.1f, 0.5f, 0.0f);
			Destroy(damageEffect, 2);
		}));

		//攻撃の時の上下運動を利用しているで、1回の攻撃あたりのモーション時間は0.6秒
		return 0.6f;
	}
}
