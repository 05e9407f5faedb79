/*
 * Rebuilds an on-screen list of help rows from a list of registered help keys. Each call to
 * RefreshControlsOnScreen destroys the rows from the previous call. It then instantiates one
 * function row per help key and one key button per key string inside that row. The rows are
 * tracked in functionsList so the next call can remove them.
 */
using UnityEngine;

public class HelpControlsWindow : MonoBehaviour
{
    public static HelpControlsWindow instance
    {
        get
        {
            // Lazy lookup: the first read searches the scene and caches the result. If none is
            // found it returns null, and the search repeats on the next read.
            if (_instance == null)
            {
                _instance = FindObjectOfType<HelpControlsWindow>();
            }

            return _instance;
        }
    }

    public GameObject functionPrefab;
    public GameObject keyPrefab;
    public GameObject keysWindow;
    private static HelpControlsWindow _instance;
    protected Rewired.Player player;

    public System.Collections.Generic.List<KeyFunctionUi> functionsList = new System.Collections.Generic.List<KeyFunctionUi>();

    public void RefreshControlsOnScreen(System.Collections.Generic.List<PlayerController.RegisteredHelpKey> registeredHelpKeys)
    {
        // Rows from the last refresh are destroyed and the list is cleared, so repeated calls
        // replace the rows rather than append to them.
        foreach (KeyFunctionUi element in functionsList)
        {
            Destroy(element.gameObject);
        }

        functionsList.Clear();
        if (player == null)
        {
            player = Rewired.ReInput.players.GetPlayer(0);
        }

        foreach (PlayerController.RegisteredHelpKey helpKey in registeredHelpKeys)
        {
            KeyFunctionUi keyFunctionUi = Instantiate(functionPrefab).GetComponent<KeyFunctionUi>();
            keyFunctionUi.gameObject.transform.SetParent(keysWindow.transform, false);
            keyFunctionUi.Initialize(helpKey.description);

            foreach (string key in helpKey.keys)
            {
                KeyButtonUi keyButtonUi = Instantiate(keyPrefab).GetComponent<KeyButtonUi>();
                keyButtonUi.gameObject.transform.SetParent(keyFunctionUi.gameObject.transform, false);
                keyButtonUi.functionName = key;
                keyButtonUi.scale = 1.3f;
                keyButtonUi.autoRefresh = false;
                // Each new key moves to index 0 of its row, so keys end up in reverse order, ahead
                // of the row prefab's own children: keys A, B display as B, A.
                keyButtonUi.transform.SetAsFirstSibling();
            }

            functionsList.Add(keyFunctionUi);
        }
    }
}
