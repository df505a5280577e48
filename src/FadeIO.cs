/*
 * Fades a set of renderers and tk2d sprites together. init starts a HOTween tween that animates
 * the m_alpha field, found by name, from one value to another. Each update call then copies the
 * current m_alpha into every target: renderers through the "_ModulateColor" material property,
 * sprites through their color. m_completed turns true when the tween finishes.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class FadeIO
{
	public bool m_completed = false;
	public float m_alpha = 0;
	
	Tweener m_tweener;
	List<Renderer> m_targets = new List<Renderer>();
	List<tk2dSpriteAnimator> m_spriteTargets = new List<tk2dSpriteAnimator>();
	
	public void init(float from, float to, float duration)
	{
		m_alpha = from;
		
		TweenParms tp = new TweenParms();
		// The tweened field is found by this name, so m_alpha must keep it.
		tp.Prop("m_alpha",to);
		tp.OnStepComplete(fadeComplete);
		
		m_tweener = HOTween.To(this, duration, tp);
		
		m_completed = false;
	}
	
	void fadeComplete()
	{
		// The finished tweener is killed here, so a later init creates a new one.
		HOTween.Kill(m_tweener);
		m_completed = true;
	}
	
	public void clearTargets()
	{
		m_targets.Clear();
		m_spriteTargets.Clear();
	}
	
	public void addTarget( Renderer target )
	{
		m_targets.Add(target);
	}
	
	public void addTarget( tk2dSpriteAnimator target )
	{
		m_spriteTargets.Add(target);
	}
	
	public void removeTarget( Renderer target )
	{
		for ( int i = 0 ; i < m_targets.Count ; i++ )
		{
			Renderer r = m_targets[i];
			if ( r == target )
			{
				m_targets.RemoveAt(i);
				return;
			}
		}
	}
	
	public void resetTargets()
	{
		for ( int i = 0 ; i < m_targets.Count ; i++ )
		{
			Renderer r = m_targets[i];
			// Only renderers are reset to full opacity; sprite targets keep their last alpha.
			Color oldC = r.material.GetColor("_ModulateColor");
			oldC.a = 1;
			r.material.SetColor("_ModulateColor",oldC);
		}
	}
	
	public void removeTarget( tk2dSpriteAnimator target )
	{
		for ( int i = 0 ; i < m_spriteTargets.Count ; i++ )
		{
			tk2dSpriteAnimator r = m_spriteTargets[i];
			if ( r == target )
			{
				m_spriteTargets.RemoveAt(i);
				return;
			}
		}
	}
	
	public void update()
	{
		for ( int i = 0 ; i < m_targets.Count ; i++ )
		{
			Renderer r = m_targets[i];
			Color oldC = r.material.GetColor("_ModulateColor");
			oldC.a = m_alpha;
			r.material.SetColor("_ModulateColor",oldC);
		}
		
		for ( int i = 0 ; i < m_spriteTargets.Count ; i++ )
		{
			tk2dSpriteAnimator r = m_spriteTargets[i];
			Color oldC = r.Sprite.color;
			oldC.a = m_alpha;
			r.Sprite.color = oldC;
		}
	}
}
