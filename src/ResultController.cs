/*
 * Fills the result screen from static state set in earlier scenes. Each player's character choice
 * picks one of three sprites. The stored winner decides the announcement text and colour, and
 * which sprite goes to the Winner and Loser objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResultController : MonoBehaviour
{
    private Sprite P1;
    private Sprite P2;
    /// <summary>
    /// Read from the static when this component is created, so it holds the outcome of the match
    /// just ended.
    /// </summary>
    private string winner = BattleController.winner;
    private Sprite winnerImage;
    private Sprite loserImage;
    [SerializeField] private Sprite turtleImage1;
    [SerializeField] private Sprite turtleImage2;
    [SerializeField] private Sprite turtleImage3;
    [SerializeField] private Text announce;

    void Start()
    {

        // A choice of 0, or anything outside 1–3, leaves the sprite null.
        if(CharaController.P1CharaBox == 1)
        {
            P1 = turtleImage1;
        }
        else if(CharaController.P1CharaBox == 2)
        {
            P1 = turtleImage2;
        }
        else if(CharaController.P1CharaBox == 3)
        {
            P1 = turtleImage3;
        }

        if(CharaController.P2CharaBox == 1)
        {
            P2 = turtleImage1;
        }
        else if(CharaController.P2CharaBox == 2)
        {
            P2 = turtleImage2;
        }
        else if(CharaController.P2CharaBox == 3)
        {
            P2 = turtleImage3;
        }

        if (winner == "Player1")
        {
            winnerImage = P1;
            loserImage = P2;
            announce.text = "1Pの勝ち！";
            announce.color = Color.red;
        }else if(winner == "Player2")
        {
            winnerImage = P2;
            loserImage = P1;
            announce.text = "2Pの勝ち！";
            announce.color = Color.blue;
        }else if(winner == "Draw")
        {
            announce.text = "引き分け！";
        }
        // On a draw, or any other winner string, both images stay null, so the Winner and Loser
        // renderers show no sprite.
        GameObject.Find("Winner").GetComponent<SpriteRenderer>().sprite = winnerImage;
        GameObject.Find("Loser").GetComponent<SpriteRenderer>().sprite = loserImage;
    }

    void Update()
    {
    }
}
