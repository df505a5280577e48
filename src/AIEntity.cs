/*
 * Moves and turns a 2D entity in the XY plane on top of the inherited Actor lifecycle. init draws
 * any random speeds and starts player tracking. onUpdate then turns toward the player through a
 * LookAt helper and spins the entity about z each frame. Subclasses call getNextPos and
 * getNextAngle to step m_velocity and m_angle by frame time, and createExplode spawns pooled
 * effects.
 */
using UnityEngine;
using PathologicalGames;



public class AIEntity : Actor
{
	//=======================自动旋转==========================
	public bool ROTATE = false;
	public float ANGULAR_SPEED = 1;
	
	public bool RANDOM_ANGULAR_SPEED = false;
	public float RANDOM_ANGULAR_SPEED_MIN = 0.5f;
	public float RANDOM_ANGULAR_SPEED_MAX = 1.5f;
	
	
	//=========================方向/位置==========================
	public bool CORRECT_DIRECTION_IMMEDIATELY = true;
	public float DIRECTION_TWEEN_FACTOR = 5;
	
	//方向追踪
	public bool AIM_TO_PLAYER = false;
	
	//速度
	public float SPEED = 0.5f;
	
	public bool RANDOM_SPEED = false;
	public float RANDOM_SPEED_MIN = 0.06f;
	public float RANDOM_SPEED_MAX = 0.5f;
	
	//========================================================
	public bool LOOK_AT_PLAYER = false;
	/// <summary>
	/// Z rotation in degrees, shared by setAngle, getNextAngle and onUpdate.
	/// </summary>
	protected float m_angle = 0;
	protected Transform m_player;
	
	//超出屏幕区域监测
	public float SCREEN_BOUNDS_BUFFER_SIZE = 10;
	
	
	protected LookAt m_lookAt = new LookAt();
	
	/// <summary>
	/// Direction of travel, which setVelocity does not normalize. Its length scales each step, so a
	/// genRandomDirection result shorter than one moves the entity slower.
	/// </summary>
	protected Vector3 m_velocity = Vector3.up;
	
	
	public void setSpeed(float s)
	{
		SPEED = s;
	}
	
	public void setVelocity(Vector3 v)
	{
		m_velocity = v;
	}
	
	public void setAngle( float a )
	{
		m_angle = a;
		transform.rotation = Quaternion.Euler(0,0,m_angle);
	}
	
	public void setVelocityTo( Vector3 pos)
	{
		Vector3 dir = pos - transform.position;
		m_velocity = dir.normalized;
	}
	
	public virtual void onDeactive()
	{
	}
	
	public override void init()
	{
		base.init();
		
		if ( LOOK_AT_PLAYER )
		{
			setLookAtPlayer();
		}
		
		if ( RANDOM_SPEED )
		{
			// Random values are drawn on each init and overwrite any value set earlier by setSpeed
			// or the inspector.
			SPEED = Random.Range(RANDOM_SPEED_MIN, RANDOM_SPEED_MAX);
		}
        
        if (RANDOM_ANGULAR_SPEED)
        {
            ANGULAR_SPEED = Random.Range(RANDOM_ANGULAR_SPEED_MIN, RANDOM_ANGULAR_SPEED_MAX);
        }
	}
	
	public override void onUpdate()
	{
		if ( LOOK_AT_PLAYER )
		{
			m_lookAt.update();
		}
		
		if ( ROTATE )
		{
			m_angle = getNextAngle();
			transform.localRotation = Quaternion.Euler(0,0,m_angle);
		}
	}
	
	
	protected virtual bool checkOutOfBounds()
    {
        return false;
    }
	
	protected void setPlayerAlias(Transform alias)
	{
		m_player = alias;
		setLookAtPlayer();
	}
	
	protected void setLookAtPlayer()
	{
		// LookAt keeps the m_player Transform as it is at this call, so setPlayerAlias initializes
		// it again when the target changes.
		m_lookAt.init(transform, m_player, DIRECTION_TWEEN_FACTOR, CORRECT_DIRECTION_IMMEDIATELY);
		LOOK_AT_PLAYER = true;
	}
	
	
	protected void genRandomDirection()
	{
		Vector2 d = Random.insideUnitCircle;
		m_velocity = new Vector3(d.x, d.y, 0);
	}
	
	
	protected Vector3 getNextPos()
	{
		return getNextPos(SPEED);
	}
	
	protected Vector3 getNextPos(float speed)
	{
		// Example: m_velocity (0,1,0), speed 0.5 and deltaTime 0.02 move the entity 0.01 times
		// UNIFORM_TIME_FACTOR along y.
		Vector3 velocity = m_velocity * speed * Time.deltaTime * UNIFORM_TIME_FACTOR;
		return transform.position + velocity;
	}
	
	protected float getNextAngle()
	{
		// The angle grows without wrapping, since Quaternion.Euler accepts any number of degrees.
		float w =  ANGULAR_SPEED * Time.deltaTime * UNIFORM_TIME_FACTOR;
		return m_angle + w;
	}

    //=========================工具方法===========================
    //此处为爆炸粒子特效的创建方法
    protected void createExplode(Transform explode, Vector3 pos, float zOffset)
    {
        // The effect is taken from the "Effect" pool. A PSRecycler2 takes priority; otherwise a
        // tk2dSpriteAnimator animation is played.
        Transform wrapper = spawn("Effect", explode, pos);
        PSRecycler2 recycler = wrapper.gameObject.GetComponent<PSRecycler2>();
        if (recycler != null)
        {
            recycler.init();
        }
        else
        {
	        tk2dSpriteAnimator sa = wrapper.gameObject.GetComponent<tk2dSpriteAnimator>();
	        if (sa != null)
	        {
	            sa.Play();
	        }
	    }
	
	    // Vector3.back is negative z, so a positive zOffset shifts the effect along negative z.
	    wrapper.position += Vector3.back * zOffset;
	
	    ParticleSystem ps = wrapper.gameObject.GetComponent<ParticleSystem>();
	    if (ps != null)
	    {
	        ps.Play();
	    }
	    else
	    {
	        // Without a root ParticleSystem, every direct child is expected to carry one.
	        for (int i = 0; i < wrapper.childCount; i++)
	        {
	            Transform ct = wrapper.GetChild(i);
	            ct.gameObject.GetComponent<ParticleSystem>().Play();
	        }
	    }
    }
	
	
}
