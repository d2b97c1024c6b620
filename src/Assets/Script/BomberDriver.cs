using UnityEngine;

// Flies a bomber straight over its target at a steady height, then away until it leaves the map
public class BomberDriver : MonoBehaviour {

	public Vector3 direction;
	public float speed = 40f;
	public float leaveDistance = 300f;

	private float distance;

	public void fly (Vector3 start, Vector3 target)
	{
		direction = target - start;
		direction.y = 0;
		distance = direction.magnitude + leaveDistance;
		direction = direction.normalized;
		transform.position = start;
	}

	void FixedUpdate ()
	{
		if (distance > 0)
		{
			transform.position += direction * speed * Time.fixedDeltaTime;
			distance -= speed * Time.fixedDeltaTime;
			if (distance <= 0)
			{
				Destroy (gameObject);
			}
		}
	}
}
