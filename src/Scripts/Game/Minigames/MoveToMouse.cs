/*
 * Eases the object toward the mouse's world position each frame and turns it around z to face the
 * mouse. moveSpeed is the share of the gap closed per frame, so 0.004 closes 0.4% of it. The
 * Vector2 lerp drops z, which puts the object at z 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveToMouse : MonoBehaviour {


    public float moveSpeed =0.004f;

	void Start () {
	
	}
	
	void Update () {

        transform.position = Vector2.Lerp(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition), moveSpeed);

        Vector3 diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        diff.Normalize();
        float rotZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rotZ);
    }



}
