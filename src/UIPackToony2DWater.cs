/*
 * Serializable holder for a water object's move speed, RectTransform and original local position.
 */
using UnityEngine;

[System.Serializable]
public class UIPackToony2DWater {
	public float m_MoveSpeed;
	public GameObject m_Water;
	public RectTransform m_RectTransform;
	public Vector2 m_OriginalLocalPos;
}
