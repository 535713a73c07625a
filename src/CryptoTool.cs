/*
 * Inspector helper. Its two buttons pass the input field through CryptographyService and put the
 * outcome in result, so save-file text can be read or produced in the editor.
 */
using UnityEngine;
using Kilosoft.Tools;


public class CryptoTool : MonoBehaviour
{
    [SerializeField]
    string input;

    [SerializeField]
    string result;


    [EditorButton]
    [ContextMenu(nameof(Decrypt))]
    public void Decrypt()
    {
        // With the default B64X module the input must be Base64 text, or Convert.FromBase64String
        // throws.
        result = CryptographyService.Decrypt(input);
    }

    [EditorButton]
    [ContextMenu(nameof(Encrypt))]
    public void Encrypt()
    {
        result = CryptographyService.Encrypt(input);
    }

}
