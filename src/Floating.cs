/*
 * Produces two independent back-and-forth offsets, advanced by onUpdate each frame and read
 * through getFloatingX and getFloatingY. The horizontal one stays within about ±5 at 5 units per
 * second, the vertical one within about ±1 at 1.5 units per second. init must run first, because
 * both enable flags start false.
 */
using UnityEngine;

public class Floating
{
	bool m_canFloatH;
	bool m_canFloatV;
	float m_floatVRange;
	float m_floatHRange;
	float m_floatHSpeed;
	float m_floatVSpeed;
	float m_floatHValue;
	float m_floatVValue;
	bool m_floatHRightForward;
	bool m_floatVUpward;
	
	
	public void init()
	{
		m_canFloatH = true;
		m_canFloatV = true;
		m_floatHRange = 5;
		m_floatVRange = 1;
		m_floatHSpeed = 5;
		m_floatVSpeed = 1.5f;
		
		reset();
	}
	
	public void reset()
	{
		m_floatHValue = 0;
		m_floatVValue = 0;
	}
	
	public float getFloatingX()
	{
		return m_floatHValue;
	}
	
	public float getFloatingY()
	{
		return m_floatVValue;
	}
	
	public bool onUpdate()
	{
		//左右摇摆
		float len;
		if ( m_canFloatH )
		{
			len = Time.deltaTime * m_floatHSpeed;
			if ( m_floatHRightForward )
			{
				m_floatHValue += len;
				// The direction flips only after the value passes the range, so it overshoots by
				// up to one frame's step. From 0 it first moves negative, because the direction
				// flag starts false.
				if ( m_floatHValue > m_floatHRange )
				{
					m_floatHRightForward = !m_floatHRightForward;
				}
			}
			else
			{
				m_floatHValue -= len;
				if ( m_floatHValue < -m_floatHRange )
				{
					m_floatHRightForward = !m_floatHRightForward;
				}
			}
		}
		
		//上下浮动
		if ( m_canFloatV )
		{
			len = Time.deltaTime * m_floatVSpeed;
			if ( m_floatVUpward )
			{
				m_floatVValue += len;
				if ( m_floatVValue > m_floatVRange )
				{
					m_floatVUpward = !m_floatVUpward;
				}
			}
			else
			{
				m_floatVValue -= len;
				if ( m_floatVValue < -m_floatVRange )
				{
					m_floatVUpward = !m_floatVUpward;
				}
			}
		}
		
		return true;
	}
}
