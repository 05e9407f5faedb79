/*
 * Adds two extra gates to the base climb interaction: an optional learned-skill requirement and a
 * first-person player. Once those pass, it fills in any missing controller, camera and audio
 * references from the player and asks the player's climb activity to start.
 */
using UnityEngine;

public class vp_ThiefClimb : vp_Climb
{
    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        if(!enabled) return false;

        // Objects without a HintedObject can be climbed freely. Objects with one stay locked until
        // that hint's required skill is learned.
        if(GetComponent<HintedObject>() != null 
            && !GetComponent<HintedObject>().requiredSkill.isLearned)
        {
            return false;
        }

        if (!(player is vp_FPPlayerEventHandler))
        {
            return false;
        }
        if (Time.time < m_CanClimbAgain)
        {
            return false;
        }
        // Interacting again while already climbing stops the climb instead of restarting it, and
        // still reports failure to the caller.
        if (m_IsClimbing)
        {
            m_Player.Climb.TryStop(true);
            return false;
        }
        if (m_Player == null)
        {
            m_Player = player;
        }

        // Climbing cannot start while the player already has another interactable set.
        if (m_Player.Interactable.Get() != null)
        {
            return false;
        }

        if (m_Controller == null)
        {
            m_Controller = m_Player.GetComponent<vp_FPController>();
        }
        if (m_Player.Velocity.Get().magnitude > MinVelocityToClimb)
        {
            return false;
        }
        if (m_Camera == null)
        {
            m_Camera = m_Player.GetComponentInChildren<vp_FPCamera>();
        }
        if (Sounds.AudioSource == null)
        {
            Sounds.AudioSource = m_Player.GetComponent<AudioSource>();
        }
        // The player is registered and this object is set as its interactable before the climb
        // start is attempted. The caller gets TryStart's result.
        m_Player.Register(this);
        m_Player.Interactable.Set(this);

        return m_Player.Climb.TryStart(true);
        
    }
}
