/*
 * Drives a cursor tooltip panel that describes what the player points at: a caption, up to two
 * key-prompt rows, requirement badges and status icons. Each ShowInfo overload and ShowInfoMarked
 * first resets the widgets it owns, then fills them and sets transparency to 1. Update lowers
 * transparency by 4 per second, so callers must refresh the panel every frame or it fades out
 * within about a quarter second. SetKeysRow1 stores the primary prompt in interactKeysText, which
 * later decides the generic Interact fallback and whether keysBg shows. Later SetKeysRow1 calls
 * overwrite earlier ones, so the order of checks in ShowInfo sets which prompt wins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#nullable disable
public class InfoCursorHud : MonoBehaviour
{
  /// <summary>
  /// Panel opacity from 0 to 1: every Show call sets it to 1, Update decays it and copies it to the
  /// CanvasGroup.
  /// </summary>
  private float transparency;
  /// <summary>
  /// Cached in Start; Update writes alpha through it each frame.
  /// </summary>
  private CanvasGroup cGroup;
  public Text infoText;
  public Text infoText2;
  public GameObject keyButton;
  public GameObject keyButton2;
  public Text leftInfoText;
  public Text rightInfoText;
  public Text reqItemText;
  public Image reqItemImage;
  public Text reqSkillText;
  public Image reqSkillImage;
  public Image keysBg;
  public Image reqSkillContainer;
  public Image reqItemContainer;
  public GameObject interactKeysContainer;
  public GameObject starFav;
  public GameObject screwsImg;
  public GameObject trashImg;
  public GameObject bonusExp;
  public Text interactKeysText;
  /// <summary>
  /// Cache for the lazily looked-up instance property.
  /// </summary>
  private static InfoCursorHud _instance;

  private void Start() => this.cGroup = this.GetComponent<CanvasGroup>();

  private void Update()
  {
    // Example: at 60 fps deltaTime is about 0.0167, so each frame removes about 0.067, and a
    // full-opacity panel reaches 0 after 15 frames (0.25 s).
    if (this.transparency > 0.0)
      this.transparency -= Time.deltaTime * 4f;
    // The last subtraction can overshoot below zero; clamping keeps the alpha within 0..1.
    if (this.transparency < 0.0)
      this.transparency = 0.0f;
    this.cGroup.alpha = this.transparency;
    // The panel is forced invisible while progress is held, or while a minigame runs without its
    // own camera; otherwise the faded alpha stands.
    if (!GameStatesController.isProgressHolded && (MinigamesContainer.instance.currentMinigame == null || MinigamesContainer.instance.currentMinigame.hasOwnCamera))
      return;
    this.cGroup.alpha = 0.0f;
  }

  /// <summary>
  /// Hides every widget except the first key row, which shows the translated Mark prompt on
  /// Function3, and makes the panel fully visible.
  /// </summary>
  public void ShowInfoMarked()
  {
    this.infoText2.gameObject.SetActive(false);
    this.keyButton.SetActive(false);
    this.keyButton2.SetActive(false);
    this.infoText.text = string.Empty;
    this.leftInfoText.text = string.Empty;
    this.rightInfoText.text = string.Empty;
    this.screwsImg.SetActive(false);
    this.trashImg.SetActive(false);
    this.starFav.SetActive(false);
    this.bonusExp.SetActive(false);
    this.reqSkillContainer.gameObject.SetActive(false);
    this.reqItemContainer.gameObject.SetActive(false);
    this.transparency = 1f;
    this.SetKeysRow1(TranslationController.instance.GetTranslation("Mark"), "Function3", string.Empty);
  }

  /// <summary>
  /// Builds the tooltip for a world object. Component checks on infoedObject run in a fixed order,
  /// and each may replace the first-row prompt, so a later match overrides an earlier one.
  /// infoedObject may be null; then only the caption and any requirement badges appear.
  /// </summary>
  public void ShowInfo(
    string text,
    ItemAsset requiredItem,
    SkillAsset requiredSkill,
    GameObject infoedObject)
  {
    this.screwsImg.SetActive(false);
    // Requirement badges show by default. Doors show them only while locked, and windows hide them
    // while WeatherController's insideTimeForWindows is still in the future.
    bool showsRequirements = true;
    this.starFav.SetActive(false);
    this.trashImg.SetActive(false);
    this.infoText2.gameObject.SetActive(false);
    this.keyButton.SetActive(false);
    this.keyButton2.SetActive(false);
    if (infoedObject != null && infoedObject.GetComponent<DoorObject>() != null)
      showsRequirements = infoedObject.GetComponent<DoorObject>().locked;
    this.infoText.text = text;
    // Cleared here so the emptiness test before the Interact fallback only sees prompts set during
    // this call.
    this.interactKeysText.text = string.Empty;
    // Car parts inside a non-jewellery disassembly minigame: the first row selects, and the second
    // row is a hold action chosen by whether the part goes to storage or trash and whether its
    // screws are still in.
    if (infoedObject != null && infoedObject.GetComponent<CarPart>() != null && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>() != null && !MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().isJeweleryMinigame)
    {
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Select"), "Function1", string.Empty);
      // The favourite star depends on both the part asset and the name of the car being
      // disassembled.
      if (GameController.instance.CheckIfItemInFav(infoedObject.GetComponent<CarPart>().carPartAsset, MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().stealableCarAsset.name))
        this.starFav.SetActive(true);
      if (infoedObject.GetComponent<CarPart>().gotScrews)
        this.screwsImg.SetActive(true);
      if (infoedObject.GetComponent<CarPart>().carPartAsset.isGoingToStorage)
      {
        // A part with screws still attached offers Remove screws first; once screwIsRemoved, or if
        // it has no screws, it offers the final action.
        if (!infoedObject.GetComponent<CarPart>().gotScrews || infoedObject.GetComponent<CarPart>().screwIsRemoved)
          this.SetKeysRow2(TranslationController.instance.GetTranslation("Put in storage"), "Function1", TranslationController.instance.GetTranslation("Hold"));
        else
          this.SetKeysRow2(TranslationController.instance.GetTranslation("Remove screws"), "Function1", TranslationController.instance.GetTranslation("Hold"));
      }
      else
      {
        this.trashImg.SetActive(true);
        // A part that is itself a screw is unscrewed rather than trashed.
        if (infoedObject.GetComponent<CarPart>().isScrew)
          this.SetKeysRow2(TranslationController.instance.GetTranslation("Unscrew"), "Function1", TranslationController.instance.GetTranslation("Hold"));
        else if (!infoedObject.GetComponent<CarPart>().gotScrews || infoedObject.GetComponent<CarPart>().screwIsRemoved)
          this.SetKeysRow2(TranslationController.instance.GetTranslation("Put in trash"), "Function1", TranslationController.instance.GetTranslation("Hold"));
        else
          this.SetKeysRow2(TranslationController.instance.GetTranslation("Remove screws"), "Function1", TranslationController.instance.GetTranslation("Hold"));
        this.trashImg.SetActive(true);
      }
    }
    // In the jewellery variant every part gets the same Select and hold-to-Disassemble pair.
    if (infoedObject != null && infoedObject.GetComponent<CarPart>() != null && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>() != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().isJeweleryMinigame)
    {
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Select"), "Function1", string.Empty);
      this.SetKeysRow2(TranslationController.instance.GetTranslation("Disassemble"), "Function1", TranslationController.instance.GetTranslation("Hold"));
    }
    // Example: if insideTimeForWindows is 30 and Time.time is 25, a window hides its requirement
    // badges even when locked.
    if (infoedObject != null && infoedObject.GetComponent<DoorObject>() != null && infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.Window && WeatherController.instance.insideTimeForWindows > Time.time)
      showsRequirements = false;
    bool hasKey = false;
    if (infoedObject != null && infoedObject.GetComponent<DoorObject>() != null)
    {
      // A window replaces the passed caption. A locked door or window then gets a Locked suffix,
      // giving captions such as Window (Glass cut sensor) - Locked in translated form.
      if (infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.Window)
      {
        this.infoText.text = TranslationController.instance.GetTranslation("Window");
        if (infoedObject.GetComponent<DoorObject>().windowHasCutAlarm)
          this.infoText.text = this.infoText.text + " (" + TranslationController.instance.GetTranslation("Glass cut sensor") + ")";
      }
      if (infoedObject.GetComponent<DoorObject>().locked)
        this.infoText.text = this.infoText.text + " - " + TranslationController.instance.GetTranslation("Locked");
      // hasKey holds only for AdvancedKey or HardKey doors whose keyItem the player owns at least
      // once; it suppresses both requirement badges.
      hasKey = (infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.AdvancedKey || infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.HardKey) && infoedObject.GetComponent<DoorObject>().keyItem != null && PlayerInventory.instance.GetAmountOf(infoedObject.GetComponent<DoorObject>().keyItem) > 0;
    }
    // Locked doors take the first matching prompt: an owned key, then the tool for an AdvancedKey,
    // HardKey or Safe lock. Other lock types set nothing here.
    if (infoedObject != null && infoedObject.GetComponent<DoorObject>() != null)
    {
      if (!infoedObject.GetComponent<DoorObject>().locked)
      {
        // Unlocked switches set no prompt here, so they fall through to the Interact fallback
        // unless a later check sets one. Other unlocked doors offer Open or Close, plus a
        // hold-to-do-it-slowly second row when quiet opening is allowed.
        if (!infoedObject.GetComponent<DoorObject>().isASwitch)
        {
          if (infoedObject.GetComponent<DoorObject>().opened)
          {
            this.SetKeysRow1(TranslationController.instance.GetTranslation("Close"), "FunctionE", string.Empty);
            if (infoedObject.GetComponent<DoorObject>().allowQuietOpenDoor)
              this.SetKeysRow2(TranslationController.instance.GetTranslation("Close Slowly"), "FunctionE", TranslationController.instance.GetTranslation("Hold"));
          }
          else
          {
            this.SetKeysRow1(TranslationController.instance.GetTranslation("Open"), "FunctionE", string.Empty);
            if (infoedObject.GetComponent<DoorObject>().allowQuietOpenDoor)
              this.SetKeysRow2(TranslationController.instance.GetTranslation("Open Slowly"), "FunctionE", TranslationController.instance.GetTranslation("Hold"));
          }
        }
      }
      else if (hasKey)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Use the key"), "FunctionE", string.Empty);
      else if (infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.AdvancedKey)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Use an autolockpick"), "FunctionE", string.Empty);
      else if (infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.HardKey)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Use a lockpick"), "FunctionE", string.Empty);
      else if (infoedObject.GetComponent<DoorObject>().doorLockType == DoorObject.DoorLockTypes.Safe)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Crack the code"), "FunctionE", string.Empty);
    }
    // Objects that carry CarMinigameSwitch but not the disassembly controller itself offer Get in.
    if (infoedObject != null && infoedObject.GetComponent<CarMinigameSwitch>() != null && infoedObject.GetComponent<CarDisasembleMiniGameController>() == null)
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Get in"), "FunctionE", string.Empty);
    if (infoedObject != null && infoedObject.GetComponent<JumpOverObject>() != null)
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Jump over"), "FunctionE", string.Empty);
    if (infoedObject != null && infoedObject.GetComponent<MicroCameraSpot>() != null)
    {
      if (infoedObject.GetComponent<MicroCameraSpot>().isReady)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Take"), "FunctionE", string.Empty);
      else
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Place camera"), "FunctionE", string.Empty);
    }
    if (infoedObject != null && infoedObject.GetComponent<CarStealMinigameController>() != null && infoedObject.GetComponent<CarStealMinigameController>().isSafeSpot)
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Hide in"), "FunctionE", string.Empty);
    if (infoedObject != null && infoedObject.GetComponent<TimePassMinigame>() != null)
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Sleep"), "FunctionE", string.Empty);
    if (infoedObject != null && infoedObject.GetComponent<HumanObject>() != null)
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Mark"), "Function3", string.Empty);
    // Fallback: any object that got no prompt above gets a generic Interact on FunctionE, except
    // wooden fences, which get none.
    if (this.interactKeysText.text == string.Empty && infoedObject != null && (infoedObject.GetComponent<DoorObject>() == null || infoedObject.GetComponent<DoorObject>().doorLockType != DoorObject.DoorLockTypes.WoodenFence))
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Interact"), "FunctionE", string.Empty);
    // Badges turn green (0, 1, 0) when the item is owned or the skill learned, and light red (1,
    // 0.3, 0.3) otherwise.
    if (requiredItem != null && showsRequirements && !hasKey)
    {
      this.reqItemContainer.gameObject.SetActive(true);
      this.reqItemText.text = requiredItem.GetItemName();
      if (PlayerInventory.instance.GetAmountOf(requiredItem) > 0)
      {
        this.reqItemText.color = new Color(0.0f, 1f, 0.0f, 1f);
        this.reqItemImage.color = new Color(0.0f, 1f, 0.0f, 1f);
      }
      else
      {
        this.reqItemText.color = new Color(1f, 0.3f, 0.3f, 1f);
        this.reqItemImage.color = new Color(1f, 0.3f, 0.3f, 1f);
      }
    }
    else
      this.reqItemContainer.gameObject.SetActive(false);
    if (requiredSkill != null && showsRequirements && !hasKey)
    {
      this.reqSkillContainer.gameObject.SetActive(true);
      this.reqSkillText.text = requiredSkill.GetSkillName();
      if (requiredSkill.isLearned)
      {
        this.reqSkillText.color = new Color(0.0f, 1f, 0.0f, 1f);
        this.reqSkillImage.color = new Color(0.0f, 1f, 0.0f, 1f);
      }
      else
      {
        this.reqSkillText.color = new Color(1f, 0.3f, 0.3f, 1f);
        this.reqSkillImage.color = new Color(1f, 0.3f, 0.3f, 1f);
      }
    }
    else
      this.reqSkillContainer.gameObject.SetActive(false);
    // Unlike hasKey, this check ignores the lock type: owning a door's keyItem sets the Use the
    // key prompt over earlier ones and hides both badges.
    if (infoedObject != null && infoedObject.GetComponent<DoorObject>() != null && infoedObject.GetComponent<DoorObject>().keyItem != null && PlayerInventory.instance.GetAmountOf(infoedObject.GetComponent<DoorObject>().keyItem) > 0)
    {
      this.SetKeysRow1(TranslationController.instance.GetTranslation("Use the key"), "FunctionE", string.Empty);
      this.reqSkillContainer.gameObject.SetActive(false);
      this.reqItemContainer.gameObject.SetActive(false);
    }
    // Vehicle purchase spots replace the caption with the price prefixed by $ and offer BUY.
    if (infoedObject != null && infoedObject.GetComponent<VehiclePurchaseContainer>() != null)
    {
      this.infoText.text = "$" + infoedObject.GetComponent<VehiclePurchaseContainer>().GetPrice();
      this.SetKeysRow1(TranslationController.instance.GetTranslation("BUY"), "FunctionE", string.Empty);
    }
    // This overload never uses the left and right text slots.
    this.leftInfoText.text = string.Empty;
    this.rightInfoText.text = string.Empty;
    this.transparency = 1f;
    // The key background appears only when a first-row prompt exists.
    if (this.interactKeysText.text != string.Empty)
      this.keysBg.enabled = true;
    else
      this.keysBg.enabled = false;
    this.bonusExp.SetActive(false);
  }

  /// <summary>
  /// Shorthand for the item overload with no item, which leaves no key prompt and hides the bonus
  /// icon.
  /// </summary>
  public void ShowInfo(string text, string leftText, string rightText, bool isFav, bool wasStolen)
  {
    this.ShowInfo(text, leftText, rightText, isFav, wasStolen, null);
  }

  /// <summary>
  /// Tooltip for items: a caption with left and right detail texts and a favourite star. When
  /// itemObj is given, it adds the item-specific skill badge, bonus icon and pickup prompt.
  /// </summary>
  public void ShowInfo(
    string text,
    string leftText,
    string rightText,
    bool isFav,
    bool wasStolen,
    ItemObject itemObj)
  {
    this.infoText2.gameObject.SetActive(false);
    this.keyButton.SetActive(false);
    this.keyButton2.SetActive(false);
    this.screwsImg.SetActive(false);
    this.trashImg.SetActive(false);
    this.reqSkillContainer.gameObject.SetActive(false);
    this.reqItemContainer.gameObject.SetActive(false);
    this.infoText.text = text;
    this.leftInfoText.text = leftText;
    this.rightInfoText.text = rightText;
    this.transparency = 1f;
    this.starFav.SetActive(isFav);
    // Only hold-only items show a skill requirement, taken from requiredSkillToPurchase. It is
    // green when learned and light red otherwise.
    if (itemObj != null && itemObj.itemAsset.isHoldOnly && itemObj.itemAsset.requiredSkillToPurchase != null)
    {
      this.reqSkillContainer.gameObject.SetActive(true);
      this.reqSkillText.text = itemObj.itemAsset.requiredSkillToPurchase.GetSkillName();
      if (itemObj.itemAsset.requiredSkillToPurchase.isLearned)
      {
        this.reqSkillText.color = new Color(0.0f, 1f, 0.0f, 1f);
        this.reqSkillImage.color = new Color(0.0f, 1f, 0.0f, 1f);
      }
      else
      {
        this.reqSkillText.color = new Color(1f, 0.3f, 0.3f, 1f);
        this.reqSkillImage.color = new Color(1f, 0.3f, 0.3f, 1f);
      }
    }
    // The bonus icon appears for items that are not hold-only, were not stolen and are outside the
    // four listed scenes; any other case hides it.
    if (itemObj != null && !itemObj.itemAsset.isHoldOnly)
      this.bonusExp.SetActive(!wasStolen && SceneManager.GetActiveScene().name != "house" && SceneManager.GetActiveScene().name != "pawn" && SceneManager.GetActiveScene().name != "junkyard_done" && SceneManager.GetActiveScene().name != "hideout_scene");
    else
      this.bonusExp.SetActive(false);
    if (itemObj != null)
    {
      // Pickup prompt by item kind: hold-only items are held, small items go in the bag and big
      // items are carried.
      if (itemObj.itemAsset.isHoldOnly)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Hold"), "FunctionE", string.Empty);
      else if (!itemObj.itemAsset.isBigItem)
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Put in bag"), "FunctionE", string.Empty);
      else
        this.SetKeysRow1(TranslationController.instance.GetTranslation("Carry"), "FunctionE", string.Empty);
    }
    else
      this.interactKeysText.text = string.Empty;
    // Same rule as the object overload: the background shows only with a prompt.
    this.keysBg.enabled = this.interactKeysText.text != string.Empty;
  }

  /// <summary>
  /// Shows the second prompt row. It sets the row's label, binds keyButton2 to functionName and
  /// refreshes it, and writes holdText to its hold label only when non-empty.
  /// </summary>
  public void SetKeysRow2(string text, string functionName, string holdText)
  {
    this.keyButton2.GetComponent<KeyButtonUi>().holdText.gameObject.SetActive(true);
    this.infoText2.gameObject.SetActive(true);
    this.infoText2.text = text;
    this.keyButton2.SetActive(true);
    this.keyButton2.GetComponent<KeyButtonUi>().functionName = functionName;
    this.keyButton2.GetComponent<KeyButtonUi>().Refresh();
    if (!(holdText != string.Empty))
      return;
    this.keyButton2.GetComponent<KeyButtonUi>().holdText.gameObject.SetActive(true);
    this.keyButton2.GetComponent<KeyButtonUi>().holdText.text = holdText;
  }

  /// <summary>
  /// Sets the primary prompt in interactKeysText, which ShowInfo later tests for emptiness. Every
  /// call in this class passes an empty holdText.
  /// </summary>
  public void SetKeysRow1(string text, string functionName, string holdText)
  {
    this.interactKeysText.text = text;
    this.keyButton.SetActive(true);
    this.keyButton.GetComponent<KeyButtonUi>().functionName = functionName;
    this.keyButton.GetComponent<KeyButtonUi>().Refresh();
    if (!(holdText != string.Empty))
      return;
    this.keyButton2.GetComponent<KeyButtonUi>().holdText.gameObject.SetActive(true);
    this.keyButton2.GetComponent<KeyButtonUi>().holdText.text = holdText;
  }

  /// <summary>
  /// Lazily finds and caches the first InfoCursorHud found in the loaded scenes. While none exists
  /// it returns null and searches again on the next access.
  /// </summary>
  public static InfoCursorHud instance
  {
    get
    {
      if (InfoCursorHud._instance == null)
        InfoCursorHud._instance = Object.FindObjectOfType<InfoCursorHud>();
      return InfoCursorHud._instance;
    }
  }
}
