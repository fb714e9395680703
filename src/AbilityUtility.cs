/*
 * Turns an ability key and its unlock level into a display line such as "Lv3 Time +3s", with the
 * text picked by the device language, and tells whether the player's level has reached that
 * unlock.
 */
using System.Collections.Generic;

public static class AbilityUtility
{
	// 能力キーごとの説明（日本語, 英語）
	private static readonly Dictionary<string, string[]> INFO_DICT = new Dictionary<string, string[]> {
		{ "LimitUp", new[] { "制限時間+3秒", "Time +3s" } },
		{ "LimitBigUp", new[] { "制限時間+5秒", "Time +5s" } },
		{ "EveryReward", new[] { "毎回ボーナスのチャンス", "Bonus chance every run" } },
		{ "RewardUp", new[] { "ボーナス2倍", "Bonus x2" } },
		{ "ChangeBGM1", new[] { "リザルトBGMが変わる", "New result BGM" } },
		{ "ChangeBGM2", new[] { "ゲームBGMも変わる", "New game BGM too" } },
		{ "ChangeBGM3", new[] { "ボスBGMも変わる", "New boss BGM too" } },
		{ "Voice1", new[] { "ボイスが付く", "Adds voice" } },
		{ "Voice2", new[] { "ボイスが増える", "More voices" } },
		{ "Voice3", new[] { "ボイスがさらに増える", "Even more voices" } },
		{ "DamageCoin", new[] { "ダメージでコインが出る", "Coins when hit" } },
		{ "MoveCoin", new[] { "移動でコインが出る", "Coins when moving" } },
		{ "MoveBigCoin", new[] { "移動でコインがたくさん出る", "More coins when moving" } },
		{ "CoinUp", new[] { "コイン1.25倍", "Coins x1.25" } },
		{ "CoinBigUp", new[] { "コイン1.5倍", "Coins x1.5" } },
		{ "ClearCountCoinUp", new[] { "クリア回数でコイン増加", "More coins per clear" } },
		{ "HitCoin", new[] { "一撃で倒すとコイン3倍", "One-hit kill: coins x3" } },
		{ "ManyLimitCoinUp", new[] { "残り時間が多いほどコイン増加", "More time left, more coins" } },
		{ "FewActionCoinUp", new[] { "行動が少ないほどコイン増加", "Fewer moves, more coins" } },
		{ "ManyHPCoinUp", new[] { "HPが多いほどコイン増加", "More HP, more coins" } },
		{ "DamageDown", new[] { "受けるダメージ0.75倍", "Damage taken x0.75" } },
		{ "DamageBigDown", new[] { "受けるダメージ0.5倍", "Damage taken x0.5" } },
		{ "DamageUp", new[] { "与えるダメージ2倍", "Damage dealt x2" } },
		{ "DamageBothUp", new[] { "与える・受けるダメージ1.5倍", "All damage x1.5" } },
		{ "SelfDamageUp", new[] { "受けるダメージ10000倍", "Damage taken x10000" } },
		{ "DamageZero", new[] { "5%でダメージ無効", "5% chance of no damage" } },
		{ "NoClearCoinZero", new[] { "負けるとコイン0", "Lose: coins drop to 0" } },
	};

	/// <summary>
	/// infoに「Lv解放レベル 説明」を入れ、解放済みならtrue
	/// </summary>
	public static bool GetInfo(ref string info, string key, int lv, int unlockLv)
	{
		string text = key;
		// Index 0 is Japanese and 1 is English. A key that is missing from the table is shown as
		// the key itself, so a new ability still gets a line.
		if(INFO_DICT.ContainsKey(key)) text = INFO_DICT[key][Config.GetLanguageType() == LanguageType.Japanese ? 0 : 1];
		// info is overwritten whether the ability is locked or not.
		info = "Lv" + unlockLv + " " + text;
		// Example: key LimitUp with lv 2 and unlockLv 3 on an English device gives info "Lv3 Time
		// +3s" and returns false. At lv 3 the same text comes back with true.
		return lv >= unlockLv;
	}
}
