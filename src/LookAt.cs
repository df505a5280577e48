/*
 * Turns an observer about z so that its local down axis, -up, points at a target Transform or a
 * fixed position, either at once or eased over each update. The observer's facing is saved as the
 * look-at or the velocity direction, depending on the current mode. switchToVelocityDir and
 * switchToLookAtDir snap the rotation back to the saved direction.
 */
using UnityEngine;

/// helper class to rotate from a Transform/Position 
public class LookAt
{
	
	Vector3 m_velocityDir = Vector3.down;
	Vector3 m_lookAtDir = Vector3.down;
	
	
	/// <summary>
	/// Chooses which saved direction update overwrites; both init overloads reset it to velocity
	/// mode.
	/// </summary>
	bool m_isLookAtDir = false;
	
	float m_directionTweenFactor = 1;
	bool m_correctDirectionImmediately = false;
	
	Transform m_observer;
	Transform m_target;
	
	Vector3 m_targetPosition;
	
	public void init(Transform observer, Transform target, float directionTweenFactor, bool correctDirectionImmediately)
	{
		m_observer = observer;
		m_target = target;
		m_directionTweenFactor = directionTweenFactor;
		m_correctDirectionImmediately = correctDirectionImmediately;
		
		m_isLookAtDir = false;
	}
	
	public void init(Transform observer, Vector3 target, float directionTweenFactor, bool correctDirectionImmediately)
	{
		m_observer = observer;
		m_target = null;
		m_targetPosition = target;
		m_directionTweenFactor = directionTweenFactor;
		m_correctDirectionImmediately = correctDirectionImmediately;
		
		m_isLookAtDir = false;
	}
	
	
	public float getDirTweenFactor()
	{
		return m_directionTweenFactor;
	}
	
	public void setDirTweenFactor( float factor )
	{
		m_directionTweenFactor = factor;
	}
	
	
	public void switchToVelocityDir()
	{
		m_observer.rotation = Quaternion.FromToRotation(Vector3.down, m_velocityDir);
		m_isLookAtDir = false;
	}
	
	public void switchToLookAtDir()
	{
		m_observer.rotation = Quaternion.FromToRotation(Vector3.down, m_lookAtDir);
		m_isLookAtDir = true;
	}
	
	public void update()
	{
		// A Transform target wins; the Vector3 init clears it, so the latest init decides.
		Vector3 toTargetDir = ( (m_target != null? m_target.position : m_targetPosition) - m_observer.position);
		
		if (m_correctDirectionImmediately)
		{
			m_observer.rotation = Quaternion.FromToRotation(Vector3.down, toTargetDir.normalized) ;
		}
		else
		{
			float deltaFactor = Time.deltaTime * m_directionTweenFactor;
			// Moves a deltaTime × factor share of the way from the current facing toward the
			// target. For example, factor 5 at 0.02 s covers one tenth of the way per frame.
			Vector3 dir = Vector3.Lerp(-m_observer.up,toTargetDir.normalized,deltaFactor);
			m_observer.rotation = Quaternion.FromToRotation(Vector3.down, dir);
			
			//修改为只对z轴rotation进行插值变换：
			Vector3 euler = m_observer.rotation.eulerAngles;
			// Drops any x and y tilt that FromToRotation produced, so the observer stays flat in
			// the XY plane.
			m_observer.rotation = Quaternion.Euler(0,0,euler.z);
		}
		
		if ( m_isLookAtDir )
		{
			m_lookAtDir = -m_observer.up;
		}
		else
		{
			m_velocityDir = -m_observer.up;
		}
	}
	
}
