// Stand-in for the scene-loader asset: no loading screen, it asks SceneManager for the scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
	public void LoadLevel(string scene) => SceneManager.LoadScene(scene);
}
