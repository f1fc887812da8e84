/*
 * Each public method either loads one scene by name or quits the application; the class keeps no
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//本体（このスクリプトをGameObjectにアタッチする）
public class SceneController : MonoBehaviour
{
    public void toMainMenu()
    {
        SceneManager.LoadScene("StartScreen");
    }

    public void toCharaSelect()
    {
        SceneManager.LoadScene("SelectScene");

    }

    public void toBattleScene()
    {
        SceneManager.LoadScene("BattleScene");
    }
    public void toResultScene()
    {
        SceneManager.LoadScene("ResultScene");
    }
    public void quitGame()
    {
    // Application.Quit has no effect when running in the Unity editor.
    Application.Quit();
    }
    
}
