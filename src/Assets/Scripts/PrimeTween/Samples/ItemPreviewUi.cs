/*
 * Turns the first child of this object, a preview model, in an item inspection view. The model
 * spins slowly on its own, turns with the Look axes of the player's input, and turns with pointer
 * drags, which pause the idle spin for five seconds. Nothing moves while the circle UI is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;

#nullable disable
public class ItemPreviewUi : 
  MonoBehaviour,
  IDragHandler,
  IPointerDownHandler,
  IEventSystemHandler
{
  public Camera itemCamera;
  private float dragStayTime;
  private Quaternion rotateBy;
  private bool newDeltaObtained;

  private void Start()
  {
  }

  private void Update()
  {
    if (CircleUiController.instance.circle.IsOpened)
      return;
    // dragStayTime is a timestamp: a drag at time 10 suppresses the idle spin until 15.
    if (this.dragStayTime < Time.time)
      this.transform.GetChild(0).transform.Rotate(new Vector3(Time.unscaledDeltaTime * 2f, Time.unscaledDeltaTime * 2f, 0.0f));
    if (Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) <= 0.1f && Mathf.Abs(GameController.player.GetAxis("Look Vertical")) <= 0.1f)
      return;
    // Unscaled delta time keeps the model turning even when Time.timeScale is 0.
    this.transform.GetChild(0).transform.Rotate(new Vector3(GameController.player.GetAxis("Look Horizontal") * Time.unscaledDeltaTime * 100f, GameController.player.GetAxis("Look Vertical") * Time.unscaledDeltaTime * 100f, 0.0f));
  }

  public void OnDrag(PointerEventData eventData)
  {
    if (this.itemCamera == null)
      return;
    this.dragStayTime = Time.time + 5f;
    // Horizontal drag turns around world X and vertical drag around world Z; drags are ignored
    // when no itemCamera is assigned.
    this.transform.GetChild(0).transform.Rotate(new Vector3(eventData.delta.x, 0.0f, eventData.delta.y), Space.World);
  }

  public void OnPointerDown(PointerEventData eventData)
  {
  }

  /// <summary>
  /// Turns camera-relative input into a rotation about the camera's up and right axes in this
  /// object's local space, divided by localScale.x and scaled by 0.5 for the player or 0.25
  /// otherwise. For example, 10 at scale 2 for the player gives 2.5 degrees. The result is stored
  /// in rotateBy with newDeltaObtained set, not applied here.
  /// </summary>
  public void Rotate(float rotateLeftRight, float rotateUpDown, bool isPlayer, Camera cameraRotate)
  {
    float rotationFactor = isPlayer ? 0.5f : 0.25f;
    Vector3 direction1 = cameraRotate.transform.TransformDirection(Vector3.up);
    Vector3 direction2 = cameraRotate.transform.TransformDirection(Vector3.right);
    Vector3 axis1 = this.transform.InverseTransformDirection(direction1);
    Vector3 axis2 = this.transform.InverseTransformDirection(direction2);
    this.rotateBy = Quaternion.AngleAxis(rotateLeftRight / this.gameObject.transform.localScale.x * rotationFactor, axis1) * Quaternion.AngleAxis(-rotateUpDown / this.gameObject.transform.localScale.x * rotationFactor, axis2);
    this.newDeltaObtained = true;
  }
}
