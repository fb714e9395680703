/*
 * A generic state machine whose states are BasicState components on child GameObjects, one per
 * StateType value. Subclasses register states with AddState. ChangeState runs Exit on the old
 * state and Enter on the new one, and Update calls Execute on the current state every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachine<StateType> : MonoBehaviour {
	#region メンバ変数
	protected StateType _currentState;                          //現在の状態
	public StateType CurrentState {
		get { return _currentState; }
	}

	protected StateType _previousState;                         //直前の状態
	public StateType PreviousState { 
		get { return _previousState; } 
	}

	protected Dictionary<StateType, BasicState> _stateDict = new Dictionary<StateType, BasicState>();          //すべてのステートを保持するディクショナリ
	private bool _needInitialized = true;                       //ステート変化フラグ
	#endregion

	#region プロパティ
	public float ElapsedTime {
		get {
			return _stateDict[_currentState].ElapsedTime;
		}
	}
	#endregion

	#region virtualメソッド
	protected virtual void AddState<State>(StateType stateType) where State : BasicState {
		//ステートを格納するGameObject
		GameObject state = new GameObject(stateType.ToString());
		// The child is named after the state. Adding the same type again replaces the dictionary
		// entry but leaves the earlier child in place.
		state.transform.SetParent(this.transform);

		//ディクショナリに追加
		_stateDict[stateType] = state.AddComponent<State>();
	}

	/// <summary>
	/// ステートを次の状態に遷移する
	/// </summary>
	/// <param name="nextState">遷移先のステート</param>
	public virtual bool ChangeState(StateType nextState) {
		//遷移できない場合はfalse
		if(!_stateDict[nextState].CanEnter(_stateDict[_currentState]) && !_needInitialized) {
			return false;
		}

		//ステート変更フラグをfalseに
		_needInitialized = false;

		//以前のステートから退出
		_stateDict[_currentState].Exit();

		//直前のステートを紐付け
		_previousState = _currentState;
		//遷移先のステートを次の状態にセット
		_currentState = nextState;

		//次のステートに侵入
		_stateDict[_currentState].Enter();

		return true;
	}

	/// <summary>
	/// stateを返す
	/// </summary>
	/// <param name="stateType">ステート機器の種類</param>
	public BasicState GetState(StateType stateType) {
		return _stateDict[stateType];
	}

	/// <summary>
	/// 現在の状態モジュールを実行
	/// </summary>
	protected virtual void Update () {
		_stateDict[_currentState].Execute();
	}
	#endregion
}
