/*
 * Drifts background clouds from right to left, using the child objects as a reusable pool. Three
 * clouds are placed at random x positions at start. After that, Update takes another cloud from
 * the pool every SPAN seconds. A cloud returns to the pool when its move tween finishes, and
 * spawning pauses while the pool is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudUnit : MonoBehaviour
{
	private const float SPAN=6f;//雲生成の間隔
	/// <summary>
	/// This starts at 0, so the first Update already spawns a cloud, if the pool has one.
	/// </summary>
	private float _limit;
	private List<GameObject> _cloudList=new List<GameObject>();
	// Use this for initialization
	void Awake ()
	{
		foreach (Transform child in this.transform) {
			_cloudList.Add(child.gameObject);
			child.gameObject.SetActive(false);
		}
		for(var i=0;i<3;i++){
			SetNewCloud(true);
		}
	}
	
	private GameObject GetRandomCloud(){
		// The cloud is removed from the pool while it is on screen, so the same object cannot be
		// handed out twice.
		var cloud=_cloudList[Random.Range(0,_cloudList.Count)];
		_cloudList.Remove (cloud);
		cloud.SetActive (true);
		var scale=Random.Range(0.3f,0.8f);//ランダムな大きさで生成
		cloud.transform.localScale = new Vector3 (scale, scale, scale);
		// Smaller clouds get higher depth values: scale 0.5 gives 200 and scale 0.8 gives 125.
		cloud.GetComponent<UISprite> ().depth = (int)(100/scale);//大きさに応じて表示階層を変える
		
		return cloud;
	}
	
	private void SetTween(GameObject target){
		var tweenScale = target.GetComponent<TweenScale> ();
		tweenScale.from=target.transform.localScale;
		// The scale tween's range is set from the current scale up to 1.4 times that scale.
		tweenScale.to=tweenScale.from * Random.Range (1f, 1.4f);
		
		var position = target.transform.localPosition;
		position.x = -600;
		// The travel time is a float from 20 to 40 s, so clouds move at different speeds.
		var tween=TweenPosition.Begin(target,Random.Range(20,40f),position);
		// On arrival the cloud is hidden and put back into the pool for a later SetNewCloud.
		EventDelegate.Set (tween.onFinished, () => {
			target.SetActive(false);
			_cloudList.Add(target);
		});
	}
	
	private void SetNewCloud(bool isInitial){
		var cloud= GetRandomCloud();
		cloud.transform.setLocalPositionY (Random.Range (100f, 500f));
		cloud.transform.setLocalPositionX (600f);
		if (isInitial) {
			// Initial clouds start partway across the screen so the sky is not empty at start.
			// Later clouds enter from x = 600.
			cloud.transform.setLocalPositionX (Random.Range (0f, 400f));
		}
		SetTween (cloud);
	}
	
	// Update is called once per frame
	void Update ()
	{
		_limit -= Time.deltaTime;
		if (_limit > 0 || _cloudList.Count==0) {
			return;
		} 
		_limit = SPAN;
		
		SetNewCloud (false);
	}
}
