/*
 * Controls a spawned pickup for item 3. It bobs up and down, and when it touches either player's
 * collider it writes 3 into that player's ItemBox and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrefabController3 : MonoBehaviour
{
    //生成したアイテムの挙動制御スクリプト
    float timer;//浮遊の動きに使うタイマー
    Collider2D collider;//プレイヤーが触れているかどうかを判定するためのもの
    Collider2D player1Collider;
    Collider2D player2Collider;
    ItemBoxController1 IBC1;
    ItemBoxController2 IBC2;
    // Start is called before the first frame update
    void Start()
    {
        collider = this.gameObject.GetComponent<Collider2D>();
        player1Collider = GameObject.Find("Player1_Turtle").GetComponent<Collider2D>();
        player2Collider = GameObject.Find("Player2_Turtle").GetComponent<Collider2D>();
        IBC1 = GameObject.Find("ItemBox1").GetComponent<ItemBoxController1>();
        IBC2 = GameObject.Find("ItemBox2").GetComponent<ItemBoxController2>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Each frame's drift follows the sine of elapsed time, so the pickup rises for about 3.14
        // seconds, then sinks.
        transform.Translate(0, Mathf.Sin(timer) * 0.0005f, 0);
        // Player 1 is checked first, so when both touch at once player 1 gets it; any item already
        // held is overwritten.
        if (collider.IsTouching(player1Collider))//プレイヤー１が触れたら
        {
            IBC1.itemTaken = 3;//自分の番号を3番に
            Destroy(this.gameObject);//自分自身を削除させる
        }else if (collider.IsTouching(player2Collider))//プレイヤー２が触れたら
        {
            IBC2.itemTaken = 3;//自分の番号を3番に
            Destroy(this.gameObject);//自分自身を削除させる
        }
    }
}
