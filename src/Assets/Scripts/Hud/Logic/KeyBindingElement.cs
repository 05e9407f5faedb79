/*
 * Shows one rebindable action as a row: its localized name plus the primary and secondary keys
 * read from cInput slots 1 and 2. The literal "None" is swapped for its translation. The change
 * methods start a rebind on one slot and show "..." until Referesh reads the bindings again.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
public class KeyBindingElement : MonoBehaviour
{
    private InputController.KeyBindingItem keyBindingItem;

    public Text actionName;

    public Text primaryKey;

    public Text secondaryKey;

    public void Setup(InputController.KeyBindingItem keyBindingItem)
    {
        this.keyBindingItem = keyBindingItem;

        this.actionName.text = keyBindingItem.soFriendlyName.Text;
        this.primaryKey.text = cInput.GetText(keyBindingItem.action, 1);
        this.secondaryKey.text = cInput.GetText(keyBindingItem.action, 2);

        // The untranslated "None" returned for a slot is replaced by the translated word.
        if (this.primaryKey.text == "None")
        {
            this.primaryKey.text = TranslationController.Gt("None");
        }
        if (this.secondaryKey.text == "None")
        {
            this.secondaryKey.text = TranslationController.Gt("None");
        }
    }

    public void ChangeKeyBind()
    {
        // The placeholder stays until Referesh is called; nothing here reads back the new key.
        cInput.ChangeKey(keyBindingItem.action, 1);
        this.primaryKey.text = "...";

    }

    public void ChangeSecondaryKeyBind()
    {
        cInput.ChangeKey(keyBindingItem.action, 2);
        this.secondaryKey.text = "...";
    }

    /// <summary>
    /// Repeats Setup's reads against the stored item, so Setup must have run first.
    /// </summary>
    public void Referesh()
    {
        this.actionName.text = keyBindingItem.soFriendlyName.Text;
        this.primaryKey.text = cInput.GetText(keyBindingItem.action, 1);
        this.secondaryKey.text = cInput.GetText(keyBindingItem.action, 2);
        if (this.primaryKey.text == "None")
        {
            this.primaryKey.text = TranslationController.Gt("None");
        }
        if (this.secondaryKey.text == "None")
        {
            this.secondaryKey.text = TranslationController.Gt("None");
        }
    }
}
