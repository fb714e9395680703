/*
 * Decides each turn whether an enemy idles or moves, from a countdown of advances configured per
 * enemy key. Init sets defaults, and EachInit overrides the span and the number of steps per round
 * by key. The owner calls GetNextActon for each turn and DecreaseActionLimit after each advance,
 * optionally flagging a counter. At a limit of exactly zero, GetNextActon returns Return or a
 * per-key Advance. A step below zero either ends the round, refreshing the span through
 * EachSetActionSpan, or pins the limit at zero for another step.
 */
using UnityEngine;

public class EnemyActionSelecter : MonoBehaviour {
  private string _enemyKey;

  /// <summary>
  /// x回行動して1回休む(行動時),(休憩時ー1)
  /// </summary>
  private int _actionLimit;

  /// <summary>
  /// (行動時):x回行動して1回休む, (休憩時):固定の行動回数
  /// </summary>
  private int _actionSpan;

  /// <summary>
  /// 前進行動の回数
  /// </summary>
  private int _actionCount;

  /// <summary>
  /// 休憩前の前進行動回数
  /// </summary>
  private int _actionNum;

  /// <summary>
  /// 全行動回数
  /// </summary>
  private int _totalActionNum;

  private CharacterAction _nextAction;

  public int ActionLimit {
    get {
      return _actionLimit;
    }
  }

  public void Init( string enemyKey ){
    _enemyKey = enemyKey;
    // With these defaults an unlisted key returns Idel first, then Return after one advance, then
    // starts a new round with span 1 after the next advance.
    _actionSpan = 1;
    _actionCount = 0;
    _actionNum = 1;
    _totalActionNum = 0;

    EachInit();

    // Copied after EachInit so that a per-key span becomes the first countdown.
    _actionLimit = _actionSpan;
  }

  /// <summary>
  /// 次のアクションを行う
  /// </summary>
  public CharacterAction GetNextActon(){
    _nextAction = CharacterAction.Idel;

    // Only a limit of exactly zero triggers a move; an enemy with span -1 keeps a limit of -1 and
    // idles until EachCounter changes it.
    if( _actionLimit == 0 ){
      _nextAction = CharacterAction.Return;

      EachSetNextAction();
    }

    return _nextAction;
  }

  /// <summary>
  /// 前進するたびに呼ぶ
  /// </summary>
  public void DecreaseActionLimit( bool counterFlag ){
    if( counterFlag ){
      EachCounter();
    }

    // ずっと前進する敵は何もしない
    if( _actionSpan == -1 ){
      return;
    }

    // Example with span 4 and _actionNum 2: the limit counts 4 down to 0, giving Idel then Return.
    // The next step makes _actionCount 1 and pins the limit at 0 for a second move turn. The step
    // after that ends the round and reloads the span.
    _actionLimit --;
    if( _actionLimit < 0 ){
      _actionCount ++;

      if( _actionCount == _actionNum ){
        // 敵ごとのインターバル(_actionSpanの設定)
        EachSetActionSpan();

        _actionLimit = _actionSpan;
        _actionCount = 0;

        _totalActionNum ++;
      } else {
        _actionLimit = 0;
      }
    }
  }

  /// <summary>
  /// 天敵共通のインターバル(_actionSpanを頂点に設定)
  /// </summary>
  private void EachInit(){
    // Keys missing from these lists keep Init's defaults; HalfNaked, Reindeer and StarSorcerer get
    // a random first span, the same way as in later rounds.
    if( _enemyKey.AnyEqual( "CloneSoldier", "CloneSoldier2", "SonSoldier", "SonSoldier2" ) ){
      _actionSpan = 4;
    } else if( _enemyKey.AnyEqual( "FakeSurgeon", "FakeSurgeon2", "FatherSoldier", "FatherSoldier2", "CloneGeneral", "CloneGeneral2", "Monster", "Monster2", "GentlePumpkin", "GentlePumpkin2" ) ){
      _actionSpan = 3;
    } else if( _enemyKey.AnyEqual( "RotSurgeon", "RotSurgeon2", "PureOrc", "NohMaskGolem", "UnDeathMan" ) ){
      _actionSpan = 2;
    } else if( _enemyKey.AnyEqual( "HalfNaked", "HalfNaked2", "Reindeer", "Reindeer2", "StarSorcerer" ) ){
      EachSetActionSpan();
    } else if( _enemyKey.AnyEqual( "SnakeWarrior", "WarBear" ) ){
      _actionSpan = -1;
    } else if( _enemyKey.AnyEqual( "EnvyPrince" ) ){
      _actionSpan = 10;
    }

    if( _enemyKey.AnyEqual( "FakeSurgeon", "FakeSurgeon2", "RotSurgeon", "RotSurgeon2", "PoorPriests") ){
      _actionNum = 2;
    } else if( _enemyKey.AnyEqual( "Monster", "Monster2", "GentlePumpkin", "GentlePumpkin2", "BlackMask", "UnDeathMan" ) ){
      _actionNum = 3;
    } else if( _enemyKey.AnyEqual( "EnvyPrince" ) ){
      // 永遠に繰り返す
      _actionNum = int.MaxValue;
    }
  }

  /// <summary>
  /// 天敵ごとのインターバル
  /// </summary>
  private void EachSetActionSpan(){
    // These spans drop by one each round and wrap to their start after 0: CloneSoldier goes 4, 3,
    // 2, 1, 0, 4, and PureOrc goes 2, 1, 0, 2.
    if( _enemyKey.AnyEqual( "CloneSoldier", "CloneSoldier2", "CloneGeneral", "CloneGeneral2", "PureOrc"  ) ){
      _actionSpan --;

      if( _actionSpan < 0 ){
        if( _enemyKey.AnyEqual( "CloneSoldier", "CloneSoldier2" ) ){
          _actionSpan = 4;
        } else if( _enemyKey.AnyEqual( "CloneGeneral", "CloneGeneral2" ) ){
          _actionSpan = 3;
        } else {
          _actionSpan = 2;
        }
      }
    } else if( _enemyKey.AnyEqual( "HalfNaked", "HalfNaked2", "Reindeer", "Reindeer2", "StarSorcerer" ) ){
      int maxSpan = 2;

      if( _enemyKey.AnyEqual( "HalfNaked", "HalfNaked2" ) ){
        maxSpan = 4;
      } else if( _enemyKey.AnyEqual( "Reindeer", "Reindeer2" ) ){
        maxSpan = 3;
      }

      // The integer overload excludes the maximum, so the span is 1 to 4 for HalfNaked, 1 to 3 for
      // Reindeer and 1 to 2 for StarSorcerer.
      _actionSpan = Random.Range( 1, maxSpan + 1 );
    } else if( _enemyKey.AnyEqual( "SnakeWarrior", "WarBear" ) ){
      _actionSpan = -1;
    } else if( _enemyKey.AnyEqual( "PeachWitch" ) ){
      // Returns PeachWitch to one step per round after a counter has raised it to 4.
      _actionNum = 1;
    }
  }

  /// <summary>
  /// 天敵ごとの次の行動
  /// </summary>
  private void EachSetNextAction(){
    // _actionCount counts the pinned steps already taken this round. With three steps, Monster
    // returns at 0 and advances at 1 and 2, while GentlePumpkin advances only at 2.
    if (_enemyKey.AnyEqual("Monster", "Monster2") && _actionCount != 0) {
      _nextAction = CharacterAction.Advance;
    } else if (_enemyKey.AnyEqual("GentlePumpkin", "GentlePumpkin2") && _actionCount == 2) {
      _nextAction = CharacterAction.Advance;
    } else if (_enemyKey.AnyEqual("PeachWitch") && _actionNum == 4 && _actionCount == 1) {
      _nextAction = CharacterAction.Advance;
    } else if ( _enemyKey.AnyEqual( "UnDeathMan" ) ){
      // UnDeathMan alternates by round parity: on even rounds it advances at step 1 only, on odd
      // rounds at steps 0 and 2.
      if( _totalActionNum % 2 == 0 && _actionCount == 1 ){
        _nextAction = CharacterAction.Advance;
      } else if( _totalActionNum % 2 != 0 && _actionCount != 1 ){
        _nextAction = CharacterAction.Advance;
      }
    }
  }

  /// <summary>
  /// 天敵ごとのカウンター
  /// </summary>
  private void EachCounter(){
    // DecreaseActionLimit keeps running after this call, so the same call already steps below
    // zero. For SnakeWarrior starting at count 0, this leaves count 1 of 2 with the limit pinned
    // at 0, so the next turn moves.
    if( _enemyKey.AnyEqual( "SnakeWarrior" ) ){
      _actionSpan = 0;
      _actionLimit = 0;
      _actionNum = 2;
    } else  if( _enemyKey.AnyEqual( "WarBear" ) ){
      _actionSpan = 0;
      _actionLimit = 0;
      _actionNum ++;
    } else  if( _enemyKey.AnyEqual( "PeachWitch" ) ){
      _actionLimit = 0;
      _actionNum = 4;
    }
  }


}
