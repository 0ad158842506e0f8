//Stand-in for the 2D character controller asset: it moves its object, stops it on the top of a solid
//box, and passes the collision and trigger messages on as the events that Player listens to.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	public Vector3 velocity;
	public bool isGrounded;

	public event Action<RaycastHit2D> onControllerCollidedEvent;
	public event Action<Collider2D> onTriggerEnterEvent;
	public event Action<Collider2D> onTriggerExitEvent;

	/// <summary>
	/// Shifts the object by deltaMovement. Moving down onto the top of an active, non-trigger box
	/// whose width holds the object's centre, it stops there and is grounded.
	/// </summary>
	public void move(Vector3 deltaMovement)
	{
		Vector3 start = transform.position;
		Vector3 end = start + deltaMovement;
		float halfHeight = GetComponent<Collider2D>().size.y / 2f;
		isGrounded = false;

		if (deltaMovement.y < 0f)
		{
			foreach (GameObject other in GameObject.sceneObjects)
			{
				Collider2D box = other.GetComponent<Collider2D>();
				if (!other.activeSelf || box == null || box.isTrigger)
					continue;

				Vector3 centre = other.transform.position;
				float top = centre.y + box.size.y / 2f;
				if (Math.Abs(end.x - centre.x) <= box.size.x / 2f && start.y - halfHeight >= top && end.y - halfHeight <= top)
				{
					end.y = top + halfHeight;
					isGrounded = true;
					if (onControllerCollidedEvent != null)
						onControllerCollidedEvent(new RaycastHit2D { normal = new Vector2(0f, 1f) });
				}
			}
		}

		transform.position = end;
		velocity = (end - start) / Time.deltaTime;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (onTriggerEnterEvent != null)
			onTriggerEnterEvent(col);
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (onTriggerExitEvent != null)
			onTriggerExitEvent(col);
	}
}
