using UnityEngine;

/// <summary>
/// ステート基底クラス。
/// Execute中に、必要に応じて次のステートを渡して遷移を促します。
/// </summary>
public class BasicState : MonoBehaviour
{
    private float _elapsedTime;

	/// <summary>
	/// ステートの開始から現在までの経過時間取得用
	/// </summary>
    public float ElapsedTime
    {
        get { return _elapsedTime; }
    }

	/// <summary>
	/// ステート開始時のプロセス
	/// </summary>
    public virtual void Enter()
    {
        // Subclasses that override Enter must call the base so the elapsed time restarts from zero
        // on each entry.
        _elapsedTime = 0.0f;
    }

	/// <summary>
	/// 引数のステートに遷移できるか
	/// </summary>
    public virtual bool CanEnter(BasicState currentState)
    {
        // By default a state refuses to re-enter itself.
        return currentState != this;
    }

	/// <summary>
	/// アップデートで内容を実行、遷移内容はInspectorから設定することを推奨
	/// </summary>
    public virtual void Execute()
    {
		// 内容ごとに遷移イベントを起こす
        _elapsedTime += Time.deltaTime;
    }

	/// <summary>
	/// 終了時に必要な処理を記述
	/// </summary>
    public virtual void Exit()
    {
    }
}
