/*
 * Serializable holder for a cloud's move speed, RectTransform and original local position.
 */
using UnityEngine;

[System.Serializable]
public class UIPackToonyCloud {
	public float m_MoveSpeed;
	public RectTransform m_RectTransform;
	public Vector2 m_OriginalLocalPos;
}
