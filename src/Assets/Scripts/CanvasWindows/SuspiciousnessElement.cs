/*
 * Plays its Animation on start and, while the game is paused, resets the
 * AutodestructParticleSystem counter to zero every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuspiciousnessElement : MonoBehaviour
{
	public Text messageText;
    void Start()
    {
		GetComponent<Animation>().Play();
    }

    void Update()
    {
		if( GameStatesController.isPaused )
		{
			GetComponent<AutodestructParticleSystem>().counter = 0;
		}
    }
}
