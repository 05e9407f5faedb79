/*
 * Writes the given function label into the first Text on this object or its children.
 */
using UnityEngine;

using UnityEngine.UI;
public class KeyFunctionUi : MonoBehaviour
{
	
	public void Initialize(string keyFunction)
    {
        this.GetComponentInChildren<Text>().text = keyFunction;
    }
}
