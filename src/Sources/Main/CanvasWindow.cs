/*
 * Base for UI windows. Opening and closing set the isOpened flag and toggle the GameObject, with
 * OnOpen and OnClose as the points to override. An optional CanvasGroup fade-in restarts each time
 * the object is enabled.
 */
using UnityEngine;

public class CanvasWindow : MonoBehaviour
{

    public bool isOpenedAtStart;
    protected bool isOpened;

    bool startAnimation;
    public bool animate = true;

    //Look if it's active
    public bool IsOpened()
    {
        return isOpened;
    }

    //Hide window
    public virtual void CloseWindow()
    {
        isOpened = false;
        OnClose();
    }

    protected virtual void OnClose()
    {
        gameObject.SetActive(false);
    }

    //Open window
    public virtual void OpenWindow()
    {
        isOpened = true;
        OnOpen();
    }

    protected virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        if (animate)
        {
            startAnimation = true;
        }
    }

    /// <summary>
    /// Alpha is reset to 0 on the first LateUpdate after enabling and then rises by 5 per unscaled
    /// second, reaching 1 after 0.2 seconds even at zero time scale.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (animate)
        {
            if (startAnimation)
            {
                startAnimation = false;
                if (GetComponent<CanvasGroup>() != null)
                {
                    GetComponent<CanvasGroup>().alpha = 0;
                }
            }
            if (GetComponent<CanvasGroup>() != null)
            {
                GetComponent<CanvasGroup>().alpha += Time.unscaledDeltaTime * 5f;
            }
        }
    }
}
