/*
 * Toggle flips the child LightDynamicController's isLightOn and starts or stops the lamp
 * animation. The glowMesh emission mirrors the state, white when on and black when off, and is set
 * at Start and after each toggle.
 */
using UnityEngine;

public class LightToggleObject : MonoBehaviour {
    // On the object to toggle, but accessed through the animation
    private LightDynamicController lightObj;
    [SerializeField]
    private Animation lampAnimation;
    public MeshRenderer glowMesh;

    void Start () {
        if (lampAnimation != null) {
            lampAnimation.Stop();
        }
        if (lightObj == null) {
            lightObj = GetComponentInChildren<LightDynamicController>();
        }
        // Without a controller, Start skips the emission update and Toggle does nothing.
        if (lightObj == null) return;

        UpdateLight();
    }

    void UpdateLight () {
        if (lightObj.isLightOn) {
            glowMesh.material.SetColor("_EmissionColor", new Color(1f,1f,1f));
        } else {
            glowMesh.material.SetColor("_EmissionColor", new Color(0f,0f,0f));
        }
    }

    void Toggle () {
        if (lightObj == null) return;
        if (lampAnimation != null) {
            // A playing animation is stopped rather than restarted, so each toggle alternates
            // between playing and stopped.
            if (lampAnimation.isPlaying) {
                lampAnimation.Stop();
            } else {
                lampAnimation.Play();
            }
        }
        lightObj.isLightOn = !lightObj.isLightOn;
        UpdateLight();
    }
}
