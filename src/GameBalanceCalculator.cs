/*
 * Simulates player progress over ten stages. For each stage it searches for the lowest boss level
 * that takes at least that stage's goal number of plays to beat, then writes the results to CSV
 * files. Each PlayGame call is one play: it derives minion levels from the boss level, pays coins
 * for minions, for a boss win and on every fourth play, and spends the coins on level ups.
 * StageClear then either raises the boss level by a power of ten, steps back and narrows the step,
 * or records the stage and carries the player's level and coins into the next stage.
 * PlayNextAction chains these calls in a loop, and all of them share the fields below as the
 * search state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// ゲームバランスシミュレート用計算クラス
/// </summary>
public class GameBalanceCalculator : MonoBehaviour
{
    /// <summary>
    /// One play of the current search, holding the play index and the player level before and after
    /// it.
    /// </summary>
    struct StageResult
    {
        public int PlayCount;
        public int StartLv;
        public int EndLv;
    }

    struct TotatlResult
    {
        public int BossLv;
        public int ZakoLv1;
        public int ZakoLv2;
        public int InitialPlayerLv;
        public int EndPlayerLv;
        public int GoalPlayCount;
        public int PlayCount;
        public int HasMoney;
    }

    int _hasMoney;
    int _initialMoney;
    int _currentPlayCount;
    int _beforePlayCount;
    int _initialPlayerLv = 1;
    int _currentPlayerLv = 1;

    int _currentBossLv = 3;
    int _initialBossLv = 3;

    /// <summary>
    /// Digit position of the boss level search step: 1 steps by 1, 2 by 10, 3 by 100.
    /// </summary>
    int _bossLvAddDigit = 1;

    float ZAKO1_LV_RATE = 0.6f;
    float ZAKO2_LV_RATE = 0.7f;

    int _stageNo = 1;

    List<StageResult> _stageResultList = new List<StageResult>();
    List<TotatlResult> _totalResultList = new List<TotatlResult>();

    // ----------------------------------------------------------
    //
    // 難易度調整用、パラメータはスクリプト内のstaticをいじって調整してください
    //
    // ----------------------------------------------------------

    static readonly List<float> WIN_LV_RATE_LIST = new List<float>()
    {
        1.5f,
        1.0f,
        0.82f,
        0.514f,
        0.6f,
        0.6f,
        0.66f,
        0.7f,
        0.8f,
        0.7f
    };

    /// <summary>
    /// Indexed by stage number minus one, like WIN_LV_RATE_LIST, which has the same ten entries;
    /// its count also sets which stage is last.
    /// </summary>
    static readonly List<int> GOAL_PLAY_COUNT_LIST = new List<int>()
    {
        2,
        3,
        5,
        8,
        12,
        24,
        50,
        110,
        230,
        456,
    };

    void Start()
    {
        PlayNextAction(PlayGame);
    }

    /// <summary>
    /// リザルト出力用データ
    /// </summary>
    TotatlResult _totalResult;

    /// <summary>
	/// ゲーム
    /// </summary>
    void PlayGame()
    {
        StageResult currentStageResult = new StageResult();
        currentStageResult.PlayCount = _currentPlayCount;
        currentStageResult.StartLv = _currentPlayerLv;

		// ザコキャラのレベル計算
		int zakoLv2 = (int)Math.Min(_currentBossLv * ZAKO2_LV_RATE, _currentBossLv - 1);
        // Example: boss level 3 gives minion levels min(2.1, 2) = 2 and min(1.8, 1) = 1.
        int zakoLv1 = (int)Math.Min(_currentBossLv * ZAKO1_LV_RATE, _currentBossLv - 2);

		// レベルが1の時は1にする
		zakoLv2 = Math.Max(1, zakoLv2);
        zakoLv1 = Math.Max(1, zakoLv1);

        int bossKillCoin = 0;
		// 敵とのレベル差と勝利レベル率から勝利時の倒した能力値計算
		if (_currentPlayerLv > _currentBossLv * WIN_LV_RATE_LIST[_stageNo - 1]
			|| _currentBossLv * WIN_LV_RATE_LIST[_stageNo - 1] - _currentPlayerLv <= 3)
        {
            // The boss is beaten when the player is above boss level times the stage rate, or at
            // most 3 below it. At stage 1 with boss 3 the threshold is 4.5, so level 1 loses (3.5
            // below) and level 3 wins 3 × 20 × 3 = 180 coins.
            bossKillCoin = _currentBossLv * 20 * 3;
        }

        // 雑魚敵撃破時の能力値計算
        int zakoCoin = (zakoLv1 + zakoLv2) / 2 * 5 * 20;

        // 経験値増加率はプレイヤーのレベルが雑魚敵1体目のレベルに達した時は
        // 1、1体目に達するまでの経過から逆算
        float growBonusRate = 0.5f;
        // The bonus rises linearly from 0.5 at the starting level toward 1 and is capped at 1.
        // Example: first play of stage 1 averages (1+2)/2 = 1 by integer division, giving 100
        // coins, and a 0.5 bonus makes 150.
        if (zakoLv2 > _initialPlayerLv)
        {
            growBonusRate += (1.0f - growBonusRate) * (_currentPlayerLv - _initialPlayerLv) / (zakoLv2 - _initialPlayerLv);
        }
        growBonusRate = Math.Min(1.0f, growBonusRate);

        zakoCoin += (int)(zakoCoin * growBonusRate);

        int rewardCoin = 0;

        // Plays are counted from 0, so this bonus lands on the 4th, 8th and later plays and pays
        // 3.5 times that play's boss and minion coins.
        if ((_currentPlayCount + 1) % 4 == 0)
        {
            rewardCoin = (int)((bossKillCoin + zakoCoin) * 3.5f);
        }

        _hasMoney += bossKillCoin + zakoCoin + rewardCoin;

        int lvUpBorder = _currentPlayerLv * 50;
        // Each level costs 50 times the current level. Example: 150 coins at level 1 pay 50 and
        // then 100, leaving level 3 with 0 coins.
        while (_hasMoney >= lvUpBorder)
        {
            _hasMoney -= lvUpBorder;
            _currentPlayerLv++;
            lvUpBorder = _currentPlayerLv * 50;
        }

        currentStageResult.EndLv = _currentPlayerLv;
        _stageResultList.Add(currentStageResult);

		// 計算用プレイ数加算
        _currentPlayCount++;

        // Plays repeat until a boss win, so a boss the player can never beat repeats them
        // without end.
        if (bossKillCoin != 0)
        {
            StageClear();
        }
        else
        {
            PlayNextAction(PlayGame);
        }

    }

    /// <summary>
    /// ステージクリア
    /// </summary>
    void StageClear()
    {
        int goalPlayCount = GOAL_PLAY_COUNT_LIST[_stageNo - 1];

        _totalResult = new TotatlResult();
        _totalResult.BossLv = _currentBossLv;
        _totalResult.ZakoLv1 = (int)Math.Min(_currentBossLv * ZAKO1_LV_RATE, _currentBossLv - 2);
        _totalResult.ZakoLv2 = (int)Math.Min(_currentBossLv * ZAKO2_LV_RATE, _currentBossLv - 1);
        _totalResult.InitialPlayerLv = _initialPlayerLv;
        _totalResult.EndPlayerLv = _currentPlayerLv;
        _totalResult.GoalPlayCount = goalPlayCount;
        _totalResult.PlayCount = _currentPlayCount;
        _totalResult.HasMoney = _hasMoney;

        // Clearing in fewer plays than the goal means the boss is too weak, so the boss is raised
        // by the current step and the stage is replayed from its starting level and coins.
        if (_currentPlayCount == 0 || goalPlayCount > _currentPlayCount)
        {
            _beforePlayCount = _currentPlayCount;
            _currentPlayCount = 0;
            _currentBossLv += (int)Mathf.Pow(10, _bossLvAddDigit - 1);

            _currentPlayerLv = _initialPlayerLv;
            _hasMoney = _initialMoney;
            _stageResultList.Clear();
            PlayNextAction(PlayGame);
            return;
        }
        else if (_bossLvAddDigit != 1)
        {
            // The goal was met with a coarse step, so the search goes back one step and continues
            // with a step ten times smaller. Example: a step of 10 that passes at 31 returns to
            // 21, retries it, and then climbs 22, 23 and on.
            _currentBossLv -= (int)Mathf.Pow(10, _bossLvAddDigit - 1);
            _bossLvAddDigit--;
            _currentPlayCount = 0;

            _currentPlayerLv = _initialPlayerLv;
            _hasMoney = _initialMoney;
            _stageResultList.Clear();
            PlayNextAction(PlayGame);
            return;
        }

        // Reached only with a step of 1, so the recorded boss level is the first at that step
        // whose play count met the goal.
        _totalResultList.Add(_totalResult);

        OutPutStageResult();
        _stageResultList.Clear();

        if (_stageNo == GOAL_PLAY_COUNT_LIST.Count)
        {
            OutPutTotalResult();
        }
        else
        {
            _stageNo++;
            // Player level and coins carry into the next stage, and the boss search restarts at 1
            // with a step sized by the player's digit count. Example: level 57 gives digit 2 and
            // steps of 10.
            _currentPlayerLv = _totalResult.EndPlayerLv;
            _initialPlayerLv = _currentPlayerLv;
            _initialBossLv = 1;
            _currentBossLv = _initialBossLv;
            _bossLvAddDigit = _initialPlayerLv.ToString().Length;

            _initialMoney = _totalResult.HasMoney;

            _currentPlayCount = 0;
            _beforePlayCount = 0;

            PlayNextAction(PlayGame);
        }
    }

    /// <summary>
	/// 全体の結果出力
    /// </summary>
    void OutPutTotalResult()
    {
        string readBuffer = "" +
        "BossLv," +
        "ZakoLv1," +
        "ZakoLv2," +
        "InitialPlayerLv," +
        "EndPlayerLv," +
        "GoalPlayCount," +
        "PlayCount";
        foreach (var total in _totalResultList)
        {
            readBuffer += "\n";
            readBuffer += "" +
            total.BossLv + "," +
            total.ZakoLv1 + "," +
            total.ZakoLv2 + "," +
            total.InitialPlayerLv + "," +
            total.EndPlayerLv + "," +
            total.GoalPlayCount + "," +
            total.PlayCount + ",";
        }

        readBuffer += "\n\n";
        // These literals only label the output. PlayGame keeps its own copies of 50, 20, 3 and
        // 3.5, so both places must be edited together.
        readBuffer += "GrowCoin," + 50 + ",EnemyCoin," + 20 + ",";
        readBuffer += "BossCoin," + 3 + ",RewardCoin," + 3.5f;

        string totalResultFilePath = "ResultData/TotalResult.csv";
        // The path is relative to the working directory, and passing false overwrites any existing
        // file.
        var totalResultWriter = new StreamWriter(totalResultFilePath, false);
        totalResultWriter.WriteLine(readBuffer);
        totalResultWriter.Flush();
        totalResultWriter.Close();
        return;
    }

    /// <summary>
	/// ステージごとの結果出力
    /// </summary>
    void OutPutStageResult()
    {
        string readBuffer = "PlayCount,StartLv,EndLv";
        foreach (var result in _stageResultList)
        {
            readBuffer += "\n";
            readBuffer += result.PlayCount + "," + result.StartLv + "," + result.EndLv;
        }

        string filePath = "ResultData/StageNo" + _stageNo + "_BossLv" + _currentBossLv + ".csv";

        StreamWriter sw = new StreamWriter(filePath, false);
        sw.WriteLine(readBuffer);
        sw.Flush();
        sw.Close();

        return;

    }

    Action _nextAction;
    bool _isPlaying;

    // The next action runs from this loop once the current one returns, so long searches don't
    // nest a call for each play.
    void PlayNextAction(Action nextAction)
    {
        _nextAction = nextAction;
        if (_isPlaying) return;
        _isPlaying = true;
        while (_nextAction != null)
        {
            var action = _nextAction;
            // Cleared before each call, so the loop stops when an action schedules nothing, as
            // StageClear does after OutPutTotalResult.
            _nextAction = null;
            action();
        }
        _isPlaying = false;
    }
}
