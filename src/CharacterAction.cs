/// <summary>
/// キャラクターの1ターンの行動
/// </summary>
public enum CharacterAction {
  Idel,
  Advance,
  Return,
  Attack,
}
