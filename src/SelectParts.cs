/*
 * Base for one entry of a selection carousel. It spawns a 3D model under the character camera from
 * CommonUIManager and, every LateUpdate, keeps the model pinned over the entry's marker sprite.
 * Init must run first, because it sets the cameras, the data row and the model that every later
 * call uses. Subclasses supply the model path, key, selectability and labels, and UpdateUI
 * refreshes the label, position and tint together.
 */
using UnityEngine;

public class SelectParts : MonoBehaviour {
    protected int _no;
    [SerializeField] protected GameObject _characterPoint;
    protected GameObject _targetCharacter;
    protected Camera _characterUICamera;
    protected Camera _uiCamera;
    protected BasicData.Detail _detail;

    public int No { get{ return _no; } }

    public bool TargetActive
    {
        set
        {
            _targetCharacter.SetActive(value);
        }
    }

    public virtual void Init(int no,BasicData.Detail detail)
    {
        _detail = detail;
        _characterUICamera = SingletonMonoBehaviour<CommonUIManager>.Instance.PriorToUICamera;
        _uiCamera = SingletonMonoBehaviour<CommonUIManager>.Instance.UICamera;
        _no = no;
        // Subclasses must override GetTargetCharacterPath to return a loadable resource path,
        // because the base returns an empty string.
        _targetCharacter = Instantiate(Resources.Load<GameObject>(GetTargetCharacterPath()));
        _targetCharacter.SetLayer(12,true);
        // Parenting the model to the character camera makes the rotation and scale below relative
        // to that camera.
        _targetCharacter.transform.parent = _characterUICamera.transform;
        _targetCharacter.transform.localRotation = Quaternion.Euler(0,130,0);
        var characterScale = 0.29f;
        _targetCharacter.transform.localScale = new Vector3(characterScale,characterScale,characterScale);
		// The marker is hidden by default; StageSelectParts shows it again for locked stages.
		_characterPoint.GetComponent<UISprite>().enabled = false;
    }

	protected virtual string GetTargetCharacterPath()
	{
		return string.Empty;
	}

    protected virtual void LateUpdate()
    {
        UpdateTagertPosition();
    }

    public virtual void UpdateUI()
    {
		UpdateLabel();
        UpdateTagertPosition();
        UpdateTagertColor();
    }

	protected virtual void UpdateLabel()
	{
	}

    protected virtual void UpdateTagertPosition()
    {
        // The marker is projected from the UI camera into viewport space and back out through the
        // character camera at a fixed depth of 5, which lines the model up over the marker on
        // screen.
        var vp = _uiCamera.WorldToViewportPoint(_characterPoint.transform.position);
        vp.z = 5f; //z方向の値を設定
        _targetCharacter.transform.position = _characterUICamera.ViewportToWorldPoint(vp);
        _targetCharacter.transform.addLocalPositionY(-0.13412765f);//原点の関係上、目安のため少し下にあげています。
    }

    protected virtual void UpdateTagertColor()
    {
		// The model is tinted white when selectable and black otherwise; the base CanSelectTarget
		// returns false.
		_targetCharacter.SetMaterialColor(CanSelectTarget()?Color.white:Color.black,true);
    }

    protected virtual bool CanSelectTarget()
    {
        return false;
    }

    public virtual string GetKey()
    {
        return string.Empty;
    }
}
