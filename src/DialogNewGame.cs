/*
 * Confirmation popup for starting a new game: cancel hides it, while confirm asks SyncGameManager
 * to create a new game and, in its callback, hides the popup and then quits the application.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class DialogNewGame : SingletonPopup<DialogNewGame>
{
    public Button ButtonCancel;
    public Button ButtonNewGame;
    void Start()
    {
        ButtonCancel.onClick.AddListener(OnClickCancel);
        ButtonNewGame.onClick.AddListener(OnClickNewGame);
    }
    public void OnClickCancel()
    {
        Hide();
    }
    public void OnClickNewGame()
    {
        Singleton<SyncGameManager>.Instance.CreateNewGame(() =>
        {
            Hide(()=>{
                Application.Quit();
            });
        });
    }

    public void Show()
    {
        Show(null);
    }
}
