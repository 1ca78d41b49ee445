/*
 * Saves the input field text to PlayerPrefs under photonVersion on each change, overwriting the
 * previous value even when the text is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotonVersion : MonoBehaviour {
    public InputField inputCode;

    public void OnValueChange() {
        string txt = inputCode.text;
        PlayerPrefs.SetString("photonVersion", txt);
    }
}
