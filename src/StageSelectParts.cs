/*
 * One stage entry in the stage carousel, with the stage boss as its model and labels for the name,
 * score, best score, new record and locked state. Its key, model path and nickname come from
 * columns of the stage row. Its unlock and clear flags come from GameDataManager. UpdateLabel
 * compares the cached current stage key with its own key to choose between the just-played score,
 * a new-record label, or only the best score.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectParts : SelectParts {
    [SerializeField] UILabel _nameLabel;
    [SerializeField] UILabel _scoreLabel;
    [SerializeField] UILabel _bestScoreLabel;
    [SerializeField] UILabel _newRecordLabel;
    [SerializeField] UILabel _unreleasedLabel;

	protected override string GetTargetCharacterPath()
	{
		return "Prefabs/Character/Enemy/Boss/" + _detail.List[(int)StageData.Params.resourcePath];
	}

    public override void Init(int no,BasicData.Detail detail)
    {
		base.Init(no,detail);
		// This overrides the base rotation and mirrors the model on Z, keeping the base's uniform
		// scale on X and Y.
		_targetCharacter.transform.localRotation = Quaternion.Euler(0,50,0);
		var characterScaleX = _targetCharacter.transform.localScale.x;
		_targetCharacter.transform.localScale = new Vector3(characterScaleX,characterScaleX,-characterScaleX);
        // Init already fills in the labels, position and tint, so the entry looks right before any
        // UpdateAllUI call.
        UpdateUI();
    }

    /// <summary>
    /// Updates the UI.
    /// </summary>
	protected override void UpdateLabel()
	{
		base.UpdateLabel();
        _nameLabel.text = "？？？";
        if(Config.GetLanguageType() == LanguageType.English) _nameLabel.text = "???";
        // Locked stages keep the placeholder name; unlocked ones use the nickname column, or the
        // stage key itself in English.
        if(CanSelectTarget())
        {
            _nameLabel.text = _detail.List[(int)StageData.Params.safeNickname];
            if(Config.GetLanguageType() == LanguageType.English) _nameLabel.text = GetKey();
        }
        _nameLabel.text = "VS " + _nameLabel.text;

		// GameUISet.Close has already passed this score to UpdateHighScore for the current stage,
		// so the two values can be compared directly.
		int score = SingletonMonoBehaviour<GameManager>.Instance.Score;
		int bestScore = SingletonMonoBehaviour<GameDataManager>.Instance.LoadHighScore(GetKey());
		if(Config.GetLanguageType() == LanguageType.Japanese)
		{
			_scoreLabel.text = "スコア\n";
			_bestScoreLabel.text = "ベストスコア\n";
			_newRecordLabel.text = "新記録！\n";
		}
		else
		{
			_scoreLabel.text = "Score\n";
			_bestScoreLabel.text = "Best Score\n";
			_newRecordLabel.text = "New Record!\n";
		}
		_scoreLabel.text += score.ToString ()+"G";
		_bestScoreLabel.text += bestScore.ToString() + "G";
		_newRecordLabel.text += bestScore.ToString() + "G";
		// All the labels are hidden first so that each branch below enables only what it needs.
		_scoreLabel.enabled = false;
		_bestScoreLabel.enabled = false;
		_newRecordLabel.enabled = false;
		_unreleasedLabel.enabled = false;

		if(!CanSelectTarget())
		{
			_unreleasedLabel.enabled = true;
			return;
		}
		//リザルト画面で更新されたスコアで計算する
		if(SingletonMonoBehaviour<CacheManager>.Instance.CurrentStageKey == GetKey()){
			// A best score equal to this run's score counts as a new record. For example, score
			// 120 with best 120 shows only the new-record label, while score 80 with best 120
			// shows both labels.
			if(bestScore == score){
				_newRecordLabel.enabled = true;
            }else{
				_scoreLabel.enabled = true;
				_bestScoreLabel.enabled = true;
				// The best-score label is mirrored across the center from the score label.
				_bestScoreLabel.transform.setLocalPositionX(-_scoreLabel.transform.localPosition.x);
            }
		}else{
			_bestScoreLabel.enabled = true;
			_bestScoreLabel.transform.setLocalPositionX(0);
		}
	}

	protected override void UpdateTagertColor()
	{
		// Locked stages show the marker sprite instead of the model; unlocked ones are tinted
		// white once cleared and black before that.
		_characterPoint.GetComponent<UISprite>().enabled = !CanSelectTarget();
		_targetCharacter.SetActive(CanSelectTarget());
		_targetCharacter.SetMaterialColor(SingletonMonoBehaviour<GameDataManager>.Instance.LoadIsClearStage(GetKey()) ? Color.white : Color.black,true);
	}

	protected override bool CanSelectTarget()
	{
		return SingletonMonoBehaviour<GameDataManager>.Instance.LoadCanSelectStage(GetKey());
	}

	public override string GetKey()
	{
		return _detail.List[(int)StageData.Params.key];
	}
}
