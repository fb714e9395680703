/*
 * Generic carousel that builds one prefab per data row under a centering grid, tracks the centered
 * entry and exposes its key. Awake clears the center's existing children. A subclass Start calls
 * CreateUI and then base Start, which hooks centering and, after a short delay, centers on the
 * entry whose key matches GetInitialCenterKey. Each centering updates the arrows and raises
 * onCeter, and Next and Prev move by entry number, which CreateUI makes equal to the list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectUI<PartsClass> : MonoBehaviour where PartsClass : SelectParts {
	[SerializeField] protected GameObject _center;
	UICenterOnChild _uiCenterOnChild;
	[SerializeField] protected GameObject _leftArrow;
	[SerializeField] protected GameObject _rightArrow;
	protected List<GameObject> _partsList = new List<GameObject> ();
    /// <summary>
    /// The event starts as an empty delegate, so raising it never needs a null check.
    /// </summary>
    System.Action onCetner = () => {
    };

    public event System.Action onCeter {
		add {
			onCetner += value;
		}
		remove {
			onCetner -= value;
		}
	}

    virtual protected void Awake()
    {
		_uiCenterOnChild = _center.GetComponent<UICenterOnChild> ();
		// The loop runs backwards because each removal shifts the indices of the later children.
		for(int i = _center.transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate (_center.transform.GetChild (i).gameObject) ;
        }
    }

    protected virtual void Start()
    {
		_uiCenterOnChild.onCenter += OnCeter;
        //Wait for first centering
        StartCoroutine(
			this.DelayMethod(0.001f, 
                () => {
		// If no entry's key matches, the carousel stays where the centering component placed it.
		var key = GetInitialCenterKey();
		foreach(GameObject gObj in _partsList ) {
			if(key == gObj.GetComponent<PartsClass>().GetKey())
				_uiCenterOnChild.CenterOn(gObj.transform) ; 
		}
			}));
    }

	protected virtual string GetInitialCenterKey()
	{
		return string.Empty;
	}

	protected virtual void CreateUI(List<BasicData.Detail> dataList,string prefabPath)
	{
		for(int i = 0;i<dataList.Count;i++){
			var obj = Instantiate(Resources.Load<GameObject>(prefabPath));
			obj.transform.parent = _center.transform;
			obj.transform.localScale = Vector3.one;
			// Index i becomes the part's No, so _partsList[No] is always that part, which
			// MoveNextParts and MovePrevParts rely on.
			var initializer = obj.GetComponent<PartsClass>();
			initializer.Init(i,dataList[i]);
			_partsList.Add(obj);
		}
		// The grid is enabled and repositioned once, after all entries exist, so they are laid out
		// together.
		_center.GetComponent<UIGrid>().enabled = true;
		_center.GetComponent<UIGrid>().Reposition ();
	}

    public virtual void UpdateAllUI()
    {
		foreach(GameObject gameObj in _partsList) {
			gameObj.GetComponent<PartsClass>().TargetActive = true;
			gameObj.GetComponent<PartsClass>().UpdateUI();
        }
    }

    public void HideAllTarget()
    {
		foreach(GameObject gameObj in _partsList) {
			gameObj.GetComponent<PartsClass>().TargetActive = false;
        }
    }

	virtual protected void OnCeter(GameObject centeredObject)
	{
		// Children that have no PartsClass component are ignored.
		if(centeredObject == null || centeredObject.GetComponent<PartsClass>() == null)
		{
			return;
		}
		// For example, with 3 entries, No 0 hides the left arrow and No 2 hides the right arrow.
		_leftArrow.SetActive(centeredObject.GetComponent<PartsClass>().No != 0);
		_rightArrow.SetActive(centeredObject.GetComponent<PartsClass>().No != _partsList.Count - 1);
		onCetner();
	}

	public virtual string GetSelectedPartsKey()
	{
		// This returns an empty string until something has been centered.
		if (_uiCenterOnChild.centeredObject == null) {
			return string.Empty;
		}
		return _uiCenterOnChild.centeredObject.GetComponent<PartsClass>().GetKey ();
	}

	public virtual void MoveNextParts()
	{
		int no = _uiCenterOnChild.centeredObject.GetComponent<PartsClass>().No;
		// Steps stop at the ends of the list, so Next on the last entry does nothing.
		if(no < _partsList.Count - 1 ){
			_uiCenterOnChild.CenterOn(_partsList[no + 1].transform);
        }
    }

	public virtual void MovePrevParts()
	{
		int no = _uiCenterOnChild.centeredObject.GetComponent<PartsClass>().No;
		if(no > 0 ){
				_uiCenterOnChild.CenterOn(_partsList[no - 1].transform);
		}
	}
}
