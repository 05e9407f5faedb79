/*
 * Shows the binding for one Rewired action, named by functionName, either as a text label or as a
 * button sprite. GameController.instance.isGamepad decides whether gamepad or keyboard-and-mouse
 * bindings are used. Refresh treats a "+" or "-" in the name as one side of an axis and builds a
 * hidden child image the first time it runs. It then looks up a binding through a chain of
 * fallbacks and toggles this object's Image, the text and the child image so only one form shows.
 * Start runs Refresh once, and Update runs it again when the gamepad flag changes after a delay.
 */
using UnityEngine;
using Rewired;
using UnityEngine.UI;
public class KeyButtonUi : MonoBehaviour
{
	/// <summary>
	/// Child GameObject that holds the sprite form of the binding; Refresh creates it when it is
	/// not assigned.
	/// </summary>
	public GameObject buttonImage;

	public Text keyText;

	public Text holdText;


	/// <summary>
	/// When set, the hint is hidden on keyboard-and-mouse unless alwaysForceOnScreen is also set.
	/// MainMenuCanvasWindow sets this on every KeyButtonUi beneath it.
	/// </summary>
	public bool isJoyOnly;
	public bool alwaysForceOnScreen;
	/// <summary>
	/// Rewired action name. A leading or trailing "+" or "-" selects one side of an axis, e.g.
	/// "Move+" looks up Move and shows only its positive binding.
	/// </summary>
	public string functionName = string.Empty;

	/// <summary>
	/// Gates both the refresh that Update drives and the ContentSizeFitter added alongside a
	/// created button image.
	/// </summary>
	public bool autoRefresh =true;

	/// <summary>
	/// Unscaled time before which Update will not refresh. Because it uses unscaled time, it still
	/// advances while timeScale is zero.
	/// </summary>
	private float updateTime;
	/// <summary>
	/// Uniform local scale given to a created button image.
	/// </summary>
	public float scale=2;
    void Start()
    {
		Refresh ();
    }


    public void Refresh()
    {
        bool isPositiveOnly = false;
        bool isNegativeOnly = false;

        string localFunctionName = this.functionName;
        // Trim strips the sign only from the ends, so "Move-" becomes "Move", but "A-B" stays
        // intact while still counting as negative-only. If both signs appear, both flags are set
        // and only '+' is trimmed.
        if (this.functionName.Contains("-"))
        {
            localFunctionName = this.functionName.Trim('-');
            isNegativeOnly = true;
        }
        if (this.functionName.Contains("+"))
        {
            localFunctionName = this.functionName.Trim('+');
            isPositiveOnly = true;
        }


        // Falls back to the first Text found on this object or its children.
        if (this.keyText == null)
        {
            this.keyText = this.GetComponentInChildren<Text>();
        }

		// Builds the sprite child once: parented here at zero position and rotation, scaled by
		// scale, aspect preserved, and hidden until a sprite is found.
		if (buttonImage == null) {
			this.buttonImage = new GameObject ("Button");
			this.buttonImage.AddComponent<Image> ();
			this.buttonImage.transform.SetParent (this.gameObject.transform);
            this.buttonImage.transform.localScale = new Vector3(scale, scale, scale);
            this.buttonImage.transform.localPosition = Vector3.zero;
			this.buttonImage.transform.localEulerAngles = Vector3.zero;
			this.buttonImage.GetComponent<Image> ().preserveAspect = true;
			this.buttonImage.AddComponent<LayoutElement> ().preferredWidth = 6.0f;
            this.buttonImage.gameObject.layer = 5;
            this.buttonImage.SetActive (false);

            // The fitter makes this object's width follow the preferred width of its content.
            if (autoRefresh)
            {
                this.gameObject.AddComponent<ContentSizeFitter>();
                this.gameObject.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
		}
		// Each Refresh pushes the next allowed refresh 1 to 3 seconds into the future.
		this.updateTime = Time.unscaledTime+Random.Range(1.0f,3.0f);

        // Gamepad path: clears both forms first, so an empty keyText afterwards means nothing has
        // been found yet.
        if (GameController.instance.isGamepad)
        {
            this.keyText.text = string.Empty;
            this.buttonImage.GetComponent<Image>().sprite = null;
            // For an unsigned name, a joystick axis map for the action takes priority; the loop
            // keeps the last joystick match.
            if (!isNegativeOnly && !isPositiveOnly)
            {
                //check if axis
                foreach (ActionElementMap actionElementMap in GameController.player.controllers.maps.AxisMapsWithAction(localFunctionName))
                {
                    if (actionElementMap.controllerMap.controllerType == ControllerType.Joystick)
                    {
                        this.keyText.text = actionElementMap.elementIdentifierName;
                        this.buttonImage.GetComponent<Image>().sprite = InputController.GetButtonImage(actionElementMap.elementIdentifierName);
                    }
                }
            }

            // When no axis matched, the fallback order is: first joystick button map, then first
            // joystick element map, then, for signed names only, the positive-pole axis maps. A
            // negative-only name on gamepad finds nothing here and is hidden further down.
            if (this.keyText.text == string.Empty)
            {
                if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, localFunctionName) != null)
                {
                    this.keyText.text = GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, localFunctionName).elementIdentifierName;
                    this.buttonImage.GetComponent<Image>().sprite = InputController.GetButtonImage(GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, localFunctionName).elementIdentifierName);
                }
                else
                    if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Joystick, localFunctionName) != null)
                {
                    this.keyText.text = GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Joystick, localFunctionName).elementIdentifierName;
                    this.buttonImage.GetComponent<Image>().sprite = InputController.GetButtonImage(GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Joystick, localFunctionName).elementIdentifierName);
                }
                else
                {
                    if (isPositiveOnly || isNegativeOnly)
                    {
                        //HAck for axis
                        foreach (ActionElementMap actionElementMap in GameController.player.controllers.maps.AxisMapsWithAction(localFunctionName))
                        {
                            if (isPositiveOnly)
                            {
                                if ((actionElementMap.axisContribution == Pole.Positive))
                                {
                                    this.keyText.text = actionElementMap.elementIdentifierName;
                                    this.buttonImage.GetComponent<Image>().sprite = InputController.GetButtonImage(actionElementMap.elementIdentifierName);
                                }
                            }
                        }
                    }
                }
            }


        }
        else
        {
			// Keyboard-and-mouse path. It tries, in order, keyboard axis, mouse axis, keyboard
			// button, mouse button, keyboard element and mouse element maps. Only the mouse
			// branches assign a sprite, and only when the element name is longer than three
			// characters; keyboard bindings stay as text.
			this.buttonImage.GetComponent<Image> ().sprite = null;
            if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Keyboard, localFunctionName) != null)
            {
                this.keyText.text = GameController.player.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Keyboard, localFunctionName).elementIdentifierName;
            }
			else if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, localFunctionName) != null)
			{
				this.keyText.text = GameController.player.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, localFunctionName).elementIdentifierName;

				if (GameController.player.controllers.maps.GetFirstAxisMapWithAction(ControllerType.Mouse, functionName).elementIdentifierName.Length > 3) {
					this.buttonImage.GetComponent<Image> ().sprite = InputController.GetButtonImage (GameController.player.controllers.maps.GetFirstAxisMapWithAction (ControllerType.Mouse, localFunctionName).elementIdentifierName);
				}
			}
            else if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Keyboard, localFunctionName) != null)
            {
                this.keyText.text = GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Keyboard, localFunctionName).elementIdentifierName;
            }
            else if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Mouse, localFunctionName) != null)
            {
				this.keyText.text = GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Mouse, localFunctionName).elementIdentifierName;

				if (GameController.player.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Mouse, localFunctionName).elementIdentifierName.Length > 3) {
					this.buttonImage.GetComponent<Image> ().sprite = InputController.GetButtonImage (GameController.player.controllers.maps.GetFirstButtonMapWithAction (ControllerType.Mouse, localFunctionName).elementIdentifierName);
				}
            }
            else if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Keyboard, localFunctionName) != null)
            {
                this.keyText.text = GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Keyboard, localFunctionName).elementIdentifierName;
            }

            else if (!isPositiveOnly && !isNegativeOnly && GameController.player.controllers != null && GameController.player.controllers.maps != null && GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Mouse, localFunctionName) != null)
            {
                this.keyText.text = GameController.player.controllers.maps.GetFirstElementMapWithAction(ControllerType.Mouse, localFunctionName).elementIdentifierName;
				if (GameController.player.controllers.maps.GetFirstElementMapWithAction(functionName).elementIdentifierName.Length > 3) {
					this.buttonImage.GetComponent<Image> ().sprite = InputController.GetButtonImage (GameController.player.controllers.maps.GetFirstElementMapWithAction (ControllerType.Mouse, localFunctionName).elementIdentifierName);
				}
            }
            else
            {
                // Signed names scan the keyboard button maps, then the mouse button maps, skipping
                // unknown actions and maps with no key code. The label is the key plus any
                // modifiers, e.g. W with Shift gives "W + Shift". It is used only for Axis-type
                // actions whose pole matches the sign. A later match overwrites an earlier one, so
                // mouse results replace keyboard ones.
                if (isPositiveOnly || isNegativeOnly)
                {
                    //HAck for axis
                    foreach (ActionElementMap actionElementMap in GameController.player.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, localFunctionName))
                    {
                        InputAction action = ReInput.mapping.GetAction(actionElementMap.actionId);

                        if (null == action) continue; // no valid action. Skip this action binding.

                        if (actionElementMap.keyCode == KeyCode.None) continue; // invalid binding

                        string actionName = action.descriptiveName;
                        string label = actionElementMap.keyCode.ToString();
                        if (actionElementMap.modifierKey1 != ModifierKey.None)
                        {
                            label += " + " + actionElementMap.modifierKey1.ToString();
                        }
                        if (actionElementMap.modifierKey2 != ModifierKey.None)
                        {
                            label += " + " + actionElementMap.modifierKey2.ToString();
                        }
                        if (actionElementMap.modifierKey3 != ModifierKey.None)
                        {
                            label += " + " + actionElementMap.modifierKey3.ToString();
                        }
                        if(action.type == InputActionType.Axis)
                        {
                            if (actionElementMap.axisContribution == Pole.Positive)
                            {
                                if (isPositiveOnly)
                                    this.keyText.text = label;
                            }
                            else
                            {
                                if (isNegativeOnly)
                                    this.keyText.text = label;
                            }
                        }
                      
                    }
					foreach (ActionElementMap actionElementMap in GameController.player.controllers.maps.ButtonMapsWithAction(ControllerType.Mouse, localFunctionName))
					{
						InputAction action = ReInput.mapping.GetAction(actionElementMap.actionId);

						if (null == action) continue; // no valid action. Skip this action binding.

						if (actionElementMap.keyCode == KeyCode.None) continue; // invalid binding

						string actionName = action.descriptiveName;
						string label = actionElementMap.keyCode.ToString();
						if (actionElementMap.modifierKey1 != ModifierKey.None)
						{
							label += " + " + actionElementMap.modifierKey1.ToString();
						}
						if (actionElementMap.modifierKey2 != ModifierKey.None)
						{
							label += " + " + actionElementMap.modifierKey2.ToString();
						}
						if (actionElementMap.modifierKey3 != ModifierKey.None)
						{
							label += " + " + actionElementMap.modifierKey3.ToString();
						}
						if(action.type == InputActionType.Axis)
						{
							if (actionElementMap.axisContribution == Pole.Positive)
							{
								if (isPositiveOnly)
									this.keyText.text = label;
							}
							else
							{
								if (isNegativeOnly)
									this.keyText.text = label;
							}
						}

					}
                }
            }
        }
		//Suprpress negative buttons for gamepad
        if (GameController.instance.isGamepad && isNegativeOnly)
        {
            this.GetComponent<Image>().enabled = false;
            this.buttonImage.SetActive(false);
            this.keyText.gameObject.SetActive(false);
        }
        else if (this.buttonImage.GetComponent<Image>().sprite != null)
        {
            this.GetComponent<Image>().enabled = false;
            this.keyText.gameObject.SetActive(false);
            this.buttonImage.SetActive(true);
        }
        else
        {
            this.GetComponent<Image>().enabled = true;
            this.keyText.gameObject.SetActive(true);
            this.buttonImage.SetActive(false);
        }

		// Joy-only hints are then hidden on keyboard-and-mouse, overriding the choice above,
		// unless forced on screen.
		if (this.isJoyOnly) {
			if (!alwaysForceOnScreen) {
				if (!GameController.instance.isGamepad)
				{
					this.GetComponent<Image>().enabled = false;
					this.keyText.gameObject.SetActive(false);
					this.buttonImage.SetActive(false);
				}
			}
		}

    }

    // Update is called once per frame
    void Update()
    {
		// Refreshes only when functionName is set, autoRefresh is on, the delay has passed and the
		// gamepad flag differs from the last value seen. A switch within the 1 to 3 seconds after
		// a refresh waits until that delay passes.
		if (functionName != string.Empty && updateTime < Time.unscaledTime && autoRefresh) {
            if (wasJoystick != GameController.instance.isGamepad)
            {
                wasJoystick = GameController.instance.isGamepad;
                this.Refresh();
            }
		}
    }
    /// <summary>
    /// The isGamepad value that Update last refreshed for; it starts false, so the first switch to
    /// gamepad triggers a refresh.
    /// </summary>
    private bool wasJoystick;

    /// <summary>
    /// Only sets the label text without looking up bindings. A later Refresh can overwrite it if
    /// functionName is set.
    /// </summary>
    public void Initialize(string buttonName)
    {
        if (this.keyText == null)
        {
            this.keyText = this.GetComponentInChildren<Text>();
        }
        if (this.keyText != null)
        {
            this.keyText.text = buttonName;
        }
    }
}
