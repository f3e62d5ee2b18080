/*
 * Each difficulty button shows the loading screen, stores LevelMode 1, 2 or 3 in PlayerPrefs for
 * easy, medium or hard, and then loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    public GameObject Loading;
    void Start()
    {
        
    }
    void Update()
    {
        
    }
    public void OnEasyButton()
    {
        Loading.SetActive(true);
        PlayerPrefs.SetInt("LevelMode", 1);
        SceneManager.LoadScene("Game");
    }
    public void OnMediumButton()
    {
        Loading.SetActive(true);

        PlayerPrefs.SetInt("LevelMode", 2);
        SceneManager.LoadScene("Game");
    }
    public void OnHardButton()
    {
        Loading.SetActive(true);

        PlayerPrefs.SetInt("LevelMode", 3);
        SceneManager.LoadScene("Game");
    }
}
