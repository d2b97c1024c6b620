/*
 * Moves a pooled shell in a straight line from start to end over the given time, with one Lerp
 * step per FixedUpdate. On arrival it deals 1 damage to its target rocket if that rocket can still
 * be attacked, then hides itself. Hiding moves the shell to the shared hide position and disables
 * the component, so an idle shell runs no FixedUpdate until the launcher enables it again.
 */
using UnityEngine;

public class AegisShell : MonoBehaviour {

	public float speed = 200;

    Rocket targetRocket;
	Vector3 startPos;
	Vector3 endPos;
	float fireTime;
	float fireTimer;
    Vector3 hidePos = Config.BULLET_HIDE_POSITION;

	public void Awake () 
	{
	}

	// Use this for initialization
	public void Start () 
	{

	}
	
	// Update is called once per frame
	public void FixedUpdate () 
	{
        if (fireTimer > 0)
		{
			transform.position = Vector3.Lerp (startPos, endPos, (fireTime - fireTimer) / fireTime);
			fireTimer -= Time.fixedDeltaTime;
		}
		else
		{
            explode();
		}
	}

    public void setTargetRocket(Rocket input)
	{
		targetRocket = input;
	}

	public void fire(Vector3 start, Vector3 end,float timeInput)
	{
		startPos = start;
		endPos = end;
		fireTime = timeInput;
		fireTimer = fireTime;
		transform.LookAt (end);
	}

    public void explode()
    {        
		if (targetRocket && targetRocket.canBeAttacked())
        {
			targetRocket.getDamage (1);
        }
		targetRocket = null;

		hide();
	}

	public void hide()
	{
		transform.position = hidePos;
		enabled = false;
    }
}
