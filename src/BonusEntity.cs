/*
 * Pickup that despawns to the "BonusEntity" pool when it touches an object tagged Player, then
 * runs the onPlaySFX hook. Its movement rises, slows under Y_ACCELERATION and drifts sideways at a
 * random rate set per instance.
 */
using UnityEngine;

public class BonusEntity : AIEntity {
	//==========================================================
    public float INIT_Y_SPEED = 0.2f;
    public float Y_ACCELERATION = -1;
	private float m_xSpeed ;
	private float m_ySpeed ;
	private float m_yAcceleration;
	
	//==========================================================
	public float DRAW_SPEED = 1.6f;

    public virtual void onGetBonus() { }

    public override void init()
    {
        base.init();
		m_xSpeed = Random.Range(-0.15f, 0.15f);
		m_ySpeed = Random.Range(INIT_Y_SPEED, INIT_Y_SPEED*1.5f);
    }

    public override void onCollide(GameObject collider, Vector3 contactPos)
    {
        if (collider.tag == "Player")
        {
			despawn("BonusEntity", transform);
            onPlaySFX();
        }
    }
	
	protected virtual void onPlaySFX()
	{
	}
	
	protected override bool checkOutOfBounds()
	{
		return false;
	}
	
	protected virtual void onMove()
	{
		//上升
		setVelocity(Vector3.up);
		transform.position = getNextPos(m_ySpeed);
		// With INIT_Y_SPEED 0.2 and Y_ACCELERATION -1, m_ySpeed starts in [0.2, 0.3) and turns
		// negative after at most about 0.3 seconds, so the pickup then falls.
		m_ySpeed += Time.deltaTime * Y_ACCELERATION;
		//左右摇摆
		setVelocity(Vector3.left);
		transform.position = getNextPos(m_xSpeed);
	}

    void Update()
    {
        onUpdate();
    }
}
