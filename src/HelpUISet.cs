/*
 * Runs a paged help carousel whose pages are the existing children of the center object. Awake
 * collects the pages, lays them out with the grid, hooks the center callback, and refreshes the
 * arrows and the page counter. The Next and Prev buttons step the centering one page at a time.
 * Leaving goes to the game UI while the first-game flag is set, and to the result UI otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpUISet : UISet
{
	[SerializeField] private GameObject _center;
	private UICenterOnChild _uiCenterOnChild;
	[SerializeField] private UILabel _pageNoLabel;
	[SerializeField] protected GameObject _leftArrow;
	[SerializeField] protected GameObject _rightArrow;
	private List<GameObject> _helpList = new List <GameObject> ();
	[SerializeField] private List<TweenPosition> _openTweenPositionList;
	[SerializeField] private List<TweenPosition> _closeTweenPositionList;

	private void Awake()
	{
		foreach(Transform tf in _center.transform) _helpList.Add(tf.gameObject);

		_uiCenterOnChild = _center.GetComponent<UICenterOnChild> ();
		_center.GetComponent<UIGrid>().enabled = true;
		_center.GetComponent<UIGrid>().Reposition ();
		_uiCenterOnChild.onCenter += OnCeter;
		// This is called once by hand so the arrows and label match whatever is already centered
		// at startup; a null centered object leaves them unchanged.
		OnCeter(_uiCenterOnChild.centeredObject);

		foreach(var tween in _openTweenPositionList) tween.enabled = false;
		foreach(var tween in _closeTweenPositionList) tween.enabled = false;
    }

	private void Start()
	{
		SingletonMonoBehaviour<BGMManager>.Instance.ChangePitch(1.0f);
		SingletonMonoBehaviour<BGMManager>.Instance.PlayBGM("BGM_Result",0.9f);
	}

	public override void Open()
	{
		gameObject.SetActive(true);
		PlayTweenPosition(_openTweenPositionList,0.5f);
	}

	public override void Close(System.Action open)
	{
		float tweenTime = 0.2f;
		PlayTweenPosition(_closeTweenPositionList,tweenTime);
		StartCoroutine(this.DelayMethod(tweenTime,()=>{
			open();
			gameObject.SetActive(false);
		}));
	}

	virtual protected void OnCeter(GameObject centeredObject)
	{
		if(centeredObject == null) return;
		// Page objects must be named by their zero-based index, because the name is parsed as the
		// page number. For example, with 4 pages, centering child "2" shows both arrows and the
		// label "3/4".
		var no = int.Parse(centeredObject.name);
		_leftArrow.SetActive(no != 0);
		_rightArrow.SetActive(no != _helpList.Count - 1);
		_pageNoLabel.text = (no + 1).ToString() + "/" + _helpList.Count.ToString();
	}

	public void ToResult()
	{
		// GameUISet.Open calls FinishFirstGame, so this branch is taken only until a game has been
		// opened.
		if(SingletonMonoBehaviour<SettingDataManager>.Instance.IsFirstGame())
		{
			SingletonMonoBehaviour<BGMManager>.Instance.FadeOutBGM(0.4f);
			SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.GameUI);
		}else{
			SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.ResultUI);
		}
	}

	public virtual void MoveNextParts()
	{
		// The index again comes from the centered object's name, and it is checked against the
		// page count, so Next on the last page does nothing.
		int no = int.Parse(_uiCenterOnChild.centeredObject.name);
		if(no < _helpList.Count - 1 )
			_uiCenterOnChild.CenterOn(_helpList[no + 1].transform);
    }

	public virtual void MovePrevParts()
	{
		int no = int.Parse(_uiCenterOnChild.centeredObject.name);
		if(no > 0 )
			_uiCenterOnChild.CenterOn(_helpList[no - 1].transform);
	}

	public override UIType GetUIType()
	{
		return UIType.HelpUI;
	}
}
