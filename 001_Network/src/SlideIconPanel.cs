/*
 * Icon that slides in and out through the Animator triggers "In" and "Out" and hides itself once a
 * slide-out finishes. SlideIn and SlideOut set the state and clear the AnimationControler finish
 * flag. Update waits for that flag before returning to WAIT.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[ RequireComponent( typeof( Image ) ) ]
public class SlideIconPanel : IconPanel
{
    protected enum State
    {
        IN,
        WAIT,
        OUT
    }


    protected  Animator         m_anim      = null;
    protected  AnimationControler   m_animCtr   = null;
    protected  bool             m_disp      = false;
    protected  Image            m_img       = null;
    protected  Sprite           m_sprite    = null;
    public     Sprite           eOffSprite  = null;
    protected  State            m_state     = State.WAIT;


#region MonoBehaviour
    protected override void awake()
    {
        m_img       = gameObject.GetComponent<Image>();
        m_sprite    = m_img.sprite;
        m_anim      = gameObject.GetComponent<Animator>();
        m_animCtr   = gameObject.GetComponent<AnimationControler>();
        m_state = State.WAIT;
        // Starts hidden; SlideIn activates it.
        gameObject.SetActive( false );
    }


    private void Update()
    {
        switch( m_state )
        {
            case State.IN:
            // m_animCtr is read here without a null check, so the IN and OUT states need an
            // AnimationControler on the object.
            if( m_animCtr.m_IsFinish )
            {
                m_state = State.WAIT;
            }
            break;
            
            case State.OUT:
            if( m_animCtr.m_IsFinish )
            {
                m_state = State.WAIT;
                // If SlideIn ran during the slide-out, m_disp is true again and the object stays
                // active.
                if( m_disp == false )
                {
                    gameObject.SetActive( false );
                }
            }
            break;
        }
    }
#endregion


    public void SlideIn()
    {
        m_disp  = true;
        m_state = State.IN;
        if( m_animCtr != null )
        {
            m_animCtr.m_IsFinish = false;
        }
        // Activated before the trigger is set, because an inactive object's Animator does not run.
        gameObject.SetActive( true );
        if( m_anim != null )
        { 
            m_anim.SetTrigger( "In" );
        }
    }


    public void SlideOut()
    {
        m_disp  = false;
        m_state = State.OUT;
        if( m_animCtr != null )
        {
            m_animCtr.m_IsFinish = false;
        }
        if( m_anim != null )
        { 
            m_anim.SetTrigger( "Out" );
        }
    }


    protected override IEnumerator ObjAnim( GameObject _obj, GameObject _drag )
    {
        yield return StartCoroutine( base.ObjAnim( _obj, _drag ) );
        // After the base animation, the icon slides out unless it has been marked as shown.
        if( m_disp == false )
        {
            SlideOut();
        }
        yield return true;
    }
}
