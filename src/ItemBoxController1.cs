/*
 * Shows which item player 1 holds. The pickup scripts set itemTaken to 2 or 3, BattleController
 * clears it to 0 on use, and Update redraws the sprite from it every frame.
 */
using UnityEngine;

public class ItemBoxController1 : MonoBehaviour  
{
    [SerializeField] private Sprite turtle2;
    [SerializeField] private Sprite turtle3;
    [SerializeField] private Sprite whiteSquare;
    public int itemTaken = 0;//どのアイテムを取得したか。何も取得していなければゼロ
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Other values leave the sprite unchanged. The log repeats every frame while an item is
        // held.
        switch (itemTaken)
        {
            case 2:
                //取得アイテムが二番なら、二番の画像に
                gameObject.GetComponent<SpriteRenderer>().sprite = turtle2;
                Debug.Log("Player1 took item 2!");
                break;
            case 3:
                gameObject.GetComponent<SpriteRenderer>().sprite = turtle3;
                Debug.Log("Player1 took item 3!");
                break;
            case 0:
                //何も取得しなければ白に
                gameObject.GetComponent<SpriteRenderer>().sprite = whiteSquare;
                break;
            default:
                break;
        }
    }
}
