/*
 * Displays one skill node of a skill tree. On start it sets the small icon and spawns one point
 * marker per point of skill cost. Each frame it tints and fades the node by whether the skill is
 * learned or is unlocked by its prerequisite and the player's level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUiButton : MonoBehaviour
{
    public Image skillIcon;
    public SkillAsset skillAsset;
    private Image backgroundImage;
    private CanvasGroup cGroup;

    public GameObject requiredSkillPointPrefab;

    private void Start()
    {
        skillIcon.sprite = skillAsset.skillIconSmall;
        backgroundImage = GetComponent<Image>();
        cGroup = GetComponent<CanvasGroup>();
        for (int i = 0; i < skillAsset.skillCost; i++)
        {
            GameObject points = Instantiate(requiredSkillPointPrefab, transform);
            // Markers stack downward 2 units apart at local x 4.48, so a cost of 3 places them at
            // y 4.5, 2.5 and 0.5.
            points.transform.localPosition = new Vector3(4.48f, 4.5f - (i * 2.0f), 0.0f);
        }
    }

    private void Update()
    {
        // Learned skills get the blue tint and full opacity; the checks below are skipped.
        if (skillAsset.isLearned)
        {
            cGroup.alpha = 1f;
            backgroundImage.color = new Color(0.2f, 0.7f, 1.0f);
            return;
        }

        // Same unlock rule as the learn button in SkillsCanvasWindow: no prerequisite or a learned
        // one, then a high enough level; anything locked is faded to 0.3 alpha.
        if (skillAsset.preSkill == null || skillAsset.preSkill.isLearned)
        {
            if (PlayerInventory.level >= skillAsset.requiredLevel)
            {
                backgroundImage.color = new Color(1.0f, 1.0f, 1.0f);
                cGroup.alpha = 1f;
            }
            else
            {
                cGroup.alpha = 0.3f;
                backgroundImage.color = new Color(1.0f, 1.0f, 1.0f);
            }
        }
        else
        {
            cGroup.alpha = 0.3f;
            backgroundImage.color = new Color(1.0f, 1.0f, 1.0f);
        }
    }
}
