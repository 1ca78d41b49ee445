// The start: does Unity's part and no more. It sets the stand-in engine going, puts the game's
// start class on the first scene ("LoadStart"), runs frames and prints the log.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        SceneManager.sceneContent += scene =>
        {
            if (scene.name == "LoadStart")
            {
                new GameObject("LoadStart").AddComponent<LoadStart>();
            }
        };
        SceneManager.LoadScene("LoadStart");
        Engine.RunFor(3f);
        Debug.Log("Ran " + Time.frameCount + " frames; active scene: " + SceneManager.GetActiveScene().name);
        PlayerPrefs.Save();
    }
}
