/*
 * Base for on-screen status panels that follow a Character. Init binds the character, caches the
 * cameras on first use and subscribes to the character's damage and release events. Damage spawns
 * a damage label with a subclass hook for placement, death shrinks the panel and release destroys
 * it. AdjustPostion maps a world point from the main camera onto the UI camera's plane.
 */
using UnityEngine;

public class StatusUI : MonoBehaviour
{
	protected Character _character;

	Camera _mainCamera;
	Camera _uiCamera;

	public virtual void Init(Character character)
	{
		_character = character;

		gameObject.SetActive(true);

		// Cameras are found once and kept across later Init calls. This requires an object tagged
		// "UICamera".
		if(_mainCamera == null)
		{
			_mainCamera = Camera.main;
			_uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>(); 
		}

		transform.localScale = Vector3.one;
		_character.OnDamage += OnDamage;
		_character.OnRelase += OnRelase;
	}

	void OnRelase()
	{
		Destroy(gameObject);
	}

	protected virtual void OnDie()
	{
		var ts = gameObject.AddComponent<TweenScale>();
		ts.duration = 0.5f;
		ts.to = Vector3.zero;
	}

	void OnDamage(int damage, bool isDie)
	{
		// Death handling runs before the damage label is spawned.
		if (isDie)
		{
			OnDie();
		}

		var damageLabelObject = Instantiate(Resources.Load("Prefabs/UI/DamageLabel") as GameObject);
		// The label shares the panel's parent and takes its world position, so it is not scaled or
		// removed along with the panel.
		damageLabelObject.transform.SetParent(transform.parent, false);
		damageLabelObject.transform.position = this.transform.position;
		damageLabelObject.GetComponent<DamageLabel>().Init(damage);
		AdjustDamageLabel(damageLabelObject);
	}

	protected virtual void AdjustDamageLabel(GameObject damageLabel) { }

	//
	// UTILITY
	//

	protected void AdjustPostion(Vector3 targetPosition)
	{
		// World to viewport on the game camera, then viewport back to world on the UI camera, with
		// z flattened onto the UI plane.
		Vector3 pos = _mainCamera.WorldToViewportPoint(targetPosition);
		Vector3 offset = _uiCamera.ViewportToWorldPoint(pos);
		offset.z = 0;

		transform.position = offset;
	}
}
