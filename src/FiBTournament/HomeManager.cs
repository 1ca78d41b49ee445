/*
 * Replaces the current scene with the scene named Tournament when OnTournamentClick is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace FiBTournament
{
    public class HomeManager : MonoBehaviour
    {
        public void OnTournamentClick()
        {
			SceneManager.LoadScene("Tournament");
        }
    }
}
