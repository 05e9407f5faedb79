using UnityEngine;
using UnityEngine.UI;

public class QuickPhoneHud : MonoBehaviour
{
    public Text dialogTitle;
    public Text dialogDesc;
    public Image avatar;
    float vel;
    public CanvasGroup cGroup;
    public DialogAsset currentDialog;
    int index;
    float hideTime;
    public GameObject phoneSound;
    public GameObject phonenextSound;
    bool closeOtherOnClose = true;

    public void OnShowDialog(DialogAsset dialogAsset)
    {
        currentDialog = dialogAsset;
        index = 0;
        hideTime = Time.time + 8;
        ShowCurrentDialogText();
        // The dialog is marked done as soon as playback starts, not when its last line ends.
        currentDialog.isDone = true;
        isVisible = true;
        // The panel starts transparent so that Update fades it in.
        cGroup.alpha = 0;
        QuestHintHud.instance.RefreshList();

        foreach (HouseHintAsset houseHint in dialogAsset.unlocksHints)
        {
            houseHint.Discover(true);
        }
    }

    public void ShowCurrentDialogText()
    {        
        Debug.Log("z3");
        dialogTitle.text = currentDialog.GetDialogOwner();        
        dialogDesc.text = currentDialog.texts[index].GetDialogText();
        
        if (currentDialog.voiceover != null)
        {
            // A voiceover replaces the 8-second timer: for example, a 5-second clip keeps the line
            // until 7 seconds from now, and the clip is played through AudioSourceController.
            hideTime = Time.time + currentDialog.voiceover.length + 2;
            GetComponent<AudioSource>().clip = currentDialog.voiceover;
            GetComponent<AudioSourceController>().PlayOneTime();
        }
    }

    public void OnNextDialog()
    {
        // A manual advance plays no next-line sound; on the last line nothing changes and the
        // timer keeps running.
        if (index < currentDialog.texts.Count-1)
        {
            index++;    
            Debug.Log("z1");
            hideTime = Time.time + 8;
            ShowCurrentDialogText();
        }
        else
        {
            Debug.Log("z2");
        }
    }

    public bool isVisible;
    void Update()
    {        
        if (isVisible == false)
        {
            return;
        }

        // hide
        if (Time.time < hideTime - 1)
        {
            // Fading out starts one second before hideTime, so each line dims before the next one
            // replaces it.
            cGroup.alpha = Mathf.SmoothDamp(cGroup.alpha, 1, ref vel, 1);
        }
        else
        {
            cGroup.alpha = Mathf.SmoothDamp(cGroup.alpha, 0, ref vel, 1);            
        }

        // next
        if (Time.time > hideTime)
        {
            // When time runs out, the panel moves to the next line with a sound, or stops updating
            // and hides after the last line.
            if (index < currentDialog.texts.Count - 1)
            {
                index++;
                Debug.Log("z1");
                hideTime = Time.time + 8;
                ShowCurrentDialogText();
                Instantiate(phonenextSound);
            }
            else
            {
                isVisible = false;
                cGroup.alpha = 0;
            }
        }
    }

    private static QuickPhoneHud _instance;
    public static QuickPhoneHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<QuickPhoneHud>();
            }
            return _instance;
        }
    }
}
