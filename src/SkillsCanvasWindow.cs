/*
 * Skill-tree window driven by directional and function buttons. Each frame Update selects the
 * first button's skill if nothing is selected, moves the marker onto the button holding the
 * selected skill, and follows Unity's Selectable navigation links to neighbouring buttons through
 * OnSkillButton and SnapTo. RefreshSkillInfo repaints the detail panel from selectedSkill and the
 * static PlayerInventory values, showing the learn button only for a learnable skill. OnSkillLearn
 * spends skill points and repaints. skillButtons must hold at least one entry, since index 0 is
 * read whenever nothing is selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillsCanvasWindow : CanvasWindow
{
    #region Private Variables

    public List<GameObject> skillButtons = new List<GameObject>();
    private SkillAsset selectedSkill;

    #endregion

    #region Logic

    public Text skillName;
    public Text skillPointsAmount;
    public Text skillDesc;
    public Text requiredLevel;
    public Text requiredPoints;
    public Text pointsLeftCounter;

    public GameObject learnSkillButton;
    public GameObject skillInfo;
    public Image skillImage;

    public GameObject currentSkillMarker;
    public GameObject currentSkillButton;

    #endregion

    #region Methods

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    private void Update()
    {
        // selectedSkill starts null, so the first frame selects the skill of skillButtons[0] and
        // fills the panel; an empty list throws here.
        if (selectedSkill == null)
        {
            selectedSkill = skillButtons[0].GetComponent<SkillUiButton>().skillAsset;
            RefreshSkillInfo();
        }

        // The marker is moved every frame, so it keeps following the button if the layout or
        // scroll position moves it.
        foreach (GameObject skillButton in skillButtons)
        {
            if (skillButton.GetComponent<SkillUiButton>().skillAsset == selectedSkill)
            {
                currentSkillButton = skillButton;
                currentSkillMarker.transform.position = skillButton.transform.position;
            }
        }

        // Every Selectable reachable by navigation from a skill button must carry a SkillUiButton,
        // because its skillAsset is read in OnSkillButton.
        if (GameController.player.GetButtonDown("Up") && currentSkillButton != null &&
            currentSkillButton.GetComponent<Button>().FindSelectableOnUp() != null)

        {
            OnSkillButton(
                currentSkillButton.GetComponent<Button>().FindSelectableOnUp().GetComponent<SkillUiButton>());
            SnapTo();
        }

        if (GameController.player.GetButtonDown("Down") && currentSkillButton != null &&
            currentSkillButton.GetComponent<Button>().FindSelectableOnDown() != null)
        {
            OnSkillButton(
                currentSkillButton.GetComponent<Button>().FindSelectableOnDown().GetComponent<SkillUiButton>());
            SnapTo();
        }

        if (GameController.player.GetButtonDown("Left") && currentSkillButton != null &&
            currentSkillButton.GetComponent<Button>().FindSelectableOnLeft() != null)
        {
            OnSkillButton(
                currentSkillButton.GetComponent<Button>().FindSelectableOnLeft().GetComponent<SkillUiButton>());
            SnapTo();
        }

        if (GameController.player.GetButtonDown("Right") && currentSkillButton != null &&
            currentSkillButton.GetComponent<Button>().FindSelectableOnRight() != null)
        {
            OnSkillButton(
                currentSkillButton.GetComponent<Button>().FindSelectableOnRight().GetComponent<SkillUiButton>());
            SnapTo();
        }

        // Learning is only accepted while the learn button is active; it can be active but not
        // interactable, so OnSkillLearn checks the point cost again.
        if (learnSkillButton.activeSelf && GameController.player.GetButtonDown("SpecialFunction"))
        {
            OnSkillLearn();
        }
    }

    public ScrollRect scrollRect;

    IEnumerator SetValue()
    {
        // Waiting for the end of the frame lets layout settle before the button's position is
        // read.
        yield return new WaitForEndOfFrame();

        // The scroll position is the button's vertical offset divided by 135, so a button at local
        // y -67.5 gives 0.5.
        float posOfItem = Mathf.Abs(currentSkillButton.transform.localPosition.y) / 135;
        scrollRect.verticalNormalizedPosition = posOfItem;
        yield return null;
    }

    public void SnapTo()
    {
        // Repeats Update's lookup so currentSkillButton matches the newly selected skill before
        // the coroutine reads its position.
        foreach (GameObject skillButton in skillButtons)
        {
            if (skillButton.GetComponent<SkillUiButton>().skillAsset == selectedSkill)
            {
                currentSkillButton = skillButton;
                currentSkillMarker.transform.position = skillButton.transform.position;
            }
        }

        StartCoroutine(SetValue());
    }

    public void OnSkillButton(SkillUiButton skill)
    {
        selectedSkill = skill.skillAsset;
        RefreshSkillInfo();
    }

    public void OnSkillLearn()
    {
        // Only the point cost is checked here; prerequisite and level are enforced by the learn
        // button being shown only for unlocked skills.
        if (PlayerInventory.skillPoints < selectedSkill.skillCost)
            return;

        selectedSkill.isLearned = true;
        Instantiate(GameController.instance.skillLeanSound);
        // After the points are spent, RefreshSkillInfo hides the learn button because the skill is
        // now learned.
        PlayerInventory.skillPoints -= selectedSkill.skillCost;
        RefreshSkillInfo();
    }

    private void RefreshSkillInfo()
    {
        // The points counter updates even when no skill is selected.
        pointsLeftCounter.text = PlayerInventory.skillPoints + string.Empty;
        if (selectedSkill == null)
        {
            skillName.text = string.Empty;
            skillDesc.text = string.Empty;
            skillImage.enabled = false;
            requiredLevel.text = string.Empty;

            skillInfo.SetActive(false);
            learnSkillButton.SetActive(false);
        }
        else
        {
            skillInfo.SetActive(true);
            // The learn button appears only for a skill that is not learned, whose prerequisite is
            // absent or learned, and whose required level is reached.
            if (!selectedSkill.isLearned && (selectedSkill.preSkill == null || selectedSkill.preSkill.isLearned) &&
                PlayerInventory.level >= selectedSkill.requiredLevel)
            {
                learnSkillButton.SetActive(true);
                // With too few points the button stays visible but cannot be pressed.
                if (PlayerInventory.skillPoints < selectedSkill.skillCost)
                {
                    learnSkillButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    learnSkillButton.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                learnSkillButton.SetActive(false);
            }

            skillImage.enabled = true;

            skillImage.sprite = selectedSkill.skillIcon;
            skillName.text = selectedSkill.GetSkillName();
            skillDesc.text = selectedSkill.GetSkillDesc();
            requiredLevel.text = selectedSkill.requiredLevel + string.Empty;

            skillPointsAmount.text = " [ " + selectedSkill.skillCost + " " + TranslationController.Gt("SP") + " ]";
            // The cost turns red only when it exceeds the points held; a cost of 2 with 2 points
            // shows green.
            if (selectedSkill.skillCost > PlayerInventory.skillPoints)
            {
                skillPointsAmount.color = new Color(0.8f, 0.3f, 0.3f);
            }
            else
            {
                skillPointsAmount.color = new Color(0.3f, 0.9f, 0.3f);
            }

            bool notInBeta = false;

            // When the GameController flag badabagabadababa is set and the skill's
            // pabapapadapababa is false, the description is replaced with "NOT IN BETA" and the
            // learn button is hidden, overriding the choices above.
            if (GameController.instance.badabagabadababa)
            {
                if (!selectedSkill.pabapapadapababa)
                {
                    notInBeta = true;
                }
            }

            if (notInBeta)
            {
                skillDesc.text = "NOT IN BETA";
                learnSkillButton.SetActive(false);
            }
        }
    }

    #endregion
}
