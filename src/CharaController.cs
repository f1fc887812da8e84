/*
 * Drives the character-select screen. Player 1 picks with keys 1–3 and player 2 with keys 7–9,
 * each stored as choice 1–3 in static fields that the result screen reads. Each player's light is
 * grey until they choose and red after. Once both have chosen, the battle scene loads after three
 * seconds; until then, Space returns to the start screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//本体（このスクリプトをGameObjectにアタッチする）
public class CharaController : MonoBehaviour
{
    public GameObject P1light1;
    public GameObject P2light1;
    public static int P1CharaBox;
    public static int P2CharaBox;
    private float countTime;
    // Start is called before the first frame update
    void Start()
    {
        P1CharaBox = 0;
        P2CharaBox = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The lights are looked up by name every frame, so objects named P1Light1 and P2Light1
        // must exist.
        P1light1 = GameObject.Find("P1Light1"); 
        P2light1 = GameObject.Find("P2Light1");

        // The static choices persist across scenes so that the result screen can read them; Start
        // clears them whenever the select screen opens.
        if(P1CharaBox == 0)
        {
            P1light1.GetComponent<Renderer>().material.color = Color.gray;
        }
        if (P2CharaBox == 0)
        {
            P2light1.GetComponent<Renderer>().material.color = Color.gray;
        }

        if (P1CharaBox != 0 && P2CharaBox !=0)
        {
            // countTime starts at zero because each scene load creates a fresh instance of this
            // component.
            countTime += Time.deltaTime;
            if(countTime > 3.0f)
            {
                SceneManager.LoadScene("BattleScene");
            }
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.Space)){
                SceneManager.LoadScene("StartScreen");
            }

            if (P1CharaBox == 0)
            {
                // Input.inputString holds every character typed this frame, so a choice registers
                // only when that one digit alone was typed. Typing 1 and 7 in the same frame
                // matches neither.
                switch (Input.inputString)
                {
                    case "1":
                        P1CharaBox = 1;
                        break;
                    case "2":
                        P1CharaBox = 2;
                        break;
                    case "3":
                        P1CharaBox = 3;
                        break;
                    default:
                        break;
                }
                if(P1CharaBox != 0)
                {
                    P1light1.GetComponent<Renderer>().material.color = Color.red;
                }
            }

            if (P2CharaBox == 0)
            {
                switch (Input.inputString)
                {
                    case "7":
                        P2CharaBox = 1;
                        break;
                    case "8":
                        P2CharaBox = 2;
                        break;
                    case "9":
                        P2CharaBox = 3;
                        break;
                    default:
                        break;
                }
                if(P2CharaBox != 0)
                {
                    P2light1.GetComponent<Renderer>().material.color = Color.red;
                }
            }
        }
    }
}
