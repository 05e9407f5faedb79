/*
 * Animates an experience bar rising from a previous level and experience up to PlayerInventory's
 * current values. It fades the CanvasGroup in while counting and out afterwards. StartExpAnimation
 * seeds the counters and the gained-XP label. Update advances the count only once the group is
 * fully opaque, moves to the next level each time a threshold is passed, and plays the level-up
 * animation when the count catches up and the level rose.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelUpHud : MonoBehaviour
{
    public GameObject expBar;
    public GameObject levelUp;

    public Text newXP;

    private int prevLevel;
    private int prevExp;




    private int countingLevel;
    private int countingExp;


    private bool animationInProgress = false;

    public void StartExpAnimation(int nprevLevel, int nprevExp, int xp)
    {
        this.prevLevel = nprevLevel;
        this.prevExp = nprevExp;
        this.countingExp = this.prevExp;
        this.countingLevel = this.prevLevel;
        this.animationInProgress = true;

        this.newXP.text = "+"+xp+ string.Empty + TranslationController.Gt("XP");
    }

    private CanvasGroup cGroup;

    void Awake()
    {
        this.cGroup = this.GetComponent<CanvasGroup>();
    }
    // Update is called once per frame
    void Update()
    {
        if (this.animationInProgress || this.levelUp.GetComponent<Animation>().isPlaying)
        {
            // Fades in at 2 alpha per second while counting or while the level-up animation plays,
            // and out at 5 per second otherwise.
            this.cGroup.alpha += Time.deltaTime * 2;
        }
        else
        {
            if (this.cGroup.alpha > 0)
            {
                this.cGroup.alpha -= Time.deltaTime * 5;
            }
        }

        // Counting ends once both counters reach the stored totals. The level-up animation plays
        // only if the current level is above the one the animation started from.
        if (this.countingLevel >= PlayerInventory.level && this.countingExp >= PlayerInventory.experience)
        {
            if (this.animationInProgress && this.prevLevel < PlayerInventory.level)
            {
                this.levelUp.GetComponent<Animation>().Play();
            }
            this.animationInProgress = false;
            this.countingExp = PlayerInventory.experience;
        }
        else
        {
            if (this.cGroup.alpha >= 1.0f)
            {
                // Each second adds one level's worth of experience, e.g. 100 per second when
                // GetLevelExp returns 100. Passing the next level's threshold resets the count to
                // zero and raises the level.
                this.countingExp = this.countingExp + Mathf.RoundToInt(Time.deltaTime * PlayerInventory.GetLevelExp(this.countingLevel));

                if (this.countingExp > PlayerInventory.GetLevelExp(this.countingLevel + 1))
                {
                    this.countingExp = 0;
                    this.countingLevel++;
                }
            }
        }
        this.expBar.transform.localScale = new Vector3((((float)this.countingExp) / ((float)PlayerInventory.GetNextLevelExp(this.countingLevel))), 1.0f,  1.0f);
    }

	private static LevelUpHud _instance;
	public static LevelUpHud instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<LevelUpHud>();
			}

			return _instance;
		}
	}
}
