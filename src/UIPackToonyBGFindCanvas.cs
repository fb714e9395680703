/*
 * Gives the Canvas on this GameObject a world camera from the Ignore Raycast layer. Awake and
 * Start fetch the Canvas if it is not cached yet. Awake, Start and Update call FindCamera while
 * worldCamera is null, so the scene search repeats every frame until it finds a match.
 */
using UnityEngine;

public class UIPackToonyBGFindCanvas : MonoBehaviour 
{
	private Canvas m_Canvas;
	// Use this for initialization
	void Awake () 
	{
		if (m_Canvas == null) 
		{
			m_Canvas = gameObject.GetComponent<Canvas> ();
		}
		
		//  Ignore Raycast layer
		if (m_Canvas != null && m_Canvas.worldCamera == null) 
		{
			FindCamera ();
		}
	}

	void Start () 
	{
		if (m_Canvas == null) 
		{
			m_Canvas = gameObject.GetComponent<Canvas> ();
		}
		
		//  Ignore Raycast layer
		if (m_Canvas != null && m_Canvas.worldCamera == null) 
		{
			FindCamera ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//  Ignore Raycast layer
		if (m_Canvas != null && m_Canvas.worldCamera == null) 
		{
			FindCamera ();
		}
	}

	private void FindCamera()
	{
		Camera[] InGameCameraArray = GameObject.FindObjectsOfType<Camera> ();
		for(int ii=0;ii<InGameCameraArray.Length;++ii)
		{
			// With several matches the last one in the array wins.
			if(InGameCameraArray[ii].gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
			{
				m_Canvas.worldCamera = InGameCameraArray[ii];
			}
		}
	}
}
